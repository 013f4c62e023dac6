using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The runner objects of the current race; playerObject is the local runner.
/// </summary>
public class RaceParticipants
{
    private static RaceParticipants instance;
    public List<GameObject> participants = new List<GameObject>();
    public GameObject playerObject;

    public static RaceParticipants GetInstance()
    {
        return instance ?? (instance = new RaceParticipants());
    }

    public void AddParticipants(GameObject participant)
    {
        participants.RemoveAll(p => p == null);
        if (!participants.Contains(participant))
        {
            participants.Add(participant);
        }
    }
}
