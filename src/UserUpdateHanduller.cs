/*
 * Posts a new coin count for the signed-in user and, on response code 1, applies the same
 * 10000-coin increase locally and refreshes the menu coin text. Every callback path dispatches a
 * USER_UPDATE event, with true only on code 1, which lets UserUpdateController accept another
 * request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using MiniJSON;
using FitnessRun;
using FitnessRun.UI;

public class UserUpdateHanduller : MonoBehaviour
{
    public UserUpdateHanduller()
    {
    }        


    public void UserUpdate(int coin)
    {
        FitnessApi _api = new FitnessApi(ServerConstant.USER_UPDATE, ServerResponseForLogintoServer);
        _api.param("userId", ServerAPIManager.Instance.userID);
        _api.param("accessToken", ServerAPIManager.Instance.accessToken);
        _api.param("coin_count", coin);

        _api.post(this);
    }

   void ServerResponseForLogintoServer(IDictionary output, string text, string error, int responseCode, IDictionary inCustomData)
    {
        if (output != null)
        {
            var responseInfo = (string)output["responseInfo"];

            switch (responseCode)
            {
                case 1:
                    {

                    // The server was sent the old count plus 10000, so adding 10000 here gives the
                    // same value locally as long as coinCount did not change in between; for
                    // example, 250 sent as 10250 becomes 10250 locally.
                    int coins = SingletonManager.Instance.coinCount;
                    coins = coins + 10000;
                    SingletonManager.Instance.SetCoin(coins);
                        UIManager.Instance.mainMenuController.setCoinValue.text = SingletonManager.Instance.coinCount.ToString();
                    EventManager.GetInstance().DispatchOnAPICallEvent(ServerConstant.USER_UPDATE, true);
                    }
                    break;
                case 207:
                default:
                    // A refused update also ends the request, so coins can be asked for again.
                    EventManager.GetInstance().DispatchOnAPICallEvent(ServerConstant.USER_UPDATE, false);
                    break;
            }
        }
        else
        {
            Debug.Log("WWW Error from Server: " + MiniJSON.Json.Serialize(output) + " " + text);
            // A null output also dispatches false, so a network failure releases the controller's
            // request lock as well.
            EventManager.GetInstance().DispatchOnAPICallEvent(ServerConstant.USER_UPDATE, false);
        }
    }
}
