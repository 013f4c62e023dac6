/*
 * Requests the game-over details for SingletonManager.Instance.gameID and routes the reply to the
 * result screen that matches the selected game mode. On success the reply is stored in
 * SingletonManager.Instance.mGameOverInfo before DisplayResult is called, so each result screen
 * reads that shared value rather than a passed argument. Every outcome closes the controller's
 * loading panel. When no reply is parsed at all, the mode's controller starts the game-over API
 * call again.
 */
using System.Collections;
using System.Collections.Generic;
using FitnessRun;
using Newtonsoft.Json;
using static SeralizedClassServer;
using UnityEngine;
using Facebook.MiniJSON;
using Assets.Scripts.Entities;

public class Game_OverHandler
{
	public GameSaveController controller;

	//Passing values for getting detail
	public void GetGameOverDetailList (GameSaveController instance)
	{
		controller = instance;

		// gameID is read at send time, so it must already hold the finished game's id when this
		// method is called.
		FitnessApi mFitnessApi = new FitnessApi (ServerConstant.GAME_OVER, ServerResponseForGameOverDetailList); 
		mFitnessApi.param ("userId", ServerAPIManager.Instance.userID);
		mFitnessApi.param ("accessToken", ServerAPIManager.Instance.accessToken);
		mFitnessApi.param ("game_id", SingletonManager.Instance.gameID);

		mFitnessApi.get (instance);
	}

	//Server Response 
	private void ServerResponseForGameOverDetailList (IDictionary output, string text, string error, int responseCode, IDictionary inCustomData)
	{
		if (output != null) {
			// Message Fetching
			var resposeMsg = (string)output [ServerConstant.RESPONSE_INFO];
			switch (responseCode) {
			case ServerConstant.STATUS_SUCCESS:
				//deseralizing
				SingletonManager.Instance.mGameOverInfo = new GameOverInfo ();

				SingletonManager.Instance.mGameOverInfo = (JsonConvert.DeserializeObject<GameOverInfo> (GetResponseMessage (text)));
				// TournamentVsCpu maps to singleGameOverController. A mode not listed here shows
				// no result, though the loading panel still closes below.
				switch (SingletonManager.Instance.gameModeSelected) {
				case GameMode.IndividualRun:
					
					controller.individualRunGameOverController.DisplayResult ();
					break;
				case GameMode.SingleRunVsCpu:
					controller.singleRunVsCPUGameOverController.DisplayResult ();

					break;
				case GameMode.SingleRunVsUsers:
					controller.singleRunVsUsersGameOverController.DisplayResult ();

					break;
				case GameMode.SingleRunVsFriends:
					controller.singleRunVsFriendsGameOverController.DisplayResult ();

					break;
				case GameMode.TournamentVsCpu:
					controller.singleGameOverController.DisplayResult ();

					break;
				case GameMode.TournamentVsUsers:
					controller.tournamentVsUserGameOverController.DisplayResult ();

					break;
				}
				controller.CloseLoadingPanel ();
				break;
			//Network Error
			case ServerConstant.RESPONSE_CODE_NETWORK_CONNECTIVITY_TIMEOUT:
				controller.CloseLoadingPanel ();
				break;
			default:
				controller.CloseLoadingPanel ();
				break;
			}
		} else {
			controller.CloseLoadingPanel ();
			Debug.Log ("WWW Error from Server: " + MiniJSON.Json.Serialize (output) + " " + text);
			// With no parsed reply, the request is started again through the selected mode's
			// CallGameOverAPI, after the panel has been closed.
			switch (SingletonManager.Instance.gameModeSelected) {
			case GameMode.IndividualRun:
				
				controller.individualRunGameOverController.CallGameOverAPI ();
				break;
			case GameMode.SingleRunVsCpu:
				controller.singleRunVsCPUGameOverController.CallGameOverAPI ();

				break;
			case GameMode.SingleRunVsUsers:
				controller.singleRunVsUsersGameOverController.CallGameOverAPI ();

				break;
			case GameMode.SingleRunVsFriends:
				controller.singleRunVsFriendsGameOverController.CallGameOverAPI ();

				break;
			case GameMode.TournamentVsCpu:
				controller.singleGameOverController.CallGameOverAPI ();

				break;
			case GameMode.TournamentVsUsers:
				controller.tournamentVsUserGameOverController.CallGameOverAPI ();

				break;
			}
		}
	}

	//Method for deserializeobject from string
	string GetResponseMessage (string serverResponse)
	{
		// The RESPONSE_MSG entry alone is turned back into JSON so it can be deserialized into
		// GameOverInfo.
		IDictionary serverMessage = (IDictionary)Facebook.MiniJSON.Json.Deserialize (serverResponse);
		return JsonConvert.SerializeObject (serverMessage [ServerConstant.RESPONSE_MSG]);
	}
}
