using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Entities;
using FitnessRun;
using UnityEngine.UI;

/// <summary>
/// Results screen of the single runs against CPU, users or friends: the solo results screen, with
/// the user's place once the game.over reply has filled it in.
/// </summary>
public class GameOverController : IndividualRunGameOverController
{
    public Text playerRankDisplayTest;
    static readonly string[] Places = { "FIRST", "SECOND", "THIRD", "FOURTH", "FIFTH", "SIXTH", "SEVENTH", "EIGHTH" };

    public new void DisplayResult()
    {
        base.DisplayResult();
        int place = Place();
        if (place >= 0 && place < Places.Length)
        {
            playerRankDisplayTest.text = "YOU CAME " + Places[place];
        }
        // Against CPU the place is also the win (first) or loss that analytics reports.
        if (place >= 0 && Singleton<SingletonManager>.Instance.gameModeSelected == GameMode.SingleRunVsCpu)
        {
            AnalyticsController.Instance().CPUGameEvents(place == 0);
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
