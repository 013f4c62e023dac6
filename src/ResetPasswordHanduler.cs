/*
 * Sends a password-reset request with the current userId, accessToken and the given email. It
 * reports the result through the alert panel found on the scene's PanelSwitchController. A success
 * closes the forgot-password panel through the controller and shows a confirmation. A timeout
 * shows nothing, other codes show the server's RESPONSE_INFO text, and a missing reply shows an
 * incorrect-address message.
 */
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;
using UnityEngine;
using Newtonsoft.Json;
using FitnessRun;
using FitnessRun.UI;

public class ResetPasswordHanduler : MonoBehaviour 
{
	public ResetPasswordController controller;

	public void ResetPasswordApiCall (ResetPasswordController instance,string email_id)
	{
		controller = instance;
		FitnessApi mFitnessApi = new FitnessApi (ServerConstant.USER_RESETPASSWORD, ServerResponseForResetPassword); 
		mFitnessApi.param ("userId", ServerAPIManager.Instance.userID); 
		mFitnessApi.param ("accessToken", ServerAPIManager.Instance.accessToken);
		mFitnessApi.param ("email_id", email_id);
		mFitnessApi.get (instance);
	}

	//Server Response For password reset
	private void ServerResponseForResetPassword (IDictionary output, string text, string error, int responseCode, IDictionary inCustomData)
	{
		if (output != null) {
			// Message Fetching
			var resposeMsg = (string)output [ServerConstant.RESPONSE_INFO];
			switch (responseCode) {
			case ServerConstant.STATUS_SUCCESS:
				controller.DisableForgotPanel ();
				// FindObjectOfType searches the loaded scene on each of these calls, so a
				// PanelSwitchController must exist there when the reply arrives.
				FindObjectOfType<PanelSwitchController> ().alertPanel.transform.GetComponent<AlertController> ().Initialize (null);
				FindObjectOfType<PanelSwitchController> ().alertPanel.transform.GetComponent<AlertController> ().alertText.text = "Password Reset link sent to the mentioned email ID.\nPlease check your email";
				break;
				//Network Error
			case ServerConstant.RESPONSE_CODE_NETWORK_CONNECTIVITY_TIMEOUT:
				break;
			default:
				FindObjectOfType<PanelSwitchController> ().alertPanel.transform.GetComponent<AlertController> ().Initialize (null);
				FindObjectOfType<PanelSwitchController> ().alertPanel.transform.GetComponent<AlertController> ().alertText.text = resposeMsg;
				break;
			}
		} else {
			// With no parsed reply, the message points at the email address instead of the
			// network, unlike the other handlers.
			FindObjectOfType<PanelSwitchController> ().alertPanel.transform.GetComponent<AlertController> ().Initialize (null);
			FindObjectOfType<PanelSwitchController> ().alertPanel.transform.GetComponent<AlertController> ().alertText.text = "Incorrect Mail Id";
			Debug.Log ("WWW Error from Server: " + MiniJSON.Json.Serialize (output) + " " + text);
		}
	}

	//Method for deserializeobject from string
	string GetResponseMessage (string serverResponse)
	{
		IDictionary serverMessage = (IDictionary)Facebook.MiniJSON.Json.Deserialize (serverResponse);
		return JsonConvert.SerializeObject (serverMessage [ServerConstant.RESPONSE_MSG]);
	}
}
