using UnityEngine;

/// <summary>
/// On a player avatar: applies the saved look and holds the flag meshes.
/// </summary>
public class UpdatePlayerCustomDetails : MonoBehaviour
{
    public GameObject femaleFlagMat;
    public GameObject maleFlagMat;

    public void check(int value)
    {
        throw new System.NotImplementedException("issue 3");
    }
}
