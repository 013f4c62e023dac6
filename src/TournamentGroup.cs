using System;
using System.Collections.Generic;
using FitnessRun;

/// <summary>
/// One group of the CPU tournament draw. Public fields, so JsonUtility keeps it in the saved
/// bracket.
/// </summary>
[Serializable]
public class TournamentGroup
{
    public string groupName;
    public List<string> membersName;
    public SingletonManager.Groups group;
    public bool isMeGroup;
    public SingletonManager.Round round;

    public TournamentGroup()
    {
    }

    public TournamentGroup(string groupName, List<string> membersName, SingletonManager.Groups group, bool isMeGroup, SingletonManager.Round round)
    {
        this.groupName = groupName;
        this.membersName = membersName;
        this.group = group;
        this.isMeGroup = isMeGroup;
        this.round = round;
    }
}
