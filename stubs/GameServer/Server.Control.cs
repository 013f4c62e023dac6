// Stand-in for the game's TCP control server, not the real one: one "KEY=val|KEY=val" line per message, on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json;

namespace FitnessRun.GameServer
{
    public partial class Server
    {
        /// <summary>Every line the clients sent to the control server, in order.</summary>
        public readonly List<string> LogLines = new List<string>();

        readonly List<StreamWriter> links = new List<StreamWriter>();
        TcpListener tcp;
        int connections;

        void StartControl(int port)
        {
            tcp = new TcpListener(IPAddress.Loopback, port);
            tcp.Start();
            TcpPort = ((IPEndPoint)tcp.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true }.Start();
        }

        void StopControl()
        {
            tcp.Stop();
            DropLinks();
        }

        /// <summary>Closes every client's link from the server's side, as the control server going down does; a client may connect again.</summary>
        public void DropLinks()
        {
            lock (links) foreach (var w in links) w.BaseStream.Close();
        }

        /// <summary>Each new link gets the CONFIG line: the settings of the seed plus its connection id and the gateway name.</summary>
        void Accept()
        {
            while (true)
            {
                TcpClient c;
                try { c = tcp.AcceptTcpClient(); } catch (Exception) { return; }
                var w = new StreamWriter(c.GetStream()) { AutoFlush = true, NewLine = "\n" };
                lock (links)
                {
                    links.Add(w);
                    Send(w, "L_CMD=CONFIG|L_CONFIG=" + JsonConvert.SerializeObject(seed.control.config) + "|L_CONID=" + ++connections + "|L_CONGW=" + seed.control.gateway);
                }
                new Thread(() => Read(c, w)) { IsBackground = true }.Start();
            }
        }

        void Read(TcpClient c, StreamWriter w)
        {
            try
            {
                var r = new StreamReader(c.GetStream());
                string line;
                while ((line = r.ReadLine()) != null) lock (LogLines) LogLines.Add(line);
            }
            catch (Exception) { }
            lock (links) links.Remove(w);
            c.Close();
        }

        /// <summary>Sends RESET to every connected client.</summary>
        public void SendReset()
        {
            lock (links) foreach (var w in links) Send(w, "L_CMD=RESET");
        }

        static void Send(StreamWriter w, string line)
        {
            try { w.WriteLine(line); } catch (Exception) { }
        }
    }
}
