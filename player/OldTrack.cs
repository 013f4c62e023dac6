// The start (not Unity): builds the older screens' race, level "Track", as the scene would hold it: the runners,
// the race HUD and the GPS object that drives the pipeline and the race engine; blank placeholders for art.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Behaviours;
using FitnessRun;
using FitnessRun.Characters;
using FitnessRun.GamePlay;
using SportsSimulation.Common;
using UnityEngine;
using UnityEngine.UI;

namespace FitnessRunPlayer
{
    public static class OldTrack
    {
        public static void Build()
        {
            GameObject canvas = OldScene.Canvas();
            OldScene.Add<RecordManager>("RecordManager", canvas);
            // Root objects, as they keep themselves across scenes.
            Wire(new GameObject("Audio").AddComponent<GenericAudioManager>());
            new GameObject("Analytics").AddComponent<AnalyticsController>();
            OldScene.Add<StaywithPlayer>("Camera", canvas);
            OldScene.Add<BackBtnController>("BackBtn", canvas).screenHolder = new List<GameObject>();
            OldScene.Text("TimerText", canvas, "");
            OldScene.Text("SpeedText", canvas, "");
            GameUIController ui = Wire(OldScene.Add<GameUIController>("HUD", canvas));
            ui.runnerTrackerObject = Enumerable.Range(0, 8).Select(i => OldScene.Add<Image>("Marker" + i, canvas).gameObject).ToArray();
            GameObject replay = new GameObject("ReplayCanvas");
            replay.SetActive(false);
            replay.transform.SetParent(canvas.transform, false);
            ui.replayPopUpControllerRef = Wire(replay.AddComponent<ReplayPopUpController>());
            var saves = OldScene.Add<GameSaveController>("GameSave", canvas);
            saves.loadingPanel = Inactive("Loading", canvas);
            saves.individualRunGameOverController = Wire(Inactive("GameOver", canvas).AddComponent<IndividualRunGameOverController>());
            GameObject prefabs = Inactive("Prefabs", canvas);
            var runners = OldScene.Add<DisplayRunners>("Runners", canvas);
            runners.GpsSpeedTxt = OldScene.Text("GpsSpeed", canvas, "");
            runners.malePlayerPrefab = runners.femalePlayerPrefab = Runner<PlayerController>(prefabs, "Runner");
            runners._maleRunnerAIPrefab = runners._femaleRunnerAIPrefab = Runner<AIPlayerController>(prefabs, "CpuRunner");
            Gps(canvas);
            canvas.SetActive(true);
        }

        /// <summary>The GPS object: CustomGPS runs the source, the filter, the location service (and its control link) and the race engine each frame.</summary>
        public static void Gps(GameObject parent)
        {
            Wire(OldScene.Add<CustomGPS>("GPS", parent));
        }

        private static GameObject Inactive(string name, GameObject parent)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        private static GameObject Runner<T>(GameObject prefabs, string name) where T : Component
        {
            var runner = new GameObject(name);
            runner.transform.SetParent(prefabs.transform, false);
            runner.AddComponent<Animator>();
            runner.AddComponent<T>();
            new GameObject("Pivot").transform.SetParent(runner.transform, false);
            return runner;
        }

        /// <summary>The component's inspector references: a blank object for each unset UnityEngine field (panels inactive).</summary>
        private static T Wire<T>(T c) where T : Component
        {
            foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.GetValue(c) == null))
                if (f.FieldType == typeof(GameObject)) f.SetValue(c, Inactive(f.Name, c.gameObject));
                else if ((f.FieldType.Namespace ?? "").StartsWith("UnityEngine") && typeof(Component).IsAssignableFrom(f.FieldType))
                {
                    GameObject g = Inactive(f.Name, c.gameObject);
                    g.SetActive(true);
                    f.SetValue(c, g.AddComponent(f.FieldType));
                }
            return c;
        }
    }
}
