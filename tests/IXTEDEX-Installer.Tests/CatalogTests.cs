using Downloader.Ui;
using static TestSteps;

public class CatalogTests
{
    private static async Task LoadCatalogAsync()
    {
        ProductCatalog.LoadInstalledRecords();
        await ProductCatalog.InitializeAsync();
        await ProductCatalog.GetLatestVersionAsync();
    }

    [Fact]
    public async Task Catalog_CarriesTheServersProduct_AndTheButtonsFollowPurchaseAndInstall()
    {
        await SignInAsync("captain@example.com", "captain-password");
        await LoadCatalogAsync();
        ProductCatalog.RecordUninstall(2, true);
        ProductCatalog.RecordUninstall(2, false);

        ProductData product = ProductCatalog.GetProduct(2);
        string content = TestBackend.Server.BaseAddress + "/content/2/";
        Assert.Equal("C919X", product.ProductName);
        Assert.Contains("C919X", product.GetDescription());
        Assert.Equal(content + "2020/manifest.json", product.GetManifestUrl2020());
        Assert.Equal(content + "2024/package.zip", product.GetDownloadUrl2024());
        Assert.StartsWith("https://", product.GetWebsite());

        var page = new ProductViewModel(2);
        Assert.Equal("NOT PURCHASED", page.Button2020L.Content);

        TestBackend.Server.RecordPurchase("captain@example.com", NativeMethods.GetMachineCode(), 2, (int)ProductKind.PURCHASE_PERSONAL);
        await ProductCatalog.InitializeAsync();
        Assert.Equal("INSTALL", page.Button2020L.Content);
        Assert.Equal(string.Empty, page.Button2020R.Content);

        ProductCatalog.RecordInstall(2, "1.2.0", Path.Combine(Path.GetTempPath(), "c919x-2020"), true);
        Assert.Equal("INSTALLED", page.Button2020L.Content);
        Assert.Equal("UNINSTALL", page.Button2020R.Content);
        Assert.Equal("INSTALL", page.Button2024L.Content);

        ProductCatalog.RecordInstall(2, "1.1.0", Path.Combine(Path.GetTempPath(), "c919x-2020"), true);
        Assert.Equal("UPDATE", page.Button2020L.Content);

        new SupportViewModel().LogoutCommand.Execute(null);
        await SignInAsync("pilot@example.com", "pilot-password");
        await ProductCatalog.InitializeAsync();
        Assert.Equal("NOT PURCHASED", page.Button2020L.Content);
    }

    [Fact]
    public async Task RecordedInstall_IsAppliedAgainAfterANewLoad()
    {
        await LoadCatalogAsync();
        string folder = Path.Combine(Path.GetTempPath(), "c919x-record");
        ProductCatalog.RecordInstall(2, "1.0.3", folder, false);
        ProductCatalog.GetProduct(2).SetInstalled(false, null, null);

        await LoadCatalogAsync();

        Assert.Equal("1.0.3", ProductCatalog.GetProduct(2).GetInstalledVersion2024());
        Assert.Equal(folder, ProductCatalog.GetProduct(2).GetInstalledPath2024());
        ProductCatalog.RecordUninstall(2, false);
    }

    [Theory]
    [InlineData("1.2.0", "1.1.9", true)]
    [InlineData("1.2.0", "1.2.0", false)]
    [InlineData("1.10.0", "1.9.0", true)]
    [InlineData("1.2.0", "Unknown", true)]
    [InlineData(null, "1.0.0", false)]
    public void IsNewerVersion_ComparesDottedVersionsByNumber(string? candidate, string current, bool expected)
    {
        Assert.Equal(expected, RegexPatterns.IsNewerVersion(candidate, current));
    }

    [Theory]
    [InlineData("1.4.2", false, true)]
    [InlineData("2.0.0", true, false)]
    [InlineData("", true, true)]
    public void MatchesVersion_ComparesWithThisProgramsMajorVersion(string version, bool current, bool expected)
    {
        Assert.Equal(expected, RegexPatterns.MatchesVersion(version, current));
    }
}
