using System.IO;
using UnityEngine;

/// <summary>
/// Appends GPS log text to a file under persistentDataPath while logGpsText is on.
/// </summary>
public class GameLogManager
{
    private static GameLogManager instance;
    public bool logGpsText;

    public static GameLogManager GetInstance()
    {
        return instance ?? (instance = new GameLogManager());
    }

    public void WriteGPSLogFile(string text)
    {
        if (logGpsText)
        {
            File.AppendAllText(Path.Combine(Application.persistentDataPath, "GpsLog.txt"), text);
        }
    }
}
