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
        // Keeps a UTF-8 sequence split across two reads until its last bytes arrive.
        private readonly Decoder _decoder = Encoding.UTF8.GetDecoder();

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
            if (_configWait.DeltaS > Global.NetworkConfigWaitSec && !ConfigService.IsConfigLoaded) {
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
                // The previous link, if any, is closed before a new one replaces it.
                CloseSocket();
                _mySocket = new TcpClient();
                var asyncResult = _mySocket.BeginConnect(Host, Port, null, null);
                // Waits at most one second so the caller's loop is held up briefly at worst.
                var success = asyncResult.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(1));

                if (!success) {
                    // The timer restarts so the next attempt waits a full 7 seconds.
                    _contimer.Reset();
                    _mySocket.Close();
                    return;
                }

                _mySocket.EndConnect(asyncResult);
                _networkStream = _mySocket.GetStream();
                _writer = new StreamWriter(_networkStream);
                _reader = new StreamReader(_networkStream);
                SocketReady = true;
                _inBuffer = string.Empty;
                _decoder.Reset();
                Log.Logon();
            }
            catch (Exception e) {
                Log.Warn("Control server connection failed: " + e.Message);
                _mySocket.Close();
            }
        }

        public void WriteSocket(string theLine)
        {
            if (!SocketReady) {
                return;
            }

            try {
                _writer.Write(theLine + "\n");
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

            // A link never made, or closed, has no stream to read.
            if (_networkStream == null || !_networkStream.CanRead) {
                SocketReady = false;
                return result;
            }

            // Marks the link down but still goes on, so the stream is read once more this call. A
            // socket that polls readable with nothing to read has been closed by the server.
            if (!_mySocket.Connected || _mySocket.Client.Poll(0, SelectMode.SelectRead) && _mySocket.Available == 0) {
                SocketReady = false;
            }

            if (!_networkStream.DataAvailable && _inBuffer.IndexOf("\n") < 0) {
                return result;
            }

            // A single read may return part of a line, several lines or a partial UTF-8 sequence;
            // the decoder keeps a partial sequence and the text is buffered in _inBuffer.
            var mReadBuffer = new Byte[_mySocket.SendBufferSize];
            int bytesRead = _networkStream.DataAvailable ? _networkStream.Read(mReadBuffer, 0, mReadBuffer.Length) : 0;
            var chars = new char[_decoder.GetCharCount(mReadBuffer, 0, bytesRead)];
            result = result + new string(chars, 0, _decoder.GetChars(mReadBuffer, 0, bytesRead, chars, 0));

            _inBuffer = _inBuffer + result;

            // Returns one line per call; further complete lines already buffered are returned by
            // the next calls, whether or not new data arrives.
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
            if (_networkStream == null) {
                return;
            }

            _writer.Close();
            _reader.Close();
            _mySocket.Close();
            _networkStream.Close();
            SocketReady = false;
        }

        /// <summary>
        /// Reconnects when the link is down (never made, closed, a write failed or the server
        /// closed it) or the stream can no longer be read.
        /// </summary>
        public void MaintainConnection()
        {
            if (!SocketReady || !_networkStream.CanRead) {
                SetupSocket();
            }
        }

    }
}
