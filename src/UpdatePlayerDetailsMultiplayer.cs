using Newtonsoft.Json;

/// <summary>
/// On the local player's networked runner: sends its look to the others in the room.
/// </summary>
public class UpdatePlayerDetailsMultiplayer : Photon.MonoBehaviour
{
    /// <summary>
    /// The look this runner received from its owner.
    /// </summary>
    public SeralizedClassServer.GenderCharacterCustomList characterInfo;

    public void SendCharacterInfo(string json, int viewId)
    {
        photonView.RPC("ReceiveCharacterInfo", PhotonTargets.All, json, viewId);
    }

    /// <summary>
    /// Runs on every copy of the sender's runner. json is the serialized character_customization,
    /// which is either the look object or the look as JSON text (as user.getDetail gives it).
    /// </summary>
    [PunRPC]
    void ReceiveCharacterInfo(string json, int viewId)
    {
        if (photonView.viewID == viewId)
        {
            characterInfo = JsonConvert.DeserializeObject<SeralizedClassServer.GenderCharacterCustomList>(JsonConvert.DeserializeObject<object>(json).ToString());
        }
    }
}
