/*
 * Console entry point that fetches the newest client version, then its update files, printing each
 * file's name, size and MD5; a null answer from either service prints a message and exits with
 * code 1.
 */
using System;

namespace Client.PC.UpdateApp.Business
{
    /// <summary>
    /// 更新程序入口：打印最新版本及其文件
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            var version = ServiceFactory.GetClientServerService().GetAPIClientVersion();
            if (version == null)
            {
                Console.WriteLine("无法获取最新版本");
                // Exit ends the process, so a null version is never dereferenced.
                Environment.Exit(1);
            }
            Console.WriteLine("最新版本: " + version.Version + " (VersionID " + version.VersionID + ")");
            var files = ServiceFactory.GetFileService().GetUpdateFiles(version.VersionID);
            if (files == null)
            {
                Console.WriteLine("无法获取更新文件");
                Environment.Exit(1);
            }
            foreach (var file in files)
            {
                Console.WriteLine(file.FileName + "  " + file.FileSize + "  " + file.MD5);
            }
        }
    }
}
