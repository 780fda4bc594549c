/*
 * Byte-packed sequential struct with a single 32-bit signature, so its unmanaged size is four
 * bytes; the constructor zeroes it.
 */
using System.IO.Compression;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct PackedHeader
{
    public int Signature;

    public PackedHeader()
    {
        Signature = 0;
    }
}
