/*
 * Runs the in-race side of a Photon multiplayer run and decides when that race ends. Start picks
 * the male or female runner prefab, spawns the local runner in the three versus-user modes, and
 * seeds a per-nickname status table in SingletonManager from the room's player list. When the
 * local runner finishes, Update records the time. After a delay, UpdateGameOver broadcasts it
 * through the AddReachedUser RPC, which ranks players by arrival and shows game over once enough
 * have finished and nobody is awaiting a reconnect. A dropped unfinished player starts a per-ID
 * timer that disqualifies them unless they come back, while the local client reconnects and
 * rejoins from Update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using static Assets.Scripts.Global;
using FitnessRun;
using FitnessRun.Characters;
using FitnessRun.GamePlay;
using UnityEngine;
using UnityEngine.SceneManagement;
using Hashtable = ExitGames.Client.Photon.Hashtable;

[RequireComponent(typeof(PhotonView))]
public class WorkerInGame : Photon.PunBehaviour
{
	/// <summary>
	/// Set in GeneratePlayer; UpdateGameOver sends its RPC through this view, so GeneratePlayer has
	/// to have run first.
	/// </summary>
	[HideInInspector]	public PhotonView myPhotonView;
	/// <summary>
	/// The chosen prefab's name is what PhotonNetwork.Instantiate receives, so each prefab must be
	/// loadable by that name from a Resources folder.
	/// </summary>
	public Transform malePhotonPrefab;
	public Transform femalePhotonPrefab;
	public Transform playerPrefab;

	/// <summary>
	/// Passed to ConnectUsingSettings when reconnecting; Photon only matches clients that use the
	/// same game version string.
	/// </summary>
	private string _gameVersion = "1";
	private int count = 1;
	/// <summary>
	/// Raised by OnDisconnectedFromPhoton and OnPhotonJoinRoomFailed; Update reads it to rejoin the
	/// room once the connection is ready again.
	/// </summary>
	private bool isDisconnected;
	/// <summary>
	/// Stops GeneratePlayer from spawning the owned runner twice; OnDisconnectedFromPhoton clears
	/// it so a rejoin spawns a new one.
	/// </summary>
	private bool isMinePlayerCreated;

	/// <summary>
	/// Holds the first runner spawned at the start line; while it is non-null, the non-rejoining
	/// branch of GeneratePlayer spawns nothing.
	/// </summary>
	GameObject photonPlayer;

	#region MonoBehaviour CallBacks

	// Use this for initialization
	public void Start()
	{
		isMinePlayerCreated = false;
		// Gender 1 selects the male prefab and 2 the female one; any other value keeps whatever
		// playerPrefab was set in the Inspector.
		switch (SingletonManager.Instance.gender)
		{
			case 1:
				playerPrefab = malePhotonPrefab;
				break;

			case 2:
				playerPrefab = femalePhotonPrefab;
				break;
		}

		// Only these three modes run a networked race; other modes deactivate this object, though
		// the rest of Start still runs and rebuilds the table below.
		if (SingletonManager.Instance.gameModeSelected == Assets.Scripts.Entities.GameMode.SingleRunVsUsers
			|| SingletonManager.Instance.gameModeSelected == Assets.Scripts.Entities.GameMode.TournamentVsUsers
			|| SingletonManager.Instance.gameModeSelected == Assets.Scripts.Entities.GameMode.SingleRunVsFriends)
		{
			AnalyticsController.Instance().GameModeEvents();
			AnalyticsController.Instance().DifficultyStatistics();
			AnalyticsController.Instance().Distancestatistics();
			GeneratePlayer();
			GenericAudioManager.Instance().StartCoroutine("GameStartAudioClip", GenericAudioManager.Instance().runners_on_the_marks);
		}
		else
		{
			gameObject.SetActive(false);
		}


		// Both branches leave an empty table, so ranks, times and flags from an earlier race never
		// carry over.
		if (SingletonManager.Instance.playerUsrVSUsrReachedStatus != null)
		{
			print("User Vs User WorkerInGame Multiplayer Awake playerUsrVSUsrReachedStatus----nonemty--------------:");
			SingletonManager.Instance.playerUsrVSUsrReachedStatus.Clear();
			SingletonManager.Instance.playerUsrVSUsrReachedStatus = new Dictionary<string, PlayerStatus>();
		}
		else
		{
			SingletonManager.Instance.playerUsrVSUsrReachedStatus = new Dictionary<string, PlayerStatus>();
		}

		// Each entry is keyed by nickname, starts live, and keeps the Photon ID that the
		// disconnect timers look up. Nicknames must differ, because Dictionary.Add throws on a
		// repeated key.
		foreach (var player in PhotonNetwork.playerList)
		{
			PlayerStatus status = new PlayerStatus(player.NickName, true, player.ID);
			SingletonManager.Instance.playerUsrVSUsrReachedStatus.Add(player.NickName, status);
			GameData.GetInstance().AddPhotonPlayer(player);
		}
	}

	/// <summary>
	/// Also runs when Start deactivates the object in non-versus modes.
	/// </summary>
	void  OnDisable()
	{
		Resources.UnloadUnusedAssets();
	}

	private void Update()
	{
		if (GameStateManager.gameState == GameStateManager.GameState.Running)
		{
			// One rejoin attempt is made per raised flag once the client is connected and ready.
			// While offline, a connection request is issued on every frame until Photon reports
			// connected.
			if (PhotonNetwork.connectedAndReady && isDisconnected)
			{
				JoinRoom();
				isDisconnected = false;
				print("Joining Back to room --->");
			}
			else if (!PhotonNetwork.connected)
			{
				print("Trying to recreate true---->>>");
				// isRejoining makes GeneratePlayer spawn at the saved playerLasPos instead of the
				// start line.
				SingletonManager.Instance.isRejoining = true;
				PhotonNetwork.ConnectUsingSettings(_gameVersion); // Connect to the Photon Cloud 
			}
			// IsStartGameOver turns this into a one-shot per race, so the finish time is recorded
			// and broadcast only once.
			if (Me.Character != null && Me.Character.isReached && !SingletonManager.Instance.IsStartGameOver)
			{
				// Over the line: the game over starts (the race ends when all have finished) and the finish time goes to the room.
				SingletonManager.Instance.IsStartGameOver = SingletonManager.Instance.isGameOver = true;
				Me.TotalRunMs = StartTime.DeltaMs;
				// In tournament mode the tournament's entry for the current gameID is also marked
				// GameOver.
				if (SingletonManager.Instance.gameModeSelected == Assets.Scripts.Entities.GameMode.TournamentVsUsers)
					SingletonManager.Instance.tournamentStatus[SingletonManager.Instance.gameID] = GameStateManager.GameState.GameOver;
				// Started by name so it can be restarted by name from ChangePlayerLiveStatus when
				// a player reconnects.
				StartCoroutine("UpdateGameOver");
			}
		}
	}

	#endregion 

	/// <summary>
	/// Writes one room property per table entry, keyed by nickname with the player's name as value,
	/// so every client in the room can read it.
	/// </summary>
	public void PlayerCustomProperties()
	{
		Hashtable playername = new Hashtable();
		foreach (KeyValuePair<string, PlayerStatus> keyValue in SingletonManager.Instance.playerUsrVSUsrReachedStatus)
			playername.Add(keyValue.Key, keyValue.Value.name);
		PhotonNetwork.room.SetCustomProperties(playername);

		Hashtable roomProperties = new Hashtable();
		roomProperties = PhotonNetwork.room.CustomProperties;
	}

	public void PlayerStateInRoom()
	{

	}

	/// <summary>
	/// Does nothing while offline or without a stored room name; a failed join calls
	/// OnPhotonJoinRoomFailed, which re-raises isDisconnected so Update tries again.
	/// </summary>
	public void JoinRoom()
	{
		if (PhotonNetwork.connected && !string.IsNullOrEmpty(SingletonManager.Instance.roomName))
		{
			PhotonNetwork.JoinRoom(SingletonManager.Instance.roomName);
		}

	}

	/// <summary>
	/// Called from Start and from OnJoinedRoom after a rejoin, and returns without spawning while
	/// offline. After a spawn, the runner's UpdatePlayerDetailsMultiplayer is stored in
	/// SingletonManager and broadcast to everyone.
	/// </summary>
	public void GeneratePlayer()
	{
		Debug.Log("GeneratePlayer Clone player ######### ************************ -1-----:" + PhotonNetwork.playerList.Length);
		myPhotonView = GetComponent<PhotonView>();

		if (!PhotonNetwork.connected)
		{
			Debug.Log("Photon Connection err ######### --2----:");
			return;
		}

		Debug.Log("Clone player ######### --Start ----:");
		GameObject localPlayer = null;
		// Every PlayerPivot object is removed, and each new runner gets that tag, so the next call
		// clears it too. Deactivating first hides the object at once, since Destroy only takes
		// effect at the end of the frame.
		GameObject[] photonPlayerPivot = GameObject.FindGameObjectsWithTag("PlayerPivot");

		for (int i = 0; i < photonPlayerPivot.Length; i++)
		{
			photonPlayerPivot[i].SetActive(false);
			Destroy(photonPlayerPivot[i]);
		}

		// When this view is owned locally, at most one runner is spawned per isMinePlayerCreated
		// cycle; the else branch spawns on every call.
		if (myPhotonView.isMine)
		{
			if (!isMinePlayerCreated)
			{
				// A rejoining client reappears where it was last saved instead of at its start
				// slot.
				if (SingletonManager.Instance.isRejoining)
				{
					Debug.Log("Clone player ######### **********************-3---Mine-rejoining-:");
					isMinePlayerCreated = true;
					GameObject playerIns = PhotonNetwork.Instantiate(playerPrefab.name, SingletonManager.Instance.playerLasPos,
						Quaternion.identity, 0);
					playerIns.name = ServerAPIManager.Instance.userName.ToString();
					GameUIController.Instance.playerAnim = playerIns.GetComponent<Animator>();
					playerIns.tag = "PlayerPivot";
					playerIns.SetActive(true);
					localPlayer = playerIns;
				}
				else if (photonPlayer == null)
				{
					Debug.Log("Clone player ######### *****************************---4-Mine-clone-:");
					isMinePlayerCreated = true;
					// Each Photon player ID gets its own x offset, 1.26 apart: ID 1 spawns at x
					// 5.04, ID 3 at 2 × 1.26 + 5.04 = 7.56.
					photonPlayer = PhotonNetwork.Instantiate(this.playerPrefab.name, new Vector3((PhotonNetwork.player.ID - 1) * 1.26f + 5.04f, -27.27f, 0), Quaternion.identity, 0);
					photonPlayer.name = ServerAPIManager.Instance.userName.ToString();
					Debug.Log(photonPlayer.GetComponent<Animator>().name);
					GameUIController.Instance.playerAnim = photonPlayer.GetComponent<Animator>();
					photonPlayer.tag = "PlayerPivot";
					photonPlayer.SetActive(true);
					localPlayer = photonPlayer;
				}
			}
		}
		else
		{
			// Uses the same slot formula and local user name as the owned branch.
			GameObject otherPlayerInOneGround = PhotonNetwork.Instantiate(this.playerPrefab.name, new Vector3((PhotonNetwork.player.ID - 1) * 1.26f + 5.04f, -27.27f, 0), Quaternion.identity, 0);
			otherPlayerInOneGround.name = ServerAPIManager.Instance.userName.ToString();

			Debug.Log("Clone other player name ######### *********************" + otherPlayerInOneGround.name);
			Debug.Log(otherPlayerInOneGround.GetComponent<Animator>().name);
			GameUIController.Instance.playerAnim = otherPlayerInOneGround.GetComponent<Animator>();
			otherPlayerInOneGround.tag = "PlayerPivot";
			otherPlayerInOneGround.SetActive(true);
			localPlayer = otherPlayerInOneGround;
		}
		// localPlayer stays null when nothing was spawned, so nothing is broadcast for a repeated
		// call.
		if (localPlayer != null)
		{
			SingletonManager.Instance.myPlayer = localPlayer.GetComponent<UpdatePlayerDetailsMultiplayer>();
			SingletonManager.Instance.BroadcastDataToEveryone();
		}
	}

	private void RemoveDestroyedPlayer(GameObject player)
	{
		DestroyedPlayers.GetInstance().RemoveDestroyedPlayer(player);
	}

	/// <summary>
	/// Linear search that returns the first destroyed player with that exact name, or null when the
	/// list is null or has no match.
	/// </summary>
	private GameObject GetDestroyedPlayerGameObject(string name)
	{
		List<GameObject> players = DestroyedPlayers.GetInstance().players;
		if (players == null)
		{
			return null;
		}

		for (int i = 0; i < players.Count; i++)
		{
			if (players[i].name == name)
			{
				return players[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Unlike Start, this keeps the existing table and adds every current room player. It therefore
	/// expects none of their nicknames to be present yet, or Add throws.
	/// </summary>
	public void UpdateCharacterCreation()
	{
		if (SingletonManager.Instance.playerUsrVSUsrReachedStatus != null)
		{
			print("User Vs User WorkerInGame Multiplayer Awake playerUsrVSUsrReachedStatus----nonemty--------------:");
		}
		else
		{
			SingletonManager.Instance.playerUsrVSUsrReachedStatus = new Dictionary<string, PlayerStatus>();
			print("User Vs User WorkerInGame Multiplayer Awake playerUsrVSUsrReachedStatus----Empty--------------:");
		}

		foreach (var player in PhotonNetwork.playerList)
		{
			Debug.LogError("Name ##############---:" + player.NickName + "<<---ID ###############-->>" +
						   player.ID);
			PlayerStatus status = new PlayerStatus(player.NickName, true, player.ID);
			SingletonManager.Instance.playerUsrVSUsrReachedStatus.Add(player.NickName, status);
		}
	}

	/// <summary>
	/// Only posts a chat line, and only when an InRoomChat sits on this same object; no race state
	/// changes.
	/// </summary>
	public void OnMasterClientSwitched(PhotonPlayer player)
	{
		print("OnMasterClientSwitched: " + player);

		string message;
		InRoomChat chatComponent = GetComponent<InRoomChat>();  // if we find a InRoomChat component, we print out a short message

		if (chatComponent != null)
		{
			if (player.IsLocal)
			{
				message = "You are Master Client now.";
			}
			else
			{
				message = player.NickName + " is Master Client now.";
			}


			chatComponent.AddLine(message); // the Chat method is a RPC. as we don't want to send an RPC and neither create a PhotonMessageInfo, lets call AddLine()
		}
	}

	#region Photon Messages

	public void OnLeftRoom()
	{
		Debug.Log("OnLeftRoom (local)");

	}

	public void OnDisconnectedFromPhoton()
	{
		print("OnDisconnectedFromPhoton------###############");
		isDisconnected = true;
		SingletonManager.Instance.isRejoining = true;
		// The own runner goes with the connection: on rejoining, GeneratePlayer makes it again (alone, the user is disqualified).
		isMinePlayerCreated = false;
	}

	public void OnPhotonInstantiate(PhotonMessageInfo info)
	{
		Debug.Log("OnPhotonInstantiate ############### " + info.sender);

	}

	/// <summary>
	/// OnPhotonPlayerConnected, marks the player as live again; a runner of this race who comes back is waited for again
	/// </summary>
	/// <param name="player"></param>
	public void OnPhotonPlayerConnected(PhotonPlayer player)
	{
		print("OnPhotonPlayer CCCCCCCConnected: ################------:" + player);
		// Passing false marks the player live again; if this client has already finished, it also
		// re-sends its finish so the returning player receives it.
		ChangePlayerLiveStatus(player.NickName, false);
		// Only players of this race re-enter photonPlayers, whose count is the finish threshold in
		// AddPlayerReachedStatus.
		if (SingletonManager.Instance.playerUsrVSUsrReachedStatus.ContainsKey(player.NickName))
			GameData.GetInstance().AddPhotonPlayer(player);
	}

	/// <summary>
	/// OnPhotonPlayerDisconnected
	/// </summary>
	/// <param name="player"></param>
	public void OnPhotonPlayerDisconnected(PhotonPlayer player)
	{
		print("OnPlayer DDDDDDDDisconneced:################-- " + player.NickName);
		// The indexer requires the nickname to be in the table. A finished player's participant
		// object is copied, and the copy loses its Photon sync components so it stays in the scene
		// as a local-only figure.
		if (SingletonManager.Instance.playerUsrVSUsrReachedStatus[player.NickName].isGameOver)
		{
			var followPerson = RaceParticipants.GetInstance().participants.Find(x => x.name == player.NickName);
			GameObject destroyedClone = Instantiate(followPerson);
			destroyedClone.GetComponent<GetUserFlag>().enabled = true;
			destroyedClone.GetComponent<PlayerController>().enabled = false;
			Destroy(destroyedClone.GetComponent<PhotonAnimatorView>());
			Destroy(destroyedClone.GetComponent<PhotonTransformView>());
			Destroy(destroyedClone.GetComponent<PhotonView>());
			destroyedClone.GetComponent<Animator>().enabled = true;
			destroyedClone.SetActive(true);
		}
		else
		{
			// An unfinished player leaves photonPlayers, lowering the number of finishers
			// AddPlayerReachedStatus waits for.
			GameData.GetInstance().photonPlayers.Remove(player);
		}

		// Counted for every disconnect, finished or not.
		SingletonManager.Instance.connectionFailedUsersCount++;
		foreach (var roomPlayer in PhotonNetwork.playerList)
			print("Player Name ---:" + roomPlayer.NickName + "Id =" + roomPlayer.ID + "Player IsMasterClient ---:" + roomPlayer.IsMasterClient +
				  "Player UserId ---:" + roomPlayer.UserId);
		if (!player.name.Equals(ServerAPIManager.Instance.userName))
		{
			ChangePlayerLiveStatus(player.NickName, true); // called before the player is actually removed from the playerlist.
		}
	}

	/// <summary>
	/// Visits each table entry whose key equals the name.
	/// </summary>
	public void ChangePlayerLiveStatus(string name, bool isConnectionfailed)
	{

		print("ChangePlayerLiveStatus --Player Connected name 111111-########################:" + name
			  + "isConnectionfailed---:" + isConnectionfailed + "SingletonManager.Instance.isGameOver--:" + SingletonManager.Instance.isGameOver);
		foreach (var item in SingletonManager.Instance.playerUsrVSUsrReachedStatus)
		{
			if (item.Key.Equals(name))
			{
				print("ChangePlayerLiveStatus --Player Connected name 222222-########################:" + name
				  + "isConnectionfailed---:" + isConnectionfailed);
				// A finished player's result stands and they count as live. An unfinished one is
				// flagged as failed, which holds back game over, and their reconnect timer starts.
				if (isConnectionfailed)
				{
					if (item.Value.isGameOver)
					{
						item.Value.isLive = true;
						item.Value.isConnectionfailed = false;
					}
					else
					{
						item.Value.isLive = false;
						item.Value.isConnectionfailed = true;

						PlayerConnectionFailed(item.Value.id);
					}

				}
				else
				{
					item.Value.isLive = true;
					item.Value.isConnectionfailed = false;
					if (SingletonManager.Instance.isGameOver)
						StartCoroutine("UpdateGameOver");
				}
			}
		}
	}

	/// <summary>
	/// The 10-second delay runs before the finish is announced. The payload is name, run time in ms
	/// and Photon ID, and the cast to object stops C# from spreading the string array over the
	/// RPC's params argument list.
	/// </summary>
	IEnumerator UpdateGameOver()
	{
		yield return new WaitForSeconds(10);
		String[] values = new String[3];
		values[0] = ServerAPIManager.Instance.userName;
		values[1] = Me.TotalRunMs.ToString();
		values[2] = PhotonNetwork.player.ID.ToString();

		Debug.LogError("Photon RPc Pass Game Over Details --------------:" + ServerAPIManager.Instance.userName + "Id---:" + PhotonNetwork.player.ID);
		myPhotonView.RPC("AddReachedUser", PhotonTargets.All, (object)values);
	}

	/// <summary>
	/// Runs on every client, the sender included. Payloads without three entries, a name, a numeric
	/// ID, or a known nickname are ignored.
	/// </summary>
	[PunRPC]
	public void AddReachedUser(string[] getdetails)
	{
		if (getdetails == null || getdetails.Length < 3 || getdetails[0] == null)
		{
			return;
		}

		int id;
		if (!int.TryParse(getdetails[2], out id))
		{
			return;
		}

		if (SingletonManager.Instance.playerUsrVSUsrReachedStatus == null
			|| !SingletonManager.Instance.playerUsrVSUsrReachedStatus.ContainsKey(getdetails[0]))
		{
			return;
		}

		Debug.LogError("Name---:" + getdetails[0] + "<<---Time-->>" + getdetails[1] + "Player Id ---:" + getdetails[2]);
		AddPlayerReachedStatus(getdetails[0], getdetails[1], id);
	}

	/// <summary>
	/// Repeated reports for a name keep its first rank and time. Rank is the order of arrival on
	/// this client, so the third distinct finisher reported gets rank 3.
	/// </summary>
	private void AddPlayerReachedStatus(string playerName, string time, int id)
	{
		if (!SingletonManager.Instance.playerUsrVSUsrReachedStatus[playerName].isGameOver)
		{
			SingletonManager.Instance.playerReached++;
			SingletonManager.Instance.playerUsrVSUsrReachedStatus[playerName].rank = SingletonManager.Instance.playerReached;
			SingletonManager.Instance.playerUsrVSUsrReachedStatus[playerName].time = time;
			SingletonManager.Instance.playerUsrVSUsrReachedStatus[playerName].isGameOver = true;
			print("AddPlayerReachedStatus 11111-playerName->>" + playerName + "Rank ---:"
				  + SingletonManager.Instance.playerUsrVSUsrReachedStatus[playerName].rank + "Time ---:" + time);
		}

		int comletedCount = 0;
		foreach (var item in SingletonManager.Instance.playerUsrVSUsrReachedStatus)
		{
			if (item.Value.isGameOver)
				comletedCount++;
		}
		print("Reached ##################################   :" + comletedCount);
		// Example: of four runners, one drops before finishing and photonPlayers shrinks to 3.
		// Game over still waits until that player's timer clears their failed flag and at least
		// three have finished, and the local runner must have finished too.
		if (GameStateManager.gameState == GameStateManager.GameState.Running && SingletonManager.Instance.IsStartGameOver && comletedCount >= GameData.GetInstance().photonPlayers.Count
			&& !SingletonManager.Instance.playerUsrVSUsrReachedStatus.Values.Any(p => p.isConnectionfailed))
			GameUIController.Instance.OnGameOver();
	}

	/// <summary>
	/// ChangePlayerDisQualifiedStatus
	/// </summary>
	/// <param name="name"></param>
	public void ChangePlayerDisQualifiedStatus(string name)
	{
		print("Use ----------------###########-------------------------name----- " + name
			  + "SingletonManager.Instance.playerUsrVSUsrReachedStatus [name].isConnectionfailed----:" +
			  SingletonManager.Instance.playerUsrVSUsrReachedStatus[name].isConnectionfailed);
		if (SingletonManager.Instance.playerUsrVSUsrReachedStatus[name].isConnectionfailed)
		{
			SingletonManager.Instance.playerUsrVSUsrReachedStatus[name].isConnectionfailed = false;
			SingletonManager.Instance.playerUsrVSUsrReachedStatus[name].isDisQualified = true;
			// Once the local runner has finished, game over is shown only when playerReached has
			// reached the photonPlayers count and no other player is still flagged as failed.
			if(SingletonManager.Instance.IsStartGameOver)
			{
				SingletonManager.Instance.IsStartGameOver = false;
				if (SingletonManager.Instance.playerReached >= GameData.GetInstance().photonPlayers.Count)
				{
					SingletonManager.Instance.IsStartGameOver = true;
                    foreach (var item in SingletonManager.Instance.playerUsrVSUsrReachedStatus)
                    {
                        if (item.Value.isConnectionfailed)
                        {
                            print ("00000 GameOver-  Not Success-isConnectionfailed----true---------------->>");
                            return;
                        }
                    }
                    SingletonManager.Instance.isRejoining = false;
                    print ("00000 GameOver-   Success-isConnectionfailed-----false-------------------------------->>");
					GameUIController.Instance.OnGameOver();
				}
			}
		}
	}

	/// <summary>
	/// Photon IDs 1 to 8 map to their own named coroutine; any other ID starts no timer. Stopping
	/// first means a repeated drop restarts the full wait instead of running two timers.
	/// </summary>
	void PlayerConnectionFailed(int id)
	{
		print("Palyer Connection Falied ##################################### id --->" + id);
		switch (id)
		{

			case 1:
				StopCoroutine("UserOne");
				StartCoroutine("UserOne", SingletonManager.Instance.connectionWaitTimeDuration);
				break;

			case 2:
				StopCoroutine("UserTwo");

				StartCoroutine("UserTwo", SingletonManager.Instance.connectionWaitTimeDuration);
				break;

			case 3:
				StopCoroutine("UserThree");

				StartCoroutine("UserThree", SingletonManager.Instance.connectionWaitTimeDuration);
				break;

			case 4:
				StopCoroutine("UserFour");

				StartCoroutine("UserFour", SingletonManager.Instance.connectionWaitTimeDuration);
				break;

			case 5:
				StopCoroutine("UserFive");

				StartCoroutine("UserFive", SingletonManager.Instance.connectionWaitTimeDuration);
				break;

			case 6:
				StopCoroutine("UserSix");
				StartCoroutine("UserSix", SingletonManager.Instance.connectionWaitTimeDuration);
				break;


			case 7:
				StopCoroutine("UserSeven");
				StartCoroutine("UserSeven", SingletonManager.Instance.connectionWaitTimeDuration);
				break;

			case 8:

				StopCoroutine("UserEight");

				StartCoroutine("UserEight", SingletonManager.Instance.connectionWaitTimeDuration);
				break;
		}


	}

	/// <summary>
	/// Waits connectionWaitTimeDuration seconds, then disqualifies whoever holds ID 1 if they are
	/// still flagged; the seven below differ only in the ID.
	/// </summary>
	IEnumerator UserOne(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		getPlayerName(1);
	}

	IEnumerator UserTwo(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		getPlayerName(2);
	}

	IEnumerator UserThree(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		getPlayerName(3);
	}
	IEnumerator UserFour(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		getPlayerName(4);
	}
	IEnumerator UserFive(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		getPlayerName(5);
	}
	IEnumerator UserSix(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		getPlayerName(6);
	}
	IEnumerator UserSeven(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		getPlayerName(7);
	}
	IEnumerator UserEight(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		getPlayerName(8);
	}


	/// <summary>
	/// Every entry with a matching ID is passed on, not just the first.
	/// </summary>
	private void getPlayerName(int id)
	{
		foreach (var item in SingletonManager.Instance.playerUsrVSUsrReachedStatus)
		{
			if (item.Value.id == id)
			{
				print("Use ----------------###########------------------------------ " + id + "---Name --" + item.Value.name);
				ChangePlayerDisQualifiedStatus(item.Value.name);
			}
		}
	}

	/// <summary>
	/// OnFailedToConnectToPhoton.
	/// </summary>
	public void OnFailedToConnectToPhoton()
	{
		Debug.Log("OnFailedToConnectToPhoton");

	}
	 
	/// <summary>
	/// Returns to the main menu only in the three versus modes.
	/// </summary>
	private void CheckForMode()
	{
		if (SingletonManager.Instance.gameModeSelected != Assets.Scripts.Entities.GameMode.SingleRunVsUsers 
			&& SingletonManager.Instance.gameModeSelected != Assets.Scripts.Entities.GameMode.TournamentVsUsers
			&& SingletonManager.Instance.gameModeSelected != Assets.Scripts.Entities.GameMode.SingleRunVsFriends)
		{
			return;
		}
		SceneManager.LoadScene("MainMenu");
	}
	#endregion
	public void OnConnectedToMaster()
	{
		print("Region:" + PhotonNetwork.networkingPeer.CloudRegion);

	}

	public void OnPhotonCreateRoomFailed(object[] codeAndMsg)
	{
		LogFeedback("Room creation failed");
	}

	/// <summary>
	/// Raising both flags makes Update retry the join, and the eventual spawn uses the saved
	/// position.
	/// </summary>
	public void OnPhotonJoinRoomFailed(object[] codeAndMsg)
	{
		LogFeedback("<Color=Red>OnPhotonRoomJoinFailed</Color>");
		SingletonManager.Instance.isRejoining = true;
		isDisconnected = true;
	}

	/// <summary>
	/// Joining, including after a reconnect, spawns the local runner again through GeneratePlayer.
	/// </summary>
	public void OnJoinedRoom()
	{
		LogFeedback("<Color=Green>OnJoinedRoom</Color> with " + PhotonNetwork.room.PlayerCount + " Player(s)");
		Debug.Log("DemoAnimator/Launcher: OnJoinedRoom() called by PUN. Now this client is in a room.\nFrom here on, your game would be running. For reference, all callbacks are listed in enum: PhotonNetworkingMessage");
		GeneratePlayer();
	}

	public void OnCreatedRoom()
	{
		LogFeedback("Room Creation Successful");
	}

	#region Private Methods
	private void LogFeedback(string message)
	{
		Debug.Log("feedback -->>" + message);
	}
	#endregion

	public enum customPhotonConnectionState
	{
		conection = 0,
		disconnection = 1,
		JoinRoom = 2,
		leaveRoom = 3,
	}
}

/// <summary>
/// Serializable pair of a user name and a user ID.
/// </summary>
[Serializable]
public class PhotonNameAndUserID
{
	public string userName;

	public string userID;

}

/// <summary>
/// On every frame Fire1 is held, and only for the player whose ID equals GameLogic.playerWhoIsIt, a
/// hit on an object named monsterprefab(Clone), in any letter case, tags the owner of its root
/// PhotonView. Hits on this object itself are ignored.
/// </summary>
public class ClickDetector : MonoBehaviour
{
	// only allow to click if it's your turn
	public void Update()
	{
		if (PhotonNetwork.player.ID != GameLogic.playerWhoIsIt)
		{
			return;
		}

		if (Input.GetButton("Fire1"))
		{
			GameObject objectHit = RaycastObject(Input.mousePosition);
			if (objectHit != null && objectHit != gameObject)
			{
				if (objectHit.name.Equals("monsterprefab(Clone)", StringComparison.OrdinalIgnoreCase))
				{
					PhotonView photonView = objectHit.transform.root.GetComponent<PhotonView>();
					GameLogic.TagPlayer(photonView.owner.ID);
                }
			}
		}
	}

	/// <summary>
	/// Casts from the main camera through the screen point for up to 200 units and returns the
	/// first collider's object, or null when nothing is hit.
	/// </summary>
	GameObject RaycastObject(Vector2 screenPos)
	{

		RaycastHit hit;
		Camera cam = Camera.main;
		if (Physics.Raycast(cam.ScreenPointToRay(screenPos), out hit, 200))
		{
			return hit.collider.gameObject;
		}
		return null;
	}
}
