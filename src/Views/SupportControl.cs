/*
 * Support panel whose update button logs the request, starts an update check and shows an
 * information notification.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Downloader.Ui;

public sealed partial class SupportControl : UserControl
{
    public SupportControl()
    {
        InitializeComponent();
    }

    private void OnUpdateClick(object sender, RoutedEventArgs e)
    {
        Logger.Info(StringResources.Get(1288289109), StringResources.Get(1288289038), 21);
        // The notification is shown as soon as this call returns.
        UpdateManager.CheckForUpdates();
        NotificationService.GetInstance().Show(StringResources.Get(1288289251), MessageSeverity.Info, null);
    }
}
