/*
 * View model for the Home page. On construction it starts loading the saved home configuration on
 * a worker task, while on the calling thread it loads server status rows into a left and a right
 * column, the server announcements and the default client version. The configuration supplies the
 * game mode and the auto-join setting. Commands change these, write the whole configuration back
 * to the same table, and start the game in the chosen mode; other commands toggle or close the
 * tools popup and show messages.
 */
using Common.Enum;
using Common.Extends;
using Common.Models;
using Client.PC.MainApp.Business;
using Client.PC.MainApp.Extends;
using Client.PC.MainApp.Models.ConfigModels;
using MaterialDesignThemes.Wpf;
using Prism.Commands;
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace Client.PC.MainApp.Modules.Home.ViewModels
{
    public class HomeControlViewModel : BindableBase, INavigationAware
    {
        #region Properties
        /// <summary>
        /// One table name serves the load in GetHomeConfig and both saves, so reads and writes
        /// target the same table.
        /// </summary>
        private string ConfigTableName { get; set; } = "t_HomeConfig";
        public HomeConfigModel HomeConfigModel { get => _HomeConfigModel; set => SetProperty(ref _HomeConfigModel, value); }
        private HomeConfigModel _HomeConfigModel;

        /// <summary>
        /// Matches the host name FastSelectorControlViewModel passes when it opens its join dialog,
        /// so those dialogs open in this page's host.
        /// </summary>
        public string DialogHostIdentifier { get => _DialogHostIdentifier; set => SetProperty(ref _DialogHostIdentifier, value); }
        private string _DialogHostIdentifier = "HomeRootDialog";
        public bool RootDialogOpenStatus { get => _RootDialogOpenStatus; set => SetProperty(ref _RootDialogOpenStatus, value); }
        private bool _RootDialogOpenStatus;

        public string ClientVersion { get => _ClientVersion; set => SetProperty(ref _ClientVersion, value); }
        private string _ClientVersion;

        public GameModelType GameModel { get => _GameModel; set => SetProperty(ref _GameModel, value); }
        private GameModelType _GameModel;
        public bool IsGameModelByGlobal { get => _IsGameModelByGlobal; set => SetProperty(ref _IsGameModelByGlobal, value); }
        private bool _IsGameModelByGlobal;
        public bool IsGameModelByCN { get => _IsGameModelByCN; set => SetProperty(ref _IsGameModelByCN, value); }
        /// <summary>
        /// Starts true so the CN flag is set until the configuration has loaded.
        /// </summary>
        private bool _IsGameModelByCN = true;

        public bool IsAutoJoinGame { get => _IsAutoJoinGame; set => SetProperty(ref _IsAutoJoinGame, value); }
        private bool _IsAutoJoinGame;

        private readonly IEventAggregator ea;
        public ObservableCollection<ServerALiveInfo> ServerALiveInfosLeft { get => _ServerALiveInfosLeft; set => SetProperty(ref _ServerALiveInfosLeft, value); }
        private ObservableCollection<ServerALiveInfo> _ServerALiveInfosLeft;
        public ObservableCollection<ServerALiveInfo> ServerALiveInfosRight { get => _ServerALiveInfosRight; set => SetProperty(ref _ServerALiveInfosRight, value); }
        private ObservableCollection<ServerALiveInfo> _ServerALiveInfosRight;


        public ObservableCollection<ServerAnnouncement> ServerAnnouncements { get => _ServerAnnouncements; set => SetProperty(ref _ServerAnnouncements, value); }
        private ObservableCollection<ServerAnnouncement> _ServerAnnouncements;


        public string TextBlockStr { get => _TextBlockStr; set => SetProperty(ref _TextBlockStr, value); }
        private string _TextBlockStr = "123";

        public bool ToolsPopupBoxIsOpen { get => _ToolsPopupBoxIsOpen; set => SetProperty(ref _ToolsPopupBoxIsOpen, value); }
        private bool _ToolsPopupBoxIsOpen;
        #endregion

        #region Constructors
        public HomeControlViewModel(IEventAggregator _ea)
        {
            ea = _ea;
            // Runs alongside the rest of the constructor; HomeConfigModel stays null until it
            // finishes, and the auto-join and game-mode commands depend on it.
            Task.Factory.StartNew(GetHomeConfig);

            var results = ServiceFactory.GetHomeService().GetServerALiveInfos();

            ServerALiveInfosLeft = new ObservableCollection<ServerALiveInfo>();
            // Rows with RowNumber 0 go to the left column and rows with 1 to the right; rows with
            // any other value appear in neither.
            ServerALiveInfosLeft.AddRange(results.Where(x => x.RowNumber == 0));

            ServerALiveInfosRight = new ObservableCollection<ServerALiveInfo>();
            ServerALiveInfosRight.AddRange(results.Where(x => x.RowNumber == 1));

            ServerAnnouncements = ServiceFactory.GetHomeService().GetServerAnnouncements();

            ClientVersion = ServiceFactory.GetClientService().GetDefaultClientVersion();
        }

        /// <summary>
        /// Sets GameModel from the stored number, then keeps the two flags opposite: GLOBAL sets
        /// the global flag, while CN or a value matching neither member sets the CN flag, though
        /// GameModel still holds the raw cast value.
        /// </summary>
        private void GetHomeConfig()
        {
            HomeConfigModel = ServiceFactory.GetConfigService().GetConfig<HomeConfigModel>(ConfigTableName);
            GameModel = (GameModelType)HomeConfigModel.GameModel;
            switch ((GameModelType)HomeConfigModel.GameModel)
            {
                case GameModelType.CN:
                    IsGameModelByGlobal = false;
                    IsGameModelByCN = !IsGameModelByGlobal;
                    break;
                case GameModelType.GLOBAL:
                    IsGameModelByGlobal = true;
                    IsGameModelByCN = !IsGameModelByGlobal;
                    break;
                default:
                    IsGameModelByGlobal = false;
                    IsGameModelByCN = !IsGameModelByGlobal;
                    break;
            }
            IsAutoJoinGame = HomeConfigModel.IsAutoJoinGame;
        }
        #endregion

        #region INavigationAware
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
        }

        /// <summary>
        /// Returning true makes Prism reuse this instance on later navigation to Home, so the
        /// constructor's loads run once per instance rather than once per visit.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        #endregion

        #region Comands

        private DelegateCommand<TextBlock> _AnnouncementListViewItemClickCommand;
        public DelegateCommand<TextBlock> AnnouncementListViewItemClickCommand =>
            _AnnouncementListViewItemClickCommand ?? (_AnnouncementListViewItemClickCommand = new DelegateCommand<TextBlock>(ExecuteAnnouncementListViewItemClickCommand));

        void ExecuteAnnouncementListViewItemClickCommand(TextBlock parameter)
        {
            // The clicked TextBlock's Tag carries the text to show; a null Tag would throw here.
            System.Windows.MessageBox.Show((parameter).Tag.ToString());
        }

        private DelegateCommand _ChartClickCommand;
        public DelegateCommand ChartClickCommand =>
            _ChartClickCommand ?? (_ChartClickCommand = new DelegateCommand(ExecuteChartClickCommand));

        void ExecuteChartClickCommand()
        {
        }

        private DelegateCommand _ToolsBtnCommand;
        public DelegateCommand ToolsBtnCommand =>
            _ToolsBtnCommand ?? (_ToolsBtnCommand = new DelegateCommand(ExecuteToolsBtnCommand));

        void ExecuteToolsBtnCommand()
        {
            // Flips the flag behind the tools popup; ExecuteTestBtnCommand only clears it.
            ToolsPopupBoxIsOpen = !ToolsPopupBoxIsOpen;
        }

        private DelegateCommand _AutoJoinGameBtnClickCommand;
        public DelegateCommand AutoJoinGameBtnClickCommand =>
            _AutoJoinGameBtnClickCommand ?? (_AutoJoinGameBtnClickCommand = new DelegateCommand(ExecuteAutoJoinGameBtnClickCommand));

        void ExecuteAutoJoinGameBtnClickCommand()
        {
            // Copies the current IsAutoJoinGame into the loaded config and saves the whole config,
            // so the other settings in HomeConfigModel are written back as they are.
            HomeConfigModel.IsAutoJoinGame = IsAutoJoinGame;
            ServiceFactory.GetConfigService().UpdateConfig(HomeConfigModel, ConfigTableName);
        }

        private DelegateCommand<string> _GameModelClickCommand;
        public DelegateCommand<string> GameModelClickCommand =>
            _GameModelClickCommand ?? (_GameModelClickCommand = new DelegateCommand<string>(ExecuteGameModelClickCommand));

        /// <summary>
        /// The parameter is the mode number as text from the view; Convert.ToInt32 throws on
        /// non-numeric input and returns 0 for null. The saved config and the GameModel property
        /// used to start the game both take the new mode.
        /// </summary>
        void ExecuteGameModelClickCommand(string GameModel)
        {
            HomeConfigModel.GameModel = Convert.ToInt32(GameModel);
            this.GameModel = (GameModelType)HomeConfigModel.GameModel;
            // Saved at once, so the chosen mode is what GetHomeConfig loads next time.
            ServiceFactory.GetConfigService().UpdateConfig(HomeConfigModel, ConfigTableName);
        }

        private DelegateCommand<PopupBox> _TestBtnCommand;
        public DelegateCommand<PopupBox> TestBtnCommand =>
            _TestBtnCommand ?? (_TestBtnCommand = new DelegateCommand<PopupBox>(ExecuteTestBtnCommand));

        void ExecuteTestBtnCommand(PopupBox box)
        {
            // Closes the tools popup through the flag; the PopupBox argument is not used.
            ToolsPopupBoxIsOpen = false;
        }

        private DelegateCommand _StartGameCommand;
        public DelegateCommand StartGameCommand =>
            _StartGameCommand ?? (_StartGameCommand = new DelegateCommand(ExecuteStartGameCommand));

        /// <summary>
        /// Starts the game with the mode's integer value and without choosing a server.
        /// </summary>
        void ExecuteStartGameCommand()
        {
            // Uses the mode loaded at startup or the one picked since.
            JoinGameHelper.StartGameNoJoinServer((int)GameModel);
        }

        private DelegateCommand _BindingSTEAMIDCommand;
        public DelegateCommand BindingSTEAMIDCommand =>
            _BindingSTEAMIDCommand ?? (_BindingSTEAMIDCommand = new DelegateCommand(ExecuteBindingSTEAMIDCommand));

        void ExecuteBindingSTEAMIDCommand()
        {
            // Only shows a fixed message; nothing is bound.
            System.Windows.MessageBox.Show("这是个假按钮，绑定不给你用！诶！就是玩！");
        }

        #endregion
    }
}
