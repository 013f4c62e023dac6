/*
 * Reports account, store, gameplay and disconnection events to two analytics back ends: Unity
 * Analytics through Analytics.CustomEvent and AppsFlyer through trackRichEvent. One persistent
 * instance is kept by Awake and reached through Instance(), and callers invoke one public method
 * per occurrence. Several methods build their payload from state on
 * Singleton<SingletonManager>.Instance, such as the selected game mode, track, difficulty level
 * and gender, so that state has to be set before the call. Each method sends its events at once
 * and keeps no state of its own between calls, and when a switch has no case for the current
 * value, the events inside that switch are skipped.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Entities;

using FitnessRun.GamePlay;
using FitnessRun;
using static SeralizedClassServer;

using UnityEngine.Analytics;

public class AnalyticsController : MonoBehaviour
{
    /// <summary>
    /// Cached singleton reference, set by the first Awake or lazily by Instance(), and shared by
    /// all callers.
    /// </summary>
    private static AnalyticsController mInstance = null;

    /// <summary>
    /// Returns the cached instance, falling back to a scene search when called before any Awake has
    /// run; the result is null if no AnalyticsController exists in the loaded scenes.
    /// </summary>
    public static AnalyticsController Instance()
    {
        if (mInstance == null)
        {
            mInstance = FindObjectOfType(typeof(AnalyticsController)) as AnalyticsController;
        }
        return mInstance;
    }

    /// <summary>
    /// The first instance to wake claims the singleton and survives scene loads; any later copy,
    /// such as one placed again in a reloaded scene, destroys its own GameObject so only one
    /// reporter remains.
    /// </summary>
    void Awake()
    {
        if (mInstance == null)
        {
            // this is the director instance
            mInstance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (mInstance != this)
        {
            // this is not the director and its not equal to our director instnace, so destory it
            Destroy(gameObject);
            return;
        }
    }

    /// <summary>
    /// Each registration method sends two AppsFlyer events with the same payload: the shared Sign
    /// Up event, which counts all registrations together, and a method-specific event whose name
    /// matches the type value.
    /// </summary>
    public void EmailRegistrationEvent()
    {
        var eventValues = new Dictionary<string, string>();
        eventValues.Add("type", "registration_Email");
        AppsFlyer.trackRichEvent("Sign Up", eventValues);
        AppsFlyer.trackRichEvent("registration_Email", eventValues);
    }

    public void FacebookRegistrationEvent()
    {
        var eventValues = new Dictionary<string, string>();
        eventValues.Add("type", "registration_Facebook_Account");
        AppsFlyer.trackRichEvent("Sign Up", eventValues);
        AppsFlyer.trackRichEvent("registration_Facebook_Account", eventValues);
    }

    public void GoogleRegistrationEvent()
    {
        var eventValues = new Dictionary<string, string>();
        eventValues.Add("type", "registration_Google_Account");
        AppsFlyer.trackRichEvent("Sign Up", eventValues);
        AppsFlyer.trackRichEvent("registration_Google_Account", eventValues);
    }

    /// <summary>
    /// Login methods follow the same two-event pattern under the shared Login event, but the
    /// specific event name differs from the type value in letter case, e.g. type login_Email is
    /// sent under event login_email, so dashboards must match the exact strings.
    /// </summary>
    public void EmailLoginEvent()
    {
        var eventValues = new Dictionary<string, string>();
        eventValues.Add("type", "login_Email");
        AppsFlyer.trackRichEvent("Login", eventValues);
        AppsFlyer.trackRichEvent("login_email", eventValues);
    }

    public void FacebookLoginEvent()
    {
        var eventValues = new Dictionary<string, string>();
        eventValues.Add("type", "login_Facebook_Account");
        AppsFlyer.trackRichEvent("Login", eventValues);
        AppsFlyer.trackRichEvent("login_Facebook_account", eventValues);
    }

    public void GoogleLoginEvent()
    {
        var eventValues = new Dictionary<string, string>();
        eventValues.Add("type", "login_Google_Account");
        AppsFlyer.trackRichEvent("Login", eventValues);
        AppsFlyer.trackRichEvent("login_google_account", eventValues);
    }

    /// <summary>
    /// Coin pack purchases go to both back ends: Unity Analytics gets IAPPurchase with a Pack
    /// parameter, and AppsFlyer gets a pack-specific event plus the shared Store event, both
    /// carrying PackType. The crate and chest methods below differ only in the pack strings.
    /// </summary>
    public void PackOfCoinsEvent()
    {
        Analytics.CustomEvent("IAPPurchase", new Dictionary<string, object>
        {
            { "Pack", "PackOfCoins" }
        });

        var eventValues = new Dictionary<string, string>();
        eventValues.Add("PackType", "PackOfCoins");
        AppsFlyer.trackRichEvent("Pack of coins", eventValues);
        AppsFlyer.trackRichEvent("Store", eventValues);
    }

    public void CrateOfCoinsEvent()
    {
        Analytics.CustomEvent("IAPPurchase", new Dictionary<string, object>
        {
            { "Pack", "CrateOfCoins" }
        });

        var eventValues = new Dictionary<string, string>();
        eventValues.Add("PackType", "CrateOfCoins");
        AppsFlyer.trackRichEvent("Crate of coins", eventValues);
        AppsFlyer.trackRichEvent("Store", eventValues);
    }

    public void ChestOfCoinsEvent()
    {
        Analytics.CustomEvent("IAPPurchase", new Dictionary<string, object>
        {
            { "Pack", "ChestOfCoins" }
        });

        var eventValues = new Dictionary<string, string>();
        eventValues.Add("PackType", "ChestOfCoins");
        AppsFlyer.trackRichEvent("Chest of coins", eventValues);
        AppsFlyer.trackRichEvent("Store", eventValues);
    }

    /// <summary>
    /// Reads the selected game mode and reports it once: every listed mode sends a Unity GameMode
    /// event with the mode name, and most also send AppsFlyer events whose Distance is the selected
    /// track rendered with ToString(). Modes without a case send nothing.
    /// </summary>
    public void GameModeEvents()
    {
        switch (Singleton<SingletonManager>.Instance.gameModeSelected)
        {
            case GameMode.IndividualRun:
                Analytics.CustomEvent("GameMode", new Dictionary<string, object>
                {
                    { "Type", "IndividualRun" }
                });

                var eventValues1 = new Dictionary<string, string>();
                eventValues1.Add("Type", "Single_Run");
                eventValues1.Add("Distance", Singleton<SingletonManager>.Instance.trackSelected.ToString());
                AppsFlyer.trackRichEvent("Single Run", eventValues1);

                break;

            case GameMode.SingleRunVsCpu:
                Analytics.CustomEvent("GameMode", new Dictionary<string, object>
                {
                    { "Type", "SingleRunVsCpu" }
                });

                var eventValues2 = new Dictionary<string, string>();
                eventValues2.Add("Type", "Single_Run_Vs_CPU");
                eventValues2.Add("Distance", Singleton<SingletonManager>.Instance.trackSelected.ToString());
                AppsFlyer.trackRichEvent("Single Run Vs CPU", eventValues2);

                break;

            case GameMode.SingleRunVsFriends:
                Analytics.CustomEvent("GameMode", new Dictionary<string, object>
                {
                    { "Type", "SingleRunVsFriends" }
                });
              
                // This mode also reports under the shared users event, with SingleRunVsUsers.
                var eventValues3 = new Dictionary<string, string>();
                eventValues3.Add("Type", "Single_Run_VS_FB_Friends");
                eventValues3.Add("Distance", Singleton<SingletonManager>.Instance.trackSelected.ToString());
                AppsFlyer.trackRichEvent("Single Run VS FB Friends", eventValues3);
                AppsFlyer.trackRichEvent("Single Run Vs Users", eventValues3);

                break;

            case GameMode.SingleRunVsUsers:
                Analytics.CustomEvent("GameMode", new Dictionary<string, object>
                {
                    { "Type", "SingleRunVsUsers" }
                });

                var eventValues4 = new Dictionary<string, string>();
                eventValues4.Add("Type", "Single_Run_VS_otherUser");
                eventValues4.Add("Distance", Singleton<SingletonManager>.Instance.trackSelected.ToString());
                AppsFlyer.trackRichEvent("Single Run VS other User", eventValues4);
                // Like the friends mode, this mode also feeds the shared Single Run Vs Users
                // event, so that event counts both kinds of runs against people.
                AppsFlyer.trackRichEvent("Single Run Vs Users", eventValues4);

                break;
            // Tournaments against the CPU are reported to Unity Analytics only; no AppsFlyer event
            // is sent for this mode.
            case GameMode.TournamentVsCpu:
                Analytics.CustomEvent("GameMode", new Dictionary<string, object>
                {
                    { "Type", "TournamentVsCpu" }
                });

                break;
            case GameMode.TournamentVsUsers:
                Analytics.CustomEvent("GameMode", new Dictionary<string, object>
                {
                    { "Type", "TournamentVsUsers" }
                });

                var eventValues5 = new Dictionary<string, string>();
                eventValues5.Add("Type", "Tournament_Vs_Users");
                eventValues5.Add("Distance", Singleton<SingletonManager>.Instance.trackSelected.ToString());
                AppsFlyer.trackRichEvent("Tournament Vs Users", eventValues5);
                break;
        }
    }

    /// <summary>
    /// The AppsFlyer event is sent for any track value, with its name built from it: a track that
    /// prints as 1500 gives event 1500 Mts with Distance = 1500.
    /// </summary>
    public void Distancestatistics()
    {
        var eventValuesDistance = new Dictionary<string, string>();
        eventValuesDistance.Add("Distance", Singleton<SingletonManager>.Instance.trackSelected.ToString());
        string eventname = Singleton<SingletonManager>.Instance.trackSelected.ToString() + " Mts";
        AppsFlyer.trackRichEvent(eventname, eventValuesDistance);

        // The Unity event needs the track text to match one of six listed distances; for 1500 it
        // sends Distance with Meters = 1500m, and any other text sends no Unity event. All six
        // cases build the same payload.
        switch (Singleton<SingletonManager>.Instance.trackSelected.ToString())
        {
            case "400":
                Analytics.CustomEvent("Distance", new Dictionary<string, object>
                {
                    { "Meters", Singleton<SingletonManager>.Instance.trackSelected.ToString() + "m"}
                });

                break;
            case "800":
                Analytics.CustomEvent("Distance", new Dictionary<string, object>
                {
                    { "Meters", Singleton<SingletonManager>.Instance.trackSelected.ToString() + "m"}
                });

                break;
            case "1500":
                Analytics.CustomEvent("Distance", new Dictionary<string, object>
                {
                    { "Meters", Singleton<SingletonManager>.Instance.trackSelected.ToString() + "m"}
                });

                break;
            case "3000":
                Analytics.CustomEvent("Distance", new Dictionary<string, object>
                {
                    { "Meters", Singleton<SingletonManager>.Instance.trackSelected.ToString() + "m"}
                });

                break;
            case "5000":
                Analytics.CustomEvent("Distance", new Dictionary<string, object>
                {
                    { "Meters", Singleton<SingletonManager>.Instance.trackSelected.ToString() + "m"}
                });

                break;
            case "10000":
                Analytics.CustomEvent("Distance", new Dictionary<string, object>
                {
                    { "Meters", Singleton<SingletonManager>.Instance.trackSelected.ToString() + "m"}
                });

                break;
        }
    }

    /// <summary>
    /// Maps the stored difficulty level to a label for Unity Analytics: 1 is Amateur, 2 Semi-Pro
    /// and 3 Pro; any other value sends nothing.
    /// </summary>
    public void DifficultyStatistics()
    {
        switch (Singleton<SingletonManager>.Instance.difficultyLevel)
        {
            case 1:
                Analytics.CustomEvent("DifficultyLevel", new Dictionary<string, object>
                {
                    { "Difficulty", "Amateur" }
                });

                break;
            case 2:
                Analytics.CustomEvent("DifficultyLevel", new Dictionary<string, object>
                {
                    { "Difficulty", "Semi-Pro" }
                });

                break;
            case 3:
                Analytics.CustomEvent("DifficultyLevel", new Dictionary<string, object>
                {
                    { "Difficulty", "Pro" }
                });

                break;
        }
    }

    /// <summary>
    /// Records race outcomes against the CPU only. The Type string joins the current mode with the
    /// winner, so losing a tournament against the CPU sends TournamentVsCpu_CPUWin; in any other
    /// mode the call sends nothing, whatever isUserWin is.
    /// </summary>
    public void CPUGameEvents(bool isUserWin)
    {
        switch (Singleton<SingletonManager>.Instance.gameModeSelected)
        {
            case GameMode.SingleRunVsCpu:
                if (isUserWin)
                {
                    Analytics.CustomEvent("Win/Loose_Statistics", new Dictionary<string, object>
                    {
                        { "Type", "SingleRunVsCpu_UserWin" }
                    });
                }
                else
                {
                    Analytics.CustomEvent("Win/Loose_Statistics", new Dictionary<string, object>
                    {
                        { "Type", "SingleRunVsCpu_CPUWin" }
                    });
                }
                break;
            case GameMode.TournamentVsCpu:
                if (isUserWin)
                {
                    Analytics.CustomEvent("Win/Loose_Statistics", new Dictionary<string, object>
                    {
                        { "Type", "TournamentVsCpu_UserWin" }
                    });
                }
                else
                {
                    Analytics.CustomEvent("Win/Loose_Statistics", new Dictionary<string, object>
                    {
                        { "Type", "TournamentVsCpu_CPUWin" }
                    });
                }
                break;
        }
    }

    /// <summary>
    /// Sends a single AppsFlyer event for the leaderboard, with a fixed type value.
    /// </summary>
    public void LeaderboardEvent()
    {
        var eventValues = new Dictionary<string, string>();
        eventValues.Add("type", "Leaderboard");
        AppsFlyer.trackRichEvent("Leader_Board", eventValues);
    }

    /// <summary>
    /// The AppsFlyer Customize event is sent on every call with the raw partType. The Unity event
    /// tags the item with the stored gender, 1 as Male and 2 as Female, e.g. Shoes with gender 2
    /// becomes Shoes - Female; other gender values send no Unity event.
    /// </summary>
    public void CustomizationPurchasesEvents(string partType)
    {
        var eventValues = new Dictionary<string, string>();
        eventValues.Add("partType", partType);
        AppsFlyer.trackRichEvent("Customize", eventValues);

        switch (Singleton<SingletonManager>.Instance.gender)
        {
            case 1:
                Analytics.CustomEvent("Customization", new Dictionary<string, object>
                {
                    { "Item", partType + " - Male" }
                });

                break;
            case 2:
                Analytics.CustomEvent("Customization", new Dictionary<string, object>
                {
                    { "Item", partType + " - Female" }
                });

                break;
        }
    }

    /// <summary>
    /// Translates the disqualification reason into a readable Scenario string for Unity Analytics;
    /// reasons without a case send nothing.
    /// </summary>
    public void DisqualificationEvents(CheckInternet.Disqualification disqualificationType)
    {
        switch (disqualificationType)
        {
            case CheckInternet.Disqualification.InternetDisconnected:
                Analytics.CustomEvent("Disqualification", new Dictionary<string, object>
                {
                    { "Scenario", "Internet disconnected" }
                });

                break;
            case CheckInternet.Disqualification.MinimumSpeedFailed:
                Analytics.CustomEvent("Disqualification", new Dictionary<string, object>
                {
                    { "Scenario", "Failed to run in minimum speed" }
                });

                break;
            case CheckInternet.Disqualification.ReadyUpFailed:
                Analytics.CustomEvent("Disqualification", new Dictionary<string, object>
                {
                    { "Scenario", "Failed to show in tournament" }
                });

                break;
        }
    }

    /// <summary>
    /// Sent with an empty parameter set, so only the occurrence itself is recorded.
    /// </summary>
    public void GPSDisconnectedEvent()
    {
        Analytics.CustomEvent("GPS_Disconnection", new Dictionary<string, object>
        {
        });
    }

    /// <summary>
    /// Same empty-payload pattern as the GPS event.
    /// </summary>
    public void UnstableNetworkEvent()
    {
        Analytics.CustomEvent("UnstableNetwork", new Dictionary<string, object>
        {
        });
    }
}
