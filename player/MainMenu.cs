// The start (not Unity): builds the main menu scene "MainMenu" as the scene would hold it. Each group of
// panels is made by its own small method called from Build; art is left blank.
using System;
using System.Collections.Generic;
using System.IO;
using FitnessRun.UI;
using UnityEngine;
using UnityEngine.UI;
using static FitnessRunPlayer.OpeningScreen;

namespace FitnessRunPlayer
{
    /// <summary>
    /// Builds the main menu's object tree in code; Build is the only public member, and each other
    /// method fills fields of the MainMenuController or of components hung beneath the canvas.
    /// </summary>
    public static class MainMenu
    {
        /// <summary>Registered as the builder of scene "MainMenu": made inactive, wired, then shown, as a scene loads.</summary>
        public static void Build()
        {
            // The canvas stays inactive while everything below it is added and wired; Unity runs
            // Awake and OnEnable of components under an inactive object only once it becomes
            // active, so the controllers first see their fields already set.
            var canvas = new GameObject("MainMenuCanvas");
            canvas.SetActive(false);
            // The menu controller lives on this root panel, so menu.gameObject and
            // menu.GetComponent reach this object; Services later adds the server controllers here
            // too.
            GameObject root = Panel("MainMenu", canvas, true, null);
            MainMenuController menu = root.AddComponent<MainMenuController>();
            // The order of these calls matters: Home sets homePanel, which Modes and Alerts parent
            // into; Modes and Screens create the panels that Tournaments, StoreAndCustomization
            // and Social fill; Services creates the game-create and inventory controllers those
            // later steps read back from the menu.
            Home(menu, canvas);
            Modes(menu, canvas);
            // Screens must run before Services, which puts the store price labels under
            // StorePanelPanel, and before StoreAndCustomization and Social, which read
            // CharacterCustomizationPanel, matchMakingPanel and interactionPanel.
            Screens(menu, canvas);
            Services(menu, root);
            Loading(menu, canvas);
            Alerts(menu, canvas);
            History(menu, canvas);
            Settings(menu, canvas);
            Tournaments(menu, canvas);
            StoreAndCustomization(menu, canvas);
            // The audio manager and analytics controller are new root objects outside the canvas,
            // so they are active as soon as they are made; the race scene's builder calls the same
            // method, so each run of either builder makes another set.
            GamePlay.Keepers();
            Social(menu, canvas);
            // Switching the canvas on last activates the whole tree at once, after every reference
            // has been assigned.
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
            // Both history icons are children of the button and are flagged false, unlike the
            // button itself.
            menu.gamehistoryPendingImg = Panel("HistoryPending", menu.gameHistoryButton, false, null);
            menu.gamehistoryCompletedImg = Panel("HistoryCompleted", menu.gameHistoryButton, false, null);
        }

        /// <summary>Mode selection (home's first child; the user-vs-user sub-menu its second) and track selection.</summary>
        static void Modes(MainMenuController menu, GameObject canvas)
        {
            // Both mode panels go under homePanel, so Home must already have run; the mode names
            // are passed as one string of panel text.
            menu.gameModeSelectionPanel = Panel("GameModeSelection", menu.homePanel, true, "SingleRun TournamentVsCPU SingleRunVsCPU TournamentVsUser SingleRunVsUsers Customize");
            menu.userVsUserMode = Panel("GameUsrVsUsrMode", menu.homePanel, false, "SingleRunVsFriends SingleRunVsOther");
            menu.trackSelectionPanel = Panel("SelectionPanel", canvas, false, "Tracks 400 800 1500 3000 5000 10000; levels 1 Amateur, 2 Semi-Pro, 3 Pro");
            // The mode panel's controller is handed the track selection panel, so the track panel
            // is made first.
            menu.gameModeSelectionPanel.AddComponent<GameModeController>().trackSelectionPanel = menu.trackSelectionPanel;
            menu.panelTitle = Label("PanelTitle", menu.trackSelectionPanel, "");
            // The mode controller and the tournament register controller share the track selection
            // panel, and the first is given the second along with the register button made beneath
            // that panel.
            var register = menu.trackSelectionPanel.AddComponent<UIGameModeController>();
            register.tournamentRegisterController = menu.trackSelectionPanel.AddComponent<TournamentRegisterController>();
            register.registerButton = Panel("RegisterButton", menu.trackSelectionPanel, false, "Register");
            // These two tournament panels are only created here; Tournaments later adds the
            // next-round, unregister and result-record components to them.
            menu.TournamentBeginPanel = Panel("TournamentBeginPanel", canvas, false, null);
            menu.TournamentGameOver = Panel("TournamentGameOver", canvas, false, null);
        }

        /// <summary>The top menu's screens, blank here until their areas fill them.</summary>
        static void Screens(MainMenuController menu, GameObject canvas)
        {
            // LeaderBoard and Records return the panel they were given, so each menu field
            // receives the panel itself with its controller already attached.
            menu.leaderBoardPanel = LeaderBoard(Panel("LeaderBoardPanel", canvas, false, null));
            menu.interactionPanel = Panel("InteractionPanel", canvas, false, null);
            menu.StorePanelPanel = Panel("StorePanel", canvas, false, null);
            menu.CharacterCustomizationPanel = Panel("CharacterCustomization", canvas, false, null);
            menu.RecordPanelPanel = Records(Panel("RecordPanel", canvas, false, null));
            menu.matchMakingPanel = Panel("MatchMaking", canvas, false, null);
            // Tournaments later hangs the CPU bracket on this chart panel, and Social fills
            // matchMakingPanel and interactionPanel.
            menu.TournamentVsCPUChartPanel = Panel("MainMenuChartPanel", canvas, false, null);
        }

        /// <summary>The server calls on the menu's object; the store's three price labels; game.create on an object kept into the race.</summary>
        static void Services(MainMenuController menu, GameObject root)
        {
            // Both user-detail components go on the menu's own object; StoreAndCustomization later
            // finds the first one through menu.GetComponent, so it has to stay on this object.
            root.AddComponent<UserGetDetailController>();
            root.AddComponent<UserGetDetial>();
            menu.mInventoryGetMasterListController = root.AddComponent<InventoryGetMasterListController>();
            menu.mInventoryUserListController = root.AddComponent<InventoryUserListController>();
            menu.mIAPService = root.AddComponent<IAPService>();
            menu.mIAPService.productPrice = new List<Text>();
            // Three labels, Price0 to Price2, go under the store panel in list order; that panel
            // comes from Screens.
            for (int i = 0; i < 3; i++) menu.mIAPService.productPrice.Add(Label("Price" + i, menu.StorePanelPanel, ""));
            // This object is a new root outside the canvas, so it is active at once and its
            // components start during this call, before the rest of the menu is wired; the race's
            // cheat panel looks for an existing GameCreateController with FindObjectOfType and
            // builds its own only when none is found.
            var game = new GameObject("GameCreateController");
            game.AddComponent<DontDestroyOnLoad>();
            menu.mGameCreateController = game.AddComponent<GameCreateController>();
            // The no-internet popup is parented to the root panel's parent, beside the menu rather
            // than inside it.
            root.AddComponent<CheckInternet>().popup = Panel("NoInternetPopup", root.transform.parent.gameObject, false, "No internet connection.");
            // The speed lists are read from a Data folder under the application's base directory;
            // File.ReadAllText throws if any of the three JSON files is missing, which ends Build
            // with the canvas still inactive.
            string data = Path.Combine(AppContext.BaseDirectory, "Data");
            // Each file's full text becomes the TextAsset for one difficulty level: amateur,
            // semi-pro and pro.
            menu.amateurSpeedListTextAsset = new TextAsset(File.ReadAllText(Path.Combine(data, "amateurSpeedList.json")));
            menu.semiProSpeedListTextAsset = new TextAsset(File.ReadAllText(Path.Combine(data, "semiProSpeedList.json")));
            menu.proSpeedListTextAsset = new TextAsset(File.ReadAllText(Path.Combine(data, "proSpeedList.json")));
        }

        /// <summary>The loading icon, and the loading panel that loads its scene when shown.</summary>
        static void Loading(MainMenuController menu, GameObject canvas)
        {
            menu.loadingIcon = Panel("LoadingIcon", canvas, false, "Loading...");
            menu.loadingPanel = Panel("LoadingPanel", canvas, false, null);
            // No levelName is set on this LoadSceneController, while the race scene's loading
            // panel is given "MainMenu".
            menu.loadingPanel.AddComponent<LoadSceneController>();
        }

        /// <summary>The alert, and the back key's quit and feedback prompts.</summary>
        static void Alerts(MainMenuController menu, GameObject canvas)
        {
            menu.AlertPop = Panel("AlertPopup", canvas, false, null);
            // The alert controller is given the label under the same popup; the alert image is
            // another child of the popup, flagged true.
            menu.AlertPop.AddComponent<AlertController>().alertText = Label("AlertText", menu.AlertPop, "");
            menu.alertImage = Panel("AlertImage", menu.AlertPop, true, null);
            // The back-key controller sits on the canvas itself, and its screen list starts with
            // the home panel only.
            var back = canvas.AddComponent<BackBtnController>();
            back.screenHolder = new List<GameObject> { menu.homePanel };
            back.quitPanel = Panel("QuitPanel", canvas, false, "Do you want to quit?");
            back.feedbackPanel = Panel("FeedbackPanel", canvas, false, null);
            back.feedbackPanel.AddComponent<FeedBackFormController>();
            back.feedbackLikePanel = Panel("FeedBackSystem", back.feedbackPanel, false, "Do you enjoy FitnessRun?");
            back.feedbackReplyPanel = Panel("FeedbackReplyPanel", back.feedbackPanel, false, "Tell us what to make better.");
            // The reply field is built by the Input helper and handed to the feedback system on
            // the feedback panel, the same layout the race scene builds under its results.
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
            // Rows are parented under ResultRows, while the row template lives under a separate
            // Prefabs panel flagged false, so the template is not among the rows.
            history.ScrollParentTransform = Panel("ResultRows", menu.resultScreen, true, null).transform;
            history.memberStatusPrefab = Panel("ResultRow", Panel("Prefabs", canvas, false, null), true, null);
            // The template gets three text cells, Rank, Name and Time, each starting empty.
            foreach (string cell in new[] { "Rank", "Name", "Time" }) Label(cell, history.memberStatusPrefab, "");
        }

        /// <summary>Settings, and the credits reached from it.</summary>
        static void Settings(MainMenuController menu, GameObject canvas)
        {
            menu.settingsPanel = Panel("Settings", canvas, false, null);
            menu.CreditsScreenPanel = Panel("Credit", canvas, false, "FitnessRun credits");
            // The credits controller keeps the settings panel and a settings text panel created
            // inside it.
            var credits = menu.CreditsScreenPanel.AddComponent<CreditsController>();
            credits.settingsPanel = menu.settingsPanel;
            credits.settingsText = Panel("SettingsText", menu.settingsPanel, true, "Settings");
        }

        /// <summary>The leaderboards: medal and time tabs, a view each with its distance tabs (child 0; a tab's child 1 marks it) and one
        /// grid per distance, row prefabs (rank, flag, name, gold, silver, bronze, points / time), the own bars, difficulty and gender toggles.</summary>
        static GameObject LeaderBoard(GameObject panel)
        {
            var board = panel.AddComponent<LeaderBoardController>();
            // Each tab has an On and an Off panel; of the four, only Medals-on and Time-off are
            // flagged true, matching the medals view being the one flagged true.
            board.MedalSelectObject = Panel("MedalsTabOn", panel, true, "Medals");
            board.MedalUnSelectObject = Panel("MedalsTabOff", panel, false, "Medals");
            board.TimeSelectObject = Panel("TimeTabOn", panel, false, "Time");
            board.TimeUnSelectObject = Panel("TimeTabOff", panel, true, "Time");
            board.MedalsPanel = Panel("MedalsPanel", panel, true, null);
            board.TimesPanel = Panel("TimesPanel", panel, false, null);
            // Two passes build the medals view (prefix "") and the time view (prefix "Time"); the
            // prefix also starts the controller field names set by reflection below.
            foreach (string view in new[] { "", "Time" })
            {
                // parent is the view panel; tabs is its DistanceTabs or TimeDistanceTabs child,
                // created before the distance panels so it comes first among the view's children.
                GameObject parent = view == "" ? board.MedalsPanel : board.TimesPanel, tabs = Panel(view + "DistanceTabs", parent, true, null);
                foreach (int m in new[] { 400, 800, 1500, 3000, 5000, 10000 })
                {
                    // Each distance tab, for example "Tab800" with text "800 m", gets an "On"
                    // child flagged false.
                    Panel(view + "Tab" + m + "On", Panel(view + "Tab" + m, tabs, true, m + " m"), false, null);
                    // The 400 m panel is the only distance panel flagged true; the other five in
                    // each view are flagged false.
                    GameObject distance = Panel(view + "Distance" + m + "MPanel", parent, m == 400, null);
                    // Field names are built from prefix and distance: for view "Time" and 1500
                    // this sets TimeDistance1500MPanel and TimeScrollRectTransform1500M. GetField
                    // returns null for a name the controller lacks, and SetValue on that null
                    // throws, so all twelve panel fields and all twelve transform fields must
                    // exist as public fields.
                    typeof(LeaderBoardController).GetField(view + "Distance" + m + "MPanel").SetValue(board, distance);
                    typeof(LeaderBoardController).GetField(view + "ScrollRectTransform" + m + "M").SetValue(board, Panel(view + "Rows" + m, distance, true, null).transform);
                }
            }
            GameObject prefabs = Panel("LeaderBoardPrefabs", panel, false, null);
            // The row templates go under LeaderBoardPrefabs, flagged false; Row makes the "Flag"
            // cell a RawImage and every other cell a text starting as "-".
            board.playerstatusPrefab = Row("MedalRow", prefabs, "Rank Flag Name Gold Silver Bronze Points");
            board.TimePlayerstatusPrefab = Row("TimeRow", prefabs, "Rank Flag Name Time");
            // The own-status bars sit directly on the panel; UserStatus's cells are lower-case and
            // include no "Flag", so all six become text cells.
            board.UserStatus = Row("UserStatus", panel, "rank name gold silver bronze point");
            board.timeUserStatus = Row("TimeUserStatus", panel, "Rank Name Time");
            // Row builds every row flagged true, so the time bar is switched off here, leaving the
            // medal bar the only one active at first.
            board.timeUserStatus.SetActive(false);
            GameObject difficulty = Panel("DifficultyToggles", panel, true, null), gender = Panel("GenderToggles", panel, true, null);
            // Amateur is the only toggle switched on; the three difficulty toggles share one
            // ToggleGroup and the two gender toggles another.
            board.AmateurToggle = Toggle("AmateurToggle", difficulty, "Amateur");
            board.AmateurToggle.isOn = true;
            board.semiProToggle = Toggle("SemiProToggle", difficulty, "Semi-Pro");
            board.proToggle = Toggle("ProToggle", difficulty, "Pro");
            board.maleToggle = Toggle("MaleToggle", gender, "Male");
            board.femaleToggle = Toggle("FemaleToggle", gender, "Female");
            board.loadingIcon = Panel("LeaderBoardLoading", panel, false, "Loading...");
            board.noDataAvailable = Label("NoDataAvailable", panel, "No data available");
            board.noDataAvailable.gameObject.SetActive(false);
            // The blank flag image is made at the scene root, then moved under the prefab holder.
            board.blankImage = new GameObject("BlankFlag").AddComponent<RawImage>();
            board.blankImage.transform.SetParent(prefabs.transform, false);
            return panel;
        }

        /// <summary>A row of cells (a RawImage for "Flag", a Text else) in the given order.</summary>
        private static GameObject Row(string name, GameObject parent, string cells)
        {
            // The row is a panel flagged true; its cells are added in the order of the
            // space-separated string, and the match on "Flag" is case-sensitive.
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
            // The first toggle made under a parent adds the ToggleGroup and later ones reuse it,
            // so every toggle under one parent belongs to the same group.
            toggle.group = group.GetComponent<ToggleGroup>() ?? group.AddComponent<ToggleGroup>();
            return toggle;
        }

        /// <summary>The tournaments: the CPU bracket (32 name slots in four groups of 8, 16 in two, the final's 8) with its reset
        /// prompt, the user tournaments' list with its row prefab, the begin panel (time to start, unregister/quit), the results
        /// of a round against users, and the active-tournament calls.</summary>
        static void Tournaments(MainMenuController menu, GameObject canvas)
        {
            // The CPU bracket goes on the chart panel from Screens; the colour reference images
            // and every tournament row template go under TournamentPrefabs, flagged false.
            GameObject chart = menu.TournamentVsCPUChartPanel, prefabs = Panel("TournamentPrefabs", canvas, false, null);
            var cpu = chart.AddComponent<TournamentVsCpu.TournamentVsCpuController>();
            // The bracket reuses the game-create controller made in Services instead of creating
            // one.
            cpu.mGameCreateController = menu.mGameCreateController;
            cpu.SelectedDistace = Label("SelectedDistance", chart, "");
            cpu.SelectedDifficulty = Label("SelectedDifficulty", chart, "");
            (cpu.redRef = Panel("RedRef", prefabs, true, null).AddComponent<Image>()).color = Color.red;
            (cpu.greyref = Panel("GreyRef", prefabs, true, null).AddComponent<Image>()).color = new Color(0.5f, 0.5f, 0.5f);
            // Round one gets 32 name labels, round two 16 and the final 8; for example, entry 10
            // of round one is the label in Group2's Slot2.
            cpu.RoundOnePlayersName = Bracket(cpu.RoundOnePanel = Panel("RoundOne", chart, false, "Round 1"), "Group1 Group2 Group3 Group4");
            cpu.RoundTwoPlayersName = Bracket(cpu.RoundTwoPanel = Panel("RoundTwo", chart, false, "Round 2"), "Group1 Group2");
            cpu.RoundThreePlayersName = Bracket(cpu.RoundThreePanel = Panel("RoundThree", chart, false, "Final"), "Final");
            cpu.resetButton = Panel("ResetButton", chart, false, "Reset");
            // The reset prompt is a menu field beside the chart, separate from the reset button
            // inside it.
            menu.tournamentResetPopUp = Panel("TournamentReset-PopUp", canvas, false, "Your tournament progress will be lost. Reset?");

            menu.TournamentListPanel = Panel("TournamentList", canvas, false, "Tournaments");
            // The list fills rows under TournamentRows from the TournamentRow template, which
            // carries a Tournament component with its title, registration-end and start labels.
            var list = menu.TournamentListPanel.AddComponent<TournamentList>();
            list.ScrollObject = Panel("TournamentRows", menu.TournamentListPanel, true, null).transform;
            list.TounamentPrefab = Panel("TournamentRow", prefabs, true, null);
            var row = list.TounamentPrefab.AddComponent<FitnessRun.Tournament.Tournament>();
            row.titleTxt = Label("Title", list.TounamentPrefab, "");
            row.registrationEndTime = Label("RegistrationEnds", list.TounamentPrefab, "");
            row.tournamentStartTime = Label("StartsAt", list.TounamentPrefab, "");

            // The begin panel from Modes gets the next-round countdown label and the unregister
            // component; the API call handler gets its own panel, flagged true.
            menu.TournamentBeginPanel.AddComponent<TournamentNextRoundHaduler>().remainingTime = Label("NextRoundTime", menu.TournamentBeginPanel, "");
            menu.TournamentBeginPanel.AddComponent<TournamentUnRegisterController>();
            Panel("TournamentApiCalls", canvas, true, null).AddComponent<TounamentApiCalllsHanduler>();

            GameObject over = menu.TournamentGameOver;
            var record = over.AddComponent<TournamentGameOverRecord>();
            // Each public Text field of the record gets a label named after the field, except
            // qualifiedText and numberOfRound, which this loop leaves unassigned.
            foreach (var field in typeof(TournamentGameOverRecord).GetFields())
                if (field.FieldType == typeof(Text) && field.Name != "qualifiedText" && field.Name != "numberOfRound") field.SetValue(record, Label(field.Name, over, ""));
            // CONGRATSTxt and noticeText are given panels rather than text labels, both flagged
            // false.
            record.CONGRATSTxt = Panel("CONGRATS", over, false, "CONGRATS");
            record.noticeText = Panel("NextRoundNotice", over, false, "Wait for the next round");
            record.ScrollParentTransform = Panel("TournamentResultRows", over, true, null).transform;
            // Result rows use the shared TournamentPrefabs holder; each row has an Image and four
            // text cells.
            record.memberStatusPrefab = Panel("TournamentResultRow", prefabs, true, null);
            record.memberStatusPrefab.AddComponent<Image>();
            foreach (string cell in new[] { "Rank", "Name", "Label", "Time" }) Label(cell, record.memberStatusPrefab, "");
        }

        /// <summary>A bracket round: per group 8 slots (an Image each, the colour marking the user) with a name label, in blocks of 8.</summary>
        static List<Text> Bracket(GameObject round, string groups)
        {
            // Names are added group by group, so a label's index is eight times its group's
            // position plus its slot number: in "Group1 Group2", Group2's Slot3 sits at index 11.
            var names = new List<Text>();
            foreach (string group in groups.Split(' '))
            {
                GameObject g = Panel(group, round, true, null);
                for (int i = 0; i < 8; i++)
                {
                    GameObject slot = Panel("Slot" + i, g, true, null);
                    // The Image goes on the slot itself, and the name label is the slot's child.
                    slot.AddComponent<Image>();
                    names.Add(Label("Name", slot, ""));
                }
            }
            return names;
        }

        /// <summary>The store's free coins (the packs are IAPService's, on the menu's object) and the avatar editor: each gender's category
        /// list, its category panels of variant slots ("top" > Viewport > Content > "top_1" > "top_1"), the two avatars with their part
        /// meshes, the swatch grid, the buy buttons (one cost/id label pair for both part buttons) and the camera anchors; blank art.</summary>
        static void StoreAndCustomization(MainMenuController menu, GameObject canvas)
        {
            // The store panel from Screens gets the UserUpdateController here.
            menu.StorePanelPanel.AddComponent<UserUpdateController>();
            GameObject cc = menu.CharacterCustomizationPanel, art = Panel("CustomizationArt", canvas, false, null);
            var editor = cc.AddComponent<CharacterCustomizationController>();
            // The editor and purchase controller are cross-wired: the purchase controller is
            // stored on the editor, and the editor is assigned both to it and to the master-list
            // controller made in Services.
            var purchase = editor.mInventoryPurchaseController = cc.AddComponent<InventoryPurchaseController>();
            purchase.mCharacterCustomizationController = menu.mInventoryGetMasterListController.mCharacterCustomizationController = editor;
            purchase.mInventoryUserListController = menu.mInventoryUserListController;
            // menu.GetComponent finds the UserGetDetailController that Services put on the menu's
            // object, so Services must already have run.
            editor.mUserGetDetailController = menu.GetComponent<UserGetDetailController>();
            editor.playerCamera = Panel("PlayerCamera", cc, true, null);
            editor.zoomInPos = Panel("ZoomIn", art, true, null);
            editor.femaleZoomIn = Panel("FemaleZoomIn", art, true, null);
            editor.zoomOutPos = Panel("ZoomOut", art, true, null);
            // Camera anchors: male zoom-in at height 1.6 and female zoom-in at 1.5, both at z of
            // -1; zoom-out at height 1 and z of -4.
            editor.zoomInPos.transform.position = new Vector3(0, 1.6f, -1);
            editor.femaleZoomIn.transform.position = new Vector3(0, 1.5f, -1);
            editor.zoomOutPos.transform.position = new Vector3(0, 1, -4);
            // Resources.Load returns null when no asset of that name exists, leaving that image
            // without a texture.
            editor.flags = Images("flag", art, 3);
            // One array is assigned to both the male and female tattoo fields, so both genders
            // share the same two RawImage objects; the knee tattoos work the same way.
            editor.tattooshoulderMale = editor.tattooshoulderFemale = Images("tattooshoulder", art, 2);
            editor.tattookneeMale = editor.tattookneeFemale = Images("tattooknee", art, 2);

            // Both avatars are flagged false under the customization panel.
            GameObject male = Panel("MaleAvatar", cc, false, null), female = Panel("FemaleAvatar", cc, false, null);
            // Index 1 is the male avatar and index 2 the female one; index 0 holds null.
            editor.Characters = new[] { null, male, female };
            // Each Parts call makes two variants under the avatar, for example haircuts_1 active
            // and haircuts_2 inactive; only the shoes carry a named material.
            editor.haircuts = Parts("haircuts", male, 2);
            editor.top = Parts("top", male, 2);
            editor.bottoms = Parts("bottom", male, 2);
            editor.shoes = Parts("shoes", male, 2, "Male_Shoes_mat");
            editor.beard = Parts("beard", male, 2);
            editor.female_haircuts = Parts("haircuts", female, 2);
            editor.female_top = Parts("top", female, 2);
            editor.female_bottoms = Parts("bottom", female, 2);
            editor.female_shoes = Parts("shoes", female, 2, "Female__Shoe_Mat");
            // Females get an empty beard array, matching the category loop below, which skips the
            // beard button and panel for females.
            editor.female_beard = new GameObject[0];
            // Each body mesh gets three named materials in order: skin, shoulder tattoo, knee
            // tattoo; meshes given no names get an empty material array.
            editor.bodyGeoBlends = Mesh("MaleBody", male, "Male_Skin", "Male_Shoulder_Tattoo", "Male_Knee_Tattoo");
            editor.femaleBodyBlends = Mesh("FemaleBody", female, "Female_Skin", "Female_Shoulder_Tattoo", "Female_Knee_Tattoo");
            editor.eyebroBlend = Mesh("MaleEyebrows", male);
            editor.femaleEyebroBlend = Mesh("FemaleEyebrows", female);
            editor.eyeLashBlends = Mesh("FemaleEyelashes", female);
            // Only the eye meshes are read back as renderers; the female one is wrapped in a
            // one-element array.
            editor.maleEyeRenderer = Mesh("MaleEyes", male, "Male_Diff").GetComponent<SkinnedMeshRenderer>();
            editor.femaleEyeRenderers = new[] { Mesh("FemaleEyes", female, "Female__eye_Mat").GetComponent<SkinnedMeshRenderer>() };
            editor.maleFlagMat = Mesh("MaleFlag", male);
            editor.femaleFlagMat = Mesh("FemaleFlag", female);
            // Each avatar gets its own UpdatePlayerCustomDetails fed from the editor's arrays for
            // its gender, so the avatar and the editor refer to the same variant objects.
            foreach (GameObject avatar in new[] { male, female })
            {
                var look = avatar.AddComponent<UpdatePlayerCustomDetails>();
                bool m = avatar == male;
                (look.haircuts, look.top, look.bottom, look.shoes, look.beard) = m ? (editor.haircuts, editor.top, editor.bottoms, editor.shoes, editor.beard)
                    : (editor.female_haircuts, editor.female_top, editor.female_bottoms, editor.female_shoes, editor.female_beard);
                // Only the avatar's own gender's flag mesh is set; the other flag field stays
                // unassigned on that avatar.
                if (m) look.maleFlagMat = editor.maleFlagMat; else look.femaleFlagMat = editor.femaleFlagMat;
                look.flags = editor.flags;
                // skin is the renderer on that gender's body mesh, whose first material is the
                // skin.
                look.skin = (m ? editor.bodyGeoBlends : editor.femaleBodyBlends).GetComponent<SkinnedMeshRenderer>();
                // Each avatar's PlayerRotation is given both flag meshes.
                var turn = avatar.AddComponent<PlayerRotation>();
                turn.maleFlag = editor.maleFlagMat;
                turn.femaleFlag = editor.femaleFlagMat;
            }

            // The category buttons are built under CategoryLists, and their variant panels under
            // MaleParts or FemaleParts.
            editor.CharacterPartsPanel = Panel("CategoryLists", cc, true, null);
            editor.male_CharacterPartCatagoryPanel = Panel("MaleParts", cc, false, null);
            editor.female_CharacterPartCatagoryPanel = Panel("FemaleParts", cc, false, null);
            GameObject partsUp = Panel("PartsUp", cc, true, null), partsDown = Panel("PartsDown", cc, true, null);
            // Both gender lists point their ScrollDetector at these same two part arrows.
            partsUp.AddComponent<CCScrolling>().type = "partUp";
            partsDown.AddComponent<CCScrolling>().type = "partDown";
            // Thirteen categories: males get all 13 buttons and panels, females 12, because beard
            // is skipped for them.
            string[] categories = { "top", "bottom", "shoes", "haircuts", "beard", "eyebrows", "eyes", "lips", "nose", "flag", "tattooshoulder", "tattooknee", "skintone" };
            foreach (bool m in new[] { true, false })
            {
                GameObject list = Panel(m ? "MaleCategories" : "FemaleCategories", editor.CharacterPartsPanel, false, null);
                list.AddComponent<ScrollRect>();
                var detector = list.AddComponent<ScrollDetector>();
                (detector.upArrow, detector.downArrow) = (partsUp, partsDown);
                foreach (string c in categories)
                {
                    if (c == "beard" && !m) continue;
                    GameObject button = Panel(c, list, true, null);
                    // Only the top button gets a Toggle, kept as maleTopRef or femaleTopRef.
                    if (c == "top") { if (m) editor.maleTopRef = button.AddComponent<Toggle>(); else editor.femaleTopRef = button.AddComponent<Toggle>(); }
                    // The list button and its variant panel share the category's name but have
                    // different parents.
                    GameObject panel = Panel(c, m ? editor.male_CharacterPartCatagoryPanel : editor.female_CharacterPartCatagoryPanel, false, null);
                    panel.AddComponent<ScrollRect>();
                    GameObject content = Panel("Content", Panel("Viewport", panel, true, null), true, null);
                    // Variant numbering: haircuts and beard run from 0 to 2 (three slots), flag
                    // from 1 to 3, every other category from 1 to 2; "top" gets top_1 and top_2,
                    // "haircuts" gets haircuts_0 to haircuts_2.
                    int first = c == "haircuts" || c == "beard" ? 0 : 1, last = c == "flag" ? 3 : 2;
                    for (int i = first; i <= last; i++)
                    {
                        GameObject slot = Panel(c + "_" + i, content, true, null);
                        // Only skintone slots are tinted: slot 1 gets (0.83, 0.67, 0.55) and slot
                        // 2 gets (0.55, 0.33, 0.14); every other slot is white.
                        Color tone = c != "skintone" ? new Color(1, 1, 1) : i == 1 ? new Color(0.83f, 0.67f, 0.55f) : new Color(0.55f, 0.33f, 0.14f);
                        slot.AddComponent<Image>().color = tone;
                        // Each slot holds a child of the same name whose Image has the slot's
                        // colour.
                        Panel(c + "_" + i, slot, true, null).AddComponent<Image>().color = tone;
                    }
                }
            }
            editor.upArrow = Panel("VariantsUp", cc, false, null);
            editor.downArrow = Panel("VariantsDown", cc, false, null);
            editor.upArrow.AddComponent<CCScrolling>().type = "categoryMaleUp";
            editor.downArrow.AddComponent<CCScrolling>().type = "categoryMaleDown";
            editor.leftArrow = Panel("PartLeft", cc, true, null);
            editor.rightArrow = Panel("PartRight", cc, true, null);
            editor.CharacterPartDesinPanel = Panel("PartDesign", cc, true, null);
            Panel("PartPreview", editor.CharacterPartDesinPanel, true, null).AddComponent<Image>();
            // The swatch template is parented to CustomizationArt, away from the Swatches content,
            // with its lock and highlight children both flagged false.
            editor.CharacterPartColorSelectionPanel = Panel("ColorPanel", cc, false, null);
            editor.CharacterPartColorSelectionScrollContent = Panel("Swatches", editor.CharacterPartColorSelectionPanel, true, null).transform;
            editor.ColorPrefab = Panel("Swatch", art, true, null);
            editor.ColorPrefab.AddComponent<Image>();
            var swatch = editor.ColorPrefab.AddComponent<ColorController>();
            swatch.lockImg = Panel("Lock", editor.ColorPrefab, false, null);
            swatch.highlight = Panel("Highlight", editor.ColorPrefab, false, null);

            GameObject price = Panel("PartPrice", cc, true, null);
            // The part cost and id labels sit under PartPrice, and both part buy buttons are
            // handed these same two labels.
            editor.partCost = Label("PartCost", price, "");
            editor.partInventoryId = Label("PartInventoryId", price, "");
            editor.normalPurchaseButton = Buy(Panel("BuyItem", cc, false, null), editor.partCost, editor.partInventoryId);
            editor.itemColorPurchaseButton = Buy(Panel("BuyItemWithColor", cc, false, null), editor.partCost, editor.partInventoryId);
            // Only the two part buy buttons get OnClickPurchase.
            editor.normalPurchaseButton.gameObject.AddComponent<OnClickPurchase>();
            editor.itemColorPurchaseButton.gameObject.AddComponent<OnClickPurchase>();
            GameObject buyColor = Panel("BuyColor", cc, false, null);
            // The colour buy button's cost and id labels are created inside its own panel and also
            // kept on the editor as colorPartCost and colorInventoryId.
            editor.colorPurchaseButton = Buy(buyColor, editor.colorPartCost = Label("ColorCost", buyColor, ""), editor.colorInventoryId = Label("ColorInventoryId", buyColor, ""));
        }

        /// <summary>A buy button (hidden until a part or colour is not owned) showing the given cost and id labels.</summary>
        private static PurchaseButton Buy(GameObject go, Text cost, Text id)
        {
            var button = go.AddComponent<PurchaseButton>();
            (button.partCostText, button.idText) = (cost, id);
            return button;
        }

        /// <summary>A blank mesh whose materials have the names the editor tints or textures.</summary>
        private static GameObject Mesh(string name, GameObject parent, params string[] materials)
        {
            GameObject go = Panel(name, parent, true, null);
            // Each name becomes a fresh Material with that name; with no names, Array.ConvertAll
            // gives an empty material array.
            go.AddComponent<SkinnedMeshRenderer>().sharedMaterials = Array.ConvertAll(materials, m => new Material { name = m });
            return go;
        }

        /// <summary>The avatar's variants of one part ("top_1", "top_2"...), only the first shown.</summary>
        private static GameObject[] Parts(string part, GameObject avatar, int count, params string[] materials)
        {
            var parts = new GameObject[count];
            // Parts("top", male, 2) makes top_1 active and top_2 inactive; a count of 0 gives an
            // empty array.
            for (int i = 0; i < count; i++) (parts[i] = Mesh(part + "_" + (i + 1), avatar, materials)).SetActive(i == 0);
            return parts;
        }

        /// <summary>Flag and tattoo images, each holding a blank texture named after it.</summary>
        private static RawImage[] Images(string name, GameObject parent, int count)
        {
            var images = new RawImage[count];
            // Each image is named without an underscore but loads a texture with one: for "flag"
            // and 3, images flag1 to flag3 load flag_1 to flag_3.
            for (int i = 0; i < count; i++) (images[i] = Panel(name + (i + 1), parent, true, null).AddComponent<RawImage>()).texture = Resources.Load<Texture>(name + "_" + (i + 1));
            return images;
        }

        /// <summary>Online play: the lobby on the MatchMaking panel (a PhotonView carries its start), the Facebook friend
        /// picker (also on the game.create object, whose reply sends the invites), the challenge alert and the push
        /// messages behind it, the share upload on the interaction panel.</summary>
        static void Social(MainMenuController menu, GameObject canvas)
        {
            GameObject lobby = menu.matchMakingPanel;
            // The PhotonView goes on the matchmaking panel together with RandomUserCall.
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
            // Three lobby runners, each with an Animator, go under the waiting panel, flagged
            // false.
            for (int i = 0; i < 3; i++) (call.Characters[i] = Panel("LobbyRunner" + i, call.waitingPanel, false, null)).AddComponent<Animator>();
            call.backButton = Panel("LobbyBack", lobby, false, "Back");
            call.retryButtonGroup = Panel("RetryButtonGroup", lobby, false, "Retry");
            // The same exit popup is assigned to both the lobby call and the menu.
            call.exitLobbyPopUp = menu.exitLobbyPopUp = Panel("ExitLobby-PopUp", lobby, false, "Do you want to leave the lobby?");

            menu.facebookInviteScreen = Panel("FacebookInviteScreen", canvas, true, null);
            menu.friendInviteSelectionPanel = Panel("FacebookFriendInvitePanel", menu.facebookInviteScreen, false, "Facebook ids of the friends to invite, separated by commas");
            // One input field is shared by both friend pickers built below.
            InputField ids = Input("FriendIds", menu.friendInviteSelectionPanel);
            // The picker is added twice, to the invite screen and to the game-create object from
            // Services, each with its own FriendInviteAPIController on the same object; that
            // second object is a root outside the canvas, so its components start before the
            // canvas is switched on.
            foreach (GameObject holder in new[] { menu.facebookInviteScreen, menu.mGameCreateController.gameObject })
            {
                var picker = holder.AddComponent<FrientInviteManager>();
                picker.friendIdsInput = ids;
                picker.friendInviteAPIController = holder.AddComponent<FriendInviteAPIController>();
            }

            menu.notificationAlert = Panel("NotificationAlert", canvas, false, null);
            menu.NotificationAlertTilte = Label("NotificationAlertTitle", menu.notificationAlert, "");
            // GameGetDetailController joins the other server controllers on the menu's own object.
            menu.mGameGetDetailController = menu.gameObject.AddComponent<GameGetDetailController>();
            // NotificationController gets its own root object outside the canvas.
            new GameObject("NotificationController").AddComponent<NotificationController>();

            // The share controller and the InteractionScreen sit on the same interaction panel,
            // and the controller's obj refers to that screen.
            menu.interactionPanel.AddComponent<FbShare_UploadController>().obj = menu.interactionPanel.AddComponent<InteractionScreen>();
        }

        /// <summary>The saved runs: a name to record the next run under, the list of saved files (a row prefab with its name), the pick.</summary>
        static GameObject Records(GameObject panel)
        {
            var record = panel.AddComponent<PlayerRecord>();
            record.recordName = Input("RecordName", panel);
            record.SelectedRecord = Label("SelectedRecord", panel, "");
            record.CreatedRecord = Label("CreatedRecord", panel, "");
            record.ScrollOpenRecord = Panel("RecordRows", panel, true, null).transform;
            // The record row template sits under RecordPrefabs, flagged false, and carries
            // RecordDetails with its name label.
            record.recordPrefab = Panel("RecordRow", Panel("RecordPrefabs", panel, false, null), true, null);
            record.recordPrefab.AddComponent<RecordDetails>().Name = Label("RecordRowName", record.recordPrefab, "");
            return panel;
        }
    }
}
