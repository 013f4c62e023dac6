using System.Collections;
using FitnessRun;
using UnityEngine;

/// <summary>
/// Takes the user out of a game or tournament on the server when leaving it early.
/// </summary>
public class SceneManagement
{
    private static SceneManagement instance;

    public static SceneManagement GetInstance()
    {
        return instance ?? (instance = new SceneManagement());
    }

    public void RemoveUserFromGame(int gameId)
    {
        FitnessApi api = new FitnessApi(ServerConstant.GAME_REMOVEUSER, ServerResponse);
        api.param("game_id", gameId);
        api.get(Singleton<ServerAPIManager>.Instance);
    }

    /// <summary>
    /// Quits the tournament (tournament.unregister type 2); -1 means the current one.
    /// </summary>
    public void RemoveUserFromTournament(int tournamentId)
    {
        FitnessApi api = new FitnessApi(ServerConstant.TOURNAMENT_UNREGISTER, ServerResponse);
        api.param("tournament_id", tournamentId == -1 ? Singleton<SingletonManager>.Instance.tournamentID : tournamentId);
        api.param("type", 2);
        api.get(Singleton<ServerAPIManager>.Instance);
    }

    void ServerResponse(IDictionary output, string text, string error, int responseCode, IDictionary inCustomData)
    {
        Debug.Log(output != null ? (string)output[ServerConstant.RESPONSE_INFO] : "WWW Error from Server: " + text);
    }
}
