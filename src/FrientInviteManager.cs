using UnityEngine;

/// <summary>
/// Facebook friend picker: invites the chosen friends to the created game.
/// </summary>
public class FrientInviteManager : MonoBehaviour
{
    public void InviteFirends()
    {
        throw new System.NotImplementedException("issue 3");
    }

    public void Back()
    {
        throw new System.NotImplementedException("issue 3");
    }
}
