using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

public static partial class ProductCatalog
{
    private static Action? catalogChanged;

    private static List<InstalledProductInfo> InstalledRecords = new List<InstalledProductInfo>();

    private static string RecordsFile => Path.Combine(MachineIdentity.DataFolder, "installed-products.json");

    public static void Subscribe(Action handler)
    {
        catalogChanged += handler;
    }

    public static void NotifyCatalogChanged()
    {
        catalogChanged?.Invoke();
    }

    public static ProductData GetProduct(int productId)
    {
        return ProductInfoList.FirstOrDefault(p => p.GetId() == productId);
    }

    // Records an install of the product in that simulator's folder
    public static void RecordInstall(int productId, string version, string folder, bool is2020)
    {
        SetRecord(productId, is2020, version, folder);
    }

    // Records an uninstall
    public static void RecordUninstall(int productId, bool is2020)
    {
        SetRecord(productId, is2020, null, null);
    }

    public static void LoadInstalledRecords()
    {
        InstalledRecords = File.Exists(RecordsFile)
            ? JsonSerializer.Deserialize<List<InstalledProductInfo>>(File.ReadAllText(RecordsFile))
            : new List<InstalledProductInfo>();
    }

    public static async Task InitializeAsync()
    {
        foreach (var record in InstalledRecords)
        {
            var product = GetProduct(record.ProductId);
            if (product == null)
            {
                product = new ProductData { ProductName = record.ProductName };
                product.SetId(record.ProductId);
                ProductInfoList.Add(product);
            }
            product.SetInstalled(true, record.InstalledVersion2020, record.InstalledPath2020);
            product.SetInstalled(false, record.InstalledVersion2024, record.InstalledPath2024);
        }

        ProductInfoList.ForEach(p => p.SetProductKind(ProductKind.NONE));
        await LoadRecordsAsync();
    }

    public static async Task GetLatestVersionAsync()
    {
        await LoadReleasesAsync();

        foreach (var product in ProductInfoList.ToList())
        {
            await LoadLatestVersionAsync(product, true);
            await LoadLatestVersionAsync(product, false);
        }

        NotifyCatalogChanged();
    }

    private static async Task LoadLatestVersionAsync(ProductData product, bool is2020)
    {
        string contentUrl = $"{ContentDownloadServer}/content/{product.GetId()}/{(is2020 ? 2020 : 2024)}/";
        product.SetContentUrls(is2020, contentUrl + "manifest.json", contentUrl + "package.zip");
        try
        {
            Record manifest = await RemoteApi.GetManifestAsync(contentUrl + "manifest.json");
            product.SetLatestVersion(is2020, manifest.version);
        }
        catch (HttpRequestException ex)
        {
            Logger.Log($"No {(is2020 ? 2020 : 2024)} release of {product.ProductName}: {ex.Message}");
            product.SetLatestVersion(is2020, null);
        }
    }

    private static void SetRecord(int productId, bool is2020, string? version, string? folder)
    {
        var record = InstalledRecords.FirstOrDefault(r => r.ProductId == productId);
        if (record == null)
        {
            record = new InstalledProductInfo { ProductId = productId, ProductName = GetProduct(productId)?.ProductName };
            InstalledRecords.Add(record);
        }

        if (is2020)
        {
            record.IsProductInstalled2020 = version != null;
            record.InstalledVersion2020 = version;
            record.InstalledPath2020 = folder;
        }
        else
        {
            record.IsProductInstalled2024 = version != null;
            record.InstalledVersion2024 = version;
            record.InstalledPath2024 = folder;
        }

        GetProduct(productId)?.SetInstalled(is2020, version, folder);
        Directory.CreateDirectory(MachineIdentity.DataFolder);
        File.WriteAllText(RecordsFile, JsonSerializer.Serialize(InstalledRecords));
        NotifyCatalogChanged();
    }
}
