using System;
using Assets.Scripts.Entities;
using Assets.Scripts.Gps;
using UnityEngine;

namespace Assets.Scripts.Services
{
    /// <summary>
    /// Glue of the GPS pipeline: turns the filter's accepted fixes into distance and speed.
    /// </summary>
    public static class LocationService
    {
        private const double EarthRadiusMeters = 6371000;

        public static Timer CoordinateAge = new Timer();

        private static bool _started;
        private static bool _simulated;
        private static GpsData _lastFix;

        /// <summary>
        /// The filter runs and at least one fix has been accepted since the last reset.
        /// </summary>
        public static bool LocationReady
        {
            get { return GpsFilter.Status == LocationServiceStatus.Running && _lastFix.Timestamp > 0; }
        }

        /// <summary>
        /// Once per frame, after the source and the filter: a new accepted fix adds its distance
        /// from the previous one and gives the last speed; the average speed, which is the user's
        /// speed, and the control link are polled every frame. Switching the GPS simulation starts
        /// the source of the new mode, whose first fix is only a starting point.
        /// </summary>
        public static void Update()
        {
            Global.ServerConnection.LinkUpdate();
            if (!_started || _simulated != Global.UseGpsSimulation)
            {
                if (_started) GpsFilter.LastData = _lastFix = new GpsData();
                _started = true;
                _simulated = Global.UseGpsSimulation;
                GpsFilter.Start((float)Global.MaxGpsHorizontalAccurracyMeters, 0);
            }
            GpsData fix = GpsFilter.LastData;
            if (fix.Timestamp > 0 && fix.Timestamp != _lastFix.Timestamp)
            {
                // The first fix after a reset is only the starting point.
                if (_lastFix.Timestamp > 0)
                {
                    double meters = Distance(_lastFix, fix);
                    Global.TotalDistance += meters;
                    Global.LastSpeedRead = meters / (fix.Timestamp - _lastFix.Timestamp);
                    Global.LastSpeedReadKph = Global.LastSpeedRead * Global.SecondsInHour / Global.MetersInKm;
                }
                _lastFix = fix;
                Global.LastLatitude = fix.Latitude;
                Global.LastLongitude = fix.Longitude;
                CoordinateAge.Reset();
            }
            GpsSpeed.SpeedUpdate();
            Global.Me.Speed = GpsSpeed.AverageSpeed;
        }

        public static void Reset()
        {
            Global.TotalDistance = 0;
            Global.LastSpeedRead = 0;
            Global.LastSpeedReadKph = 0;
            _lastFix = new GpsData();
        }

        public static void Stop()
        {
            GpsFilter.Stop();
            _started = false;
        }

        /// <summary>
        /// Great-circle (haversine) distance in meters.
        /// </summary>
        private static double Distance(GpsData from, GpsData to)
        {
            double lat1 = from.Latitude * Math.PI / 180, lat2 = to.Latitude * Math.PI / 180;
            double dLat = lat2 - lat1, dLon = (to.Longitude - from.Longitude) * Math.PI / 180;
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return 2 * EarthRadiusMeters * Math.Asin(Math.Sqrt(a));
        }
    }
}
