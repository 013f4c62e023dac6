/*
 * Drives the game-over screen: it sends the race's save request and the game-over details request,
 * and it holds the per-mode result controllers that Game_OverHandler fills in.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Entities;
using FitnessRun;
using static SeralizedClassServer;

public class GameSaveController : MonoBehaviour
{
	GameSaveHanduller mGameSaveHanduller;
	public GameObject loadingPanel;
	public IndividualRunGameOverController individualRunGameOverController;
	public GameOverController singleRunVsCPUGameOverController;
	public GameOverController singleRunVsUsersGameOverController;
	public GameOverController singleRunVsFriendsGameOverController;
	public SingleGameOverController singleGameOverController;
	public TournamentVsUserGameOverController tournamentVsUserGameOverController;
	[HideInInspector]public Game_OverHandler handler;

	//calling save api
	public void GameSave ()
	{
		mGameSaveHanduller = new GameSaveHanduller ();
		mGameSaveHanduller.GameSave (this);

	}

	//Call game over api controller
	public void CallGameOverApi ()
	{
		// The save is handed off first and the game-over request starts right after, with no check
		// here of the save's outcome.
		GameSave ();
		handler = new Game_OverHandler ();

		handler.controller = this;

		handler.GetGameOverDetailList (this);

	}

	//Diabling loadpanel
	public void CloseLoadingPanel()
	{
		// The panel is removed from the back-button screen stack as well as hidden, so back
		// navigation no longer targets it.
		BackBtnController.Instance.screenHolder.Remove(loadingPanel);
		loadingPanel.SetActive (false);

	}

}
