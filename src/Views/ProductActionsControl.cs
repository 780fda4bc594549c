/*
 * Routes clicks on a product's four action buttons, two for each simulator edition, by comparing
 * each button's upper-cased caption with localized strings. Depending on its caption, a left
 * button opens a license window, a details window, or the uninstall confirmation; a right button
 * only ever leads to the confirmation. The bool passed on selects the edition: true for the 2020
 * buttons, false for the 2024 ones. The product is read from DataContext on every click, so a
 * rebinding takes effect at once.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Downloader.Ui;

public sealed partial class ProductActionsControl : UserControl
{
    public ProductActionsControl()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Returns null when DataContext is not a ProductViewModel; the handlers' ?. chains tolerate
    /// that null.
    /// </summary>
    private ProductViewModel? GetProduct()
    {
        return DataContext as ProductViewModel;
    }

    private async void OnLeftButtonClick(object sender, RoutedEventArgs e)
    {
        // Captions are upper-cased before comparing, so a resource string only matches if it is
        // itself entirely upper case.
        if (GetProduct()?.Button2020L?.Content?.ToUpper() == StringResources.Get(1288282895))
        {
            new LicenseWindow(GetProduct()!.ProductId, true).ShowDialog();
        }
        else if (GetProduct()?.Button2020L?.Content?.ToUpper() == StringResources.Get(1288283093))
        {
            new ProductDetailsWindow(GetProduct()!.ProductId, true).ShowDialog();
        }
        else if (GetProduct()?.Button2020L?.Content?.ToUpper() == StringResources.Get(1288282931))
        {
            ConfirmAction(true);
        }
    }

    private void OnRightButtonClick(object sender, RoutedEventArgs e)
    {
        if (GetProduct()?.Button2020R?.Content?.ToUpper() == StringResources.Get(1288282931))
        {
            ConfirmAction(true);
        }
    }

    private void OnSecondaryLeftClick(object sender, RoutedEventArgs e)
    {
        if (GetProduct()?.Button2024L?.Content?.ToUpper() == StringResources.Get(1288282895))
        {
            new LicenseWindow(GetProduct()!.ProductId, false).ShowDialog();
        }
        else if (GetProduct()?.Button2024L?.Content?.ToUpper() == StringResources.Get(1288283093))
        {
            new ProductDetailsWindow(GetProduct()!.ProductId, false).ShowDialog();
        }
        else if (GetProduct()?.Button2024L?.Content?.ToUpper() == StringResources.Get(1288282931))
        {
            ConfirmAction(false);
        }
    }

    private void OnSecondaryRightClick(object sender, RoutedEventArgs e)
    {
        if (GetProduct()?.Button2024R?.Content?.ToUpper() == StringResources.Get(1288282931))
        {
            ConfirmAction(false);
        }
    }

    /// <summary>
    /// Builds a warning from the product name and an edition-specific phrase, and returns without
    /// acting unless the user answers Yes. The awaited uninstall result then selects a success or
    /// an error notification.
    /// </summary>
    private async void ConfirmAction(bool isConfirmed)
    {
        string message = StringResources.Get(1288283757) + GetProduct()!.ProductName + StringResources.Get(1288283651)
            + (isConfirmed ? StringResources.Get(1288275503) : StringResources.Get(1288275512))
            + StringResources.Get(1288283696);

        if (MessageBox.Show(message, StringResources.Get(1288283688), MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
        {
            return;
        }

        if (await UpdateManager.UninstallAsync(GetProduct()!.ProductId, isConfirmed))
        {
            NotificationService.GetInstance().Show(StringResources.Get(1288283856), MessageSeverity.Success, null);
        }
        else
        {
            NotificationService.GetInstance().Show(StringResources.Get(1288283883), MessageSeverity.Error, null);
        }
    }
}
