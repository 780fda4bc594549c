/*
 * Mutable value type holding eight public integer fields, with no logic of its own beyond zeroing
 * them.
 */
using System;
using System.IO.Compression;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

public struct Counters
{
    public int Left;
    public int Top;
    public int Right;
    public int Bottom;
    public int Index;
    public int Count;
    public int Depth;
    public int Offset;

    /// <summary>
    /// Runs for new Counters(); default(Counters) and array elements skip it but still hold the
    /// same zeros.
    /// </summary>
    public Counters()
    {
        Left = 0;
        Top = 0;
        Right = 0;
        Bottom = 0;
        Index = 0;
        Count = 0;
        Depth = 0;
        Offset = 0;
    }
}
