/*
 * Turns a JSON configuration into values on the static Global class and logs the result. The JSON
 * arrives as the first string under the "L_CONFIG" key of a string-to-list dictionary. Load parses
 * it, copies each recognised key onto its matching Global field, sets IsConfigLoaded and then
 * calls DumpConfig, so the log shows the merged values. The string constants are shared by both
 * methods: each is the JSON key Load looks up and the label DumpConfig prints. LoadStaticConfig is
 * separate and only changes a Unity screen setting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Libraries;

namespace Assets.Scripts.Services
{
    public static class ConfigService
    {
        //kalman 1D config tags
        const string K1DMeasurementToPositionStateMinimalVariance = "K1DMeasurementToPositionStateMinimalVariance";
        /// <summary>
        /// Each constant's text is the exact, case-sensitive JSON key Load looks for and the label
        /// DumpConfig prints, so changing a string changes which key the configuration must supply.
        /// </summary>
        const string K1DMeasurementToVelocityStateMinimalVariance = "K1DMeasurementToVelocityStateMinimalVariance";
        const string K1DMeasurementCovarianceSetsMinimalGain = "K1DMeasurementCovarianceSetsMinimalGain";
        const string K1DInitialVariance = "K1DInitialVariance";

        //kalman 2D config tags
        const string K2DMeasurementToPositionStateMinimalVariance = "K2DMeasurementToPositionStateMinimalVariance";
        const string K2DMeasurementToVelocityStateMinimalVariance = "K2DMeasurementToVelocityStateMinimalVariance";
        const string K2DMeasurementCovarianceSetsMinimalGain = "K2DMeasurementCovarianceSetsMinimalGain";
        const string K2DInitialVariance = "K2DInitialVariance";

        const string MaxCoordinateAgeSec = "MaxCoordinateAgeSec";
        /// <summary>
        /// The key text is "MinGPSEngineUpdateTimeSec", with GPS in capitals, unlike the constant's
        /// name; the JSON must use the string's spelling, and the same holds for the two accuracy
        /// keys below.
        /// </summary>
        const string MinGpsEngineUpdateTimeSec = "MinGPSEngineUpdateTimeSec";
        /// <summary>
        /// Load reads this key and AvgSpeedQlen with AsInt; every other numeric key is read with
        /// AsDouble.
        /// </summary>
        const string MinGoodCordinates = "MinGoodCordinates";
        const string MaxGpsHorizontalAccurracyMeters = "MaxGPSHorizontalAccurracyMeters";
        const string MaxGpsVerticalAccurracyMeters = "MaxGPSVerticalAccurracyMeters";

        /// <summary>
        /// Both filter switches are read with AsBool, and DumpConfig prints each one first in its
        /// group of filter settings.
        /// </summary>
        const string UseKalman1D = "UseKalman1D";
        const string UseKalman2D = "UseKalman2D";

        const string LocationLostTimeSec = "LocationLostTimeSec";

        const string AvgSpeedQlen = "AvgSpeedQlen";
        const string AvgSpeedQRefreshSec = "AvgSpeedQRefreshSec";

        /// <summary>
        /// Only a Load call that finds L_CONFIG sets this to true; nothing in this class sets it
        /// back to false, and a Load without L_CONFIG leaves it as it was.
        /// </summary>
        public static bool IsConfigLoaded = false;

        /// <summary>
        /// Independent of Load and of Global: it only assigns Unity's Screen.sleepTimeout, so it
        /// can run before or after the JSON configuration arrives.
        /// </summary>
        public static void LoadStaticConfig()
        {
            Screen.sleepTimeout = 0;
        }

        /// <summary>
        /// Writes one warning-level line per setting as "Name = [value]" from the current Global
        /// values, so a call after Load shows the merged result; for example, a true UseKalman1D
        /// prints "UseKalman1D = [True]".
        /// </summary>
        public static void DumpConfig()
        {
            Log.Warn("*********** CURRENT CONFIGURATION DUMP ***********************");
            Log.Warn(String.Format("{0} = [{1}]", UseKalman1D, Global.UseKalman1D));
            Log.Warn(String.Format("{0} = [{1}]", K1DMeasurementToPositionStateMinimalVariance, Global.K1DMeasurementToPositionStateMinimalVariance));
            Log.Warn(String.Format("{0} = [{1}]", K1DMeasurementToVelocityStateMinimalVariance, Global.K1DMeasurementToVelocityStateMinimalVariance));
            Log.Warn(String.Format("{0} = [{1}]", K1DMeasurementCovarianceSetsMinimalGain, Global.K1DMeasurementCovarianceSetsMinimalGain));
            Log.Warn(String.Format("{0} = [{1}]", K1DInitialVariance, Global.K1DInitialVariance));

            Log.Warn(String.Format("{0} = [{1}]", UseKalman2D, Global.UseKalman2D));
            Log.Warn(String.Format("{0} = [{1}]", K2DMeasurementToPositionStateMinimalVariance, Global.K2DMeasurementToPositionStateMinimalVariance));
            Log.Warn(String.Format("{0} = [{1}]", K2DMeasurementToVelocityStateMinimalVariance, Global.K2DMeasurementToVelocityStateMinimalVariance));
            Log.Warn(String.Format("{0} = [{1}]", K2DMeasurementCovarianceSetsMinimalGain, Global.K2DMeasurementCovarianceSetsMinimalGain));
            Log.Warn(String.Format("{0} = [{1}]", K2DInitialVariance, Global.K2DInitialVariance));

            Log.Warn(String.Format("{0} = [{1}]", MaxCoordinateAgeSec, Global.MaxCoordinateAgeSec));
            Log.Warn(String.Format("{0} = [{1}]", MinGpsEngineUpdateTimeSec, Global.MinGpsEngineUpdateTimeSec));
            Log.Warn(String.Format("{0} = [{1}]", MinGoodCordinates, Global.MinGoodCordinates));
            Log.Warn(String.Format("{0} = [{1}]", MaxGpsHorizontalAccurracyMeters, Global.MaxGpsHorizontalAccurracyMeters));
            Log.Warn(String.Format("{0} = [{1}]", MaxGpsVerticalAccurracyMeters, Global.MaxGpsVerticalAccurracyMeters));

            Log.Warn(String.Format("{0} = [{1}]", LocationLostTimeSec, Global.LocationLostTimeSec));

            Log.Warn(String.Format("{0} = [{1}]", AvgSpeedQlen, Global.AvgSpeedQlen));
            Log.Warn(String.Format("{0} = [{1}]", AvgSpeedQRefreshSec, Global.AvgSpeedQRefreshSec));
            Log.Warn("*********** CURRENT CONFIGURATION DUMP, END ******************");
        }

        /// <summary>
        /// The list under "L_CONFIG" must hold at least one string; only its first entry is parsed
        /// and any further entries are ignored.
        /// </summary>
        public static void Load(Dictionary<string, List<string>> ht)
        {

            // A missing key or a null list skips all parsing and only logs an error, leaving
            // Global and IsConfigLoaded untouched and writing no dump.
            if (ht.ContainsKey("L_CONFIG") && ht["L_CONFIG"] != null)
            {
                string json = ht["L_CONFIG"][0];

                JSONNode root = JSON.Parse(json);

                // Each setting is applied only when its lookup in the parsed root is not null, so
                // a key absent from the JSON keeps whatever value Global already held; a JSON of
                // just {"UseKalman1D": false} changes that one field.
                if (root[K1DMeasurementToPositionStateMinimalVariance] != null)
                {
                    Global.K1DMeasurementToPositionStateMinimalVariance = root[K1DMeasurementToPositionStateMinimalVariance].AsDouble;
                }

                if (root[K1DMeasurementToVelocityStateMinimalVariance] != null)
                {
                    Global.K1DMeasurementToVelocityStateMinimalVariance = root[K1DMeasurementToVelocityStateMinimalVariance].AsDouble;
                }

                if (root[K1DMeasurementCovarianceSetsMinimalGain] != null)
                {
                    Global.K1DMeasurementCovarianceSetsMinimalGain = root[K1DMeasurementCovarianceSetsMinimalGain].AsDouble;
                }

                if (root[K1DInitialVariance] != null)
                {
                    Global.K1DInitialVariance = root[K1DInitialVariance].AsDouble;
                }

                if (root[K2DMeasurementToPositionStateMinimalVariance] != null)
                {
                    Global.K2DMeasurementToPositionStateMinimalVariance = root[K2DMeasurementToPositionStateMinimalVariance].AsDouble;
                }

                if (root[K2DMeasurementToVelocityStateMinimalVariance] != null)
                {
                    Global.K2DMeasurementToVelocityStateMinimalVariance = root[K2DMeasurementToVelocityStateMinimalVariance].AsDouble;
                }

                if (root[K2DMeasurementCovarianceSetsMinimalGain] != null)
                {
                    Global.K2DMeasurementCovarianceSetsMinimalGain = root[K2DMeasurementCovarianceSetsMinimalGain].AsDouble;
                }

                if (root[K2DInitialVariance] != null)
                {
                    Global.K2DInitialVariance = root[K2DInitialVariance].AsDouble;
                }

                if (root[MaxCoordinateAgeSec] != null)
                {
                    Global.MaxCoordinateAgeSec = root[MaxCoordinateAgeSec].AsDouble;
                }

                if (root[MinGpsEngineUpdateTimeSec] != null)
                {
                    Global.MinGpsEngineUpdateTimeSec = root[MinGpsEngineUpdateTimeSec].AsDouble;
                }

                if (root[MinGoodCordinates] != null)
                {
                    Global.MinGoodCordinates = root[MinGoodCordinates].AsInt;
                }

                if (root[MaxGpsHorizontalAccurracyMeters] != null)
                {
                    Global.MaxGpsHorizontalAccurracyMeters = root[MaxGpsHorizontalAccurracyMeters].AsDouble;
                }


                if (root[MaxGpsVerticalAccurracyMeters] != null)
                {
                    Global.MaxGpsVerticalAccurracyMeters = root[MaxGpsVerticalAccurracyMeters].AsDouble;
                }

                if (root[UseKalman1D] != null)
                {
                    Global.UseKalman1D = root[UseKalman1D].AsBool;
                }

                if (root[UseKalman2D] != null)
                {
                    Global.UseKalman2D = root[UseKalman2D].AsBool;
                }

                if (root[LocationLostTimeSec] != null)
                {
                    Global.LocationLostTimeSec = root[LocationLostTimeSec].AsDouble;
                }

                if (root[AvgSpeedQlen] != null)
                {
                    Global.AvgSpeedQlen = root[AvgSpeedQlen].AsInt;
                }

                if(root[AvgSpeedQRefreshSec] != null)
                {
                    Global.AvgSpeedQRefreshSec = root[AvgSpeedQRefreshSec].AsDouble;
                }

                // Set only after every present key has been copied, so code that checks the flag
                // finds the new values already in Global.
                IsConfigLoaded = true;

                // Dumped here so the log records every value in force after the merge, including
                // those kept from before.
                DumpConfig();
            }
            else
            {
                Log.Error("Missing L_CONFIG!");
            }            
        }
    }
}
