using System;
using System.IO;
using System.Text.Json;

public static class MachineIdentity
{
    // The user's data folder: the session, the install records, the backend config and the log
    public static string DataFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "IXTEDEX");

    // The backend's base address: IXTEDEX_BACKEND_URL, else settings.json beside the program
    public static string GetBaseAddress()
    {
        string address = Environment.GetEnvironmentVariable("IXTEDEX_BACKEND_URL");
        if (string.IsNullOrEmpty(address))
        {
            using JsonDocument settings = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "settings.json")));
            address = settings.RootElement.GetProperty("BackendBaseAddress").GetString();
        }
        return address.TrimEnd('/');
    }

    // Where the downloaded installer is saved
    public static string GetInstallerDownloadPath()
    {
        return Path.Combine(Path.GetTempPath(), "IXTEDEX-Installer-Setup.exe");
    }
}
