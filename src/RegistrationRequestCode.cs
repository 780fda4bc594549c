/*
 * Integer enum of registration request codes; its single member, valued 1000, requests
 * registration status.
 */
using System.IO.Compression;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

internal enum RegistrationRequestCode : int
{
    IXTEDEX_CLIENT_REGISTRATION_STATUS_REQUEST = 1000,
}
