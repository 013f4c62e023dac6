/*
 * Plays ann's online races against bob, a second player added to and removed from the network
 * room, through the MainMenu and GamePlay scenes. Each test goes through UserRace (or its
 * tournament steps): Open signs in, Mode picks the game mode, Race waits for the room, adds bob
 * and runs the start sequence, and Cross puts ann's runner on the finish line. The tests then
 * check how runners are created, ranked, removed or disqualified, how the game's own dropped
 * connection is restored, and how tournament rounds lead to the menu's results. The menu field is
 * taken again after each return to the main menu, because that scene is rebuilt.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using Assets.Scripts;
using Assets.Scripts.Gps;
using Assets.Scripts.Services;
using FitnessRun.Characters;
using FitnessRun.GamePlay;
using FitnessRun.GameServer;
using FitnessRun.UI;
using FitnessRunPlayer;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using State = FitnessRun.GamePlay.GameStateManager.GameState;

namespace FitnessRun.Tests
{
    /// <summary>Jobs I3, I8 and H7: ann's online race against bob (a second player in the Photon stand-in's room), from the lobby of the
    /// main menu through the race scene, as the player builds them.</summary>
    public class OnlineRaceTests
    {
        /// <summary>
        /// Taken from TestServer.Use in the constructor. The tournament test replaces it with a
        /// fresh server.
        /// </summary>
        private Server server;
        /// <summary>
        /// Set by Open and replaced after each return to MainMenu, because the old controller
        /// belongs to the unloaded scene.
        /// </summary>
        private MainMenuController menu;

        public OnlineRaceTests()
        {
            Engine.Reset();
            PhotonNetwork.Reset();
            server = TestServer.Use();
            Engine.RegisterScene("MainMenu", MainMenu.Build);
            Engine.RegisterScene("GamePlay", FitnessRunPlayer.GamePlay.Build);
            TestPhone.New();
        }

        /// <summary>
        /// Sends a GET to the server's rest.php with the method name and parameters, blocks on
        /// Result, and returns the responseMsg field.
        /// </summary>
        private JToken Call(string query) { return JObject.Parse(new HttpClient().GetStringAsync(server.BaseUrl + "/rest.php?methodName=" + query).Result)["responseMsg"]; }
        private static bool Shown(string name) { return Engine.Find(name).activeInHierarchy; }
        private static string Text(string name) { return Engine.Find(name).GetComponent<Text>().text; }
        /// <summary>
        /// Throws when the name has no status entry.
        /// </summary>
        private static PlayerStatus Status(string name) { return SingletonManager.Instance.playerUsrVSUsrReachedStatus[name]; }
        /// <summary>
        /// Single throws unless exactly one player is named bob.
        /// </summary>
        private static PhotonPlayer Bob() { return PhotonNetwork.playerList.Single(p => p.NickName == "bob"); }
        private static void Mode(string mode) { Engine.Find("GameModeSelection").GetComponent<GameModeController>().OnModeSelectionButtonClicked(mode); Engine.RunFrames(2); }

        /// <summary>ann signs in to the main menu.</summary>
        private void Open()
        {
            menu = TestServer.OpenMenu("ann");
            // Unity's Start takes the desired accuracy and update distance in metres.
            Input.location.Start(5f, 0f);
        }

        /// <summary>Once ann is in the lobby's room bob joins it; the race scene loads and runs its start sequence up to the shot.</summary>
        private static void Race()
        {
            // bob is added only after ann's room exists, so he joins that room.
            Assert.True(Engine.RunUntil(() => PhotonNetwork.room != null, 5));
            PhotonNetwork.AddRemotePlayer("bob");
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "GamePlay", 35));
            Engine.RunFrames(2);
            Assert.True(Engine.RunUntil(() => GameStateManager.gameState == State.Running, 20));
        }

        /// <summary>A user-vs-user race of 400 m from the lobby.</summary>
        private void UserRace()
        {
            Open();
            Mode("SingleRunVsOther");
            menu.OnSelectTrackButtonClicked(400);
            menu.OnUserLevelSelection(1);
            menu.OnGoButtonClicked();
            Race();
        }

        /// <summary>ann's runner is put on the line (as the catch-up after a lost connection does); returns her clock then.</summary>
        private static double Cross()
        {
            // A distance update of 400 puts ann's runner on the line of the 400 m track. The value
            // returned is her start clock once the start is over.
            EventManager.GetInstance().DispatchOnDistanceUpdate(400);
            Assert.True(Engine.RunUntil(() => SingletonManager.Instance.IsStartGameOver, 2));
            return Global.StartTime.DeltaMs;
        }

        [Fact]
        public void EachPlayersRunnerIsOnTheTrackTheOwnSendsItsLookAndFinishTimeTheRaceEndsWhenBothHaveFinishedAndAFinisherWhoLeavesStaysOnTheLine()
        {
            UserRace();
            PlayerController me = Global.Me.Character;
            // The local runner is named after the user, tagged PlayerPivot and owned by this
            // client.
            Assert.Equal(("ann", "PlayerPivot", true), (me.name, me.gameObject.tag, me.GetComponent<PhotonView>().isMine));
            PlayerController bob = Engine.Find("bob").GetComponent<PlayerController>();
            // bob's runner belongs to the other player, starts at x 6.3 and is kinematic, so
            // physics doesn't move it.
            Assert.Equal((false, 6.3f, true), (bob.GetComponent<PhotonView>().isMine, bob.transform.position.x, bob.GetComponent<Rigidbody>().isKinematic));
            Assert.Contains(bob.gameObject, RaceParticipants.GetInstance().participants);
            // The track marker's name uses bob's ID minus one. ID 2, for example, gives
            // "RunnerMarker1(Clone)".
            Assert.Equal((true, "RunnerMarker" + (Bob().ID - 1) + "(Clone)"), (bob.trackObject.activeInHierarchy, bob.trackObject.name));
            Assert.Same(me.GetComponent<UpdatePlayerDetailsMultiplayer>(), SingletonManager.Instance.myPlayer);
            Assert.Equal("flag_1", SingletonManager.Instance.myPlayer.characterInfo.male.flag.selectedPart);
            Assert.Equal(new[] { "ann", "bob" }, SingletonManager.Instance.playerUsrVSUsrReachedStatus.Keys);

            // ann finishes after 200 ms of real time and 11 s of engine time. Her time must be no
            // later than her clock at crossing.
            double crossed = Cross();
            Thread.Sleep(200);
            Engine.RunSeconds(11);
            Assert.True(Status("ann").isGameOver && Status("ann").rank == 1);
            Assert.InRange(double.Parse(Status("ann").time), 0, crossed);
            // The race keeps running while bob has not finished.
            Assert.Equal(State.Running, GameStateManager.gameState);
            Assert.False(Shown("SingleRunVsUserGameOver"));

            // bob finishing second ends the race and shows the game-over panel.
            FitnessRunPlayer.Program.Finish("bob", "99000");
            Assert.Equal((State.GameOver, 2), (GameStateManager.gameState, Status("bob").rank));
            Assert.True(Shown("SingleRunVsUserGameOver"));

            // Counts the exceptions first, so the check below shows that bob leaving adds none.
            // His finished runner stays at z 400 as "bob(Clone)".
            int exceptions = Engine.Exceptions.Count;
            PhotonNetwork.RemoveRemotePlayer(Bob());
            Engine.RunFrames(5);
            Assert.Null(Engine.Find("bob"));
            Assert.Equal((400f, exceptions), (Engine.Find("bob(Clone)").transform.position.z, Engine.Exceptions.Count));
        }

        [Fact]
        public void ADroppedRunnerBackWithinTheGraceIsWaitedForWithANewRunnerAndOneGoneFor45sIsDisqualifiedSoTheRaceEndsWithTheFinishers()
        {
            UserRace();
            // A drop marks bob as failed and not live, and removes his runner.
            PhotonNetwork.RemoveRemotePlayer(Bob());
            Assert.True(Status("bob").isConnectionfailed && !Status("bob").isLive && Engine.Find("bob") == null);
            Engine.RunSeconds(3);
            // bob comes back after 3 s, within the grace period, and gets a new runner owned by
            // the new player.
            PhotonNetwork.AddRemotePlayer("bob");
            Engine.RunFrames(1);
            Assert.Equal(Bob(), Engine.Find("bob").GetComponent<PhotonView>().owner);
            Cross();
            // 45 s after ann crosses, the returned bob is still live and not disqualified, so the
            // race goes on.
            Engine.RunSeconds(45);
            Assert.True(Status("ann").isGameOver && Status("bob").isLive && !Status("bob").isDisQualified);
            Assert.Equal(State.Running, GameStateManager.gameState);

            // After bob has been gone for 46 s he is disqualified, and the race ends with ann as
            // its only finisher.
            PhotonNetwork.RemoveRemotePlayer(Bob());
            Engine.RunSeconds(46);
            Assert.True(Status("bob").isDisQualified);
            Assert.Equal(State.GameOver, GameStateManager.gameState);
            Assert.True(Shown("SingleRunVsUserGameOver"));
        }

        [Fact]
        public void AfterItsOwnConnectionDropsTheGameRejoinsTheRoomAndPutsTheRunnerBackWhereItWas()
        {
            UserRace();
            // Moves ann to 150 m so the rejoin can be checked to restore that position.
            EventManager.GetInstance().DispatchOnDistanceUpdate(150);
            Engine.RunFrames(2);
            PlayerController before = Global.Me.Character;
            PhotonNetwork.Disconnect();
            // After the disconnect, the game is back in a room with a new runner for ann.
            Assert.True(Engine.RunUntil(() => PhotonNetwork.room != null && Global.Me.Character != before, 2));
            Engine.RunFrames(2);
            Assert.Equal(150, Global.Me.Character.transform.position.z);
            // The rejoin leaves exactly one local runner and both players in the room.
            Assert.Single(GameObject.FindGameObjectsWithTag("PlayerPivot"));
            Assert.Equal(2, PhotonNetwork.playerList.Length);
        }

        [Fact]
        public void AUserTournamentRunsItsRoundsToTheFinalWhoseFinishersShowInTheMenusResultsWithCongrats()
        {
            // A fresh server starts with no tournament state from other tests.
            server = TestServer.Use(fresh: true);
            Open();
            Mode("TournamentVsUser");
            menu.OnSelectTrackButtonClicked(400);
            Engine.RunFrames(2);
            Engine.Find("SelectionPanel").GetComponent<UIGameModeController>().OnClickRegister();
            Engine.RunFrames(2);
            menu.OnGoButtonClicked();
            menu.OnMainMenuButtonClicked();
            // Each pass plays one round. bob finishes at 61000 after ann, and game.over is sent
            // with the game ID, user ID and access token before returning to the menu.
            foreach (string round in new[] { "1", "Final" })
            {
                Mode("TournamentVsUser");
                Assert.True(Shown("TournamentBeginPanel"));
                Assert.Equal(round, SingletonManager.Instance.roundId);
                // What the begin panel's join button does; the tournament lobby then starts after 15 s of the phone's clock.
                menu.matchMakingPanel.SetActive(true);
                Thread.Sleep(15000);
                Race();

                Cross();
                FitnessRunPlayer.Program.Finish("bob", "61000");
                Engine.RunSeconds(11);
                Assert.True(Shown("TournamentVsUserGameOver"));
                Call("game.over&game_id=" + SingletonManager.Instance.gameID + "&userId=" + ServerAPIManager.Instance.userID + "&accessToken=" + ServerAPIManager.Instance.accessToken);
                GameUIController.Instance.OnMainMenuButtonClicked();
                Assert.Equal("MainMenu", Engine.ActiveScene);
                Engine.RunFrames(3);
                // Takes the controller of the rebuilt MainMenu scene.
                menu = UIManager.Instance.mainMenuController;
            }
            // After the final, opening the tournament mode shows the results with bob first and
            // ann second.
            Mode("TournamentVsUser");
            Assert.True(Shown("TournamentGameOver") && Shown("CONGRATS"));
            Transform rows = Engine.Find("TournamentResultRows").transform;
            Assert.Equal(new[] { "bob", "ann" }, Enumerable.Range(0, rows.childCount).Select(i => rows.GetChild(i).GetChild(1).GetComponent<Text>().text));
            Assert.Equal(("Tournament VS User : Final", "YOU CAME SECOND"), (Text("tournamentRoundTxt"), Text("playerRankDisplayTest")));
        }
    }
}
