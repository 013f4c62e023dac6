using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FitnessRun.Tests
{
    public class OpeningScreenTests
    {
        public OpeningScreenTests() { Engine.Reset(); }

        [Fact]
        public void DisclaimerStartsAttributionOpensLinksAndAgreeShowsLogin()
        {
            var root = new GameObject("DisclaimerScreen");
            root.SetActive(false);
            var screen = root.AddComponent<DisclaimerScreen>();
            screen.loginPanel = new GameObject("LoginPanel");
            screen.loginPanel.SetActive(false);
            root.SetActive(true);
            Engine.Frame();
            Assert.Contains(AppsFlyer.Recorded, r => r.Call == "init");

            screen.OnClickTermsAndUse();
            screen.OnClickPrivacyPolicy();
            Assert.Equal(2, Application.OpenedUrls.Count(u => u.StartsWith("https://www.runningapp.example/")));

            screen.OnClickAgreeButton();
            Assert.False(root.activeSelf);
            Assert.True(screen.loginPanel.activeSelf);
            screen.OnClickDisagreeButton();
            Assert.True(Application.QuitCalled);
        }
    }
}
