/*
 * Plays race sound effects and announcer clips, held as AudioSource fields, from one persistent
 * instance kept by Awake and reached through Instance(). Several play methods only sound when the
 * sfxSound or crowdSound setting on Singleton<SingletonManager> equals 1. GameStartAudioClip runs
 * the start countdown as a coroutine, timing announcer clips against animator parameters for the
 * player and AI runners, then switches the game to Running and starts UI coroutines. The chase
 * methods only set a start volume, target and start time, and Update then fades the stadium volume
 * toward the target.
 */
using UnityEngine;
using System.Collections;
using static Assets.Scripts.Global;
using FitnessRun;
using FitnessRun.GamePlay;

public class GenericAudioManager : MonoBehaviour
{
    public AudioSource congratulations;
    public AudioSource eight;
    public bool playFinalAudio = true;
    public AudioSource fifth_lose;
    public AudioSource fifth_win;
    public AudioSource final_100_metres;
    public AudioSource finish;
    public AudioSource first;
    public AudioSource fourth_lose;
    public AudioSource fourth_win;
    public AudioSource ready;
    public AudioSource runners_on_the_marks;
    public AudioSource second_lose;
    public AudioSource second_win;
    public AudioSource setAudio;
    public AudioSource seventh_lose;
    public AudioSource seventh_win;
    public AudioSource shot;
    public AudioSource sixth_lose;
    public AudioSource sixth_win;
    public AudioSource stadium;
    public AudioSource third_lose;
    public AudioSource third_win;
    public AudioSource winAudio;

    public AudioSource buttonTap;
    public AudioSource approachingSteps;
    public AudioSource disqualified;

    float timeTakenDuringLerp = 5f;
    bool increaseStadiumVolume;

    float _stadiumStartVolume;
    float _stadiumEndVolume;

    /// <summary>
    /// Set by the chase methods and cleared by Update once the fade completes; while it is set,
    /// Update rewrites stadium.volume every frame.
    /// </summary>
    bool _LerpStadiumVolume = false;
    float _percentageComplete;

    float _timeStartedLerping;

    private static GenericAudioManager mInstance = null;

    public static GenericAudioManager Instance()
    {
        if (mInstance == null)
        {
            mInstance = FindObjectOfType(typeof(GenericAudioManager)) as GenericAudioManager;
        }
        return mInstance;
    }

    void Awake()
    {
        if (mInstance == null)
        {
            // this is the director instance
            mInstance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (mInstance != this)
        {
            // this is not the director and its not equal to our director instnace, so destory it
            Destroy(gameObject);
            return;
        }
    }

    /// <summary>
    /// isAlwaysOn bypasses the sfxSound setting; otherwise the clip plays only when sfxSound is 1.
    /// </summary>
    public void PlayAudioClip(AudioSource selectedClip, bool isAlwaysOn = false)
    {
        if (isAlwaysOn)
        {
            selectedClip.Play();
        }
        else
        {
            if (Singleton<SingletonManager>.Instance.sfxSound == 1)
            {
                selectedClip.Play();
            }
        }
    }

    public void StopAudioClip(AudioSource selectedClip)
    {
        selectedClip.Stop();
    }

    /// <summary>
    /// Starts the looping crowd at 0.3, the same resting volume StopChasingAudio fades back to;
    /// nothing plays unless crowdSound is 1.
    /// </summary>
    public void PlayStadiumClip(AudioSource stadiumClip)
    {
        if (Singleton<SingletonManager>.Instance.crowdSound == 1)
        {
            stadiumClip.volume = 0.3f;
            stadiumClip.loop = true;
            stadiumClip.Play();
        }
    }

    /// <summary>
    /// The game stays paused through the countdown. After 1 s the anim parameter is set to 1, 3.5 s
    /// later ready plays, 3 s later setAudio plays, 0.5 s later animset is set, and 3.5 s later
    /// animgo is set with the shot, 11.5 s after the call. None of these clips check sfxSound.
    /// </summary>
    public IEnumerator GameStartAudioClip(AudioSource selectedClip)
    {
        GameStateManager.gameState = GameStateManager.GameState.Pause;

        GameUIController.Instance.StartBlinkText();
        selectedClip.Play();

        yield return new WaitForSeconds(1f);
        GameUIController.Instance.playerAnim.SetInteger("anim", 1);
        foreach (var item in GameUIController.Instance.aiAnim)
        {
            item.SetInteger("anim", 1);
        }

        yield return new WaitForSeconds(3.5f);

        selectedClip = ready;
        selectedClip.Play();

        yield return new WaitForSeconds(3f);

        selectedClip = setAudio;
        selectedClip.Play();

        yield return new WaitForSeconds(0.5f);

        GameUIController.Instance.playerAnim.SetInteger("animset", 1);
        foreach (var item in GameUIController.Instance.aiAnim)
        {
            item.SetInteger("animset", 1);
        }

        yield return new WaitForSeconds(3.5f);

        GameUIController.Instance.playerAnim.SetInteger("animgo", 1);
        foreach (var item in GameUIController.Instance.aiAnim)
        {
            item.SetInteger("animgo", 1);
        }

        selectedClip = shot;
        selectedClip.Play();

        StartTime.Reset(0);

        // Set the Score and other variable to be collected in UserGameStatus object
        Singleton<SingletonManager>.Instance.userGameStatus = new SeralizedClassServer.UserGameStatus();

        // The fresh status object is assigned before CheckUserGameStatus starts, so the checker
        // begins on this race's object.
        StartCoroutine(GameUIController.Instance.CheckUserGameStatus());

        // Make the state to Running.
        FitnessRun.GamePlay.GameStateManager.gameState = FitnessRun.GamePlay.GameStateManager.GameState.Running;
        StartCoroutine(GameUIController.Instance.SetPlayerFlags());

        // Clearing aiAnim after the shot means a later countdown reaches only the AI animators
        // that are added to the list again.
        GameUIController.Instance.aiAnim.Clear();
    }

    public void GameStopAudioClip()
    {
        StopCoroutine("GameStartAudioClip");
    }

    public IEnumerator StartAudioClip(AudioSource selectedClip)
    {
        yield return new WaitForSeconds(1f);

        selectedClip.Play();
    }

    /// <summary>
    /// The 5 s wait happens only when effects are on; with sfxSound off the coroutine ends at once
    /// without playing.
    /// </summary>
    public IEnumerator StartWinAudioClip(AudioSource selectedClip)
    {
        if (Singleton<SingletonManager>.Instance.sfxSound == 1)
        {
            selectedClip.Play();
            yield return new WaitForSeconds(5f);
        }
    }

    public void PlayChasingAudio()
    {
        increaseStadiumVolume = true;

        _stadiumStartVolume = stadium.volume;
        _stadiumEndVolume = 1f;

        _timeStartedLerping = Time.time;
        _percentageComplete = 0;
        _LerpStadiumVolume = true;
    }

    /// <summary>
    /// Same fade up to full volume as PlayChasingAudio, plus looping approaching footsteps that
    /// start only when sfxSound is 1.
    /// </summary>
    public void PlayBeingChasedAudio()
    {
        increaseStadiumVolume = true;

        _stadiumStartVolume = stadium.volume;
        _stadiumEndVolume = 1f;

        _timeStartedLerping = Time.time;
        _percentageComplete = 0;
        _LerpStadiumVolume = true;

        approachingSteps.loop = true;

        if (Singleton<SingletonManager>.Instance.sfxSound == 1)
        {
            approachingSteps.Play();
        }
    }

    /// <summary>
    /// Fades the crowd from its current volume back to 0.3 and stops the footsteps whether or not
    /// they were playing.
    /// </summary>
    public void StopChasingAudio()
    {
        increaseStadiumVolume = false;

        _stadiumStartVolume = stadium.volume;
        _stadiumEndVolume = 0.3f;

        _timeStartedLerping = Time.time;
        _percentageComplete = 0;
        _LerpStadiumVolume = true;

        approachingSteps.Stop();
    }

    /// <summary>
    /// Mathf.Lerp clamps its fraction to 0..1, so the last frame lands exactly on the target; e.g.
    /// fading from 0.3 to 1, after 2.5 s the fraction is 0.5 and the volume is 0.65.
    /// </summary>
    private void Update()
    {
        if (_LerpStadiumVolume)
        {
            float timeSinceStarted = Time.time - _timeStartedLerping;
            _percentageComplete = timeSinceStarted / timeTakenDuringLerp;
            stadium.volume = Mathf.Lerp(_stadiumStartVolume, _stadiumEndVolume, _percentageComplete);

            if (_percentageComplete >= 1)
            {
                _LerpStadiumVolume = false;
            }
        }
    }
}
