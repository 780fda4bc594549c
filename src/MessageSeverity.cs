/*
 * Kinds of feedback message shown to the user; unlike LogLevel, Success is zero and Info comes
 * last.
 */
using System.IO.Compression;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Downloader.Ui
{
    // 提示消息的类型
    public enum MessageSeverity : int
    {
        Success = 0,
        Error = 1,
        Info = 2
    }
}
