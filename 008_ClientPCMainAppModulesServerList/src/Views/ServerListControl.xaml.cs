using System.Windows;
using System.Windows.Controls;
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
    }
}
