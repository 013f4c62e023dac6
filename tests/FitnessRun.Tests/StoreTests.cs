using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using FitnessRun.Characters;
using FitnessRun.GameServer;
using FitnessRun.UI;
using FitnessRunPlayer;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace FitnessRun.Tests
{
    /// <summary>Jobs E1-E12: the store and the avatar editor of the main menu as the player builds it, against the game-server and IAP stand-ins.</summary>
    public class StoreTests
    {
        private readonly Server server;

        public StoreTests()
        {
            Engine.Reset();
            server = TestServer.Use();
            Engine.RegisterScene("MainMenu", MainMenu.Build);
            // A fresh app: the store connection IAPService keeps for the process is not yet made.
            typeof(IAPService).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        private JToken Call(string query) { return JObject.Parse(new HttpClient().GetStringAsync(server.BaseUrl + "/rest.php?methodName=" + query).Result)["responseMsg"]; }
        private string Mine(string query) { return query + "&userId=" + ServerAPIManager.Instance.userID + "&accessToken=" + ServerAPIManager.Instance.accessToken; }
        private static bool Shown(string name) { return Engine.Find(name).activeInHierarchy; }
        private static string Text(string name) { return Engine.Find(name).GetComponent<Text>().text; }
        private static CharacterCustomizationController Editor() { return Engine.Find("CharacterCustomization").GetComponent<CharacterCustomizationController>(); }
        /// <summary>
        /// All params sent under the signed-in user's id for one method, oldest first;
        /// GetValueOrDefault skips requests with no userId.
        /// </summary>
        private List<Dictionary<string, string>> Sent(string method) { return server.Requests.Where(r => r.Method == method && r.Params.GetValueOrDefault("userId") == ServerAPIManager.Instance.userID.ToString()).Select(r => r.Params).ToList(); }

        /// <summary>Registers a user and opens the main menu signed in as that user.</summary>
        private MainMenuController Open(int gender = 1)
        {
            return TestServer.OpenMenu("Buyer", gender);
        }

        private CharacterCustomizationController OpenEditor(int gender = 1)
        {
            Open(gender).OnCharacterCustomizationClick();
            Engine.RunSeconds(0.2f);
            return Editor();
        }

        private static void Swatch(string color) { Engine.Find(color).GetComponent<ColorController>().OnClick(); }
        /// <summary>
        /// activeSelf of the named direct child, which ignores whether the parent itself is shown;
        /// First throws when no child has that name.
        /// </summary>
        private static bool Part(string parent, string child) { return Engine.Find(parent).transform.Cast<Transform>().First(t => t.gameObject.name == child).gameObject.activeSelf; }

        /// <summary>
        /// A new user starts at 1000 coins. Buying unpaid changes nothing; after TestPay the crate
        /// brings the total to 4500, so it adds 3500, and that total is saved with user.update.
        /// </summary>
        [Fact]
        public void CoinPacksShowPricesAnUnpaidPurchaseFailsAndOnlyAPaidOneAddsCoinsAndSavesThem()
        {
            MainMenuController menu = Open();
            Assert.Equal(new[] { "$0.99", "$4.99", "$9.99" }, menu.mIAPService.productPrice.Select(t => t.text));
            menu.mIAPService.BuyChestOfCoins();
            Assert.Equal((true, "Purchase Failed!"), (Shown("AlertPopup"), Text("AlertText")));
            Assert.Equal("1000", Text("CoinValue"));
            UnityPurchasing.TestPay(ProductIDs.Instance.crateOfCoins);
            Engine.RunFrames(3);
            Assert.Equal(("Purchase successfull!", "4500"), (Text("AlertText"), Text("CoinValue")));
            Assert.Equal("4500", Sent("user.update").Last()["coin_count"]);
            Assert.Equal("CrateOfCoins", UnityEngine.Analytics.Analytics.Recorded.Last(e => e.Name == "IAPPurchase").Data["Pack"]);
        }

        /// <summary>
        /// Each free-coin tap adds 10000 (1000 to 11000). A second tap before any frame runs sends
        /// no second update, so only one coin_count is recorded; once the answer arrives the next
        /// tap gives 21000.
        /// </summary>
        [Fact]
        public void FreeCoinsAreSavedAndCanBeTakenAgainOnceTheServerAnswered()
        {
            MainMenuController menu = Open();
            menu.OnStoreClick();
            Engine.RunSeconds(0.2f);
            var store = Engine.Find("StorePanel").GetComponent<UserUpdateController>();
            store.BuyCoins();
            store.BuyCoins();
            Engine.RunFrames(3);
            Assert.Equal(new[] { "11000" }, Sent("user.update").Select(p => p["coin_count"]));
            Assert.Equal("11000", Text("CoinValue"));
            store.BuyCoins();
            Engine.RunFrames(3);
            Assert.Equal("21000", Text("CoinValue"));

            // A refused update (an expired token) adds nothing, and coins can be asked for again.
            string token = ServerAPIManager.Instance.accessToken;
            // The token is put back before the next tap, which is accepted and takes the total
            // from 21000 to 31000.
            ServerAPIManager.Instance.accessToken = "expired";
            store.BuyCoins();
            Engine.RunFrames(3);
            ServerAPIManager.Instance.accessToken = token;
            Assert.Equal("21000", Text("CoinValue"));
            store.BuyCoins();
            Engine.RunFrames(3);
            Assert.Equal("31000", Text("CoinValue"));
        }

        /// <summary>
        /// For gender 1 the editor shows the male avatar; the catalogue lists four tops and the
        /// owned list the green first top of each gender. With top_1 selected, the colour-purchase
        /// button shows rather than the plain one.
        /// </summary>
        [Fact]
        public void TheEditorOpensOnTheUsersGenderWithCatalogueAndOwnedPartsAndSwitchesGender()
        {
            CharacterCustomizationController editor = OpenEditor();
            SingletonManager manager = SingletonManager.Instance;
            Assert.Equal(new[] { "top_male_1", "top_male_2", "top_female_1", "top_female_2" }, manager.mInventoryGetMasterList.top.Select(i => i.title));
            Assert.Equal(new[] { "top_male_1 green", "top_female_1 green" }, manager.mInventoryUserList.top.Select(i => i.title + " " + string.Join(",", i.color_name)));
            Assert.Equal((true, false, true), (Shown("MaleAvatar"), Shown("FemaleAvatar"), Part("MaleParts", "top")));
            Assert.Equal(("top_1", true, false), (editor.CharacterPartTypeName, Shown("BuyItemWithColor"), Shown("BuyItem")));
            editor.OnClickRightArrowForChar_selection();
            Assert.Equal((false, true, true), (Shown("MaleAvatar"), Shown("FemaleAvatar"), Part("FemaleParts", "top")));
            editor.OnClickMale();
            Assert.True(Shown("MaleAvatar"));
        }

        /// <summary>
        /// The right arrow moves to the second of two tops, leaving only the left arrow. lips zooms
        /// the camera in, and unowned lips_2 sets blend shape 6 to 100 and offers cost 100 and id
        /// 2; flag_1 hides the offer, and top zooms back out.
        /// </summary>
        [Fact]
        public void PartsAndVariantsShowOnTheAvatarAndAnUnownedOneOffersItsCostAndId()
        {
            CharacterCustomizationController editor = OpenEditor();
            editor.OnClickRightArrow();
            Assert.Equal((false, true, true, false), (editor.top[0].activeSelf, editor.top[1].activeSelf, Shown("PartLeft"), Shown("PartRight")));
            editor.OnClickPartsSelcetion(Engine.Find("lips"));
            Assert.Equal(editor.zoomInPos.transform.position, editor.playerCamera.transform.position);
            editor.OnClickPartsTypeSelcetion(Engine.Find("lips_2"));
            Assert.Equal(100f, editor.bodyGeoBlends.GetComponent<SkinnedMeshRenderer>().BlendShapeWeights[6]);
            Assert.Equal((true, "100", "2"), (Shown("BuyItem"), Text("PartCost"), Text("PartInventoryId")));
            editor.OnClickPartsSelcetion(Engine.Find("flag"));
            editor.OnClickPartsTypeSelcetion(Engine.Find("flag_1"));
            Assert.False(Shown("BuyItem"));
            editor.OnClickPartsSelcetion(Engine.Find("top"));
            Assert.Equal(editor.zoomOutPos.transform.position, editor.playerCamera.transform.position);
            // Held scroll buttons move the list while pressed; the detector shows the arrow back up.
            var down = Engine.Find("PartsDown").GetComponent<CCScrolling>();
            down.OnPointerDown(new PointerEventData());
            Engine.RunFrames(10);
            down.OnPointerUp(new PointerEventData());
            Engine.RunFrames(10);
            // Ten frames held down, then ten after release, leave the list at 0.89, compared to
            // three decimals.
            Assert.Equal(0.89f, Engine.Find("MaleCategories").GetComponent<ScrollRect>().verticalNormalizedPosition, 3);
            Assert.True(Shown("PartsUp"));
        }

        /// <summary>
        /// Owned green is unlocked, and tapping it saves its hex under top_1 and highlights it.
        /// Locked red is only previewed: the material turns #B60502, the highlight leaves green,
        /// the offer shows cost 0 and id 31, and the saved colour stays green.
        /// </summary>
        [Fact]
        public void OnlyOwnedColoursAreUnlockedAndRememberedAnotherOffersTheColourPurchase()
        {
            CharacterCustomizationController editor = OpenEditor();
            editor.OnClickPartsTypeColorPanelEnable();
            Engine.RunSeconds(0.6f);
            Assert.Equal((false, true), (Part("green", "Lock"), Part("red", "Lock")));
            Swatch("green");
            Assert.Equal(("#125E08", false), (PlayerPrefs.GetString("top_1"), Shown("BuyColor")));
            Assert.True(Part("green", "Highlight"));
            Swatch("red");
            Assert.Equal(("#B60502", false, true), (SingletonManager.ColorToHex(editor.top[0].GetComponent<Renderer>().material.color), Part("green", "Highlight"), Shown("BuyColor")));
            Assert.Equal(("0", "31", "#125E08"), (Text("ColorCost"), Text("ColorInventoryId"), PlayerPrefs.GetString("top_1")));
        }

        [Fact]
        public void BuyingAPartWithAColourCostsItsCoinsAppliesItAndRefreshesTheOwnedListButNotWithTooFewCoins()
        {
            // Buying red for the second top sends one inventory.purchase with id 32, takes coins
            // from 1000 to 700, saves the colour under top_2 and refreshes the owned list, with
            // the editor still topmost on the back stack.
            CharacterCustomizationController editor = OpenEditor();
            editor.OnClickRightArrow();
            editor.OnClickPartsTypeColorPanelEnable();
            Swatch("red");
            editor.OnClickColorPurchase();
            Engine.RunFrames(4);
            Dictionary<string, string> buy = Sent("inventory.purchase").Single();
            Assert.Equal(("32", "red"), (buy["inventory_id"], buy["color"]));
            Assert.Equal(("700", true, "#B60502"), (Text("CoinValue"), editor.top[1].activeSelf, PlayerPrefs.GetString("top_2")));
            Assert.Equal("top - Male", UnityEngine.Analytics.Analytics.Recorded.Last().Data["Item"]);
            Assert.Contains(SingletonManager.Instance.mInventoryUserList.top, i => i.title == "top_male_2");
            Assert.Equal("CharacterCustomization", BackBtnController.Instance.screenHolder.Last().name);

            // With coins cut to 50 on the server, lips_2 at 100 cannot be bought: the alert has a
            // leading space, coins stay 50 and the server gains no lips_male_2. The ?? covers a
            // user owning no lips.
            Call(Mine("user.update&coin_count=50"));
            UIManager.Instance.mainMenuController.GetComponent<UserGetDetailController>().CallUserGetDetailApi();
            Engine.RunFrames(3);
            editor.OnClickPartsSelcetion(Engine.Find("lips"));
            editor.OnClickPartsTypeSelcetion(Engine.Find("lips_2"));
            Engine.Find("BuyItem").GetComponent<OnClickPurchase>().OnPointerClick(new PointerEventData());
            Engine.RunFrames(3);
            Assert.Equal((" Purchase Failed", "50", false), (Text("AlertText"), Text("CoinValue"), Shown("LoadingIcon")));
            Assert.DoesNotContain(Call(Mine("inventory.userList"))["lips"] ?? new JArray(), i => (string)i["title"] == "lips_male_2");
        }

        /// <summary>
        /// The haircut chosen on the male avatar stays under male in the saved customization after
        /// switching to female, while user.update sends gender 2; leaving clears the back stack to
        /// HomePanel.
        /// </summary>
        [Fact]
        public void LeavingTheEditorSavesTheLookAndGenderThatTheProfileThenReturns()
        {
            CharacterCustomizationController editor = OpenEditor();
            editor.OnClickPartsSelcetion(Engine.Find("haircuts"));
            editor.OnClickPartsTypeSelcetion(Engine.Find("haircuts_0"));
            Engine.Find("BuyItem").GetComponent<OnClickPurchase>().OnPointerClick(new PointerEventData());
            Engine.RunFrames(3);
            editor.OnClickFeMale();
            UIManager.Instance.mainMenuController.OnMainMenuButtonClicked();
            Engine.RunFrames(4);
            Assert.Equal("2", Sent("user.update").Last()["gender"]);
            JToken info = Call(Mine("user.getDetail"))["user_info"];
            Assert.Equal((2, "haircuts_0"), ((int)info["gender"], (string)JObject.Parse((string)info["character_customization"])["male"]["haircuts"]["selectedPart"]));
            Assert.False(Shown("LoadingIcon"));
            Assert.Equal(new[] { "HomePanel" }, BackBtnController.Instance.screenHolder.Select(s => s.name));
        }

        /// <summary>
        /// Each rotation method turns only its own avatar, so the female one leaves the male at 0
        /// degrees. Mouse X 18 turns the male to 180 degrees and shows its flag; a further turn
        /// with 9 hides it.
        /// </summary>
        [Fact]
        public void DraggingTurnsOnlyTheShownAvatarAndItsFlagShowsFromBehind()
        {
            OpenEditor();
            var turn = Engine.Find("MaleAvatar").GetComponent<PlayerRotation>();
            Engine.SetAxis("Mouse X", 18);
            turn.FemaleCharacterRotation();
            Assert.Equal(0f, turn.transform.eulerAngles.y, 1);
            turn.MaleCharacterRotation();
            Assert.Equal((180f, true), ((float)System.Math.Round(turn.transform.eulerAngles.y), Shown("MaleFlag")));
            Engine.SetAxis("Mouse X", 9);
            turn.MaleCharacterRotation();
            Assert.False(Shown("MaleFlag"));
        }

        /// <summary>
        /// Within one frame, saved gender 1 activates the female model here, and skinTone 2 indexes
        /// the six skin paths from zero, so the leg's last name segment is the third, Skin3.
        /// </summary>
        [Fact]
        public void ARigShowsTheModelAndSkinToneOfTheSavedLook()
        {
            PlayerPrefs.SetString("CharCustomisation", "{\"gender\":1,\"skinTone\":2}");
            var holder = new GameObject("Rig").AddComponent<CharacterHolderSingleton>();
            (holder.maleModel, holder.femaleModel) = (Model("Male"), Model("Female"));
            Engine.RunFrames(1);
            Assert.Equal((false, true), (holder.maleModel.gameObject.activeSelf, holder.femaleModel.gameObject.activeSelf));
            Assert.Equal("Skin3", holder.femaleModel.legMR.materials[0].name.Split('/').Last());
            Assert.Equal(2, holder.femaleModel.faceMR.materials.Length);
        }

        /// <summary>
        /// Minimal model for the rig test: face, hand and leg renderers and a face part with one
        /// skin whose paths run Skin1 to Skin6.
        /// </summary>
        private static CCFactory Model(string name)
        {
            var model = new GameObject(name).AddComponent<CCFactory>();
            (model.faceMR, model.handMR, model.legMR) = (Renderer("Face"), Renderer("Hand"), Renderer("Leg"));
            model.partFace = new CCustomisablePart { customSkins = new[] { new CCustomisableSkin { customMatPaths = Enumerable.Range(1, 6).Select(i => "Skin" + i).ToArray() } } };
            return model;
        }

        private static SkinnedMeshRenderer Renderer(string name) { return new GameObject(name).AddComponent<SkinnedMeshRenderer>(); }
    }
}
