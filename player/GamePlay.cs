// The start (not Unity): builds the race scene "GamePlay" as the scene would hold it, blank art.
// Each group of objects is made by its own method called from Build.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Behaviours;
using ChartAndGraph;
using FitnessRun;
using FitnessRun.Characters;
using FitnessRun.Environment;
using FitnessRun.UI;
using SportsSimulation.Common;
using UnityEngine;
using UnityEngine.UI;

namespace FitnessRunPlayer
{
    public static class GamePlay
    {
        /// <summary>Registered as the builder of scene "GamePlay": made inactive, wired, then shown, as a scene loads.</summary>
        public static void Build()
        {
            Keepers();
            var scene = new GameObject("GamePlay");
            scene.SetActive(false);
            Track(scene);
            Views(scene);
            Text gpsSpeed = Gps(scene);
            GameUIController ui = Hud(scene);
            Results(scene);
            Charts(ui);
            Runners(scene, gpsSpeed);
            Online(scene);
            scene.SetActive(true);
        }

        /// <summary>The objects that survive scene loads: the first copy stays, later ones destroy themselves.</summary>
        internal static void Keepers()
        {
            var audio = new GameObject("GenericAudioManager");
            audio.SetActive(false);
            var sounds = audio.AddComponent<GenericAudioManager>();
            foreach (FieldInfo f in typeof(GenericAudioManager).GetFields().Where(f => f.FieldType == typeof(AudioSource)))
                f.SetValue(sounds, Obj(f.Name, audio).AddComponent<AudioSource>());
            audio.SetActive(true);
            new GameObject("AnalyticsController").AddComponent<AnalyticsController>();
        }

        /// <summary>Camera following the runner, the looping track, the finish line and the scrolling stadium.</summary>
        private static void Track(GameObject scene)
        {
            GameObject camera = Obj("Main Camera", scene);
            camera.AddComponent<Camera>();
            camera.AddComponent<StaywithPlayer>();
            Obj("TrackLoopCheckObject", camera);
            GameObject track = Obj("Track", scene);
            var looper = track.AddComponent<TrackGenarater>();
            looper.parentTrack = track;
            looper.spwnPoint = Obj("TrackSpawnPoint", camera).transform;
            GameObject finish = Obj("FinishLine", scene);
            finish.AddComponent<TrackController>().endTrackTransfrom = finish.transform;
            Obj("Stadium", scene).AddComponent<Renderer>().gameObject.AddComponent<StadionScroll>();
        }

        /// <summary>The GPS pipeline's per-frame driver with its labels, and the (hidden) simulation toggle. Returns the speed label.</summary>
        private static Text Gps(GameObject scene)
        {
            GameObject holder = Obj("CustomGPS", scene);
            var gps = holder.AddComponent<CustomGPS>();
            gps.latitude = Label("Latitude", holder, "");
            gps.longitude = Label("Longitude", holder, "");
            gps.Speedkph = Label("SpeedKph", holder, "0");
            gps.Speedms = Label("SpeedMs", holder, "0");
            GameObject simulation = Obj("GPSSimulation", scene, false);
            simulation.AddComponent<Image>();
            simulation.AddComponent<GPSSimulationUI>();
            return gps.Speedkph;
        }

        /// <summary>The race HUD: texts, progress markers, start text, pause, alerts, replay pop-up and loading screen.</summary>
        private static GameUIController Hud(GameObject scene)
        {
            GameObject canvas = Obj("GameUI", scene);
            Obj("BackBtnController", scene).AddComponent<BackBtnController>().screenHolder = new List<GameObject>();
            Obj("RecordManager", scene).AddComponent<RecordManager>();
            var ui = canvas.AddComponent<GameUIController>();
            Label("TimerText", canvas, "00:00:00");
            Label("SpeedText", canvas, "0 Km/h");
            ui.pendingDis = Label("PendingDistance", canvas, "0");
            ui.startText = Label("StartText", canvas, "Get ready").gameObject;
            ui.runnerTrackerObject = new GameObject[8];
            for (int i = 0; i < 8; i++)
            {
                ui.runnerTrackerObject[i] = Obj("RunnerMarker" + i, canvas, false);
                ui.runnerTrackerObject[i].AddComponent<Image>();
                Label("Flag" + i, ui.runnerTrackerObject[i], "");
            }
            ui.progressBarEndPoint = Obj("ProgressBarEnd", canvas);
            ui.progressBarEndPoint.AddComponent<Image>().transform.position = new Vector3(400, 0, 0);
            ui.playerOne = Obj("PlayerSlider", canvas, false).AddComponent<Slider>();
            ui.pausePanel = Panel("PasuePanel", canvas, "Paused");
            ui.alertPopup = Panel("Alert", canvas, "Waiting for the other runners.");
            ui.alertDisqualifiedPopup = Panel("AlertDisqualified", canvas, null);
            ui.alertDisqualifiedPopup.AddComponent<AlertController>().alertText = Label("AlertDisqualifiedText", ui.alertDisqualifiedPopup, "You are disqualified.");
            ui.tournamentResetPopUp = Panel("TournamentResetPopUp", canvas, "Reset the tournament?");
            ui.gameOverScreen_SingleVSCPU = Panel("SingleVsCPUResult", canvas, null);
            ui.TournamentVsCPUCheatPanel = CheatPanel(canvas);
            GameObject replay = Panel("ReplayCanvas", scene, null);
            ui.replayPopUpControllerRef = replay.AddComponent<ReplayPopUpController>();
            ui.replayPopUpControllerRef.popUpPanel = Panel("ReplayPopUp", replay, "Watch a replay?");
            ui.replayPopUpControllerRef.stopReplayButton = Panel("StopReplayButton", replay, null);
            ui.replayPopUpControllerRef.loadingScreen = Panel("ReplayLoading", replay, null);
            ui.replayPopUpControllerRef.loadingScreenIcon = Obj("ReplayLoadingIcon", ui.replayPopUpControllerRef.loadingScreen);
            ui.replayPopUpControllerRef.uiCanvas = canvas;
            ui.loadingScene = Panel("LoadingScene", canvas, "Loading...");
            ui.loadingScene.AddComponent<LoadSceneController>().levelName = "MainMenu";
            return ui;
        }

        /// <summary>The results screens of the modes, as GameSaveController holds them; GameUIController.OnGameOver shows one.
        /// The CPU tournament's screen is the HUD's SingleVsCPU panel (its Next hides that panel); each screen shares the loading panel.</summary>
        private static void Results(GameObject scene)
        {
            var saves = Obj("GameSave", scene).AddComponent<GameSaveController>();
            saves.loadingPanel = Panel("ResultsLoading", scene, "Loading...");
            saves.individualRunGameOverController = Screen<IndividualRunGameOverController>(Panel("GameOver", scene, null), saves);
            saves.singleRunVsCPUGameOverController = Screen<GameOverController>(Panel("SingleRunVsCPUGameOver", scene, null), saves);
            saves.singleRunVsUsersGameOverController = Screen<GameOverController>(Panel("SingleRunVsUserGameOver", scene, null), saves);
            saves.singleRunVsFriendsGameOverController = Screen<GameOverController>(Panel("SingleRunVsFriendsGameOver", scene, null), saves);
            var cpu = saves.singleGameOverController = Screen<SingleGameOverController>(scene.transform.FindChild("GameUI").GetComponent<GameUIController>().gameOverScreen_SingleVSCPU, saves);
            cpu.NextButton = Panel("NextButton", cpu.gameObject, "Next");
            cpu.ScrollParentTransform = Obj("ResultRows", cpu.gameObject).transform;
            cpu.memberStatusPrefab = Obj("ResultRow", Obj("Prefabs", cpu.gameObject, false));
            cpu.memberStatusPrefab.AddComponent<Image>();
            foreach (string cell in new[] { "Place", "Name", "Country", "Time" }) Label(cell, cpu.memberStatusPrefab, "");
            saves.tournamentVsUserGameOverController = Screen<TournamentVsUserGameOverController>(Panel("TournamentVsUserGameOver", scene, null), saves);
            var back = scene.transform.FindChild("BackBtnController").GetComponent<BackBtnController>();
            back.feedbackPanel = Panel("FeedbackPanel", scene, null);
            back.feedbackPanel.AddComponent<FeedBackFormController>();
            back.feedbackLikePanel = Panel("FeedBackSystem", back.feedbackPanel, "Do you enjoy FitnessRun?");
            back.feedbackReplyPanel = Panel("FeedbackReplyPanel", back.feedbackPanel, "Tell us what to make better.");
            back.feedbackPanel.AddComponent<FeedbackSystem>().replyText = OpeningScreen.Input("ReplyText", back.feedbackReplyPanel);
        }

        /// <summary>The graph screen: the race-position chart and the chart package's sample feeds, each on its own chart.</summary>
        private static void Charts(GameUIController ui)
        {
            ui.graphScreen = Panel("GraphScreen", ui.gameObject, null);
            GameObject chart = Obj("RaceChart", ui.graphScreen);
            chart.AddComponent<VerticalAxis>();
            chart.AddComponent<HorizontalAxis>();
            ui.graphScreen.AddComponent<MultipleGraphDemo>().Graph = chart.AddComponent<GraphChart>();
            Obj("GraphSample", ui.graphScreen).AddComponent<GraphChart>().gameObject.AddComponent<GraphChartFeed>();
            Obj("BubbleSample", ui.graphScreen).AddComponent<GraphChart>().gameObject.AddComponent(typeof(GraphChartFeed).Assembly.GetType("ChartAndGraph.BubbleGraphFeed"));
            GameObject days = Obj("DaysSample", ui.graphScreen);
            days.AddComponent<SimpleGraphDemo>().Graph = days.AddComponent<GraphChart>();
            GameObject bars = Obj("BarSample", ui.graphScreen);
            bars.AddComponent<BarChart>();
            bars.AddComponent<BarChartFeed>();
            bars.AddComponent<BarAnimation>();
            Obj("PieSample", ui.graphScreen).AddComponent<PieChart>().gameObject.AddComponent<PieChartFeed>();
            Obj("RadarSample", ui.graphScreen).AddComponent<RadarChart>().gameObject.AddComponent<RadarChartFeed>();
        }

        /// <summary>DisplayRunners with the runner and CPU runner prefabs (kept in an inactive holder, as assets).</summary>
        private static void Runners(GameObject scene, Text gpsSpeed)
        {
            GameObject prefabs = Obj("Prefabs", scene, false);
            var runners = Obj("DisplayRunners", scene).AddComponent<DisplayRunners>();
            runners.GpsSpeedTxt = gpsSpeed;
            runners.malePlayerPrefab = Runner<PlayerController>("MaleRunner", prefabs);
            runners.femalePlayerPrefab = Runner<PlayerController>("FemaleRunner", prefabs);
            runners._maleRunnerAIPrefab = Cpu("MaleCpuRunner", prefabs, true);
            runners._femaleRunnerAIPrefab = Cpu("FemaleCpuRunner", prefabs, false);
        }

        private static GameObject Runner<T>(string name, GameObject prefabs) where T : Component
        {
            GameObject runner = Obj(name, prefabs);
            runner.AddComponent<Animator>();
            runner.AddComponent<T>();
            Obj("Pivot", runner);
            return runner;
        }

        /// <summary>A CPU runner of one gender: its look is picked at random on that gender's parts (blend-shape meshes, flag mesh, flags) and its flag recorded.</summary>
        private static GameObject Cpu(string name, GameObject prefabs, bool male)
        {
            GameObject cpu = Runner<AIPlayerController>(name, prefabs);
            cpu.AddComponent<GetUserFlag>();
            var look = cpu.AddComponent<AICharacterCustomization>();
            // Unity serializes an array field that holds no parts as an empty array.
            foreach (FieldInfo f in typeof(AICharacterCustomization).GetFields().Where(f => f.FieldType.IsArray))
                f.SetValue(look, System.Array.CreateInstance(f.FieldType.GetElementType(), 0));
            if (male)
            {
                look.bodyGeoBlends = Mesh("Body", cpu);
                look.eyebroBlend = Mesh("Eyebrows", cpu);
                look.maleFlagMat = Mesh("Flag", cpu);
            }
            else
            {
                look.femaleBodyBlends = Mesh("FemaleBody", cpu);
                look.femaleEyebroBlend = Mesh("FemaleEyebrows", cpu);
                look.eyeLashBlends = Mesh("EyeLashes", cpu);
                look.femaleFlagMat = Mesh("FemaleFlag", cpu);
            }
            look.maleEyeMat = new Material { name = "Male_Eye_mat" };
            look.femaleEyeMat = new Material { name = "Female_Eye_mat" };
            look.flags = new[] { "Flag-1-IN", "Flag-2-KE", "Flag-3-US" }.Select(f =>
            {
                RawImage flag = Obj(f, cpu, false).AddComponent<RawImage>();
                flag.texture = new Texture2D { name = f };
                return flag;
            }).ToArray();
            return cpu;
        }

        private static GameObject Mesh(string name, GameObject parent)
        {
            var mesh = Obj(name, parent).AddComponent<SkinnedMeshRenderer>();
            mesh.sharedMaterials = new[] { new Material { name = name + "_mat" } };
            return mesh.gameObject;
        }

        /// <summary>The online race's worker (on a scene PhotonView) with the networked runner prefabs, registered for PhotonNetwork.Instantiate.</summary>
        private static void Online(GameObject scene)
        {
            GameObject worker = Obj("WorkerInGame", scene);
            worker.AddComponent<PhotonView>();
            var online = worker.AddComponent<WorkerInGame>();
            worker.AddComponent<OtherPhones>();
            GameObject prefabs = Obj("PhotonPrefabs", scene, false);
            online.malePhotonPrefab = NetRunner("MalePhotonRunner", prefabs);
            online.femalePhotonPrefab = NetRunner("FemalePhotonRunner", prefabs);
        }

        private static Transform NetRunner(string name, GameObject prefabs)
        {
            GameObject runner = Runner<PlayerController>(name, prefabs);
            // The prefab's track (a serialized 1-8) is the user's lane in the race's list of players.
            runner.GetComponent<PlayerController>().PlayerIndex = Assets.Scripts.Global.Players.IndexOf(Assets.Scripts.Global.Me);
            foreach (System.Type t in new[] { typeof(Rigidbody), typeof(PhotonView), typeof(UpdatePlayerDetailsMultiplayer), typeof(GetUserFlag), typeof(PhotonAnimatorView), typeof(PhotonTransformView) })
                runner.AddComponent(t);
            PhotonNetwork.PrefabRegistry[name] = runner;
            return runner.transform;
        }

        /// <summary>A results screen: the script on its panel, a label for each of its texts, the shared loading panel.</summary>
        private static T Screen<T>(GameObject panel, GameSaveController saves) where T : MonoBehaviour
        {
            var screen = panel.AddComponent<T>();
            foreach (FieldInfo f in typeof(T).GetFields().Where(f => f.FieldType == typeof(Text)))
                f.SetValue(screen, Label(f.Name, panel, ""));
            typeof(T).GetField("loadingPanel").SetValue(screen, saves.loadingPanel);
            return screen;
        }

        /// <summary>The CPU tournament's next round from the results: its own bracket, wired as the menu's, with the kept game-create controller.</summary>
        private static GameObject CheatPanel(GameObject canvas)
        {
            GameObject chart = Panel("TournamentVsCPUCheatPanel", canvas, null);
            var cpu = chart.AddComponent<TournamentVsCpu.TournamentVsCpuController>();
            cpu.mGameCreateController = Object.FindObjectOfType<GameCreateController>();
            if (cpu.mGameCreateController == null)
            {
                var kept = new GameObject("GameCreateController");
                kept.AddComponent<DontDestroyOnLoad>();
                cpu.mGameCreateController = kept.AddComponent<GameCreateController>();
            }
            cpu.SelectedDistace = Label("SelectedDistance", chart, "");
            cpu.SelectedDifficulty = Label("SelectedDifficulty", chart, "");
            (cpu.redRef = Obj("RedRef", chart, false).AddComponent<Image>()).color = Color.red;
            (cpu.greyref = Obj("GreyRef", chart, false).AddComponent<Image>()).color = new Color(0.5f, 0.5f, 0.5f);
            cpu.RoundOnePlayersName = Bracket(cpu.RoundOnePanel = Panel("RoundOne", chart, "Round 1"), "Group1 Group2 Group3 Group4");
            cpu.RoundTwoPlayersName = Bracket(cpu.RoundTwoPanel = Panel("RoundTwo", chart, "Round 2"), "Group1 Group2");
            cpu.RoundThreePlayersName = Bracket(cpu.RoundThreePanel = Panel("RoundThree", chart, "Final"), "Final");
            cpu.resetButton = Panel("ResetButton", chart, "Reset");
            return chart;
        }

        /// <summary>A bracket round: per group 8 slots (an Image each, the colour marking the user) with a name label.</summary>
        private static List<Text> Bracket(GameObject round, string groups)
        {
            var names = new List<Text>();
            foreach (string group in groups.Split(' '))
                for (int i = 0; i < 8; i++)
                    names.Add(Label("Name", Obj("Slot" + i, Obj(group, round)).AddComponent<Image>().gameObject, ""));
            return names;
        }

        /// <summary>The camera switch (the race camera and a second, fixed one; the shown one's name on its label) and the tap that reloads the race.</summary>
        private static void Views(GameObject scene)
        {
            GameObject second = Obj("FixedCamera", scene, false);
            second.AddComponent<Camera>();
            var cameras = Obj("CameraSwitch", scene).AddComponent<CameraSwitch>();
            cameras.objects = new[] { scene.transform.FindChild("Main Camera").gameObject, second };
            cameras.text = Label("CameraName", cameras.gameObject, "");
            Obj("LevelReset", scene).AddComponent<LevelReset>();
        }

        private static GameObject Obj(string name, GameObject parent, bool active = true)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            go.SetActive(active);
            return go;
        }

        private static GameObject Panel(string name, GameObject parent, string text)
        {
            GameObject panel = Obj(name, parent, false);
            if (text != null) Label(name + "Text", panel, text);
            return panel;
        }

        private static Text Label(string name, GameObject parent, string text)
        {
            Text label = Obj(name, parent).AddComponent<Text>();
            label.text = text;
            return label;
        }
    }

    /// <summary>Stand-in for the other phones in the room (not the game's): each one's WorkerInGame puts its runner in its lane,
    /// at the race scene's start or on rejoining, and Photon brings that runner here.</summary>
    public class OtherPhones : MonoBehaviour
    {
        void Start()
        {
            foreach (PhotonPlayer player in PhotonNetwork.playerList) OnPhotonPlayerConnected(player);
        }

        void OnPhotonPlayerConnected(PhotonPlayer player)
        {
            if (!player.IsLocal)
                PhotonNetwork.InstantiateFor(player, GetComponent<WorkerInGame>().playerPrefab.name, new Vector3((player.ID - 1) * 1.26f + 5.04f, -27.27f, 0), Quaternion.identity);
        }
    }
}
