using UnityEngine;

/// <summary>
/// Shares an uploaded picture to Facebook.
/// </summary>
public class InteractionScreen : MonoBehaviour
{
    /// <summary>
    /// Opens Facebook's share page for the image's address in the browser.
    /// </summary>
    public void FeedShare(string imageUrl)
    {
        Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=" + System.Uri.EscapeDataString(imageUrl));
    }
}
