/*
 * Loads the login lazily, once per run. The first read of Login builds a LoginDetails with empty
 * strings and fills it from PlayerPrefs when a saved entry exists. WriteLogin serializes that
 * cached object back and saves it.
 */
using Assets.Scripts.Entities;
using Assets.Scripts.Libraries;
using UnityEngine;

namespace Assets.Scripts.Services
{
    /// <summary>
    /// The username login of the older screens, kept in PlayerPrefs "Login" as LoginDetails JSON.
    /// </summary>
    public static class LoginService
    {
        private const string PrefsKey = "Login";
        private static LoginDetails login;

        public static LoginDetails Login
        {
            get
            {
                // The object is cached after first use, so PlayerPrefs changes made elsewhere
                // afterwards are not read again.
                if (login == null)
                {
                    login = new LoginDetails(string.Empty, string.Empty, false);
                    if (PlayerPrefs.HasKey(PrefsKey))
                    {
                        login.Deserialize(JSON.Parse(PlayerPrefs.GetString(PrefsKey)), 0);
                    }
                }
                return login;
            }
        }

        public static void WriteLogin()
        {
            var j = new JSONClass();
            Login.Serialize(j, 0);
            PlayerPrefs.SetString(PrefsKey, j.ToString());
            PlayerPrefs.Save();
        }
    }
}
