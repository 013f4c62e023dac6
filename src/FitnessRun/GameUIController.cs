/*
 * Drives the race scene's HUD around GameStateManager.gameState. OnGameOver records the lap time,
 * picks the results screen for the selected game mode, pushes it on BackBtnController.screenHolder
 * and raises the game-over event. CheckUserGameStatus polls the server until GameOver and turns
 * the presence or absence of replies into online/offline events and a catch-up distance. Pause and
 * resume change the state only in some modes, and racePaused remembers whether resume must restore
 * Running. Each panel that is opened is added to screenHolder, and each close handler removes it
 * again.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts;
using Assets.Scripts.Entities;
using FitnessRun.GamePlay;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

namespace FitnessRun
{
    /// <summary>
    /// The race scene's HUD: progress markers, start text, pause, results and leaving the race.
    /// </summary>
    public class GameUIController : MonoBehaviour
    {
        /// <summary>
        /// Seconds between two game-status requests during the race.
        /// </summary>
        const float GameStatusPollSeconds = 5f;

        /// <summary>
        /// This is set in Awake, so it holds the most recently awakened controller.
        /// </summary>
        public static GameUIController Instance;
        public GameObject[] runnerTrackerObject;
        public float ProgresbarsWidth { get; set; }
        public GameObject progressBarEndPoint;
        public Animator playerAnim;
        public List<Animator> aiAnim = new List<Animator>();
        public Dictionary<GameObject, string> playerFlags = new Dictionary<GameObject, string>();
        public Slider playerOne;
        public Text pendingDis;
        public GameObject loadingScene;
        public GameObject alertDisqualifiedPopup;
        public GameObject alertPopup;
        public GameObject gameOverScreen_SingleVSCPU;
        public GameObject TournamentVsCPUCheatPanel;
        public ReplayPopUpController replayPopUpControllerRef;
        public GameObject startText;
        public GameObject pausePanel;
        public GameObject graphScreen;
        public GameObject tournamentResetPopUp;

        /// <summary>
        /// This is true only when OnPauseButtonClicked actually moved the state from Running to
        /// Pause. Resume therefore never sets Running for a pause opened before the start or in a
        /// user-vs-user race.
        /// </summary>
        bool racePaused;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Ends the race and shows the results screen of the game mode; that screen requests the
        /// results.
        /// </summary>
        public void OnGameOver()
        {
            GameStateManager.gameState = GameStateManager.GameState.GameOver;
            // TotalRunMs is used when positive, else the elapsed ms since the start. For example,
            // a TotalRunMs of 0 with DeltaMs of 83450 stores 83450.
            SingletonManager.Instance.laps_time = Global.Me.TotalRunMs > 0 ? Global.Me.TotalRunMs : Global.StartTime.DeltaMs;
            GameSaveController screens = GameData.GetInstance().gameSaveController;
            MonoBehaviour screen;
            switch (SingletonManager.Instance.gameModeSelected)
            {
                case GameMode.IndividualRun:
                    screen = screens.individualRunGameOverController;
                    break;
                case GameMode.SingleRunVsCpu:
                    screen = screens.singleRunVsCPUGameOverController;
                    break;
                case GameMode.SingleRunVsUsers:
                    screen = screens.singleRunVsUsersGameOverController;
                    break;
                case GameMode.SingleRunVsFriends:
                    screen = screens.singleRunVsFriendsGameOverController;
                    break;
                case GameMode.TournamentVsCpu:
                    screen = screens.singleGameOverController;
                    break;
                // Every mode not listed above, including any new enum value, gets the
                // tournament-vs-users screen.
                default:
                    screen = screens.tournamentVsUserGameOverController;
                    break;
            }
            BackBtnController.Instance.screenHolder.Add(screen.gameObject);
            screen.gameObject.SetActive(true);
            EventManager.GetInstance().DispatchOnGameOverScreenShown();
        }

        public void StartBlinkText()
        {
            StartCoroutine(BlinkText());
        }

        /// <summary>
        /// Blinks the start text until the race runs.
        /// </summary>
        IEnumerator BlinkText()
        {
            // The state is checked once per half second, so the text stops blinking and hides
            // within 0.5 s of the race reaching Running.
            while (GameStateManager.gameState != GameStateManager.GameState.Running)
            {
                startText.SetActive(!startText.activeSelf);
                yield return new WaitForSeconds(0.5f);
            }
            startText.SetActive(false);
        }

        /// <summary>
        /// Asks the server for the game's status until the game is over; a request that gets no
        /// answer means the internet is lost. When it comes back, the runner is moved on by the
        /// distance run meanwhile that it did not cover.
        /// </summary>
        public IEnumerator CheckUserGameStatus()
        {
            bool online = true;
            float lagWhenLost = 0;
            // Unity's overloaded null check makes a destroyed controller compare equal to null, so
            // polling ends when the scene unloads as well as at GameOver.
            while (this != null && GameStateManager.gameState != GameStateManager.GameState.GameOver)
            {
                // null means no reply yet. true means a reply parsed into a dictionary. false
                // means the request failed or the body did not parse.
                bool? answered = null;
                FitnessApi api = new FitnessApi(ServerConstant.USER_GAMESTATUS, (IDictionary output, string text, string error, int responseCode, IDictionary inCustomData) =>
                {
                    // Being online depends only on a parsed reply. A reply with a non-success
                    // responseCode still counts as online; it just leaves userGameStatus
                    // unchanged.
                    answered = output != null;
                    if (responseCode == ServerConstant.STATUS_SUCCESS)
                    {
                        SingletonManager.Instance.userGameStatus = JsonConvert.DeserializeObject<SeralizedClassServer.UserGameStatus>(JsonConvert.SerializeObject(output[ServerConstant.RESPONSE_MSG]));
                    }
                });
                api.param("game_id", SingletonManager.Instance.gameID);
                api.get(this);
                // This waits frame by frame for the callback and exits if the controller is
                // destroyed meanwhile.
                while (answered == null)
                {
                    if (this == null)
                    {
                        yield break;
                    }
                    yield return null;
                }
                // A status flip while Character is null is not recorded, so the next poll compares
                // against the old state again.
                if (answered.Value != online && Global.Me.Character != null)
                {
                    online = answered.Value;
                    EventManager.GetInstance().DispatchOnInternetStatusChange(online);
                    // lag is how far the runner's z position trails Global.TotalDistance. For
                    // example, lost at lag 10 and regained at lag 35.7 gives (int)25.7 = 25. A
                    // gain under 1 is not sent.
                    float lag = (float)Global.TotalDistance - Global.Me.Character.transform.position.z;
                    if (!online)
                    {
                        lagWhenLost = lag;
                    }
                    else if (lag - lagWhenLost >= 1)
                    {
                        EventManager.GetInstance().DispatchOnDistanceUpdate((int)(lag - lagWhenLost));
                    }
                }
                // The wait starts after the reply arrives, so polls are spaced by the reply time
                // plus 5 s.
                yield return new WaitForSeconds(GameStatusPollSeconds);
            }
        }

        /// <summary>
        /// Writes each runner's flag code (from playerFlags) on its progress marker.
        /// </summary>
        public IEnumerator SetPlayerFlags()
        {
            yield return null;
            foreach (Player player in Global.Players)
            {
                // The local player's runner is Character and others use aiCharacter. Both are
                // treated as Component so either can look up its gameObject in playerFlags.
                Component runner = player.IsMe ? (Component)player.Character : player.aiCharacter;
                string flag;
                // Players are skipped silently if they are not participating, have no marker
                // (Ball) or runner, or have no flag entry.
                if (player.IsParticipating && player.Ball != null && runner != null && playerFlags.TryGetValue(runner.gameObject, out flag))
                {
                    Text label = player.Ball.GetComponentInChildren<Text>();
                    if (label != null)
                    {
                        label.text = flag;
                    }
                }
            }
        }

        /// <summary>
        /// Leaves the race for the main menu through the loading screen.
        /// </summary>
        public void OnMainMenuButtonClicked()
        {
            GenericAudioManager.Instance().StopAudioClip(GenericAudioManager.Instance().stadium);
            GenericAudioManager.Instance().GameStopAudioClip();
            iOSRemoteNotification.OutRace();
            // Activating the panel is the whole transition. With LoadSceneController on it, its
            // OnEnable loads levelName.
            loadingScene.SetActive(true);
        }

        public void OnClickResetCancel()
        {
            BackBtnController.Instance.screenHolder.Remove(tournamentResetPopUp);
            tournamentResetPopUp.SetActive(false);
        }

        /// <summary>
        /// Pauses the race: in the modes without other users the race stands still; the race
        /// clock leaves the pause out.
        /// </summary>
        public void OnPauseButtonClicked()
        {
            // This is evaluated on every press, so a second pause while already paused sets
            // racePaused to false. A resume after that does not restore Running.
            racePaused = GameStateManager.gameState == GameStateManager.GameState.Running && !Global.Me.Character.isModeUserVsUser();
            if (racePaused)
            {
                GameStateManager.gameState = GameStateManager.GameState.Pause;
            }
            BackBtnController.Instance.screenHolder.Add(pausePanel);
            pausePanel.SetActive(true);
            // Listeners are told about the pause even when the state was left unchanged.
            EventManager.GetInstance().DispatchOnGamePause(true);
        }

        public void OnResumeButtonClicked()
        {
            if (racePaused)
            {
                racePaused = false;
                GameStateManager.gameState = GameStateManager.GameState.Running;
            }
            // Removing the panel from screenHolder keeps the back stack in step with what is
            // shown; the other close handlers here do the same.
            BackBtnController.Instance.screenHolder.Remove(pausePanel);
            pausePanel.SetActive(false);
            EventManager.GetInstance().DispatchOnGamePause(false);
        }

        public void OnClickGraphDisble()
        {
            BackBtnController.Instance.screenHolder.Remove(graphScreen);
            graphScreen.SetActive(false);
        }
    }
}
