/*
 * Produces the raw GPS fix in LastData, taken either from Unity's Input.location or, when
 * Global.UseGpsSimulation is set, from a simulated point. The first simulated Update seeds a fixed
 * position with 5 m accuracy; after that, every GpsSimulationUpdateSec the timestamp is refreshed
 * and the longitude moves by GpsSimulationCoordinateSpeed. Status, IsEnabledByUser, Start and Stop
 * switch between a simulated flag and Unity's location service in the same way.
 */
using Assets.Scripts.Entities;
using Assets.Scripts.Services;
using UnityEngine;
using System;

namespace Assets.Scripts.Gps
{
    public static class GpsSource
    {
        private static readonly Timer Timer = new Timer(0);
        public static GpsData LastData;
        private static bool _first = true;
        private static LocationServiceStatus _simStatus = LocationServiceStatus.Stopped;

        /// <summary>
        /// Unix epoch, so simulated timestamps are seconds since 1970, matching the real fixes that
        /// GpsFilter compares.
        /// </summary>
        private static DateTime dateTimeInitial = new DateTime(1970, 1, 1);

        public static bool IsEnabledByUser
        {
            get
            {
                if (Global.UseGpsSimulation) return true;
                return UnityEngine.Input.location.isEnabledByUser;
            }
        }

        public static LocationServiceStatus Status
        {
            get
            {
                // The simulated status changes only through Start and Stop.
                if (Global.UseGpsSimulation) return _simStatus;
                return UnityEngine.Input.location.status;
            }
        }

        public static void Update()
        {
            if (Global.UseGpsSimulation)
            {
                if (_first)
                {
                    _first = false;
                    LastData.Latitude = 56.89292;
                    LastData.Longitude = 24.13945;
                    LastData.Altitude = 10;
                    // Within the 10 m limits, so simulated fixes pass GpsFilter's accuracy check.
                    LastData.HorizontalAccuracy = 5;
                    LastData.VerticalAccuracy = 5;
                    LastData.Timestamp = DateTime.UtcNow.Subtract(dateTimeInitial).TotalSeconds;
                }

                if (Timer.DeltaS > Global.GpsSimulationUpdateSec)
                {
                    Timer.Reset(0);
                    // Without a fresh timestamp, GpsFilter would skip the fix as unchanged.
                    LastData.Timestamp = DateTime.UtcNow.Subtract(dateTimeInitial).TotalSeconds;
                    LastData.Longitude += Global.GpsSimulationCoordinateSpeed;
                }
            }
            else
            {
                // While the service is not Running, LastData keeps its previous values.
                if (UnityEngine.Input.location.status == LocationServiceStatus.Running)
                {
                    LastData.Latitude = UnityEngine.Input.location.lastData.latitude;
                    LastData.Longitude = UnityEngine.Input.location.lastData.longitude;
                    LastData.Altitude = UnityEngine.Input.location.lastData.altitude;
                    LastData.HorizontalAccuracy = UnityEngine.Input.location.lastData.horizontalAccuracy;
                    LastData.VerticalAccuracy = UnityEngine.Input.location.lastData.verticalAccuracy;
                    LastData.Timestamp = UnityEngine.Input.location.lastData.timestamp;
                }
            }
        }

        public static void Start(float desiredAccuracyInMeters, float updateDistanceInMeters)
        {
            if (Global.UseGpsSimulation) _simStatus = LocationServiceStatus.Running;
            else UnityEngine.Input.location.Start(desiredAccuracyInMeters, updateDistanceInMeters);
        }

        public static void Stop()
        {
            if (Global.UseGpsSimulation) _simStatus = LocationServiceStatus.Stopped;
            else UnityEngine.Input.location.Stop();
        }
    }
}
