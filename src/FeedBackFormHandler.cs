/*
 * Sends the user's feedback text, with their id and access token, as a GET request to the feedback
 * endpoint. The reply callback reads the status text, but neither code 1 nor code 207 leads to any
 * action. A reply that did not parse is logged with the raw text.
 */
using UnityEngine;
using Facebook.Unity;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using FitnessRun;
using Facebook.MiniJSON;
using Newtonsoft.Json;
using static SeralizedClassServer;

public class FeedBackFormHandler
{
    private const int RET_RC_SUCESS = 1;
    private const int RET_RC_EMAIL_ERROR = 207;

    public FeedBackFormController controller;

    public FeedBackFormHandler()
    {
      
    }

    public void SendFeedBackMessage(FeedBackFormController instance, string message)
    {
        controller = instance;
        FitnessApi request = new FitnessApi(ServerConstant.FEEDBACK_SEND, ServerResponseForFeedbackSend);
        request.param("userId", ServerAPIManager.Instance.userID);
        request.param("accessToken", ServerAPIManager.Instance.accessToken);
        request.param("message", message);
        // Unlike the share upload, this request is sent with get, and the instance passed in owns
        // the request.
        request.get(instance);

    }

    private void ServerResponseForFeedbackSend(IDictionary output, string text, string error, int responseCode, IDictionary inCustomData)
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
            }
        }
        else
        {
            // On this branch output is null, so its serialized form adds nothing to the log; text
            // holds the raw reply.
            Debug.Log("WWW Error from Server: " + MiniJSON.Json.Serialize(output) + " " + text);
        }
    }
    private string GetResponseMessage(string serverResponse)
    {
        IDictionary data = (IDictionary)Json.Deserialize(serverResponse);
        return JsonConvert.SerializeObject(data[ServerConstant.RESPONSE_MSG]);
    }

   
    

  
}
