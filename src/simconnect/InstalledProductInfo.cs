/// <summary>
/// Describes one product and its install state for the 2020 and 2024 editions separately, with a
/// flag, version and path per edition; both flags start false.
/// </summary>
public sealed class InstalledProductInfo
{
    public string? ProductName { get; set; }
    public int ProductId { get; set; }
    public bool IsProductInstalled2020 { get; set; } = false;
    public bool IsProductInstalled2024 { get; set; } = false;
    public string? InstalledVersion2020 { get; set; }
    public string? InstalledVersion2024 { get; set; }
    public string? InstalledPath2020 { get; set; }
    public string? InstalledPath2024 { get; set; }
    public ProductKind Kind { get; set; }
}
