/*
 * WPF code-behind for this XAML user control; its constructor does nothing except load the markup.
 */
using System.Windows;
using System.Windows.Controls;
using Client.PC.MainApp.Modules.ServerList.ViewModels;
using Common.Extends;
using Common.Models;

namespace Client.PC.MainApp.Modules.ServerList.Views
{
    /// <summary>
    /// ServerListInfoControl.xaml 的交互逻辑
    /// </summary>
    public partial class ServerListInfoControl : UserControl
    {
        public ServerListInfoControl()
        {
            // Builds the element tree from XAML, so named elements are null before this call
            // returns.
            InitializeComponent();
        }
    }
}
