using UnityEngine;
public class GameGetDetailController : MonoBehaviour {

    GameGetDetailHanduler obj;
    public void GameValidConformation(GameNotification info)
    {
        obj = new GameGetDetailHanduler();
        // The confirm and reject paths both pass 2, so the handler gets the same value either way.
        obj.GameGetDetailApiCall(this,info,2);
    }
    public void GameValidRejectConformation(GameNotification info)
    {
        obj = new GameGetDetailHanduler();
        obj.GameGetDetailApiCall(this, info, 2);
    }
    
    public void GameConformationFromApi(GameNotification info)
    {
        obj = new GameGetDetailHanduler();
        // The confirmation from the API passes 1, where the other two methods pass 2.
        obj.GameConformApiCall(this, info, 1);
    }

}
