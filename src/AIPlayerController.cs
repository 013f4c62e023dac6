using Assets.Scripts;
using FitnessRun.GamePlay;
using UnityEngine;

/// <summary>
/// On a CPU runner: moves it along the track at speed while the race runs.
/// </summary>
public class AIPlayerController : MonoBehaviour
{
    /// <summary>
    /// Pace in km/h given by the runner's Player. The runner takes it and, after holding it for
    /// a while, sets it to 0 to ask for the next one; it keeps its pace until that one comes.
    /// </summary>
    public float speed { get; set; }
    public bool IsActive;
    public int PlayerIndex;

    float pace;
    float paceHeld;

    void Start()
    {
        RaceParticipants.GetInstance().AddParticipants(gameObject);
    }

    void Update()
    {
        if (speed > 0 && speed != pace)
        {
            pace = speed;
            paceHeld = 0;
        }
        if (!IsActive || GameStateManager.gameState != GameStateManager.GameState.Running)
        {
            // Outside the race, speed reads the pace run (the results screen times the runner by it).
            speed = pace;
            return;
        }
        float meters = pace * (float)(Global.MetersInKm / Global.SecondsInHour) * Time.deltaTime;
        transform.position += Vector3.forward * meters;
        Global.Players[PlayerIndex].DistanceInGameWorld += meters;
        Global.Players[PlayerIndex].SpeedInGameWorld = meters / Time.deltaTime;
        paceHeld += Time.deltaTime;
        if (paceHeld >= Global.MinCpuSpeedUpdateTime)
        {
            speed = 0;
        }
    }
}
