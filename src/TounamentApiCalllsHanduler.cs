/*
 * Drives tournament entry through a chain of server calls. TOURNAMENT_GETACTIVE asks for the
 * current tournament; on success its id goes into SingletonManager and PlayerData, and if
 * registration is still open the handler calls TOURNAMENT_REGISTER, whose success in turn calls
 * TOURNAMENT_GETDETAIL, which stores the game id in SingletonManager. The later steps read the
 * tournament id from SingletonManager rather than from the previous reply, so the GETACTIVE step
 * must run first. Replies become typed objects by cutting out responseMsg and deserializing it
 * with Json.NET; TOURNAMENT_UNREGITER stands apart from the chain.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using MiniJSON;

using System.Collections.Generic;
using Newtonsoft.Json;
using FitnessRun;

public class TounamentApiCalllsHanduler : MonoBehaviour
{

	void Start ()
	{

	}

	#region TOURNAMENT_GETACTIVE

	public void TOURNAMENT_GETACTIVE()
	{
		FitnessApi api = new FitnessApi (ServerConstant.TOURNAMENT_GETACTIVE, ServerResponseForTOURNAMENT_GETACTIVE);
		api.get (this);
	}

	/// <summary>
	/// Only STATUS_SUCCESS continues the chain; 207 and every other code end it without any action.
	/// </summary>
	void ServerResponseForTOURNAMENT_GETACTIVE (System.Collections.IDictionary output, string text, string error, int responseCode, System.Collections.IDictionary inCustomData)
	{
		//Custom data can pass values retrive it from input Cutom data
		if (output != null)
		{
			string responseStatus = (string)output["responseInfo"];
			switch (responseCode)
			{
			case ServerConstant.STATUS_SUCCESS:
				{
					Debug.Log ("Text Value --->" + text);
					SeralizedClassServer.TournamentGetActive activeTournament = new SeralizedClassServer.TournamentGetActive ();
					// The raw text, not output, is parsed here: GetResponseMessage pulls
					// responseMsg out as JSON so Json.NET can fill the typed fields.
					activeTournament = JsonConvert.DeserializeObject <SeralizedClassServer.TournamentGetActive>(GetResponseMessage (text));

					// Both stores are set before registering, since the detail request after
					// registration reads tournamentID from SingletonManager.
					SingletonManager.Instance.tournamentID = activeTournament.tournament_id;
					PlayerData.GetInstance().tournamentID = activeTournament.tournament_id;
					Debug.Log ("Game Close Success  userInfo.tournament_id---: " + activeTournament.tournament_id);

					// A remaining time of 0 or less means registration is closed: nothing is
					// registered and the chain stops here.
					if (activeTournament.registration_remaining_time > 0) {
						// Arguments map by position to gender, distance and difficulty_level:
						// gender is fixed at 1, the selected track is sent as the distance, and
						// both selections are cast to int.
						TOURNAMENT_REGISTER (activeTournament.tournament_id,1,(int)SingletonManager.Instance.trackSelected,(int)SingletonManager.Instance.gameDifficultySelected);
					} else {
						Debug.Log ("No Tournament available -----:");
					
					}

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

	#region  TournamentRegisterForm 

	public void TOURNAMENT_REGISTER(int tournament_id,int gender,int distance,int difficulty_level)
	{
		FitnessApi api = new FitnessApi (ServerConstant.TOURNAMENT_REGISTER, ServerResponseForTOURNAMENT_REGISTER);
		api.param ("tournament_id", tournament_id);
		api.param ("gender", gender);
		api.param ("distance", distance);
		api.param ("difficulty_level", difficulty_level);
		api.get(this);
	}

	void ServerResponseForTOURNAMENT_REGISTER (System.Collections.IDictionary output, string text, string error, int responseCode, System.Collections.IDictionary inCustomData)
	{
		//Custom data can pass values retrive it from input Cutom data
		if (output != null)
		{
			string responseStatus = (string)output["responseInfo"];
			switch (responseCode)
			{
			case ServerConstant.STATUS_SUCCESS:
				{

					SeralizedClassServer.TournamentRegister registration = new SeralizedClassServer.TournamentRegister ();
					registration = JsonConvert.DeserializeObject <SeralizedClassServer.TournamentRegister>(GetResponseMessage (text));
					Debug.Log ("Game Close Success  ---: " + registration.tournament_user_id);
					// Uses the id stored by the GETACTIVE handler, not an id taken from this
					// registration reply.
					TOURNAMENT_GETDETAIL (SingletonManager.Instance.tournamentID);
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

	#region TournamentGetDetail

	public void TOURNAMENT_GETDETAIL(int tournament_id)
	{
		Debug.Log ("Let's find a tournament");
		FitnessApi api = new FitnessApi (ServerConstant.TOURNAMENT_GETDETAIL, ServerResponseForTOURNAMENT_GETDETAIL);
		api.param ("tournament_id", tournament_id);
		api.get (this);

	}

	void ServerResponseForTOURNAMENT_GETDETAIL (System.Collections.IDictionary output, string text, string error, int responseCode, System.Collections.IDictionary inCustomData)
	{
		//Custom data can pass values retrive it from input Cutom data
		if (output != null)
		{
			string responseStatus = (string)output["responseInfo"];
			switch (responseCode)
			{
			case ServerConstant.STATUS_SUCCESS:
				{
					SeralizedClassServer.TournamentGetDetails tournamentDetails = new SeralizedClassServer.TournamentGetDetails ();
					tournamentDetails = JsonConvert.DeserializeObject <SeralizedClassServer.TournamentGetDetails>(GetResponseMessage (text));
					Debug.Log ("<Color=Yellow> Tournament get detail Game ID: " + tournamentDetails.game_id + "</Color>");
					Debug.Log ("<Color=Yellow> Tournament get detail Tournament ID: " + tournamentDetails.tournament_id + "</Color>");
					// Last link of the chain: the returned game_id replaces SingletonManager's
					// gameID.
					SingletonManager.Instance.gameID = tournamentDetails.game_id;
					Debug.Log ("Game tournamentGetdetails Success  ---: " + tournamentDetails.game_id);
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

	#region TournamentUnRegisterForm 

	/// <summary>
	/// Takes only the tournament id; a success reply just writes a log line.
	/// </summary>
	public void TOURNAMENT_UNREGITER(int tournament_id)
	{
		FitnessApi api = new FitnessApi (ServerConstant.TOURNAMENT_UNREGISTER, ServerResponseForTOURNAMENT_UNREGITER);
		api.param ("tournament_id", tournament_id);
		api.get(this);
	}

	void ServerResponseForTOURNAMENT_UNREGITER (System.Collections.IDictionary output, string text, string error, int responseCode, System.Collections.IDictionary inCustomData)
	{
		if (output != null)
		{
			string responseStatus = (string)output["responseInfo"];
			switch (responseCode)
			{
			case ServerConstant.STATUS_SUCCESS:
				{

					Debug.Log ("Game Close Success  --UNREGITER-: ");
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

	/// <summary>
	/// Parses the whole reply with Facebook.MiniJSON, takes the responseMsg value and writes it
	/// back out as JSON. For a reply {"responseInfo":"ok","responseMsg":{"tournament_id":7}} it
	/// returns {"tournament_id":7}, ready for JsonConvert.DeserializeObject.
	/// </summary>
	string GetResponseMessage(string serverResponse)
	{
		IDictionary mJson = (IDictionary)Facebook.MiniJSON.Json.Deserialize(serverResponse);
		return JsonConvert.SerializeObject(mJson[ServerConstant.RESPONSE_MSG]);
	}
}
