/*
 * Four log severities with ascending values, so a numeric comparison can filter out lower levels.
 */
using System.Diagnostics;
using System.IO.Compression;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

public enum LogLevel : int
{
    Debug = 0,
    Info = 1,
    Warning = 2,
    Error = 3
}
