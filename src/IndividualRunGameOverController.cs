/*
 * Shows the results screen after an individual run. On start it can save the local player's run,
 * sets the distance and difficulty labels, shows a loading panel and asks the save controller for
 * game-over data. Result fields show dash placeholders until DisplayResult fills them from the
 * shared game-over info.
 */
using FitnessRun;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Extensions;

public class IndividualRunGameOverController : MonoBehaviour
{
    public GameObject loadingPanel;
    public Text distanTxt;
    public Text difficultyTxt;
    public Text olympicRecordText;
    public Text worldRecordText;
    public Text gameRecordText;
    public Text labsTimeText;
    public Text personalBestText;
    public Text averageSpeedText;
    public Text topSpeedText;
    const int ColumnCount = 4;
    public GameSaveController mGameSaveController;
    private void Start()
    {            
        // When record saving is on, the run list is replaced by a new list holding only the local
        // player's run, so any earlier entries are dropped before saving.
        if (Singleton<SingletonManager>.Instance.isRecordSave)
        {
            Singleton<SingletonManager>.Instance.runningInfo = new List<SingletonManager.PlayerRun>();
            Assets.Scripts.Global.Me.playerRunstatus.name =Assets.Scripts.Global.Me.Name;

            Singleton<SingletonManager>.Instance.runningInfo.Add(Assets.Scripts.Global.Me.playerRunstatus);
            Singleton<SingletonManager>.Instance.SaveRunningStatus(Singleton<SingletonManager>.Instance.runningInfo);
        }

        distanTxt.text = Singleton<SingletonManager>.Instance.trackSelected.ToString() + "m";

        Singleton<SingletonManager>.Instance.SetMatchCount();
                
        // The difficulty label is set only outside IndividualRun mode, and levels other than 1 to
        // 3 leave its text unchanged.
        if (Singleton<SingletonManager>.Instance.gameModeSelected != Assets.Scripts.Entities.GameMode.IndividualRun)
        {
            switch (Singleton<SingletonManager>.Instance.difficultyLevel)
            {
                case 1: difficultyTxt.text = "Amateur";
                    break;
                case 2: difficultyTxt.text = "Semi-Pro"; 
                    break;
                case 3: difficultyTxt.text = "Pro"; 
                    break;               
            }
        }

		// Nothing in this class hides the loading panel again, including DisplayResult.
		BackBtnController.Instance.screenHolder.Add(loadingPanel);
        loadingPanel.SetActive(true);

        CallGameOverAPI();
    }

    public void CallGameOverAPI()
    {
        // Every field is reset before the request so that values from an earlier display are not
        // shown while waiting.
        olympicRecordText.text = " - - : - - : - - : - -";
        worldRecordText.text = " - - : - - : - - : - -";
        labsTimeText.text = " - - : - - : - - : - -";
        personalBestText.text = " - - : - - : - - : - -";
        gameRecordText.text = " - - : - - : - - : - -";

        averageSpeedText.text = " - - km/hr";
        topSpeedText.text = " - - km/hr";

        GameData.GetInstance().gameSaveController.CallGameOverApi();
    }

    public void DisplayResult()
    {
        // Record strings come from lookups keyed by the selected track.
        olympicRecordText.text = Singleton<SingletonManager>.Instance.OlympicRecords(Singleton<SingletonManager>.Instance.trackSelected);
        worldRecordText.text = Singleton<SingletonManager>.Instance.WorldRecords(Singleton<SingletonManager>.Instance.trackSelected);

        // Times arrive in milliseconds, so 65000 becomes a TimeSpan of 1 minute 5 seconds before
        // the extension formats it.
        labsTimeText.text = System.TimeSpan.FromMilliseconds(Singleton<SingletonManager>.Instance.mGameOverInfo.current_game_laps_time).ToLocalizedString();
        personalBestText.text = System.TimeSpan.FromMilliseconds(Singleton<SingletonManager>.Instance.mGameOverInfo.personal_best.laps_time).ToLocalizedString();
        gameRecordText.text = System.TimeSpan.FromMilliseconds(Singleton<SingletonManager>.Instance.mGameOverInfo.game_record.laps_time).ToLocalizedString();

        averageSpeedText.text = Singleton<SingletonManager>.Instance.mGameOverInfo.average_speed.ToString() + " km/hr";
        topSpeedText.text = Singleton<SingletonManager>.Instance.mGameOverInfo.best_speed.ToString() + " km/hr";
    }

    private void OnDisable()
    {
        // Frees assets that nothing references any more once this screen is disabled.
        Resources.UnloadUnusedAssets();
    }
}
