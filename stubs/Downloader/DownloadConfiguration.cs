// Stand-in for the Downloader library: DownloadConfiguration and RequestConfiguration.
using System;
using System.Net;

namespace Downloader
{
    /// <summary>Download settings; the stand-in uses BufferBlockSize, Timeout and RequestConfiguration, the rest are kept only.</summary>
    public class DownloadConfiguration
    {
        /// <summary>Bytes read per block.</summary>
        public int BufferBlockSize { get; set; } = 8000;

        public int ChunkCount { get; set; } = 1;

        public long MaximumBytesPerSecond { get; set; }

        public int MaxTryAgainOnFailover { get; set; }

        public bool OnTheFlyDownload { get; set; }

        public bool ParallelDownload { get; set; }

        public string TempDirectory { get; set; }

        /// <summary>Milliseconds allowed for the response headers and for each read of the body; 0 or less for none.</summary>
        public int Timeout { get; set; } = 1000;

        public RequestConfiguration RequestConfiguration { get; } = new RequestConfiguration();
    }

    /// <summary>HTTP request settings.</summary>
    public class RequestConfiguration
    {
        public string Accept { get; set; } = "*/*";

        public DecompressionMethods AutomaticDecompression { get; set; } = DecompressionMethods.None;

        public CookieContainer CookieContainer { get; set; }

        /// <summary>Extra request headers.</summary>
        public WebHeaderCollection Headers { get; set; } = new WebHeaderCollection();

        /// <summary>False sends Connection: close.</summary>
        public bool KeepAlive { get; set; }

        public Version ProtocolVersion { get; set; } = HttpVersion.Version11;

        public bool UseDefaultCredentials { get; set; }

        public string UserAgent { get; set; }
    }
}
