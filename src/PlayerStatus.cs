/*
 * Holds one player's race state. One constructor fills result fields (name, time, rank), the other
 * live-tracking fields (name, isLive, id); the fields not set stay at their defaults.
 */
using UnityEngine;

public class PlayerStatus
{
    public string name;
    public string time;
    public int rank;
    public bool isLive;
    public bool isConnectionfailed;
    public bool isDisQualified;
    public bool isGameOver;
    public int id;

    public PlayerStatus(string name, string time, int rank)
    {
        this.name = name;
        this.time = time;
        this.rank = rank;
    }
    public PlayerStatus(string name, bool isLive, int id)
    {
        this.name = name;
        this.isLive = isLive;
        this.id = id;
    }
}
