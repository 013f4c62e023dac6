/*
 * Shows the tournaments the server lists for the player's gender and lets the player pick one.
 * Enabling the panel clears the selection flag and requests the list; the reply either builds one
 * row per matching tournament or, when none is available, shows an alert, reopens the home panel
 * and disables this panel. A row click records the chosen tournament in SingletonManager and moves
 * on to track selection. Rows are destroyed whenever the list is rebuilt or the panel is disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using MiniJSON;

using System.Collections.Generic;
using FitnessRun;
using FitnessRun.Tournament;
using FitnessRun.UI;
using Newtonsoft.Json;

public class TournamentList : MonoBehaviour
{
	/// <summary>
	/// Every child of this transform is destroyed by ClearGrid, not only rows made here.
	/// </summary>
	public Transform ScrollObject;
	public GameObject TounamentPrefab;
	public FitnessRun.Tournament.Tournament mTournament;

	private GameObject[] tournamentRows;
	/// <summary>
	/// Runs each time the panel is shown, so the list is fetched afresh and any earlier pick is
	/// forgotten.
	/// </summary>
	void OnEnable()
	{
		
		SingletonManager.Instance.isTournamentSelected = false;
		TOURNAMENT_LIST ();
	}

	public void TOURNAMENT_LIST()
	{
		FitnessApi api = new FitnessApi (ServerConstant.TOURNAMENT_LIST, ServerResponseForTOURNAMENT_LIST);
		api.get (this);
	}

	void ServerResponseForTOURNAMENT_LIST (System.Collections.IDictionary output, string text, string error, int responseCode, System.Collections.IDictionary inCustomData)
	{
		//Custom data can pass values retrive it from input Cutom data
		if (output != null)
		{
			string responseStatus = (string)output["responseInfo"];
			switch (responseCode)
			{
			case ServerConstant.STATUS_SUCCESS:
				{
					List<SeralizedClassServer.TournamentInfo> tournamentDetails = new List<SeralizedClassServer.TournamentInfo>();
					tournamentDetails = JsonConvert.DeserializeObject<List<SeralizedClassServer.TournamentInfo>>(GetResponseMessage (text));
					if (tournamentDetails.Count > 0) {
						// Only the STATUS_SUCCESS path records the first listed tournament's id in
						// PlayerData; the 247 path builds the same list but leaves that id as it
						// was.
						PlayerData.GetInstance().tournamentID = tournamentDetails[0].tournament_id;
						TournamentListDisplay(tournamentDetails);
						SingletonManager.Instance.mTournamentList = tournamentDetails;
					}
					else{
						UIManager.Instance.mainMenuController.AlertPop.SetActive (true);
						UIManager.Instance.mainMenuController.AlertPop.GetComponent<AlertController>().alertText.text = "Currently no tournament is available";
						UIManager.Instance.mainMenuController.homePanel.SetActive (true);
						// Disabling this object triggers OnDisable, which clears any rows.
						gameObject.SetActive (false);
					}


				}
				break;
			case 247:
				{
					var tournamentDetails = new List<SeralizedClassServer.TournamentInfo>();
					tournamentDetails = JsonConvert.DeserializeObject<List<SeralizedClassServer.TournamentInfo>>(GetResponseMessage (text));
					if (tournamentDetails.Count > 0) {
						TournamentListDisplay(tournamentDetails);
						SingletonManager.Instance.mTournamentList = tournamentDetails;
					}
					else{
						UIManager.Instance.mainMenuController.AlertPop.SetActive (true);
						UIManager.Instance.mainMenuController.AlertPop.GetComponent<AlertController>().alertText.text = "Currently no tournament is available";
						UIManager.Instance.mainMenuController.homePanel.SetActive (true);
						gameObject.SetActive (false);
					}
				}
				break;
			case 207:
				{
					// Unlike the empty-list paths, this one doesn't reopen the home panel.
					UIManager.Instance.mainMenuController.AlertPop.SetActive (true);
					UIManager.Instance.mainMenuController.AlertPop.GetComponent<AlertController>().alertText.text = "Currently no tournament is available";
					gameObject.SetActive (false);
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

	string GetResponseMessage(string serverResponse)
	{
		IDictionary mJson = (IDictionary)Facebook.MiniJSON.Json.Deserialize(serverResponse);
		return JsonConvert.SerializeObject(mJson[ServerConstant.RESPONSE_MSG]);
	}

	/// <summary>
	/// tournamentRows is sized to the whole list, but only rows of the player's gender fill it.
	/// With 5 tournaments and 2 matches, tournamentRows has 5 slots, 3 of them null. Titles are
	/// numbered "1." and "2." because i counts shown rows only.
	/// </summary>
	void TournamentListDisplay(List<SeralizedClassServer.TournamentInfo> TournamentDataList)
	{
		ClearGrid (ScrollObject); 
		tournamentRows = new GameObject[TournamentDataList.Count];
		int i = 0;
		foreach (SeralizedClassServer.TournamentInfo singleObject in TournamentDataList) {
			// Only tournaments whose gender equals the player's gender in SingletonManager become
			// rows.
			if (SingletonManager.Instance.gender == singleObject.gender) {
			
				tournamentRows [i] = Instantiate (TounamentPrefab);
				tournamentRows [i].transform.SetParent (ScrollObject, false);

				Debug.Log (singleObject.start_date);
				// A difficulty_level outside 1 to 3 leaves the row's title at the prefab's text.
				switch (singleObject.difficulty_level) {
				case 1:
					{
				
						tournamentRows [i].transform.GetComponent<FitnessRun.Tournament.Tournament> ().titleTxt.text = (i + 1) + ". " + singleObject.distance + "m  Amateur";
					}
					break;
				case 2:
					{
						tournamentRows [i].transform.GetComponent<FitnessRun.Tournament.Tournament> ().titleTxt.text = (i + 1) + ". " + singleObject.distance + "m  Semi-Pro";
					}
					break;
				case 3:
					{
						tournamentRows [i].transform.GetComponent<FitnessRun.Tournament.Tournament> ().titleTxt.text = (i + 1) + ". " + singleObject.distance + "m  Pro";

					}
					break;
				}
				tournamentRows [i].transform.GetComponent<FitnessRun.Tournament.Tournament> ().registrationEndTime.text = "Registration ends in " + SingletonManager.Instance.secondsConvertTimeSpan(singleObject.registration_remaining_time);
				tournamentRows [i].transform.GetComponent<FitnessRun.Tournament.Tournament> ().tournamentStartTime.text = "Tournament starts at " + singleObject.start_date + "(PT)";

				tournamentRows [i].transform.GetComponent<FitnessRun.Tournament.Tournament> ().tournamentInfo = singleObject;

				// The handler is attached to the new row; rows are destroyed rather than reused,
				// so no subscription carries over to a later list.
				tournamentRows [i].transform.GetComponent<FitnessRun.Tournament.Tournament> ().TournamentClick += OnClickTournamentInfo;
				i++;
			} else if (i == 0 && singleObject == TournamentDataList[TournamentDataList.Count - 1]) {
				UIManager.Instance.mainMenuController.AlertPop.SetActive (true);
				UIManager.Instance.mainMenuController.AlertPop.GetComponent<AlertController>().alertText.text = "Currently no tournament is available";
				UIManager.Instance.mainMenuController.homePanel.SetActive (true);
				gameObject.SetActive (false);
			}
		}

	}

	/// <summary>
	/// The parameter hides the field of the same name; the selected row's data is copied to
	/// SingletonManager before Conform checks the flag.
	/// </summary>
	public void OnClickTournamentInfo(FitnessRun.Tournament.Tournament mTournament)
	{
		SingletonManager.Instance.isTournamentSelected = true;
		SingletonManager.Instance.mTournamentInfo = mTournament.tournamentInfo;
		Conform ();
	}

	/// <summary>
	/// Picks what to show: the track selection panel after a pick, a no-tournament alert when
	/// SingletonManager holds no list (in the shown code it is only assigned from a non-empty
	/// reply), or a prompt to pick one.
	/// </summary>
	public void Conform()
	{
		if (SingletonManager.Instance.isTournamentSelected) {

			UIManager.Instance.mainMenuController.trackSelectionPanel.SetActive (true);
			gameObject.SetActive (false);
		} 
		else if(SingletonManager.Instance.mTournamentList==null){
			UIManager.Instance.mainMenuController.AlertPop.SetActive (true);
			UIManager.Instance.mainMenuController.AlertPop.GetComponent<AlertController> ().alertText.text = "No Tournament Present Now";
		}
		else 
		{
			UIManager.Instance.mainMenuController.AlertPop.SetActive (true);
			UIManager.Instance.mainMenuController.AlertPop.GetComponent<AlertController>().alertText.text = "Please select Any One Tournament In the List";

		}
	}

	public void OnBackClick()
	{
		UIManager.Instance.mainMenuController.homePanel.SetActive (true);
		UIManager.Instance.mainMenuController.trackSelectionPanel.GetComponent<UIGameModeController>().registerButton.SetActive (false);
		gameObject.SetActive (false);
	}

	void OnDisable()
	{
		
		ClearGrid (ScrollObject); 
	}

	/// <summary>
	/// Unity's Destroy takes effect at the end of the frame, so children stay in the hierarchy
	/// while the loop walks them; a null transform is skipped.
	/// </summary>
	void ClearGrid(Transform mtransform)
	{
		if(mtransform!=null)
		{
			foreach (Transform child in mtransform)
			{
				if(child!=null)
				{
					Destroy(child.gameObject);
				}
			}
		}
	}

}
