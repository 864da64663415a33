using System.Windows.Controls;

namespace Client.PC.MainApp.Modules.Download.Views
{
    public partial class ResourceDownloadControl : UserControl
    {
        public ResourceDownloadControl()
        {
            // ConsoleTextBox is null until this call loads the markup, so use it only afterwards.
            InitializeComponent();
        }
    }
}
