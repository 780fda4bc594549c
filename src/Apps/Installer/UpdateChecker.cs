using System;
using System.Net.Http;
using System.Threading;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using Downloader.Ui;

public sealed partial class UpdateChecker
{
    private System.Threading.Timer timer;
    private static readonly Lazy<UpdateChecker> lazyInstance = new Lazy<UpdateChecker>(() => new UpdateChecker());

    public static async Task CustomerAppCheckIn()
    {
        Logger.Debug("IXTEDEX_Installer", "CustomerAppCheckIn", 29);
        try
        {
            if (await RemoteApi.CustomerAppCheckInAsync(UserSession.GetEmail(), UserSession.GetPassword()))
            {
                return;
            }
        }
        catch (Exception ex)
        {
            Logger.Error("Error during CustomerApp check-in: " + ex.Message, "CustomerAppCheckIn", 40);
        }
        NotificationService.GetInstance().Show("CustomerApp is required to continue. Please install it via the button in the Version Control Center.", MessageSeverity.Error, TimeSpan.FromSeconds(5.0));
        await Task.Delay(10000);
        Application.Current.Dispatcher.Invoke(() => Application.Current.Shutdown());
    }

    private async void Refresh()
    {
        await CheckForUpdatesAsync();
    }
}
