using UnityEngine;

/// <summary>
/// On a CPU runner: moves it along the track at speed while the race runs.
/// </summary>
public class AIPlayerController : MonoBehaviour
{
    public float speed { get; set; }
    public bool IsActive;
    public int PlayerIndex;
}
