/*
 * Keeps a rolling average of speed, taking one sample per AvgSpeedQRefreshSec. The newest sample
 * goes to the front and the oldest is dropped beyond AvgSpeedQlen. It also records the highest
 * speed reading seen.
 */
using System.Collections.Generic;
using Assets.Scripts.Entities;
using Assets.Scripts.Services;

namespace Assets.Scripts.Gps
{
    public static class GpsSpeed
    {
        private static List<double> _avgSpeedQ = new List<double>();
        public static double AverageSpeed = 0;
        public static double AverageSpeedKph = 0;
        private static Timer _refresh = new Timer(0);

        public static void SpeedUpdate()
        {
            if (_refresh.DeltaS < Global.AvgSpeedQRefreshSec) return;
            _refresh.Reset(0);

            // A stale coordinate counts as 0 speed.
            if (LocationService.CoordinateAge.DeltaS > Global.AvgSpeedQRefreshSec)
                _avgSpeedQ.Insert(0, 0);
            else
                _avgSpeedQ.Insert(0, Global.LastSpeedRead);
            if (_avgSpeedQ.Count > Global.AvgSpeedQlen) _avgSpeedQ.RemoveAt(_avgSpeedQ.Count - 1);
            
            // calculate Average speed, meters per second
            AverageSpeed = 0;
            foreach (var speedRead in _avgSpeedQ) AverageSpeed += speedRead;
            // The count is never 0 here, because an insert always comes first. For example,
            // samples 2, 3, 0, 4 and 1 give 10 / 5 = 2 m/s, which is 7.2 kph.
            AverageSpeed /= _avgSpeedQ.Count;
            AverageSpeedKph = AverageSpeed * Global.SecondsInHour / Global.MetersInKm; // kph = meters_per_sec * seconds_per_hour / nr_meters_per_kilometer
            // Compares the last reading in kph, not the average; GameEngine.StartAll resets this
            // best value to 0.
            if(Global.LastSpeedReadKph >= Singleton<FitnessRun.SingletonManager>.Instance.bestSpeed)
            {
                Singleton<FitnessRun.SingletonManager>.Instance.bestSpeed = Global.LastSpeedReadKph;
            }
        }
    }
}
