public sealed class ProductData
{
    private string productName;
    private int productId;
    private bool isAvailable2020;
    private bool isAvailable2024;
    private string downloadUrl2020;
    private string downloadUrl2024;
    private string latestVersion2020;
    private string latestVersion2024;
    private string installedVersion2020;
    private string installedVersion2024;
    private bool isProductInstalled2020 = false;
    private bool isProductInstalled2024 = false;
    private string installedPath2020;
    private string installedPath2024;
    private string changeLog;
    private string logTitle;
    private string packageName2020;
    private string packageName2024;
    private string description;
    private bool hasUpdate2020;
    private bool hasUpdate2024;
    private bool hasAccess;
    private ProductKind accessType;
    private bool isInstalling2020 = false;
    private bool isInstalling2024 = false;
    private string manifestUrl2020;
    private string manifestUrl2024;
    private string website;
    private string displayName;
    private bool isPublic;
    private bool isRequired;
    private string installerFileName;
    private string installPath;
    private string executableName;
    private string iconUrl;
    private bool isDownloadFailed;
    private bool isInstallFailed;
    private string serverVersion;
    private bool isInstalled;
    private bool isNeedToUpdate;
    private string installedVersion;
    private string downloadedVersion;
    private bool isDownloadNewer;
    private bool isBeingDownloaded;
    private bool isInstalling;
    private string clientVersionInfoText;
    private string fileSizeInfoText;

    public string ProductName
    {
        get
        {
            return this.productName;
        }
        set
        {
            this.productName = value;
        }
    }

    public string ChangeLog
    {
        get
        {
            return this.changeLog;
        }
        set
        {
            this.changeLog = value;
        }
    }

    public int GetId()
    {
        return this.productId;
    }

    public void SetId(int value)
    {
        this.productId = value;
    }

    public string GetDescription()
    {
        return this.description;
    }

    public void SetDescription(string value)
    {
        this.description = value;
    }

    public void SetDisplayName(string value)
    {
        this.displayName = value;
    }

    public void SetIsPublic(bool value)
    {
        this.isPublic = value;
    }

    public void SetIsRequired(bool value)
    {
        this.isRequired = value;
    }

    public void SetInstallerFileName(string value)
    {
        this.installerFileName = value;
    }

    public string GetInstallPath()
    {
        return this.installPath;
    }

    public void SetInstallPath(string value)
    {
        this.installPath = value;
    }

    public void SetExecutableName(string value)
    {
        this.executableName = value;
    }

    public void SetIconUrl(string value)
    {
        this.iconUrl = value;
    }

    public void SetIsDownloadFailed(bool value)
    {
        this.isDownloadFailed = value;
    }

    public void SetIsInstallFailed(bool value)
    {
        this.isInstallFailed = value;
    }

    public string GetServerVersionInfoText()
    {
        return this.logTitle;
    }

    public void SetServerVersionInfoText(string value)
    {
        this.logTitle = value;
    }

    public void SetClientVersionInfoText(string value)
    {
        this.clientVersionInfoText = value;
    }

    public void SetFileSizeInfoText(string value)
    {
        this.fileSizeInfoText = value;
    }

    public string GetServerVersion()
    {
        return this.serverVersion;
    }

    public void SetServerVersion(string value)
    {
        this.serverVersion = value;
    }

    public bool GetIsInstalled()
    {
        return this.isInstalled;
    }

    public void SetIsInstalled(bool value)
    {
        this.isInstalled = value;
    }

    public void SetIsNeedToUpdate(bool value)
    {
        this.isNeedToUpdate = value;
    }

    public string GetInstalledVersion()
    {
        return this.installedVersion;
    }

    public void SetInstalledVersion(string value)
    {
        this.installedVersion = value;
    }

    public bool HasDownloadedVersion()
    {
        return !string.IsNullOrEmpty(this.downloadedVersion);
    }

    public string GetDownloadedVersion()
    {
        return this.downloadedVersion;
    }

    public void SetDownloadedVersion(string value)
    {
        this.downloadedVersion = value;
    }

    public void SetIsDownloadNewer(bool value)
    {
        this.isDownloadNewer = value;
    }

    public void SetIsBeingDownloaded(bool value)
    {
        this.isBeingDownloaded = value;
    }

    public void SetIsInstalling(bool value)
    {
        this.isInstalling = value;
    }

    public ProductKind GetProductKind()
    {
        return this.accessType;
    }

    public void SetProductKind(ProductKind value)
    {
        this.accessType = value;
        this.hasAccess = value != ProductKind.NONE;
    }

    public bool HasAccess()
    {
        return this.hasAccess;
    }

    public void SetWebsite(string value)
    {
        this.website = value;
    }

    public string GetWebsite()
    {
        return this.website;
    }

    public void SetContentUrls(bool is2020, string manifestUrl, string packageUrl)
    {
        if (is2020)
        {
            this.manifestUrl2020 = manifestUrl;
            this.downloadUrl2020 = packageUrl;
        }
        else
        {
            this.manifestUrl2024 = manifestUrl;
            this.downloadUrl2024 = packageUrl;
        }
    }

    public string GetManifestUrl2020()
    {
        return this.manifestUrl2020;
    }

    public string GetManifestUrl2024()
    {
        return this.manifestUrl2024;
    }

    public string GetDownloadUrl2020()
    {
        return this.downloadUrl2020;
    }

    public string GetDownloadUrl2024()
    {
        return this.downloadUrl2024;
    }

    public void SetLatestVersion(bool is2020, string version)
    {
        if (is2020)
        {
            this.latestVersion2020 = version;
        }
        else
        {
            this.latestVersion2024 = version;
        }
    }

    public bool IsAvailable(bool is2020)
    {
        return !string.IsNullOrEmpty(is2020 ? this.latestVersion2020 : this.latestVersion2024);
    }

    public void SetInstalled(bool is2020, string version, string path)
    {
        if (is2020)
        {
            this.isProductInstalled2020 = version != null;
            this.installedVersion2020 = version;
            this.installedPath2020 = path;
        }
        else
        {
            this.isProductInstalled2024 = version != null;
            this.installedVersion2024 = version;
            this.installedPath2024 = path;
        }
    }

    public bool IsInstalled(bool is2020)
    {
        return is2020 ? this.isProductInstalled2020 : this.isProductInstalled2024;
    }

    public string GetInstalledVersion2020()
    {
        return this.installedVersion2020;
    }

    public string GetInstalledVersion2024()
    {
        return this.installedVersion2024;
    }

    public string GetInstalledPath2020()
    {
        return this.installedPath2020;
    }

    public string GetInstalledPath2024()
    {
        return this.installedPath2024;
    }

    public bool HasUpdate(bool is2020)
    {
        return this.IsInstalled(is2020) && RegexPatterns.IsNewerVersion(is2020 ? this.latestVersion2020 : this.latestVersion2024, is2020 ? this.installedVersion2020 : this.installedVersion2024);
    }

    public void SetInstallRunning(bool is2020, bool running)
    {
        if (is2020)
        {
            this.isInstalling2020 = running;
        }
        else
        {
            this.isInstalling2024 = running;
        }
    }

    public bool IsInstalling2020()
    {
        return this.isInstalling2020;
    }

    public bool IsInstalling2024()
    {
        return this.isInstalling2024;
    }
}
