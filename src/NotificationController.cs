/*
 * Sets up Firebase Cloud Messaging a few seconds after the object starts, then turns incoming push
 * data into a game invitation stored on SingletonManager and keeps the server's device token
 * current. Start launches the WaitForFCM coroutine, which checks or repairs Firebase dependencies
 * and then calls InitializeFirebase to hook the static FirebaseMessaging events, which OnDestroy
 * unhooks. OnTokenReceived saves each new token and sends it to the server. OnMessageReceived
 * copies known data keys into a GameNotification and raises an alert when the main menu is the
 * active scene.
 */
using Firebase;
using Firebase.Messaging;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using FitnessRun;
using FitnessRun.UI;

public class NotificationController : MonoBehaviour
{
    private bool isTokenreceived = false;
    /// <summary>
    /// Starts as UnavailableOther, so nothing counts as ready until CheckDependencies has run.
    /// </summary>
    private DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;

    void Start()
    {
        isTokenreceived = false;
        StartCoroutine(WaitForFCM());
    }

    IEnumerator WaitForFCM()
    {
        // Waits three seconds of scaled game time before touching Firebase.
        yield return new WaitForSeconds(3);
        dependencyStatus = FirebaseApp.CheckDependencies();

        if (dependencyStatus != DependencyStatus.Available)
        {
            // ContinueWith returns at once, so in this branch InitializeFirebase runs later, after
            // the token check below has already executed.
            FirebaseApp.FixDependenciesAsync().ContinueWith(task => {
                Debug.Log("FCM Received Registration Token:  199991------------");
                dependencyStatus = FirebaseApp.CheckDependencies();
                if (dependencyStatus == DependencyStatus.Available)
                {
                    Debug.Log("FCM Received Registration Token:  199992------------");
                    InitializeFirebase();
                }
                else
                {
                    Debug.Log("FCM Received Registration Token:  199993------------");
                    Debug.LogError(
                      "Could not resolve all Firebase dependencies: " + dependencyStatus);
                }
            });
        }
        else
        {
            Debug.Log("FCM Received Registration Token:  199994------------");
            InitializeFirebase();
        }

        // Sends a token that an earlier TokenReceived event already stored; a token that arrives
        // after this point is sent by OnTokenReceived instead.
        if (SingletonManager.Instance.firebaseToken != null)
        {
            Debug.Log("FCM Received Registration Token:  199995------------");
            ServerAPIManager.Instance.UserUpdateDeviceToken(SingletonManager.Instance.firebaseToken);
        }
    }

    private void InitializeFirebase()
    {
        // These are static events, so OnDestroy must remove the same handlers or a destroyed
        // controller would keep receiving callbacks.
        FirebaseMessaging.MessageReceived += OnMessageReceived;
        FirebaseMessaging.TokenReceived += OnTokenReceived;
        // Subscribes this device to the "Game" topic so that messages sent to that topic reach
        // MessageReceived.
        FirebaseMessaging.Subscribe("Game");
        Debug.Log("FCM Firebase Messaging Initialized");
    }
    public void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
        Debug.Log("FCM Received a new message");
        var notification = e.Message.Notification;

        // Notification is null for data-only messages, so the title and body are logged only when
        // present.
        if (notification != null)
        {
            Debug.Log("title: " + notification.Title);
            Debug.Log("body: " + notification.Body);
        }
        if (e.Message.From.Length > 0)
            Debug.Log("from: " + e.Message.From);
        if (e.Message.Data.Count > 0)
        {
            Debug.Log("data:");
            // Only the name, distance, difficulty and gameid keys are copied, and any other key is
            // just logged. Example: data {gameid: 12, name: x} yields a GameNotification with only
            // gameId and name set.
            GameNotification gNotification = new GameNotification();
            SingletonManager.Instance.isUserVSFriendsModeEnable = false;
            // The vs-friends flag is cleared and the dictionary is replaced on every data message,
            // so only the latest invitation is kept.
            SingletonManager.Instance.SingleRunVsFriendsGameInfo = new Dictionary<string, GameNotification>();
            foreach (KeyValuePair<string, string> iter in e.Message.Data)
            {
                Debug.Log("  " + iter.Key + ": " + iter.Value);
                switch (iter.Key)
                {
                    case "name":
                        gNotification.name = iter.Value;
                        break;

                    case "distance":
                        gNotification.distance = iter.Value;
                        break;

                    case "difficulty":
                        gNotification.difficulty = iter.Value;
                        break;

                    case "gameid":
                        gNotification.gameId = iter.Value;
                        break;
                }
            }

            Debug.Log("FCM Received Registration Token:  3------------");
            // Entries are keyed by the current user's ID string. Because the dictionary was
            // replaced above, the result is a single entry that holds this message's values.
            if (SingletonManager.Instance.SingleRunVsFriendsGameInfo.ContainsKey(ServerAPIManager.Instance.userID.ToString()))
            {
                Debug.Log("FCM Received Registration Token:  4------------");
                SingletonManager.Instance.SingleRunVsFriendsGameInfo.Clear();
                SingletonManager.Instance.SingleRunVsFriendsGameInfo = new Dictionary<string, GameNotification>();
                SingletonManager.Instance.SingleRunVsFriendsGameInfo.Add(ServerAPIManager.Instance.userID.ToString(), gNotification);
            }
            else
            {
                Debug.Log("FCM Received Registration Token:  5------------");
                SingletonManager.Instance.SingleRunVsFriendsGameInfo.Add(ServerAPIManager.Instance.userID.ToString(), gNotification);
            }

            // The alert is raised only in the MainMenu scene; in any other scene the entry is just
            // stored.
            if(SceneManagerHelper.ActiveSceneName.Equals("MainMenu"))
            {
                Debug.Log("FCM Received Registration Token:  6------------");
                UIManager.Instance.mainMenuController.EnableNotificationAlert();
            }
        }
    }

    public void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
        Debug.Log("FCM Received Registration Token: 111111-->" + token.Token);
        SingletonManager.Instance.firebaseToken = token.Token;
        isTokenreceived = true;
        Debug.Log("FCM Received Registration Token:  1122--> " + token.Token + "testtt");

        // The token is saved under ServerConstant.ANDROIDDEVEICETOKEN and then read back from
        // PlayerPrefs, so the server update uses the stored value.
        PlayerPrefs.SetString(ServerConstant.ANDROIDDEVEICETOKEN, token.Token);
        ServerAPIManager.Instance.UserUpdateDeviceToken(PlayerPrefs.GetString(ServerConstant.ANDROIDDEVEICETOKEN));
    }

    public void OnDestroy()
    {
        FirebaseMessaging.MessageReceived -= OnMessageReceived;
        FirebaseMessaging.TokenReceived -= OnTokenReceived;
    }

}
