using System;
using System.Collections.Generic;

/// <summary>
/// The CPU pace tables, read from the three text assets at start, and the current tournament.
/// </summary>
public class PlayerData
{
    private static PlayerData instance;
    public static AISpeedDataList amateurSpeedData;
    public static AISpeedDataList semiProSpeedData;
    public static AISpeedDataList proSpeedData;
    public int tournamentID;

    public static PlayerData GetInstance()
    {
        return instance ?? (instance = new PlayerData());
    }
}

/// <summary>
/// A pace table: the CPU speed range, in km/h, per track length and gender.
/// </summary>
[Serializable]
public class AISpeedDataList
{
    public List<AISpeedData> speedData;
}

[Serializable]
public class AISpeedData
{
    public float track;
    public string gender;
    public float minSpeed;
    public float maxSpeed;
}
