using System;
using System.Diagnostics;
using System.IO;
using Common.Enum;

namespace Common.Extends
{
    /// <summary>
    /// 文件帮助类
    /// </summary>
    public static class FileHelper
    {
        public static bool CheckFileExist(this string path)
        {
            return File.Exists(path);
        }

        public static bool CheckFolderExist(this string path)
        {
            return Directory.Exists(path);
        }

        /// <summary>
        /// 程序所在目录，不带结尾的分隔符
        /// </summary>
        public static string GetApplicationPath()
        {
            // Trims both slash kinds so the result has no trailing separator, e.g. C:\App\ becomes
            // C:\App.
            return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
        }

        /// <summary>
        /// 资源的相对地址（以/分隔）转为目录下的文件路径，目录带结尾的分隔符
        /// </summary>
        public static string ToFilePath(this string filePath, string folder)
        {
            // Plain concatenation, e.g. folder C:\g\ and maps/x.bsp give C:\g\maps\x.bsp on
            // Windows.
            return folder + filePath.Replace('/', Path.DirectorySeparatorChar);
        }
    }

    /// <summary>
    /// 通过Steam启动游戏（730）
    /// </summary>
    public static class JoinGameHelper
    {
        /// <summary>
        /// 启动游戏并加入服务器；type 1 为国际服，其余为国服（-perfectworld）
        /// </summary>
        public static void StartGame(string ip, int port, int type)
        {
            Start(type, "+connect " + ip + ":" + port);
        }

        /// <summary>
        /// 只启动游戏
        /// </summary>
        public static void StartGameNoJoinServer(int type)
        {
            Start(type, null);
        }

        private static void Start(int type, string connect)
        {
            string args = type == (int)GameModelType.GLOBAL ? "" : "-perfectworld";
            if (connect != null) args = (args + " " + connect).Trim();
            Process.Start(new ProcessStartInfo("steam://rungameid/730//" + args.Replace(" ", "%20")) { UseShellExecute = true });
        }
    }
}
