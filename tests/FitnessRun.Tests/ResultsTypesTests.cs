using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Assets.Scripts.Entities;
using FitnessRun.GameServer;
using FitnessRun.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace FitnessRun.Tests
{
    public class ResultsTypesTests : IDisposable
    {
        readonly Server server = new Server();

        public ResultsTypesTests()
        {
            Engine.Reset();
            server.Start(0, 0);
            System.Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "api.trackapp.example=" + server.BaseUrl);
            new GameObject("BackBtnController").AddComponent<BackBtnController>().screenHolder = new List<GameObject>();
        }

        public void Dispose() { server.Stop(); Assert.Empty(Engine.Exceptions); }

        /// <summary>Registers "ana" on the server, then creates and saves a 400 m Semi-Pro game of 83.45 s through the race scene's scripts.</summary>
        GameSaveController RaceSaved(GameMode mode)
        {
            var reply = JObject.Parse(new HttpClient().GetStringAsync(server.BaseUrl + "/rest.php?methodName=user.register&email_id=ana@run.example&password=pw&name=ana").Result)["responseMsg"];
            ServerAPIManager.Instance.userID = (int)reply["user_info"]["user_id"];
            ServerAPIManager.Instance.accessToken = (string)reply["access_token"];
            ServerAPIManager.Instance.userName = "ana";
            var sm = SingletonManager.Instance;
            sm.gameModeSelected = mode; sm.trackSelected = 400; sm.difficultyLevel = 2; sm.laps_time = 83450; sm.speed = 17; sm.bestSpeed = 21.5f; sm.gender = 1;
            var race = new GameObject("Race");
            race.SetActive(false);
            var save = race.AddComponent<GameSaveController>();
            save.loadingPanel = new GameObject("LoadingPanel");
            var create = race.AddComponent<GameCreateController>();
            race.SetActive(true);
            create.GameCreate(3, 400, 2);
            Assert.True(Engine.RunUntil(() => sm.gameID != 0));
            save.GameSave();
            Assert.True(Engine.RunUntil(() => server.Requests.Any(r => r.Method == "game.save")));
            return save;
        }

        /// <summary>Adds T with a Text for each of its Text fields, on an inactive object.</summary>
        static T Screen<T>(GameObject go) where T : MonoBehaviour
        {
            go.SetActive(false);
            var screen = go.AddComponent<T>();
            foreach (var f in typeof(T).GetFields().Where(f => f.FieldType == typeof(Text)))
                f.SetValue(screen, new GameObject(f.Name).AddComponent<Text>());
            if (screen is IndividualRunGameOverController results) results.loadingPanel = GameData.GetInstance().gameSaveController.loadingPanel;
            return screen;
        }

        [Fact]
        public void VsUsersResultsShowGameOverReplyAndPlace()
        {
            var save = RaceSaved(GameMode.SingleRunVsUsers);
            SingletonManager.Instance.playerUsrVSUsrReachedStatus = new Dictionary<string, PlayerStatus> { ["ana"] = new PlayerStatus("ana", true, 1) { rank = 2, isGameOver = true } };
            var screen = save.singleRunVsUsersGameOverController = Screen<GameOverController>(new GameObject("SingleRunVsUserGameOver"));
            screen.gameObject.SetActive(true);
            Assert.True(Engine.RunUntil(() => server.Requests.Any(r => r.Method == "game.over") && !save.loadingPanel.activeSelf));
            Assert.Equal(SingletonManager.Instance.gameID.ToString(), server.Requests.Last(r => r.Method == "game.over").Params["game_id"]);
            Assert.Equal(new[] { "400m", "Semi-Pro", "00:01:23.450", "00:01:23.450", "00:01:23.450", "17 km/hr", "21 km/hr", "YOU CAME SECOND" },
                new[] { screen.distanTxt, screen.difficultyTxt, screen.labsTimeText, screen.personalBestText, screen.gameRecordText, screen.averageSpeedText, screen.topSpeedText, screen.playerRankDisplayTest }.Select(t => t.text));
            Assert.Equal("00:00:43.03", screen.worldRecordText.text);
        }

        [Fact]
        public void TournamentVsUsersResultsShowRoundAndFirstPlace()
        {
            var save = RaceSaved(GameMode.TournamentVsUsers);
            SingletonManager.Instance.roundId = "Final";
            SingletonManager.Instance.playerUsrVSUsrReachedStatus = new Dictionary<string, PlayerStatus> { ["ana"] = new PlayerStatus("ana", true, 1) { rank = 1, isGameOver = true } };
            var screen = save.tournamentVsUserGameOverController = Screen<TournamentVsUserGameOverController>(new GameObject("TournamentVsUserGameOver"));
            screen.gameObject.SetActive(true);
            Assert.True(Engine.RunUntil(() => screen.playerRankDisplayTest.text == "YOU CAME FIRST"));
            Assert.Equal("Tournament VS User : Final", screen.tournamentRoundTxt.text);
            Assert.Equal("00:01:23.450", screen.labsTimeText.text);
        }

        [Fact]
        public void GameHistoryButtonShowsThePreviousResult()
        {
            var save = RaceSaved(GameMode.Custom);
            save.CallGameOverApi();
            Assert.True(Engine.RunUntil(() => server.Requests.Any(r => r.Method == "game.over")));

            var menuGo = new GameObject("MainMenu");
            menuGo.SetActive(false);
            var menu = menuGo.AddComponent<MainMenuController>();
            menu.enabled = false;   // only the history button's path, not the whole menu start
            menu.loadingIcon = new GameObject("LoadingIcon");
            menu.gamehistoryCompletedImg = new GameObject("Completed");
            menu.gamehistoryPendingImg = new GameObject("Pending");
            menu.resultScreen = new GameObject("ResultScreen");
            var history = Screen<GameHistory>(menu.resultScreen);
            history.ScrollParentTransform = new GameObject("Rows").transform;
            history.memberStatusPrefab = new GameObject("Row");
            for (int i = 0; i < 3; i++) new GameObject("Cell" + i).AddComponent<Text>().transform.SetParent(history.memberStatusPrefab.transform, false);
            menuGo.SetActive(true);

            menu.OnClickGameHistory();
            Assert.True(Engine.RunUntil(() => menu.resultScreen.activeSelf));
            Assert.Equal(new[] { "400m", "Semi-Pro", "00:01:23.450" }, new[] { history.distanTxt, history.difficultyTxt, history.labsTimeText }.Select(t => t.text));
            var row = history.ScrollParentTransform.GetChild(0);
            Assert.Equal(new[] { "1", "ana", "00:01:23.450" }, Enumerable.Range(0, 3).Select(i => row.GetChild(i).GetComponent<Text>().text));
            Assert.True(menu.gamehistoryCompletedImg.activeSelf);
        }

        [Fact]
        public void AvatarWearsTheSavedLookAndEditorCategoryChoiceRevertsAPreview()
        {
            SingletonManager.Instance.gender = 1;
            SingletonManager.Instance.mGenderCharacterCustomList = JsonConvert.DeserializeObject<SeralizedClassServer.GenderCharacterCustomList>(
                "{\"male\":{\"top\":{\"selectedPart\":\"top_2\",\"color\":\"#b60502\"},\"flag\":{\"selectedPart\":\"flag_2\",\"color\":\"\"},\"skintone\":{\"selectedPart\":\"skintone_3\",\"color\":\"#AD7343\"}}}");
            var avatarGo = new GameObject("MaleAvatar");
            avatarGo.SetActive(false);
            var avatar = avatarGo.AddComponent<UpdatePlayerCustomDetails>();
            avatar.top = Enumerable.Range(1, 3).Select(i => { var p = new GameObject("top_" + i); p.AddComponent<SkinnedMeshRenderer>(); return p; }).ToArray();
            avatar.flags = new[] { "flag-01-Latvia", "flag-02-Estonia" }.Select(n => new GameObject(n).AddComponent<RawImage>()).ToArray();
            foreach (var f in avatar.flags) f.texture = new Texture2D { name = f.name };
            avatar.maleFlagMat = new GameObject("Flag");
            avatar.maleFlagMat.AddComponent<SkinnedMeshRenderer>();
            avatar.skin = avatarGo.AddComponent<SkinnedMeshRenderer>();
            avatarGo.SetActive(true);
            Engine.Frame();

            Assert.Equal(new[] { false, true, false }, avatar.top.Select(p => p.activeSelf));
            Assert.Equal(new Color32(0xb6, 0x05, 0x02, 255), (Color32)avatar.top[1].GetComponent<Renderer>().material.color);
            Assert.Equal("Estonia", avatar.maleFlagMat.GetComponent<SkinnedMeshRenderer>().material.GetTexture("_MainTex").name.Split('-')[2]);
            Assert.Equal(new Color32(0xAD, 0x73, 0x43, 255), (Color32)avatar.skin.material.color);

            // The editor previews top_1 on the same parts; choosing another category puts the look back.
            var editorGo = new GameObject("CharacterCustomization");
            editorGo.SetActive(false);
            var editor = editorGo.AddComponent<CharacterCustomizationController>();
            editor.enabled = false;
            editor.top = avatar.top;
            editor.Characters = new[] { null, avatarGo, null };
            editorGo.SetActive(true);
            editor.CharacterDesign("top", 0, CharacterCustomizationController.Design.part_enable, new Color32(0, 0, 0, 255));
            Assert.True(avatar.top[0].activeSelf);
            editor.Characters[1].GetComponent<UpdatePlayerCustomDetails>().check(2);
            Assert.Equal(new[] { false, true, false }, avatar.top.Select(p => p.activeSelf));
        }
    }
}
