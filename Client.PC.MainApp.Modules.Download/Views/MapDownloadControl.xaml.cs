/*
 * Code-behind for the map download view, which only loads its XAML markup.
 */
using System.Windows.Controls;

namespace Client.PC.MainApp.Modules.Download.Views
{
    public partial class MapDownloadControl : UserControl
    {
        public MapDownloadControl()
        {
            InitializeComponent();
        }
    }
}
