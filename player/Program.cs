// The start (not Unity): does the Unity player's part and no more. It starts the game-server stand-in
// (unless UNITY_HOST_MAP points elsewhere), loads the login scene, runs frames and reads commands:
// press <object> <method> [arg] | press <object> | type <object> <text> | key Escape | gps <lat> <lon> | gps off | mouse <dx> |
// firebase token <token> | firebase <key>=<value>... | photon join <name> | photon leave <name> | photon finish <name> <ms> | photon drop (own connection) |
// facebook signin | load <scene> [message mode] |
// touch <finger> <x> <y> | reset (the control server sends RESET) | wait <seconds> | show | quit
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Firebase.Messaging;
using FitnessRun.GameServer;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;

namespace FitnessRunPlayer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Server server = null;
            if (Environment.GetEnvironmentVariable("UNITY_HOST_MAP") == null)
            {
                server = new Server();
                server.Start();
                Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "api.trackapp.example=" + server.BaseUrl);
                Environment.SetEnvironmentVariable("CONTROL_SERVER", "127.0.0.1:" + server.TcpPort);
                Console.WriteLine("[Player] game server stand-in at " + server.BaseUrl);
            }
            Engine.RegisterScene("SignUp", OpeningScreen.Build);
            Engine.RegisterScene("MainMenu", MainMenu.Build);
            Engine.RegisterScene("GamePlay", GamePlay.Build);
            RegisterOlderScenes();
            SceneManager.LoadScene("SignUp");
            List<string> screen = Screen();
            Engine.RunFrames(2);
            screen = PrintChanges(screen);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                try
                {
                    switch (words[0])
                    {
                        case "quit": return;
                        case "show": foreach (string s in Screen()) Console.WriteLine("  " + s); continue;
                        case "press": if (words.Length == 2) Find(words[1]).GetComponent<Button>().onClick.Invoke(); else Press(words[1], words[2].Split(' ', 2)); Engine.RunFrames(5); break;
                        case "type": Find(words[1]).GetComponent<InputField>().text = words.Length > 2 ? words[2] : ""; break;
                        case "key": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1])); Engine.RunFrames(5); break;
                        case "gps": Gps(words[1] == "off" ? null : line.Split(' ', StringSplitOptions.RemoveEmptyEntries)); break;
                        case "mouse": Engine.SetAxis("Mouse X", float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)); continue;
                        case "firebase": Push(line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Skip(1).ToArray()); Engine.RunFrames(5); break;
                        case "photon" when words[1] == "join": PhotonNetwork.AddRemotePlayer(words[2]); Engine.RunFrames(5); break;
                        case "photon" when words[1] == "drop": PhotonNetwork.Disconnect(); Engine.RunFrames(5); break;
                        case "photon" when words[1] == "leave": PhotonNetwork.RemoveRemotePlayer(PhotonNetwork.playerList.First(p => p.NickName == words[2])); Engine.RunFrames(5); break;
                        case "photon" when words[1] == "finish": string[] finish = words[2].Split(' '); Finish(finish[0], finish[1]); Engine.RunFrames(5); break;
                        case "facebook" when words[1] == "signin": Facebook.Unity.FB.LoginSucceeds = true; continue;
                        case "load":
                            // A message mode is what LevelService.LoadMessageLevel's callers hand it (none passes EnableGps or Disclaimer).
                            if (words.Length > 2) Assets.Scripts.Services.LevelService.LoadMessageLevel((Assets.Scripts.Entities.MessageMode)Enum.Parse(typeof(Assets.Scripts.Entities.MessageMode), words[2]));
                            else SceneManager.LoadScene(words[1]);
                            Engine.RunFrames(2); break;
                        case "touch":
                            string[] at = words[2].Split(' ');
                            Engine.Touch(int.Parse(words[1]), float.Parse(at[0]), float.Parse(at[1])); Engine.Frame(); break;
                        case "reset": (server ?? throw new InvalidOperationException("the control server stand-in was not started here")).SendReset(); Engine.RunFrames(2); break;
                        case "wait": Wait(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)); break;
                        default: Console.WriteLine("[Player] commands: press <object> <method> [arg], press <object>, type <object> <text>, key Escape, gps <lat> <lon> | gps off, mouse <dx>, firebase token <token> | firebase <key>=<value>..., photon join <name>, photon leave <name>, photon finish <name> <ms>, photon drop, facebook signin, load <scene> [mode], touch <finger> <x> <y>, reset, wait <seconds>, show, quit"); continue;
                    }
                }
                catch (Exception ex) when (!(ex is TargetInvocationException))
                {
                    Console.WriteLine("[Player] " + ex.Message);
                }
                screen = PrintChanges(screen);
            }
        }

        /// <summary>Runs frames for that many seconds at the pace of the clock, as a device does (the scripts' timers read the clock).</summary>
        private static void Wait(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end - 1e-4f) { Engine.Frame(); System.Threading.Thread.Sleep((int)(Time.deltaTime * 1000)); }
        }

        /// <summary>The older screens' scenes: the login (build index 7) and LevelService's levels, each under its name.</summary>
        public static void RegisterOlderScenes()
        {
            Engine.RegisterScene("Login", OldLogin.Build, OldLogin.BuildIndex);
            Engine.RegisterScene("Menu", OldMenu.Build);
            Engine.RegisterScene("Statistics", OldStatistics.Build);
            Engine.RegisterScene("TrackSelection", OldTrackSelection.Build);
            Engine.RegisterScene("Track", OldTrack.Build);
            Engine.RegisterScene("Results", OldResults.Build);
            Engine.RegisterScene("Message", OldMessage.Build);
        }

        private static GameObject Find(string name)
        {
            return Engine.Find(name) ?? throw new ArgumentException("no object named " + name);
        }

        /// <summary>The phone's location: switched on with a fix, or switched off by the user.</summary>
        private static void Gps(string[] fix)
        {
            Input.location.isEnabledByUser = fix != null;
            if (fix == null) { Input.location.Stop(); return; }
            Input.location.Start(5f, 0f);
            Engine.FeedGps(double.Parse(fix[1], System.Globalization.CultureInfo.InvariantCulture), double.Parse(fix[2], System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>Another player's client crosses the line: his runner stands on it, as his transform updates carry it, and his WorkerInGame
        /// sends the room his name, time (ms) and id, as UpdateGameOver sends the own.</summary>
        public static void Finish(string name, string ms)
        {
            PhotonPlayer runner = PhotonNetwork.playerList.First(p => p.NickName == name);
            foreach (GameObject runnerOnTrack in Engine.AllObjects().Where(go => go.GetComponent<PhotonView>()?.owner == runner))
                runnerOnTrack.transform.position = new Vector3(runnerOnTrack.transform.position.x, runnerOnTrack.transform.position.y, (float)Assets.Scripts.Global.SelectedTrackDistance);
            Find("WorkerInGame").GetComponent<PhotonView>().RPC("AddReachedUser", PhotonTargets.All, (object)new[] { name, ms, runner.ID.ToString() });
        }

        /// <summary>Firebase gives the device its registration token, or delivers a data message of key=value pairs.</summary>
        private static void Push(string[] args)
        {
            if (args[0] == "token") FirebaseMessaging.DeliverToken(args[1]);
            else FirebaseMessaging.DeliverMessage(args.Select(a => a.Split('=', 2)).ToDictionary(kv => kv[0], kv => kv[1]));
        }

        /// <summary>What a button's persistent listener (or the event system, for pointer handlers) does: calls the method on the object or on a component of it.</summary>
        private static void Press(string objectName, string[] call)
        {
            GameObject go = Find(objectName);
            foreach (object mb in new object[] { go }.Concat(go.GetComponents<MonoBehaviour>()))
            {
                MethodInfo m = mb.GetType().GetMethods().FirstOrDefault(x => x.Name == call[0] && x.GetParameters().Count(p => p.ParameterType != typeof(PointerEventData)) == call.Length - 1);
                if (m == null) continue;
                object[] args = m.GetParameters().Select(p => p.ParameterType == typeof(PointerEventData) ? new PointerEventData() : p.ParameterType == typeof(GameObject) ? Find(call[1])
                    : Convert.ChangeType(call[1], p.ParameterType, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
                try { m.Invoke(mb, args); }
                catch (TargetInvocationException ex) { Console.WriteLine("ERROR: " + ex.InnerException); }
                return;
            }
            throw new ArgumentException("no method " + call[0] + " on " + objectName);
        }

        /// <summary>The active objects and their texts, one line each.</summary>
        private static List<string> Screen()
        {
            var lines = new List<string>();
            foreach (GameObject go in Engine.AllObjects().Where(g => g.activeInHierarchy))
            {
                string path = go.name;
                for (Transform p = go.transform.parent; p != null; p = p.parent) path = p.gameObject.name + "/" + path;
                Text text = go.GetComponent<Text>();
                InputField field = go.GetComponent<InputField>();
                lines.Add(path + (text != null ? ": " + text.text : field != null ? " [" + field.text + "]" : ""));
            }
            lines.AddRange(Engine.Labels.Select(l => "[GUI] " + l.Replace(Environment.NewLine, " ")));
            return lines;
        }

        private static List<string> PrintChanges(List<string> before)
        {
            List<string> now = Screen();
            foreach (string s in before.Except(now)) Console.WriteLine("- " + s);
            foreach (string s in now.Except(before)) Console.WriteLine("+ " + s);
            return now;
        }
    }
}
