/*
 * Keeps one control-server link going and turns its text lines into commands. Each LinkUpdate
 * either asks TcpConnection to connect or reads one line, which SocketResponse splits into
 * key=value fields and dispatches on L_CMD.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Services;

namespace Assets.Scripts.Network
{
    public class Socket
    {
        private readonly TcpConnection _connection;

        public Socket()
        {
            _connection = new TcpConnection();
        }

        public void Close()
        {
            _connection.CloseSocket();
            // Restarting the config wait gives the next link the full wait before SetupSocket
            // falls back to the default config.
            _connection.ResetConfigWait();
        }

        public void LinkUpdate()
        {
            Global.Log = string.Format("Connection ID: {0} Gateway ID: {1}", Global.ConId, Global.ConGw);

            if (!_connection.SocketReady) {
                _connection.SetupSocket();
            } else {
                SocketResponse();
            }
        }


        // Response messages 
        private void SocketResponse()
        {
            var input = new Dictionary<string, List<string>>();

            string line = _connection.ReadSocket();

            // Empty means no complete line has arrived yet, or the line was blank; either way
            // nothing is parsed.
            if (line == string.Empty)
            {
                return;
            }
            string[] fields = line.Split('|');

            Log.Info("[SERVER]" + line.Replace('|','?'));
            
            foreach (var kv in fields) {
                // A limit of 2 keeps any later '=' in the value: "a=b=c" gives key "a" and value
                // "b=c".
                string[] parm = kv.Split(new[] { '=' }, 2);

                string key = parm[0];
                string value = parm[1];

                Log.Info("Key = ["+key+"] value = ["+value+"]");

                // Repeated keys collect their values in arrival order; the lookups below read only
                // the first.
                if (!input.ContainsKey(key)) {
                    input[key] = new List<string>();
                    input[key].Add(value);
                } else {
                    input[key].Add(value);
                }
            }

            if (input.ContainsKey("L_CMD")) {
                string cmd = input["L_CMD"][0];
                
                Log.Debug("Got comand: " + cmd);

                switch (cmd) {
                    case "CONFIG":
                        ConfigService.Load(input);
                        // For "L_CMD=CONFIG|L_CONID=42|L_CONGW=gw1" this sets ConId to 42 and
                        // ConGw to "gw1", after the whole field map has gone to ConfigService.
                        Global.ConId = Convert.ToInt64(input["L_CONID"][0]);
                        Global.ConGw = input["L_CONGW"][0];
                        break;
                    case "RESET":
                        LocationService.Reset();
                        break;
                    default:
                        Log.Error("Unsupported command: ["+cmd+"]");
                        break;
                }
            } else {
                Log.Error("Missing command id!");
            }
        }

        /// <summary>
        /// Messages are dropped, not queued, while the link is down.
        /// </summary>
        public void LogMessage(string message)
        {
            if (_connection.SocketReady) {
                _connection.WriteSocket(message);
            }
        }


    }
}
