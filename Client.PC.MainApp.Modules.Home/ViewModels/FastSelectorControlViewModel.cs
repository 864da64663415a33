/*
 * Backs one quick-select tile on the Home page: once told its slot number, it looks up the
 * matching server, queries its live status and exposes name, address, map, ping and player count,
 * showing a busy dialog while it works. Its start-game command hands the loaded server to a join
 * dialog over the same aggregator that delivered the slot number.
 */
using Common.Business;
using Common.Extends;
using Common.Models;
using Client.PC.MainApp.Business;
using Client.PC.MainApp.Extends;
using Client.PC.MainApp.Extends.Enum;
using Client.PC.MainApp.Modules.CustomDialogs.ViewModels;
using Client.PC.MainApp.Modules.CustomDialogs.Views;
using MaterialDesignThemes.Wpf;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Client.PC.MainApp.Modules.Home.ViewModels
{
    public class FastSelectorControlViewModel : BindableBase
    {

        public FastSelectorControlViewModel(IEventAggregator _ea)
        {
            ea = _ea;
            // The aggregator is the one HomeModule creates for this tile alone, so only this
            // tile's slot number arrives here.
            ea.GetEvent<IntSentEvent>().Subscribe(SetOrderNum);
        }
        private void SetOrderNum(int obj)
        {
            // Example: slot 2 sets SortNumber to 2, and the refresh then picks the server list
            // entry whose SortNumber is 2.
            SortNumber = obj;
            RefreshServerList();
        }

        private readonly IEventAggregator ea;

        public string DialogHostIdentifier { get => _DialogHostIdentifier; set => SetProperty(ref _DialogHostIdentifier, value); }
        private string _DialogHostIdentifier = "FastSelectorDialog";

        public GameServerInfo Info { get => _Info; set => SetProperty(ref _Info, value); }
        private GameServerInfo _Info;

        public int SortNumber { get; set; }

        public bool RootDialogOpenStatus { get => _RootDialogOpenStatus; set => SetProperty(ref _RootDialogOpenStatus, value); }
        private bool _RootDialogOpenStatus;

        public string Title { get => _Title; set => SetProperty(ref _Title, value); }
        private string _Title = "N/A";

        public string IP { get => _IP; set => SetProperty(ref _IP, value); }
        private string _IP = "N/A";

        public string Map { get => _Map; set => SetProperty(ref _Map, value); }
        private string _Map = "N/A";

        public string Count { get => _Count; set => SetProperty(ref _Count, value); }
        private string _Count = "N/A";

        public int Ping { get => _Ping; set => SetProperty(ref _Ping, value); }
        private int _Ping = 999;

        private void RefreshServerList()
        {
            RootDialogOpenStatus = true;

            // The busy flag is raised before the worker task starts and lowered in the
            // continuation below.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // A failure in the lookup, the query or reading Info is caught and logged
                    // below; fields not yet reached keep their earlier values, while Info may
                    // already have been replaced.
                    Info = ServiceFactory.GetServerListService().GetHomeFastSelectorServerList().Find(x => x.SortNumber == SortNumber);
                    Info = ServiceFactory.GetQueryService().QueryGameServerInfo(Info);

                    Title = Info.ServerName;
                    IP = $"{Info.Ip}:{Info.Port}";
                    Map = Info.MapName;
                    Ping = Info.Ping;
                    Count = $"{Info.Player}/{Info.MaxPlayer}";
                }
                catch (Exception ex)
                {
                    LogHelper.Error(ex, "服务器刷新失败");
                }

                // Keeps the busy dialog up for at least about 200 ms, even when the query returns
                // at once or fails.
                Thread.Sleep(200);
                return;
            }).ContinueWith(t =>
            {
                // Runs on the scheduler of the thread that called RefreshServerList, whether or
                // not the work succeeded.
                RootDialogOpenStatus = false;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private DelegateCommand _RefreshCommand;
        public DelegateCommand RefreshCommand =>
            _RefreshCommand ?? (_RefreshCommand = new DelegateCommand(ExecuteRefreshCommand));

        void ExecuteRefreshCommand()
        {
            RefreshServerList();
        }

        private DelegateCommand _StartGameCommand;
        public DelegateCommand StartGameCommand =>
            _StartGameCommand ?? (_StartGameCommand = new DelegateCommand(ExecuteStartGameCommand));

        void ExecuteStartGameCommand()
        {
            // There is nothing to join until a refresh has set Info.
            if (Info == null)
            {
                return;
            }
            JoinGameCustomDialogControl joinGameCustomDialogControl = new JoinGameCustomDialogControl
            {
                DataContext = new JoinGameCustomDialogControlViewModel(ea)
            };
            // The dialog's view model is built on this same aggregator first, so it can receive
            // the server, the mode and the "HomeRootDialog" host name; the dialog opens in that
            // Home host, not in this tile's own host.
            ea.GetEvent<GameServerInfoSentEvent>().Publish((Info, DialogOpenStatusEnum.主页打开区服选择框, "HomeRootDialog"));
            DialogHost.Show(joinGameCustomDialogControl, "HomeRootDialog");
        }
    }
}
