using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using Xunit;

// The tests point the process-wide HTTP proxy at their own peers, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    static class Proxy
    {
        private static readonly Lazy<int> ApiPort = new Lazy<int>(() => Stubs.ApiServer.ApiServerHost.Start(0, Path.Combine(AppContext.BaseDirectory, "data")));

        // With no data files every API route fails, and the stand-in answers 500 with a plain-text message.
        private static readonly Lazy<int> ErrorPagePort = new Lazy<int>(() => Stubs.ApiServer.ApiServerHost.Start(0, Directory.CreateTempSubdirectory().FullName));

        /// <summary>
        /// Sends every HTTP request of the code under test to the API stand-in.
        /// </summary>
        public static void UseApi()
        {
            Use(ApiPort.Value);
        }

        /// <summary>
        /// Sends every HTTP request to an API that answers each call with an error status and a non-JSON body.
        /// </summary>
        public static void UseErrorPages()
        {
            Use(ErrorPagePort.Value);
        }

        /// <summary>
        /// Sends every HTTP request of the code under test to 127.0.0.1:port.
        /// </summary>
        public static void Use(int port)
        {
            var proxy = new WebProxy("http://127.0.0.1:" + port);
            WebRequest.DefaultWebProxy = proxy;
            HttpClient.DefaultProxy = proxy;
        }

        /// <summary>
        /// Points the proxy at a loopback port where nothing listens.
        /// </summary>
        public static void UseUnreachable()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Use(port);
        }
    }
}
