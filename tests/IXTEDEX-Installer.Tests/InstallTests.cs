using System.IO.Compression;

public class InstallTests
{
    private static readonly string ContentFolder = Path.Combine(AppContext.BaseDirectory, "data", "content", "2", "2020");

    private static async Task<ProductData> LoadProductAsync()
    {
        await ProductCatalog.GetLatestVersionAsync();
        return ProductCatalog.GetProduct(2);
    }

    [Fact]
    public async Task UninstallAsync_DeletesTheRecordedFolder_AndSucceedsWhenItIsAlreadyGone()
    {
        ProductData product = await LoadProductAsync();
        string folder = Directory.CreateTempSubdirectory("ixtedex-aircraft-c919x").FullName;
        File.WriteAllText(Path.Combine(folder, "layout.json"), "{}");
        ProductCatalog.RecordInstall(2, "1.2.0", folder, false);

        Assert.True(await UpdateManager.UninstallAsync(2, false));
        Assert.False(Directory.Exists(folder));
        Assert.False(product.IsInstalled(false));
        Assert.Null(product.GetInstalledPath2024());

        ProductCatalog.RecordInstall(2, "1.2.0", folder, false);
        Assert.True(await UpdateManager.UninstallAsync(2, false));
        Assert.False(product.IsInstalled(false));
    }

    [Fact]
    public async Task Manifest_ListsTheRealFiles_AndDownloadsReportProgressToTheTotal()
    {
        ProductData product = await LoadProductAsync();

        Record manifest = await RemoteApi.GetManifestAsync(product.GetManifestUrl2020());

        Assert.Equal("1.2.0", manifest.version);
        Assert.True(manifest.allow_partial_update);
        Assert.Equal(Directory.GetFiles(ContentFolder, "*", SearchOption.AllDirectories).Length, manifest.content.Count);
        foreach (DownloadInfo file in manifest.content)
        {
            Assert.Equal(new FileInfo(Path.Combine(ContentFolder, file.local_path)).Length, file.FileSize);
        }

        string package = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".zip");
        var reports = new List<(long Current, long Total)>();
        await RemoteApi.DownloadFileAsync(product.GetDownloadUrl2020(), package, (current, total, speed) => reports.Add((current, total)), CancellationToken.None);
        Assert.Equal(new FileInfo(package).Length, reports[^1].Current);
        Assert.Equal(reports[^1].Total, reports[^1].Current);
        Assert.True(UpdateManager.IsValidPackage(package));
        Assert.Equal(manifest.content.Count, ZipFile.OpenRead(package).Entries.Count);

        DownloadInfo layout = manifest.content.First(f => f.local_path == "layout.json");
        string loose = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
        await RemoteApi.DownloadFileAsync(UpdateManager.GetFilesBaseUrl(product.GetDownloadUrl2020()) + layout.local_path, loose, CancellationToken.None);
        Assert.Equal(File.ReadAllText(Path.Combine(ContentFolder, "layout.json")), File.ReadAllText(loose));
        Assert.False(UpdateManager.IsValidPackage(loose));
    }

    [Theory]
    [InlineData("C919X_cqr2024_1_3_7.zip", "1.3.7")]
    [InlineData("C919X-latest.zip", "Unknown")]
    public void PackageVersion_IsReadFromThePackagesFileName(string fileName, string expected)
    {
        Assert.Equal(expected, UpdateManager.GetPackageVersion(Path.Combine(Path.GetTempPath(), fileName)));
    }
}
