using UnityEngine;

/// <summary>
/// Results screen of the single runs against CPU, users or friends.
/// </summary>
public class GameOverController : MonoBehaviour
{
    public void CallGameOverAPI()
    {
        throw new System.NotImplementedException("issue 3");
    }

    public void DisplayResult()
    {
        throw new System.NotImplementedException("issue 3");
    }
}
