/*
 * Creates a game on the server from a type, distance and difficulty level, plus the user's id and
 * token and the gender stored on SingletonManager. Both request methods hit the same endpoint with
 * identical parameters and differ only in their reply handler. On success, each reply stores the
 * new game id in SingletonManager.gameID. The friends-mode reply then calls back to the
 * controller, so invites start only after the id exists.
 */
using UnityEngine;
using System.Collections;
using static SeralizedClassServer;

using System.Linq;
using System.Collections.Generic;
using FitnessRun;
using Facebook.MiniJSON;
using Newtonsoft.Json;
using FitnessRun.UI;

public class GameCreateHanduller  {

    private const int RET_RC_SUCESS = 1;
    private const int RET_RC_EMAIL_ERROR = 207;

    /// <summary>
    /// Each request method sets this, so the friends-mode reply can reach back to the controller.
    /// </summary>
    public GameCreateController controller;

   
    public void GameCreate(GameCreateController instance, int type, int distance, int difficultylevel)
    {
        controller = instance;
        FitnessApi request = new FitnessApi(ServerConstant.GAME_CREATE, ServerResponseForGameCreate);
        request.param("userId", ServerAPIManager.Instance.userID);
        request.param("accessToken", ServerAPIManager.Instance.accessToken);
        request.param("type", type);
        request.param("distance", distance);
        request.param("difficulty_level", difficultylevel);
        // gender is read from SingletonManager at send time, so it must be set before a game is
        // created.
        request.param("gender", SingletonManager.Instance.gender);

        request.get(instance);
    }
    private void ServerResponseForGameCreate(IDictionary output, string text, string error, int responseCode, IDictionary inCustomData)
    {
        if (output != null)
        {
            string statusString = (string)output["responseInfo"];

            switch (responseCode)
            {
                case RET_RC_SUCESS:

                    // GetResponseMessage parses text again and keeps only the RESPONSE_MSG part,
                    // which is the JSON expected to hold game_id.
                    GameCreateDetail mGetGameCreateDetailDetail = JsonConvert.DeserializeObject<GameCreateDetail>(GetResponseMessage(text));

                    // This overwrites any earlier game id; the friends-mode path stores it the
                    // same way.
                    SingletonManager.Instance.gameID = mGetGameCreateDetailDetail.game_id;
       
                    break;
                case RET_RC_EMAIL_ERROR:

                    break;
            }
        }
        else
        {
            Debug.Log("WWW Error from Server: " + MiniJSON.Json.Serialize(output) + " " + text);
        }
    }


    public void GameCreateForFriendsMode(GameCreateController instance, int type, int distance, int difficultylevel)
    {
        controller = instance;
        FitnessApi request = new FitnessApi(ServerConstant.GAME_CREATE, ServerResponseForGameCreateForFriendsMode);
        request.param("userId", ServerAPIManager.Instance.userID);
        request.param("accessToken", ServerAPIManager.Instance.accessToken);
        request.param("type", type);
        request.param("distance", distance);
        request.param("difficulty_level", difficultylevel);
        request.param("gender", SingletonManager.Instance.gender);
        request.get(instance);
    }
    private void ServerResponseForGameCreateForFriendsMode(IDictionary output, string text, string error, int responseCode, IDictionary inCustomData)
    {
        if (output != null)
        {
            string statusString = (string)output["responseInfo"];

            switch (responseCode)
            {
                case RET_RC_SUCESS:

                    GameCreateDetail mGetGameCreateDetailDetail = JsonConvert.DeserializeObject<GameCreateDetail>(GetResponseMessage(text));

                    SingletonManager.Instance.gameID = mGetGameCreateDetailDetail.game_id;

                    // This is called after gameID is stored, so the new id is already in
                    // SingletonManager when invites start.
                    controller.FriendInviteCallBack();
                    Debug.Log(" GameCreateForFriendsMode-----:"+ mGetGameCreateDetailDetail.game_id);
                    break;
                // Code 207 shares the default branch, so every non-success code shows the server's
                // responseInfo text.
                case RET_RC_EMAIL_ERROR:
                default:
                    // No game means no invites: the server's reason is shown instead.
                    UIManager.Instance.mainMenuController.AlertPop.GetComponent<AlertController>().Initialize(null);
                    UIManager.Instance.mainMenuController.AlertPop.GetComponent<AlertController>().alertText.text = statusString;
                    break;
            }
        }
        else
        {
            // A reply that did not parse is only logged: no alert is shown and no invite is sent.
            Debug.Log("WWW Error from Server: " + MiniJSON.Json.Serialize(output) + " " + text);
        }
    }
    private string GetResponseMessage(string serverResponse)
    {
        IDictionary data = (IDictionary)Json.Deserialize(serverResponse);
        return JsonConvert.SerializeObject(data[ServerConstant.RESPONSE_MSG]);
    }
}
