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
            Managers();
            Social(menu, canvas);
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
            menu.leaderBoardPanel = Panel("LeaderBoardPanel", canvas, false, null);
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

        /// <summary>Online play: the lobby on the MatchMaking panel (a PhotonView carries its start), the Facebook friend
        /// picker (also on the game.create object, whose reply sends the invites), the challenge alert and the push
        /// messages behind it, the share upload on the interaction panel.</summary>
        static void Social(MainMenuController menu, GameObject canvas)
        {
            GameObject lobby = menu.matchMakingPanel;
            lobby.AddComponent<PhotonView>();
            var call = lobby.AddComponent<RandomUserCall>();
            call.ModeText = Label("LobbyMode", lobby, "");
            call.titleText = Label("LobbyTitle", lobby, "");
            call.timeText = Label("LobbyTime", lobby, "");
            call.playerCountShow = Label("LobbyPlayers", lobby, "");
            call.roomID = Label("LobbyRoom", lobby, "");
            call.userName = Label("LobbyUser", lobby, "");
            call.roomCreationGameObject = Panel("RoomCreation", lobby, false, null);
            call.waitingPanel = Panel("WaitingPanel", lobby, false, null);
            call.Characters = new GameObject[3];
            for (int i = 0; i < 3; i++) (call.Characters[i] = Panel("LobbyRunner" + i, call.waitingPanel, false, null)).AddComponent<Animator>();
            call.backButton = Panel("LobbyBack", lobby, false, "Back");
            call.retryButtonGroup = Panel("RetryButtonGroup", lobby, false, "Retry");
            call.exitLobbyPopUp = menu.exitLobbyPopUp = Panel("ExitLobby-PopUp", lobby, false, "Do you want to leave the lobby?");

            menu.facebookInviteScreen = Panel("FacebookInviteScreen", canvas, true, null);
            menu.friendInviteSelectionPanel = Panel("FacebookFriendInvitePanel", menu.facebookInviteScreen, false, "Facebook ids of the friends to invite, separated by commas");
            InputField ids = Input("FriendIds", menu.friendInviteSelectionPanel);
            foreach (GameObject holder in new[] { menu.facebookInviteScreen, menu.mGameCreateController.gameObject })
            {
                var picker = holder.AddComponent<FrientInviteManager>();
                picker.friendIdsInput = ids;
                picker.friendInviteAPIController = holder.AddComponent<FriendInviteAPIController>();
            }

            menu.notificationAlert = Panel("NotificationAlert", canvas, false, null);
            menu.NotificationAlertTilte = Label("NotificationAlertTitle", menu.notificationAlert, "");
            menu.mGameGetDetailController = menu.gameObject.AddComponent<GameGetDetailController>();
            new GameObject("NotificationController").AddComponent<NotificationController>();

            menu.interactionPanel.AddComponent<FbShare_UploadController>().obj = menu.interactionPanel.AddComponent<InteractionScreen>();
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
