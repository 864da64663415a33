using System.Windows.Controls;

namespace Client.PC.MainApp.Modules.Home.Views
{
    /// <summary>
    /// FastSelectorControl.xaml 的交互逻辑
    /// </summary>
    public partial class FastSelectorControl : UserControl
    {
        public FastSelectorControl()
        {
            // Loads the XAML layout: the server panel inside its busy dialog.
            InitializeComponent();
        }
    }
}
