// Stand-in for the game's REST server and TCP control server, not the real one: runs Server until stdin closes or Ctrl-C.
using System;
using System.Threading;

namespace FitnessRun.GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var server = new Server();
            server.Start(args.Length > 0 ? int.Parse(args[0]) : 5080, args.Length > 1 ? int.Parse(args[1]) : 9973);
            Console.WriteLine("REST server: " + server.BaseUrl + "/TRACK-APP/API/rest.php");
            Console.WriteLine("Control server: 127.0.0.1:" + server.TcpPort);
            var done = new ManualResetEvent(false);
            Console.CancelKeyPress += (o, e) => { e.Cancel = true; done.Set(); };
            new Thread(() => { while (Console.In.ReadLine() != null) { } done.Set(); }) { IsBackground = true }.Start();
            done.WaitOne();
            server.Stop();
        }
    }
}
