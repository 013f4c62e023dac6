/*
 * Static store shared by the game engine, the GPS classes and the speed averaging. It holds race
 * settings (track distance, difficulty, mode), the player roster and the race timer, together with
 * GPS and Kalman tuning values. It also keeps the latest location, distance and speed readings,
 * plus a text buffer that can be drawn on screen. Nearly every field is mutable static state, so a
 * value written by one class is seen at once by all the others. GameModeSettings lists, for each
 * mode, the distances and difficulties that mode offers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Entities;
using Assets.Scripts.Gps;
using Assets.Scripts.Network;
using Assets.Scripts.Services;
using FitnessRun;
using UnityEngine;

namespace Assets.Scripts
{
    public static class Global
    {
        public const int LogLevel = 5;
        /// <summary>
        /// Used with MetersInKm to convert speeds: kph = m/s × 3600 / 1000, so 5 m/s gives 18 kph.
        /// </summary>
        public const double SecondsInHour = 3600;
        public const double MetersInKm = 1000;

        // game engine variables
        public const float MinCpuSpeedUpdateTime = 1f;
        public const float MaxCpuSpeedUpdateTime = 4f;
        public static float MinCpuSpeed = 7f;
        public static float MaxCpuSpeed = 25f;
        
        public static double LastSpeedRead = 0;     // average speed, in meters/sec
        public static double LastSpeedReadKph = 0;     // average speed, in kph
        public static int coins = 0;
        /// <summary>
        /// GameEngine leaves the countdown once its timer exceeds this value; at 0, that happens
        /// almost at once.
        /// </summary>
        public const double CountDownToStart = 0;

        // gps service variables
        public static bool UseGpsSimulation = false;
        /// <summary>
        /// Degrees of longitude that GpsSource adds to the simulated position per step. It returns
        /// 0, so the simulated point does not move, when GpsSimulationSpeedIsEnable is true;
        /// otherwise it returns 0.00005.
        /// </summary>
        public static double GpsSimulationCoordinateSpeed
        {
            get
            {
                if(Singleton<FitnessRun.SingletonManager>.Instance.GpsSimulationSpeedIsEnable) return 0;
                return 0.00005f;
            }
        }
        public static bool EnableLogToScreen = false;

        // background stadion image variables
        public const float StadionScrollSpeed = 0.5f;

        // internet config
        public const double GpsSimulationUpdateSec = 0.6;
        public const double NetworkConfigWaitSec = 10;

        //singleton variables
        public static readonly Socket ServerConnection = new Socket();
        public static bool AreMenRunning = true;
        
        // location service variables
        public static bool LocationLost = false;
        public static long ConId;
        public static string ConGw;

        // kalman variables
        public static double K1DMeasurementToPositionStateMinimalVariance = 0.1;
        public static double K1DMeasurementToVelocityStateMinimalVariance = 0.3;
        public static double K1DMeasurementCovarianceSetsMinimalGain = 0.1;
        public static double K1DInitialVariance = 400;

        public static double K2DMeasurementToPositionStateMinimalVariance = 1;
        public static double K2DMeasurementToVelocityStateMinimalVariance = 3;
        public static double K2DMeasurementCovarianceSetsMinimalGain = 0.1;
        public static double K2DInitialVariance = 400;

        /// <summary>
        /// GpsFilter rejects a fix whose timestamp is more than this many seconds after the stored
        /// baseline, and makes that fix the new baseline.
        /// </summary>
        public static double MaxCoordinateAgeSec = 5;
        /// <summary>
        /// GpsFilter runs its checks at most once per this interval.
        /// </summary>
        public static double MinGpsEngineUpdateTimeSec = 0.5;
        /// <summary>
        /// After a start or a loss of location, this many readings must reach the good-reads check;
        /// with 2, the first is dropped and the second is accepted.
        /// </summary>
        public static int MinGoodCordinates = 2;
        /// <summary>
        /// A fix is rejected if either accuracy figure exceeds its limit.
        /// </summary>
        public static double MaxGpsHorizontalAccurracyMeters = 10;
        public static double MaxGpsVerticalAccurracyMeters = 10;
        public static bool UseKalman1D = true;
        public static bool UseKalman2D = true;
        /// <summary>
        /// If no fix has been accepted for longer than this while the status is Running, GpsFilter
        /// drops back to Initializing.
        /// </summary>
        public static double LocationLostTimeSec = 5;

        /// <summary>
        /// GpsSpeed averages the last 5 samples and takes one sample per AvgSpeedQRefreshSec.
        /// </summary>
        public static int AvgSpeedQlen = 5;
        public static double AvgSpeedQRefreshSec = 1;

        private static string _log;

        public static bool IsCpuGameMode
        {
            get
            {
                return SelectedGameMode == GameMode.SingleRunVsCpu ||
                       SelectedGameMode == GameMode.TournamentVsCpu;
            }
        }

        /// <summary>
        /// Setting this appends instead of replacing. For example, Log = "a" followed by Log = "b"
        /// leaves "a\nb\n" (with the platform newline). A null buffer is first treated as empty.
        /// </summary>
        public static string Log
        {
            get { return _log; }
            set
            {
                if (_log == null)
                    _log = string.Empty;

                _log += value + Environment.NewLine;
            }
        }

        /// <summary>
        /// Builds a new list on each read. Higher PercentDone comes first, and ties go to the lower
        /// TotalRunMs, so two players at 100% are ordered by who finished faster.
        /// </summary>
        public static List<Player> SortedPlayers
        {
            get
            {
                return Players.OrderByDescending(x => x.PercentDone)
                    .ThenBy(x => x.TotalRunMs)
                    .ToList();
            }
        }

        public static GpsData LastLocationRaw { get; set; }
        public static double LastLatitude { get; set; }
        public static double LastLongitude { get; set; }
        public static double TotalDistance { get; set; }
        public static double TotalDistanceRaw { get; set; }

        /// <summary>
        /// Reset by GameEngine.Start; it must be at least 1 before a multi-player race can end.
        /// </summary>
        public static int NumperOfPlayerReached = 0;

        public static bool hasMyPlayerReached = false;

        /// <summary>
        /// Uses GUI.Label, so it must be called from Unity's OnGUI. The buffer is cleared after
        /// each draw, so each message is shown once.
        /// </summary>
        public static void LogToScreen()
        {
            if (EnableLogToScreen)
            {
                GUI.Label(new Rect(10, 50, 820f, 600), Log);
                _log = string.Empty;
            }
        }

        public static double SelectedTrackDistance = 400;
        public static GameDifficulty SelectedGameDifficulty = GameDifficulty.Easy;
        public static GameMode SelectedGameMode = GameMode.SingleRunVsCpu;

        /// <summary>
        /// The single engine instance used by the game.
        /// </summary>
        public static readonly GameEngine Game = new GameEngine();
        /// <summary>
        /// GameEngine reads this at the finish line to set the user's run time.
        /// </summary>
        public static readonly Timer StartTime = new Timer(0);
        /// <summary>
        /// The same object is placed in Players, so changes made through Me and through the list
        /// affect one player.
        /// </summary>
        public static readonly Player Me = new Player { Name = "Me", IsMe = true, TrackerBallIconName = "RunnerMeBall" };
        /// <summary>
        /// Eight entries, with Me at index 6; loops over this list therefore always include the
        /// user.
        /// </summary>
        public static readonly List<Player> Players = new List<Player>
        {
            new Player {Distance = 0, IsMe = false, Name = "Player 7", TrackerBallIconName = "RunnerSevenBall"},
            new Player {Distance = 0, IsMe = false, Name = "Player 5", TrackerBallIconName = "RunnerFiveBall"},
            new Player {Distance = 0, IsMe = false, Name = "Player 4", TrackerBallIconName = "RunnerFourBall"},
            new Player {Distance = 0, IsMe = false, Name = "Player 2", TrackerBallIconName = "RunnerTwoBall"},
            new Player {Distance = 0, IsMe = false, Name = "Player 3", TrackerBallIconName = "RunnerThreeBall"},
            new Player {Distance = 0, IsMe = false, Name = "Player 6", TrackerBallIconName = "RunnerSixBall"},
            Me,
            new Player {Distance = 0, IsMe = false, Name = "Player 8", TrackerBallIconName = "RunnerEightBall"}
        };

        /// <summary>
        /// The Custom entry sets neither Distances nor Difficulties.
        /// </summary>
        public static readonly List<GameModeSettings> GameModeSettings = new List<GameModeSettings>
        {
            new GameModeSettings {Mode = GameMode.IndividualRun, Distances = new List<double> {400, 800, 1500, 3000, 5000, 10000}},
            new GameModeSettings
            {
                Mode = GameMode.SingleRunVsCpu,
                Distances = new List<double> {400, 800, 1500, 3000, 5000, 10000},
                Difficulties = new List<GameDifficulty> {GameDifficulty.Easy, GameDifficulty.Normal, GameDifficulty.Hard}
            },
            new GameModeSettings
            {
                Mode = GameMode.SingleRunVsUsers,
                Distances = new List<double> {400, 800, 1500, 3000, 5000, 10000},
                Difficulties = new List<GameDifficulty> {GameDifficulty.Easy, GameDifficulty.Hard}
            },
            new GameModeSettings
            {
                Mode = GameMode.TournamentVsCpu,
                Distances = new List<double> {400, 800, 1500, 3000, 5000, 10000},
                Difficulties = new List<GameDifficulty> {GameDifficulty.Easy, GameDifficulty.Normal, GameDifficulty.Hard}
            },
            new GameModeSettings
            {
                Mode = GameMode.TournamentVsUsers,
                Distances = new List<double> {400, 800, 1500, 3000, 5000, 10000},
                Difficulties = new List<GameDifficulty> {GameDifficulty.Easy, GameDifficulty.Hard}
            },
            new GameModeSettings
            {
                Mode = GameMode.Custom
            }
        };

        public static bool IsSingleCPUEnabled = false;
    }
}
