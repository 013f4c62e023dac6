/*
 * Starts creating a game, either normally or for friends mode, through a new handler on each call.
 * Only the friends-mode reply calls back here. It does so through FriendInviteCallBack, which asks
 * the sibling FrientInviteManager to send invites.
 */
using UnityEngine;

public class GameCreateController : MonoBehaviour {
    GameCreateHanduller mGameCreateHanduller;

    public void GameCreate(int type, int distance, int difficultylevel )
    {
        mGameCreateHanduller = new GameCreateHanduller();
        mGameCreateHanduller.GameCreate(this, type, distance, difficultylevel);
    }

    public void GameCreateForFriendsMode(int type, int distance, int difficultylevel)
    {
        mGameCreateHanduller = new GameCreateHanduller();
        mGameCreateHanduller.GameCreateForFriendsMode(this, type, distance, difficultylevel);
    }

    public void FriendInviteCallBack()
    {
        GetComponent<FrientInviteManager>().InviteFirends();
    }
}
