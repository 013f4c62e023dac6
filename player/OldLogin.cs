// The start (not Unity): builds the older screens' username login, scene "Login" (build index 7), as the scene would hold it.
using Assets.Scripts.Behaviours;
using UnityEngine;
using UnityEngine.UI;

namespace FitnessRunPlayer
{
    public static class OldLogin
    {
        /// <summary>Login's build index, the one its OnLevelWasLoaded acts on.</summary>
        public const int BuildIndex = 7;

        /// <summary>The login and exit buttons call Login; the name is typed into UsernameInputField.</summary>
        public static void Build()
        {
            GameObject canvas = OldScene.Canvas();
            OldScene.Add<InputField>("UsernameInputField", canvas);
            OldScene.Add<Login>("Login", canvas);
            canvas.SetActive(true);
        }
    }
}
