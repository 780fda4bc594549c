/*
 * Window showing one product's details for one simulator edition, loaded from ProductCatalog by id
 * at construction. The edition flag picks which installed version is shown, with a fallback string
 * when that version is null, and is passed on to the import and update calls. The link button
 * opens the product website through the shell, or shows an error when no website is set. Import
 * and update each close the window first, then await UpdateManager and report the outcome both to
 * the logger and as a notification.
 */
using System;
using System.Net.Http;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Microsoft.Win32;

namespace Downloader.Ui;

public sealed partial class ProductDetailsWindow : Window
{
    private readonly ProductData _gameData;
    /// <summary>
    /// True for the 2020 edition and false for 2024, matching the flag that ProductActionsControl
    /// passes.
    /// </summary>
    private readonly bool _is2020;

    public ProductDetailsWindow(int productId, bool is2020)
    {
        InitializeComponent();
        _is2020 = is2020;
        _gameData = ProductCatalog.GetProduct(productId);
        UpdateTexts();
    }

    private void UpdateTexts()
    {
        productNameText.Text = StringResources.Get(1288283233) + _gameData.ProductName;
        string version = _is2020 ? _gameData.GetInstalledVersion2020() : _gameData.GetInstalledVersion2024();
        statusText.Text = StringResources.Get(1288283155) + (version ?? StringResources.Get(1288275671));
        detailsText.Text = StringResources.Get(1288284145) + _gameData.GetDescription();
    }

    private void OnCloseClick(object sender, RoutedEventArgs e)
    {
        Close();
    }

    private void OnOpenLinkClick(object sender, RoutedEventArgs e)
    {
        string url = _gameData.GetWebsite();
        if (string.IsNullOrEmpty(url))
        {
            NotificationService.GetInstance().Show(StringResources.Get(1288283193), MessageSeverity.Error, null);
            return;
        }

        // UseShellExecute lets the system open the URL with its default handler; without it,
        // Process.Start would try to run the string as an executable.
        Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
    }

    private async void OnImportClick(object sender, RoutedEventArgs e)
    {
        NotificationService.GetInstance().Show(StringResources.Get(1288283464), MessageSeverity.Info, null);
        // Because the window closes before the file dialog opens, cancelling the dialog ends the
        // import with no window left open.
        Close();

        var dialog = new OpenFileDialog
        {
            Filter = StringResources.Get(1288282182),
            FilterIndex = 1,
            Multiselect = false
        };

        if (!dialog.ShowDialog().GetValueOrDefault())
        {
            return;
        }

        string fileName = dialog.FileName;
        Logger.Info(StringResources.Get(1288283501) + fileName, StringResources.Get(1288283401), 85);

        // The chosen package file goes to UpdateManager together with the product id and edition,
        // and only the bool result decides between the success path and the error path.
        if (await UpdateManager.InstallFromPackageAsync(_gameData.GetId(), _is2020, fileName))
        {
            Logger.Info(StringResources.Get(1288283541) + _gameData.ProductName + StringResources.Get(1288283993), StringResources.Get(1288283401), 92);
            NotificationService.GetInstance().Show(_gameData.ProductName + StringResources.Get(1288283581), MessageSeverity.Success, null);
        }
        else
        {
            Logger.Error(StringResources.Get(1288283541) + _gameData.ProductName + StringResources.Get(1288283931), StringResources.Get(1288283401), 97);
            NotificationService.GetInstance().Show(StringResources.Get(1288283230) + _gameData.ProductName + StringResources.Get(1288279758), MessageSeverity.Error, null);
        }
    }

    private async void OnActionClick(object sender, RoutedEventArgs e)
    {
        NotificationService.GetInstance().Show(StringResources.Get(1288283206), MessageSeverity.Info, null);
        // Uses the same close-then-await pattern as import, logging the outcome under the same
        // source string and showing it as a notification.
        Close();

        if (await UpdateManager.UpdateAsync(_gameData.GetId(), _is2020))
        {
            Logger.Info(StringResources.Get(1288283248) + _gameData.ProductName + StringResources.Get(1288283993), StringResources.Get(1288283401), 116);
            NotificationService.GetInstance().Show(_gameData.ProductName + StringResources.Get(1288283581), MessageSeverity.Success, null);
        }
        else
        {
            Logger.Error(StringResources.Get(1288283248) + _gameData.ProductName + StringResources.Get(1288283931), StringResources.Get(1288283401), 121);
            NotificationService.GetInstance().Show(StringResources.Get(1288283230) + _gameData.ProductName + StringResources.Get(1288279758), MessageSeverity.Error, null);
        }
    }
}
