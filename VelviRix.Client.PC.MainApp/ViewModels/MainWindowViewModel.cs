/*
 * Backs the main window. It holds the title, size, dialog state and update-button state that the
 * view binds to, and exposes commands for navigation, the window chrome buttons, theme reload,
 * size persistence and stopping matching processes. The constructor applies a theme file if one
 * exists, starts a background version check, and loads the saved window configuration, whose Width
 * and Height set the window size. Size changes flow back through SizeChangedCommand into the same
 * config model and table, so the next start restores the last size.
 */
using Client.PC.MainApp.Business;
using Client.PC.MainApp.Models.ConfigModels;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Common.Enum;
using Common.Extends;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace VelviRix.Client.PC.MainApp.ViewModels
{
    //MainWindow的ViewModel
    public class MainWindowViewModel : BindableBase
    {
        /// <summary>
        /// Used by NavigateCommand to swap the view shown in "ContentRegion".
        /// </summary>
        private readonly IRegionManager manager;

        #region 公共属性

        /// <summary>
        /// 主窗口标题
        /// </summary>
        private string _title = "ZEDBOX";

        /// <summary>
        /// 主窗体配置表名
        /// </summary>
        private string ConfigTableName { get; set; } = "t_MainWindowConfig";

        /// <summary>
        /// 主窗口标题
        /// </summary>
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        /// <summary>
        /// 主窗体配置模型
        /// </summary>
        private MainWindowConfigModel _MainWindowConfigModel;
        public MainWindowConfigModel MainWindowConfigModel
        {
            get { return _MainWindowConfigModel; }
            set { SetProperty(ref _MainWindowConfigModel, value); }
        }

        /// <summary>
        /// 主窗体MaterialDesignWpf的DialogHost标识
        /// </summary>
        private string _DialogHostIdentifier = "MainWindowDialogHost";
        /// <summary>
        /// Dialogs that should open inside the main window's dialog host must target this
        /// identifier.
        /// </summary>
        public string DialogHostIdentifier
        {
            get { return _DialogHostIdentifier; }
            set { SetProperty(ref _DialogHostIdentifier, value); }
        }

        /// <summary>
        /// The 900 by 550 defaults hold only until GetMainWindowConfig overwrites them with the
        /// stored values during construction.
        /// </summary>
        private double _Width = 900;
        public double Width
        {
            get { return _Width; }
            set { SetProperty(ref _Width, value); }
        }

        private double _Height = 550;
        public double Height
        {
            get { return _Height; }
            set { SetProperty(ref _Height, value); }
        }

        /// <summary>
        /// Set to true by the version check when the server asks for a blocking update dialog.
        /// </summary>
        private bool _RootDialogOpenStatus;
        public bool RootDialogOpenStatus
        {
            get { return _RootDialogOpenStatus; }
            set { SetProperty(ref _RootDialogOpenStatus, value); }
        }

        /// <summary>
        /// Stays collapsed unless the version check asks for the update button.
        /// </summary>
        private Visibility _UpdateBtnVisibility = Visibility.Collapsed;
        public Visibility UpdateBtnVisibility
        {
            get { return _UpdateBtnVisibility; }
            set { SetProperty(ref _UpdateBtnVisibility, value); }
        }
        #endregion

        #region 构造函数及相关方法
        /// <summary>
        /// The theme is applied first. The version check is then started on the thread pool and not
        /// awaited, so the constructor does not wait on those service calls. The config read that
        /// follows runs synchronously.
        /// </summary>
        public MainWindowViewModel(IRegionManager regionManager)
        {
            manager = regionManager;


            //获取主题
            if (FileHelper.CheckFileExist("VelviRix.Client.PC.MainApp.Theme.xaml"))
            {
                // The loose XAML file in the working directory is parsed at runtime. All
                // application-level resources are then replaced by a new dictionary that merges
                // only this one.
                ResourceDictionary resource = XamlReader.Parse(File.ReadAllText("VelviRix.Client.PC.MainApp.Theme.xaml")) as ResourceDictionary;
                Application.Current.Resources = new ResourceDictionary() { MergedDictionaries = { resource } };
            }

            Task.Factory.StartNew(CheckClientVersion);

            //获取配置
            GetMainWindowConfig();
        }

        //获取客户端版本
        private void CheckClientVersion()
        {
            // Nothing awaits this task, so any failure in the service calls is shown and logged
            // here and not rethrown.
            try
            {
                //默认版本
                string DefaultVersion = ServiceFactory.GetClientService().GetDefaultClientVersion();

                //获取服务器接口版本信息
                var ClientInfoModel = ServiceFactory.GetClientService().GetAPIClientVersion();

                //如果获取到的版本信息不是null，进行对比
                if (ClientInfoModel != null && ClientInfoModel.Version != DefaultVersion)
                {
                    // This reacts only when the server version differs from the local default. For
                    // example, local "1.0" and server "1.1" lead to the UpdateType switch. Equal
                    // versions or a null model change nothing, and UpdateType values not listed
                    // fall through with no effect.
                    switch (ClientInfoModel.UpdateType)
                    {
                        //弹出弹窗提示用户更新
                        case ClientUpdateType.RootDialog:
                            RootDialogOpenStatus = true;
                            break;
                        //显示更新的闪烁按钮
                        case ClientUpdateType.UpdateButton:
                            UpdateBtnVisibility = Visibility.Visible;
                            break;
                    }
                }


            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                LogHelper.Error(ex, "主页检查客户端版本号出错");
            }
        }

        //读取主窗口配置信息
        private void GetMainWindowConfig()
        {
            // The stored model is kept so later size changes can be written back into it. Its
            // Width and Height go into the bound properties so the window opens at the saved size.
            MainWindowConfigModel = ServiceFactory.GetConfigService().GetConfig<MainWindowConfigModel>(ConfigTableName);

            Width = MainWindowConfigModel.Width;
            Height = MainWindowConfigModel.Height;
        }
        #endregion

        #region 命令相关
        /// <summary>
        /// 导航命令
        /// </summary>
        private DelegateCommand<string> _NavigateCommand;
        /// <summary>
        /// Created on first access and cached in the field, so bindings always get the same command
        /// instance.
        /// </summary>
        public DelegateCommand<string> NavigateCommand => _NavigateCommand ?? (_NavigateCommand = new DelegateCommand<string>(ExecuteNavigateCommand));
        void ExecuteNavigateCommand(string Path)
        {
            // The command parameter from the view is the navigation target within "ContentRegion".
            manager.RequestNavigate("ContentRegion", Path);
        }

        //窗口最小化命令
        private DelegateCommand<Window> _windowMinimizeCommand;
        public DelegateCommand<Window> WindowMinimizeCommand =>
            _windowMinimizeCommand ?? (_windowMinimizeCommand = new DelegateCommand<Window>(ExecuteWindowMinimize));

        /// <summary>
        /// 最小化主窗口
        /// </summary>
        /// <param name="window"></param>
        void ExecuteWindowMinimize(Window window)
        {
            // Both Normal and Maximized go to Minimized. An already minimized window is left as it
            // is.
            if (window.WindowState == WindowState.Normal)
            {
                window.WindowState = WindowState.Minimized;
                return;
            }
            if (window.WindowState == WindowState.Maximized)
            {
                window.WindowState = WindowState.Minimized;
            }
        }


        //窗口最大化最小化命令
        private DelegateCommand<Window> _windowMaximizeCommand;
        public DelegateCommand<Window> WindowMaximizeCommand =>
            _windowMaximizeCommand ?? (_windowMaximizeCommand = new DelegateCommand<Window>(ExecuteWindowMaximizeCommand));

        void ExecuteWindowMaximizeCommand(Window window)
        {
            // Toggles between Normal and Maximized. A minimized window is left as it is.
            if (window.WindowState == WindowState.Normal)
            {
                window.WindowState = WindowState.Maximized;
                return;
            }
            if (window.WindowState == WindowState.Maximized)
            {
                window.WindowState = WindowState.Normal;
            }
        }


        //窗口关闭命令
        private DelegateCommand<Window> _windowCloseCommand;
        public DelegateCommand<Window> WindowCloseCommand =>
            _windowCloseCommand ?? (_windowCloseCommand = new DelegateCommand<Window>(ExecuteWindowCloseCommand));

        void ExecuteWindowCloseCommand(Window window)
        {
            // Ends the whole process immediately with the current exit code, rather than closing
            // only this window.
            Environment.Exit(Environment.ExitCode);
            window.Close();
        }


        //刷新主题按钮命令
        private DelegateCommand _RefreshThemeButton;
        public DelegateCommand RefreshThemeButton => _RefreshThemeButton ?? (_RefreshThemeButton = new DelegateCommand(ExecuteRefreshThemeButton));
        void ExecuteRefreshThemeButton()
        {
            //获取主题
            if (FileHelper.CheckFileExist("VelviRix.Client.PC.MainApp.Theme.xaml"))
            {
                // Repeats the constructor's theme load, so an edited theme file can be applied
                // without restarting.
                ResourceDictionary resource = XamlReader.Parse(File.ReadAllText("VelviRix.Client.PC.MainApp.Theme.xaml")) as ResourceDictionary;
                Application.Current.Resources = new ResourceDictionary() { MergedDictionaries = { resource } };
            }
        }


        //窗口大小改变命令
        private DelegateCommand<Window> _SizeChangedCommand;
        public DelegateCommand<Window> SizeChangedCommand => _SizeChangedCommand
            ?? (_SizeChangedCommand = new DelegateCommand<Window>(ExecuteSizeChangedCommand));
        void ExecuteSizeChangedCommand(Window main)
        {
            // The live window size is copied into the model and persisted each time the command
            // runs, so every size-change event causes a config write.
            MainWindowConfigModel.Width = main.Width;
            MainWindowConfigModel.Height = main.Height;

            ServiceFactory.GetConfigService().UpdateConfig(MainWindowConfigModel, ConfigTableName);

            //只是为了快速看配置更改，无实际用处
            Width = MainWindowConfigModel.Width;
            Height = MainWindowConfigModel.Height;
        }

        //停止CSGO命令
        private DelegateCommand _CloseCSGOButton;
        public DelegateCommand CloseCSGOButton => _CloseCSGOButton ?? (_CloseCSGOButton = new DelegateCommand(ExecuteCloseCSGOButton));
        /// <summary>
        /// The method is async void because DelegateCommand takes a plain action. The process scan
        /// runs on the thread pool so the UI stays responsive.
        /// </summary>
        async void ExecuteCloseCSGOButton()
        {
            //因为通过扫描进程的方式关闭进程有点耗时但也还行，所以丢到线程池防止界面卡顿
            await Task.Run(() =>
           {
               // Every running process is checked. Contains is a case-sensitive substring match,
               // so any name that includes the filter text is affected.
               foreach (var item in Process.GetProcesses())
               {
                   if (item.ProcessName.Contains("csgo"))
                   {
                       try
                       {
                           // If killing or waiting fails for one process, its message is shown and
                           // the scan continues with the remaining processes.
                           item.Kill();

                           //杀掉进程没那么快看起来是异步的，所以Kill掉之后，等待进程真正退出
                           item.WaitForExit();
                       }
                       catch (Exception ex)
                       {
                           MessageBox.Show(ex.Message);
                       }
                   }
               }

           });

        }
        #endregion
    }
}
