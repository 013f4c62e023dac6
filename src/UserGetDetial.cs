/*
 * Fetches the signed-in user's detail as soon as the component starts and copies the user's gender
 * into ServerAPIManager. The request identifies the caller with userID and accessToken from
 * ServerAPIManager and asks for that same userID's details, so those values must be set before
 * Start runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using MiniJSON;
using FitnessRun;

public class UserGetDetial : MonoBehaviour
{

	void Start()
	{
        UserGetDetialAPI();
	}

    public void UserGetDetialAPI()
    {
        FitnessApi api = new FitnessApi(ServerConstant.USER_GETDETAIL, ServerResponseForGetUserDetailList);
        api.param("userId", ServerAPIManager.Instance.userID);
        api.param("accessToken", ServerAPIManager.Instance.accessToken);
        api.param("user_detail_id", ServerAPIManager.Instance.userID);
        api.get(this);
    }
    #region LoginResponse
    void ServerResponseForGetUserDetailList (IDictionary output, string text, string error, int responseCode, IDictionary inCustomData)
    {
        //Custom data can pass values retrive it from input Cutom data
        if (output != null)
        {
            string responseStatus = (string)output["responseInfo"];
            switch (responseCode)
            {
                case ServerConstant.STATUS_SUCCESS:
                {

                        IDictionary responseMsg = (IDictionary)output[ServerConstant.RESPONSE_MSG];
                        IDictionary user_info = (IDictionary)responseMsg["user_info"];
                        // string.Format turns the value into text whether the server sent a number
                        // or a string, so 2 becomes "2". Until this reply arrives, gender keeps
                        // its earlier value.
                        ServerAPIManager.Instance.gender = string.Format("{0}", user_info["gender"]);
                    }
                break;
                case 207:
                {

                }
                break;
                default:
                {

                }
                break;
            }
        }
        else
        {
            Debug.Log ("WWW Error from Server: " + Json.Serialize (output) + " " + text);
        }
    }
    #endregion
}
