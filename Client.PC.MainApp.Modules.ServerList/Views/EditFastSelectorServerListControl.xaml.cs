/*
 * WPF code-behind for this XAML user control; building it only loads the markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Client.PC.MainApp.Modules.ServerList.Views
{
    /// <summary>
    /// EditFastSelectorServerListControl.xaml 的交互逻辑
    /// </summary>
    public partial class EditFastSelectorServerListControl : UserControl
    {
        public EditFastSelectorServerListControl()
        {
            // Must run first, because named XAML elements stay null until it does.
            InitializeComponent();
        }
    }
}
