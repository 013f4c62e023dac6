using UnityEngine;

/// <summary>
/// Results screen of a tournament round against users.
/// </summary>
public class TournamentVsUserGameOverController : MonoBehaviour
{
    public void CallGameOverAPI()
    {
        throw new System.NotImplementedException("issue 3");
    }

    public void DisplayResult()
    {
        throw new System.NotImplementedException("issue 3");
    }
}
