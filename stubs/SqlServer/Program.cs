/*
 * Stand-in for Microsoft SQL Server, serving only what GenBLLayer calls.
 * mono SqlServerStandIn.exe <port> <script.sql>...: listens on 127.0.0.1:<port> and serves one
 * database per script, named after its file (QuanLy.sql serves database QuanLy), until stopped.
 */
using System;
using System.Linq;
using System.Threading;

namespace SqlServerStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 2 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: mono SqlServerStandIn.exe <port> <script.sql>...");
                return 2;
            }
            TdsServer server = new TdsServer(args.Skip(1));
            server.Start(port);
            Console.WriteLine("SQL Server stand-in serving " + string.Join(", ", server.DatabaseNames) + " on 127.0.0.1," + server.Port);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
