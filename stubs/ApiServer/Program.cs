// Stand-in for the project's REST API and file servers: command-line entry point.
using System;
using System.IO;
using System.Threading;

namespace Stubs.ApiServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 0;
            string data = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data");
            int bound = ApiServerHost.Start(port, data);
            Console.WriteLine("listening on 127.0.0.1:" + bound);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
