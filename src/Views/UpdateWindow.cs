/*
 * Dialog offering an update. It shows the given message between two localized strings and keeps
 * the installer URL for the download button. On download it first closes itself, then fetches the
 * installer to a path from MachineIdentity. A failed download is reported in a message box. After
 * a successful one, it asks whether to run the installer; if the user agrees, it launches the
 * installer through the shell and shuts the application down.
 */
using System;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Downloader.Ui;

public sealed partial class UpdateWindow : Window
{
    private readonly string installerUrl;

    public UpdateWindow(string message, string url)
    {
        InitializeComponent();
        messageText.Text = StringResources.Get(1288288736) + message + StringResources.Get(1288288653);
        installerUrl = url;
    }

    private async void OnDownloadClick(object sender, RoutedEventArgs e)
    {
        NotificationService.GetInstance().Show(StringResources.Get(1288288581), MessageSeverity.Info, null);
        string installerPath = MachineIdentity.GetInstallerDownloadPath();
        // The window closes before the await, so the rest of the handler runs with no window on
        // screen.
        Close();

        try
        {
            await RemoteApi.DownloadFileAsync(installerUrl, installerPath, CancellationToken.None);
        }
        catch (Exception ex)
        {
            MessageBox.Show(StringResources.Get(1288288613) + ex.Message, StringResources.Get(1288288575), MessageBoxButton.OK, MessageBoxImage.Error);
            return;
        }

        if (MessageBox.Show(StringResources.Get(1288288563), StringResources.Get(1288288757), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
        {
            Process.Start(new ProcessStartInfo { FileName = installerPath, UseShellExecute = true });
            Application.Current.Shutdown();
        }
    }

    private void OnCloseClick(object sender, RoutedEventArgs e)
    {
        Close();
    }
}
