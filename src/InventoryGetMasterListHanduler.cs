/*
 * Downloads the inventory master list, which takes no parameters, and stores it in
 * SingletonManager.Instance.mInventoryGetMasterList. On success it bumps the main menu's shared
 * apiCount, which the user-list request also increments. On a first login it runs
 * ResetFirstLoginData when that count reaches three. Failures raise alerts. An expired access
 * token raises an alert whose callback signs out of Facebook and Google Play, clears the stored
 * login and loads the SignUp scene. Whatever the outcome, an API-call event for this endpoint is
 * dispatched.
 */
using System.Collections;
using static SeralizedClassServer;
using Newtonsoft.Json;
using Facebook.MiniJSON;
using UnityEngine;
using UnityEngine.SceneManagement;
using FitnessRun.UI;
using FitnessRun;
using GooglePlayGames;
using Facebook.Unity;
using UnityEngine.Purchasing;

public class InventoryGetMasterListHanduler 
{
	public InventoryGetMasterListController controller;

	//Calling getmaster api
	public void InventoryGetMasterList (InventoryGetMasterListController instance)
	{
		controller = instance;

		FitnessApi mFitnessApi = new FitnessApi (ServerConstant.INVENTORY_GET_MASTERLIST, ServerResponseForInventoryGetMasterList); 

		mFitnessApi.get (instance);
	}

	//Server Response For api call
	private void ServerResponseForInventoryGetMasterList (IDictionary output, string text, string error, int responseCode, IDictionary inCustomData)
	{
		if (output != null) {
			// Message Fetching
			var resposeMsg = (string)output [ServerConstant.RESPONSE_INFO];
			switch (responseCode) {
			case ServerConstant.STATUS_SUCCESS:

				UIManager.Instance.mainMenuController.apiCount++;
				//mInventoryGetMasterList instance is deseralized  
				SingletonManager.Instance.mInventoryGetMasterList = (JsonConvert.DeserializeObject<SeralizedClassServer.InventoryGetMasterList> (GetResponseMessage (text)));

				// The count must be exactly 3, and it is reset to 0 before ResetFirstLoginData
				// runs. So with firstLogin set to 1, the third counted success triggers it once,
				// whichever request that success belongs to.
				if(PlayerPrefs.GetInt("firstLogin") == 1 && UIManager.Instance.mainMenuController.apiCount == 3)
				{
					UIManager.Instance.mainMenuController.apiCount = 0;
					//Calling Reset First login data method for popup messages
					UIManager.Instance.mainMenuController.ResetFirstLoginData();
				}
				break;
			//Network Error
			case ServerConstant.RESPONSE_CODE_NETWORK_CONNECTIVITY_TIMEOUT:
				UIManager.Instance.mainMenuController.AlertPop.GetComponent<AlertController> ().Initialize (null);
				UIManager.Instance.mainMenuController.AlertPop.GetComponent<AlertController> ().alertText.text = "Network Error! Please try again";
				break;
			//Access Validation expiry
			case ServerConstant.RESPONSE_CODE_ACCESS_TOKEN_EXPIRY:
				// Unlike the other branches, this alert is given OnAccessTokenExpired as its
				// callback instead of null.
				UIManager.Instance.mainMenuController.AlertPop.GetComponent<AlertController> ().Initialize (OnAccessTokenExpired);
				UIManager.Instance.mainMenuController.AlertPop.GetComponent<AlertController> ().alertText.text = "Login Expired! Please login again";
				break;
			default:
				UIManager.Instance.mainMenuController.AlertPop.GetComponent<AlertController> ().Initialize (null);
				UIManager.Instance.mainMenuController.AlertPop.GetComponent<AlertController> ().alertText.text = "Network Error! Please try again";
				break;
			}
		} else {
			UIManager.Instance.mainMenuController.AlertPop.GetComponent<AlertController> ().Initialize (null);
			UIManager.Instance.mainMenuController.AlertPop.GetComponent<AlertController> ().alertText.text = "Network Error! Please try again";
			Debug.Log ("WWW Error from Server: " + MiniJSON.Json.Serialize (output) + " " + text);
		}
		// Sent after every outcome, failures included, with true each time, so listeners learn
		// that this request finished, not that it succeeded.
		EventManager.GetInstance ().DispatchOnAPICallEvent (ServerConstant.INVENTORY_GET_MASTERLIST,true);
	}
		
	//To redirect signup when access token expires
	private void OnAccessTokenExpired ()
	{		
		OnFBSignoutClick ();
		OnGoogleSignoutClick ();
		// The stored login is cleared before the loading panel is switched on, so the values are
		// already blank by the time the SignUp scene loads.
		SetLoginInfoClear ();
		UIManager.Instance.mainMenuController.loadingPanel.GetComponent<LoadSceneController> ().levelName = "SignUp";
		UIManager.Instance.mainMenuController.loadingPanel.SetActive (true);
	}

	//Clearing Details
	private void SetLoginInfoClear ()
	{
		PlayerPrefs.SetInt ("userID", 0);
		PlayerPrefs.SetString ("userName", string.Empty);
		PlayerPrefs.SetString ("accessToken", string.Empty);
	}

	//Logout from FB
	public void OnFBSignoutClick ()
	{
		// Signs out only when a session exists, so calling this while logged out does nothing.
		if (FB.IsLoggedIn) {
			FB.LogOut ();

		}
	}

	//Logout from Google
	public void OnGoogleSignoutClick ()
	{
		if (Social.localUser.authenticated) {
			PlayGamesPlatform.Instance.SignOut ();
		}	
	}

	//Method for deserializeobject from string
	string GetResponseMessage (string serverResponse)
	{
		IDictionary serverMessage = (IDictionary)Facebook.MiniJSON.Json.Deserialize (serverResponse);
		return JsonConvert.SerializeObject (serverMessage [ServerConstant.RESPONSE_MSG]);
	}
}
