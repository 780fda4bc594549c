/*
 * Builds and refreshes an in-memory product catalog from two remote queries. LoadReleasesAsync
 * merges the server's release list into ProductInfoList by matching on ProductName. Matched
 * entries are updated in place, the rest are appended, and the update and download flags are
 * worked out from version strings. LoadRecordsAsync then marks catalog entries installed and
 * raises their ProductKind. It only touches products already in the list, so LoadReleasesAsync
 * must run first. Each method ends by calling NotifyCatalogChanged once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

public static partial class ProductCatalog
{
    private static Action<string>? ProgressCallback;

    /// <summary>
    /// Shared catalog state for both load methods. Neither method removes entries, so a product
    /// that drops out of the server list stays here with its last known data.
    /// </summary>
    private static List<ProductData> ProductInfoList = new List<ProductData>();

    /// <summary>
    /// Evaluated once, when the type is first initialized, not on each call.
    /// </summary>
    private static string ContentDownloadServer = MachineIdentity.GetBaseAddress();

    public static async Task LoadReleasesAsync()
    {
        // Matching below is a linear search by ProductName for each item. If a name repeats in the
        // result, the later occurrence updates the entry the first one created instead of adding a
        // second.
        var releases = await RemoteApi.GetAllProductNamesAsync();
        Logger.Log($"Found {releases.Count} products in INSTALLER_FILE_INFO.");

        foreach (var item in releases)
        {
            var existing = ProductInfoList.FirstOrDefault(p => p.ProductName == item.ProductName);

            if (existing != null)
            {
                // 기존에 등록된 product라면 정보만 업데이트
                existing.SetId(item.Id);
                existing.ProductName = item.ProductName;
                existing.SetIsPublic(item.IsPublic);
                existing.SetIsRequired(item.IsRequired);
                existing.SetInstallerFileName(item.InstallerFileName);
                existing.SetDisplayName(item.DisplayName);
                existing.SetDescription(item.Description);
                existing.SetWebsite(item.Website);
                existing.SetInstallPath(item.InstallPath);
                existing.SetExecutableName(item.ExecutableName);
                existing.SetIconUrl(item.IconUrl);
                // A fresh listing clears any earlier download and install failure flags on matched
                // products.
                existing.SetIsDownloadFailed(false);
                existing.SetIsInstallFailed(false);

                // With no change log, the previous ChangeLog, version text and ServerVersion are
                // kept unchanged.
                if (item.LatestChangeLog != null)
                {
                    existing.ChangeLog = item.LatestChangeLog.ChangeLog;

                    // ServerVersionInfoText 형식화 (예: "v2023.10.15")
                    existing.SetServerVersionInfoText(item.LatestChangeLog.ReleaseDate.ToString("v" + "yyyy.MM.dd"));

                    // Joins the three numbers with dots, e.g. major 2, minor 5, patch 0 gives
                    // "2.5.0".
                    existing.SetServerVersion($"{item.LatestChangeLog.MajorVersion}.{item.LatestChangeLog.MinorVersion}.{item.LatestChangeLog.PatchVersion}");
                }

                // A product that is not installed never needs an update. Otherwise IsNewerVersion
                // gets the server version first and the installed version second.
                if (!existing.GetIsInstalled())
                {
                    existing.SetIsNeedToUpdate(false);
                }
                else
                {
                    existing.SetIsNeedToUpdate(RegexPatterns.IsNewerVersion(existing.GetServerVersion(), existing.GetInstalledVersion()));
                }

                // Same pattern, with the downloaded version passed first and the server version
                // second. With no download the flag is false.
                if (!existing.HasDownloadedVersion())
                {
                    existing.SetIsDownloadNewer(false);
                }
                else
                {
                    existing.SetIsDownloadNewer(RegexPatterns.IsNewerVersion(existing.GetDownloadedVersion(), existing.GetServerVersion()));
                }
            }
            else
            {
                // 새로 추가할 경우
                var newProduct = new ProductData
                {
                    ProductName = item.ProductName
                };
                newProduct.SetId(item.Id);
                newProduct.SetIsPublic(item.IsPublic);
                newProduct.SetIsRequired(item.IsRequired);
                newProduct.SetInstallerFileName(item.InstallerFileName);
                newProduct.SetDisplayName(item.DisplayName);
                newProduct.SetInstallPath(item.InstallPath);
                newProduct.SetDescription(item.Description);
                newProduct.SetWebsite(item.Website);
                newProduct.SetExecutableName(item.ExecutableName);
                newProduct.SetIconUrl(item.IconUrl);

                // New entries start with empty version texts and cleared flags. IsNeedToUpdate
                // stays false until a later LoadReleasesAsync call finds the entry as existing.
                newProduct.SetIsBeingDownloaded(false);
                newProduct.SetIsInstalling(false);
                newProduct.SetInstalledVersion(string.Empty);
                newProduct.SetDownloadedVersion(string.Empty);
                newProduct.ChangeLog = string.Empty;
                newProduct.SetServerVersionInfoText(string.Empty);
                newProduct.SetClientVersionInfoText(string.Empty);
                newProduct.SetFileSizeInfoText(string.Empty);
                newProduct.SetServerVersion(string.Empty);
                newProduct.SetIsNeedToUpdate(false);
                newProduct.SetIsDownloadNewer(false);
                newProduct.SetIsInstalled(false);
                // NONE is the starting value that LoadRecordsAsync raises through its maximum
                // rule.
                newProduct.SetProductKind(ProductKind.NONE);

                if (item.LatestChangeLog != null)
                {
                    newProduct.ChangeLog = item.LatestChangeLog.ChangeLog;

                    // ServerVersionInfoText 형식화 (예: "v2023.10.15")
                    newProduct.SetServerVersionInfoText(item.LatestChangeLog.ReleaseDate.ToString("v" + "yyyy.MM.dd"));

                    newProduct.SetServerVersion($"{item.LatestChangeLog.MajorVersion}.{item.LatestChangeLog.MinorVersion}.{item.LatestChangeLog.PatchVersion}");
                }

                ProductInfoList.Add(newProduct);
            }
        }

        // Raised once after the whole merge, not once per product.
        NotifyCatalogChanged();
    }

    public static async Task LoadRecordsAsync()
    {
        // Entries whose ProductName is not already in the catalog are skipped. Products missing
        // from this result keep their current IsInstalled value, and IsNeedToUpdate is not
        // recomputed here.
        var productVersions = await RemoteApi.GetAllProductWithSimVersionFromPCAsync();
        Logger.Log($"Found {productVersions.Count} entries in PRODUCT WITH SIM VERSION.");

        foreach (var item in productVersions)
        {
            var existing = ProductInfoList.FirstOrDefault(p => p.ProductName == item.ProductName);

            // Several entries for one product each mark it installed. ProductKind keeps the
            // largest value by the enum's underlying number, so a lower Kind arriving later never
            // replaces a higher one.
            if (existing != null)
            {
                // ✅ IsInstalled 값 업데이트
                existing.SetIsInstalled(true);

                // ✅ 더 높은 ProductKind 값으로 설정
                existing.SetProductKind(item.Kind > existing.GetProductKind() ? item.Kind : existing.GetProductKind());
            }
        }

        NotifyCatalogChanged();
    }
}

/// <summary>
/// Adapts delegates to ICommand. Execute forwards the parameter to the action, and CanExecute
/// returns true whenever no predicate was supplied.
/// </summary>
public sealed class RelayCommand : ICommand
{
    private readonly Action<object> _execute;
    private readonly Func<object, bool>? _canExecute;

    public RelayCommand(Action<object> execute, Func<object, bool>? canExecute = null)
    {
        // A null action fails here at construction rather than on the first Execute.
        _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        _canExecute = canExecute;
    }

    public bool CanExecute(object? parameter) =>
        _canExecute == null || _canExecute(parameter);

    public void Execute(object? parameter) => _execute(parameter);

    public event EventHandler? CanExecuteChanged;
}

public static class Constants
{
    public enum PackageKind
    {
        Debug,
        Release
    }

    public static readonly PackageKind Default = PackageKind.Release;
}
