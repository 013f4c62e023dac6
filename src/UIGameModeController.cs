using System.Collections;
using System.Collections.Generic;
using FitnessRun;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// On the track selection panel: in the tournament-vs-users mode, finds the tournament of the
/// chosen track and difficulty and offers its register button.
/// </summary>
public class UIGameModeController : MonoBehaviour
{
    public GameObject registerButton;
    public TournamentRegisterController tournamentRegisterController;

    private int distance, difficultyLevel, tournamentId;

    /// <summary>
    /// Hides the button until the tournament list has answered; it comes back only when a
    /// tournament of the player's gender has this distance and difficulty.
    /// </summary>
    public void TournamentVsUser(int distance, int difficultyLevel)
    {
        this.distance = distance;
        this.difficultyLevel = difficultyLevel;
        registerButton.SetActive(false);
        FitnessApi api = new FitnessApi(ServerConstant.TOURNAMENT_LIST, ServerResponseForTOURNAMENT_LIST);
        api.get(this);
    }

    /// <summary>
    /// The register button's target: registers for the tournament found last.
    /// </summary>
    public void OnClickRegister()
    {
        tournamentRegisterController.TournamentRegisterApiCall(tournamentId);
    }

    void ServerResponseForTOURNAMENT_LIST(IDictionary output, string text, string error, int responseCode, IDictionary inCustomData)
    {
        if (output == null || responseCode != ServerConstant.STATUS_SUCCESS)
        {
            return;
        }
        List<SeralizedClassServer.TournamentInfo> tournaments = JsonConvert.DeserializeObject<List<SeralizedClassServer.TournamentInfo>>(JsonConvert.SerializeObject(output[ServerConstant.RESPONSE_MSG]));
        SeralizedClassServer.TournamentInfo found = tournaments.Find(t => t.distance == distance && t.difficulty_level == difficultyLevel && t.gender == SingletonManager.Instance.gender);
        if (found != null)
        {
            tournamentId = found.tournament_id;
            registerButton.SetActive(true);
        }
    }
}
