/*
 * Tracks one runner in a race, either the user (IsMe) or a CPU opponent. PlayerStart prepares the
 * speed/time lists for recording or replay and a graph controller. InitCpu resets race counters
 * and, in CPU modes, DefaultCPU picks a random speed range. Update runs each frame while the game
 * is running: it reads distance from the character's z position, logs graph checkpoints, marks the
 * runner finished past the selected track length, and then drives CPU speed either from a recorded
 * replay or from random changes. Recorded stages are parallel speed and time lists, which the
 * replay methods step through with stageCount.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Extensions;
using Assets.Scripts.Services;
using FitnessRun;
using FitnessRun.Characters;
using FitnessRun.GamePlay;
using UnityEngine;
namespace Assets.Scripts.Entities
{
    using Assets.Scripts.Gps;

    using Random = UnityEngine.Random;

    public class Player
    {
        /// <summary>
        /// Stage i means speed[i] held for time[i] seconds. It is filled while recording, or
        /// replaced by a stored run in manual test mode.
        /// </summary>
        public SingletonManager.PlayerRun playerRunstatus;
        /// <summary>
        /// Index of the next replay stage. It is reset only by InitCpu.
        /// </summary>
        int stageCount;
        public Player()
        {
            _lastSpeedUpdate = new Timer();
            _lastUpdate = new Timer();
            _totalRunTimer = new Timer();
        }
        
        public double TotalRunS { get; set; }

        public double TotalRunMs { get; set; }

        public TimeSpan TotalRun { get; set; }

        public GameObject Ball { get; set; }

        public List<GameObject> DisplayTexts { get; set; }

        /// <summary>
        /// Percentage of the selected track covered, capped at 100. Example: 150 m of 400 m gives
        /// 37.5.
        /// </summary>
        public float PercentDone
        {
            get
            {
                var result = (float)(Distance / Global.SelectedTrackDistance * 100);
                if (result > 100)
                {
                    return 100;
                }

                return result;
            }
        }

        public string Name { get; set; }

        public string TrackerBallIconName { get; set; }

        public double Distance { get; set; }
        public double DistanceInGameWorld { get; set; }

        public bool IsMe { get; set; }

        public bool IsParticipating { get; set; }

        public bool IsFinished { get; set; }

        /// <summary>
        /// Reads 0 unless Global.Game is in GameRunning. The stored value is kept and shows again
        /// once the game is running.
        /// </summary>
        public double Speed
        {
            get
            {
                if (Global.Game.State != GameState.GameRunning)
                {
                    return 0;
                }

                return _speed;
            }
            set
            {
                _speed = value;
            }
        }
        public double SpeedInGameWorld { get; set; }

        /// <summary>
        /// Converts m/s to km/h by multiplying by seconds per hour and dividing by metres per
        /// kilometre.
        /// </summary>
        public double SpeedKph { get { return Speed * Global.SecondsInHour / Global.MetersInKm; } }
        public double SpeedInGameWorldKph { get { return SpeedInGameWorld * Global.SecondsInHour / Global.MetersInKm; } }

        private double MinSpeed { get; set; }

        public double MinSpeedKph { get { return MinSpeed * Global.SecondsInHour / Global.MetersInKm; } }

        private double MaxSpeed { get; set; }

        public double MaxSpeedKph { get { return MaxSpeed * Global.SecondsInHour / Global.MetersInKm; } }

        private double RndSpeedUpdateTime { get; set; }
        public PlayerController Character { get; set; }
        public AIPlayerController aiCharacter { get; set; }

        private double _speed;
        private double avrageSpeed { get; set; }
        public GraphController mGraphController;

        /// <summary>
        /// Last graph bucket index computed from distance.
        /// </summary>
        private int X_Axis_frquency;
        private readonly Timer _lastSpeedUpdate;
        private readonly Timer _lastUpdate;
        private readonly Timer _totalRunTimer;
        public void PlayerStart()
        {
			// In manual test mode the recorded run with a matching name replaces the new empty
			// one; the user's run is saved under the name the user's runner had then ("Me", or the
			// user's name once a tournament has named it). If no name matches, the empty lists stay
			// and the runner's replay has no stage to play.
			if (Singleton<SingletonManager>.Instance.isUseManualTest || Singleton<SingletonManager>.Instance.isRecordSave)
            {
				playerRunstatus = new SingletonManager.PlayerRun();	// Created this for every instance of player 
                playerRunstatus.speed = new List<double>();
                playerRunstatus.time = new List<double>();
                // Each stage keeps its speed and the seconds it was held, from the race's start on.
                _lastSpeedUpdate.Reset();

				if (Singleton<SingletonManager>.Instance.isUseManualTest)
				{
					// If more than one entry matches, the last match wins.
					for (int i = 0; i < Singleton<SingletonManager>.Instance.runningInfo.Count; i++)
					{
						string name = Singleton<SingletonManager>.Instance.runningInfo[i].name;
						if (name == this.Name || IsMe && (name == "Me" || name == Singleton<ServerAPIManager>.Instance.userName))
						{
							playerRunstatus = Singleton<SingletonManager>.Instance.runningInfo[i];
						}
					}
				}
			}
            // A new graph controller is made on each start. The run timer is reset here, so graph
            // times count from this call.
            mGraphController = new GraphController();
            mGraphController.Init(Name);
            _totalRunTimer.Reset();
        }

        /// <summary>
        /// IsParticipating starts as IsMe, so a CPU runner takes part only once DefaultCPU has run.
        /// </summary>
        public void InitCpu()
        {
            Distance = 0;
            DistanceInGameWorld = 0;
            SpeedInGameWorld = 0;
            IsFinished = false;
            TotalRunMs = 0;
            TotalRunS = 0;
            avrageSpeed = 0;
            stageCount = 0;
            IsParticipating = IsMe;
            if (!IsMe && Global.IsCpuGameMode)
            {
                switch (Global.SelectedGameMode)
                {
                    case GameMode.IndividualRun:
                        break;
                    case GameMode.SingleRunVsCpu:
                        {
                            // In SingleRunVsCpu with the single-CPU option on, DefaultCPU is
                            // skipped, so speeds and timers stay unset here and the runner is not
                            // participating.
                            if (!Global.IsSingleCPUEnabled)
                            DefaultCPU();
                        }
                        break;
                    case GameMode.TournamentVsCpu:
                        DefaultCPU();
                        break;
                    case GameMode.SingleRunVsUsers:
                        break;
                    case GameMode.SingleRunVsFriends:
                        break;
                    case GameMode.TournamentVsUsers:
                        break;
                }
            }
            IsFinished = false;
        }

        public void DefaultCPU()
        {
            _lastUpdate.Reset();
            _lastSpeedUpdate.Reset();
            MinSpeed = Global.MinCpuSpeed;
            MaxSpeed = Global.MaxCpuSpeed;
            // The first speed is drawn between the configured minimum and maximum, and the
            // interval before a change is drawn from its own range.
            Speed = Random.Range((float)MinSpeed, (float)MaxSpeed);
            RndSpeedUpdateTime = Random.Range(Global.MinCpuSpeedUpdateTime, Global.MaxCpuSpeedUpdateTime);
            Log.Info(string.Format("CPU init: MinSpeed: {0} m/s ({1} km/h) MaxSpeed: {2} m/s ({3} km/h) RndSpeedUpdateTime: {4}", MinSpeed, MinSpeedKph, MaxSpeed, MaxSpeedKph, RndSpeedUpdateTime));
            IsParticipating = true;
        }

        public void Update()
        {
            // Runs only while GameStateManager reports Running and this runner hasn't finished.
            if (GameStateManager.gameState == GameStateManager.GameState.Running && !IsFinished)
            {
                if (!IsMe)
                {
                    // Distance is the character's world z coordinate.
                    Distance = aiCharacter.gameObject.transform.position.z;
                    UpdateDistanceForGraph(Distance);
                    _lastUpdate.Reset();
                }
                else
                {
                    Distance = Character.gameObject.transform.position.z;
                    UpdateDistanceForGraph(Distance);
					if(Singleton<SingletonManager>.Instance.isUseManualTest)
					{
						MaualPlayerMovementUpdate();
					}
					else if (Singleton<SingletonManager>.Instance.isRecordSave && avrageSpeed!= GpsSpeed.AverageSpeedKph)
                    {
                        playerRunstatus.speed.Add(avrageSpeed);
                        playerRunstatus.time.Add(_lastSpeedUpdate.DeltaS);
                        avrageSpeed = GpsSpeed.AverageSpeedKph;
                        _lastSpeedUpdate.Reset();
                    }
                }

                // Finishing applies only outside the user-vs-users and friends modes. The return
                // skips the CPU speed logic on the frame the runner finishes.
                if (Distance > Singleton<SingletonManager>.Instance.trackSelected && Singleton<SingletonManager>.Instance.gameModeSelected != GameMode.SingleRunVsUsers
					 && Singleton<SingletonManager>.Instance.gameModeSelected != GameMode.TournamentVsUsers && Singleton<SingletonManager>.Instance.gameModeSelected != GameMode.SingleRunVsFriends)
                {
                    Global.NumperOfPlayerReached++;
                    if (IsMe)
                    {
                        Global.hasMyPlayerReached = true;
                        GenericAudioManager.Instance().PlayAudioClip(GenericAudioManager.Instance().finish);
                    }

                    IsFinished = true;
					// Finish times come from the shared race clock reset in PlayClick, not from
					// this runner's own timers.
					TotalRun= Global.StartTime.Delta;
                    TotalRunS = Global.StartTime.DeltaS;
                    TotalRunMs = Global.StartTime.DeltaMs;
                    return;
                }

                if (!IsMe)
				{
					if (Singleton<SingletonManager>.Instance.isUseManualTest)
					{
						MaualCPUMovementUpdate();
					}
					else
					{
						// A new random speed is picked only after the AI character's speed has
						// dropped to zero or below and the drawn interval has passed. When
						// recording, the old speed and how long it lasted are stored first.
						if (aiCharacter.speed <= 0)
						{
							if (_lastSpeedUpdate.DeltaS >= RndSpeedUpdateTime)
							{
								if (Singleton<SingletonManager>.Instance.isRecordSave)
								{
									playerRunstatus.speed.Add(Speed);
									playerRunstatus.time.Add(_lastSpeedUpdate.DeltaS);
								}
								Speed = Random.Range((float)MinSpeed, (float)MaxSpeed);
								aiCharacter.speed = (float)Speed;
								_lastSpeedUpdate.Reset();
							}
						}
					}
				}
            }
        }

        public override string ToString()
        {
            // Distance and speed are truncated to whole numbers.
            return string.Format("{0}: {1}m {2}m/s {3}", Name, (int)Distance, (int)Speed, IsMe ? string.Empty : "- CPU");
        }

        /// <summary>
        /// Replays recorded stages: when a stage's duration has passed, it moves to the next speed.
        /// Past the last stage the last speed is kept.
        /// </summary>
        public void MaualPlayerMovementUpdate()
        {
            // Past the last stage nothing is assigned, so the character keeps the speed it was
            // last given.
            if (stageCount >= playerRunstatus.time.Count)
            {
                return;
            }
            // Example: time [3, 5], speed [4, 6]. Speed 4 applies until 3 s, then stage 1 starts
            // and the timer restarts, so speed 6 applies until 5 s later.
            if (playerRunstatus.time[stageCount] <= _lastSpeedUpdate.DeltaS)
            {
                _lastSpeedUpdate.Reset();
                Character.characterPresentSpeed = (float)playerRunstatus.speed[stageCount];
                stageCount++;
            }
            else
            {
                Character.characterPresentSpeed = (float)playerRunstatus.speed[stageCount];
            }
        }

        /// <summary>
        /// Steps through stages in the same way as the user replay, but sets Speed and pushes it to
        /// the AI character every frame.
        /// </summary>
        public void MaualCPUMovementUpdate()
        {
            if (stageCount >= playerRunstatus.time.Count)
            {
                return;
            }
            if (playerRunstatus.time[stageCount] <= _lastSpeedUpdate.DeltaS)
            {
                _lastSpeedUpdate.Reset();
                Speed = playerRunstatus.speed[stageCount];
                stageCount++;
            }
            else
            {
                Speed = playerRunstatus.speed[stageCount];
            }
            // Speed is read back through its getter, which gives 0 unless Global.Game is in
            // GameRunning.
            aiCharacter.speed = (float)Speed;
        }
        #region GraphMethods
        /// <summary>
        /// In house method to convert distance in level to timeline in graph
        /// </summary>
        /// <param name="value">distance</param>
        private void UpdateDistanceForGraph(double value)
        {
            // The distance is truncated and then divided into buckets of the configured width.
            // Example: width 10, distance 37.8 gives (int)37.8 / 10 = 3. Only the first time each
            // bucket is reached is recorded, with the milliseconds since PlayerStart. Bucket 0 is
            // never stored.
            X_Axis_frquency = (int)value / Singleton<SingletonManager>.Instance.Graph_XAxixFrequency;
            if (!mGraphController.playerLevelUpdation.ContainsKey(X_Axis_frquency) && X_Axis_frquency != 0)
            {
                mGraphController.playerLevelUpdation.Add(X_Axis_frquency, _totalRunTimer.DeltaMs);
            }
        }
        #endregion Graph
    }
}
