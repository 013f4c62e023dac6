/*
 * Fetches a game's details from the server for a game notification and turns the reply into
 * main-menu UI. GameGetDetailApiCall and GameConformApiCall build the same GAME_GETDETAIL request
 * with the same four parameters and differ only in the callback they register. The first callback
 * shows an invitation alert; the second goes on to the confirm flow through FBGameConform. Both
 * write the notification's game id into SingletonManager.Instance.gameID before sending, so that
 * shared value changes even if the request then fails. Each reply is unwrapped by
 * GetResponseMessage and deserialized into ResponseMsg, whose status picks what is shown.
 */
using System;
using System.Collections;
using static SeralizedClassServer;
using Newtonsoft.Json;
using UnityEngine;
using Assets.Scripts.Entities;
using FitnessRun;
using FitnessRun.UI;

public class GameGetDetailHanduler : MonoBehaviour
{
	public GameGetDetailController controller;
	/// <summary>
	/// Inviter's name from the notification, used later in the invitation text built in the
	/// callback.
	/// </summary>
	string name;
	/// <summary>
	/// Set only by GameGetDetailApiCall; its distance is read when the success reply arrives.
	/// </summary>
	GameNotification currentinfo;
	/// <summary>
	/// Shape of the server's detail payload. Property names match the JSON keys exactly because
	/// Newtonsoft binds them by name and no attributes are used here. Only status is read by the
	/// callbacks.
	/// </summary>
	public class ResponseMsg
	{
		public int game_id { get; set; }
		public int type { get; set; }
		public int tournament_id { get; set; }
		public int distance { get; set; }
		public int difficulty_level { get; set; }
		public int gender { get; set; }
		public string created_at { get; set; }
		public int status { get; set; }
		public string status_desc { get; set; }
	}
	public void GameGetDetailApiCall (GameGetDetailController instance, GameNotification info, int isJoinRoomType)
	{
		currentinfo = info;
		//received game id from game notification
		SingletonManager.Instance.gameID = Convert.ToInt32 (info.gameId.ToString ());
		name = info.name;
		controller = instance;
		FitnessApi mFitnessApi = new FitnessApi (ServerConstant.GAME_GETDETAIL, ServerResponseForGameGetDetail); 
		mFitnessApi.param ("userId", ServerAPIManager.Instance.userID); 
		mFitnessApi.param ("accessToken", ServerAPIManager.Instance.accessToken); 
		mFitnessApi.param ("game_id", SingletonManager.Instance.gameID);
		// isJoinRoomType is forwarded unchanged as join_room; this class gives it no meaning of
		// its own.
		mFitnessApi.param ("join_room", isJoinRoomType);
		mFitnessApi.get (instance);
	}
	//Server Response For game detail
	private void ServerResponseForGameGetDetail (IDictionary output, string text, string error, int responseCode, IDictionary inCustomData)
	{
		if (output != null) {
			// Message Fetching
			var resposeMsg = (string)output [ServerConstant.RESPONSE_INFO];
			// There are two levels of status here. responseCode is the transport result, and only
			// when it equals STATUS_SUCCESS is the body's own status checked against the same
			// constants. A timeout shows nothing; any other code shows the server's RESPONSE_INFO
			// text.
			switch (responseCode) {
			//SUCCESS
			case ServerConstant.STATUS_SUCCESS:
				ResponseMsg responseResult = JsonConvert.DeserializeObject<ResponseMsg> (GetResponseMessage (text));
				//Status for detail response
				switch (responseResult.status) {
				//SUCCESS
				case ServerConstant.STATUS_SUCCESS:
					UIManager.Instance.mainMenuController.notificationAlert.SetActive (true);
					// The text comes from the stored name and currentinfo.distance, not from the
					// reply. An inviter named A with distance 400 gives "A has invited you for a
					// challenge in 400 m race!".
					UIManager.Instance.mainMenuController.NotificationAlertTilte.text = name + " has invited you for a challenge in " + currentinfo.distance + " m race!";
					break;
				// A closed challenge produces no alert on this path, while the confirmation
				// callback does show one.
				case ServerConstant.STATUS_CHALLENGE_CLOSED:
					break;
				case ServerConstant.STATUS_CHALLENGE_FINISHED:
					UIManager.Instance.mainMenuController.AlertPop.GetComponent<AlertController> ().Initialize (null);
					UIManager.Instance.mainMenuController.AlertPop.transform.GetComponent<AlertController> ().alertText.text = "The Challenge invitation has expired!";
					break;
				}
				break;
			//Network Error
			case ServerConstant.RESPONSE_CODE_NETWORK_CONNECTIVITY_TIMEOUT:
				break;
			default:
				UIManager.Instance.mainMenuController.AlertPop.GetComponent<AlertController> ().Initialize (null);
				UIManager.Instance.mainMenuController.AlertPop.GetComponent<AlertController> ().alertText.text = resposeMsg;
				break;
			}
		} else {
			// A null output means no parsed reply at all, so a fixed network message is shown
			// instead of server text.
			UIManager.Instance.mainMenuController.AlertPop.GetComponent<AlertController> ().Initialize (null);
			UIManager.Instance.mainMenuController.AlertPop.GetComponent<AlertController> ().alertText.text = "Network Error! Please try again";
			Debug.Log ("WWW Error from Server: " + MiniJSON.Json.Serialize (output) + " " + text);
		}
	}
	//Api call For consfirmation
	public void GameConformApiCall (GameGetDetailController instance, GameNotification info, int isJoinRoomType)
	{
		//received game id from game notification
		SingletonManager.Instance.gameID = Convert.ToInt32 (info.gameId.ToString ());
		name = info.name;
		controller = instance;
		FitnessApi mFitnessApi = new FitnessApi (ServerConstant.GAME_GETDETAIL, ServerResponseForGameConform); 
		mFitnessApi.param ("userId", ServerAPIManager.Instance.userID); 
		mFitnessApi.param ("accessToken", ServerAPIManager.Instance.accessToken); 
		mFitnessApi.param ("game_id", SingletonManager.Instance.gameID);
		mFitnessApi.param ("join_room", isJoinRoomType);
		mFitnessApi.get (instance);
	}
	//Server Response For confirmation
	private void ServerResponseForGameConform (IDictionary output, string text, string error, int responseCode, IDictionary inCustomData)
	{
		if (output != null) {
			// Message Fetching
			var resposeMsg = (string)output [ServerConstant.RESPONSE_INFO];
			switch (responseCode) {
			//SUCCESS
			case ServerConstant.STATUS_SUCCESS:
				ResponseMsg responseResult = JsonConvert.DeserializeObject<ResponseMsg> (GetResponseMessage (text));
				//Status for detail response
				switch (responseResult.status) {
				//SUCCESS
				case ServerConstant.STATUS_SUCCESS:
					// Only a body status of STATUS_SUCCESS moves on to confirming the game; closed
					// and finished challenges each get their own alert.
					UIManager.Instance.mainMenuController.FBGameConform ();
					break;
				case ServerConstant.STATUS_CHALLENGE_CLOSED:
					UIManager.Instance.mainMenuController.AlertPop.GetComponent<AlertController> ().Initialize (null);
					UIManager.Instance.mainMenuController.AlertPop.transform.GetComponent<AlertController> ().alertText.text = "The Challenge invitation has Closed!";
					break;
				case ServerConstant.STATUS_CHALLENGE_FINISHED:
					UIManager.Instance.mainMenuController.AlertPop.GetComponent<AlertController> ().Initialize (null);
					UIManager.Instance.mainMenuController.AlertPop.transform.GetComponent<AlertController> ().alertText.text = "The Challenge invitation has expired!";
					break;
				}
					
				break;
			//Network Error
			case ServerConstant.RESPONSE_CODE_NETWORK_CONNECTIVITY_TIMEOUT:
				break;
			default:
				UIManager.Instance.mainMenuController.AlertPop.GetComponent<AlertController> ().Initialize (null);
				UIManager.Instance.mainMenuController.AlertPop.GetComponent<AlertController> ().alertText.text = resposeMsg;
				break;
			}
		} else {
			UIManager.Instance.mainMenuController.AlertPop.GetComponent<AlertController> ().Initialize (null);
			UIManager.Instance.mainMenuController.AlertPop.GetComponent<AlertController> ().alertText.text = "Network Error! Please try again";
			Debug.Log ("WWW Error from Server: " + MiniJSON.Json.Serialize (output) + " " + text);
		}
	}

	//Method for deserializeobject from string
	string GetResponseMessage (string serverResponse)
	{
		// Parses the whole reply with MiniJSON, picks the RESPONSE_MSG entry and re-serializes
		// just that entry with Newtonsoft, so the result can be deserialized into a typed class.
		IDictionary serverMessage = (IDictionary)Facebook.MiniJSON.Json.Deserialize (serverResponse);
		string responseItem = JsonConvert.SerializeObject (serverMessage [ServerConstant.RESPONSE_MSG]);
		return responseItem;
	}
}
