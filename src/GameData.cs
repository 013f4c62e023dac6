using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Data of the race being run: its time, the Photon players in it and the scene's GameSaveController.
/// </summary>
public class GameData
{
    private static GameData instance;
    public string raceTime;
    public List<PhotonPlayer> photonPlayers = new List<PhotonPlayer>();
    private GameSaveController mGameSaveController;

    public static GameData GetInstance()
    {
        return instance ?? (instance = new GameData());
    }

    /// <summary>
    /// The GameSaveController of the loaded scene.
    /// </summary>
    public GameSaveController gameSaveController
    {
        get
        {
            if (mGameSaveController == null)
            {
                mGameSaveController = Object.FindObjectOfType<GameSaveController>();
            }
            return mGameSaveController;
        }
    }

    /// <summary>
    /// Players of an earlier race, no longer in the room, are dropped first.
    /// </summary>
    public void AddPhotonPlayer(PhotonPlayer player)
    {
        photonPlayers.RemoveAll(p => System.Array.IndexOf(PhotonNetwork.playerList, p) < 0);
        if (!photonPlayers.Contains(player))
        {
            photonPlayers.Add(player);
        }
    }
}
