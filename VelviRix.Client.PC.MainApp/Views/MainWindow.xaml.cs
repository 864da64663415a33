/*
 * Code-behind for the main window's custom chrome. Dragging with the left button moves the window,
 * and dragging a maximized window first restores it under the cursor. Size changes are forwarded
 * to the view model's SizeChangedCommand, which saves them.
 */
using Prism.Regions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VelviRix.Client.PC.MainApp.ViewModels;

namespace VelviRix.Client.PC.MainApp.Views
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 鼠标左键拖动窗体
        /// </summary>
        public bool mRestoreForDragMove { get; set; } = false;

        /// <summary>
        /// Acts only on the first move after a drag began on a maximized window. It clears the
        /// flag, restores the window and places it so the cursor keeps its relative position.
        /// Example: cursor at X=960 on a 1920-wide work area with a 900-wide grid gives Left = 960
        /// − 900·960/1920 = 510, so the cursor sits at 450, the grid's middle.
        /// </summary>
        private void MWindow_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (mRestoreForDragMove)
                {
                    mRestoreForDragMove = false;
                    WindowState = WindowState.Normal;
                    var point = e.MouseDevice.GetPosition(this);
                    Left = point.X - ClientGrid.ActualWidth * point.X / SystemParameters.WorkArea.Width;
                    Top = point.Y - ClientGrid.ActualHeight * point.Y / SystemParameters.WorkArea.Height;
                    DragMove();
                }
            }
            catch (System.Exception)
            {
                // DragMove throws when the left button is no longer pressed, and that case is
                // ignored.
                return;
            }
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Double clicks do not start a drag. The flag records whether the window was
            // maximized, so the next MouseMove can restore it before moving.
            if (e.ClickCount != 2)
            {
                try
                {
                    mRestoreForDragMove = WindowState == WindowState.Maximized;
                    DragMove();
                }
                catch
                {
                    return;
                }
                return;
            }
        }

        /// <summary>
        /// Forwards the window's size change to SizeChangedCommand with the window, which saves the size.
        /// </summary>
        private void MWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            (DataContext as MainWindowViewModel)?.SizeChangedCommand.Execute(this);
        }

    }
}
