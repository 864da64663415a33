/*
 * Checks a user-chosen folder against a server's resource list and fetches whatever is missing.
 * The constructor loads the server and file-type option lists in the background and keeps a busy
 * dialog open until they arrive. The search command then validates the inputs, fetches the
 * resource list for the selected pair, and marks which files already exist on disk. Next it
 * downloads a .bz2 archive for each missing file and decompresses it in place, deleting the
 * archive afterwards. Progress goes to the timestamped Console text, and IsEnabled stays false
 * while a run is in progress.
 */
using Client.PC.MainApp.Business;
using Client.PC.MainApp.Extends;
using Client.PC.MainApp.Models;
using Common.Extends;
using Common.Models;
using Downloader;
using Prism.Commands;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Client.PC.MainApp.Modules.Download.ViewModels
{
    public class ResourceDownloadControlViewModel : BindableBase
    {
        private readonly IRegionManager _regionManager;

        /// <summary>
        /// The continuation is scheduled on the synchronization context that is current at
        /// construction, so MessageBox and the final property updates run there; without such a
        /// context, FromCurrentSynchronizationContext throws.
        /// </summary>
        public ResourceDownloadControlViewModel(IRegionManager regionManager)
        {
            _regionManager = regionManager;

            RootDialogOpenStatus = true;

            Task.Factory.StartNew(() =>
            {
                ServerIDList = ServiceFactory.GetDownloadService().GetResourceServerList();
                FileTypeList = ServiceFactory.GetDownloadService().GetResourceFileType();

                // Holds the worker 500 ms after both lists return, so the busy dialog stays open
                // at least that much longer.
                Thread.Sleep(500);
            }).ContinueWith(t =>
            {
                // Defaults are picked only when both lists are non-empty. Otherwise ServerID and
                // FileTypeID stay -1, and the search command refuses to run until the user selects
                // both.
                if (ServerIDList != null && ServerIDList.Count > 0 && FileTypeList != null && FileTypeList.Count > 0)
                {
                    ServerID = ServerIDList.First().Code;
                    FileTypeID = FileTypeList.First().Code;
                }

                // ContinueWith runs even if the background task threw, so a failed request also
                // lands here with a null list. Only a null list disables the view; an empty list
                // leaves it enabled but without defaults.
                if (ServerIDList == null || FileTypeList == null)
                {
                    MessageBox.Show("未获取到选项字典，可能是网络问题造成的，将无法使用素材校验");
                    IsEnabled = false;
                }

                // Closed on every path, including failure.
                RootDialogOpenStatus = false;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private string _DialogHostIdentifier = "ResourceDownloadDialogHost";

        public string DialogHostIdentifier
        {
            get { return _DialogHostIdentifier; }

            set { SetProperty(ref _DialogHostIdentifier, value); }
        }

        private bool _RootDialogOpenStatus;

        public bool RootDialogOpenStatus
        {
            get { return _RootDialogOpenStatus; }
            set { SetProperty(ref _RootDialogOpenStatus, value); }
        }

        /// <summary>
        /// Folder to check. The search command requires it to contain a models subfolder, and
        /// appends a backslash to it to form the base for every resource path.
        /// </summary>
        private string _Path;
        public string Path
        {
            get { return _Path; }
            set { SetProperty(ref _Path, value); }
        }

        /// <summary>
        /// Starts true and becomes false for the length of a run, or permanently when the option
        /// lists failed to load.
        /// </summary>
        private bool _IsEnabled = true;
        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set { SetProperty(ref _IsEnabled, value); }
        }

        /// <summary>
        /// Run log, cleared by Init at the start of each run and extended only through AddConsole.
        /// </summary>
        private string _Console;
        public string Console
        {
            get { return _Console; }
            set { SetProperty(ref _Console, value); }
        }

        /// <summary>
        /// -1 means no selection; the search command stops with a message while it is -1.
        /// </summary>
        private int _FileTypeID = -1;
        public int FileTypeID
        {
            get { return _FileTypeID; }
            set { SetProperty(ref _FileTypeID, value); }
        }

        private int _ServerID = -1;
        public int ServerID
        {
            get { return _ServerID; }
            set { SetProperty(ref _ServerID, value); }
        }

        private ObservableCollection<ResourceModel> _ResourceList;

        public ObservableCollection<ResourceModel> ResourceList
        {
            get { return _ResourceList; }
            set { SetProperty(ref _ResourceList, value); }
        }

        private ObservableCollection<ComboBoxModel> _ServerIDList;

        public ObservableCollection<ComboBoxModel> ServerIDList
        {
            get { return _ServerIDList; }
            set { SetProperty(ref _ServerIDList, value); }
        }

        private ObservableCollection<ComboBoxModel> _FileTypeList;

        public ObservableCollection<ComboBoxModel> FileTypeList
        {
            get { return _FileTypeList; }
            set { SetProperty(ref _FileTypeList, value); }
        }

        private void ClearConsole()
        {
            Console = string.Empty;
        }

        private void AddConsole(string str)
        {
            // Each entry is prefixed with a 24-hour time and ends with CRLF, e.g. "[14:05:09]
            // text".
            Console += "[" + DateTime.Now.ToString("HH:mm:ss") + "] " + str + "\r\n";
        }

        /// <summary>
        /// Disables the controls and empties the log before a run.
        /// </summary>
        private void Init()
        {
            IsEnabled = false;
            ClearConsole();
        }

        /// <summary>
        /// Fetches one resource's archive to its resolved target path plus ".bz2", so the archive
        /// sits next to where the decompressed file will go. Index comes in zero-based and is
        /// incremented for display, so the first file is reported as 1. The event handlers only
        /// report to the console and log; the method returns when the awaited download task
        /// finishes.
        /// </summary>
        private async Task Download(ResourceModel item, string path, string Name, int Index)
        {
            string filepath = item.FilePath.ToFilePath(path) + ".bz2";
            string url = "http://fastdl.example/csgo/" + item.FilePath + ".bz2";
            Index++;

            DownloadServiceEx downloader = DownloadHelper.CreatDownloadService();
            downloader.Name = Name;

            downloader.DownloadStarted += (x, y) =>
            {
                // The total size is formatted by CalcMemoryMensurableUnit.
                AddConsole("正在下载第" + Index + "个文件：" + Name + "，文件大小：" + CalcMemoryMensurableUnit(y.TotalBytesToReceive));
            };
            downloader.DownloadFileCompleted += (x, y) =>
            {
                if (y.Error != null)
                {
                    AddConsole(y.Error.Message);
                    LogHelper.Error(y.Error, "素材下载报错 素材:" + item.FileName);
                }
                else if (y.Cancelled)
                    AddConsole("Download canceled!");
                else
                {
                    AddConsole($"第{Index}个文件 {Name} 下载完成...");
                }
            };
            await downloader.DownloadFileTaskAsync(url, filepath);
        }

        /// <summary>
        /// Divides by 1024 per step and picks the largest unit whose value is above 1, with up to
        /// two decimals. Example: 1,572,864 bytes gives kb 1536 and mb 1.5, so the result is
        /// "1.5MB". Exactly 1024 bytes gives kb 1, which is not above 1, so the result is "1024B".
        /// </summary>
        private string CalcMemoryMensurableUnit(double bytes)
        {
            double kb = bytes / 1024;
            double mb = kb / 1024;
            double gb = mb / 1024;
            double tb = gb / 1024;

            string result =
                tb > 1
                ? $"{tb:0.##}TB"
                : gb > 1
                    ? $"{gb:0.##}GB"
                    : mb > 1
                        ? $"{mb:0.##}MB"
                        : kb > 1 ? $"{kb:0.##}KB" : $"{bytes:0.##}B";
            return result.Replace("/", ".");
        }

        /// <summary>
        /// Both paths are made absolute first, which collapses ".." segments, and the folder gets a
        /// trailing separator before a case-insensitive prefix test. Example: folder C:\game and
        /// file C:\game\..\x resolve to C:\game\ and C:\x, so the test fails; a sibling C:\game2\x
        /// also fails because it lacks the separator.
        /// </summary>
        private static bool IsInsideFolder(string filePath, string folder)
        {
            string basePath = System.IO.Path.GetFullPath(folder);
            if (!basePath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                basePath += System.IO.Path.DirectorySeparatorChar;
            return System.IO.Path.GetFullPath(filePath).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsResourceInsideFolder(ResourceModel item, string folder)
        {
            string filePath = item.FilePath.ToFilePath(folder);
            // The folder of the target path, so only the trailing file name is removed.
            string fileFolder = System.IO.Path.GetDirectoryName(filePath) + System.IO.Path.DirectorySeparatorChar;
            // Checks two paths: the path Download writes beside, and the path Decompress writes
            // to, which joins the target's folder with FileName. An item passes only if both stay
            // under the folder.
            return IsInsideFolder(filePath, folder) && IsInsideFolder(fileFolder + item.FileName, folder);
        }

        /// <summary>
        /// Runs on a worker thread and creates the archive's folder if needed. It expands
        /// folder+name+".bz2" into folder+name, then deletes the archive. Index is incremented for
        /// display, as in Download.
        /// </summary>
        private async Task Decompress(string fileName, string bz2filefolder, int Index)
        {
            Index++;
            await Task.Run(() =>
            {
                AddConsole($"开始第{Index}个文件 {fileName}.bz2 解压...");

                if (!Directory.Exists(bz2filefolder))
                {
                    Directory.CreateDirectory(bz2filefolder);
                }

                // Both streams are closed by the using blocks before any delete, because File.Delete
                // fails on an open file. On a failure the partial target and its archive are removed,
                // so the next check finds the file missing and downloads it again.
                try
                {
                    using (var input = File.OpenRead(bz2filefolder + fileName + ".bz2"))
                    using (var output = File.Open(bz2filefolder + fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
                    {
                        BZip2Helper.Decompress(input, output, true);
                    }
                }
                catch
                {
                    File.Delete(bz2filefolder + fileName);
                    File.Delete(bz2filefolder + fileName + ".bz2");
                    throw;
                }

                // Reached only after a successful expansion, so a failed one never gets here.
                File.Delete(bz2filefolder + fileName + ".bz2");

                AddConsole($"第{Index}个文件 {fileName} 解压完成...");
            });
        }

        private DelegateCommand<string> _NavigateCommand;
        /// <summary>
        /// Created once on first access; navigates DownloadContentRegion to the view name passed as
        /// the command parameter.
        /// </summary>
        public DelegateCommand<string> NavigateCommand =>
            _NavigateCommand ?? (_NavigateCommand = new DelegateCommand<string>(ExecuteNavigateCommand));

        private void ExecuteNavigateCommand(string Path)
        {
            _regionManager.RequestNavigate("DownloadContentRegion", Path);
        }

        private DelegateCommand<TextBox> _SearchButtonCommand;

        public DelegateCommand<TextBox> SearchButtonCommand =>
            _SearchButtonCommand ?? (_SearchButtonCommand = new DelegateCommand<TextBox>(ExecuteSearchButtonCommand));

        /// <summary>
        /// Async void handler that runs validation, then the list fetch, the existence check, all
        /// downloads and all decompressions, in that order. Between awaits it continues on the UI
        /// thread.
        /// </summary>
        private async void ExecuteSearchButtonCommand(TextBox textBox)
        {
            textBox.UpdateSource();

            // The checks stop at the first failure with a message box: empty Path, no server, no
            // file type, then a missing models subfolder.
            if (string.IsNullOrEmpty(Path))
            {
                MessageBox.Show("请填写校验目录！");
                return;
            }

            if (ServerID == -1)
            {
                MessageBox.Show("请选择待校验的服务器");
                return;
            }

            if (FileTypeID == -1)
            {
                MessageBox.Show("请选择文件类型");
                return;
            }

            if (!FileHelper.CheckFolderExist(Path + "\\models"))
            {
                MessageBox.Show("你填写的目录可能存在错误，请参考示例填写路径！");
                return;
            }

            Init();

            AddConsole($"开始执行素材校验...");

            // Display names for the log, looked up by the selected codes.
            string servername = ServerIDList.ToList().Find(x => x.Code == ServerID).Name;
            string filetype = FileTypeList.ToList().Find(x => x.Code == FileTypeID).Name;

            AddConsole($"已选择校验服务器：{servername}，校验文件类型：{filetype}...");

            // Base folder with a trailing backslash, used both to resolve every item's path and
            // for the inside-folder checks.
            string path = Path + "\\";

            AddConsole($"正在获取资源列表...");

            ResourceList = await ServiceFactory.GetDownloadService().GetResourceList(ServerID, FileTypeID);

            // A failed request gives null: the run ends here and the controls are enabled again.
            if (ResourceList == null)
            {
                AddConsole($"获取资源列表失败，可能是网络问题造成的...");
                IsEnabled = true;
                return;
            }

            AddConsole($"已获取{servername}符合格式的文件数量：{ResourceList.Count} 个...");

            AddConsole($"执行资源校验...");

            // Existence is probed on a worker thread, and every item's IsExist is set before the
            // missing ones are collected below.
            await Task.Run(() =>
            {
                foreach (ResourceModel item in ResourceList)
                {
                    item.IsExist = item.FilePath.ToFilePath(path).CheckFileExist();
                }
            });

            var ResultItems = ResourceList.Where(x => !x.IsExist).ToList();

            if (ResultItems.Count > 0)
            {
                AddConsole($"发现不存在资源：{ResultItems.Count} 个...");

                AddConsole($"执行文件下载...");

                // Downloads one file at a time. An item is skipped when it resolves outside the
                // folder or when its .bz2 already exists; an existing archive is still
                // decompressed in the next phase.
                for (int i = 0; i < ResultItems.Count; i++)
                {
                    try
                    {
                        if (!IsResourceInsideFolder(ResultItems[i], path))
                        {
                            AddConsole($"第{i}个文件 {ResultItems[i].FileName} 路径超出校验目录，跳过下载...");
                            continue;
                        }

                        bool isDownload = false;

                        // The lambda sets the captured isDownload, which is read after the await
                        // to decide whether to download.
                        await Task.Run(() =>
                        {
                            if (File.Exists(ResultItems[i].FilePath.ToFilePath(path) + ".bz2"))
                            {
                                AddConsole($"检测到第{i}个文件 {ResultItems[i].FileName + ".bz2"} 已存在，跳过下载...");
                                return;
                            }

                            isDownload = true;
                        });

                        if (isDownload)
                        {
                            await this.Download(ResultItems[i], path, ResultItems[i].FileName + ".bz2", i);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception skips just this file, after its cause is shown and logged;
                        // the loop continues with the rest.
                        AddConsole($"第{i}个文件 {ResultItems[i].FileName}.bz2 下载失败，原因: {ex.Message}");
                        LogHelper.Error(ex, "素材下载报错 素材:" + ResultItems[i].FileName);
                        continue;
                    }
                }

                AddConsole($"所有缺少文件下载完成...");
                AddConsole($"开始执行文件解压...");

                // Runs over the same list only after every download has finished, including items
                // whose download failed. Any item whose archive cannot be opened is reported by
                // the catch below and skipped.
                for (int i = 0; i < ResultItems.Count; i++)
                {
                    try
                    {
                        if (!IsResourceInsideFolder(ResultItems[i], path))
                        {
                            AddConsole($"第{i}个文件 {ResultItems[i].FileName} 路径超出校验目录，跳过解压...");
                            continue;
                        }

                        // The archive folder is the resolved target's directory plus a separator,
                        // the same place Download wrote the .bz2.
                        await Decompress(ResultItems[i].FileName, System.IO.Path.GetDirectoryName(ResultItems[i].FilePath.ToFilePath(path)) + System.IO.Path.DirectorySeparatorChar, i);
                    }
                    catch (Exception ex)
                    {
                        AddConsole($"第{i}个文件 {ResultItems[i].FileName}.bz2 解压失败，原因: {ex.Message}");
                    }
                }

                AddConsole($"所有已下载文件解压完成...");
                AddConsole($"完成素材校验...");
            }
            else
            {
                AddConsole($"不存在的资源数为 0 ，结束校验...");
            }

            Thread.Sleep(500);

            // Every run that passes validation ends here, except the null-list exit, which
            // re-enables the controls on its own.
            IsEnabled = true;
        }

        private DelegateCommand<TextBox> _TextChangedCommand;

        public DelegateCommand<TextBox> TextChangedCommand =>
            _TextChangedCommand ?? (_TextChangedCommand = new DelegateCommand<TextBox>(ExecuteTextChangedCommand));
        
        /// <summary>
        /// Scrolls the bound text box to its end on each text change, so the newest log lines stay
        /// in view.
        /// </summary>
        void ExecuteTextChangedCommand(TextBox textBox)
        {
            textBox.ScrollToEnd();
        }
    }
}
