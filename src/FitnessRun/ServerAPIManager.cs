/*
 * Holds the signed-in user's session values in one shared instance and sends the device push token
 * to the server. Other components read userID and accessToken from here for their requests, and
 * UserGetDetial overwrites gender once the user-detail reply arrives. The token request goes out
 * with post, and its reply only writes a log line when the response code is 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

namespace FitnessRun
{
    public class ServerAPIManager : Singleton<ServerAPIManager>
    {

        public const string baseURL = "https://api.sample-host.example/SERVICE/API/rest.php?";

        #region Properties

        public int userID;
        public string emailId;
        public string userName;
        public string accessToken;
        public string APIkey = "12345";
        /// <summary>
        /// Kept as text because UserGetDetial stores whatever the server's gender value formats to,
        /// such as "2".
        /// </summary>
        public string gender = "1";

        #endregion

        /// <summary>
        /// Protected, so code outside this class and its subclasses can't create instances with
        /// new.
        /// </summary>
        protected ServerAPIManager()
        {

        }

		#region UpdateDeviceToken

		public void UserUpdateDeviceToken(string token)
		{
			FitnessApi api = new FitnessApi (ServerConstant.USER_UPDATE, ServerResponseForUserUpdate);
			api.param ("android_push_token", token);
			api.post (this);
		}

		void ServerResponseForUserUpdate (IDictionary output, string text, string error, int responseCode, IDictionary inCustomData)
		{
			//Custom data can pass values retrive it from input Cutom data
			if (output != null)
			{
				string responseStatus = (string)output["responseInfo"];
				switch (responseCode)
				{
				case 1:
					{
						Debug.Log("Token Update Success ====");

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
				Debug.Log ("WWW Error from Server: " + Json.Serialize (output) + " " + error + " " + text);
			}
		}

		#endregion
    }
}
