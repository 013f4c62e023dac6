/*
 * Runs the matchmaking wait screen for three online modes. Each time it is enabled, it clears its
 * flags, drops any live Photon connection, and picks a room name from the game id. That id comes
 * from a friends game, a tournament detail, or a random-opponent request to the server. Setting
 * the name and calling ConnectUsingSettings leads to OnConnectedToMaster joining the room, and
 * OnJoinedRoom then arms the wait clock. Update counts down on the master client and either sends
 * the StartGamePlay RPC to every player or, with too few players, offers a retry. Leaving tears
 * down the connection, asks the server to close the game, and hides the screen once that succeeds.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using static SeralizedClassServer;
using UnityEngine.UI;
using Newtonsoft.Json;
using Facebook.MiniJSON;
using FitnessRun.UI;

namespace FitnessRun.UI
{
	public class RandomUserCall : Photon.MonoBehaviour 
	{
		/// <summary>
		/// Seconds to wait for opponents. OnEnable sets it to 30 for user vs user, 60 for friends
		/// and 15 for a tournament. In the first two, the master client counts it down in Update. A
		/// tournament compares it against countDown's elapsed seconds and never changes it.
		/// </summary>
		float timerToWait =  30f;

        float TournamentDuration = 30f;

		public Text timeText;
        public Text titleText;

        public Text ModeText;

        public Text playerCountShow;
        public Text roomID;
        public Text userName;

        /// <summary>
        /// Shown just before each connect, and hidden on timeout, retry or leaving.
        /// </summary>
        public GameObject roomCreationGameObject;
        public GameObject noPlayerFoundPopup;
        public GameObject waitingPanel;
        public GameObject backButton;
        /// <summary>
        /// Its visibility also marks a timed-out wait, which GoBack checks to decide whether to
        /// skip the exit popup.
        /// </summary>
        public GameObject retryButtonGroup;

        /// <summary>
        /// Confirmation popup used when the player backs out of a wait that is still live.
        /// </summary>
        public GameObject exitLobbyPopUp;

		/// <summary>
		/// Set on joining the room (OnJoinedRoom). The countdown in Update runs only while it is
		/// true.
		/// </summary>
		public bool isTimerShouldStart;

        /// <summary>
        /// Set by OnJoinedRoom. When true outside a tournament, Update only shows "Waiting For
        /// Other Player" and never counts down, so a non-master client waits for the master's
        /// StartGamePlay RPC.
        /// </summary>
        public bool isJoinedRoom;

        /// <summary>
        /// Set once the no-player branch in Update has run, so the leave-room calls and the retry
        /// UI happen only once per timeout. It is cleared on retry, on going back and on each
        /// enable.
        /// </summary>
        bool isTimeIsOver = false;

        /// <summary>
        /// Latches when the match start is launched. This keeps Update from starting
        /// ShowMatchFoundPanel again and keeps the timeout branch from firing after a start.
        /// </summary>
        bool isGameShouldStart =false;

        /// <summary>
        /// Tournament clock created by TournamentInit. Update and CountDownStarts read its DeltaS
        /// as elapsed seconds.
        /// </summary>
        public Assets.Scripts.Entities.Timer  countDown;

        /// <summary>
        /// Tournament-only latch, set together with isGameShouldStart in Update.
        /// </summary>
        public bool IsGameStart = false;

        public bool IsGetPlayerDetails;

        /// <summary>
        /// Only entries 1 and 2 are used here, chosen by SingletonManager.gender being 1 or 2.
        /// </summary>
        public GameObject[] Characters;

        /// <summary>
        /// The character currently shown and animated; DisableCharacter clears it.
        /// </summary>
        public GameObject selectedCharacter;

        /// <summary>
        /// Handle of the pending NoMatchFound routine, kept so that NoMatchFoundCall(true) can stop
        /// it.
        /// </summary>
        Coroutine noMatchFoundRoutine;

        /// <summary>
        /// Maps gender 1 to Characters[1] and gender 2 to Characters[2], activating one and hiding
        /// the other. Any other value changes neither the selection nor the visibility.
        /// </summary>
        private void ShowCharacter()
        {
            switch (Singleton<SingletonManager>.Instance.gender)
            {

                case 1:
                    selectedCharacter = Characters[1];
                    Characters[1].SetActive(true);
                    Characters[2].SetActive(false);

                    break;
                case 2:
                    selectedCharacter = Characters[2];
                    Characters[1].SetActive(false);
                    Characters[2].SetActive(true);
                    break;
            }
        }

        /// <summary>
        /// Fires the "WarmUp1" trigger on the selected character's Animator, so ShowCharacter must
        /// have set selectedCharacter first.
        /// </summary>
        private void PlayWarmUpAnimation()
        {
            string AnimationName = "WarmUp1";


            selectedCharacter.GetComponent<Animator>().SetTrigger(AnimationName);
        }

        private void PlayIdleAnimation()
        {
            selectedCharacter.GetComponent<Animator>().SetTrigger("Idle");
        }

        /// <summary>
        /// Returns the shown character to idle before dropping the reference. It then hides both
        /// characters whether or not one was selected.
        /// </summary>
        private void DisableCharacter()
        {
            if (selectedCharacter != null)
            {
                Debug.Log("Play Idle");
                PlayIdleAnimation();
                selectedCharacter = null;
            }
            Characters[1].SetActive(false);
            Characters[2].SetActive(false);
        }

        /// <summary>
        /// Called from OnEnable when the waiting panel is already visible; shows the character for
        /// the stored gender and starts its warm-up.
        /// </summary>
        public void EnableCharacter()
        {
            Debug.Log("Play Warm up");
            ShowCharacter();
            PlayWarmUpAnimation();
        }
        /// <summary>
        /// Fetched in OnEnable. ShowMatchFoundPanel sends the StartGamePlay RPC through it, so a
        /// PhotonView must sit on the same GameObject.
        /// </summary>
        public PhotonView photonViewRPC;

        /// <summary>
        /// Makes sure the game.close request in Update goes out only once per wait. It is cleared
        /// whenever a new wait begins or the player leaves.
        /// </summary>
        bool isShouldCloseRoom = false;

        /// <summary>
        /// Set when the player leaves. A successful game.close reply then deactivates this screen.
        /// </summary>
        bool isGoingBack = false;


		/// <summary>
		/// Each showing clears the match flags and drops any existing Photon connection. That way
		/// the ConnectUsingSettings that follows produces a fresh OnConnectedToMaster and joins the
		/// new room rather than a stale one. The branch is chosen by
		/// SingletonManager.gameModeSelected.
		/// </summary>
		void OnEnable()
		{

            if(waitingPanel.activeSelf)
            {
                EnableCharacter();
            }
           
            
            IsGameStart = false;
            isJoinedRoom = false;
            isTimerShouldStart = false;
            isGameShouldStart = false;

            // Tournament: roomName is blanked first, so TournamentInit takes its countdown branch
            // and starts countDown. UserGameCall then sets roomName to the game id and connects
            // through LateCall. timerToWait ends at 15, since the later assignment wins over the
            // earlier 30.
            if (Singleton<SingletonManager>.Instance.gameModeSelected == Assets.Scripts.Entities.GameMode.TournamentVsUsers)
            {
                ModeText.text = "TOURNAMENT VS USER";
                 Singleton<SingletonManager>.Instance.gameModeSelected = Assets.Scripts.Entities.GameMode.TournamentVsUsers;
                photonViewRPC = GetComponent<PhotonView>();

                isShouldCloseRoom = false;
                isGoingBack = false;


                Singleton<SingletonManager>.Instance.roomName = string.Empty;
                retryButtonGroup.SetActive(false);

                photonViewRPC = GetComponent<PhotonView>();
                timerToWait = 30f;
                isTimeIsOver = false;

                userName.text = "UserName : " + Singleton<ServerAPIManager>.Instance.userName;
                Singleton<SingletonManager>.Instance.isRejoining = false;

                // Disconnecting here is what makes the later connect raise OnConnectedToMaster
                // again for this screen.
                if (PhotonNetwork.connected)
                {
                    Debug.Log("Yes Photon is connected still--->>>");
                    PhotonNetwork.LeaveRoom();
                    PhotonNetwork.LeaveLobby();
                    PhotonNetwork.Disconnect();
                }
                else
                {
                    Debug.Log("No Photon is Not connected--->>>");
                }

                timerToWait = 15f;
                TournamentInit();
                UserGameCall(Singleton<SingletonManager>.Instance.difficultyLevel.ToString(), Singleton<ServerAPIManager>.Instance.gender);

               


            }
            else if (Singleton<SingletonManager>.Instance.gameModeSelected == Assets.Scripts.Entities.GameMode.SingleRunVsFriends)
            {
                // Friends use the known game id as the room name, so everyone in the same game
                // joins one Photon room. The 60-second wait gives them longer to arrive.
                ModeText.text = "USER VS FRIENDS";


                Debug.Log("USER VS FRIENDS ---------------------->>>" + Singleton<SingletonManager>.Instance.gameID);

                isShouldCloseRoom = false;
                isGoingBack = false;

                Singleton<SingletonManager>.Instance.roomName = Singleton<SingletonManager>.Instance.gameID.ToString();
                retryButtonGroup.SetActive(false);

                photonViewRPC = GetComponent<PhotonView>();
                timerToWait = 60f;
                isTimeIsOver = false;

                userName.text = "UserName : " + Singleton<ServerAPIManager>.Instance.userName;
                roomID.text = "Room Id : " + Singleton<SingletonManager>.Instance.roomName;
                Singleton<SingletonManager>.Instance.isRejoining = false;

                if (PhotonNetwork.connected)
                {
                    Debug.Log("Yes Photon is connected still--->>>");
                    PhotonNetwork.LeaveRoom();
                    PhotonNetwork.LeaveLobby();
                    PhotonNetwork.Disconnect();
                }
                else
                {
                    Debug.Log("No Photon is Not connected--->>>");
                }

                StartCoroutine(LateCall());
                titleText.text = "Please wait searching for Players...";

            }
            else
            {

                // Random opponent: the room name stays empty until USER_GETRANDOM answers with a
                // game id. UserGameCall reaches its request branch because this mode is neither
                // tournament nor friends.
                ModeText.text = "USER VS USER";
                isShouldCloseRoom = false;
                isGoingBack = false;

                Singleton<SingletonManager>.Instance.roomName = string.Empty;
                retryButtonGroup.SetActive(false);

                photonViewRPC = GetComponent<PhotonView>();
                timerToWait = 30f;
                isTimeIsOver = false;

                userName.text = "UserName : " + Singleton<ServerAPIManager>.Instance.userName;
                Singleton<SingletonManager>.Instance.isRejoining = false;

                if (PhotonNetwork.connected)
                {
                    Debug.Log("Yes Photon is connected still--->>>");
                    PhotonNetwork.LeaveRoom();
                    PhotonNetwork.LeaveLobby();
                    PhotonNetwork.Disconnect();
                }
                else
                {
                    Debug.Log("No Photon is Not connected--->>>");
                }

                UserGameCall(Singleton<SingletonManager>.Instance.difficultyLevel.ToString(), Singleton<ServerAPIManager>.Instance.gender);

                titleText.text = "Please wait searching for Players...";

            }
        }



        /// <summary>
        /// Turns the selected mode into a room name and a connect. Tournament reuses the stored
        /// game id. Friends repeats OnEnable's friends setup. Any other mode asks the server for a
        /// random game and connects in ServerResponseForGetRandomUser. difficultyLevel is sent as
        /// difficulty_level, and the gender sent comes from SingletonManager.
        /// </summary>
        public void UserGameCall(string difficultyLevel, string gender)
        {

            if (Singleton<SingletonManager>.Instance.gameModeSelected == Assets.Scripts.Entities.GameMode.TournamentVsUsers)
            {
                Singleton<SingletonManager>.Instance.roomName = Singleton<SingletonManager>.Instance.gameID.ToString();
                Singleton<SingletonManager>.Instance.gameModeSelected = Assets.Scripts.Entities.GameMode.TournamentVsUsers;
                roomID.text = "Room Id : " + Singleton<SingletonManager>.Instance.roomName;
                Debug.Log("$$$$$$$$$2211111SingletonManager.Instance.roomName--->>>" + Singleton<SingletonManager>.Instance.roomName);
                StartCoroutine(LateCall());
            }
            else if (Singleton<SingletonManager>.Instance.gameModeSelected == Assets.Scripts.Entities.GameMode.SingleRunVsFriends)
            {
                ModeText.text = "USER VS FRIENDS";


                Debug.Log("USER VS FRIENDS ---------------------->>>" + Singleton<SingletonManager>.Instance.gameID);

                isShouldCloseRoom = false;
                isGoingBack = false;

                Singleton<SingletonManager>.Instance.roomName = Singleton<SingletonManager>.Instance.gameID.ToString();
                retryButtonGroup.SetActive(false);

                photonViewRPC = GetComponent<PhotonView>();
                timerToWait = 60f;
                isTimeIsOver = false;

                userName.text = "UserName : " + Singleton<ServerAPIManager>.Instance.userName;
                roomID.text = "Room Id : " + Singleton<SingletonManager>.Instance.roomName;
                Singleton<SingletonManager>.Instance.isRejoining = false;

                if (PhotonNetwork.connected)
                {
                    Debug.Log("Yes Photon is connected still--->>>");
                    PhotonNetwork.LeaveRoom();
                    PhotonNetwork.LeaveLobby();
                    PhotonNetwork.Disconnect();
                }
                else
                {
                    Debug.Log("No Photon is Not connected--->>>");
                }

                StartCoroutine(LateCall());
                titleText.text = "Please wait searching for Players...";

            }
            else

            {
                Debug.Log("USER_GETRANDOM Api Call difficultyLevel" + difficultyLevel + "gender --:" + Singleton<SingletonManager>.Instance.gender + 1);

                // The request carries the user id, access token, selected track as distance,
                // difficulty and gender. ServerResponseForGetRandomUser handles the reply.
                FitnessApi fitnessApi = new FitnessApi(ServerConstant.USER_GETRANDOM, ServerResponseForGetRandomUser);
                fitnessApi.param("userId", Singleton<ServerAPIManager>.Instance.userID);
                fitnessApi.param("accessToken", Singleton<ServerAPIManager>.Instance.accessToken.ToString());
                fitnessApi.param("distance", Singleton<SingletonManager>.Instance.trackSelected.ToString()); //Selected Track
                fitnessApi.param("difficulty_level", difficultyLevel.ToString());
                fitnessApi.param("gender", Singleton<SingletonManager>.Instance.gender.ToString());
                fitnessApi.get(this);
            }
        }

        /// <summary>
        /// Shows the room-creation object and connects after a 0.1-second delay. The "1" is PUN's
        /// game version string, and only clients on the same version see each other's rooms.
        /// </summary>
        IEnumerator LateCall()
        {
            yield return new WaitForSeconds(0.1f);
            Debug.Log("Updation roomCreationGameObject happen -------:");
            roomCreationGameObject.SetActive(true);
            PhotonNetwork.ConnectUsingSettings("1");
        }


        /// <summary>
        /// On SUCCESS, the server's game_id becomes both SingletonManager.gameID and the Photon
        /// room name, and PUN connects straight away without the LateCall delay. Any other code, or
        /// a null output, only reveals the back button so the player can leave.
        /// </summary>
        void ServerResponseForGetRandomUser(IDictionary output, string text, string error, int responseCode, IDictionary inCustomData)
        {

            if (output != null)
            {
                string responseInfo = (string)output["responseInfo"];
                switch (responseCode)
                {
                    case (int)ServerConstant.ResponseCode.SUCCESS:

                        IDictionary responsemsg = (IDictionary)output["responseMsg"];
                        // Formatting through string.Format first lets the id parse whether the
                        // value came as a number or as a string, e.g. 4821 or "4821" both give
                        // 4821.
                        int gameID = int.Parse(string.Format("{0}", responsemsg["game_id"]));

                        Singleton<SingletonManager>.Instance.gameID = gameID;

                        Singleton<SingletonManager>.Instance.roomName = gameID.ToString();
                        roomID.text = "Room Id : " + Singleton<SingletonManager>.Instance.roomName;
                        Debug.Log("2211111SingletonManager.Instance.roomName--->>>" + Singleton<SingletonManager>.Instance.roomName);
                        roomCreationGameObject.SetActive(true);
                        PhotonNetwork.ConnectUsingSettings("1");

                        break;
                    case (int)ServerConstant.ResponseCode.INVALID_USERDETAIL:
                        backButton.SetActive(true);
                        break;
                    default:
                        backButton.SetActive(true);

                       
                        break;

                }//switch responseCode

            }
            //server response not NULL
            else
            {
                Debug.Log("WWW Error from Server: " + MiniJSON.Json.Serialize(output) + " " + text);
                backButton.SetActive(true);
            }

        }


        /// <summary>
        /// Runs every frame and splits by mode. Tournament start depends on the countDown clock.
        /// The other modes use timerToWait as a countdown that only the master client decrements,
        /// because OnJoinedRoom leaves isJoinedRoom false just for it.
        /// </summary>
        void Update()
        {
            if(Singleton<SingletonManager>.Instance.gameModeSelected == Assets.Scripts.Entities.GameMode.TournamentVsUsers)
            {
                // Tournament start fires when countDown's elapsed seconds reach timerToWait (15 s
                // from OnEnable) with this client in the room, on the master client only, which
                // starts it for every player (as OnJoinedRoom tells). Both IsGameStart and
                // isGameShouldStart flip at once, so the coroutine starts only once even though
                // Update keeps running every frame.
                if(timerToWait <= countDown.DeltaS && !IsGameStart && (PhotonNetwork.playerList.Length >= 1 && !isGameShouldStart && isJoinedRoom) && PhotonNetwork.player.IsMasterClient)
                {
                    IsGameStart = true;
                    isGameShouldStart = true;
                    StartCoroutine(ShowMatchFoundPanel());
                }

                playerCountShow.text = "Player("+PhotonNetwork.playerList.Length +" / "+ "8)";

            }
            else
            {
                // Time is up: with two or more players the match starts. Otherwise the screen
                // switches to "Oops No Player Found" with the retry group, and leaves the room and
                // lobby without disconnecting. Traced with 30 seconds: game.close goes out near 25
                // s, and this branch decides near 30 s.
                if (timerToWait < 0)
                {

                    if (PhotonNetwork.playerList.Length >= 2 && !isGameShouldStart)
                    {
                        isGameShouldStart = true;

                        timeText.text = "GET READY";

                        StartCoroutine(ShowMatchFoundPanel());
                    }
                    else if (!isGameShouldStart && !isTimeIsOver)
                    {
                        isTimeIsOver = true;

                        backButton.SetActive(true);

                        timeText.text = string.Empty;
                        titleText.text = "Oops No Player Found...";

                        PhotonNetwork.LeaveRoom();
                        PhotonNetwork.LeaveLobby();
                        retryButtonGroup.SetActive(true);
                        roomCreationGameObject.SetActive(false);
                    }
                }
                else
                {
                    if (isTimerShouldStart)
                    {
                        // A non-master client (isJoinedRoom true) shows a waiting message and
                        // leaves timerToWait unchanged. It therefore never reaches the timeout
                        // branch and relies on the master's StartGamePlay RPC.
                        if (isJoinedRoom)
                        {
                            if (!isGameShouldStart)
                            {
                                timeText.text = "Waiting For Other Player";
                            }
                        }
                        else
                        {
                            // The "####" format rounds to whole seconds, so 29.6 shows "30
                            // Seconds", and a value under 0.5 prints no digits at all.
                            timerToWait = timerToWait - Time.deltaTime;
                            timeText.text = timerToWait.ToString("####") + " Seconds";

                            // With five seconds left, the game.close request is sent once: e.g. 25
                            // s into a 30-second wait, or 55 s into a 60-second friends wait.
                            // isShouldCloseRoom stops it repeating every frame.
                            if (timerToWait < 5 && !isShouldCloseRoom)
                            {
                                Debug.Log("Close room calling ");
                                isShouldCloseRoom = true;
                                UserGameCloseCall();
                            }
                        }
                    }
                }

                // Shows the room's player count against a fixed 8, e.g. "Player(3 / 8)".
                playerCountShow.text = "Player("+PhotonNetwork.playerList.Length +" / "+ "8)";
            }

		}

		/// <summary>
		/// Sent to every player by ShowMatchFoundPanel. Each client, the sender included, loads the
		/// GamePlay scene when it receives it.
		/// </summary>
		[PunRPC]
        public void StartGamePlay()  // Sending to gamePlay scene  
		{
			PhotonNetwork.LoadLevel("GamePlay");
		}

        /// <summary>
        /// Joins the room named after the game id once connected (ConnectUsingSettings follows
        /// each showing of roomCreationGameObject), under the user's name: the race keys each
        /// player's finish by nickname, and the finish RPC names its sender by the user's name.
        /// </summary>
        public void OnConnectedToMaster()
        {
            PhotonNetwork.player.NickName = Singleton<ServerAPIManager>.Instance.userName;
            PhotonNetwork.JoinRoom(Singleton<SingletonManager>.Instance.roomName);
        }

        /// <summary>
        /// The room's first player (master client) runs the wait clock and starts the match for
        /// everyone; a later player waits for that start. In a tournament every player counts as
        /// joined.
        /// </summary>
        public void OnJoinedRoom()
        {
            isTimerShouldStart = true;
            isJoinedRoom = !PhotonNetwork.player.IsMasterClient || Singleton<SingletonManager>.Instance.gameModeSelected == Assets.Scripts.Entities.GameMode.TournamentVsUsers;
        }

        public void OnPhotonPlayerConnected(PhotonPlayer player)
        {
        
        }
        
        /// <summary>
        /// Waits one second, locks the orientation, then sends StartGamePlay to PhotonTargets.All,
        /// which includes this client. It is reached only from Update: on the master client in a
        /// tournament, or on the client whose timerToWait ran out in the other modes.
        /// </summary>
        IEnumerator ShowMatchFoundPanel()
		{

            yield return new WaitForSeconds(1f);
            Debug.Log ("GamePlay Start -----------------------------########################----start-----------:");
            SetScreenOrientation ();
			photonViewRPC.RPC("StartGamePlay", PhotonTargets.All, new object[0]);

        }

        /// <summary>
        /// Turns off autorotation toward the other landscape side and keeps the current one, so the
        /// screen stays put through the scene change. Portrait and other orientations leave the
        /// settings as they are.
        /// </summary>
        private void SetScreenOrientation()
        {
            switch (Screen.orientation)
            {
                case ScreenOrientation.LandscapeLeft:
                    Screen.autorotateToLandscapeLeft = true;
                    Screen.autorotateToLandscapeRight = false;
                    Screen.orientation = ScreenOrientation.LandscapeLeft;
                    break;
                case ScreenOrientation.LandscapeRight:
                    Screen.autorotateToLandscapeLeft = false;
                    Screen.autorotateToLandscapeRight = true;
                    Screen.orientation = ScreenOrientation.LandscapeRight;
                    break;
            }
        }

        IEnumerator ShowTournamentFoundPanel()
        {

            yield return new WaitForSeconds(20f);
            Debug.Log("GamePlay Start -----------------------------########################----start-----------:");
            isGameShouldStart = true;
            Debug.Log("Game Play start ------:");
            PhotonNetwork.LoadLevel("GamePlay");
        }


        /// <summary>
        /// true means a match was found and cancels a pending NoMatchFound timer. false starts a
        /// new timer that gives up after 60 seconds, and stores its handle.
        /// </summary>
        public void NoMatchFoundCall(bool isMatch)
        {
           
            Debug.Log("Connection Error ------Match---->"+ isMatch);
            if (isMatch)
            {
                if (noMatchFoundRoutine != null)
                {
                    StopCoroutine(noMatchFoundRoutine);
                    noMatchFoundRoutine = null;
                }
            }
            else
            {
                
                noMatchFoundRoutine = StartCoroutine(NoMatchFound());
            }
        }

        /// <summary>
        /// After 60 seconds, calls GoBack and shows the alert popup with "Try Again". GoBack leaves
        /// at once only if the retry group is visible; otherwise it opens the exit popup.
        /// </summary>
        IEnumerator NoMatchFound()
        {

            yield return new WaitForSeconds(60f);

            GoBack();
            Singleton<UIManager>.Instance.mainMenuController.AlertPop.GetComponent<AlertController>().Initialize();
            Singleton<UIManager>.Instance.mainMenuController.AlertPop.GetComponent<AlertController>().alertText.text = "Try Again";
        }

        /// <summary>
        /// Back button. Once a wait has timed out (retry group visible), it leaves right away.
        /// During a live wait it asks first through exitLobbyPopUp, whose yes button runs the same
        /// teardown. For the three online modes, the teardown removes this screen from the back
        /// stack, disconnects from Photon and removes the user from the game. In every case it then
        /// asks the server to close the game and sets isGoingBack, so a successful close hides this
        /// screen.
        /// </summary>
        public void GoBack()
        {
            if (retryButtonGroup.activeInHierarchy)
            { 
                BackBtnController.Instance.screenHolder.Remove(this.gameObject); 
                if (Singleton<SingletonManager>.Instance.gameModeSelected == Assets.Scripts.Entities.GameMode.TournamentVsUsers ||
                    Singleton<SingletonManager>.Instance.gameModeSelected == Assets.Scripts.Entities.GameMode.SingleRunVsUsers ||
                    Singleton<SingletonManager>.Instance.gameModeSelected == Assets.Scripts.Entities.GameMode.SingleRunVsFriends)
                {
                    Singleton<SingletonManager>.Instance.isRejoining = false;
                    if (PhotonNetwork.connected)
                    {
                        Debug.Log("Yes Photon is connected still--->>>");
                        PhotonNetwork.LeaveRoom();
                        PhotonNetwork.LeaveLobby();
                        PhotonNetwork.Disconnect();
                    }
                    SceneManagement.GetInstance().RemoveUserFromGame(Singleton<SingletonManager>.Instance.gameID);


                }
                isShouldCloseRoom = false;
                UserGameCloseCall();
                isGoingBack = true;
                DisableCharacter();
                backButton.SetActive(false);
                waitingPanel.SetActive(false);
                retryButtonGroup.SetActive(false);
                roomCreationGameObject.SetActive(false);
                isTimeIsOver = false;

            }
            else
            {
                exitLobbyPopUp.SetActive(true);
                // Goes on the back stack once, while the popup shows.
                if (!BackBtnController.Instance.screenHolder.Contains(exitLobbyPopUp))
                    BackBtnController.Instance.screenHolder.Add(exitLobbyPopUp);
            }
        }

       

        /// <summary>
        /// Cancels leaving: hides the popup and takes it off the back stack.
        /// </summary>
        public void OnClickNoButton()
        {
            exitLobbyPopUp.SetActive(false);
            BackBtnController.Instance.screenHolder.Remove(exitLobbyPopUp);
        }

        /// <summary>
        /// Confirms leaving during a live wait. It runs the same teardown as GoBack's timed-out
        /// branch, then hides the popup and removes it from the back stack.
        /// </summary>
        public void OnClickYesButton()
        {
            Debug.Log("Go Back User vs User Mode ######---:");
            BackBtnController.Instance.screenHolder.Remove(this.gameObject); 
            if (Singleton<SingletonManager>.Instance.gameModeSelected == Assets.Scripts.Entities.GameMode.TournamentVsUsers ||
                 Singleton<SingletonManager>.Instance.gameModeSelected == Assets.Scripts.Entities.GameMode.SingleRunVsUsers ||
                Singleton<SingletonManager>.Instance.gameModeSelected == Assets.Scripts.Entities.GameMode.SingleRunVsFriends)
            {
                Singleton<SingletonManager>.Instance.isRejoining = false;
                if (PhotonNetwork.connected)
                {
                    Debug.Log("Yes Photon is connected still--->>>");
                    PhotonNetwork.LeaveRoom();
                    PhotonNetwork.LeaveLobby();
                    PhotonNetwork.Disconnect();
                }
                SceneManagement.GetInstance().RemoveUserFromGame(Singleton<SingletonManager>.Instance.gameID);

            }
            isShouldCloseRoom = false;
            UserGameCloseCall();
            isGoingBack = true;
            DisableCharacter();
            backButton.SetActive(false);
            waitingPanel.SetActive(false);
            retryButtonGroup.SetActive(false);
            roomCreationGameObject.SetActive(false);
            isTimeIsOver = false; 
            exitLobbyPopUp.SetActive(false);
            
            BackBtnController.Instance.screenHolder.Remove(exitLobbyPopUp);
        }

        /// <summary>
        /// Restarts the search from the timed-out state with a fresh 30-second wait, going through
        /// UserGameCall again. In user vs user mode this asks the server for a new game id.
        /// isGameShouldStart is already false, since the timeout branch only runs while it is
        /// unset.
        /// </summary>
        public void RetryButton()
        {
            isShouldCloseRoom = false;
            DisableCharacter();
            backButton.SetActive(false);
            waitingPanel.SetActive(false);
            titleText.text = "Please wait searching for Players...";
            timerToWait = 30f;
            isTimeIsOver = false;

            retryButtonGroup.SetActive(false);
            roomCreationGameObject.SetActive(false);
            UserGameCall(Singleton<SingletonManager>.Instance.difficultyLevel.ToString(), Singleton<ServerAPIManager>.Instance.gender);
        }

        [PunRPC]
        public void ShowGetReady()
        {
            timeText.text = "GET READY";
        }

        /// <summary>
        /// Asks the server (game.close) to close the game named by roomName, for the three online
        /// modes only. Only a null roomName skips the request; an empty one, as in user vs user
        /// before a game id arrives, is still sent. CloseRoomCallBack handles the reply.
        /// </summary>
        public void UserGameCloseCall()
        {

            if (Singleton<SingletonManager>.Instance.gameModeSelected == Assets.Scripts.Entities.GameMode.TournamentVsUsers ||
               Singleton<SingletonManager>.Instance.gameModeSelected == Assets.Scripts.Entities.GameMode.SingleRunVsUsers ||
                Singleton<SingletonManager>.Instance.gameModeSelected == Assets.Scripts.Entities.GameMode.SingleRunVsFriends)
            {
                if (Singleton<SingletonManager>.Instance.roomName == null)
                {
                    return; 
                }

                FitnessApi fitnessApi = new FitnessApi("game.close", CloseRoomCallBack);
                fitnessApi.param("userId", Singleton<ServerAPIManager>.Instance.userID);
                fitnessApi.param("accessToken", Singleton<ServerAPIManager>.Instance.accessToken.ToString());
                fitnessApi.param("game_id", Singleton<SingletonManager>.Instance.roomName.ToString());
                fitnessApi.get(this);
            }
        }

		/// <summary>
		/// Only a SUCCESS reply has an effect. If the player is leaving (isGoingBack), this screen
		/// is deactivated, so the next showing runs OnEnable again. Other codes and failed requests
		/// only log or do nothing.
		/// </summary>
		void CloseRoomCallBack(IDictionary output, string text, string error, int responseCode, IDictionary inCustomData)
		{
			if (output != null) {
				string responseInfo = (string)output ["responseInfo"];
				switch (responseCode) {

				case (int)ServerConstant.ResponseCode.SUCCESS:
					Debug.Log ("Room Closed successfully ##########-----");
					if (isGoingBack) {
						this.gameObject.SetActive (false);
					} else {
					}
					break;
				case (int)ServerConstant.ResponseCode.INVALID_USERDETAIL:
					
					break;
				default:
				
					break;


				}//switch responseCode
			}
			//server response not NULL
			else {
				Debug.Log ("WWW Error from Server: " + MiniJSON.Json.Serialize (output) + " " + text);

			}
		}


      

        /// <summary>
        /// With a room name already set, it just connects. With none, it shows the tournament's
        /// remaining start time and starts both countDown and the on-screen countdown. OnEnable
        /// blanks roomName before calling it, so a call from there always takes the countdown
        /// branch.
        /// </summary>
        public void TournamentInit()
        {
            if (Singleton<SingletonManager>.Instance.roomName != string.Empty && Singleton<SingletonManager>.Instance.roomName != null)
            {
                Debug.Log("Tournament Init ------1----roomName--:" + Singleton<SingletonManager>.Instance.roomName);
                StartCoroutine(LateCall());
            }
            else
            {
                Debug.Log("Tournament Init ------2----roomName--:" + Singleton<SingletonManager>.Instance.roomName);
                timeText.text = Singleton<SingletonManager>.Instance.mTournamentGetDetails.start_date_remaining_time.ToString();
                countDown = new Assets.Scripts.Entities.Timer();

                StartCoroutine(CountDownStarts());
            }
        }

        /// <summary>
        /// Updates the label once a second until countDown passes timerToWait. Each value is
        /// truncated before subtracting, so with timerToWait 15 and 4.8 s elapsed it shows
        /// secondsConvertTimeSpan(11).
        /// </summary>
        IEnumerator CountDownStarts()
        {

            while(timerToWait >= countDown.DeltaS)
            {
                timeText.text = "Game Start Remaining Time : "+Singleton<SingletonManager>.Instance.secondsConvertTimeSpan((int) timerToWait - (int) countDown.DeltaS);
                yield return new WaitForSeconds(1f);
            }
        }

        IEnumerator GameStart()
        {
            yield return new WaitForSeconds(0.1f);
            Debug.Log("Tournament GameStart ------------:");
            TOURNAMENT_GETDETAIL();
        }

        /// <summary>
        /// Requests the current tournament detail with no extra parameters;
        /// ServerResponseForTOURNAMENT_GETDETAIL handles the reply.
        /// </summary>
        public void TOURNAMENT_GETDETAIL()
        {
            Debug.Log("Let's find a tournament");
            FitnessApi fitnessApi = new FitnessApi(ServerConstant.TOURNAMENT_GETDETAIL, ServerResponseForTOURNAMENT_GETDETAIL);

            fitnessApi.get(this);
        }

        /// <summary>
        /// On SUCCESS, the responseMsg part is turned into a TournamentGetDetails and its game and
        /// round ids are stored. UserGameCall then connects to the room named after that game id
        /// when the mode is tournament. A null result clears the stored details.
        /// TOURNAMENT_DETAILS_EMPTY and other codes only log or do nothing.
        /// </summary>
        void ServerResponseForTOURNAMENT_GETDETAIL(IDictionary output, string text, string error, int responseCode, IDictionary inCustomData)
        {
            if (output != null)
            {
                string responseInfo = (string)output["responseInfo"];
                switch (responseCode)
                {

                    case (int)ServerConstant.ResponseCode.SUCCESS:
                        TournamentGetDetails myTournamentDetails = new TournamentGetDetails();
                        myTournamentDetails = JsonConvert.DeserializeObject<TournamentGetDetails>(GetResponseMessage(text));

                       

                        Debug.Log ("<Color=Yellow> Tournament get detail Game ID: " + myTournamentDetails?.game_id + "</Color>");
                        Debug.Log ("<Color=Yellow> Tournament get detail Tournament ID: " + myTournamentDetails?.tournament_id + "</Color>");
                        if (myTournamentDetails != null)
                        {


                            Debug.Log("Tournament TOURNAMENT_GETDETAIL success------------:");

                            Singleton<SingletonManager>.Instance.gameID = myTournamentDetails.game_id;
                            Singleton<SingletonManager>.Instance.roundId = myTournamentDetails.round_id;

                            Debug.Log("Game tournamentGetdetails Success  ---: "+ myTournamentDetails.game_id + "SingletonManager.Instance.gameID ---:" + Singleton<SingletonManager>.Instance.gameID);

                            Singleton<SingletonManager>.Instance.mTournamentGetDetails = new TournamentGetDetails();
                            Singleton<SingletonManager>.Instance.mTournamentGetDetails = myTournamentDetails;
                          
                            UserGameCall(Singleton<SingletonManager>.Instance.difficultyLevel.ToString(), Singleton<ServerAPIManager>.Instance.gender);
                            
                        }
                        else
                        {
                            Singleton<SingletonManager>.Instance.mTournamentGetDetails = null;
                        }
                    
                        break;
                    case (int)ServerConstant.ResponseCode.TOURNAMENT_DETAILS_EMPTY:
                        Debug.Log("Tournament Details Empty----");
                        break;


                    default:
                        break;


                }//switch responseCode
            }
            //server response not NULL
            else
            {
                Debug.Log("WWW Error from Server: " + MiniJSON.Json.Serialize(output) + " " + text);

            }
        }


        /// <summary>
        /// MiniJSON parses the whole reply, and Newtonsoft re-serializes just the RESPONSE_MSG
        /// entry, so the caller can deserialize that part into a typed class with JsonConvert.
        /// </summary>
        string GetResponseMessage(string serverResponse)
        {
            IDictionary serverRsponse = (IDictionary)Json.Deserialize(serverResponse);

            //Saving Response Message that include data for usage.
            string responseMsg = JsonConvert.SerializeObject(serverRsponse[ServerConstant.RESPONSE_MSG]);

            return responseMsg;
        }



    }


}
