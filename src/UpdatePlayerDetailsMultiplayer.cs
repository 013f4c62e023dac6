/// <summary>
/// On the local player's networked runner: sends its look to the others in the room.
/// </summary>
public class UpdatePlayerDetailsMultiplayer : Photon.MonoBehaviour
{
    public void SendCharacterInfo(string json, int viewId)
    {
        throw new System.NotImplementedException("issue 3");
    }
}
