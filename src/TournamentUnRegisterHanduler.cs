/*
 * Sends unregister and quit requests for a tournament to the same endpoint,
 * ServerConstant.TOURNAMENT_UNREGISTER. The two are told apart only by the type parameter: 1 from
 * TOURNAMENT_UNREGISTER and 2 from TOURNAMENT_QUIT. Both methods store the calling controller,
 * build a FitnessApi GET with the tournament id and share one response callback. That callback
 * hides the main menu loading icon on every path, and on any failure it also shows the network
 * error alert.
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

public class TournamentUnRegisterHanduler
{
    /// <summary>
    /// Holds the controller from the latest request; each call overwrites it.
    /// </summary>
    public TournamentUnRegisterController mTournamentRegisterController;

    public TournamentUnRegisterHanduler()
    {
    }

    public void TOURNAMENT_UNREGISTER(TournamentUnRegisterController instance, int tournament_id)
    {
        mTournamentRegisterController = instance;
        FitnessApi _api = new FitnessApi(ServerConstant.TOURNAMENT_UNREGISTER, ServerResponseForTOURNAMENT_UNREGISTER);
        
        _api.param("tournament_id", tournament_id);
        // Type 1 here and type 2 in TOURNAMENT_QUIT are the only difference between the two
        // requests.
        _api.param("type",1);

        _api.get(instance);
    }

    public void TOURNAMENT_QUIT(TournamentUnRegisterController instance, int tournament_id)
    {
        mTournamentRegisterController = instance;
        FitnessApi _api = new FitnessApi(ServerConstant.TOURNAMENT_UNREGISTER, ServerResponseForTOURNAMENT_UNREGISTER);
        
        _api.param("tournament_id", tournament_id);
        _api.param("type",2);

        _api.get(instance);
    }

    void ServerResponseForTOURNAMENT_UNREGISTER(IDictionary output, string text, string error, int responseCode, IDictionary inCustomData)
    {
        if (output != null)
        {
            var responseInfo = (string)output["responseInfo"];

            switch (responseCode)
            {
                // Success only hides the icon; the response body is not read and no alert is
                // shown.
                case ServerConstant.STATUS_SUCCESS:
                    {
                        UIManager.Instance.mainMenuController.loadingIcon.SetActive(false);
                    }
                    break;
                // Code 207, any other code and a null output are handled alike, so even a quit,
                // which never turned the icon on, ends with the icon off and, on failure, the
                // alert shown.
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
    /// Returns the ServerConstant.RESPONSE_MSG entry of the response as a JSON string, by parsing
    /// the text with MiniJSON and re-serializing that entry with Newtonsoft.
    /// </summary>
    string GetResponseMessage(string serverResponse)
    {
        IDictionary data = (IDictionary)Facebook.MiniJSON.Json.Deserialize(serverResponse);
        return JsonConvert.SerializeObject(data[ServerConstant.RESPONSE_MSG]);
    }
}
