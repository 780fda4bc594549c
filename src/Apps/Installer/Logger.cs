using System;
using System.IO;
using System.Runtime.CompilerServices;

public static class Logger
{
    private static readonly object sync = new object();
    private static StreamWriter writer;

    // Opens the log file
    public static void Open()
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

    public static void Info(string message, [CallerMemberName] string member = "", [CallerLineNumber] int line = 0) => Write(LogLevel.Info, message, member, line);

    public static void Debug(string message, [CallerMemberName] string member = "", [CallerLineNumber] int line = 0) => Write(LogLevel.Debug, message, member, line);

    public static void Warning(string message, [CallerMemberName] string member = "", [CallerLineNumber] int line = 0) => Write(LogLevel.Warning, message, member, line);

    public static void Error(string message, [CallerMemberName] string member = "", [CallerLineNumber] int line = 0) => Write(LogLevel.Error, message, member, line);

    public static void Log(string message, [CallerMemberName] string member = "", [CallerLineNumber] int line = 0) => Info(message, member, line);

    private static void Write(LogLevel level, string message, string member, int line)
    {
        Open();
        lock (sync)
        {
            writer.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{level}] {member}:{line} {message}");
        }
    }
}
