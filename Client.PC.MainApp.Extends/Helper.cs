/*
 * Gathers helpers for BZip2 decompression and for creating downloaders from the Downloader
 * library. Each CreatDownloadService call builds a new configuration, making sure the cache folder
 * exists, and passes it to a DownloadServiceEx, a DownloadService subclass that adds only a
 * settable Name. CachePath is static and is read when the configuration is built, so changing it
 * affects only services created afterwards.
 */
using Downloader;
using ICSharpCode.SharpZipLib.BZip2;
using System;
using System.IO;
using System.Net;
using System.Reflection;

namespace Client.PC.MainApp.Extends
{
    public class BZip2Helper
    {
        /// <summary>
        /// isStreamOwner is passed through to SharpZipLib, which uses it to decide whether the
        /// streams are closed after decompression.
        /// </summary>
        public static void Decompress(Stream inStream, Stream outStream, bool isStreamOwner)
        {
            BZip2.Decompress(inStream, outStream, isStreamOwner);
        }
    }

    public class DownloadHelper
    {
        #region 属性

        public static string CachePath { get; set; } = AppDomain.CurrentDomain.BaseDirectory + "\\Cache\\Download";

        #endregion 属性

        #region 构造

        private static DownloadConfiguration CreatConfig()
        {
            // CreateDirectory also creates any missing parent folders, so the whole Cache tree is
            // built on first use.
            if (!Directory.Exists(CachePath))
            {
                Directory.CreateDirectory(CachePath);
            }

            // One chunk, a cap of 1024*1024*10 = 10,485,760 bytes per second, one retry and a 1000
            // ms timeout; temporary files go under CachePath.
            DownloadConfiguration config = new()
            {
                BufferBlockSize = 10240,
                ChunkCount = 1,
                MaximumBytesPerSecond = 1024 * 1024 * 10,
                MaxTryAgainOnFailover = 1,
                OnTheFlyDownload = true,
                ParallelDownload = true,
                TempDirectory = CachePath,
                Timeout = 1000,
                RequestConfiguration =
                {
                    Accept = "*/*",
                    AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate,
                    CookieContainer = new CookieContainer(),
                    Headers = new WebHeaderCollection(),
                    KeepAlive = false,
                    ProtocolVersion = HttpVersion.Version11,
                    UseDefaultCredentials = false,
                    UserAgent = $"IXNOTRO_Downloader/{Assembly.GetExecutingAssembly().GetName().Version.ToString(3)}"
                }
            };
            return config;
        }

        //下载
        public static DownloadServiceEx CreatDownloadService()
        {
            return new DownloadServiceEx(CreatConfig());
        }

        #endregion 构造
    }

    public class DownloadServiceEx : DownloadService
    {
        public string Name { get; set; }

        public DownloadServiceEx()
        {
        }

        public DownloadServiceEx(DownloadConfiguration options) : base(options)
        {
        }
    }
}
