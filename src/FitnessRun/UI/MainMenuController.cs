/*
 * Drives the main menu of a Unity scene. Start enables landscape auto-rotation and restores the
 * match count and sound settings from PlayerPrefs. It also loads three CPU speed tables from JSON
 * text assets, sends the two inventory requests and begins polling for game history. OnEnable
 * subscribes to the shared API event and requests user details, and OnAPICallEvent hides the
 * loading icon once the user-detail, inventory user-list and master-list events have all arrived.
 * Button handlers switch which panels are active, push most opened panels onto
 * BackBtnController.Instance.screenHolder so back navigation can pop them, and use topMenuState to
 * ignore a second click on the tab already shown. OnGoButtonClicked picks CPU speeds and starts a
 * game for whichever mode is stored on SingletonManager.
 */
using Assets.Scripts;
using Assets.Scripts.Entities;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 0414
namespace FitnessRun.UI
{

    public class MainMenuController : MonoBehaviour
    {
        public int apiCount;
        public IAPService mIAPService;
        /// <summary>
        /// Panels that the handlers below show and hide. Several of them are also added to and
        /// removed from screenHolder, which drives back navigation.
        /// </summary>
        public GameObject loadingIcon, loadingPanel,
        exitLobbyPopUp, trackSelectionPanel, homePanel, gameModeSelectionPanel,
        matchMakingPanel, matchFoundPanel, TournamentVsCPUChartPanel, TournamentListPanel, TournamentBeginPanel, TournamentGameOver, settingsPanel, leaderBoardPanel, RecordPanelPanel,
        StorePanelPanel, CharacterCustomizationPanel, logo, CreditsScreenPanel, interactionPanel, friendInviteSelectionPanel,
        userVsUserMode, notificationAlert, facebookInviteScreen, resultScreen,tournamentResetPopUp;
        public GameGetDetailController mGameGetDetailController;
        /// <summary>
        /// The top-bar tab currently shown. The settings, home, leaderboard, store and
        /// customization handlers compare against it to skip reopening the same tab. OnEnable
        /// resets it to none, so the first click on any tab always goes through.
        /// </summary>
        public enum TopMenu
        {
            settings,
            leaderBoard,
            store,
            homeMenu,
            charactercustomization,
            none
        }

        public Text NotificationAlertTilte;

        public Text setCoinValue;
        /// <summary>
        /// The panel that WaitAndEnable activates once its delay ends. Each caller sets it just
        /// before starting the coroutine, and the coroutine reads it only when it resumes, so two
        /// quick calls both end up activating the most recent panel.
        /// </summary>
        public GameObject referenceObject;
        public GameObject AlertPop, alertImage;
        public GameObject topPanel;
        public GameCreateController mGameCreateController;
        public InventoryGetMasterListController mInventoryGetMasterListController;
        public InventoryUserListController mInventoryUserListController;
        public Text UserNameTxt, panelTitle;
        public TopMenu topMenuState;

        /// <summary>
        /// JSON text assets that Start parses into the PlayerData speed lists. GetCpuSpeed reads
        /// those lists when Go is pressed.
        /// </summary>
        public TextAsset amateurSpeedListTextAsset;
        public TextAsset semiProSpeedListTextAsset;
        public TextAsset proSpeedListTextAsset;

        /// <summary>
        /// The pending and completed images reflect the last game-history response. Code 1 shows
        /// the completed image, and codes 248 and 250 show the pending one.
        /// </summary>
        public GameObject gameHistoryButton, gamehistoryPendingImg, gamehistoryCompletedImg;

        /// <summary>
        /// True when the user asked for game history, so a response opens the result screen or an
        /// alert. While it is false, RefreshGameHistoryDetails sends requests in the background and
        /// responses only update the indicator images.
        /// </summary>
        private bool refreshState;
        /// <summary>
        /// Set once a response with code 1 arrives. The polling coroutine checks it after every
        /// wait and stops when it is true.
        /// </summary>
        private bool hasReceivedResponse;

        /// <summary>
        /// One flag per startup request, each set by OnAPICallEvent. Once all three are true,
        /// hasInitialized is set.
        /// </summary>
        private bool isUserGetDetailSuccessful, isInventoryUserListSuccessful, isInventoryGetMasterListSuccessful;
        /// <summary>
        /// After initialization, later master-list or user-list events hide the loading icon
        /// directly instead of waiting for all three flags.
        /// </summary>
        private bool hasInitialized;
        /// <summary>
        /// Unity calls this once before the first frame, after OnEnable has already subscribed to
        /// API events and requested user details.
        /// </summary>
        private void Start()
        {
            Screen.autorotateToLandscapeRight = true;
            Screen.autorotateToLandscapeLeft = true;
            Screen.orientation = ScreenOrientation.AutoRotation;
            // GetInt returns 0 when the key has never been saved.
            Singleton<SingletonManager>.Instance.matchCount = PlayerPrefs.GetInt("MatchCount");
            refreshState = false;
            hasReceivedResponse = false;
            // Polling starts with refreshState false, so it requests history every 10 seconds
            // without opening any screen.
            StartCoroutine(RefreshGameHistoryDetails());
            // The icon stays visible until OnAPICallEvent has seen all three startup responses.
            loadingIcon.SetActive(true);
            mIAPService.Init();

            if (Singleton<SingletonManager>.Instance != null)
            {
                // Both sound settings default to 1 when no value has been saved yet.
                Singleton<SingletonManager>.Instance.sfxSound = PlayerPrefs.GetInt("sfxsoundState", 1);
                Singleton<SingletonManager>.Instance.crowdSound = PlayerPrefs.GetInt("crowdsoundState", 1);
            }

            UserNameTxt.text = Singleton<SingletonManager>.Instance.CropUsername(Singleton<ServerAPIManager>.Instance.userName);

            // Registers this instance with UIManager. OnSingleRunVsUsersBackButtonClicked reaches
            // the user-vs-user panel and logo through this reference.
            Singleton<UIManager>.Instance.mainMenuController = this;
            // Every menu load resets the player to level 0, difficulty 1 and the Easy difficulty.
            Singleton<SingletonManager>.Instance.userLevel = 0;
            Singleton<SingletonManager>.Instance.difficultyLevel = 1;
            Singleton<SingletonManager>.Instance.gameDifficultySelected = GameDifficulty.Easy;
            homePanel.SetActive(true);

            mInventoryGetMasterListController.CallInventoryGetMasterList();
            mInventoryUserListController.CallUserListApi();
            // Matches the 400 that OnEnable stores in trackSelected.
            Global.SelectedTrackDistance = 400; //deffault track value
            EnableNotificationAlert();
            // The three tables are parsed once here, and GetCpuSpeed selects one of them by
            // difficultyLevel.
            LoadSpeedInfoList(ref PlayerData.amateurSpeedData, amateurSpeedListTextAsset);
            LoadSpeedInfoList(ref PlayerData.semiProSpeedData, semiProSpeedListTextAsset);
            LoadSpeedInfoList(ref PlayerData.proSpeedData, proSpeedListTextAsset);
        
            // A reset requested before the menu loaded is consumed here: the flag goes back to
            // none first, then a tournament game is created and the chart is shown. The steps
            // mirror the second half of OnClickResetOk.
            if (Singleton<SingletonManager>.Instance.resetButtonState == SingletonManager.ResetButtonState.clicked)
            {
                Singleton<SingletonManager>.Instance.resetButtonState = SingletonManager.ResetButtonState.none;
                // The first argument 4 is the same value that OnGoButtonClicked passes for
                // TournamentVsCpu.
                mGameCreateController.GameCreate(4, (int)Singleton<SingletonManager>.Instance.trackSelected,(int)Singleton<SingletonManager>.Instance.gameDifficultySelected);
                if (TournamentVsCPUChartPanel.activeSelf)
                {
                    TournamentVsCPUChartPanel.SetActive(false);
                    loadingPanel.SetActive(true);
                }
                else
                {
                    OnTournamentChartPanel();
                }
            }
        }

        /// <summary>
        /// Runs only when friends mode is not already flagged and the dictionary holds an entry
        /// keyed by the user's id. Setting the flag before starting the coroutine keeps a second
        /// call from scheduling another delayed confirmation.
        /// </summary>
        public void EnableNotificationAlert()
        {
            Debug.Log("FCM Received Registration Token:  7------------");
            if (!Singleton<SingletonManager>.Instance.isUserVSFriendsModeEnable)
            {
                Debug.Log("FCM Received Registration Token:  8------------");
                if (Singleton<SingletonManager>.Instance.SingleRunVsFriendsGameInfo.ContainsKey(Singleton<ServerAPIManager>.Instance.userID.ToString()))
                {
                    Debug.Log("FCM Received Registration Token:  9------------");
                    Singleton<SingletonManager>.Instance.isUserVSFriendsModeEnable = true;
                    StartCoroutine(WaitAndEnableNotificationAlert());
                }
            }
        }

        /// <summary>
        /// After 3 seconds, hides the customization panel and passes the stored invite to
        /// GameGetDetailController. The entry is looked up after the delay rather than captured
        /// before it, so it must still be in the dictionary when the wait ends.
        /// </summary>
        IEnumerator WaitAndEnableNotificationAlert()
        {
                yield return new WaitForSeconds(3.0f);
                Debug.Log("FCM Received Registration Token:  10------------");
                CharacterCustomizationPanel.SetActive(false);

                GameNotification tempGameNotification = Singleton<SingletonManager>.Instance.SingleRunVsFriendsGameInfo[Singleton<ServerAPIManager>.Instance.userID.ToString()];
                mGameGetDetailController.GameValidConformation(tempGameNotification);
        }

        public void tempcheck()
        {
            GameNotification details = new GameNotification();
            details.name = "sampleuser";
            details.distance = "400";
            details.difficulty = "1";
            details.gameId = "1";
            notificationAlert.SetActive(true);

            if (Singleton<SingletonManager>.Instance.SingleRunVsFriendsGameInfo.ContainsKey(Singleton<ServerAPIManager>.Instance.userID.ToString()))
            {
                Singleton<SingletonManager>.Instance.SingleRunVsFriendsGameInfo.Clear();
                Singleton<SingletonManager>.Instance.SingleRunVsFriendsGameInfo.Add(Singleton<ServerAPIManager>.Instance.userID.ToString(), details);
            }
            else
            {
                Singleton<SingletonManager>.Instance.SingleRunVsFriendsGameInfo.Add(Singleton<ServerAPIManager>.Instance.userID.ToString(), details);
            }
        }
        /// <summary>
        /// Must stay paired with the unsubscribe in OnDisable, so the event never calls back into a
        /// disabled controller.
        /// </summary>
        void OnEnable()
        {
            EventManager.GetInstance().OnAPICallEvent += OnAPICallEvent;
        
            // OnAPICallEvent counts USER_GETDETAIL as one of the three startup events that gate
            // the loading icon.
            gameObject.transform.GetComponent<UserGetDetailController>().CallUserGetDetailApi();
           
            topMenuState = TopMenu.none;
            if (Singleton<SingletonManager>.Instance != null)
            {
                // Track 400 with frequency 20 is the same pairing that OnSelectTrackButtonClicked
                // uses for case 400.
                Singleton<SingletonManager>.Instance.trackSelected = 400;
                Singleton<SingletonManager>.Instance.Graph_XAxixFrequency = 20;
            }
        }



        /// <summary>
        /// Setting refreshState to true makes the coming response open the result screen or an
        /// alert. It also holds the polling loop in its idle branch while the request is in flight.
        /// </summary>
        public void OnClickGameHistory()
        {
            loadingIcon.SetActive(true);
            topMenuState = TopMenu.none;
            refreshState = true;
            GameHistoryAPI();

        }

        /// <summary>
        /// While refreshState is false, each pass waits 10 seconds, stops if a completed response
        /// has arrived, and otherwise sends a request. While it is true, the loop only yields each
        /// frame, so polling resumes once a 248 or 250 response resets it to false. For example, a
        /// loop started at time 0 sends requests at about 10, 20 and 30 seconds until a code-1
        /// response arrives. Each StartCoroutine call starts its own independent loop.
        /// </summary>
        IEnumerator RefreshGameHistoryDetails()
        {
            while (true)
            {
                if (refreshState == false)
                {
                    yield return new WaitForSeconds(10);
                    if (hasReceivedResponse)
                    {
                        yield break;
                    }
                    GameHistoryAPI();
                }
                yield return null;
            }
        }

        /// <summary>
        /// Builds a GET request carrying the user's id and access token, with the reply delivered
        /// to ServerResponseForDisplayUserGameResult.
        /// </summary>
        private void GameHistoryAPI()
        {
            FitnessApi gameHistoryApi = new FitnessApi(ServerConstant.USER_GETPREVIOUSRESULT, ServerResponseForDisplayUserGameResult);
            gameHistoryApi.param("userId", Singleton<ServerAPIManager>.Instance.userID);
            gameHistoryApi.param("accessToken", Singleton<ServerAPIManager>.Instance.accessToken);
            gameHistoryApi.get(this);
        }

        /// <summary>
        /// Does nothing when output is null. Otherwise responseCode chooses the branch, and the
        /// responseInfo text is used as the alert message.
        /// </summary>
        private void ServerResponseForDisplayUserGameResult(System.Collections.IDictionary output, string text, string error, int responseCode, System.Collections.IDictionary inCustomData)
        {
            if (output != null)
            {
                string Message = (string)output["responseInfo"];

                switch (responseCode)
                {
                    // Code 1 means a finished result is available. For a user-requested fetch, it
                    // is shown and pushed onto screenHolder. For a background poll, refreshState
                    // becomes true instead, so later passes of the polling loop stay idle.
                    case 1:
                        {
                            if (refreshState)
                            {
                                Singleton<SingletonManager>.Instance.gameResult = new SeralizedClassServer.GameResult();
                                // GetResponseMessage isolates the message part of the body as JSON
                                // text, so Json.NET can map it onto GameResult.
                                Singleton<SingletonManager>.Instance.gameResult = JsonConvert.DeserializeObject<SeralizedClassServer.GameResult>(GetResponseMessage(text));
                                resultScreen.GetComponent<GameHistory>().DisplayResult();
                                resultScreen.SetActive(true);
                                BackBtnController.Instance.screenHolder.Add(resultScreen);
                                loadingIcon.SetActive(false);
                            }
                            else
                            {
                                refreshState = true;
                            }

                            gamehistoryCompletedImg.SetActive(true);
                            gamehistoryPendingImg.SetActive(false);

                            // Ends every running polling loop at its next check.
                            hasReceivedResponse = true;

                            break;
                        }

                    // Code 248: for a user request, shows the server message and hides the icon.
                    // Resetting refreshState lets background polling continue.
                    case 248:
                        {
                            if (refreshState)
                            {
                                AlertPop.GetComponent<AlertController>().Initialize(null);
                                AlertPop.GetComponent<AlertController>().alertText.text = Message;
                                loadingIcon.SetActive(false);
                                refreshState = false;
                            }

                            gamehistoryPendingImg.SetActive(true);
                            gamehistoryCompletedImg.SetActive(false);
                         
                            break;
                        }
                    // Code 250 works like 248, except the loading icon is hidden even for a
                    // background poll. Any other code changes nothing, so a user-requested fetch
                    // keeps the loading icon showing.
                    case 250:
                        {
                            if (refreshState)
                            {
                                AlertPop.GetComponent<AlertController>().Initialize(null);
                                AlertPop.GetComponent<AlertController>().alertText.text = Message;
                                refreshState = false;
                            }

                            loadingIcon.SetActive(false);
                            gamehistoryPendingImg.SetActive(true);
                            gamehistoryCompletedImg.SetActive(false);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Parses the body with MiniJSON into a dictionary and serializes the value under
        /// RESPONSE_MSG back to a JSON string. For example, if that key holds an object, the
        /// object's own JSON text is returned. If the key is missing, the lookup yields null and
        /// the result is the text "null".
        /// </summary>
        private string GetResponseMessage(string serverResponse)
        {

            IDictionary jsonObject = (IDictionary)Facebook.MiniJSON.Json.Deserialize(serverResponse);
            return JsonConvert.SerializeObject(jsonObject[ServerConstant.RESPONSE_MSG]);
        }


        IEnumerator CallUserGetDetail()
        {
            yield return new WaitForSeconds(10.0f);
            gameObject.transform.GetComponent<UserGetDetailController>().CallUserGetDetailApi();
        }

        /// <summary>
        /// isComplete is never read, so any event with a matching name counts its request as done.
        /// The three flags can arrive in any order.
        /// </summary>
        void OnAPICallEvent(string eventName, bool isComplete)
        {
            if (eventName == ServerConstant.INVENTORY_GET_MASTERLIST)
            {
                isInventoryGetMasterListSuccessful = true;
                if (hasInitialized)
                {
                    loadingIcon.SetActive(false);
                }
            }

            if (eventName == ServerConstant.USER_GETDETAIL)
            {
                isUserGetDetailSuccessful = true;
            }

            if (eventName == ServerConstant.INVENTORY_USERLIST)
            {
                isInventoryUserListSuccessful = true;
                if (hasInitialized)
                {
                    loadingIcon.SetActive(false);
                }
            }


            // After the first time all three requests have arrived, only the direct icon hiding
            // above applies.
            if (hasInitialized)
            {
                return;
            }

            // For example, if the master list, then user detail, then user list arrive, the icon
            // hides on the third event and hasInitialized becomes true.
            if (isUserGetDetailSuccessful && isInventoryUserListSuccessful && isInventoryGetMasterListSuccessful)
            {
                loadingIcon.SetActive(false);
                hasInitialized = true;
            }

        }



        void OnDisable()
        {
            EventManager.GetInstance().OnAPICallEvent -= OnAPICallEvent;
        }

        //fb share
        public void FBShare()
        {

        }

        /// <summary>
        /// Clears the firstLogin preference and hides the home panel and logo. If no friends invite
        /// is pending for this user, it also hides the history button and opens character
        /// customization after the short WaitAndEnable delay.
        /// </summary>
        public void ResetFirstLoginData()
        {
            homePanel.SetActive(false);
            PlayerPrefs.SetInt("firstLogin", 0);
            DisableLogo();
            if (!Singleton<SingletonManager>.Instance.SingleRunVsFriendsGameInfo.ContainsKey(Singleton<ServerAPIManager>.Instance.userID.ToString()))
            {
                gameHistoryButton.SetActive(false);
                referenceObject = CharacterCustomizationPanel;
                StartCoroutine(WaitAndEnable());
            }
        }

        /// <summary>
        /// Switches from the home panel to track selection and makes sure the record panel is
        /// hidden.
        /// </summary>
        public void OnModeSelectionButtonClicked()
        {
            GenericAudioManager.Instance().PlayAudioClip(GenericAudioManager.Instance().buttonTap, false);
            homePanel.SetActive(false);

            trackSelectionPanel.SetActive(true);
            RecordPanelPanel.SetActive(false);
        }

        /// <summary>
        /// Stores the distance in both SingletonManager and Global. The frequency grows with
        /// distance: 400→20, 800→40, 1500→100, 3000→150, 5000→250 and 10000→500. Any other distance
        /// keeps the previous frequency. In TournamentVsUsers mode, the new track is passed on
        /// together with the current difficulty.
        /// </summary>
        public void OnSelectTrackButtonClicked(int trackDistance)
        {
            Singleton<SingletonManager>.Instance.trackSelected = trackDistance;

            Global.SelectedTrackDistance = trackDistance;
            switch (trackDistance)
            {
                case 400:
                    Singleton<SingletonManager>.Instance.Graph_XAxixFrequency = 20;
                    break;
                case 800:
                    Singleton<SingletonManager>.Instance.Graph_XAxixFrequency = 40;
                    break;
                case 1500:
                    Singleton<SingletonManager>.Instance.Graph_XAxixFrequency = 100;
                    break;
                case 3000:
                    Singleton<SingletonManager>.Instance.Graph_XAxixFrequency = 150;
                    break;
                case 5000:
                    Singleton<SingletonManager>.Instance.Graph_XAxixFrequency = 250;
                    break;
                case 10000:
                    Singleton<SingletonManager>.Instance.Graph_XAxixFrequency = 500;
                    break;

            }
            if (Singleton<SingletonManager>.Instance.gameModeSelected == GameMode.TournamentVsUsers)
            {
                trackSelectionPanel.GetComponent<UIGameModeController>().TournamentVsUser((int)Global.SelectedTrackDistance, Singleton<SingletonManager>.Instance.difficultyLevel);

            }
        }

        /// <summary>
        /// Keeps the enum and int copies of the difficulty in sync. GetCpuSpeed and the tournament
        /// name mapping switch on the int, while GameCreate is passed the enum cast to int.
        /// </summary>
        public void OnUserLevelSelection(int difficultyLevel)
        {
            Singleton<SingletonManager>.Instance.gameDifficultySelected = (GameDifficulty)difficultyLevel;
            Singleton<SingletonManager>.Instance.difficultyLevel = difficultyLevel;
            if (Singleton<SingletonManager>.Instance.gameModeSelected == GameMode.TournamentVsUsers)
            {
                trackSelectionPanel.GetComponent<UIGameModeController>().TournamentVsUser((int)Global.SelectedTrackDistance, Singleton<SingletonManager>.Instance.difficultyLevel);
            }
        }

        /// <summary>
        /// Pushing the pop-up onto screenHolder lets back navigation close it.
        /// </summary>
        public void OnClickResetButton()
        {

            BackBtnController.Instance.screenHolder.Add(tournamentResetPopUp);
            tournamentResetPopUp.SetActive(true);
           
        }

        /// <summary>
        /// Maps difficultyLevel 1, 2 and 3 to Amateur, SemiPro and Pro, and any other value stays
        /// Amateur. It then clears the saved tournament for the current track and that name, resets
        /// the round, and creates a fresh tournament game.
        /// </summary>
        public void OnClickResetOk()
        {
            BackBtnController.Instance.screenHolder.Remove(tournamentResetPopUp);
            tournamentResetPopUp.SetActive(false);
            TournamentVsCPUChartPanel.SetActive(false);
            string difficulty = "Amateur";
            switch (Singleton<SingletonManager>.Instance.difficultyLevel)
            {
                case 1:difficulty = "Amateur"; break;
                case 2: difficulty = "SemiPro"; break;
                case 3: difficulty = "Pro"; break;
            }
            Singleton<SingletonManager>.Instance.ClearTournamentSaveData(Singleton<SingletonManager>.Instance.trackSelected, difficulty);


            Singleton<SingletonManager>.Instance.numberOfRound = SingletonManager.Round.none;

            mGameCreateController.GameCreate(4, (int)Singleton<SingletonManager>.Instance.trackSelected, (int)Singleton<SingletonManager>.Instance.gameDifficultySelected);
            // The chart panel was deactivated a few steps above, so the first branch is only taken
            // if the calls in between reactivated it.
            if (TournamentVsCPUChartPanel.activeSelf)
            {
                TournamentVsCPUChartPanel.SetActive(false);
                loadingPanel.SetActive(true);
            }
            else
            {
                OnTournamentChartPanel();
            }

        }

        public void OnClickResetCancel()
        {
            BackBtnController.Instance.screenHolder.Remove(tournamentResetPopUp);
            tournamentResetPopUp.SetActive(false);
        }


        /// <summary>
        /// Ignored when home is already current. Otherwise it trims screenHolder down to its first
        /// entry; for example, with 4 entries, RemoveRange(1, 3) leaves only index 0. It then hides
        /// every top-level panel except home and the mode selection.
        /// </summary>
        public void OnMainMenuButtonClicked()
        {
            Debug.Log("Clicked ----:" + topMenuState);
            if (topMenuState != TopMenu.homeMenu)
            {
                if (BackBtnController.Instance.screenHolder.Count > 1)
                {
                    BackBtnController.Instance.screenHolder.RemoveRange(1, BackBtnController.Instance.screenHolder.Count - 1);
                }
                topMenuState = MainMenuController.TopMenu.homeMenu;
                Debug.Log("Clicked --1--:" + topMenuState);
                GenericAudioManager.Instance().PlayAudioClip(GenericAudioManager.Instance().buttonTap, false);
                settingsPanel.SetActive(false);
                trackSelectionPanel.SetActive(false);
                homePanel.SetActive(true);
                gameHistoryButton.SetActive(true);
                gameModeSelectionPanel.SetActive(true);
                homePanel.transform.GetChild(1).gameObject.SetActive(false);
                EnableLogo();
                resultScreen.SetActive(false);
                leaderBoardPanel.SetActive(false);
                StorePanelPanel.SetActive(false);
                CharacterCustomizationPanel.SetActive(false);
            }
        }

        /// <summary>
        /// Uses the dictionary indexer, so an entry keyed by the user's id must exist when this is
        /// called.
        /// </summary>
        public void InviteAccept()
        {
            notificationAlert.SetActive(false);
            GameNotification details = Singleton<SingletonManager>.Instance.SingleRunVsFriendsGameInfo[Singleton<ServerAPIManager>.Instance.userID.ToString()];
            mGameGetDetailController.GameConformationFromApi(details);


        }

        /// <summary>
        /// With an entry present, the distance string is parsed with float.Parse and the difficulty
        /// with Convert.ToInt32. For example, "400" becomes track 400 and "1" becomes
        /// GameDifficulty value 1. A non-numeric string throws FormatException. Both branches clear
        /// isUserVSFriendsModeEnable, so EnableNotificationAlert can schedule again.
        /// </summary>
        public void FBGameConform()
        {
            if (Singleton<SingletonManager>.Instance.SingleRunVsFriendsGameInfo.ContainsKey(Singleton<ServerAPIManager>.Instance.userID.ToString()))
            {
                notificationAlert.SetActive(false);
                Singleton<SingletonManager>.Instance.isUserVSFriendsModeEnable = false;
                GameNotification details = Singleton<SingletonManager>.Instance.SingleRunVsFriendsGameInfo[Singleton<ServerAPIManager>.Instance.userID.ToString()];
                Debug.Log("FCM Notication ##############################------:" + details.distance);
                Singleton<SingletonManager>.Instance.trackSelected = float.Parse(details.distance);
                Debug.Log("FCM Notication ##############################------:" + details.difficulty);
                Singleton<SingletonManager>.Instance.gameDifficultySelected = (GameDifficulty)System.Convert.ToInt32(details.difficulty);
                Singleton<SingletonManager>.Instance.gameModeSelected = GameMode.SingleRunVsFriends;
                UserVsFriendsRoomCreation();
            }
            else
            {
                Singleton<SingletonManager>.Instance.isUserVSFriendsModeEnable = false;
                notificationAlert.SetActive(false);
            }
        }
        /// <summary>
        /// Clears every entry in the dictionary, not only the current user's.
        /// </summary>
        public void InviteCancel()
        {
            notificationAlert.SetActive(false);
            Singleton<SingletonManager>.Instance.SingleRunVsFriendsGameInfo.Clear();

        }

        /// <summary>
        /// Sets friends mode and calls UserVSUserModeTest. Then, once the internet check reports
        /// back, it shows and pushes the matchmaking panel, or shows the CheckInternet pop-up when
        /// offline. FindObjectOfType searches the scene on each call.
        /// </summary>
        public void UserVsFriendsRoomCreation()
        {
            Singleton<SingletonManager>.Instance.gameModeSelected = GameMode.SingleRunVsFriends;
            Singleton<SingletonManager>.Instance.UserVSUserModeTest();
            FindObjectOfType<CheckInternet>().CallInternetCheck((isInternet) =>
            {
                if (isInternet)
                {

                    BackBtnController.Instance.screenHolder.Add(matchMakingPanel);
                    matchMakingPanel.SetActive(true);

                }
                else
                {
                    FindObjectOfType<CheckInternet>().popup.SetActive(true);
                }

            });
        }

        public void OnGoFriendsInvite()
        {
            BackBtnController.Instance.screenHolder.Add(friendInviteSelectionPanel);
            friendInviteSelectionPanel.SetActive(true);
        }

        /// <summary>
        /// Handles three states. If the SDK is not initialized, it calls Init, whose callback runs
        /// this method again. If initialized but not logged in, it asks for the listed read
        /// permissions and opens the invite panel from the login callback. If already logged in, it
        /// opens the invite panel directly.
        /// </summary>
        private void OnFacebookInvite()
        {
            if (Facebook.Unity.FB.IsInitialized)
            {
                if (!Facebook.Unity.FB.IsLoggedIn)
                {
                    Facebook.Unity.FB.LogInWithReadPermissions(new List<string> { "user_photos", "public_profile", "email", "user_friends" }, FacebookLoginCallBack);
                }

                else
                {
                    OnGoFriendsInvite();
                }
            }
            else
            {
                OnCallInit();
            }

        }

        /// <summary>
        /// A result carrying an error returns without opening anything.
        /// </summary>
        void FacebookLoginCallBack(Facebook.Unity.IResult result)
        {
            if (result.Error != null)
            {
                return;
            }
            OnGoFriendsInvite();
        }

        private void OnCallInit()
        {
            Facebook.Unity.FB.Init(OnInitComplete);
        }

        void OnInitComplete()
        {
            OnFacebookInvite();
        }

        /// <summary>
        /// Difficulty 1 uses the amateur table, 2 the semi-pro table, and any other value the pro
        /// table. Polling is restarted with both flags cleared, a separator with the time, user id
        /// and mode is written to the GPS log, and the game is only started when location services
        /// are running and enabled by the user.
        /// </summary>
        public void OnGoButtonClicked()
        {

            if (Singleton<SingletonManager>.Instance.difficultyLevel == 1)
            {
                GetCpuSpeed(PlayerData.amateurSpeedData);
            }
            else if (Singleton<SingletonManager>.Instance.difficultyLevel == 2)
            {
                GetCpuSpeed(PlayerData.semiProSpeedData);
            }
            else
            {
                GetCpuSpeed(PlayerData.proSpeedData);
            }
            refreshState = false;
            hasReceivedResponse = false;
            StartCoroutine(RefreshGameHistoryDetails());
            GenericAudioManager.Instance().PlayAudioClip(GenericAudioManager.Instance().buttonTap, false);
            Global.SelectedGameMode = Singleton<SingletonManager>.Instance.gameModeSelected;

            GameLogManager.GetInstance().logGpsText = true;
            string time = "\n" + System.DateTime.Now.ToString();
            string UserIdAndMode = "\nuserID: " + Singleton<ServerAPIManager>.Instance.userID + "  GameMode: " + Singleton<SingletonManager>.Instance.gameModeSelected.ToString() + "\n";
            string seperator = "\n<==================================================>";
            GameLogManager.GetInstance().WriteGPSLogFile(seperator + time + UserIdAndMode);

            // GameCreate receives 1 for IndividualRun, 2 for SingleRunVsCpu and 4 for
            // TournamentVsCpu. TournamentVsUsers does nothing here, and Custom only locks the
            // orientation and shows loading.
            if (Input.location.status == LocationServiceStatus.Running && Input.location.isEnabledByUser)
            {
                switch (Singleton<SingletonManager>.Instance.gameModeSelected)
                {
                    case GameMode.IndividualRun:
                        mGameCreateController.GameCreate(1, (int)Singleton<SingletonManager>.Instance.trackSelected, (int)Singleton<SingletonManager>.Instance.gameDifficultySelected);
                        SetScreenOrientation();
                        loadingPanel.SetActive(true);
                        break;
                    case GameMode.SingleRunVsCpu:
                        mGameCreateController.GameCreate(2, (int)Singleton<SingletonManager>.Instance.trackSelected, (int)Singleton<SingletonManager>.Instance.gameDifficultySelected);
                        SetScreenOrientation();
                        loadingPanel.SetActive(true);
                        break;
                    case GameMode.SingleRunVsUsers:
                        Singleton<SingletonManager>.Instance.UserVSUserModeTest();
                        FindObjectOfType<CheckInternet>().CallInternetCheck((isInternet) =>
                        {
                            if (isInternet)
                            {

                                BackBtnController.Instance.screenHolder.Add(matchMakingPanel);
                                matchMakingPanel.SetActive(true);

                            }
                            else
                            {
                                FindObjectOfType<CheckInternet>().popup.SetActive(true);
                            }

                        });
                        break;
                    case GameMode.SingleRunVsFriends:
                        OnFacebookInvite();
                        break;
                    case GameMode.TournamentVsCpu:

                        // Uses the same difficulty-to-name mapping as OnClickResetOk, so both
                        // address the same saved tournament.
                        string difficulty = "Amateur";
                        switch (Singleton<SingletonManager>.Instance.difficultyLevel)
                        {
                            case 1: difficulty = "Amateur"; break;
                            case 2 : difficulty = "SemiPro"; break;
                            case 3 : difficulty = "Pro"; break;
                        }
                        // When a save exists for this track and difficulty, the chart opens and
                        // the saved state is loaded. Otherwise a new tournament starts through
                        // OnTournamentChartPanel.
                        if (Singleton<SingletonManager>.Instance.CheckTournamentSaveData(Singleton<SingletonManager>.Instance.trackSelected, difficulty))
                        {
                            mGameCreateController.GameCreate(4, (int)Singleton<SingletonManager>.Instance.trackSelected, (int)Singleton<SingletonManager>.Instance.gameDifficultySelected);
                            TournamentVsCPUChartPanel.SetActive(true);
                            TournamentVsCpu.TournamentVsCpuController.mInstance.LoadSaveData();
                        }
                        else
                        {
                            mGameCreateController.GameCreate(4, (int)Singleton<SingletonManager>.Instance.trackSelected, (int)Singleton<SingletonManager>.Instance.gameDifficultySelected);
                            if (TournamentVsCPUChartPanel.activeSelf)
                            {
                                TournamentVsCPUChartPanel.SetActive(false);
                                SetScreenOrientation();
                                loadingPanel.SetActive(true);
                            }
                            else
                            {
                                OnTournamentChartPanel();
                            }
                        }
                        break;
                    case GameMode.TournamentVsUsers:
                        break;

                    case GameMode.Custom:
                        SetScreenOrientation();
                        loadingPanel.SetActive(true);
                        break;
                }
            }
            else
            {
                AlertPop.GetComponent<AlertController>().Initialize(null);
                AlertPop.GetComponent<AlertController>().alertText.text = "GPS not found";
            }

        }
        /// <summary>
        /// Looks at the entry just below the top of screenHolder. If that entry's name is
        /// "GameUsrVsUsrMode", back returns to the user-vs-user screen; otherwise it returns home.
        /// With fewer than two entries it always goes home, and that path still removes the last
        /// entry, so the list must not be empty.
        /// </summary>
        public void OnBackButtonClicked()
        {
            if (BackBtnController.Instance.screenHolder.Count - 2 >= 0)
            {
                if (BackBtnController.Instance.screenHolder[BackBtnController.Instance.screenHolder.Count - 2].name == "GameUsrVsUsrMode")
                {
                    OnSingleRunVsUsersBackButtonClicked();
                }
                else
                {
                    OnRaceTrackSelectionBackButtonClicked();
                }
            }
            else
            {
                OnRaceTrackSelectionBackButtonClicked();
            }

        }

        /// <summary>
        /// List.Remove deletes the first matching occurrence. If the same panel appears twice in
        /// screenHolder, the earlier copy is removed and the top copy remains.
        /// </summary>
        public void OnRaceTrackSelectionBackButtonClicked()
        {
            BackBtnController.Instance.screenHolder.Remove(BackBtnController.Instance.screenHolder[BackBtnController.Instance.screenHolder.Count - 1]);
            GenericAudioManager.Instance().PlayAudioClip(GenericAudioManager.Instance().buttonTap, false);
            RecordPanelPanel.SetActive(false);
            trackSelectionPanel.SetActive(false);
            CharacterCustomizationPanel.SetActive(false);
            homePanel.SetActive(true);
            gameHistoryButton.SetActive(true);
            // Shows home's first child, while OnMainMenuButtonClicked hides its second child.
            homePanel.transform.GetChild(0).gameObject.SetActive(true);
            EnableLogo();
        }

        /// <summary>
        /// Pops the top entry like the track-selection back handler, but reopens the user-vs-user
        /// panel through the controller that Start registered on UIManager.
        /// </summary>
        public void OnSingleRunVsUsersBackButtonClicked()
        {
            BackBtnController.Instance.screenHolder.Remove(BackBtnController.Instance.screenHolder[BackBtnController.Instance.screenHolder.Count - 1]);
            GenericAudioManager.Instance().PlayAudioClip(GenericAudioManager.Instance().buttonTap, false);
            RecordPanelPanel.SetActive(false);
            trackSelectionPanel.SetActive(false);
            CharacterCustomizationPanel.SetActive(false);
            homePanel.SetActive(true);
            Singleton<UIManager>.Instance.mainMenuController.userVsUserMode.SetActive(true);
            Singleton<UIManager>.Instance.mainMenuController.EnableLogo();
        }



        /// <summary>
        /// Pushes the chart so back navigation can close it, and starts a new tournament on the
        /// TournamentVsCpuController instance.
        /// </summary>
        public void OnTournamentChartPanel()
        {
            Debug.Log("fresh start");
            BackBtnController.Instance.screenHolder.Add(TournamentVsCPUChartPanel);
            TournamentVsCPUChartPanel.SetActive(true);
            TournamentVsCpu.TournamentVsCpuController.mInstance.StartTournament();
        }

        /// <summary>
        /// Resetting the round to none matches the reset path, so the next tournament does not
        /// continue from the previous round.
        /// </summary>
        public void CloseTournamentChartPanel()
        {
            BackBtnController.Instance.screenHolder.Remove(TournamentVsCPUChartPanel);
            TournamentVsCPUChartPanel.SetActive(false);
            Singleton<SingletonManager>.Instance.numberOfRound = SingletonManager.Round.none;
        }

        public void OnTournamentGoBack()
        {

            EnableLogo();
            TournamentBeginPanel.SetActive(false);

        }
        /// <summary>
        /// Sound settings are reloaded from PlayerPrefs on every click, even when settings is
        /// already open. Opening the panel follows the common pattern: push it, call DeActive, then
        /// show it after a short delay.
        /// </summary>
        public void OnSettingsClick()
        {
            Singleton<SingletonManager>.Instance.sfxSound = PlayerPrefs.GetInt("sfxsoundState", 1);
            Singleton<SingletonManager>.Instance.crowdSound = PlayerPrefs.GetInt("crowdsoundState", 1);
            if (topMenuState != TopMenu.settings)
            {
                BackBtnController.Instance.screenHolder.Add(settingsPanel);
                EnableLogo();
                topMenuState = TopMenu.settings;

                GenericAudioManager.Instance().PlayAudioClip(GenericAudioManager.Instance().buttonTap, false);
                DeActive();
                referenceObject = settingsPanel;
                StartCoroutine(WaitAndEnable());
            }

        }

        /// <summary>
        /// Unlike the other tabs, home is not pushed onto screenHolder.
        /// </summary>
        public void OnHomeClick()
        {
            if (topMenuState != TopMenu.homeMenu)
            {
                topMenuState = MainMenuController.TopMenu.homeMenu;


                GenericAudioManager.Instance().PlayAudioClip(GenericAudioManager.Instance().buttonTap, false);
                DeActive();
                referenceObject = homePanel;
                StartCoroutine(WaitAndEnable());
            }
           

        }

        /// <summary>
        /// The interaction panel is activated even when the leaderboard is already open. The
        /// analytics event is only sent when the tab actually changes.
        /// </summary>
        public void OnLeaderBoardClick()
        {
            interactionPanel.SetActive(true);
            if (topMenuState != TopMenu.leaderBoard)
            {
                BackBtnController.Instance.screenHolder.Add(leaderBoardPanel);
                topMenuState = TopMenu.leaderBoard;
                gameHistoryButton.SetActive(false);
                EnableLogo();

                GenericAudioManager.Instance().PlayAudioClip(GenericAudioManager.Instance().buttonTap, false);
                DeActive();
                referenceObject = leaderBoardPanel;
                StartCoroutine(WaitAndEnable());
                AnalyticsController.Instance().LeaderboardEvent();
            }

        }

        public void OnStoreClick()
        {
            if (topMenuState != TopMenu.store)
            {
                BackBtnController.Instance.screenHolder.Add(StorePanelPanel);
                topMenuState = TopMenu.store;
                gameHistoryButton.SetActive(false);
                EnableLogo();
                GenericAudioManager.Instance().PlayAudioClip(GenericAudioManager.Instance().buttonTap, false);
                DeActive();

                referenceObject = StorePanelPanel;
                StartCoroutine(WaitAndEnable());
            }
        }

        /// <summary>
        /// Unlike the other tabs, this one hides the logo.
        /// </summary>
        public void OnCharacterCustomizationClick()
        {
            if (topMenuState != TopMenu.charactercustomization)
            {
                topMenuState = TopMenu.charactercustomization;
                gameHistoryButton.SetActive(false);
                BackBtnController.Instance.screenHolder.Add(CharacterCustomizationPanel);
                GenericAudioManager.Instance().PlayAudioClip(GenericAudioManager.Instance().buttonTap, false);
                DeActive();
                DisableLogo();
                referenceObject = CharacterCustomizationPanel;
                StartCoroutine(WaitAndEnable());
            }
        }

        /// <summary>
        /// Pops the top entry of screenHolder and returns from the user-vs-user screen to home with
        /// mode selection showing.
        /// </summary>
        public void OnClickUserVsUserBackBtn()
        {
            BackBtnController.Instance.screenHolder.Remove(BackBtnController.Instance.screenHolder[BackBtnController.Instance.screenHolder.Count - 1]);
            GenericAudioManager.Instance().PlayAudioClip(GenericAudioManager.Instance().buttonTap, false);
            userVsUserMode.SetActive(false);
            homePanel.SetActive(true);
            gameModeSelectionPanel.SetActive(true);
        }

        /// <summary>
        /// Neither checks nor updates topMenuState, and does not touch screenHolder.
        /// </summary>
        public void OnRecordClick()
        {
            GenericAudioManager.Instance().PlayAudioClip(GenericAudioManager.Instance().buttonTap, false);
            DeActive();
            referenceObject = RecordPanelPanel;
            StartCoroutine(WaitAndEnable());

        }

        public void DisableLogo()
        {
            logo.SetActive(false);
        }

        public void EnableLogo()
        {
            logo.SetActive(true);
        }


        /// <summary>
        /// Waits 0.1 seconds, then activates whatever referenceObject holds at that moment.
        /// </summary>
        IEnumerator WaitAndEnable()
        {
            yield return new WaitForSeconds(0.1f);
            referenceObject.SetActive(true);
        }

        /// <summary>
        /// Hides seven main panels. Callers then activate one of them through WaitAndEnable, so for
        /// 0.1 seconds none of them is visible.
        /// </summary>
        void DeActive()
        {
            leaderBoardPanel.SetActive(false);
            homePanel.SetActive(false);
            trackSelectionPanel.SetActive(false);
            settingsPanel.SetActive(false);
            RecordPanelPanel.SetActive(false);
            StorePanelPanel.SetActive(false);
            CharacterCustomizationPanel.SetActive(false);
        }


        public void OnUseNormal()
        {
            Singleton<SingletonManager>.Instance.isUseManualTest = false;
            Singleton<SingletonManager>.Instance.isRecordSave = false;
        }

        /// <summary>
        /// Scans every entry whose track equals trackSelected exactly. Gender 1 matches "male" and
        /// gender 2 matches "female", and a later match overwrites an earlier one. For example,
        /// trackSelected 800 with gender 2 takes min and max speed from the 800 "female" entry.
        /// With no match, or any other gender value, Global.MinCpuSpeed and Global.MaxCpuSpeed keep
        /// their previous values.
        /// </summary>
        private void GetCpuSpeed(AISpeedDataList speedDataList)
        {
            for (int i = 0; i < speedDataList.speedData.Count; i++)
            {
                if (Singleton<SingletonManager>.Instance.trackSelected == speedDataList.speedData[i].track)
                {
                    switch (Singleton<SingletonManager>.Instance.gender)
                    {
                        case 1:
                            if (speedDataList.speedData[i].gender == "male")
                            {
                                Global.MinCpuSpeed = speedDataList.speedData[i].minSpeed;
                                Global.MaxCpuSpeed = speedDataList.speedData[i].maxSpeed;
                            }
                            break;
                        case 2:
                            if (speedDataList.speedData[i].gender == "female")
                            {
                                Global.MinCpuSpeed = speedDataList.speedData[i].minSpeed;
                                Global.MaxCpuSpeed = speedDataList.speedData[i].maxSpeed;
                            }
                            break;
                    }
                }
            }
        }


        /// <summary>
        /// The ref parameter replaces the static list on PlayerData. JsonUtility needs the text to
        /// be a top-level object whose fields match AISpeedDataList.
        /// </summary>
        void LoadSpeedInfoList(ref AISpeedDataList speedDataList, TextAsset speedInfoListTextAsset)
        {
            speedDataList = JsonUtility.FromJson<AISpeedDataList>(speedInfoListTextAsset.ToString());
        }

        /// <summary>
        /// Locks to the current landscape side by disabling auto-rotation to the other side. Any
        /// other orientation value leaves the rotation settings unchanged.
        /// </summary>
        void SetScreenOrientation()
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

    }
}
