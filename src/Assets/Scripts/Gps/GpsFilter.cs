/*
 * Screens raw fixes from GpsSource and publishes only accepted ones into LastData. Update is
 * throttled to once per MinGpsEngineUpdateTimeSec, then runs its checks in a fixed order:
 * lost-location timeout, source status, accuracy, timestamp progression and age, and a minimum
 * count of good reads. Only when all of them pass does FilterSuccess copy the fix, store it as the
 * new baseline, reset the loss timer and set the internal status to Running. _lastRawData is the
 * shared baseline for the timestamp check and is also updated by several rejecting paths.
 */
using Assets.Scripts.Entities;
using Assets.Scripts.Services;
using UnityEngine;

namespace Assets.Scripts.Gps
{
    public static class GpsFilter
    {
        private static LocationServiceStatus _status = LocationServiceStatus.Initializing;
        private static readonly Timer Coordtime = new Timer(0);
        /// <summary>
        /// Counts time since the last accepted fix; only FilterSuccess resets it.
        /// </summary>
        private static readonly Timer LocationLostTimer = new Timer(0);
        public static GpsData LastData;
        /// <summary>
        /// Grows with each reading that reaches the good-reads check; only a detected loss resets
        /// it to 0.
        /// </summary>
        private static int _goodReads;
        private static GpsData _lastRawData;

        public static bool IsEnabledByUser
        {
            get { return GpsSource.IsEnabledByUser; }
        }

        /// <summary>
        /// Reports the source's status only when the source has Failed or Stopped. Otherwise it
        /// reports the internal status, which stays Initializing until enough good reads have been
        /// accepted.
        /// </summary>
        public static LocationServiceStatus Status
        {
            get
            {
                if (_status == GpsSource.Status) return _status;
                if (GpsSource.Status == LocationServiceStatus.Failed ||
                    GpsSource.Status == LocationServiceStatus.Stopped)
                    return GpsSource.Status;
                return _status;
            }
        }

        private static bool FilterAccuracy()
        {
            if (GpsSource.LastData.HorizontalAccuracy > Global.MaxGpsHorizontalAccurracyMeters ||
                GpsSource.LastData.VerticalAccuracy > Global.MaxGpsVerticalAccurracyMeters)
            {
                Log.Warn(string.Format("Bad Accuracy horizontal: {0} vertical: {1}",
                    GpsSource.LastData.HorizontalAccuracy, GpsSource.LastData.VerticalAccuracy));
                return false;
            }
            return true;
        }

        private static bool FilterStatus()
        {
            if (GpsSource.Status != LocationServiceStatus.Running) return false;
            return true;
        }

        /// <summary>
        /// The timer is reset only when the check passes, so the next full run comes at least the
        /// set interval later.
        /// </summary>
        private static bool FilterUpdateTime()
        {
            if (Coordtime.DeltaS < Global.MinGpsEngineUpdateTimeSec) return false;
            Coordtime.Reset(0);
            return true;
        }

        private static void SaveLast()
        {
            _lastRawData.SetData(GpsSource.LastData);
        }

        /// <summary>
        /// The first reading, when the baseline timestamp is 0, is only stored. An unchanged
        /// timestamp is skipped without changing the baseline. For example, with a baseline of
        /// 100.0, a reading at 100.6 passes, while one at 107 is rejected and becomes the new
        /// baseline.
        /// </summary>
        private static bool FilterTimeBased()
        {
            if (_lastRawData.Timestamp == 0)
            {
                Log.Warn("GpsFilter: Save last Timstamp");
                SaveLast();
                return false;
            }

            var timeDelta = GpsSource.LastData.Timestamp - _lastRawData.Timestamp;
            Log.Info(string.Format("timeDelta: {0}", timeDelta));
            if (timeDelta < 1e-4)
            {
                Log.Warn("tstamp not changed - skip...");
                return false;
            }

            if (timeDelta > Global.MaxCoordinateAgeSec)
            {
                Log.Warn(string.Format("timeDelta = {0} - skip (too big)", timeDelta));
                SaveLast();
                return false;
            }

            return true;
        }

        private static bool FilterGoodReads()
        {
            // The count is incremented before it is compared, so with a minimum of 2 the first
            // reading fails and the second passes.
            _goodReads++;
            if (_goodReads < Global.MinGoodCordinates)
            {
                Log.Warn(string.Format("Got only {0} coordinates, wait for {1}...", _goodReads, Global.MinGoodCordinates));
                SaveLast();
                return false;
            }

            return true;
        }

        private static void FilterBefore()
        {
            // Runs before the status check, so a loss is detected even while the source is not
            // Running; after a loss, enough good reads are needed again.
            if (LocationLostTimer.DeltaS > Global.LocationLostTimeSec && _status == LocationServiceStatus.Running)
            {
                _status = LocationServiceStatus.Initializing;
                Log.Error("Location is lost!");
                _goodReads = 0;
            }
        }

        private static void FilterSuccess()
        {
            LastData.SetData(GpsSource.LastData);
            SaveLast();
            LocationLostTimer.Reset(0);
            if (_status != LocationServiceStatus.Running)
            {
                _status = LocationServiceStatus.Running;
                Log.Error("Location restored!");
            }
        }

        public static void Update()
        {
            if (!FilterUpdateTime())
                return;
            FilterBefore();

            if (!FilterStatus())
            {
                Log.Debug("Status filter: fail");
                return;
            }

            if (!FilterAccuracy())
            {
                Log.Debug("Accuracy filter: fail");
                return;
            }

            if (!FilterTimeBased())
            {
                Log.Debug("Time-based filter: fail");
                return;
            }

            if (!FilterGoodReads())
            {
                Log.Debug("Good Reads filter: fail");
                return;
            }

            FilterSuccess();
        }

        public static void Start(float desiredAccuracyInMeters, float updateDistanceInMeters)
        {
            GpsSource.Start(desiredAccuracyInMeters, updateDistanceInMeters);
        }

        public static void Stop()
        {
            GpsSource.Stop();
        }
    }
}
