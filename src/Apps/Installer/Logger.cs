using System;
using System.IO;
using System.Runtime.CompilerServices;

public static class Logger
{
    private static readonly object sync = new object();
    private static StreamWriter writer;

    // Opens the log file
    public static void ti()
    {
        lock (sync)
        {
            if (writer == null)
            {
                Directory.CreateDirectory(MachineIdentity.DataFolder);
                writer = new StreamWriter(Path.Combine(MachineIdentity.DataFolder, "installer.log"), true) { AutoFlush = true };
            }
        }
    }

    public static void ti(string message, string member, int line) => Write(LogLevel.Info, message, member, line);

    public static void tj(string message, string member, int line) => Write(LogLevel.Debug, message, member, line);

    public static void tk(string message, string member, int line) => Write(LogLevel.Warning, message, member, line);

    public static void tl(string message, string member, int line) => Write(LogLevel.Error, message, member, line);

    public static void LoadLibrary() => ti();

    public static void Debug(string message, [CallerMemberName] string member = "", [CallerLineNumber] int line = 0) => tj(message, member, line);

    public static void Info(string message, [CallerMemberName] string member = "", [CallerLineNumber] int line = 0) => ti(message, member, line);

    public static void Log(string message, [CallerMemberName] string member = "", [CallerLineNumber] int line = 0) => ti(message, member, line);

    public static void Error(string message, [CallerMemberName] string member = "", [CallerLineNumber] int line = 0) => tl(message, member, line);

    public static void Reportln(string message, [CallerMemberName] string member = "", [CallerLineNumber] int line = 0) => tl(message, member, line);

    private static void Write(LogLevel level, string message, string member, int line)
    {
        ti();
        lock (sync)
        {
            writer.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{level}] {member}:{line} {message}");
        }
    }
}
