using System.Collections.Generic;
using FitnessRun;
using FitnessRun.UI;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Facebook friend picker: invites the chosen friends to the created game. The Facebook SDK gives
/// no friend list here, so the player enters the friends' Facebook ids, separated by commas.
/// </summary>
public class FrientInviteManager : MonoBehaviour
{
    public InputField friendIdsInput;
    public FriendInviteAPIController friendInviteAPIController;

    /// <summary>
    /// The picker's invite button: creates the friends game (type 3, a run against other users);
    /// its reply calls InviteFirends through GameCreateController.FriendInviteCallBack.
    /// </summary>
    public void OnClickInvite()
    {
        UIManager.Instance.mainMenuController.mGameCreateController.GameCreateForFriendsMode(3, (int)SingletonManager.Instance.trackSelected, (int)SingletonManager.Instance.gameDifficultySelected);
    }

    /// <summary>
    /// Sends one push per entered id with the challenge data that NotificationController reads
    /// (name, distance, difficulty, gameid), then closes the picker and opens the lobby of the game.
    /// </summary>
    public void InviteFirends()
    {
        string distance = ((int)SingletonManager.Instance.trackSelected).ToString();
        string data = JsonConvert.SerializeObject(new Dictionary<string, string>
        {
            { "name", ServerAPIManager.Instance.userName },
            { "distance", distance },
            { "difficulty", ((int)SingletonManager.Instance.gameDifficultySelected).ToString() },
            { "gameid", SingletonManager.Instance.gameID.ToString() }
        });
        string message = ServerAPIManager.Instance.userName + " has invited you for a challenge in " + distance + " m race!";
        foreach (string id in friendIdsInput.text.Split(','))
        {
            if (id.Trim() != string.Empty)
            {
                friendInviteAPIController.FrienInviteCall(id.Trim(), message, data);
            }
        }
        Back();
        UIManager.Instance.mainMenuController.UserVsFriendsRoomCreation();
    }

    public void Back()
    {
        GameObject picker = UIManager.Instance.mainMenuController.friendInviteSelectionPanel;
        BackBtnController.Instance.screenHolder.Remove(picker);
        picker.SetActive(false);
    }
}
