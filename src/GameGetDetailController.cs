/*
 * Forwards game notification decisions to a new handler on each call. GameValidConformation and
 * GameValidRejectConformation both pass the value 2 to the detail call, while
 * GameConformationFromApi uses the separate confirm call with 1.
 */
using UnityEngine;
public class GameGetDetailController : MonoBehaviour {

    GameGetDetailHanduler mGameGetDetailHanduler;
    public void GameValidConformation(GameNotification info)
    {
        mGameGetDetailHanduler = new GameGetDetailHanduler();
        mGameGetDetailHanduler.GameGetDetailApiCall(this,info,2);
    }
    public void GameValidRejectConformation(GameNotification info)
    {
        mGameGetDetailHanduler = new GameGetDetailHanduler();
        mGameGetDetailHanduler.GameGetDetailApiCall(this, info, 2);
    }
    
    public void GameConformationFromApi(GameNotification info)
    {
        mGameGetDetailHanduler = new GameGetDetailHanduler();
        mGameGetDetailHanduler.GameConformApiCall(this, info, 1);
    }

}
