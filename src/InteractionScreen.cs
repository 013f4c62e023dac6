using UnityEngine;

/// <summary>
/// Shares an uploaded picture to Facebook.
/// </summary>
public class InteractionScreen : MonoBehaviour
{
    public void FeedShare(string imageUrl)
    {
        throw new System.NotImplementedException("issue 3");
    }
}
