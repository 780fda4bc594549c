/*
 * Wraps a native library: one entry point fills a caller-supplied text buffer with a machine code,
 * and another maps an int to an int. Only the machine-code call gets a managed wrapper here.
 */
using System.IO.Compression;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

public static class NativeMethods
{
    [DllImport("NativeEncryption.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint = "GetMachineCode")]
    private static extern void GetMachineCode(StringBuilder buffer, int capacity);
    [DllImport("NativeEncryption.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetSimulatorAuthentication")]
    public static extern int GetSimulatorAuthentication(int code);

    // The machine code
    public static string GetMachineCode()
    {
        // The 64-character buffer and its capacity are passed together, so the native side is told
        // how much room it has. The string returned is whatever text it wrote.
        StringBuilder buffer = new StringBuilder(64);
        GetMachineCode(buffer, buffer.Capacity);
        return buffer.ToString();
    }
}
