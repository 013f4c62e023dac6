using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using FitnessRun.GameServer;
using FitnessRun.UI;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace FitnessRun.Tests
{
    public class SocialTypesTests : IDisposable
    {
        readonly Server server = new Server();
        readonly MainMenuController menu;

        public SocialTypesTests()
        {
            Engine.Reset();
            PhotonNetwork.Reset();
            server.Start(0, 0);
            System.Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "api.trackapp.example=" + server.BaseUrl);
            var menuObject = new GameObject("MainMenu");
            menuObject.SetActive(false);
            menu = menuObject.AddComponent<MainMenuController>();
            menu.AlertPop = New("AlertPop", false);
            menu.AlertPop.AddComponent<AlertController>().alertText = menu.AlertPop.AddComponent<Text>();
            menu.loadingIcon = New("LoadingIcon", false);
            menu.homePanel = New("HomePanel", false);
            New("BackBtnController").AddComponent<BackBtnController>().screenHolder = new List<GameObject>();
            UIManager.Instance.mainMenuController = menu;
        }

        public void Dispose() { server.Stop(); }

        static GameObject New(string name, bool active = true, GameObject parent = null)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            go.SetActive(active);
            return go;
        }

        static Text NewText(string name, GameObject parent) { return New(name, true, parent).AddComponent<Text>(); }

        /// <summary>Registers a user on the server stand-in and signs it in as the local player.</summary>
        void Login(string name, int gender)
        {
            string body = new HttpClient().GetStringAsync(server.BaseUrl + "/rest.php?methodName=user.register&email_id=" + name
                + "@example.com&password=pw&name=" + name + "&gender=" + gender).Result;
            var msg = JObject.Parse(body)["responseMsg"];
            ServerAPIManager.Instance.userID = (int)msg["user_info"]["user_id"];
            ServerAPIManager.Instance.accessToken = (string)msg["access_token"];
            ServerAPIManager.Instance.userName = name;
            SingletonManager.Instance.gender = gender;
        }

        [Fact]
        public void FriendInvitePickerCreatesGameSendsPushesAndOpensLobby()
        {
            Login("ann", 1);
            SingletonManager.Instance.trackSelected = 800;
            SingletonManager.Instance.gameDifficultySelected = (Assets.Scripts.Entities.GameDifficulty)2;
            New("CheckInternet").AddComponent<CheckInternet>();
            menu.matchMakingPanel = New("MatchMaking", false);
            menu.friendInviteSelectionPanel = New("FacebookFriendInvitePanel", false);
            menu.facebookInviteScreen = New("FacebookInviteScreen", false);
            var picker = menu.facebookInviteScreen.AddComponent<FrientInviteManager>();
            menu.mGameCreateController = menu.facebookInviteScreen.AddComponent<GameCreateController>();
            picker.friendInviteAPIController = menu.facebookInviteScreen.AddComponent<FriendInviteAPIController>();
            picker.friendIdsInput = New("FriendIds", true, menu.friendInviteSelectionPanel).AddComponent<InputField>();
            menu.facebookInviteScreen.SetActive(true);
            menu.OnGoFriendsInvite();

            picker.friendIdsInput.text = "1001, 1002";
            picker.OnClickInvite();
            Assert.True(Engine.RunUntil(() => menu.matchMakingPanel.activeSelf, 5));

            var pushes = server.Requests.Where(r => r.Method == "notification.fbPush").ToList();
            Assert.Equal(new[] { "1001", "1002" }, pushes.Select(p => p.Params["facebook_id"]));
            var data = JObject.Parse(pushes[0].Params["data"]);
            Assert.Equal(SingletonManager.Instance.gameID.ToString(), (string)data["gameid"]);
            Assert.Equal("800", (string)data["distance"]);
            Assert.False(menu.friendInviteSelectionPanel.activeSelf);
            Assert.DoesNotContain(menu.friendInviteSelectionPanel, BackBtnController.Instance.screenHolder);
            Assert.Equal(Assets.Scripts.Entities.GameMode.SingleRunVsFriends, SingletonManager.Instance.gameModeSelected);
        }

        [Fact]
        public void UploadedPictureOpensFacebookSharePage()
        {
            Login("ann", 1);
            var share = New("Share", false);
            var upload = share.AddComponent<FbShare_UploadController>();
            upload.obj = share.AddComponent<InteractionScreen>();
            share.SetActive(true);
            upload.CallFbShareApi();
            Assert.True(Engine.RunUntil(() => Application.OpenedUrls.Count > 0, 5));
            Assert.Equal("https://www.facebook.com/sharer/sharer.php?u=" + Uri.EscapeDataString(server.BaseUrl + "/share/1.jpg"), Application.OpenedUrls[0]);
        }

        [Fact]
        public void CharacterInfoReachesRunnerWithThatViewId()
        {
            var prefab = New("Runner", false);
            prefab.AddComponent<UpdatePlayerDetailsMultiplayer>();
            PhotonNetwork.PrefabRegistry["Runner"] = prefab;
            PhotonNetwork.ConnectUsingSettings("1");
            PhotonNetwork.JoinRoom("7");
            var runner = PhotonNetwork.Instantiate("Runner", Vector3.zero, Quaternion.identity, 0).GetComponent<UpdatePlayerDetailsMultiplayer>();
            SingletonManager.Instance.myPlayer = runner;
            SingletonManager.Instance.mUserInfo = new SeralizedClassServer.UserInfoMsg
            {
                user_info = new SeralizedClassServer.UserInfo { character_customization = "{\"male\":{\"flag\":{\"selectedPart\":\"flag_2\",\"color\":\"\"}}}" }
            };

            SingletonManager.Instance.BroadcastDataToEveryone();
            Assert.Equal("flag_2", runner.characterInfo.male.flag.selectedPart);
        }

        [Fact]
        public void UnknownChallengeGameShowsMenuAlert()
        {
            Login("ann", 1);
            var detail = New("GameGetDetail");
            menu.mGameGetDetailController = detail.AddComponent<GameGetDetailController>();
            menu.notificationAlert = New("NotificationAlert");
            SingletonManager.Instance.SingleRunVsFriendsGameInfo[ServerAPIManager.Instance.userID.ToString()] =
                new GameNotification { name = "bob", distance = "400", difficulty = "1", gameId = "99" };
            menu.InviteAccept();
            Assert.True(Engine.RunUntil(() => menu.AlertPop.activeSelf, 5));
            Assert.Equal("Invalid game id", menu.AlertPop.GetComponent<AlertController>().alertText.text);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void RandomLobbyJoinsGameRoomAndStartsWithTwoPlayers()
        {
            Login("ann", 1);
            SingletonManager.Instance.gameModeSelected = Assets.Scripts.Entities.GameMode.SingleRunVsUsers;
            SingletonManager.Instance.difficultyLevel = 1;
            var lobby = New("MatchMaking", false);
            lobby.AddComponent<PhotonView>();
            var call = lobby.AddComponent<RandomUserCall>();
            foreach (var f in new[] { "timeText", "titleText", "ModeText", "playerCountShow", "roomID", "userName" })
                typeof(RandomUserCall).GetField(f).SetValue(call, NewText(f, lobby));
            call.roomCreationGameObject = New("RoomCreation", false, lobby);
            call.waitingPanel = New("Waiting", false, lobby);
            call.backButton = New("Back", false, lobby);
            call.retryButtonGroup = New("Retry", false, lobby);
            call.exitLobbyPopUp = New("ExitLobby", false, lobby);
            lobby.SetActive(true);

            Assert.True(Engine.RunUntil(() => PhotonNetwork.room != null, 5));
            Assert.Equal("Room Id : " + SingletonManager.Instance.gameID, call.roomID.text);
            Assert.True(call.isTimerShouldStart);
            PhotonNetwork.AddRemotePlayer("bob");
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "GamePlay", 40));
        }

        [Fact]
        public void TournamentResultListsFinishersInFinishingOrder()
        {
            ServerAPIManager.Instance.userName = "ann";
            SingletonManager.Instance.roundId = "1";
            SingletonManager.Instance.playerUsrVSUsrReachedStatus = new Dictionary<string, PlayerStatus>
            {
                { "bob", new PlayerStatus("bob", true, 1) { isGameOver = true, rank = 2, time = "70000" } },
                { "ann", new PlayerStatus("ann", true, 2) { isGameOver = true, rank = 1, time = "65000" } },
                { "cy", new PlayerStatus("cy", true, 3) }
            };
            var result = New("TournamentGameOver", false);
            var record = result.AddComponent<TournamentGameOverRecord>();
            foreach (var f in typeof(TournamentGameOverRecord).GetFields().Where(f => f.FieldType == typeof(Text)))
                f.SetValue(record, NewText(f.Name, result));
            record.CONGRATSTxt = New("Congrats", false, result);
            record.noticeText = New("Notice", false, result);
            record.ScrollParentTransform = New("Rows", true, result).transform;
            record.memberStatusPrefab = New("RowPrefab", false);
            record.memberStatusPrefab.AddComponent<Image>();
            for (int c = 0; c < 4; c++) NewText("Cell" + c, record.memberStatusPrefab);
            result.SetActive(true);

            Assert.Empty(Engine.Exceptions);
            Assert.Equal(2, record.ScrollParentTransform.childCount);
            Assert.Equal("ann", record.ScrollParentTransform.GetChild(0).GetChild(1).GetComponent<Text>().text);
            Assert.Equal("YOU CAME FIRST", record.playerRankDisplayTest.text);
        }
    }
}
