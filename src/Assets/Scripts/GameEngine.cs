/*
 * Runs one race as a state machine that is advanced once per call to Update, going from
 * GameCountDown to GameRunning to GameFinished. Start sets the first state, clears the shared
 * Global race counters, prepares every player and restarts the static timer used for the
 * countdown. When the countdown passes, StartAll clears the location readings and this race's
 * scores, then starts each participating player. While the race runs, the user's z position is
 * compared with Global.SelectedTrackDistance to play a final-stretch clip once and to end the
 * race. After the finish, a time statistic is stored and the results level is loaded.
 */
using System;
using Assets.Scripts.Entities;
using Assets.Scripts.Entities.Stats;
using Assets.Scripts.Services;
using FitnessRun;
using UnityEngine;

namespace Assets.Scripts
{
    public class GameEngine
    {
        /// <summary>
        /// Static, so every GameEngine instance shares it; Start resets it and the GameCountDown
        /// case reads it.
        /// </summary>
        private static readonly Timer StateTime = new Timer(0);

        private GameState _state;

        public GameEngine()
        {
        }


        public GameState State
        {
            get { return _state; }
            set { _state = value; }
        }

        /// <summary>
        /// Call Start before Update; without it _state stays at its default and no race begins.
        /// </summary>
        public void Start(GameState state)
        {
            _state = state;

            // reset Global variables
            Global.TotalDistance = 0;
            // Cleared here because the multi-player finish check below waits for this counter to
            // reach at least 1.
            Global.NumperOfPlayerReached  = 0;

            Log.Info(string.Format("Game engine state: GameCountDown... Selected Distance: {0}m", Global.SelectedTrackDistance));

            InitCpus();
            StateTime.Reset(0);
        }

        /// <summary>
        /// Calls InitCpu on every entry in Global.Players, including Me, whether or not it is
        /// participating.
        /// </summary>
        private static void InitCpus()
        {
            for (int i = 0; i < Global.Players.Count; i++)
            {
                var p = Global.Players[i];
                p.InitCpu();
            }
        }

        /// <summary>
        /// Runs once, on the frame the countdown ends, and also updates the players on that same
        /// frame.
        /// </summary>
        private static void StartAll()
        {
            LocationService.Reset();
            // Top speed, medal and points are this race's own, not an earlier race's.
            Singleton<SingletonManager>.Instance.bestSpeed = 0;
            Singleton<SingletonManager>.Instance.medal = Singleton<SingletonManager>.Instance.point = 0;

            for (var i = 0; i < Global.Players.Count; i++)
            {
                var p = Global.Players[i];
                if (p.IsParticipating)
                    p.PlayerStart();
            }
            UpdateCpus();
        }

        /// <summary>
        /// Players that are not participating, or are already finished, are skipped and keep their
        /// last values.
        /// </summary>
        private static void UpdateCpus()
        {
            for (var i = 0; i < Global.Players.Count; i++)
            {
                if (Global.Players[i].IsParticipating && !Global.Players[i].IsFinished)
                    Global.Players[i].Update();
            }
        }

        public void Update()
        {
            switch (_state)
            {
                case GameState.NotInitialized:
                    break;
                case GameState.GameCountDown:
                    // TotalDistance is zeroed on every countdown frame, so any distance gathered
                    // before the start is not counted.
                    Global.TotalDistance = 0;
                    // With CountDownToStart at 0, the first frame on which the timer reports any
                    // elapsed time starts the race.
                    if (StateTime.DeltaS > Global.CountDownToStart)
                    {
                        _state = GameState.GameRunning;
                        StartAll();
                    }
                    break;
                case GameState.GameRunning:

                    switch (Singleton<SingletonManager>.Instance.gameModeSelected)
                    {
                        case GameMode.IndividualRun:
                            if (GenericAudioManager.Instance().playFinalAudio)
                            {
                                // Fires only when the floored position is exactly 100 m short of
                                // the finish. For example, on a 400 m track with z = 300.7, Floor
                                // gives 300, and 400 - 300 = 100.
                                if (Global.SelectedTrackDistance - Mathf.Floor(Global.Me.Character.transform.position.z) == 100)
                                {
                                    GenericAudioManager.Instance().PlayAudioClip(GenericAudioManager.Instance().final_100_metres, true);
                                    // Cleared so that the clip plays once per race; it is set back
                                    // to true at the finish.
                                    GenericAudioManager.Instance().playFinalAudio = false;
                                }
                            }

                            // The race also ends if the user leaves it, even when the distance has
                            // not been reached.
                            if (Global.Me.Character.transform.position.z >= Global.SelectedTrackDistance || Singleton<SingletonManager>.Instance.playerLeftFromRun)
                            {
                                _state = GameState.GameFinished;
                                // The race stops here before Player.Update times the user, so the user's time is taken now.
                                Global.Me.TotalRun = Global.StartTime.Delta;
                                Global.Me.TotalRunMs = Global.StartTime.DeltaMs;
                                Debug.Log("Game Finishaed =====");
                                GameUIController.Instance.OnGameOver();

                                GenericAudioManager.Instance().playFinalAudio = true;

                            }
                            break;

                        default:
                        if (GenericAudioManager.Instance().playFinalAudio)
                        {
                            if (Global.SelectedTrackDistance - Mathf.Floor(Global.Me.Character.transform.position.z) == 100)
                            {
                                GenericAudioManager.Instance().PlayAudioClip(GenericAudioManager.Instance().final_100_metres, true);
                                GenericAudioManager.Instance().playFinalAudio = false;
                            }
                        }
                        //check if player reached, switch state to  GameFinished
                        if (Global.Me.Character.transform.position.z >= Global.SelectedTrackDistance || Singleton<SingletonManager>.Instance.playerLeftFromRun)
                        {
                                // In modes other than IndividualRun, reaching the line is not
                                // enough: at least one arrival must also have been counted.
                                if (Global.NumperOfPlayerReached >= 1)
                                {
                                    Log.Info("Switching to state - finished - show results.");

                                    for (int i = 0; i < Global.Players.Count; i++)
                                    {
                                        var p = Global.Players[i];
                                        // Names that are already present are skipped, so each
                                        // participating player's graph is added once.
                                        if (p.IsParticipating && !Singleton<SingletonManager>.Instance.GraphManager.ContainsKey(p.Name))
                                        {
                                            Singleton<SingletonManager>.Instance.GraphManager.Add(p.Name, p.mGraphController);
                                        }

                                    }


                                    _state = GameState.GameFinished;
                                    // As in the solo branch, a user not yet timed by Player.Update is timed at the line.
                                    if (!Global.Me.IsFinished)
                                    {
                                        Global.Me.TotalRun = Global.StartTime.Delta;
                                        Global.Me.TotalRunMs = Global.StartTime.DeltaMs;
                                    }
                                    GameUIController.Instance.OnGameOver();
                                    GenericAudioManager.Instance().playFinalAudio = true;
                                }
                        }
                        break;
                    }
                    // Runs after the mode checks, so the players are still updated on the frame
                    // the race ends.
                    UpdateCpus();
                    break;
                // The state stays GameFinished after this, and the other players keep being
                // updated.
                case GameState.GameFinished:
                    if (LevelService.GetLoadedLevel() == LevelService.Level.Track)
                    {
                        StatisticsService.AddNewTimeStat(new TimeStats(LoginService.Login.Username, LoginService.Login.CountryCode, Global.Me.TotalRun, Global.SelectedTrackDistance){Position = 0});

                        LevelService.LoadResultsLevel();
                    }
                    UpdateCpus();
                    break;

                default:
                    // Reached only for a GameState value that has no case above.
                    throw new ArgumentOutOfRangeException(string.Format("unknown game state: {0}", _state));
            }
        }
    }
}
