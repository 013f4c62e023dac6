/*
 * Posts the signed-in user's id and access token to the share-upload endpoint and handles the
 * reply. On code 1, the message part of the reply is turned back into JSON and stored on
 * SingletonManager as the image URL record. Its URL is then passed to the controller's
 * InteractionScreen for sharing. Code 207 and all other codes do nothing, and a reply that did not
 * parse is only logged.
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

public class FbShare_UploadHandler
{
    private const int RET_RC_SUCESS = 1;
    private const int RET_RC_EMAIL_ERROR = 207;

    public FbShare_UploadController controller;

    public FbShare_UploadHandler()
    {
    }

    public void UploadFbShare(FbShare_UploadController instance)
    {
        controller = instance;
        // The response callback goes to ServerResponseForFbShareUpload, and the request is
        // posted with the controller passed as its owner.
        FitnessApi request = new FitnessApi(ServerConstant.FBSHARE_UPLOAD, ServerResponseForFbShareUpload);
        request.param("userId", ServerAPIManager.Instance.userID);
        request.param("accessToken", ServerAPIManager.Instance.accessToken);
        request.param("image", "data");
        request.post(instance);
    }
    private void ServerResponseForFbShareUpload(IDictionary output, string text, string error, int responseCode, IDictionary inCustomData)
    {
        if (output != null)
        {
            string statusString = (string)output["responseInfo"];

            switch (responseCode)
            {
                case RET_RC_SUCESS:
                    // GetResponseMessage parses the raw text again and serializes only the
                    // RESPONSE_MSG value, so the typed deserializer sees just that inner object.
                    Singleton<SingletonManager>.Instance.mGetImageUrl = JsonConvert.DeserializeObject<GetImageUrl>(GetResponseMessage(text));
                  
                    // This relies on controller having been set by UploadFbShare before the reply
                    // arrives.
                    controller.obj.FeedShare(Singleton<SingletonManager>.Instance.mGetImageUrl.image_url);
                 
                    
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
    private string GetResponseMessage(string serverResponse)
    {
        IDictionary data = (IDictionary)Json.Deserialize(serverResponse);
        return JsonConvert.SerializeObject(data[ServerConstant.RESPONSE_MSG]);
    }
}
