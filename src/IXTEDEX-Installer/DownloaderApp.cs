/*
 * Keeps the signed-in user's session in static fields that the whole process shares, and mirrors
 * the email, encoded password and machine code to a JSON file in the data folder. SignIn sets the
 * fields, writes the file and raises SessionChanged. SignOut clears the fields, deletes the file
 * and raises the same event. Load only reads the file back, raises nothing and does not restore
 * the token. CanSignInAgain compares the stored machine code with the one read when the class is
 * first used, so a session file copied from another machine is not reused.
 */
using System;
using System.IO;
using System.Text.Json;
using System.Net.Http;
using System.IO.Compression;
using System.Windows;

public static class UserSession
{
    private static string? _platform;
    private static string? _flightSimulatorVersion;
    private static bool _isCi;
    private static string? _email;
    private static string _discordClientId;
    private static Action? _onFlightSimulatorVersionSet;
    private static Action? _onPlatformSet;
    private static string? _token;
    private static string? _encodedPassword;
    private static string? _machineCode;

    /// <summary>
    /// Read once, when the class is first used. CanSignInAgain compares the saved machine code
    /// against this value.
    /// </summary>
    private static readonly string MachineId = NativeMethods.GetMachineCode();

    public static string? Email
    {
        get => _email;
        set => _email = value;
    }

    private static string SessionFile => Path.Combine(MachineIdentity.DataFolder, "session.json");

    // Raised when somebody signs in or out
    public static event Action? SessionChanged;

    public static string? Token => _token;

    // Stores the signed-in session and saves it, with the password encoded
    public static void SignIn(string token, string email, string password, string machineCode)
    {
        _token = token;
        _email = email;
        _encodedPassword = PasswordCodec.Encode(password);
        _machineCode = machineCode;
        Directory.CreateDirectory(MachineIdentity.DataFolder);
        // Only the encoded password goes into the file. The token stays in memory and is lost when
        // the process ends.
        File.WriteAllText(SessionFile, JsonSerializer.Serialize(new SavedSession { Email = email, Password = _encodedPassword, MachineCode = machineCode }));
        SessionChanged?.Invoke();
    }

    // Whether the saved session can sign in again on this machine
    public static bool CanSignInAgain() => !string.IsNullOrEmpty(_email) && !string.IsNullOrEmpty(_encodedPassword) && _machineCode == MachineId;

    public static string? GetEncodedPassword() => _encodedPassword;

    public static string GetPassword() => PasswordCodec.Decode(_encodedPassword);

    // Signs out and clears what was saved
    public static void SignOut()
    {
        _token = null;
        _email = null;
        _encodedPassword = null;
        _machineCode = null;
        File.Delete(SessionFile);
        SessionChanged?.Invoke();
    }

    public static void Load()
    {
        // The fields are overwritten only when the file exists; otherwise the previous in-memory
        // values stay as they were.
        if (File.Exists(SessionFile))
        {
            SavedSession saved = JsonSerializer.Deserialize<SavedSession>(File.ReadAllText(SessionFile));
            _email = saved.Email;
            _encodedPassword = saved.Password;
            _machineCode = saved.MachineCode;
        }
    }

    private sealed class SavedSession
    {
        public string? Email { get; set; }
        public string? Password { get; set; }
        public string? MachineCode { get; set; }
    }
}
