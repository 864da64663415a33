/*
 * Backs the update dialog. On construction it asks the client service for the version the API
 * reports and, if there is one, loads that version's update notes into UpdateInfo. The version
 * text joins that loaded version with the local default version each time it is read. The start
 * command launches the separate updater executable from the application folder and then ends this
 * process.
 */
using Client.PC.MainApp.Business;
using Common.Extends;
using Common.Models;
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Diagnostics;
using System.Windows;

namespace Client.PC.MainApp.Modules.Update.ViewModels
{
    public class UpdateControlViewModel : BindableBase
    {
        #region 变量
        private string _Title = "VelviRixBox更新日志";
        private string _VersionText = "最新版本号:v0.00 当前版本号:v0.00";
        private UpdateInfoModel _UpdateInfo;
        private DelegateCommand _StartUpdateCommand;
        #endregion

        #region 初始化
        public UpdateControlViewModel()
        {
            GetUpdateLogs();
        }
        #endregion

        #region 绑定属性

        public string Title
        {
            get { return _Title; }
            set { SetProperty(ref _Title, value); }
        }

        public string VersionText
        {
            // Built on every read from UpdateInfo and the client service, not from _VersionText;
            // if UpdateInfo is null the latest-version part is empty.
            get { return "最新版本号:" + UpdateInfo?.UpdateVersion + " 当前版本号:" + ServiceFactory.GetClientService().GetDefaultClientVersion(); }
            set { SetProperty(ref _VersionText, value); }
        }

        public UpdateInfoModel UpdateInfo
        {
            get { return _UpdateInfo; }
            set { SetProperty(ref _UpdateInfo, value); }
        }
        #endregion

        #region 命令
        /// <summary>
        /// 获取更新日志
        /// </summary>
        private void GetUpdateLogs()
        {
            try
            {
                var clientVersion = ServiceFactory.GetClientService().GetAPIClientVersion();
                // With no API version, UpdateInfo stays null and no notes are shown.
                if (clientVersion == null) return;
                UpdateInfo = ServiceFactory.GetUpdateService().GetUpdateInfos(clientVersion.Version, clientVersion.VersionID);
            }
            catch (Exception ex)
            {
                // Errors are shown and logged instead of rethrown, so the constructor still
                // completes.
                MessageBox.Show(ex.Message, "获取更新日志报错");
                LogHelper.Error(ex, "获取更新日志报错");
            }
        }

        public DelegateCommand StartUpdateCommand
        {
            get
            {
                // Created on first access and reused afterwards.
                if (_StartUpdateCommand == null)
                    _StartUpdateCommand = new DelegateCommand(ExecuteStartUpdateCommand);
                return _StartUpdateCommand;
            }
        }

        private void ExecuteStartUpdateCommand()
        {
            Process.Start(FileHelper.GetApplicationPath() + @"\VelviRix.Client.PC.UpdateApp.exe");
            // Exits right after starting the updater without waiting for it, so this app is closed
            // while the updater runs.
            Environment.Exit(Environment.ExitCode);
        }
        #endregion
    }

}
