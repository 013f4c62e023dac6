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
