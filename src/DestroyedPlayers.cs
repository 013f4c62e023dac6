/*
 * Keeps a list of player GameObjects on one scene component that GetInstance() finds on first use;
 * callers add and remove entries, and removing an unlisted player, or removing before any add,
 * does nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class DestroyedPlayers : MonoBehaviour
{
    static DestroyedPlayers instance;
    public List<GameObject> players;

    public static DestroyedPlayers GetInstance()
    {
        if (instance == null)
        {
            instance = GameObject.FindObjectOfType<DestroyedPlayers>();
        }

        return instance;
    }

    /// <summary>
    /// There is no duplicate check, so a player added twice needs two removals.
    /// </summary>
    public void AddDestroyedPlayer(GameObject player)
    {
        if (players == null)
        {
            players = new List<GameObject>();
        }

        players.Add(player);
    }

    public void RemoveDestroyedPlayer(GameObject player)
    {
        if (players == null)
        {
            return;
        }

        if (!players.Contains(player))
        {
            return;
        }

        players.Remove(player);
    }
}
