using System;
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

    private static readonly string MachineId = MachineIdentity.sd();

    public static string? Email
    {
        get => _email;
        set => _email = value;
    }
}
