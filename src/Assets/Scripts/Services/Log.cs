using Assets.Scripts;

namespace Assets.Scripts.Services
{
    /// <summary>
    /// Writes a line to the console and to Global.Log, and sends it to the control server as
    /// L_CMD=LOG|L_LEVEL=..|L_MSG=..; levels above Global.LogLevel are dropped.
    /// </summary>
    public static class Log
    {
        public static void Error(string message)
        {
            Write(1, "ERROR", message);
        }

        public static void Warn(string message)
        {
            Write(2, "WARN", message);
        }

        public static void Info(string message)
        {
            Write(3, "INFO", message);
        }

        public static void Debug(string message)
        {
            Write(4, "DEBUG", message);
        }

        /// <summary>
        /// Announces this device to the control server right after connecting.
        /// </summary>
        public static void Logon()
        {
            Global.ServerConnection.LogMessage("L_CMD=LOGON|L_USER=" + LoginService.Login.Username);
        }

        private static void Write(int level, string tag, string message)
        {
            if (level > Global.LogLevel)
            {
                return;
            }
            UnityEngine.Debug.Log(tag + ": " + message);
            Global.Log = message;
            Global.ServerConnection.LogMessage("L_CMD=LOG|L_LEVEL=" + tag + "|L_MSG=" + message.Replace('|', '?').Replace('\n', ' '));
        }
    }
}
