// Stand-in for the Facebook SDK (Facebook.Unity): no sign-in service here, login succeeds once the user has signed in (the player's
// `facebook signin`); records the calls; see README.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
    }

    public interface ILoginResult : IResult { }

    public static class FB
    {
        /// <summary>What was called, one line each (also printed).</summary>
        public static readonly List<string> Recorded = new List<string>();

        /// <summary>The user has signed in to Facebook (the player's `facebook signin`, or a test): LogInWithReadPermissions succeeds; otherwise login answers an error.</summary>
        public static bool LoginSucceeds;

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn { get; private set; }

        public static void Init(InitDelegate onInitComplete)
        {
            Record("Init");
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Record("LogInWithReadPermissions " + string.Join(",", permissions));
            IsLoggedIn = LoginSucceeds;
            callback?.Invoke(new LoginResult { Error = LoginSucceeds ? null : "Facebook login is not available here" });
        }

        public static void LogOut()
        {
            Record("LogOut");
            IsLoggedIn = false;
        }

        static void Record(string call)
        {
            Recorded.Add(call);
            Console.WriteLine("[Facebook] " + call);
        }

        class LoginResult : ILoginResult
        {
            public string Error { get; set; }
        }
    }
}
