using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using FitnessRun.GameServer;
using FitnessRun.UI;
using FitnessRunPlayer;
using Newtonsoft.Json.Linq;
using TournamentVsCpu;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace FitnessRun.Tests
{
    /// <summary>Jobs H1-H9: the tournament panels of the main menu as the player builds them, against the game-server stand-in.</summary>
    public class TournamentTests
    {
        private readonly Server server;
        /// <summary>
        /// Stays null until Open runs, so every test calls Open before using the menu.
        /// </summary>
        private MainMenuController menu;

        /// <summary>
        /// xUnit creates a new instance for each test, so this setup runs once per test and no
        /// engine state carries over between tests.
        /// </summary>
        public TournamentTests()
        {
            Engine.Reset();
            server = TestServer.Use();
            // MainMenu.Build is the builder the engine is given for the scene named "MainMenu".
            Engine.RegisterScene("MainMenu", MainMenu.Build);
        }

        /// <summary>
        /// Calls the server directly, bypassing the menu, as the signed-in user, and blocks on
        /// Result. Extra parameters ride inside the query, so
        /// "tournament.register&amp;tournament_id=1" becomes
        /// methodName=tournament.register&amp;tournament_id=1&amp;userId=…&amp;accessToken=…;
        /// nothing is escaped.
        /// </summary>
        private JToken Call(string query) { return JObject.Parse(new HttpClient().GetStringAsync(server.BaseUrl + "/rest.php?methodName=" + query + "&userId=" + ServerAPIManager.Instance.userID + "&accessToken=" + ServerAPIManager.Instance.accessToken).Result); }

        /// <summary>Registers a user of that gender and opens the menu signed in as "Runner123".</summary>
        private void Open(int gender = 1)
        {
            menu = TestServer.OpenMenu("Runner123", gender);
        }

        /// <summary>
        /// activeInHierarchy is false whenever any parent is inactive, so this checks what the
        /// player can actually see.
        /// </summary>
        private static bool Shown(string name) { return Engine.Find(name).activeInHierarchy; }
        private static string Text(string name) { return Engine.Find(name).GetComponent<Text>().text; }
        /// <summary>
        /// Clicks the mode button, then runs two frames so the panel switch has settled before the
        /// next assertion.
        /// </summary>
        private static void Mode(string mode) { Engine.Find("GameModeSelection").GetComponent<GameModeController>().OnModeSelectionButtonClicked(mode); Engine.RunFrames(2); }
        /// <summary>
        /// Returns the newest recorded request of that method for the current user; Enumerable.Last
        /// throws if there is none, which fails the test. All parameters are compared as strings.
        /// </summary>
        private Dictionary<string, string> Last(string method) { return server.Requests.Last(r => r.Method == method && r.Params["userId"] == ServerAPIManager.Instance.userID.ToString()).Params; }
        private static TournamentVsCpuController Cpu() { return TournamentVsCpuController.mInstance; }
        private static string[] Names(List<Text> labels) { return labels.Select(l => l.text).ToArray(); }
        /// <summary>
        /// A label counts as the user's only if the Image on its parent is exactly Color.red.
        /// </summary>
        private static bool Red(Text label) { return label.transform.parent.GetComponent<Image>().color.Equals(Color.red); }

        /// <summary>Groups of 8 as a finished round leaves them: the user at place meAt of group meGroup, AIs elsewhere.</summary>
        private static List<TournamentGroup> Draw(int groups, int meGroup, int meAt, SingletonManager.Round round)
        {
            // AI names are numbered g*8+j+2. For example, Draw(4, 2, 3, one) gives Group1 to
            // Group4 with Runner123 in slot 3 of Group3, while AI2 to AI33 fill every other slot
            // and AI21 is skipped. A single group is named "Final". Only the user's group gets
            // isMeGroup.
            return Enumerable.Range(0, groups).Select(g => new TournamentGroup(groups == 1 ? "Final" : "Group" + (g + 1), Enumerable.Range(0, 8)
                .Select(j => g == meGroup && j == meAt ? "Runner123" : "AI" + (g * 8 + j + 2)).ToList(), (SingletonManager.Groups)(g + 1), g == meGroup, round)).ToList();
        }

        /// <summary>
        /// Follows the player's path: mode, then track, then level, then starting the location
        /// service, then Go.
        /// </summary>
        private void CpuTournament(int track, int level)
        {
            Mode("TournamentVsCPU");
            menu.OnSelectTrackButtonClicked(track);
            menu.OnUserLevelSelection(level);
            Input.location.Start(5f, 0f);
            menu.OnGoButtonClicked();
            Engine.RunFrames(2);
        }

        [Fact]
        public void CpuTournamentGoDrawsThirtyTwoIntoFourGroupsWithTheUserMarkedAndItsGoLoadsTheRace()
        {
            Open();
            CpuTournament(800, 1);
            // Level 1 must read "Amateur", and the chart panel must be the newest screen on the
            // back stack.
            Assert.Equal(("MainMenuChartPanel", "800m", "Amateur"), (BackBtnController.Instance.screenHolder.Last().name, Text("SelectedDistance"), Text("SelectedDifficulty")));
            Assert.Equal(("4", "800"), (Last("game.create")["type"], Last("game.create")["distance"]));
            string[] names = Names(Cpu().RoundOnePlayersName);
            // Range(2, 31) gives AI2 to AI32, which with the user's cropped name makes 32 labels.
            // Order is ignored because the draw places players itself.
            Assert.Equal(new[] { "Runner1.." }.Concat(Enumerable.Range(2, 31).Select(n => "AI" + n)).OrderBy(n => n), names.OrderBy(n => n));
            Assert.Equal(new[] { "Runner1.." }, Cpu().RoundOnePlayersName.Where(Red).Select(l => l.text));
            List<TournamentGroup> groups = SingletonManager.Instance.RoundOneGropusList;
            // The labels run eight per group in order, so a user label at index 13 must sit in
            // group 1.
            Assert.Equal(Array.IndexOf(names, "Runner1..") / 8, groups.FindIndex(g => g.isMeGroup && g.membersName.Contains("Runner123")));
            Assert.Equal((4, 1), (groups.Count(g => g.membersName.Count == 8), groups.Count(g => g.isMeGroup)));
            Assert.False(Shown("RoundTwo") || Shown("ResetButton"));

            Cpu().OnclickGoFromMainMenu();
            Engine.RunFrames(2);
            Assert.Equal("GamePlay", Engine.ActiveScene);
        }

        [Fact]
        public void SavedBracketResumesOnGoAndResetAsksThenDeletesItAndDrawsAnew()
        {
            Open();
            // In both rounds the user is in slot 0 of group 0, so the user's first label in each
            // round must be red.
            List<TournamentGroup> roundOne = Draw(4, 0, 0, SingletonManager.Round.one), roundTwo = Draw(2, 0, 0, SingletonManager.Round.two);
            // The key is built from the distance and the difficulty name, so level 2 with track
            // 800 reads exactly this save.
            PlayerPrefs.SetString("GameSave800_SemiPro", JsonUtility.ToJson(new TournamentVsCpuDetails { qualifiedGroupsList = roundTwo, roundOneList = roundOne }));
            CpuTournament(800, 2);
            Assert.True(Shown("RoundTwo") && Shown("ResetButton") && !Shown("RoundThree"));
            // Round-two labels show the saved semifinal names, cropped, in group order.
            Assert.Equal(roundTwo.SelectMany(g => g.membersName).Select(SingletonManager.Instance.CropUsername), Names(Cpu().RoundTwoPlayersName));
            Assert.Equal((SingletonManager.Round.two, "SemiPro"), (SingletonManager.Instance.numberOfRound, Text("SelectedDifficulty")));
            Assert.True(Red(Cpu().RoundTwoPlayersName[0]) && Red(Cpu().RoundOnePlayersName[0]));

            menu.OnClickResetButton();
            Assert.Equal("TournamentReset-PopUp", BackBtnController.Instance.screenHolder.Last().name);
            // Escape closes the popup like the back button, and the save must survive it.
            Engine.PressKey(KeyCode.Escape);
            Engine.RunFrames(2);
            Assert.False(Shown("TournamentReset-PopUp"));
            Assert.True(PlayerPrefs.HasKey("GameSave800_SemiPro"));
            // Counted before confirming, so the check below proves the reset sends exactly one new
            // game.create.
            int creates = server.Requests.Count(r => r.Method == "game.create");
            menu.OnClickResetButton();
            menu.OnClickResetOk();
            Engine.RunFrames(2);
            Assert.False(PlayerPrefs.HasKey("GameSave800_SemiPro"));
            Assert.Equal((creates + 1, "4"), (server.Requests.Count(r => r.Method == "game.create"), Last("game.create")["type"]));
            Assert.True(Shown("MainMenuChartPanel") && !Shown("RoundTwo") && !Shown("ResetButton"));
            Assert.Equal(SingletonManager.Round.one, SingletonManager.Instance.numberOfRound);
        }

        [Fact]
        public void NextRoundKeepsTheUsersTopFourAndDrawsTheFinalAtOnceWhenTheUserIsOutThenGoCreatesTheNextRace()
        {
            Open();
            // Each case is (round, user's slot in Group3, expected index of the semifinal holding
            // the user, whether the final shows). In slot 3 the user makes the top four, in slot 6
            // the user is out, and in round three the user reaches the final.
            foreach (var (round, meAt, semiWithMe, final) in new[] { (SingletonManager.Round.two, 3, 1, false), (SingletonManager.Round.two, 6, -1, true), (SingletonManager.Round.three, 2, -1, true) })
            {
                // Closed first so that OnTournamentChartPanel rebuilds from the lists set below.
                menu.CloseTournamentChartPanel();
                SingletonManager.Instance.RoundOneGropusList = Draw(4, 2, meAt, SingletonManager.Round.one);
                SingletonManager.Instance.RoundTwoGropusList = Draw(2, 1, meAt, SingletonManager.Round.two);
                SingletonManager.Instance.numberOfRound = round;
                menu.OnTournamentChartPanel();
                if (round == SingletonManager.Round.two)
                {
                    Assert.Equal(semiWithMe, SingletonManager.Instance.RoundTwoGropusList.FindIndex(g => g.isMeGroup));
                    // With meAt 3, the first four names are AI18, AI19, AI20 and Runner123. They
                    // must move unchanged into the second semifinal.
                    Assert.Equal(SingletonManager.Instance.RoundOneGropusList[2].membersName.Take(4), SingletonManager.Instance.RoundTwoGropusList[1].membersName.Take(4));
                    Assert.Equal(meAt < 4 ? new[] { "Runner1.." } : new string[0], Cpu().RoundTwoPlayersName.Where(Red).Select(l => l.text));
                }
                // With the user out in round two, the final is drawn at once rather than waiting
                // for round three.
                Assert.Equal(final, Shown("RoundThree"));
                // The final always holds 8 players, and it counts as the user's group only when
                // the user placed in the top four.
                if (final) Assert.Equal((8, meAt < 4), (SingletonManager.Instance.RoundThereGropusList.Single().membersName.Count, SingletonManager.Instance.RoundThereGropusList[0].isMeGroup));
            }
            SingletonManager.Instance.gameDifficultySelected = Assets.Scripts.Entities.GameDifficulty.Hard;
            Cpu().OnclickGoFromGame();
            Engine.RunFrames(2);
            // Hard is expected to be sent as difficulty "3", with a distance of 400 for the next
            // race.
            Assert.Equal(("4", "400", "3"), (Last("game.create")["type"], Last("game.create")["distance"], Last("game.create")["difficulty_level"]));
            Assert.Equal("GamePlay", Engine.ActiveScene);
        }

        [Fact]
        public void TournamentListShowsOwnGenderRowsAndARowPickOpensTrackSelection()
        {
            Open(gender: 2);
            // Each case is (gender, expected title of the only row). Gender 3 expects no rows and
            // the alert instead.
            foreach (var (gender, title) in new[] { (2, "1. 800m  Semi-Pro"), (1, "1. 400m  Amateur"), (3, null) })
            {
                SingletonManager.Instance.gender = gender;
                // The alert is hidden before each pass so a leftover alert from the previous
                // gender cannot pass the check.
                menu.AlertPop.SetActive(false);
                menu.TournamentListPanel.SetActive(true);
                // Three frames give the list time to fetch and build its rows.
                Engine.RunFrames(3);
                Transform rows = Engine.Find("TournamentRows").transform;
                Assert.Equal(title == null ? 0 : 1, rows.childCount);
                Assert.Equal(title == null, Shown("AlertPopup"));
                Assert.Equal(title != null, Shown("TournamentList"));
                if (title != null) Assert.Equal(title, rows.GetChild(0).GetComponent<Tournament.Tournament>().titleTxt.text);
                else Assert.Equal("Currently no tournament is available", Text("AlertText"));
                menu.TournamentListPanel.SetActive(false);
            }
            SingletonManager.Instance.gender = 2;
            menu.TournamentListPanel.SetActive(true);
            Engine.RunFrames(3);
            var list = menu.TournamentListPanel.GetComponent<TournamentList>();
            // Confirming with no row picked must only show the alert.
            list.Conform();
            Assert.Equal("Please select Any One Tournament In the List", Text("AlertText"));
            var row = Engine.Find("TournamentRows").transform.GetChild(0).GetComponent<Tournament.Tournament>();
            Assert.StartsWith("Registration ends in ", row.registrationEndTime.text);
            // Picking the row opens track selection and stores that row's tournament id, which is
            // 2 for gender 2.
            row.OnClick();
            Assert.True(Shown("SelectionPanel") && !Shown("TournamentList"));
            Assert.Equal(2, SingletonManager.Instance.mTournamentInfo.tournament_id);
            menu.TournamentListPanel.SetActive(true);
            list.OnBackClick();
            Assert.True(Shown("HomePanel") && !Shown("TournamentList") && !Shown("RegisterButton"));
        }

        [Fact]
        public void UserTournamentOpensTrackSelectionUntilRegisteredThenTheBeginPanelWithTheTimeToStart()
        {
            Open();
            Mode("TournamentVsUser");
            Assert.True(Shown("SelectionPanel") && !Shown("TournamentBeginPanel"));
            menu.OnSelectTrackButtonClicked(400);
            Engine.RunFrames(2);
            // Registering for track 400 must send tournament_id "1" and clear the loading icon
            // afterwards.
            Engine.Find("SelectionPanel").GetComponent<UIGameModeController>().OnClickRegister();
            Engine.RunFrames(2);
            Assert.Equal("1", Last("tournament.register")["tournament_id"]);
            Assert.False(Shown("LoadingIcon"));
            menu.OnUserLevelSelection(2);
            Engine.RunFrames(2);
            Assert.False(Shown("RegisterButton"));

            // Choosing track 3000 after registering must not change the stored registration, which
            // is checked below.
            menu.OnMainMenuButtonClicked();
            menu.OnSelectTrackButtonClicked(3000);
            Mode("TournamentVsUser");
            Engine.RunFrames(1);
            Assert.True(Shown("TournamentBeginPanel"));
            // The track and round still come from the registration (400 and "1"), not from the
            // later choice of 3000.
            Assert.Equal((400f, "1"), (SingletonManager.Instance.trackSelected, SingletonManager.Instance.roundId));
            Assert.Equal((int)Call("tournament.getDetail")["responseMsg"]["game_id"], SingletonManager.Instance.gameID);
            // The countdown text must be a whole number between 3600 and 7200.
            Assert.InRange(int.Parse(Text("NextRoundTime")), 3600, 7200);
        }

        [Fact]
        public void UnregisterAndQuitSendTheirTypeAndARefusalShowsTheNetworkAlert()
        {
            Open();
            // Registers straight through the server so the begin panel has a registration to undo.
            Call("tournament.register&tournament_id=1");
            menu.TournamentBeginPanel.SetActive(true);
            Engine.RunFrames(2);
            var leave = menu.TournamentBeginPanel.GetComponent<TournamentUnRegisterController>();
            // Unregistering from this panel sends type "1", while TournamentQuit below sends type
            // "2".
            leave.TournamentRegisterApiCall(1);
            Engine.RunFrames(2);
            Assert.Equal(("1", "1"), (Last("tournament.unregister")["tournament_id"], Last("tournament.unregister")["type"]));
            Assert.False(Shown("LoadingIcon") || Shown("AlertPopup"));
            // After unregistering, getDetail must answer with code 238.
            Assert.Equal(238, (int)Call("tournament.getDetail")["responseCode"]);
            leave.TournamentQuit(1);
            Engine.RunFrames(2);
            Assert.Equal("2", Last("tournament.unregister")["type"]);
            // The quit request comes after the user is already unregistered and must end with the
            // network alert.
            Assert.Equal("Network Error! Please try again", Text("AlertText"));
        }

        [Fact]
        public void ActiveTournamentChainRegistersForTheOpenOneAndKeepsItsGameThenUnregisters()
        {
            Open();
            var calls = Engine.Find("TournamentApiCalls").GetComponent<TounamentApiCalllsHanduler>();
            calls.TOURNAMENT_GETACTIVE();
            // The chain runs across frames, so this polls until a game id arrives, with 5 as the
            // limit.
            Assert.True(Engine.RunUntil(() => SingletonManager.Instance.gameID != 0, 5));
            Dictionary<string, string> register = Last("tournament.register");
            Assert.Equal(("1", "1", "400", "1"), (register["tournament_id"], register["gender"], register["distance"], register["difficulty_level"]));
            Assert.Equal((1, 1), (SingletonManager.Instance.tournamentID, PlayerData.GetInstance().tournamentID));
            Assert.Equal("1", Last("tournament.getDetail").GetValueOrDefault("tournament_id"));
            Assert.Equal((int)Call("tournament.getDetail")["responseMsg"]["game_id"], SingletonManager.Instance.gameID);
            calls.TOURNAMENT_UNREGITER(1);
            Engine.RunFrames(2);
            // Unregistering by this route sends no type parameter at all, unlike the begin panel.
            Assert.False(Last("tournament.unregister").ContainsKey("type"));
            Assert.Equal(238, (int)Call("tournament.getDetail")["responseCode"]);
        }

        [Fact]
        public void UserTournamentFinalResultsListTheFinishersInOrderWithCongratsAndCloseToTheMenu()
        {
            Open();
            SingletonManager.Instance.roundId = "Final";
            // Only finished players are listed: cy is not game-over and must not appear. Rows are
            // ordered by rank, and the entry keyed "me" holds the user's name, which is what
            // produces "YOU CAME SECOND".
            SingletonManager.Instance.playerUsrVSUsrReachedStatus = new Dictionary<string, PlayerStatus>
            {
                { "bob", new PlayerStatus("bob", true, 1) { isGameOver = true, rank = 1, time = "61000" } },
                { "cy", new PlayerStatus("cy", true, 3) },
                { "me", new PlayerStatus("Runner123", true, 2) { isGameOver = true, rank = 2, time = "65000" } }
            };
            // The logo is hidden first so the last assertion proves that GoToMainMenu shows it
            // again.
            menu.DisableLogo();
            menu.TournamentGameOver.SetActive(true);
            Engine.RunFrames(2);
            Transform rows = Engine.Find("TournamentResultRows").transform;
            Assert.Equal(new[] { "bob", "Runner123" }, Enumerable.Range(0, rows.childCount).Select(i => rows.GetChild(i).GetChild(1).GetComponent<Text>().text));
            Assert.Equal(("Tournament VS User : Final", "YOU CAME SECOND"), (Text("tournamentRoundTxt"), Text("playerRankDisplayTest")));
            Assert.True(Shown("CONGRATS") && !Shown("NextRoundNotice"));
            menu.TournamentGameOver.GetComponent<TournamentGameOverRecord>().GoToMainMenu();
            Assert.True(Shown("Logo") && !Shown("TournamentGameOver"));
        }
    }
}
