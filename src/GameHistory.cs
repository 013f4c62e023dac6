using UnityEngine;

/// <summary>
/// Main menu result screen of the last race (SingletonManager.gameResult).
/// </summary>
public class GameHistory : MonoBehaviour
{
    public void DisplayResult()
    {
        throw new System.NotImplementedException("issue 3");
    }
}
