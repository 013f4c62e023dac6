using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Entities;
using Assets.Scripts.Extensions;
using FitnessRun;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Results screen of the single runs against CPU, users or friends: times show as dashes until the
/// game.over reply arrives and DisplayResult fills them in with the user's place.
/// </summary>
public class GameOverController : MonoBehaviour
{
    public Text distanTxt;
    public Text difficultyTxt;
    public Text olympicRecordText;
    public Text worldRecordText;
    public Text gameRecordText;
    public Text labsTimeText;
    public Text personalBestText;
    public Text averageSpeedText;
    public Text topSpeedText;
    public Text playerRankDisplayTest;
    static readonly string[] Places = { "FIRST", "SECOND", "THIRD", "FOURTH", "FIFTH", "SIXTH", "SEVENTH", "EIGHTH" };

    /// <summary>
    /// Shows the scene's loading panel, the one Game_OverHandler closes when the reply arrives.
    /// </summary>
    protected virtual void Start()
    {
        distanTxt.text = Singleton<SingletonManager>.Instance.trackSelected.ToString() + "m";
        Singleton<SingletonManager>.Instance.SetMatchCount();
        switch (Singleton<SingletonManager>.Instance.difficultyLevel)
        {
            case 1: difficultyTxt.text = "Amateur";
                break;
            case 2: difficultyTxt.text = "Semi-Pro";
                break;
            case 3: difficultyTxt.text = "Pro";
                break;
        }
        GameObject loadingPanel = GameData.GetInstance().gameSaveController.loadingPanel;
        BackBtnController.Instance.screenHolder.Add(loadingPanel);
        loadingPanel.SetActive(true);

        CallGameOverAPI();
    }

    public void CallGameOverAPI()
    {
        olympicRecordText.text = " - - : - - : - - : - -";
        worldRecordText.text = " - - : - - : - - : - -";
        labsTimeText.text = " - - : - - : - - : - -";
        personalBestText.text = " - - : - - : - - : - -";
        gameRecordText.text = " - - : - - : - - : - -";
        averageSpeedText.text = " - - km/hr";
        topSpeedText.text = " - - km/hr";

        GameData.GetInstance().gameSaveController.CallGameOverApi();
    }

    /// <summary>
    /// Assumes mGameOverInfo has been filled. Times are milliseconds.
    /// </summary>
    public void DisplayResult()
    {
        olympicRecordText.text = Singleton<SingletonManager>.Instance.OlympicRecords(Singleton<SingletonManager>.Instance.trackSelected);
        worldRecordText.text = Singleton<SingletonManager>.Instance.WorldRecords(Singleton<SingletonManager>.Instance.trackSelected);

        labsTimeText.text = System.TimeSpan.FromMilliseconds(Singleton<SingletonManager>.Instance.mGameOverInfo.current_game_laps_time).ToLocalizedString();
        personalBestText.text = System.TimeSpan.FromMilliseconds(Singleton<SingletonManager>.Instance.mGameOverInfo.personal_best.laps_time).ToLocalizedString();
        gameRecordText.text = System.TimeSpan.FromMilliseconds(Singleton<SingletonManager>.Instance.mGameOverInfo.game_record.laps_time).ToLocalizedString();

        averageSpeedText.text = Singleton<SingletonManager>.Instance.mGameOverInfo.average_speed.ToString() + " km/hr";
        topSpeedText.text = Singleton<SingletonManager>.Instance.mGameOverInfo.best_speed.ToString() + " km/hr";

        int place = Place();
        if (place >= 0 && place < Places.Length)
        {
            playerRankDisplayTest.text = "YOU CAME " + Places[place];
        }
    }

    /// <summary>
    /// The user's 0-based place: against CPU, among the runners taking part (leaders first, as
    /// SingleGameOverController ranks them); online, the finishing rank the room shared
    /// (playerUsrVSUsrReachedStatus, 1-based, keyed by user name). -1 while unknown.
    /// </summary>
    int Place()
    {
        if (Singleton<SingletonManager>.Instance.gameModeSelected == GameMode.SingleRunVsCpu)
        {
            return Global.SortedPlayers.Where(p => p.IsParticipating).ToList().FindIndex(p => p.IsMe);
        }
        PlayerStatus status;
        Singleton<SingletonManager>.Instance.playerUsrVSUsrReachedStatus.TryGetValue(ServerAPIManager.Instance.userName, out status);
        return status == null ? -1 : status.rank - 1;
    }
}
