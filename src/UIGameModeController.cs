using UnityEngine;

/// <summary>
/// On the track selection panel: in the tournament-vs-users mode, finds the tournament of the
/// chosen track and difficulty and offers its register button.
/// </summary>
public class UIGameModeController : MonoBehaviour
{
    public GameObject registerButton;

    public void TournamentVsUser(int distance, int difficultyLevel)
    {
        throw new System.NotImplementedException("issue 3");
    }
}
