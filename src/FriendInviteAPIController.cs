/*
 * Sends a game invite to one Facebook friend. Each call creates a new handler, links it back here
 * and forwards the id, the message and the data payload.
 */
using UnityEngine;

using static SeralizedClassServer;
using FitnessRun;

public class FriendInviteAPIController :  MonoBehaviour
{
    [HideInInspector]
    public FriendInviteAPIHanduler handler;

    public void FrienInviteCall(string facebook_id, string message, string data)
    {
        handler = new FriendInviteAPIHanduler();
        handler.controller = this;
        handler.FriendInviteApiCall(this, facebook_id, message, data);
        
    }

   

}
