using System.Windows.Controls;

namespace Client.PC.MainApp.Modules.Download.Views
{
    public partial class DownloadControl : UserControl
    {
        public DownloadControl()
        {
            // Loads the XAML markup, which for this view holds only an empty Grid.
            InitializeComponent();
        }
    }
}
