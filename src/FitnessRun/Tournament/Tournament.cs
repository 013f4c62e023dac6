/*
 * One tournament row in the list: it holds its texts and data, and a click raises TournamentClick
 * with the row itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace FitnessRun.Tournament
{
	public class Tournament : MonoBehaviour
	{
		public Text titleTxt;
		public Text registrationEndTime;
		public Text tournamentStartTime;
		public SeralizedClassServer.TournamentInfo tournamentInfo;

		public event Action<Tournament> TournamentClick;

		public void OnClick()
		{
			TournamentClick.Invoke (this);
		}
	}
}
