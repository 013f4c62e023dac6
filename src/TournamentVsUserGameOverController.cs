using FitnessRun;

/// <summary>
/// Results screen of a tournament round against users: as GameOverController, headed with the
/// round (SingletonManager.roundId, e.g. "1" or "Final").
/// </summary>
public class TournamentVsUserGameOverController : GameOverController
{
    public UnityEngine.UI.Text tournamentRoundTxt;

    void Awake()
    {
        tournamentRoundTxt.text = "Tournament VS User : " + SingletonManager.Instance.roundId;
    }
}
