using System.Collections;
using FitnessRun;
using static SeralizedClassServer;
using Newtonsoft.Json;
using Facebook.MiniJSON;
using UnityEngine;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using FitnessRun.UI;

/// <summary>
/// Loads the player's owned items, counts toward first-login set-up and announces when colour data
/// may have changed.
/// </summary>
public class InventoryUserListHanduler
{
	public InventoryUserListController controller;
		
	//api call controller
	public void InventoryPurchase (InventoryUserListController instance)
	{
		// Passes the callback named for purchase, but the request sent is the user-list one.
		FitnessApi mFitnessApi = new FitnessApi (ServerConstant.INVENTORY_USERLIST, ServerResponseForInventoryPurchase); 
		mFitnessApi.get (instance);
			
	}

	//Server Response For public userlist
	private void ServerResponseForInventoryPurchase (IDictionary output, string text, string error, int responseCode, IDictionary inCustomData)
	{
		if (output != null) {
			// Message Fetching
			var responseMsg = (string)output [ServerConstant.RESPONSE_INFO];
			switch (responseCode) {
			case ServerConstant.STATUS_SUCCESS:
				UIManager.Instance.mainMenuController.apiCount++;
				//for empty values in deseralize method handle by null check
				string checkValue = GetResponseMessage (text);
				// An empty result or an empty JSON array leaves the previous list in place, since
				// deserializing it into the list class would fail.
				if (!string.IsNullOrEmpty (checkValue) && checkValue != "[]") {
					SingletonManager.Instance.mInventoryUserList = (JsonConvert.DeserializeObject<InventoryUserList> (GetResponseMessage (text)));
				}
				if (PlayerPrefs.GetInt ("firstLogin") == 1 && UIManager.Instance.mainMenuController.apiCount == 3) {
					UIManager.Instance.mainMenuController.apiCount = 0;
					//Calling Reset First login data method for popup messages
					UIManager.Instance.mainMenuController.ResetFirstLoginData ();
				}
				//Instance to check for object contain value or not for pop message on Hub to carpart change
				EventManager.GetInstance ().DispatchOnColorPurchaseEvent ();

				break;
			//Network Error
			case ServerConstant.RESPONSE_CODE_NETWORK_CONNECTIVITY_TIMEOUT:
				break;
			default:
				
				break;
			}
		} else {
			Debug.Log ("WWW Error from Server: " + MiniJSON.Json.Serialize (output) + " " + text);
		}
		// The event is sent whatever the outcome, so waiting listeners always continue.
		EventManager.GetInstance ().DispatchOnAPICallEvent (ServerConstant.INVENTORY_USERLIST,true);
	}
	//Method for deserializeobject from string
	string GetResponseMessage (string serverResponse)
	{
		IDictionary serverMessage = (IDictionary)Facebook.MiniJSON.Json.Deserialize (serverResponse);
		string responseItem = JsonConvert.SerializeObject (serverMessage [ServerConstant.RESPONSE_MSG]);
		return responseItem;
	}
}
