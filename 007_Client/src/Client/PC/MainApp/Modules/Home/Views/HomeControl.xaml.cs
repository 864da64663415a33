using System.Windows.Controls;

namespace Client.PC.MainApp.Modules.Home.Views
{
    /// <summary>
    /// HomeControl.xaml 的交互逻辑
    /// </summary>
    public partial class HomeControl : UserControl
    {
        public HomeControl()
        {
            // Named elements such as HomeRootDialog stay null until this call runs.
            InitializeComponent();
        }
    }
}
