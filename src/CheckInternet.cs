using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Tells whether the game server can be reached before online play; popup is the no-internet message.
/// </summary>
public class CheckInternet : MonoBehaviour
{
    public enum Disqualification
    {
        InternetDisconnected,
        MinimumSpeedFailed,
        ReadyUpFailed
    }

    public GameObject popup;

    /// <summary>
    /// Calls back with true when the server answered a request.
    /// </summary>
    public void CallInternetCheck(Action<bool> done)
    {
        FitnessApi api = new FitnessApi(ServerConstant.USER_GAMESTATUS, (IDictionary output, string text, string error, int responseCode, IDictionary inCustomData) => done(output != null));
        api.get(this);
    }
}
