using System;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

public static partial class AccountStartupChecker
{
    private static string backendVersion;
    private static string backendStatus;
    private static bool isCompatible = false;
    private static string lastMessage = string.Empty;
    private static readonly string machineId = NativeMethods.GetMachineCode();
    private static readonly string configFileName = "WingmanHome.json";

    public static async Task LoadBackendConfig()
    {
        try
        {
            ReleaseEntry result = await RemoteApi.GetBackendConfigAsync();
            if (result != null)
            {
                SetBackendVersion($"{result.Version.Major}.{result.Version.Minor}.{result.Version.Patch}");
                SetBackendStatus(result.Status);
                SetCompatible(RegexPatterns.MatchesVersion(GetBackendVersion(), IsCompatible()));
                Logger.Info($"Backend config loaded. Scan status: {GetBackendVersion()}, Is Scanning: {IsScanning()}", "LoadBackendConfig", 47);
                return;
            }
            Logger.Error("Failed to load or parse Wingman backend config.", "LoadBackendConfig", 52);
        }
        catch (Exception ex)
        {
            Logger.Error("Error loading backend config: " + ex.Message, "LoadBackendConfig", 57);
        }
        SetBackendVersion(string.Empty);
        SetBackendStatus(string.Empty);
        SetCompatible(false);
    }

    private static string ConfigFile => Path.Combine(MachineIdentity.DataFolder, configFileName);

    // Loads the backend config that the last check saved
    public static void LoadSavedConfig()
    {
        if (File.Exists(ConfigFile))
        {
            using JsonDocument config = JsonDocument.Parse(File.ReadAllText(ConfigFile));
            backendVersion = config.RootElement.GetProperty("version").GetString();
            backendStatus = config.RootElement.GetProperty("status").GetString();
            isCompatible = config.RootElement.GetProperty("compatible").GetBoolean();
        }
    }

    public static void SetBackendVersion(string version)
    {
        backendVersion = version;
    }

    public static string GetBackendVersion()
    {
        return backendVersion;
    }

    public static void SetBackendStatus(string status)
    {
        backendStatus = status;
    }

    // Sets the result of the check and saves the config
    public static void SetCompatible(bool compatible)
    {
        isCompatible = compatible;
        Directory.CreateDirectory(MachineIdentity.DataFolder);
        File.WriteAllText(ConfigFile, JsonSerializer.Serialize(new { version = backendVersion, status = backendStatus, compatible }));
    }

    public static bool IsCompatible()
    {
        return isCompatible;
    }

    public static bool IsScanning()
    {
        return string.Equals(backendStatus, "SCANNING", StringComparison.OrdinalIgnoreCase);
    }
}
