/*
 * Registration status values in ascending order of progress: not ready is zero, which is also the
 * enum's default, then pending, then success.
 */
using System.IO.Compression;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

internal enum RegistrationStatusOption : int
{
    IXTEDEX_C919X_USER_REGISTRATION_STATUS_OPTION_NOT_READY = 0,
    IXTEDEX_C919X_USER_REGISTRATION_STATUS_OPTION_PENDING = 1,
    IXTEDEX_C919X_USER_REGISTRATION_STATUS_OPTION_SUCCESS = 2,
}
