/*
 * Integer enum of two data identifiers; explicit values keep the numbers fixed if members are
 * reordered.
 */
using System.IO.Compression;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

internal enum DataId : int
{
    IXTEDEX_C919X_USER_REGISTRATION_DATA_ID = 269554194,
    IXTEDEX_C919X_REGISTRATION_STATUS_DATA_ID = 269554196,
}
