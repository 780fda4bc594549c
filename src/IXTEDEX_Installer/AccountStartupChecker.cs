using System;
using System.Threading.Tasks;

public static partial class AccountStartupChecker
{
    private static string backendVersion;
    private static string backendStatus;
    private static bool isCompatible = false;
    private static string lastMessage = string.Empty;
    private static readonly string machineId = MachineIdentity.GetMachineId();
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
}
