using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using Assets.Scripts;
using Assets.Scripts.Entities;
using Facebook.Unity;
using FitnessRun.GameServer;
using FitnessRun.UI;
using FitnessRunPlayer;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace FitnessRun.Tests
{
    /// <summary>Jobs A3-A7 and C1-C9: the main menu as the player builds it, against the game-server stand-in.</summary>
    public class MainMenuTests
    {
        private readonly Server server;

        public MainMenuTests()
        {
            Engine.Reset();
            server = TestServer.Use();
            Engine.RegisterScene("MainMenu", MainMenu.Build);
        }

        private JToken Call(string query) { return JObject.Parse(new HttpClient().GetStringAsync(server.BaseUrl + "/rest.php?methodName=" + query).Result); }

        /// <summary>Registers a user (as sign-up does) and opens the menu signed in as that user (or with the token given).</summary>
        private MainMenuController Open(int gender = 1, bool firstLogin = false, string token = null, Action<string, bool> onEvent = null)
        {
            JToken msg = Call("user.register&password=pw&name=Runner123&gender=" + gender + "&email_id=" + Guid.NewGuid().ToString("N") + "@run.example")["responseMsg"];
            ServerAPIManager.Instance.userID = (int)msg["user_info"]["user_id"];
            ServerAPIManager.Instance.accessToken = token ?? (string)msg["access_token"];
            ServerAPIManager.Instance.userName = "Runner123";
            if (firstLogin) PlayerPrefs.SetInt("firstLogin", 1);
            SceneManager.LoadScene("MainMenu");
            EventManager.GetInstance().OnAPICallEvent += onEvent;
            Engine.RunFrames(3);
            EventManager.GetInstance().OnAPICallEvent -= onEvent;
            return UIManager.Instance.mainMenuController;
        }

        private string Mine(string query) { return query + "&userId=" + ServerAPIManager.Instance.userID + "&accessToken=" + ServerAPIManager.Instance.accessToken; }
        private static bool Shown(string name) { return Engine.Find(name).activeInHierarchy; }
        private static string Text(string name) { return Engine.Find(name).GetComponent<Text>().text; }
        private (string Method, Dictionary<string, string> Params) Last(string method) { return server.Requests.LastOrDefault(r => r.Method == method && r.Params["userId"] == ServerAPIManager.Instance.userID.ToString()); }

        [Fact]
        public void StartUpShowsCroppedNameAndCoinsAndAFirstLoginOpensCustomization()
        {
            Open(firstLogin: true);
            Assert.Equal("Runner1..", Text("UserName"));
            Assert.Equal("1000", Text("CoinValue"));
            Assert.Equal(new[] { "user.getDetail", "inventory.getMasterList", "inventory.userList" }.OrderBy(m => m), new[] { "user.getDetail", "inventory.getMasterList", "inventory.userList" }.Where(m => Last(m).Method != null).OrderBy(m => m));
            Assert.False(Shown("LoadingIcon"));
            Engine.RunSeconds(0.2f);
            Assert.True(Shown("CharacterCustomization"));
            Assert.False(Shown("HomePanel"));
            Assert.Equal(0, PlayerPrefs.GetInt("firstLogin"));
        }

        [Fact]
        public void ExpiredTokenKeepsTheIconUntilAllThreeReportThenOkSignsOutToSignUp()
        {
            FB.LoginSucceeds = true;
            FB.LogInWithReadPermissions(new List<string>(), null);
            FB.LoginSucceeds = false;
            Engine.RegisterScene("SignUp", OpeningScreen.Build);
            var iconAtEvent = new List<bool>();
            Open(token: "expired", onEvent: (name, done) => iconAtEvent.Add(Shown("LoadingIcon")));
            Assert.Equal(new[] { true, true, false }, iconAtEvent);
            Assert.Equal("Login Expired! Please login again", Text("AlertText"));
            Engine.Find("AlertPopup").GetComponent<AlertController>().OnOkButtonClicked();
            Assert.Contains("LogOut", FB.Recorded);
            Assert.Equal(0, PlayerPrefs.GetInt("userID", -1));
            Assert.Equal("", PlayerPrefs.GetString("accessToken", null));
            Assert.Equal("SignUp", Engine.ActiveScene);
        }
    }
}
