/*
 * Shows one game server's details (name, address, map, player count, ping, players and map
 * translation) and refreshes them by querying the server on a background task. A refresh comes
 * either from the refresh button or from a GameServerInfoSentEvent carrying 服务器列表打开服务器详细信息. Both
 * paths run through RefreshServerInfo, which can open a loading dialog on the DialogHost named by
 * DialogHostIdentifier and afterwards sets RootDialogOpenStatus to false.
 */
using Client.PC.MainApp.Extends;
using Client.PC.MainApp.Modules.CustomDialogs.ViewModels;
using Client.PC.MainApp.Modules.CustomDialogs.Views;
using Common.Models;
using MaterialDesignThemes.Wpf;
using Prism.Commands;
using Prism.Mvvm;
using System.Collections.Generic;
using System.Windows;
using Client.PC.MainApp.Extends.Enum;
using Prism.Events;
using Common.Enum;
using Common.Extends;
using Client.PC.MainApp.Business;
using System;
using System.Linq;

namespace Client.PC.MainApp.Modules.ServerList.ViewModels
{
    public class ServerListInfoControlViewModel : BindableBase
    {
        /// <summary>
        /// Every publish of this event reaches LoadServerInfo, including the one in
        /// ExecuteStartGameCommand, and LoadServerInfo filters by the status value.
        /// </summary>
        public ServerListInfoControlViewModel(IEventAggregator _ea)
        {
            ea = _ea;
            ea.GetEvent<GameServerInfoSentEvent>().Subscribe(LoadServerInfo);
        }
        private readonly IEventAggregator ea;
        /// <summary>
        /// Only RefreshServerInfo reads this flag, before it starts its task, to decide whether to
        /// show a loading dialog. ExecuteRefreshCommand sets it around a single call.
        /// </summary>
        public bool IsSetNewDialog { get; set; }
        /// <summary>
        /// Names the DialogHost that the loading and join dialogs are shown on. It is also sent in
        /// the published event.
        /// </summary>
        private string _DialogHostIdentifier = "ServerListInfoDialog";
        public string DialogHostIdentifier
        {
            get => _DialogHostIdentifier;
            set => SetProperty(ref _DialogHostIdentifier, value);
        }

        /// <summary>
        /// Set to false after each refresh task ends, whether the query succeeded or threw.
        /// </summary>
        private bool _RootDialogOpenStatus = false;
        public bool RootDialogOpenStatus
        {
            get => _RootDialogOpenStatus;
            set => SetProperty(ref _RootDialogOpenStatus, value);
        }

        //==============Info======================
        private string _Title = "查询失败";//名称
        public string Title
        {
            get => _Title;
            set => SetProperty(ref _Title, value);
        }

        private GameServerInfo _Info = null;
        public GameServerInfo Info
        {
            get => _Info;
            set => SetProperty(ref _Info, value);
        }

        private List<ServerPlayerInfo> _PlayerInfos = null;//玩家列表
        public List<ServerPlayerInfo> PlayerInfos
        {
            get => _PlayerInfos;
            set => SetProperty(ref _PlayerInfos, value);
        }

        private string _IP = "0.0.0.0:0000";//ip
        public string IP
        {
            get => _IP;
            set => SetProperty(ref _IP, value);
        }

        private string _Map = "N/A";//当前地图
        public string Map
        {
            get => _Map;
            set => SetProperty(ref _Map, value);
        }

        private string _Count = "N/A";//人数
        public string Count
        {
            get => _Count;
            set => SetProperty(ref _Count, value);
        }

        private string _Ping = "999";//ping
        public string Ping
        {
            get => _Ping;
            set => SetProperty(ref _Ping, value);
        }

        private string _Remark = "N/A";
        public string Remark
        {
            get => _Remark;
            set => SetProperty(ref _Remark, value);
        }

        private string _Size = "N/A";
        public string Size
        {
            get => _Size;
            set => SetProperty(ref _Size, value);
        }

        //刷新按钮==================================
        DelegateCommand _RefreshCommand;
        public DelegateCommand RefreshCommand =>
            _RefreshCommand ?? (_RefreshCommand = new DelegateCommand(ExecuteRefreshCommand));

        void ExecuteRefreshCommand()
        {
            // RefreshServerInfo reads the flag synchronously before its background task starts, so
            // clearing it right after the call does not affect the running refresh.
            IsSetNewDialog = true;
            RefreshServerInfo(Info);
            IsSetNewDialog = false;
        }

        //StartGame按钮============================
        DelegateCommand _StartGameCommand;
        public DelegateCommand StartGameCommand =>
            _StartGameCommand ?? (_StartGameCommand = new DelegateCommand(ExecuteStartGameCommand));

        void ExecuteStartGameCommand()
        {
            var v = new JoinGameCustomDialogControl();
            var vm = new JoinGameCustomDialogControlViewModel(ea);
            v.DataContext = vm;
            // Sent with 服务器列表的服务器详细信息打开区服选择框, which LoadServerInfo ignores, so
            // this does not query the server again.
            ea.GetEvent<GameServerInfoSentEvent>().Publish((Info, DialogOpenStatusEnum.服务器列表的服务器详细信息打开区服选择框, DialogHostIdentifier));
            DialogHost.Show(v, DialogHostIdentifier);
        }

        //鼠标左键点击=============================
        DelegateCommand<string> _MouseLeftButtonDownCommand;
        public DelegateCommand<string> MouseLeftButtonDownCommand =>
            _MouseLeftButtonDownCommand ?? (_MouseLeftButtonDownCommand = new DelegateCommand<string>(ExecuteMouseLeftButtonDownCommand));

        void ExecuteMouseLeftButtonDownCommand(string type)
        {
            // Any argument other than "IP", including null, copies Map. The message names the same
            // value that was copied.
            Clipboard.SetDataObject(type == "IP" ? IP : Map);
            MessageBox.Show($"已复制{(type == "IP" ? IP : Map)}到剪切板");
        }

        //==========================================
        private void RefreshServerInfo(GameServerInfo info)
        {
            // Info is stored first so the task queries this server. Every property below is then
            // set from the worker thread.
            Info = info;
            if (IsSetNewDialog)
            {
                var w = new LoadingCustomDialogControl();
                var vm = new LoadingCustomDialogControlViewModel();
                w.DataContext = vm;
                DialogHost.Show(w, DialogHostIdentifier);
            }

            // The continuation is scheduled on the calling thread's synchronization context,
            // captured when ContinueWith is called, so this method must run on a thread that has
            // one, such as the UI thread.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                try
                {
                    // If this call throws, no display property changes. If a later line throws,
                    // the values already set stay.
                    var (INFO, playerInfo) = ServiceFactory.GetQueryService().QueryGameServerPlayerInfo(Info);
                    Title = INFO.ServerName;
                    IP = $"{INFO.Ip}:{INFO.Port}";
                    Map = INFO.MapName;
                    // For example, 12 players out of 32 gives "12/32".
                    Count = $"{INFO.Player}/{INFO.MaxPlayer}";
                    Ping = INFO.Ping.ToString();
                    PlayerInfos = playerInfo;
                    // The map list is requested with "csgo" for CounterStrikeGlobalOffensive
                    // servers and with "css" for every other group.
                    var mapInfoTemp = ServiceFactory.GetDownloadService().GetDownloadMapList(Map, info.ServerGroup == GameServerGameType.CounterStrikeGlobalOffensive ? "csgo" : "css");
                    // A null list, or no entry whose mapname equals Map exactly, leaves mapInfo
                    // null, and the fallback texts below are used.
                    var mapInfo = mapInfoTemp?.FirstOrDefault(x => x.mapname == Map);
                    Remark = mapInfo == null ? "暂无地图译名" : mapInfo.mapchiname;
                    Size = mapInfo == null ? "N/A" : mapInfo.size;
                }
                catch (Exception ex)
                {
                    LogHelper.Error(ex, "服务器刷新失败");
                }
                // The pause runs after both success and failure, delaying the continuation by at
                // least 200 ms.
                System.Threading.Thread.Sleep(200);

            }).ContinueWith(t => { RootDialogOpenStatus = false; }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// 按下快速加入按钮后的服务器信息更新时触发
        /// </summary>
        private void LoadServerInfo((GameServerInfo, DialogOpenStatusEnum, string) obj)
        {
            // Only 服务器列表打开服务器详细信息 publishes (the server list's info dialog) trigger
            // a refresh.
            if (obj.Item2 != DialogOpenStatusEnum.服务器列表打开服务器详细信息) return;
            // IsSetNewDialog is false here, so a refresh started by the event opens no loading
            // dialog of its own.
            RefreshServerInfo(obj.Item1);
        }
    }
}
