using System.Collections;
using System.Collections.Generic;
using FitnessRun;
using Newtonsoft.Json;
using static SeralizedClassServer;
using UnityEngine;
using Facebook.MiniJSON;

/// <summary>
/// Sends the finished race's results; the reply never changes the UI, and a save that timed out or
/// got no reply is sent again.
/// </summary>
public class GameSaveHanduller
{
	public GameSaveController controller;
	// The save sent last: only it is sent again, so a newer save ends an older one's retries.
	static GameSaveHanduller lastSave;

	public void GameSave (GameSaveController instance)
	{
		controller = instance;
		lastSave = this;

		FitnessApi mFitnessApi = new FitnessApi (ServerConstant.GAME_SAVE, ServerResponseForGameSave); 

		mFitnessApi.param ("userId", ServerAPIManager.Instance.userID);
		mFitnessApi.param ("accessToken", ServerAPIManager.Instance.accessToken); 
		// Game and round ids are read from the singleton, so they must be set before this call.
		mFitnessApi.param ("game_id",SingletonManager.Instance.gameID);
		mFitnessApi.param ("round_id",SingletonManager.Instance.roundId);
		// Lap times are sent as a string.
		mFitnessApi.param ("laps_time",SingletonManager.Instance.laps_time.ToString());
		mFitnessApi.param ("speed",SingletonManager.Instance.speed);
		// Best speed is truncated to an int, so a value like 12.9 is sent as 12.
		mFitnessApi.param ("best_speed",(int)SingletonManager.Instance.bestSpeed);
		mFitnessApi.param ("point",SingletonManager.Instance.point);
		mFitnessApi.param ("medal",SingletonManager.Instance.medal);
			
		mFitnessApi.get (instance);
	}

	//Server Response For game save
	private void ServerResponseForGameSave (IDictionary output, string text, string error, int responseCode, IDictionary inCustomData)
	{
		// A failed save is not shown to the player; one that timed out or got no reply is sent again
		// until the server answers it, while another code is the server's refusal.
		if (output != null) {
			// Message Fetching
			var resposeMsg = (string)output [ServerConstant.RESPONSE_INFO];
			switch (responseCode) {
			case ServerConstant.STATUS_SUCCESS:
				break;

			case ServerConstant.RESPONSE_CODE_NETWORK_CONNECTIVITY_TIMEOUT:
				if (lastSave == this) GameSave (controller);
				break;
			default:

				break;

			}
		} else {
			Debug.Log ("WWW Error from Server: " + MiniJSON.Json.Serialize (output) + " " + text);
			if (lastSave == this) GameSave (controller);
		}
	}

	//Method for deserializeobject from string
	string GetResponseMessage (string serverResponse)
	{
		IDictionary serverMessage = (IDictionary)Facebook.MiniJSON.Json.Deserialize (serverResponse);
		return JsonConvert.SerializeObject (serverMessage [ServerConstant.RESPONSE_MSG]);
	}
}
