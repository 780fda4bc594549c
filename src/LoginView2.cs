/*
 * Code-behind for a login control that also serves as its window's title bar, letting the user
 * drag, minimize and close the hosting window.
 */
using System.IO.Compression;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Downloader.Ui
{
    // 登录界面
    public sealed partial class LoginView2 : UserControl
    {
        public LoginView2()
        {
            InitializeComponent();
            this.Loaded += NA_LoginControl_Loaded;
        }

        private void NA_LoginControl_Loaded(object sender, RoutedEventArgs e)
        {
            var vm = this.DataContext as LoginViewModel;
        }

        private void NA_TitleBar_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only a single click starts a drag, so a double click is not swallowed by DragMove.
            if (e.ClickCount == 1)
            {
                // GetWindow returns null when the control is not hosted in a window, and the
                // null-conditional call then skips the drag.
                Window.GetWindow(this)?.DragMove();
            }
        }

        private void NA_MinimizeButton_Click(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).WindowState = WindowState.Minimized;
        }

        private void NA_CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).Close();
        }
    }
}
