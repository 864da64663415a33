using System.Windows.Controls;

namespace Client.PC.MainApp.Modules.Download.Views
{
    public partial class DownloadControl : UserControl
    {
        public DownloadControl()
        {
            // Loads the XAML markup: two tabs holding the ResourceDownloadRegion and MapDownloadRegion regions.
            InitializeComponent();
        }
    }
}
