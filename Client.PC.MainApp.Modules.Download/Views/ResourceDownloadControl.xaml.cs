using System.Windows.Controls;
using Client.PC.MainApp.Modules.Download.ViewModels;

namespace Client.PC.MainApp.Modules.Download.Views
{
    public partial class ResourceDownloadControl : UserControl
    {
        public ResourceDownloadControl()
        {
            // ConsoleTextBox is null until this call loads the markup, so use it only afterwards.
            InitializeComponent();
        }

        /// <summary>
        /// TextChanged of the log box → TextChangedCommand with ConsoleTextBox, which scrolls it to the newest line.
        /// </summary>
        private void ConsoleTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            (DataContext as ResourceDownloadControlViewModel)?.TextChangedCommand.Execute(ConsoleTextBox);
        }
    }
}
