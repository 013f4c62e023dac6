using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace FitnessRun
{
    /// <summary>
    /// The race scene's HUD: progress markers, start text, pause, results and leaving the race.
    /// </summary>
    public class GameUIController : MonoBehaviour
    {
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

        void Awake()
        {
            Instance = this;
        }

        public void OnGameOver()
        {
            throw new System.NotImplementedException("issue 3");
        }

        public void StartBlinkText()
        {
            throw new System.NotImplementedException("issue 3");
        }

        public IEnumerator CheckUserGameStatus()
        {
            throw new System.NotImplementedException("issue 3");
        }

        public IEnumerator SetPlayerFlags()
        {
            throw new System.NotImplementedException("issue 3");
        }

        public void OnMainMenuButtonClicked()
        {
            throw new System.NotImplementedException("issue 3");
        }

        public void OnClickResetCancel()
        {
            throw new System.NotImplementedException("issue 3");
        }

        public void OnResumeButtonClicked()
        {
            throw new System.NotImplementedException("issue 3");
        }

        public void OnClickGraphDisble()
        {
            throw new System.NotImplementedException("issue 3");
        }
    }
}
