/*
 * WPF user control code-behind whose constructor just loads the XAML-defined layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Client.PC.MainApp.Modules.CustomDialogs.Views
{
    public partial class JoinGameCustomDialogControl : UserControl
    {
        public JoinGameCustomDialogControl()
        {
            InitializeComponent();
        }
    }
}
