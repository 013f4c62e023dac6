using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Assets.Scripts.Entities;
using Assets.Scripts.Services;

namespace Assets.Scripts.Network
{
    /// <summary>
    /// Line-based TCP link to the control server; one line, ended by '\n', is one message.
    /// </summary>
    public class TcpConnection
    {
        // The control server's "host:port" comes from the setting CONTROL_SERVER; unset, this machine.
        private static readonly string[] Address = (Environment.GetEnvironmentVariable("CONTROL_SERVER") ?? "127.0.0.1:9973").Split(':');
        private static readonly string Host = Address[0];
        private static readonly int Port = int.Parse(Address[1]);

        private readonly Timer _configWait;
        private readonly Timer _contimer;
        private TcpClient _mySocket;
        private NetworkStream _networkStream;
        private StreamReader _reader;
        private StreamWriter _writer;

        private bool _first = true;
        private string _inBuffer = string.Empty;

        public bool SocketReady;


        public TcpConnection()
        {
            _contimer = new Timer();
            _configWait = new Timer();
        }

        public void ResetConfigWait()
        {
            _configWait.Reset();
        }

        public void SetupSocket()
        {
            // If the config wait is longer than x seconds and the config was not loaded -> use defaults
            if (_configWait.DeltaS > 10d && !ConfigService.IsConfigLoaded) {
                Log.Warn("No config from network - use default");
                ConfigService.IsConfigLoaded = true;
                ConfigService.DumpConfig();
            }

            // Reconnects are spaced at least 7 seconds apart, except the very first try.
            if (!_first && _contimer.DeltaS < 7d) {
                return;
            }

            _first = false;
            _contimer.Reset();

            try {
                _mySocket = new TcpClient();
                var asyncResult = _mySocket.BeginConnect(Host, Port, null, null);
                // Waits at most one second so the caller's loop is held up briefly at worst.
                var success = asyncResult.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(1));

                if (!success) {
                    // The timer restarts so the next attempt waits a full 7 seconds.
                    _contimer.Reset();
                    return;
                }

                _mySocket.EndConnect(asyncResult);
                _networkStream = _mySocket.GetStream();
                _writer = new StreamWriter(_networkStream);
                _reader = new StreamReader(_networkStream);
                SocketReady = true;
                _inBuffer = string.Empty;
                Log.Logon();
            }
            catch (Exception) {
            }
        }

        public void WriteSocket(string theLine)
        {
            if (!SocketReady) {
                return;
            }

            var tmpString = theLine + "\n";

            try {
                _writer.Write(tmpString);
                _writer.Flush();
            }
            catch (Exception) {
                // A write failure marks the link down so the next poll reconnects.
                SocketReady = false;
            }
        }

        public string ReadSocket()
        {
            var result = string.Empty;

            // Marks the link down but still goes on, so the stream is read once more this call.
            if (!_networkStream.CanRead || !_mySocket.Connected) {
                SocketReady = false;
            }

            if (!_networkStream.DataAvailable) {
                return result;
            }

            // A single read may return part of a line, several lines or a partial UTF-8 sequence;
            // bytes are buffered in _inBuffer.
            var mReadBuffer = new Byte[_mySocket.SendBufferSize];
            int bytesRead = _networkStream.Read(mReadBuffer, 0, mReadBuffer.Length);
            result = result + Encoding.UTF8.GetString(mReadBuffer, 0, bytesRead);

            _inBuffer = _inBuffer + result;

            // Returns only one line per call; further complete lines wait for later calls even
            // when no new data arrives.
            int newlineIndex = _inBuffer.IndexOf("\n");
            if (newlineIndex > -1) {
                result = _inBuffer.Substring(0, newlineIndex);
                _inBuffer = _inBuffer.Substring(newlineIndex + 1);
            } else {
                result = string.Empty;
            }

            return result;
        }

        public void CloseSocket()
        {
            if (!SocketReady) {
                return;
            }

            _writer.Close();
            _reader.Close();
            _mySocket.Close();
            _networkStream.Close();
            SocketReady = false;
        }

        /// <summary>
        /// Reconnects only when the stream can no longer be read.
        /// </summary>
        public void MaintainConnection()
        {
            if (!_networkStream.CanRead) {
                SetupSocket();
            }
        }

    }
}
