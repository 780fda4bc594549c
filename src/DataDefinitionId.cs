/*
 * Integer enum of two data definition codes; each value is exactly one above the matching entry in
 * DataId.
 */
using System.IO.Compression;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

internal enum DataDefinitionId : int
{
    IXTEDEX_C919X_USER_REGISTRATION_DATA_DEFINITION = 269554195,
    IXTEDEX_C919X_REGISTRATION_STATUS_DATA_DEFINITION = 269554197,
}
