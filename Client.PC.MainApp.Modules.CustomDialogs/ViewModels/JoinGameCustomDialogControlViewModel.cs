/*
 * Backs a join-game dialog: a GameServerInfoSentEvent fills in the server, open status and dialog
 * host identifier, then the button command starts the game on that server and closes the dialog.
 * The event must arrive after construction, where the subscription is made.
 */
using Prism.Mvvm;
using Prism.Commands;
using Prism.Events;
using Client.PC.MainApp.Extends;
using System;
using Common.Models;
using Common.Extends;
using Client.PC.MainApp.Extends.Enum;
using MaterialDesignThemes.Wpf;

namespace Client.PC.MainApp.Modules.CustomDialogs.ViewModels
{
	public class JoinGameCustomDialogControlViewModel : BindableBase
	{
		private readonly IEventAggregator ea;

		public string DialogHostID { get; set; }
		public DialogOpenStatusEnum DialogOpenStatusEnum { get; set; }

		private GameServerInfo _ServerInfo;
		public GameServerInfo ServerInfo
		{
			get { return _ServerInfo; }
			set { SetProperty(ref _ServerInfo, value); }
		}

		private DelegateCommand<string> _BtnClickCommand;
		public DelegateCommand<string> BtnClickCommand =>
			_BtnClickCommand ?? (_BtnClickCommand = new DelegateCommand<string>(ExecuteBtnClickCommand));

		void ExecuteBtnClickCommand(string parameter)
		{
			// The command parameter is the join type as a numeric string; a null parameter becomes
			// 0, and non-numeric text throws before the dialog closes.
			JoinGameByPerfectworld(Convert.ToInt32(parameter), ServerInfo.Ip, ServerInfo.Port);
			DialogHost.Close(DialogHostID);
		}

		public JoinGameCustomDialogControlViewModel(IEventAggregator _ea)
		{
			ea = _ea;


			ea.GetEvent<GameServerInfoSentEvent>().Subscribe(LoadServerInfo);
		}

		public void JoinGameByPerfectworld(int type, string IP, int port)
		{
			JoinGameHelper.StartGame(IP, port, type);
		}

		private void LoadServerInfo((GameServerInfo, DialogOpenStatusEnum, string) obj)
		{
			ServerInfo = obj.Item1;
			DialogOpenStatusEnum = obj.Item2;
			DialogHostID = obj.Item3;
		}
	}
}
