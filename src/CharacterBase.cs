using Assets.Scripts;
using Assets.Scripts.Entities;
using FitnessRun;
using FitnessRun.GamePlay;
using UnityEngine;

/// <summary>
/// Base of the runner: moves it along the track at the set speed and drives its animator.
/// </summary>
public class CharacterBase : MonoBehaviour
{
    /// <summary>
    /// Pace in km/h at which the run animation plays at normal speed (the finish run-out pace).
    /// </summary>
    const float AnimationPaceKph = 18f;
    /// <summary>
    /// Meters run on past the finish line before the runner stops.
    /// </summary>
    const float RunOutMeters = 20f;

    public bool isReached;
    public bool canStop;
    public PhotonView characterPhotonView;
    public Animator characterAnim;
    public float animSpeedMultiplier = 1f;

    float speedKph;

    /// <summary>
    /// True once the start sequence has set the race running, and after the game is over.
    /// </summary>
    public bool isRunStart
    {
        get { return GameStateManager.gameState == GameStateManager.GameState.Running || GameStateManager.gameState == GameStateManager.GameState.GameOver; }
    }

    void Awake()
    {
        if (characterAnim == null)
        {
            characterAnim = GetComponent<Animator>();
        }
    }

    public bool isModeUserVsUser()
    {
        GameMode mode = SingletonManager.Instance.gameModeSelected;
        return mode == GameMode.SingleRunVsUsers || mode == GameMode.SingleRunVsFriends || mode == GameMode.TournamentVsUsers;
    }

    /// <summary>
    /// Moves along move (a direction, +z is the track) at the set speed for this frame. The
    /// runner reaches the finish at the selected track distance and stops after the run-out.
    /// </summary>
    public void Move(Vector3 move, bool crouch, bool jump, Vector3 lookPos)
    {
        transform.position += move * (speedKph * (float)(Global.MetersInKm / Global.SecondsInHour) * Time.deltaTime);
        animSpeedMultiplier = move.magnitude * speedKph / AnimationPaceKph;
        if (transform.position.z >= Global.SelectedTrackDistance)
        {
            isReached = true;
            canStop = transform.position.z >= Global.SelectedTrackDistance + RunOutMeters;
        }
        if (canStop)
        {
            animSpeedMultiplier = 0;
        }
        if (characterAnim != null)
        {
            characterAnim.speed = animSpeedMultiplier;
        }
    }

    public void SetSpeed(float speed)
    {
        speedKph = speed;
    }
}
