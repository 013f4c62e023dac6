/*
 * Sends an invite notification through the server as a GET request carrying the user's id and
 * token, the friend's Facebook id, a message and a data string. On reply, codes 1 and 207 are
 * silent. Any other code opens the main menu alert showing the server's responseInfo text. A reply
 * that did not parse opens the same alert with a fixed text and logs the raw reply. Every alert
 * path goes through UIManager, so the main menu controller must exist when the reply arrives.
 */
using System.Collections;
using System.Collections.Generic;
using FitnessRun;
using static SeralizedClassServer;
using FitnessRun.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;
using Facebook.MiniJSON;
using Facebook.Unity;
using Newtonsoft.Json;
using UnityEngine.UI;

public class FriendInviteAPIHanduler : MonoBehaviour {

    private const int RET_RC_SUCESS = 1;
    private const int RET_RC_EMAIL_ERROR = 207;

    public FriendInviteAPIController controller;
    public void FriendInviteApiCall(FriendInviteAPIController instance,string facebook_id,string message,string data)
    {
        Debug.Log("Invite for Game ==data :" + data + " Fb Id ---:" + facebook_id+ " Message ---:" + message);

        controller = instance;
        FitnessApi request = new FitnessApi(ServerConstant.NOTIFICATION_FBPUSH, ServerResponseForGetFriendInvite);
        request.param("userId", ServerAPIManager.Instance.userID);
        request.param("accessToken", ServerAPIManager.Instance.accessToken);
        request.param("facebook_id", facebook_id);
        request.param("message", message);
        request.param("data", data);
        // The instance passed in owns the request, and the reply comes back through
        // ServerResponseForGetFriendInvite.
        request.get(instance);
    }
    private void ServerResponseForGetFriendInvite(IDictionary output, string text, string error, int responseCode, IDictionary inCustomData)
    {
        if (output != null)
        {
            string statusString = (string)output["responseInfo"];

            switch (responseCode)
            {
                case RET_RC_SUCESS:
                  
                    break;
                case RET_RC_EMAIL_ERROR:
                    break;

                default:
                    UIManager.Instance.mainMenuController.AlertPop.GetComponent<AlertController>().Initialize(null);
                    UIManager.Instance.mainMenuController.AlertPop.GetComponent<AlertController>().alertText.text = statusString;

                    break;
            }
        }
        else
        {
            // This fixed text is shown for any reply that failed to parse, not only for address
            // problems.
            UIManager.Instance.mainMenuController.AlertPop.GetComponent<AlertController>().Initialize(null);
            UIManager.Instance.mainMenuController.AlertPop.GetComponent<AlertController>().alertText.text = "Incorrect Mail Id";
            Debug.Log("WWW Error from Server: " + MiniJSON.Json.Serialize(output) + " " + text);
        }
    }
    private string GetResponseMessage(string serverResponse)
    {
        IDictionary data = (IDictionary)Json.Deserialize(serverResponse);
        return JsonConvert.SerializeObject(data[ServerConstant.RESPONSE_MSG]);
    }
}
