/*
 * WPF user control code-behind; construction only builds the element tree declared in the paired
 * XAML through InitializeComponent.
 */
using System.Windows.Controls;

namespace Client.PC.MainApp.Modules.CustomDialogs.Views
{
    public partial class LoadingCustomDialogControl : UserControl
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public LoadingCustomDialogControl()
        {
            InitializeComponent();
        }
    }
}
