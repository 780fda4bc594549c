using System.Collections.Generic;
using System.ComponentModel;

public sealed partial class ProductViewModel : INotifyPropertyChanged
{
    private int productId;
    private string productName;
    private string downloadUrl2020;
    private string downloadUrl2024;
    private string installedVersion2020;
    private string installedVersion2024;
    private string changeLog;
    private string logTitle;
    private string installedPath2020;
    private string installedPath2024;
    private ProductKind accessType;
    private bool isAvailable2020 = false;
    private bool isAvailable2024 = false;
    private bool isProductInstalled2020 = false;
    private bool isProductInstalled2024 = false;
    private bool hasUpdate2020 = false;
    private bool hasUpdate2024 = false;
    private bool hasAccess = false;
    private bool isInstalling2020 = false;
    private bool isInstalling2024 = false;
    private ButtonModel button2020L;
    private ButtonModel button2020R;
    private ButtonModel button2024L;
    private ButtonModel button2024R;

    public ProductViewModel(int productId)
    {
        this.ProductId = productId;
        ProductCatalog.Subscribe(OnCatalogChanged);
        this.LoadProductData();
    }

    public int ProductId
    {
        get
        {
            return this.productId;
        }
        private set
        {
            this.productId = value;
        }
    }

    public string ProductName
    {
        get
        {
            return this.productName;
        }
        private set
        {
            this.productName = value;
        }
    }

    public string DownloadUrl2020
    {
        get
        {
            return this.downloadUrl2020;
        }
        private set
        {
            this.downloadUrl2020 = value;
        }
    }

    public string DownloadUrl2024
    {
        get
        {
            return this.downloadUrl2024;
        }
        private set
        {
            this.downloadUrl2024 = value;
        }
    }

    public string InstalledVersion2020
    {
        get
        {
            return this.installedVersion2020;
        }
        private set
        {
            this.installedVersion2020 = value;
        }
    }

    public string InstalledVersion2024
    {
        get
        {
            return this.installedVersion2024;
        }
        private set
        {
            this.installedVersion2024 = value;
        }
    }

    public string ChangeLog
    {
        get
        {
            return this.changeLog;
        }
        private set
        {
            this.changeLog = value;
        }
    }

    public string LogTitle
    {
        get
        {
            return this.logTitle;
        }
        private set
        {
            this.logTitle = value;
        }
    }

    public string InstalledPath2020
    {
        get
        {
            return this.installedPath2020;
        }
        private set
        {
            this.installedPath2020 = value;
        }
    }

    public string InstalledPath2024
    {
        get
        {
            return this.installedPath2024;
        }
        private set
        {
            this.installedPath2024 = value;
        }
    }

    public ProductKind AccessType
    {
        get
        {
            return this.accessType;
        }
        private set
        {
            this.accessType = value;
        }
    }

    public bool IsAvailable2020
    {
        get
        {
            return this.isAvailable2020;
        }
        set
        {
            if (this.SetProperty<bool>(ref this.isAvailable2020, value, "IsAvailable2020"))
            {
                this.UpdateButtons();
            }
        }
    }

    public bool IsAvailable2024
    {
        get
        {
            return this.isAvailable2024;
        }
        set
        {
            if (this.SetProperty<bool>(ref this.isAvailable2024, value, "IsAvailable2024"))
            {
                this.UpdateButtons();
            }
        }
    }

    public bool IsProductInstalled2020
    {
        get
        {
            return this.isProductInstalled2020;
        }
        set
        {
            if (this.SetProperty<bool>(ref this.isProductInstalled2020, value, "IsProductInstalled2020"))
            {
                this.UpdateButtons();
            }
        }
    }

    public bool IsProductInstalled2024
    {
        get
        {
            return this.isProductInstalled2024;
        }
        set
        {
            if (this.SetProperty<bool>(ref this.isProductInstalled2024, value, "IsProductInstalled2024"))
            {
                this.UpdateButtons();
            }
        }
    }

    public bool HasUpdate2020
    {
        get
        {
            return this.hasUpdate2020;
        }
        set
        {
            if (this.SetProperty<bool>(ref this.hasUpdate2020, value, "HasUpdate2020"))
            {
                this.UpdateButtons();
            }
        }
    }

    public bool HasUpdate2024
    {
        get
        {
            return this.hasUpdate2024;
        }
        set
        {
            if (this.SetProperty<bool>(ref this.hasUpdate2024, value, "HasUpdate2024"))
            {
                this.UpdateButtons();
            }
        }
    }

    public bool HasAccess
    {
        get
        {
            return this.hasAccess;
        }
        set
        {
            if (this.SetProperty<bool>(ref this.hasAccess, value, "HasAccess"))
            {
                this.UpdateButtons();
            }
        }
    }

    public bool IsInstalling2020
    {
        get
        {
            return this.isInstalling2020;
        }
        set
        {
            this.isInstalling2020 = value;
        }
    }

    public bool IsInstalling2024
    {
        get
        {
            return this.isInstalling2024;
        }
        set
        {
            this.isInstalling2024 = value;
        }
    }

    public ButtonModel Button2020L
    {
        get
        {
            return this.button2020L;
        }
        private set
        {
            this.button2020L = value;
        }
    }

    public ButtonModel Button2020R
    {
        get
        {
            return this.button2020R;
        }
        private set
        {
            this.button2020R = value;
        }
    }

    public ButtonModel Button2024L
    {
        get
        {
            return this.button2024L;
        }
        private set
        {
            this.button2024L = value;
        }
    }

    public ButtonModel Button2024R
    {
        get
        {
            return this.button2024R;
        }
        private set
        {
            this.button2024R = value;
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    private void LoadProductData()
    {
        ProductData data = ProductCatalog.GetProduct(this.ProductId);
        if (data != null)
        {
            this.ProductName = data.ProductName;
            this.DownloadUrl2020 = data.GetDownloadUrl2020();
            this.DownloadUrl2024 = data.GetDownloadUrl2024();
            this.InstalledVersion2020 = data.GetInstalledVersion2020();
            this.InstalledVersion2024 = data.GetInstalledVersion2024();
            this.ChangeLog = data.ChangeLog;
            this.LogTitle = data.GetServerVersionInfoText();
            this.InstalledPath2020 = data.GetInstalledPath2020();
            this.InstalledPath2024 = data.GetInstalledPath2024();
            this.AccessType = data.GetProductKind();
            this.IsInstalling2020 = data.IsInstalling2020();
            this.IsInstalling2024 = data.IsInstalling2024();
            this.IsAvailable2020 = data.IsAvailable(true);
            this.IsAvailable2024 = data.IsAvailable(false);
            this.IsProductInstalled2020 = data.IsInstalled(true);
            this.IsProductInstalled2024 = data.IsInstalled(false);
            this.HasUpdate2020 = data.HasUpdate(true);
            this.HasUpdate2024 = data.HasUpdate(false);
            this.HasAccess = data.HasAccess();
        }
        this.UpdateButtons();
    }

    private void OnCatalogChanged()
    {
        this.LoadProductData();
    }

    private bool SetProperty<T>(ref T field, T value, string propertyName)
    {
        if (EqualityComparer<T>.Default.Equals(field, value))
        {
            return false;
        }
        field = value;
        this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        return true;
    }

    private void UpdateButtons()
    {
        this.Button2020L = new ButtonModel { Content = this.GetLeftCaption(this.IsAvailable2020, this.IsProductInstalled2020, this.HasUpdate2020, this.IsInstalling2020) };
        this.Button2020R = new ButtonModel { Content = this.IsProductInstalled2020 && !this.IsInstalling2020 ? StringResources.Get(1288282931) : string.Empty };
        this.Button2024L = new ButtonModel { Content = this.GetLeftCaption(this.IsAvailable2024, this.IsProductInstalled2024, this.HasUpdate2024, this.IsInstalling2024) };
        this.Button2024R = new ButtonModel { Content = this.IsProductInstalled2024 && !this.IsInstalling2024 ? StringResources.Get(1288282931) : string.Empty };
        foreach (string button in new[] { "Button2020L", "Button2020R", "Button2024L", "Button2024R" })
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(button));
        }
    }

    private string GetLeftCaption(bool isAvailable, bool isInstalled, bool hasUpdate, bool isInstalling)
    {
        if (isInstalling)
        {
            return "INSTALLING";
        }
        if (!isAvailable)
        {
            return "UNAVAILABLE";
        }
        if (!this.HasAccess)
        {
            return "NOT PURCHASED";
        }
        if (!isInstalled)
        {
            return StringResources.Get(1288282895);
        }
        return hasUpdate ? StringResources.Get(1288283093) : "INSTALLED";
    }
}

public sealed class ButtonModel
{
    public string Content { get; set; }
}
