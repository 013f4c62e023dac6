/*
 * Sends game create, close and save requests and logs the outcome of each. Every public method
 * builds a FitnessApi call for one server method, adds its parameters and sends it with get. The
 * reply comes back to the paired handler, which acts only on STATUS_SUCCESS and does nothing for
 * 207 or any other code. GAME_SAVE also reads the best speed from SingletonManager, so that value
 * must be set before a save.
 */
using UnityEngine;
using System.Collections;
using MiniJSON;
using FitnessRun;


public class GameRelatedApiCallsHanduler : MonoBehaviour
{
	/// <summary>
	/// The integer value is what is sent as the type parameter, so GAME_TYPE_USER_VS_CPU goes out
	/// as 2.
	/// </summary>
	public enum GameCreate
	{
		SINGLE_USER = 1,
		GAME_TYPE_USER_VS_CPU = 2,
		GAME_TYPE_USER_VS_CPU_TOURNAMENT = 4,
		GAME_TYPE_USER_VS_TOURNAMENT = 5,
	}

	public void GAME_CREATE(GameCreate type, int distance, int dificulty,int gender)
	{
		FitnessApi api = new FitnessApi (ServerConstant.GAME_CREATE, ServerResponseForGAME_CREATE);
		api.param ("type", (int)type);
		api.param ("distance", distance);
		api.param ("difficulty_level", dificulty);
		api.param ("gender", gender);
		api.get (this);
	}
		

	/// <summary>
	/// output is the parsed reply and text the raw body; a null output takes the log branch instead
	/// of the switch.
	/// </summary>
	void ServerResponseForGAME_CREATE (System.Collections.IDictionary output, string text, string error, int responseCode, System.Collections.IDictionary inCustomData)
	{
		//Custom data can pass values retrive it from input Cutom data
		if (output != null)
		{
			string responseStatus = (string)output["responseInfo"];
			switch (responseCode)
			{
			case ServerConstant.STATUS_SUCCESS:
				{
					IDictionary responseMsg = (IDictionary)output [ServerConstant.RESPONSE_MSG];
					// MiniJSON yields whole numbers as long, which a direct (int) cast would
					// reject; formatting to text first accepts a long or a string, so 42L becomes
					// "42" and then 42.
					int game_id = int.Parse(string.Format ("{0}",responseMsg ["game_id"]));
					Debug.Log ("Game Created Success   Game Id--->>" + game_id);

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

	/// <summary>
	/// Closes the game with this id; a success reply only writes a log line.
	/// </summary>
	public void GAME_CLOSE(int game_id)
	{
		FitnessApi api = new FitnessApi (ServerConstant.GAME_CLOSE, ServerResponseForGAME_CLOSE);
		api.param ("game_id", game_id);
		api.get (this);
	}

	void ServerResponseForGAME_CLOSE (System.Collections.IDictionary output, string text, string error, int responseCode, System.Collections.IDictionary inCustomData)
	{
		//Custom data can pass values retrive it from input Cutom data
		if (output != null)
		{
			string responseStatus = (string)output["responseInfo"];
			switch (responseCode)
			{
			case ServerConstant.STATUS_SUCCESS:
				{
					Debug.Log ("Game Close Success  ---: ");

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

	public void GAME_SAVE(int game_id, int round_id, int laps_time, int speed, int point, int medal)
	{
		FitnessApi api = new FitnessApi (ServerConstant.GAME_SAVE, ServerResponseForGAME_SAVE);
		api.param ("game_id", game_id);
		api.param ("round_id", round_id);
		api.param ("laps_time", laps_time);
		api.param ("speed", speed);
		// Not a parameter: the current best speed is taken from SingletonManager and cast to int
		// at send time.
		api.param ("best_speed", (int)SingletonManager.Instance.bestSpeed);
		api.param ("point", point);
		api.param ("medal", medal);
		api.get (this);
	}

	void ServerResponseForGAME_SAVE (IDictionary output, string text, string error, int responseCode, IDictionary inCustomData)
	{
		//Custom data can pass values retrive it from input Cutom data
		if (output != null)
		{
			string responseStatus = (string)output["responseInfo"];
			switch (responseCode)
			{
			case ServerConstant.STATUS_SUCCESS:
				{
					IDictionary responseMsg = (IDictionary)output [ServerConstant.RESPONSE_MSG];
					Debug.Log ("Game SAVE Success   --->>" );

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
}
