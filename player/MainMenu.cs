// The start (not Unity): builds the main menu scene "MainMenu" as the scene would hold it. Each group of
// panels is made by its own small method called from Build; art is left blank.
using System;
using System.Collections.Generic;
using System.IO;
using FitnessRun.UI;
using UnityEngine;
using UnityEngine.UI;

namespace FitnessRunPlayer
{
    public static class MainMenu
    {
        /// <summary>Registered as the builder of scene "MainMenu": made inactive, wired, then shown, as a scene loads.</summary>
        public static void Build()
        {
            var canvas = new GameObject("MainMenuCanvas");
            canvas.SetActive(false);
            GameObject root = Panel("MainMenu", canvas, true, null);
            MainMenuController menu = root.AddComponent<MainMenuController>();
            Home(menu, canvas);
            Modes(menu, canvas);
            Screens(menu, canvas);
            Services(menu, root);
            Loading(menu, canvas);
            Alerts(menu, canvas);
            History(menu, canvas);
            Settings(menu, canvas);
            Tournaments(menu, canvas);
            Managers();
            canvas.SetActive(true);
        }

        /// <summary>Home: logo, coins, user name, the game history button with its two icons.</summary>
        static void Home(MainMenuController menu, GameObject canvas)
        {
            menu.logo = Panel("Logo", canvas, true, null);
            menu.UserNameTxt = Label("UserName", canvas, "");
            menu.setCoinValue = Label("CoinValue", canvas, "");
            menu.homePanel = Panel("HomePanel", canvas, false, null);
            menu.gameHistoryButton = Panel("GameHistoryButton", canvas, true, null);
            menu.gamehistoryPendingImg = Panel("HistoryPending", menu.gameHistoryButton, false, null);
            menu.gamehistoryCompletedImg = Panel("HistoryCompleted", menu.gameHistoryButton, false, null);
        }

        /// <summary>Mode selection (home's first child; the user-vs-user sub-menu its second) and track selection.</summary>
        static void Modes(MainMenuController menu, GameObject canvas)
        {
            menu.gameModeSelectionPanel = Panel("GameModeSelection", menu.homePanel, true, "SingleRun TournamentVsCPU SingleRunVsCPU TournamentVsUser SingleRunVsUsers Customize");
            menu.userVsUserMode = Panel("GameUsrVsUsrMode", menu.homePanel, false, "SingleRunVsFriends SingleRunVsOther");
            menu.trackSelectionPanel = Panel("SelectionPanel", canvas, false, "Tracks 400 800 1500 3000 5000 10000; levels 1 Amateur, 2 Semi-Pro, 3 Pro");
            menu.gameModeSelectionPanel.AddComponent<GameModeController>().trackSelectionPanel = menu.trackSelectionPanel;
            menu.panelTitle = Label("PanelTitle", menu.trackSelectionPanel, "");
            var register = menu.trackSelectionPanel.AddComponent<UIGameModeController>();
            register.tournamentRegisterController = menu.trackSelectionPanel.AddComponent<TournamentRegisterController>();
            register.registerButton = Panel("RegisterButton", menu.trackSelectionPanel, false, "Register");
            menu.TournamentBeginPanel = Panel("TournamentBeginPanel", canvas, false, null);
            menu.TournamentGameOver = Panel("TournamentGameOver", canvas, false, null);
        }

        /// <summary>The top menu's screens, blank here until their areas fill them.</summary>
        static void Screens(MainMenuController menu, GameObject canvas)
        {
            menu.leaderBoardPanel = LeaderBoard(Panel("LeaderBoardPanel", canvas, false, null));
            menu.interactionPanel = Panel("InteractionPanel", canvas, false, null);
            menu.StorePanelPanel = Panel("StorePanel", canvas, false, null);
            menu.CharacterCustomizationPanel = Panel("CharacterCustomization", canvas, false, null);
            menu.RecordPanelPanel = Panel("RecordPanel", canvas, false, null);
            menu.matchMakingPanel = Panel("MatchMaking", canvas, false, null);
            menu.TournamentVsCPUChartPanel = Panel("MainMenuChartPanel", canvas, false, null);
        }

        /// <summary>The server calls on the menu's object; the store's three price labels; game.create on an object kept into the race.</summary>
        static void Services(MainMenuController menu, GameObject root)
        {
            root.AddComponent<UserGetDetailController>();
            root.AddComponent<UserGetDetial>();
            menu.mInventoryGetMasterListController = root.AddComponent<InventoryGetMasterListController>();
            menu.mInventoryUserListController = root.AddComponent<InventoryUserListController>();
            menu.mIAPService = root.AddComponent<IAPService>();
            menu.mIAPService.productPrice = new List<Text>();
            for (int i = 0; i < 3; i++) menu.mIAPService.productPrice.Add(Label("Price" + i, menu.StorePanelPanel, ""));
            var game = new GameObject("GameCreateController");
            game.AddComponent<DontDestroyOnLoad>();
            menu.mGameCreateController = game.AddComponent<GameCreateController>();
            root.AddComponent<CheckInternet>().popup = Panel("NoInternetPopup", root.transform.parent.gameObject, false, "No internet connection.");
            string data = Path.Combine(AppContext.BaseDirectory, "Data");
            menu.amateurSpeedListTextAsset = new TextAsset(File.ReadAllText(Path.Combine(data, "amateurSpeedList.json")));
            menu.semiProSpeedListTextAsset = new TextAsset(File.ReadAllText(Path.Combine(data, "semiProSpeedList.json")));
            menu.proSpeedListTextAsset = new TextAsset(File.ReadAllText(Path.Combine(data, "proSpeedList.json")));
        }

        /// <summary>The loading icon, and the loading panel that loads its scene when shown.</summary>
        static void Loading(MainMenuController menu, GameObject canvas)
        {
            menu.loadingIcon = Panel("LoadingIcon", canvas, false, "Loading...");
            menu.loadingPanel = Panel("LoadingPanel", canvas, false, null);
            menu.loadingPanel.AddComponent<LoadSceneController>();
        }

        /// <summary>The alert, and the back key's quit and feedback prompts.</summary>
        static void Alerts(MainMenuController menu, GameObject canvas)
        {
            menu.AlertPop = Panel("AlertPopup", canvas, false, null);
            menu.AlertPop.AddComponent<AlertController>().alertText = Label("AlertText", menu.AlertPop, "");
            menu.alertImage = Panel("AlertImage", menu.AlertPop, true, null);
            var back = canvas.AddComponent<BackBtnController>();
            back.screenHolder = new List<GameObject> { menu.homePanel };
            back.quitPanel = Panel("QuitPanel", canvas, false, "Do you want to quit?");
            back.feedbackPanel = Panel("FeedbackPanel", canvas, false, null);
            back.feedbackPanel.AddComponent<FeedBackFormController>();
            back.feedbackLikePanel = Panel("FeedBackSystem", back.feedbackPanel, false, "Do you enjoy FitnessRun?");
            back.feedbackReplyPanel = Panel("FeedbackReplyPanel", back.feedbackPanel, false, "Tell us what to make better.");
            back.feedbackPanel.AddComponent<FeedbackSystem>().replyText = Input("ReplyText", back.feedbackReplyPanel);
        }

        /// <summary>The last race's result screen, its rows made from a row prefab (rank, name, time).</summary>
        static void History(MainMenuController menu, GameObject canvas)
        {
            menu.resultScreen = Panel("GameResult", canvas, false, null);
            var history = menu.resultScreen.AddComponent<GameHistory>();
            history.distanTxt = Label("ResultDistance", menu.resultScreen, "");
            history.difficultyTxt = Label("ResultDifficulty", menu.resultScreen, "");
            history.labsTimeText = Label("ResultTime", menu.resultScreen, "");
            history.ScrollParentTransform = Panel("ResultRows", menu.resultScreen, true, null).transform;
            history.memberStatusPrefab = Panel("ResultRow", Panel("Prefabs", canvas, false, null), true, null);
            foreach (string cell in new[] { "Rank", "Name", "Time" }) Label(cell, history.memberStatusPrefab, "");
        }

        /// <summary>Settings, and the credits reached from it.</summary>
        static void Settings(MainMenuController menu, GameObject canvas)
        {
            menu.settingsPanel = Panel("Settings", canvas, false, null);
            menu.CreditsScreenPanel = Panel("Credit", canvas, false, "FitnessRun credits");
            var credits = menu.CreditsScreenPanel.AddComponent<CreditsController>();
            credits.settingsPanel = menu.settingsPanel;
            credits.settingsText = Panel("SettingsText", menu.settingsPanel, true, "Settings");
        }

        /// <summary>The managers kept across scenes (a later copy destroys itself): analytics, and sounds with one source per clip.</summary>
        static void Managers()
        {
            new GameObject("AnalyticsController").AddComponent<AnalyticsController>();
            var audio = new GameObject("GenericAudioManager");
            audio.SetActive(false);
            GenericAudioManager manager = audio.AddComponent<GenericAudioManager>();
            foreach (var field in typeof(GenericAudioManager).GetFields())
                if (field.FieldType == typeof(AudioSource)) field.SetValue(manager, audio.AddComponent<AudioSource>());
            audio.SetActive(true);
        }

        /// <summary>The leaderboards: medal and time tabs, a view each with its distance tabs (child 0; a tab's child 1 marks it) and one
        /// grid per distance, row prefabs (rank, flag, name, gold, silver, bronze, points / time), the own bars, difficulty and gender toggles.</summary>
        static GameObject LeaderBoard(GameObject panel)
        {
            var board = panel.AddComponent<LeaderBoardController>();
            board.MedalSelectObject = Panel("MedalsTabOn", panel, true, "Medals");
            board.MedalUnSelectObject = Panel("MedalsTabOff", panel, false, "Medals");
            board.TimeSelectObject = Panel("TimeTabOn", panel, false, "Time");
            board.TimeUnSelectObject = Panel("TimeTabOff", panel, true, "Time");
            board.MedalsPanel = Panel("MedalsPanel", panel, true, null);
            board.TimesPanel = Panel("TimesPanel", panel, false, null);
            foreach (string view in new[] { "", "Time" })
            {
                GameObject parent = view == "" ? board.MedalsPanel : board.TimesPanel, tabs = Panel(view + "DistanceTabs", parent, true, null);
                foreach (int m in new[] { 400, 800, 1500, 3000, 5000, 10000 })
                {
                    Panel(view + "Tab" + m + "On", Panel(view + "Tab" + m, tabs, true, m + " m"), false, null);
                    GameObject distance = Panel(view + "Distance" + m + "MPanel", parent, m == 400, null);
                    typeof(LeaderBoardController).GetField(view + "Distance" + m + "MPanel").SetValue(board, distance);
                    typeof(LeaderBoardController).GetField(view + "ScrollRectTransform" + m + "M").SetValue(board, Panel(view + "Rows" + m, distance, true, null).transform);
                }
            }
            GameObject prefabs = Panel("LeaderBoardPrefabs", panel, false, null);
            board.playerstatusPrefab = Row("MedalRow", prefabs, "Rank Flag Name Gold Silver Bronze Points");
            board.TimePlayerstatusPrefab = Row("TimeRow", prefabs, "Rank Flag Name Time");
            board.UserStatus = Row("UserStatus", panel, "rank name gold silver bronze point");
            board.timeUserStatus = Row("TimeUserStatus", panel, "Rank Name Time");
            board.timeUserStatus.SetActive(false);
            GameObject difficulty = Panel("DifficultyToggles", panel, true, null), gender = Panel("GenderToggles", panel, true, null);
            board.AmateurToggle = Toggle("AmateurToggle", difficulty, "Amateur");
            board.AmateurToggle.isOn = true;
            board.semiProToggle = Toggle("SemiProToggle", difficulty, "Semi-Pro");
            board.proToggle = Toggle("ProToggle", difficulty, "Pro");
            board.maleToggle = Toggle("MaleToggle", gender, "Male");
            board.femaleToggle = Toggle("FemaleToggle", gender, "Female");
            board.loadingIcon = Panel("LeaderBoardLoading", panel, false, "Loading...");
            board.noDataAvailable = Label("NoDataAvailable", panel, "No data available");
            board.noDataAvailable.gameObject.SetActive(false);
            board.blankImage = new GameObject("BlankFlag").AddComponent<RawImage>();
            board.blankImage.transform.SetParent(prefabs.transform, false);
            return panel;
        }

        /// <summary>A row of cells (a RawImage for "Flag", a Text else) in the given order.</summary>
        private static GameObject Row(string name, GameObject parent, string cells)
        {
            GameObject row = Panel(name, parent, true, null);
            foreach (string cell in cells.Split(' '))
                if (cell == "Flag") new GameObject(cell).AddComponent<RawImage>().transform.SetParent(row.transform, false);
                else Label(cell, row, "-");
            return row;
        }

        /// <summary>A toggle with its label, in its parent's toggle group.</summary>
        private static Toggle Toggle(string name, GameObject group, string text)
        {
            var toggle = Panel(name, group, true, text).AddComponent<Toggle>();
            toggle.group = group.GetComponent<ToggleGroup>() ?? group.AddComponent<ToggleGroup>();
            return toggle;
        }

        /// <summary>The tournaments: the CPU bracket (32 name slots in four groups of 8, 16 in two, the final's 8) with its reset
        /// prompt, the user tournaments' list with its row prefab, the begin panel (time to start, unregister/quit), the results
        /// of a round against users, and the active-tournament calls.</summary>
        static void Tournaments(MainMenuController menu, GameObject canvas)
        {
            GameObject chart = menu.TournamentVsCPUChartPanel, prefabs = Panel("TournamentPrefabs", canvas, false, null);
            var cpu = chart.AddComponent<TournamentVsCpu.TournamentVsCpuController>();
            cpu.mGameCreateController = menu.mGameCreateController;
            cpu.SelectedDistace = Label("SelectedDistance", chart, "");
            cpu.SelectedDifficulty = Label("SelectedDifficulty", chart, "");
            (cpu.redRef = Panel("RedRef", prefabs, true, null).AddComponent<Image>()).color = Color.red;
            (cpu.greyref = Panel("GreyRef", prefabs, true, null).AddComponent<Image>()).color = new Color(0.5f, 0.5f, 0.5f);
            cpu.RoundOnePlayersName = Bracket(cpu.RoundOnePanel = Panel("RoundOne", chart, false, "Round 1"), "Group1 Group2 Group3 Group4");
            cpu.RoundTwoPlayersName = Bracket(cpu.RoundTwoPanel = Panel("RoundTwo", chart, false, "Round 2"), "Group1 Group2");
            cpu.RoundThreePlayersName = Bracket(cpu.RoundThreePanel = Panel("RoundThree", chart, false, "Final"), "Final");
            cpu.resetButton = Panel("ResetButton", chart, false, "Reset");
            menu.tournamentResetPopUp = Panel("TournamentReset-PopUp", canvas, false, "Your tournament progress will be lost. Reset?");

            menu.TournamentListPanel = Panel("TournamentList", canvas, false, "Tournaments");
            var list = menu.TournamentListPanel.AddComponent<TournamentList>();
            list.ScrollObject = Panel("TournamentRows", menu.TournamentListPanel, true, null).transform;
            list.TounamentPrefab = Panel("TournamentRow", prefabs, true, null);
            var row = list.TounamentPrefab.AddComponent<FitnessRun.Tournament.Tournament>();
            row.titleTxt = Label("Title", list.TounamentPrefab, "");
            row.registrationEndTime = Label("RegistrationEnds", list.TounamentPrefab, "");
            row.tournamentStartTime = Label("StartsAt", list.TounamentPrefab, "");

            menu.TournamentBeginPanel.AddComponent<TournamentNextRoundHaduler>().remainingTime = Label("NextRoundTime", menu.TournamentBeginPanel, "");
            menu.TournamentBeginPanel.AddComponent<TournamentUnRegisterController>();
            Panel("TournamentApiCalls", canvas, true, null).AddComponent<TounamentApiCalllsHanduler>();

            GameObject over = menu.TournamentGameOver;
            var record = over.AddComponent<TournamentGameOverRecord>();
            foreach (var field in typeof(TournamentGameOverRecord).GetFields())
                if (field.FieldType == typeof(Text) && field.Name != "qualifiedText" && field.Name != "numberOfRound") field.SetValue(record, Label(field.Name, over, ""));
            record.CONGRATSTxt = Panel("CONGRATS", over, false, "CONGRATS");
            record.noticeText = Panel("NextRoundNotice", over, false, "Wait for the next round");
            record.ScrollParentTransform = Panel("TournamentResultRows", over, true, null).transform;
            record.memberStatusPrefab = Panel("TournamentResultRow", prefabs, true, null);
            record.memberStatusPrefab.AddComponent<Image>();
            foreach (string cell in new[] { "Rank", "Name", "Label", "Time" }) Label(cell, record.memberStatusPrefab, "");
        }

        /// <summary>A bracket round: per group 8 slots (an Image each, the colour marking the user) with a name label, in blocks of 8.</summary>
        static List<Text> Bracket(GameObject round, string groups)
        {
            var names = new List<Text>();
            foreach (string group in groups.Split(' '))
            {
                GameObject g = Panel(group, round, true, null);
                for (int i = 0; i < 8; i++)
                {
                    GameObject slot = Panel("Slot" + i, g, true, null);
                    slot.AddComponent<Image>();
                    names.Add(Label("Name", slot, ""));
                }
            }
            return names;
        }

        private static GameObject Panel(string name, GameObject parent, bool active, string text)
        {
            var panel = new GameObject(name);
            panel.transform.SetParent(parent.transform, false);
            panel.SetActive(active);
            if (text != null) Label(name + "Text", panel, text);
            return panel;
        }

        private static Text Label(string name, GameObject parent, string text)
        {
            var label = new GameObject(name).AddComponent<Text>();
            label.transform.SetParent(parent.transform, false);
            label.text = text;
            return label;
        }

        private static InputField Input(string name, GameObject parent)
        {
            var field = new GameObject(name).AddComponent<InputField>();
            field.transform.SetParent(parent.transform, false);
            return field;
        }
    }
}
