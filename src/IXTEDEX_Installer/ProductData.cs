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
}
