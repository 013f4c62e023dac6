/*
 * Sends the tournament register request and turns the server's answer into UI state.
 * TOURNAMENT_REGISTER builds a FitnessApi GET for ServerConstant.TOURNAMENT_REGISTER with the
 * tournament id, passes the calling controller to get, and the answer arrives through
 * ServerResponseForTOURNAMENT_REGISTER. Every branch of that callback hides the loading icon the
 * controller turned on, and each failure also opens the alert popup with a network error message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using Newtonsoft.Json;
using System.Linq;
using FitnessRun.UI;
using FitnessRun;

public class TournamentRegisterHanduler
{
    public TournamentRegisterController mTournamentRegisterController;

    public TournamentRegisterHanduler()
    {
    }

    /// <summary>
    /// Only tournament_id is sent as a parameter; instance goes to get, and the result comes back
    /// through the callback named in the FitnessApi constructor.
    /// </summary>
    public void TOURNAMENT_REGISTER(TournamentRegisterController instance, int tournament_id)
    {
        FitnessApi _api = new FitnessApi(ServerConstant.TOURNAMENT_REGISTER, ServerResponseForTOURNAMENT_REGISTER);
        
        _api.param("tournament_id", tournament_id);

        _api.get(instance);
    }

    void ServerResponseForTOURNAMENT_REGISTER(IDictionary output, string text, string error, int responseCode, IDictionary inCustomData)
    {
        if (output != null)
        {
            var responseInfo = (string)output["responseInfo"];

            switch (responseCode)
            {
                // On success the response's message payload is deserialized into a
                // TournamentRegister object, then the icon is hidden; no alert is shown.
                case ServerConstant.STATUS_SUCCESS:
                    {
                        SeralizedClassServer.TournamentRegister msg = new SeralizedClassServer.TournamentRegister();
                        msg = JsonConvert.DeserializeObject<SeralizedClassServer.TournamentRegister>(GetResponseMessage(text));
                        UIManager.Instance.mainMenuController.loadingIcon.SetActive(false);
                    }
                    break;
                // Code 207, any other code and a null output all end the same way: icon off and
                // the network error alert shown.
                case 207:
                    UIManager.Instance.mainMenuController.loadingIcon.SetActive(false);
                    UIManager.Instance.mainMenuController.AlertPop.GetComponent<AlertController>().Initialize(null);
                    UIManager.Instance.mainMenuController.AlertPop.GetComponent<AlertController>().alertText.text = "Network Error! Please try again";
                   break;

                default:
                    UIManager.Instance.mainMenuController.loadingIcon.SetActive(false);
                    UIManager.Instance.mainMenuController.AlertPop.GetComponent<AlertController>().Initialize(null);
                    UIManager.Instance.mainMenuController.AlertPop.GetComponent<AlertController>().alertText.text = "Network Error! Please try again";
                    break;
            }
        }
        else
        {
            UIManager.Instance.mainMenuController.loadingIcon.SetActive(false);
            UIManager.Instance.mainMenuController.AlertPop.GetComponent<AlertController>().Initialize(null);
            UIManager.Instance.mainMenuController.AlertPop.GetComponent<AlertController>().alertText.text = "Network Error! Please try again";
            Debug.Log("WWW Error from Server: " + MiniJSON.Json.Serialize(output) + " " + text);
        }
    }

    /// <summary>
    /// Parses the raw response text with MiniJSON, takes the entry under
    /// ServerConstant.RESPONSE_MSG and re-serializes only that entry with Newtonsoft, so it can be
    /// deserialized into a typed class; if that entry is {"a":2}, the result is the string {"a":2}.
    /// </summary>
    string GetResponseMessage(string serverResponse)
    {
        IDictionary data = (IDictionary)Facebook.MiniJSON.Json.Deserialize(serverResponse);
        return JsonConvert.SerializeObject(data[ServerConstant.RESPONSE_MSG]);
    }
}
