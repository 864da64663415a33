/*
 * WPF code-behind for this XAML user control, whose construction only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Client.PC.MainApp.Modules.ServerList.Views
{
    /// <summary>
    /// EditServerListControl.xaml 的交互逻辑
    /// </summary>
    public partial class EditServerListControl : UserControl
    {
        public EditServerListControl()
        {
            // Builds the element tree from XAML; named elements exist only after this call.
            InitializeComponent();
        }
    }
}
