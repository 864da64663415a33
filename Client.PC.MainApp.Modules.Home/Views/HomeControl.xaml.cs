using Client.PC.MainApp.Modules.Home.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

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

        /// <summary>
        /// Forwards a click on an announcement's TextBlock (Tag = Title) to AnnouncementListViewItemClickCommand.
        /// </summary>
        private void AnnouncementTextBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            (DataContext as HomeControlViewModel)?.AnnouncementListViewItemClickCommand.Execute(sender as TextBlock);
        }

        /// <summary>
        /// Forwards the popup's test button to TestBtnCommand with ToolsPopupBox, which ElementName cannot reach
        /// from inside the popup.
        /// </summary>
        private void TestBtn_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as HomeControlViewModel)?.TestBtnCommand.Execute(ToolsPopupBox);
        }
    }
}
