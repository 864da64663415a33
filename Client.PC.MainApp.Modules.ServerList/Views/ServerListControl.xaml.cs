using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Client.PC.MainApp.Modules.ServerList.ViewModels;
using Common.Models;

namespace Client.PC.MainApp.Modules.ServerList.Views
{
    /// <summary>
    /// ServerListControl.xaml 的交互逻辑
    /// </summary>
    public partial class ServerListControl : UserControl
    {
        public ServerListControl()
        {
            // Until this runs, serverListView, playerListView and ServerListRootDialog are null,
            // so access them afterwards.
            InitializeComponent();
        }

        /// <summary>
        /// Loaded → LoadedCommand: loads the combo lists, the saved config and the servers.
        /// </summary>
        private void ServerListControl_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as ServerListControlViewModel)?.LoadedCommand.Execute(null);
        }

        /// <summary>
        /// A selection counts as the user's choice only while the drop-down is open or the box has keyboard focus;
        /// the values LoadedCommand sets from the saved config arrive in neither state, so they do not refresh again.
        /// </summary>
        private static bool IsUserChoice(ComboBox comboBox)
        {
            return comboBox.IsDropDownOpen || comboBox.IsKeyboardFocusWithin;
        }

        /// <summary>
        /// The user's choice of mode → GameServerTypeComboxSelectedCommand (saves it and reloads the list).
        /// </summary>
        private void GameServerTypeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!IsUserChoice(GameServerTypeComboBox)) return;
            (DataContext as ServerListControlViewModel)?.GameServerTypeComboxSelectedCommand.Execute(null);
        }

        /// <summary>
        /// The user's choice of game → GameTypeComboxSelectedCommand (saves it and reloads the list).
        /// </summary>
        private void GameTypeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!IsUserChoice(GameTypeComboBox)) return;
            (DataContext as ServerListControlViewModel)?.GameTypeComboxSelectedCommand.Execute(null);
        }

        /// <summary>
        /// Double click on the compact list → HideServerInfoJoinGameClickCommand with compactServerListView (join dialog).
        /// </summary>
        private void compactServerListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            (DataContext as ServerListControlViewModel)?.HideServerInfoJoinGameClickCommand.Execute(compactServerListView);
        }

        /// <summary>
        /// Double click on serverListView → ServerListDoubleClickCommand with serverListView (join dialog unless expanded).
        /// </summary>
        private void serverListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            (DataContext as ServerListControlViewModel)?.ServerListDoubleClickCommand.Execute(serverListView);
        }

        /// <summary>
        /// Selection (a click on a row) in serverListView → ServerListSelectedCommand with serverListView (loads the
        /// expanded detail).
        /// </summary>
        private void serverListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (DataContext as ServerListControlViewModel)?.ServerListSelectedCommand.Execute(serverListView);
        }

        /// <summary>
        /// ContextMenuOpening on either list → OnContextMenuOpeningCommand with that ListView, which keeps the row
        /// the menu's items act on.
        /// </summary>
        private void ServerList_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            (DataContext as ServerListControlViewModel)?.OnContextMenuOpeningCommand.Execute(sender as ListView);
        }
    }
}
