// Stand-in for Firebase (Firebase.FirebaseApp, Firebase.Messaging): plain, in memory; the player or a test delivers tokens and messages; see README.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableOther }

    public static class FirebaseApp
    {
        public static DependencyStatus CheckDependencies() => DependencyStatus.Available;

        public static Task FixDependenciesAsync() => Task.CompletedTask;
    }
}

namespace Firebase.Messaging
{
    public class FirebaseNotification
    {
        public string Title { get; internal set; }
        public string Body { get; internal set; }
    }

    public class FirebaseMessage
    {
        public FirebaseNotification Notification { get; internal set; }
        public string From { get; internal set; }
        public IDictionary<string, string> Data { get; internal set; }
    }

    public class MessageReceivedEventArgs : EventArgs
    {
        public FirebaseMessage Message { get; internal set; }
    }

    public class TokenReceivedEventArgs : EventArgs
    {
        public string Token { get; internal set; }
    }

    public static class FirebaseMessaging
    {
        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived;

        public static void Subscribe(string topic) { }

        /// <summary>For the player and tests: the device gets a registration token.</summary>
        public static void DeliverToken(string token) =>
            TokenReceived?.Invoke(null, new TokenReceivedEventArgs { Token = token });

        /// <summary>For the player and tests: a message arrives (a notification part only when title or body is given).</summary>
        public static void DeliverMessage(IDictionary<string, string> data, string from = "", string title = null, string body = null) =>
            MessageReceived?.Invoke(null, new MessageReceivedEventArgs
            {
                Message = new FirebaseMessage
                {
                    Data = data ?? new Dictionary<string, string>(),
                    From = from ?? "",
                    Notification = title == null && body == null ? null : new FirebaseNotification { Title = title, Body = body }
                }
            });
    }
}
