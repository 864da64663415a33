// Stand-in for the Downloader library: DownloadService, a single HTTP GET to a file.
using System;
using System.ComponentModel;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Downloader
{
    /// <summary>Arguments of DownloadStarted.</summary>
    public class DownloadStartedEventArgs : EventArgs
    {
        public DownloadStartedEventArgs(string fileName, long totalBytesToReceive)
        {
            FileName = fileName;
            TotalBytesToReceive = totalBytesToReceive;
        }

        public string FileName { get; }

        /// <summary>The Content-Length, or -1 when the server gave none.</summary>
        public long TotalBytesToReceive { get; }
    }

    /// <summary>Downloads a URL to a file with one HTTP GET, reporting the outcome by events.</summary>
    public class DownloadService
    {
        private readonly DownloadConfiguration options;

        public DownloadService() : this(new DownloadConfiguration())
        {
        }

        public DownloadService(DownloadConfiguration options)
        {
            this.options = options ?? new DownloadConfiguration();
        }

        /// <summary>Raised once the response headers have arrived.</summary>
        public event EventHandler<DownloadStartedEventArgs> DownloadStarted;

        /// <summary>Raised at the end, with Error null on success.</summary>
        public event EventHandler<AsyncCompletedEventArgs> DownloadFileCompleted;

        /// <summary>
        /// Downloads url to path, creating its folder. Failures (network, non-success status, timeout, IO) do not throw:
        /// they reach DownloadFileCompleted as Error, and a partly written file is deleted.
        /// </summary>
        public async Task DownloadFileTaskAsync(string url, string path)
        {
            Exception error = null;
            bool created = false;
            RequestConfiguration request = options.RequestConfiguration;
            using var timeout = new CancellationTokenSource();
            try
            {
                using var handler = new HttpClientHandler
                {
                    AutomaticDecompression = request.AutomaticDecompression,
                    UseDefaultCredentials = request.UseDefaultCredentials
                };
                if (request.CookieContainer != null)
                {
                    handler.CookieContainer = request.CookieContainer;
                }
                using var client = new HttpClient(handler) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
                using var message = new HttpRequestMessage(HttpMethod.Get, url) { Version = request.ProtocolVersion ?? new Version(1, 1) };
                message.Headers.ConnectionClose = !request.KeepAlive;
                foreach (string name in request.Headers?.AllKeys ?? Array.Empty<string>())
                {
                    message.Headers.TryAddWithoutValidation(name, request.Headers[name]);
                }
                foreach (var (name, value) in new[] { ("User-Agent", request.UserAgent), ("Accept", request.Accept) })
                {
                    if (!string.IsNullOrEmpty(value))
                    {
                        message.Headers.Remove(name);
                        message.Headers.TryAddWithoutValidation(name, value);
                    }
                }

                RestartTimeout(timeout);
                using HttpResponseMessage response = await client.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, timeout.Token);
                response.EnsureSuccessStatusCode();
                DownloadStarted?.Invoke(this, new DownloadStartedEventArgs(path, response.Content.Headers.ContentLength ?? -1));

                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                using Stream body = await response.Content.ReadAsStreamAsync(timeout.Token);
                using var file = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None);
                created = true;
                byte[] buffer = new byte[Math.Max(options.BufferBlockSize, 1024)];
                // The body is read as one sequential stream with no speed limit or retry, so
                // ChunkCount, ParallelDownload, MaximumBytesPerSecond and MaxTryAgainOnFailover
                // have no effect in this stub, unlike the Downloader library, which splits,
                // throttles and retries by them.
                while (true)
                {
                    RestartTimeout(timeout);
                    int read = await body.ReadAsync(buffer, timeout.Token);
                    if (read == 0)
                    {
                        break;
                    }
                    await file.WriteAsync(buffer.AsMemory(0, read));
                }
            }
            catch (OperationCanceledException) when (timeout.IsCancellationRequested)
            {
                error = new TimeoutException($"No response from {url} within {options.Timeout} ms.");
            }
            catch (Exception ex)
            {
                error = ex;
            }

            if (error != null && created)
            {
                try
                {
                    File.Delete(path);
                }
                catch (Exception)
                {
                    // The download error is the one reported.
                }
            }
            // Cancelled is always false, as this stub offers no way to cancel, unlike the
            // Downloader library, whose CancelAsync reports Cancelled true.
            DownloadFileCompleted?.Invoke(this, new AsyncCompletedEventArgs(error, false, null));
        }

        private void RestartTimeout(CancellationTokenSource timeout)
        {
            if (options.Timeout > 0)
            {
                timeout.CancelAfter(options.Timeout);
            }
        }
    }
}
