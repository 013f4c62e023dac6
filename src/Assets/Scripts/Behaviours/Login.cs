/*
 * Drives the login screen. It restores the stored username when the login level loads, saves a
 * newly entered name and moves on to the main menu, or opens the exit message level.
 */
using System;
using Assets.Scripts.Entities;
using Assets.Scripts.Helpers;
using Assets.Scripts.Services;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Behaviours
{
    public class Login : MonoBehaviour
    {
        private void OnLevelWasLoaded(int level)
        {
            // level 7 == Login level
            if (level != 7) {
                return;
            }

            var usernameTextField = UnityObjectHelper.GetObject<InputField>("UsernameInputField", false);
            usernameTextField.text = LoginService.Login.Username;
        }

        public void CloseApp()
        {
            LevelService.LoadMessageLevel(MessageMode.Exit);
        }

        public void DoLogin()
        {
            var usernameTextField = UnityObjectHelper.GetObject<InputField>("UsernameInputField", false);
            // An empty field leaves the stored login untouched and keeps the user on this screen.
            if (string.IsNullOrEmpty(usernameTextField.text)) {
                return;
            }
            // The name is set before the write, so it stays in memory even if the write below
            // fails. On failure the error is logged and the main menu is not loaded.
            LoginService.Login.Username = usernameTextField.text;

			try {
                LoginService.WriteLogin();
                LevelService.LoadMainMenuLevel();
            }
            catch (Exception ex) {
                Log.Error(string.Format("Got error at login/write {0}", ex));
            }
        }
	}
}
