// Stand-in for the clinic server: the console start of Server.
// `dotnet run --project stubs/SQServer -- [port]` (default 18080) serves on 127.0.0.1 until killed,
// or until a "quit" line on standard input.
using System;
using System.IO;
using System.Text;
using System.Threading;

namespace SQServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.OutputEncoding = Encoding.UTF8;
            int port = args.Length > 0 ? int.Parse(args[0]) : 18080;
            string prefix = "http://127.0.0.1:" + port + "/";
            Server server = new Server(Path.Combine(AppContext.BaseDirectory, "data.json"));
            server.Start(prefix);
            Console.WriteLine("SQServer listening on " + prefix);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit")
                {
                    server.Stop();
                    return 0;
                }
            }
            // No (more) standard input, as when run in the background: serve until killed.
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
