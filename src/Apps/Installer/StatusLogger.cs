using System;

// Logs one install, import, update or uninstall of a product in one simulator
public sealed class StatusLogger
{
    private readonly int productId;
    private readonly bool is2020;
    private readonly string operation;

    public StatusLogger(int productId, bool is2020, string operation)
    {
        this.productId = productId;
        this.is2020 = is2020;
        this.operation = operation;
    }

    private string Prefix => $"{operation} of product {productId} for MSFS {(is2020 ? 2020 : 2024)}";

    public bool Is2020()
    {
        return is2020;
    }

    public ProductData GetProduct()
    {
        return ProductCatalog.GetProduct(productId);
    }

    public void Info(string message)
    {
        Logger.Info(Prefix + ": " + message, operation, 0);
    }

    public void Warning(string message)
    {
        Logger.Warning(Prefix + ": " + message, operation, 0);
    }

    public void Error(string message, Exception? exception)
    {
        Logger.Error(Prefix + ": " + message + (exception == null ? string.Empty : Environment.NewLine + exception), operation, 0);
    }

    // Starts the operation, with what it starts from (null for nothing)
    public void Start(string? source)
    {
        Info(source == null ? "started" : "started. " + source);
    }

    // Marks that product's operation in that simulator as running or done
    public void SetRunning(bool running)
    {
        GetProduct()?.SetInstallRunning(is2020, running);
        ProductCatalog.NotifyCatalogChanged();
    }

    public void Complete()
    {
        Info("completed successfully");
        ProductCatalog.NotifyCatalogChanged();
    }
}
