/*
 * Sets up a race scene and keeps its timer, speed and progress markers current. Awake picks the
 * local runner prefabs from the selected gender. Start resets race flags, starts the countdown
 * and, in the individual and CPU modes, spawns a runner for each participating slot: the local one
 * is followed by the camera, the others are driven by AI, and each is tied to a progress-bar
 * marker. Update refreshes the timer and speed text until the game-over screen event arrives and,
 * outside the user and friend modes, slides each marker by its runner's distance along the track.
 * Pause events move the shared race start time later by the length of each pause.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Entities;
using Assets.Scripts.Extensions;
using Assets.Scripts.Helpers;
using FitnessRun;
using FitnessRun.Characters;
using FitnessRun.GamePlay;
using UnityEngine;
using UnityEngine.UI;
using CurrentManagers = FitnessRun.SingletonManager;


namespace Assets.Scripts.Behaviours
{
    public class DisplayRunners : Photon.MonoBehaviour
    {
        #region Programmer Fiels/Porperties

        private UnityEngine.UI.Text _speedText;
        private UnityEngine.UI.Text _distanceText;
        private UnityEngine.UI.Text _timerText;
        private UnityEngine.UI.Text _mePointerText;

        private float _max;
        private float _offset;


        public GameObject malePlayerPrefab;
        public GameObject femalePlayerPrefab;

        public GameObject malePhotonPlayerPrefab;
        public GameObject femalePhotonPlayerPrefab;
        public GameObject prefabHolder;
        public GameObject playerPos;
        private GameObject _pivot;
        private GameObject _prefab;

        public GameObject _progress;
        public GameObject _runnerPrefab;
        public GameObject _maleRunnerAIPrefab;
        public GameObject _femaleRunnerAIPrefab;
        private GameObject _trackPrefab;
        private GameObject _trackEndPrefab;

        public GameObject _photonPlayer;


        /// <summary>
        /// Set in Start from the _progress object's x position, but only when that object is
        /// assigned.
        /// </summary>
        private float _progressbarEndXPos;
        /// <summary>
        /// Screen x of the local player's marker at race start. Update adds each runner's scaled
        /// track progress to this value.
        /// </summary>
        private float _progressbarStartXPos;
        private float _progressbarWidth;

        #endregion


        #region Designers Fields
        
        public GameObject maleMultiplayerClone;
        public GameObject femaleMultiplayerClone;

        /// <summary>
        /// Texture names read through GetTextureName, where an index past the end wraps back to the
        /// start.
        /// </summary>
        private readonly string[] _femaleTextures = new string[] {
            "female_texture","female_texture2","female_texture3","female_texture5","female_texture4","female_texture6","female_texture7","female_texture8"
        };

        private readonly string[] _maleTextures = new string[] {
            "Male_Diff_lb",  "Male_Diff_red",  "Male_Diff_afro2",  "Male_Diff_master",  "Male_Diff_black",  "Male_Diff_blue", 
            "Male_Diff_afro", "Male_Diff",
        };

        #endregion

        /// <summary>
        /// These subscriptions are paired with the removals in OnDisable, so the handlers are
        /// attached only while this component is enabled.
        /// </summary>
        private void OnEnable()
        {
            EventManager.GetInstance().OnGameOverScreenShown += OnGameOverScreenShown;
            EventManager.GetInstance().OnGamePause += OnGamePause;
        }

        /// <summary>
        /// Pausing stamps the pause start. Resuming stamps the pause end and then moves the shared
        /// start time later by the paused span.
        /// </summary>
        private void OnGamePause(bool isGamePaused)
        {
            isPaused = isGamePaused;
            if(!isPaused)
            {
                Global.StartTime.pauseEnd = DateTime.Now;
                GetTimeSpanWithPause();
            }
            else
            {
                Global.StartTime.pauseStart = DateTime.Now;
            }
            
        }

        /// <summary>
        /// Once this flag is set, Update stops refreshing the timer and speed text, so their last
        /// values stay on screen.
        /// </summary>
        private void OnGameOverScreenShown()
        {
            hasGameOverScreenBeenShown = true;
        }

        /// <summary>
        /// The text is cached after the first successful lookup by name; while the result is null,
        /// the lookup is repeated on the next access.
        /// </summary>
        public UnityEngine.UI.Text TimerText 
        {
            get
            {
                if (_timerText != null) {
                    return _timerText;
                }

                _timerText = UnityObjectHelper.GetObject<UnityEngine.UI.Text>("TimerText", true);
                return _timerText;
            }
        }


        public UnityEngine.UI.Text SpeedText
        {
            get
            {
                if (_speedText != null)
                {
                    return _speedText;
                }

                _speedText = UnityObjectHelper.GetObject<UnityEngine.UI.Text>("SpeedText", true);
                return _speedText;
            }
        }


        /// <summary>
        /// Adds the pause length to the start time, so a 30-second pause moves the start 30 seconds
        /// later. Both pause stamps are then set to the same instant, so a repeated call adds
        /// nothing.
        /// </summary>
        private void GetTimeSpanWithPause()
        {
            TimeSpan difference = Global.StartTime.pauseEnd - Global.StartTime.pauseStart;
            Global.StartTime._start = Global.StartTime._start.Add(difference);
            Global.StartTime.pauseEnd = DateTime.Now;
            Global.StartTime.pauseStart = Global.StartTime.pauseEnd;
        }

        private void SetTimerText()
        {
            // In the individual and CPU modes the timer text is left unchanged while paused; in
            // all other modes it keeps updating through a pause.
            if (CurrentManagers.Instance.gameModeSelected == GameMode.IndividualRun || CurrentManagers.Instance.gameModeSelected == GameMode.SingleRunVsCpu
                || CurrentManagers.Instance.gameModeSelected == GameMode.TournamentVsCpu) {
                if(!isPaused)
                {
                    TimerText.text = GetRaceTime();
                }
            }
            else {
                TimerText.text = GetRaceTime();
            }
        }

        private void SetSpeedText()
        {
            SpeedText.text = this.GetRaceSpeed();
        }

        /// <summary>
        /// Keeps at most the first five characters of the GPS speed text, so "12.3456" becomes
        /// "12.34 Km/h". Shorter text is used whole.
        /// </summary>
        private string GetRaceSpeed()
        {
            string speedWithText = this.GpsSpeedTxt.text;
            int length = speedWithText.Length;
            if (length > 5)
            {
                length = 5;
            }
            speedWithText = speedWithText.Substring(0, length) + " Km/h";
            return speedWithText;
        }

        private string GetRaceTime()
        {
            // The full formatted time is stored in GameData.raceTime before it is cut to its first
            // eight characters for display.
            TimeSpan timeSpan = Global.StartTime.Delta;
            var raceTime = GameData.GetInstance().raceTime = timeSpan.ToLocalizedString();
            raceTime = raceTime.Substring(0, 8);
            return raceTime;
        }

        private void Awake()
        {
            // Any gender value other than male or female falls back to the male prefabs.
            switch (CurrentManagers.Instance.gender)
            {
                case (int)GenderSelection.Male:
                    _runnerPrefab = malePlayerPrefab;
                    _photonPlayer = malePhotonPlayerPrefab;
                    break;
                case (int)GenderSelection.Female:
                    _runnerPrefab = femalePlayerPrefab;
                    _photonPlayer = femalePhotonPlayerPrefab;
                    break;
                default:
                    _runnerPrefab = malePlayerPrefab;
                    _photonPlayer = malePhotonPlayerPrefab;
                    break;
            }
        }
        private void OnDisable()
        {
            EventManager.GetInstance().OnGameOverScreenShown -= OnGameOverScreenShown;
            EventManager.GetInstance().OnGamePause -= OnGamePause;
            // Also asks Unity to unload assets that nothing references any more.
            Resources.UnloadUnusedAssets();
        }

        void Start()
        {
            // Resets the per-race flags and starts the countdown before any runner exists. These
            // steps run in every mode.
            Global.hasMyPlayerReached = false;
            GenericAudioManager.Instance().PlayStadiumClip(GenericAudioManager.Instance().stadium);
            CurrentManagers.Instance.IsStartGameOver = false;
            Global.Game.Start(GameState.GameCountDown);

            // A new graph controller for the local user replaces the previous one on each race
            // start.
            CurrentManagers.Instance.IsMinePlayerGraphManager = new GraphController();
            CurrentManagers.Instance.IsMinePlayerGraphManager.Init(Singleton<ServerAPIManager>.Instance.userName);

            // The user and friend modes stop here, so analytics, start audio and runner creation
            // below run only for the remaining modes.
            if (CurrentManagers.Instance.gameModeSelected == GameMode.SingleRunVsUsers || CurrentManagers.Instance.gameModeSelected == GameMode.TournamentVsUsers || CurrentManagers.Instance.gameModeSelected == GameMode.SingleRunVsFriends) {
                return;
            }
            AnalyticsController.Instance().GameModeEvents();
            AnalyticsController.Instance().Distancestatistics();
            AnalyticsController.Instance().DifficultyStatistics();
            GenericAudioManager.Instance().StartCoroutine("GameStartAudioClip", GenericAudioManager.Instance().runners_on_the_marks);

            if (_progress != null)
            {
                _progressbarEndXPos = _progress.transform.position.x;
            }
            // Individual and single-run CPU races spawn one runner per player slot; tournament CPU
            // races also take runner names from the current round's group list.
            switch (CurrentManagers.Instance.gameModeSelected)
            {
                case GameMode.IndividualRun:
                    SinglePlayer();
                    break;
                case GameMode.SingleRunVsCpu:
                    SinglePalyerVsCpu();
                    break;
                case GameMode.SingleRunVsUsers:
                    SingleRunVsUser();
                    break;
                case GameMode.SingleRunVsFriends:
                    SingleRunVsUser();
                    break;
                case GameMode.TournamentVsCpu:
                    TournamentVsCpu();
                    break;
                case GameMode.TournamentVsUsers:
                    TournamentVsUser();
                    break;
            }
        }

        /// <summary>
        /// For the local user, returns the stored user name and removes it from the list; otherwise
        /// takes and removes the first entry. The list is changed in place, so successive calls
        /// hand out different names.
        /// </summary>
        private string getPlayerName(List<string> memberName, bool me)
        {
            string name = string.Empty;
            if (me)
            {
                name = Singleton<ServerAPIManager>.Instance.userName;
                memberName.Remove(Singleton<ServerAPIManager>.Instance.userName);
            }
            else
            {
                name = memberName[0];
                memberName.RemoveAt(0);
            }
            return name;
        }

        private void SinglePlayer()
        {
            CreatePlayerClone();
        }

        void SinglePalyerVsCpu()
        {
            CreatePlayerClone();
        }

        void SingleRunVsUser()
        {
            CreatePlayerClone();
        }

        void TournamentVsCpu()
        {
            // Chooses the group list for the current round. Any other round value creates no
            // runners.
            switch (CurrentManagers.Instance.numberOfRound)
            {
                case SingletonManager.Round.one:
                    UpdatePlayerDetails(CurrentManagers.Instance.RoundOneGropusList);
                    break;
                case SingletonManager.Round.two:
                    UpdatePlayerDetails(CurrentManagers.Instance.RoundTwoGropusList);
                    break;
                case SingletonManager.Round.three:
                    UpdatePlayerDetails(CurrentManagers.Instance.RoundThereGropusList);
                    break;
            }
        }

        void TournamentVsUser()
        {
            CreatePlayerClone();
        }

        // player update
        void UpdatePlayerDetails(List<TournamentGroup> GroupList)
        {
            // Only the group marked as the user's own is used. Within it, each participating slot
            // gets a runner and a name taken from the group's member list.
            for(int i =0; i < GroupList.Count; i++)
            {
                if(GroupList[i].isMeGroup)
                {
                    List<string> members = GroupList[i].membersName;

                    for (int index = 0; index < Global.Players.Count; index++)
                    {
                        Player player = Global.Players[index];
                        // Markers of non-participating slots are hidden, so only racing players
                        // appear on the progress bar.
                        if (!player.IsParticipating && FitnessRun.GameUIController.Instance.runnerTrackerObject[index] != null)
                        {
                            player.Ball = GameUIController.Instance.runnerTrackerObject[index];
                            player.Ball.SetActive(false);
                        }
                        if (player.IsMe)
                        {
                            player.Ball = GameUIController.Instance.runnerTrackerObject[index];
                            // The bar width is measured from the local player's marker to the
                            // bar's end point, and that marker's x becomes the common start.
                            // Update scales every runner's progress against these two values.
                            GameUIController.Instance.ProgresbarsWidth = GameUIController.Instance.progressBarEndPoint.transform.position.x - player.Ball.transform.position.x;
                            _progressbarStartXPos = player.Ball.GetComponent<RectTransform>().position.x;
                            player.Ball.SetActive(true);
                            // The local player's marker is colored red to set it apart from the
                            // other markers.
                            player.Ball.GetComponent<Image>().color = new Color32(255, 0, 0, 255);                        
                            // Runners are spaced 1.26 units apart along x, starting at 5.04, so
                            // slot 0 stands at 5.04 and slot 3 at 8.82.
                            GameObject runner = Instantiate(_runnerPrefab,
                                                                            new Vector3(index * 1.26f + 5.04f, -27.27f, 0), Quaternion.identity);
                            runner.SetActive(true);
                            GameUIController.Instance.playerAnim = runner.GetComponent<Animator>();
                            runner.name = string.Format("{0}{1}{2}", "Runner", index, player.IsMe ? "Me" : string.Empty);
                            runner.tag = "PlayerPivot";
                            // Removes a literal "player" entry, if present, before the user's own
                            // name is taken out of the list.
                            members.Remove("player");
                            GameObject cameraTarget = runner.transform.FindChild("Pivot").gameObject;
                            // The camera follow script is pointed at the runner's Pivot child.
                            StaywithPlayer staywithPlayer = GameObject.FindObjectOfType<StaywithPlayer>();
                            staywithPlayer.target = cameraTarget;
                            player.Name = getPlayerName(members, true);
                            player.Character = runner.GetComponent<PlayerController>();
                            player.Character.IsActive = true;
                            player.Character.PlayerIndex = index;
                        }
                        else if (player.IsParticipating)
                        {
                            if (FitnessRun.GameUIController.Instance.runnerTrackerObject[index] != null) {
                                player.Ball = GameUIController.Instance.runnerTrackerObject[index];
                                player.Ball.SetActive(true);
                            }
                            GameObject runner = null;
                            switch (CurrentManagers.Instance.gender)
                            {
                                case (int)GenderSelection.Male:
                                    runner = Instantiate(_maleRunnerAIPrefab,
                                                                             new Vector3(index * 1.26f + 5.04f, -27.27f, 0), Quaternion.identity);
                                    break;
                                case (int)GenderSelection.Female:
                                    runner = Instantiate(_femaleRunnerAIPrefab,
                                                                             new Vector3(index * 1.26f + 5.04f, -27.27f, 0), Quaternion.identity);
                                    break;
                            }
                            runner.SetActive(true);
                            runner.name = string.Format("{0}{1}{2}", "Runner", index, player.IsMe ? "Me" : string.Empty);
                            GameUIController.Instance.aiAnim.Add(runner.GetComponent<Animator>());
                            player.aiCharacter = runner.GetComponent<AIPlayerController>();
                            player.aiCharacter.IsActive = true;
                            player.aiCharacter.PlayerIndex = index;
                            // If the user's name is still at the head of the list, because the
                            // local slot comes later in Players, it is skipped and the second name
                            // is used instead.
                            if (members[0] == Singleton<ServerAPIManager>.Instance.userName)
                            {
                                player.Name = members[1];
                                members.RemoveAt(1);
                        }
                            else {
                                player.Name = members[0];
                                members.RemoveAt(0);
                            } 
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Spawns runners for the non-tournament modes, using the same placement as
        /// UpdatePlayerDetails. It assigns no names and covers every player slot rather than a
        /// single group.
        /// </summary>
        void CreatePlayerClone()
        {
            for (int index = 0; index < Global.Players.Count; index++)
            {
                Player player = Global.Players[index];
                if (!player.IsParticipating)
                {
                    if (FitnessRun.GameUIController.Instance.runnerTrackerObject[index] != null)
                    {
                        player.Ball = GameUIController.Instance.runnerTrackerObject[index];
                        player.Ball.SetActive(false);
                    }
                }
                else if (player.IsMe)
                {
                    player.Ball = GameUIController.Instance.runnerTrackerObject[index];
                    GameUIController.Instance.ProgresbarsWidth = GameUIController.Instance.progressBarEndPoint.transform.position.x - player.Ball.transform.position.x;
                    _progressbarStartXPos = player.Ball.GetComponent<RectTransform>().position.x;
                    player.Ball.SetActive(true);
                    GameObject runner = Instantiate(_runnerPrefab,
                                                                    new Vector3(index * 1.26f + 5.04f, -27.27f, 0), Quaternion.identity);
                    GameUIController.Instance.playerAnim = runner.GetComponent<Animator>();
                    runner.name = string.Format("{0}{1}{2}", "Runner", index, player.IsMe ? "Me" : string.Empty);
                    runner.tag = "PlayerPivot";
                    player.Character = runner.GetComponent<PlayerController>();
                    GameObject cameraTarget = runner.transform.FindChild("Pivot").gameObject;
                    StaywithPlayer staywithPlayer = GameObject.FindObjectOfType<StaywithPlayer>();
                    staywithPlayer.target = cameraTarget;
                    player.Character.IsActive = true;
                    player.Character.PlayerIndex = index;
                }
                else
                {
                    if (FitnessRun.GameUIController.Instance.runnerTrackerObject[index] != null)
                    {
                        player.Ball = GameUIController.Instance.runnerTrackerObject[index];
                        player.Ball.SetActive(true);
                    }
                    GameObject runner = null;
                    switch (CurrentManagers.Instance.gender)
                    {
                        case (int)GenderSelection.Male:
                            runner = Instantiate(_maleRunnerAIPrefab,
                                                                     new Vector3(index * 1.26f + 5.04f, -27.27f, 0), Quaternion.identity);
                            break;
                        case (int)GenderSelection.Female:
                            runner = Instantiate(_femaleRunnerAIPrefab,
                                                                     new Vector3(index * 1.26f + 5.04f, -27.27f, 0), Quaternion.identity);
                            break;
                    }
                    runner.name = string.Format("{0}{1}{2}", "Runner", index, player.IsMe ? "Me" : string.Empty);
                    GameUIController.Instance.aiAnim.Add(runner.GetComponent<Animator>());
                    player.aiCharacter = runner.GetComponent<AIPlayerController>();
                    player.aiCharacter.IsActive = true;
                    player.aiCharacter.PlayerIndex = index;
                }
            }
        }

        /// <summary>
        /// With manual testing on, clears the given record's speed and time lists and returns the
        /// stored run info whose name matches. With manual testing off, or when no name matches,
        /// returns null.
        /// </summary>
        public SingletonManager.PlayerRun EveryPlayerRecordUpdate(SingletonManager.PlayerRun playerRunstatus, string Name)
        {
            if (CurrentManagers.Instance.isUseManualTest)
            {
                playerRunstatus.speed = new List<double>();
                playerRunstatus.time = new List<double>();
                if (CurrentManagers.Instance.isUseManualTest)
                {
                    foreach(SingletonManager.PlayerRun  p in CurrentManagers.Instance.runningInfo)
                    {
                        if(p.name == Name)
                        {
                            return p;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Builds one track piece per 100 units of distance. For a distance of 1000, segments 1 to
        /// 10 are placed at z 52.06 plus 100 per step. Segment 9 uses the end prefab, shifted by a
        /// further 24.7, and segment 10 is a middle piece shifted by 49.34.
        /// </summary>
        void SetupTrack()
        {
            int segmentCount = (int)Global.SelectedTrackDistance / 100;
            _trackPrefab = UnityObjectHelper.GetObject("MiddlePrefab", true);
            _trackEndPrefab = UnityObjectHelper.GetObject("EndPrefab", true);
            for (int i = 1; i < segmentCount + 1; i++)
            {
                bool isLastTwo = i + 1 >= segmentCount;
                bool useEndPrefab = i + 1 == segmentCount;
                GameObject track = Instantiate(useEndPrefab ? _trackEndPrefab : _trackPrefab,
                                                                new Vector3(-11.683f, 27.229f, 52.06f + (i * 100) + (isLastTwo ? useEndPrefab ? 24.7f : 49.34f : 0f)),
                                                                Quaternion.identity);
                track.name = string.Format("TrackSegment{0}", i);
            }
        }
        /// <summary>
        /// Subtracts the array length from the index until it fits, so with eight textures, index
        /// 10 gives the entry at index 2.
        /// </summary>
        String GetTextureName(string[] textures,int currentIndex)
        {
            for(  ; currentIndex >= textures.Length ; currentIndex -= textures.Length )
            {

            }
            return textures[currentIndex];
        }
        void Update()
        {
            // Text is refreshed during Running and GameOver until the game-over screen event
            // arrives.
            if (GameStateManager.gameState == GameStateManager.GameState.Running || GameStateManager.gameState == GameStateManager.GameState.GameOver)
            {
                if (!hasGameOverScreenBeenShown)
                {
                    SetTimerText();
                    SetSpeedText();
                }

            }


            if (GameStateManager.gameState == GameStateManager.GameState.Running)
            {
                // Marker movement is skipped in the user and friend modes.
                if (CurrentManagers.Instance.gameModeSelected == GameMode.SingleRunVsUsers || CurrentManagers.Instance.gameModeSelected == GameMode.TournamentVsUsers
                    || CurrentManagers.Instance.gameModeSelected == GameMode.SingleRunVsFriends) {
                    return;
                }
                foreach (Player player in Global.Players)
                {
                    if(!player.IsParticipating)
                    {
                        continue;
                    }
                    if (player.IsMe)
                    {
                        // Each marker moves right by its runner's z position as a share of the
                        // track distance. With a start of 100, a width of 400 and z of 250 on a
                        // 1000 track, x becomes 200.
                        float x = _progressbarStartXPos + GameUIController.Instance.ProgresbarsWidth *
                                   (player.Character.transform.position.z / (float)Global.SelectedTrackDistance);
                        player.Ball.GetComponent<RectTransform>().position = new Vector3(x,
                            player.Ball.GetComponent<RectTransform>().position.y, player.Ball.GetComponent<RectTransform>().position.z);
                    }
                    else
                    {
                        float x = _progressbarStartXPos + GameUIController.Instance.ProgresbarsWidth *
                                   (player.aiCharacter.transform.position.z / (float)Global.SelectedTrackDistance);
                        player.Ball.GetComponent<RectTransform>().position = new Vector3(x,
                             player.Ball.GetComponent<RectTransform>().position.y, player.Ball.GetComponent<RectTransform>().position.z);
                    }
                }
            }
        }

        /// <summary>
        /// Source of the speed value shown by SetSpeedText; its text is read every frame while the
        /// timer and speed text are being refreshed.
        /// </summary>
        public UnityEngine.UI.Text GpsSpeedTxt;


        private bool hasGameOverScreenBeenShown = false;
        private bool isPaused;
    }
}
