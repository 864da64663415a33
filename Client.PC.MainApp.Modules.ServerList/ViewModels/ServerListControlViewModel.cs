/*
 * Backs the server list view: it loads saved list settings, fetches and queries game servers in
 * the background, and opens dialogs for joining, viewing and editing servers. On load it fills the
 * two type lists, reads the config into the bound values, and refreshes the list without a loading
 * dialog. Changing either combo box saves the config and refreshes the list with a loading dialog.
 * Results reach the UI thread through the dispatcher, and a continuation on the captured UI
 * context clears RootDialogOpenStatus. Join and detail dialogs get their server from an event
 * published on the shared aggregator just before DialogHost shows them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Common.Business;
using Common.Enum;
using Common.Extends;
using Common.Models;

using Client.PC.MainApp.Business;
using Client.PC.MainApp.Extends;
using Client.PC.MainApp.Extends.Enum;
using Client.PC.MainApp.Models;

using Client.PC.MainApp.Models.ConfigModels;
using Client.PC.MainApp.Modules.CustomDialogs.ViewModels;
using Client.PC.MainApp.Modules.ServerList.Views;
using MaterialDesignThemes.Wpf;


using Prism.Commands;
using Prism.Events;
using Prism.Regions;
using Prism.Mvvm;
using System.Windows.Controls;
using System.Windows;
using Client.PC.MainApp.Modules.CustomDialogs.Views;

namespace Client.PC.MainApp.Modules.ServerList.ViewModels
{
    public class ServerListControlViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// Shared with every dialog view model created here, so those dialogs and this list
        /// communicate through the same aggregator.
        /// </summary>
        readonly IEventAggregator ea;
        readonly IRegionManager manager;

        public ServerListControlViewModel(IEventAggregator _ea, IRegionManager _manager)
        {
            ea = _ea;
            manager=_manager;
        }

        #region 属性
        /// <summary>
        /// Join, info and edit dialogs use this value, but the loading dialogs pass the literal
        /// "ServerListRootDialog". Both must name the same DialogHost.
        /// </summary>
        string _DialogHostIdentifier = "ServerListRootDialog";

        /// <summary>
        /// 游戏服务器IndentifierKey
        /// </summary>
        public string DialogHostIdentifier
        {
            get { return _DialogHostIdentifier; }
            set { SetProperty(ref _DialogHostIdentifier, value); }
        }

        /// <summary>
        /// Key passed to the config service for both reading and saving ServerListConfigModel.
        /// </summary>
        public string ConfigTableName { get; set; } = "t_ServerListConfig";

        private ServerListConfigModel _ServerListConfigModel;

        /// <summary>
        /// 游戏服务器列表配置数据
        /// </summary>
        public ServerListConfigModel ServerListConfigModel
        {
            get { return _ServerListConfigModel; }
            set { SetProperty(ref _ServerListConfigModel, value); }
        }

        private bool _IsShowSeverInfo;

        /// <summary>
        /// The setter writes into ServerListConfigModel and saves it, so the config must be loaded
        /// before this is set. It also drives ServerInfoVisibility: true gives Visible, false gives
        /// Collapsed.
        /// </summary>
        public bool IsShowSeverInfo
        {
            get { return _IsShowSeverInfo; }
            set { SetProperty(ref _IsShowSeverInfo, value);
                ServerListConfigModel.IsShowSeverInfo =_IsShowSeverInfo;
                UpdateServerListConfig();

                ServerInfoVisibility = _IsShowSeverInfo ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        private AsyncObservableCollection<GameServerInfo> _GameServerInfos = new AsyncObservableCollection<GameServerInfo>();

        /// <summary>
        /// 游戏服务器数据
        /// </summary>
        public AsyncObservableCollection<GameServerInfo> GameServerInfos
        {
            get { return _GameServerInfos; }
            set { SetProperty(ref _GameServerInfos, value); }
        }

        /// <summary>
        /// The server the context-menu commands act on. Opening the menu or refreshing a server's
        /// info sets it, and it is null when nothing is selected.
        /// </summary>
        public GameServerInfo ContextMenuGameServerInfo { set; get; }

        /// <summary>
        /// 模态层打开状态
        /// </summary>
        private bool _RootDialogOpenStatus;

        /// <summary>
        /// Set true when a list refresh starts, and set false by each refresh continuation and on
        /// navigating away.
        /// </summary>
        public bool RootDialogOpenStatus
        {
            get { return _RootDialogOpenStatus; }
            set { SetProperty(ref _RootDialogOpenStatus, value); }
        }

        private List<ComboBoxModel> _GameServerTypeList;

        public List<ComboBoxModel> GameServerTypeList
        {
            get { return _GameServerTypeList; }
            set { SetProperty(ref _GameServerTypeList, value); }
        }

        private List<ComboBoxModel> _GameTypeList;

        public List<ComboBoxModel> GameTypeList
        {
            get { return _GameTypeList; }
            set { SetProperty(ref _GameTypeList, value); }
        }

        private int _GameServerTypeValue;

        /// <summary>
        /// Holds the int value of a GameServerModeType. It is cast back to that enum when the list
        /// is fetched.
        /// </summary>
        public int GameServerTypeValue
        {
            get { return _GameServerTypeValue; }
            set { SetProperty(ref _GameServerTypeValue, value); }
        }

        private int _GameTypeValue;

        /// <summary>
        /// Holds the int value of a GameServerGameType. It is cast back to that enum for fetching,
        /// and it is stored as GameServerGamelType in the config.
        /// </summary>
        public int GameTypeValue
        {
            get { return _GameTypeValue; }
            set { SetProperty(ref _GameTypeValue, value); }
        }

        private bool _IsExpanded;

        public bool IsExpanded
        {
            get { return _IsExpanded; }
            set
            {
                // As with IsShowSeverInfo, each assignment saves the whole config, including the
                // assignment made while loading it.
                SetProperty(ref _IsExpanded, value);
                ServerListConfigModel.IsExpanded = _IsExpanded;
                UpdateServerListConfig();
            }
        }

        private Visibility _ServerInfoVisibility=Visibility.Collapsed;

        public Visibility ServerInfoVisibility
        {
            get { return _ServerInfoVisibility; }
            set { SetProperty(ref _ServerInfoVisibility, value); }
        }

        /// <summary>
        /// These defaults stay on screen until a server info query sets them, and they stay after a
        /// failed query.
        /// </summary>
        private string _Title = "查询失败";

        public string Title
        {
            get { return _Title; }
            set { SetProperty(ref _Title, value); }
        }

        private List<ServerPlayerInfo> _PlayerInfos;

        public List<ServerPlayerInfo> PlayerInfos
        {
            get { return _PlayerInfos; }
            set { SetProperty(ref _PlayerInfos, value); }
        }

        private string _IP = "0.0.0.0:0000";

        public string IP
        {
            get { return _IP; }
            set { SetProperty(ref _IP, value); }
        }

        private string _Map = "N/A";

        public string Map
        {
            get { return _Map; }
            set { SetProperty(ref _Map, value); }
        }

        private string _Count = "N/A";

        public string Count
        {
            get { return _Count; }
            set { SetProperty(ref _Count, value); }
        }

        private string _Ping = "999";

        public string Ping
        {
            get { return _Ping; }
            set { SetProperty(ref _Ping, value); }
        }

        private string _Remark = "N/A";

        public string Remark
        {
            get { return _Remark; }
            set { SetProperty(ref _Remark, value); }
        }

        private string _Size = "N/A";

        public string Size
        {
            get { return _Size; }
            set { SetProperty(ref _Size, value); }
        }

        #endregion

        #region 方法

        /// <summary>
        /// Saves the current config synchronously. The combo commands run it on a worker task,
        /// while the property setters run it on the calling thread.
        /// </summary>
        private void UpdateServerListConfig()
        {
            ServiceFactory.GetConfigService().UpdateConfig<ServerListConfigModel>(ServerListConfigModel, ConfigTableName);
        }

        private void GetServerListConfig()
        {
            // This must come first because the IsExpanded and IsShowSeverInfo setters below
            // dereference ServerListConfigModel. Those two setters also save the config right
            // after it is read.
            ServerListConfigModel = ServiceFactory.GetConfigService().GetConfig<ServerListConfigModel>(ConfigTableName);
            GameServerTypeValue = ServerListConfigModel.GameServerModelType;
            GameTypeValue = ServerListConfigModel.GameServerGamelType;
            IsExpanded = ServerListConfigModel.IsExpanded;
            IsShowSeverInfo = ServerListConfigModel.IsShowSeverInfo;
        }

        /// <summary>
        /// Fetches the server list for the selected game and mode types across all network types,
        /// queries each server in parallel, and replaces GameServerInfos on the UI thread.
        /// FromCurrentSynchronizationContext needs a synchronization context, so this must be
        /// called from the UI thread.
        /// </summary>
        private void RefreshServerListAsync(bool IsDialogHostShow = true)
        {
            // When false, as on first load, no loading dialog is shown, but RootDialogOpenStatus
            // is still set true.
            if (IsDialogHostShow)
            {
                LoadingCustomDialogControl loadingCustomDialogControl = new LoadingCustomDialogControl();
                loadingCustomDialogControl.DataContext = new LoadingCustomDialogControlViewModel();
                DialogHost.Show(loadingCustomDialogControl, "ServerListRootDialog");
            }
            RootDialogOpenStatus = true;

            Task.Factory.StartNew(() =>
            {
                // Runs on a worker thread. The bound int values are cast to their enums here, so a
                // combo value with no enum member passes through unchanged.
                var servers = ServiceFactory.GetServerListService().GetGameServerDatas((GameServerGameType)GameTypeValue, GameServerNetType.ALL, (GameServerModeType)GameServerTypeValue);
                // If there are no servers, the list is emptied on the UI thread. The continuation
                // still runs and clears the open status.
                if (servers.Count == 0)
                {
                    // A new empty collection is assigned rather than clearing the old one, so the
                    // view rebinds just as it does on success.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => GameServerInfos = new AsyncObservableCollection<GameServerInfo>()));
                    return;
                }
                // Each server is queried concurrently, and ForEach returns only after all queries
                // finish.
                Parallel.ForEach(servers, (item) => {
                    item = ServiceFactory.GetQueryService().QueryGameServerInfo(item);
                });

                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // A fresh collection replaces the old one wholesale, so the earlier list stays
                    // visible until this runs.
                    GameServerInfos = new AsyncObservableCollection<GameServerInfo>(servers);
                }));

                // Holds the worker for 250 ms after the UI update is queued, which delays the
                // continuation that clears RootDialogOpenStatus.
                System.Threading.Thread.Sleep(250);
            }).ContinueWith((t) =>
            {
                RootDialogOpenStatus = false;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Queries one server's details and players on a worker thread, then fills the info panel
        /// properties. It also records the server as ContextMenuGameServerInfo, so later
        /// context-menu commands act on it.
        /// </summary>
        private void RefreshServerInfo(GameServerInfo info)
        {
            this.ContextMenuGameServerInfo=info;
            LoadingCustomDialogControl loadingCustomDialogControl = new LoadingCustomDialogControl();
            loadingCustomDialogControl.DataContext = new LoadingCustomDialogControlViewModel();
            DialogHost.Show(loadingCustomDialogControl, "ServerListRootDialog");

            Task.Factory.StartNew(() =>
            {
                try
                {
                    var data = ServiceFactory.GetQueryService().QueryGameServerPlayerInfo(ContextMenuGameServerInfo);
                    Title = data.gameServer.ServerName;
                    IP = $"{data.gameServer.Ip}:{data.gameServer.Port}";
                    Map = data.gameServer.MapName;
                    // For example, Player 12 and MaxPlayer 32 give "12/32".
                    Count = data.gameServer.Player + "/" + data.gameServer.MaxPlayer;
                    Ping = data.gameServer.Ping.ToString();

                    PlayerInfos = data.playerInfos;

                    
                    // Map was assigned just above, so the lookup uses the queried map name.
                    // CounterStrikeGlobalOffensive servers use "csgo", and every other ServerGroup
                    // uses "css".
                    var downloadMapList = ServiceFactory.GetDownloadService().GetDownloadMapList(Map, info.ServerGroup==GameServerGameType.CounterStrikeGlobalOffensive?"csgo":"css");
                     
                    // A null list or no exact name match leaves mapInfo null, which selects the
                    // fallback remark and "N/A" size.
                    var mapInfo = downloadMapList?.FirstOrDefault(x => x.mapname == Map);
                    
                    Remark = mapInfo == null? "暂无地图译名" : mapInfo.mapchiname;
                    Size = mapInfo == null ? "N/A" : mapInfo.size;
                }
                catch (Exception ex)
                {
                    // A failure anywhere in the try keeps the values set before it and leaves the
                    // rest as they were. The continuation still clears the status.
                    LogHelper.Error(ex, "服务器刷新失败");
                }

                System.Threading.Thread.Sleep(200);
            }).ContinueWith((t) =>
            {
                RootDialogOpenStatus = false;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }



        #endregion

        #region INavigationAware接口

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            // Clears the dialog status when the view is left, so a refresh still in progress does
            // not leave it set.
            RootDialogOpenStatus = false;
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Returning false means Prism never reuses this instance for a navigation request and
            // creates a new one instead.
            return false;
        }

        #endregion

        #region 命令

        private DelegateCommand _LoadedCommand;

        public DelegateCommand LoadedCommand =>
            _LoadedCommand ?? (_LoadedCommand = new DelegateCommand(ExecuteLoadedCommand));

        /// <summary>
        /// Resets the list and fills both combo sources before the config sets their selected
        /// values, then does a silent refresh.
        /// </summary>
        void ExecuteLoadedCommand()
        {
            GameServerInfos = new AsyncObservableCollection<GameServerInfo>();
            GameServerTypeList = ServiceFactory.GetServerListService().GetEnumTypes<GameServerModeType>();
            GameTypeList = ServiceFactory.GetServerListService().GetEnumTypes<GameServerGameType>();
            GetServerListConfig();
            RefreshServerListAsync(false);
        }

        private DelegateCommand<DialogHost> _ServerListReloadCommand;

        public DelegateCommand<DialogHost> ServerListReloadCommand =>
            _ServerListReloadCommand ?? (_ServerListReloadCommand = new DelegateCommand<DialogHost>(ExecuteServerListReloadCommand));

        void ExecuteServerListReloadCommand(DialogHost dialog)
        {
            RefreshServerListAsync(true);
        }

        private DelegateCommand<ListView> _ServerListDoubleClickCommand;

        public DelegateCommand<ListView> ServerListDoubleClickCommand =>
            _ServerListDoubleClickCommand ?? (_ServerListDoubleClickCommand = new DelegateCommand<ListView>(ExecuteServerListDoubleClickCommand));

        void ExecuteServerListDoubleClickCommand(ListView view)
        {
            // While the info panel is expanded, a single click (ServerListSelectedCommand) handles
            // selection instead, so a double click does nothing.
            if (IsExpanded) return;
            var selectedItem = view.SelectedItem as GameServerInfo;
            if (selectedItem == null) return;

            // The view model is built before publishing. A Prism event reaches only subscribers
            // present at publish time, so this order matters if the view model subscribes when
            // constructed.
            var join = new JoinGameCustomDialogControl
            {
                DataContext= new JoinGameCustomDialogControlViewModel(ea)
            };

            // The tuple carries the server, the open mode and the host name, so the receiver knows
            // which host it is shown in.
            ea.GetEvent<GameServerInfoSentEvent>().Publish((selectedItem, DialogOpenStatusEnum.服务器列表打开区服选择框, this.DialogHostIdentifier));

            DialogHost.Show(join, this.DialogHostIdentifier);
        }

        private DelegateCommand<ListView> _HideServerInfoJoinGameClickCommand;

        /// <summary>
        /// 紧凑型服务器列表的双击加入游戏
        /// </summary>
        public DelegateCommand<ListView> HideServerInfoJoinGameClickCommand =>
            _HideServerInfoJoinGameClickCommand ?? (_HideServerInfoJoinGameClickCommand = new DelegateCommand<ListView>(ExecuteHideServerInfoJoinGameClickCommand));

        /// <summary>
        /// Same as the double-click join, but with no IsExpanded check, so it works in the compact
        /// list in either state.
        /// </summary>
        void ExecuteHideServerInfoJoinGameClickCommand(ListView view)
        {
            var selectedItem = view.SelectedItem as GameServerInfo;
            if (selectedItem == null) return;

            var join = new JoinGameCustomDialogControl
            {
                DataContext = new JoinGameCustomDialogControlViewModel(ea)
            };
            ea.GetEvent<GameServerInfoSentEvent>().Publish((selectedItem, DialogOpenStatusEnum.服务器列表打开区服选择框, this.DialogHostIdentifier));

            DialogHost.Show(join, this.DialogHostIdentifier);
        }

        private DelegateCommand<ListView> _ServerListSelectedCommand;

        /// <summary>
        /// 当单击服务器列表选项时
        /// 这个行为只有在服务器信息控件展示和处于展开状态时才生效
        /// 主要用来查看某个服务器的玩家列表和信息
        /// </summary>
        public DelegateCommand<ListView> ServerListSelectedCommand =>
            _ServerListSelectedCommand ?? (_ServerListSelectedCommand = new DelegateCommand<ListView>(ExecuteServerListSelectedCommand));

        void ExecuteServerListSelectedCommand(ListView view)
        {
            // Both the info panel and the expanded state must be on before a click triggers a
            // server query.
            if (!IsShowSeverInfo) return;

            if (!IsExpanded) return;

            var selectedItem = view.SelectedItem as GameServerInfo; 
            if (selectedItem == null) return;
            
            RefreshServerInfo(selectedItem);
        }

        private DelegateCommand _ContextMenuStartGameCommand;

        public DelegateCommand ContextMenuStartGameCommand =>
            _ContextMenuStartGameCommand ?? (_ContextMenuStartGameCommand = new DelegateCommand(ExecuteContextMenuStartGameCommand));

        void ExecuteContextMenuStartGameCommand()
        {
            // Acts on the server captured when the context menu opened. Nothing happens if no item
            // was selected then.
            if (ContextMenuGameServerInfo == null) return;

            var join = new JoinGameCustomDialogControl
            {
                DataContext = new JoinGameCustomDialogControlViewModel(ea)
            };

            ea.GetEvent<GameServerInfoSentEvent>().Publish((ContextMenuGameServerInfo, DialogOpenStatusEnum.服务器列表打开区服选择框, this.DialogHostIdentifier));

            DialogHost.Show(join, this.DialogHostIdentifier);
        }

        private DelegateCommand _ContextMenuServerListInfoCommand;

        public DelegateCommand ContextMenuServerListInfoCommand =>
            _ContextMenuServerListInfoCommand ?? (_ContextMenuServerListInfoCommand = new DelegateCommand(ExecuteContextMenuServerListInfoCommand));

        void ExecuteContextMenuServerListInfoCommand()
        {
            if (ContextMenuGameServerInfo == null) return;

            ServerListInfoControl serverListInfoControl = new ServerListInfoControl { DataContext = new ServerListInfoControlViewModel(ea) };
            // The info dialog is sent 服务器列表打开服务器详细信息, which makes it load the
            // server, while the join dialogs get 服务器列表打开区服选择框.
            ea.GetEvent<GameServerInfoSentEvent>().Publish((ContextMenuGameServerInfo, DialogOpenStatusEnum.服务器列表打开服务器详细信息, this.DialogHostIdentifier));
            DialogHost.Show(serverListInfoControl, this.DialogHostIdentifier);
        }

        private DelegateCommand<ListView> _OnContextMenuOpeningCommand;

        /// <summary>
        /// 获取当前操作的对象的
        /// </summary>
        public DelegateCommand<ListView> OnContextMenuOpeningCommand =>
            _OnContextMenuOpeningCommand ?? (_OnContextMenuOpeningCommand = new DelegateCommand<ListView>(ExecuteOnContextMenuOpeningCommand));

        void ExecuteOnContextMenuOpeningCommand(ListView view)
        {
            // Captures the selection as the menu opens, so the menu commands keep their target
            // even if the selection changes later. A non-server or empty selection gives null.
            ContextMenuGameServerInfo = view.SelectedItem as GameServerInfo;
        }

        private DelegateCommand _GameServerTypeComboxSelectedCommand;

        public DelegateCommand GameServerTypeComboxSelectedCommand =>
            _GameServerTypeComboxSelectedCommand ?? (_GameServerTypeComboxSelectedCommand = new DelegateCommand(ExecuteGameServerTypeComboxSelectedCommand));

        void ExecuteGameServerTypeComboxSelectedCommand()
        {
            // Copies the combo value into the config before saving. The save runs on a worker task
            // while the refresh starts at once with a loading dialog.
            ServerListConfigModel.GameServerModelType = GameServerTypeValue;
            Task.Factory.StartNew( UpdateServerListConfig);
            RefreshServerListAsync();
        }

        private DelegateCommand _GameTypeComboxSelectedCommand;

        public DelegateCommand GameTypeComboxSelectedCommand =>
            _GameTypeComboxSelectedCommand ?? (_GameTypeComboxSelectedCommand = new DelegateCommand(ExecuteGameTypeComboxSelectedCommand));

        void ExecuteGameTypeComboxSelectedCommand()
        {
            // The game type is stored under GameServerGamelType, which GetServerListConfig reads
            // back into GameTypeValue.
            ServerListConfigModel.GameServerGamelType = GameTypeValue;
            Task.Factory.StartNew(UpdateServerListConfig);
            RefreshServerListAsync();
        }

        private DelegateCommand _EditServerListCommand;

        public DelegateCommand EditServerListCommand =>
            _EditServerListCommand ?? (_EditServerListCommand = new DelegateCommand(ExecuteEditServerListCommand));

        void ExecuteEditServerListCommand()
        {
            // The edit dialog gets no server and no event, only a fresh view model.
            EditServerListControl serverListInfoControl = new EditServerListControl() { DataContext = new EditServerListControlViewModel() };
            DialogHost.Show(serverListInfoControl, this.DialogHostIdentifier);
        }

        private DelegateCommand _ShowSeverInfoCommand;

        public DelegateCommand ShowSeverInfoCommand =>
            _ShowSeverInfoCommand ?? (_ShowSeverInfoCommand = new DelegateCommand(ExecuteShowSeverInfoCommand));

        void ExecuteShowSeverInfoCommand()
        {

        }

        private DelegateCommand _HideServerInfoDetailCommand;

        public DelegateCommand HideServerInfoDetailCommand =>
            _HideServerInfoDetailCommand ?? (_HideServerInfoDetailCommand = new DelegateCommand(ExecuteHideServerInfoDetailCommand));

        void ExecuteHideServerInfoDetailCommand()
        {
            // Goes through the property setter, so collapsing the panel also saves the config.
            IsExpanded = false;
        }

        private DelegateCommand<string> _MouseLeftButtonDownCommand;

        public DelegateCommand<string> MouseLeftButtonDownCommand =>
            _MouseLeftButtonDownCommand ?? (_MouseLeftButtonDownCommand = new DelegateCommand<string>(ExecuteMouseLeftButtonDownCommand));

        /// <summary>
        /// 复制IP协议和地图到剪切板
        /// </summary>
        /// <param name="type"></param>
        void ExecuteMouseLeftButtonDownCommand(string type)
        {
            // Only the exact string "IP" copies the address, and any other argument copies the map
            // name.
            Clipboard.SetDataObject(type == "IP" ? IP : Map);
            MessageBox.Show("已复制" + (type == "IP" ? IP : Map) + "到剪切板");
        }
        #endregion
    }
}
