using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Threading;
using System.Threading.Tasks;

// The backend's calls, under MachineIdentity.GetBaseAddress()
public static class RemoteApi
{
    private static readonly HttpClient client = new HttpClient();

    private static string Api(string route) => MachineIdentity.GetBaseAddress() + route;

    // Signs in; null when the server refuses
    public static async Task<LoginResult?> LoginAsync(string email, string password, string machineCode)
    {
        using HttpResponseMessage response = await client.PostAsJsonAsync(Api("/api/auth/login"), new { email, password, machineCode });
        if (response.StatusCode == HttpStatusCode.Unauthorized)
        {
            return null;
        }
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadFromJsonAsync<LoginResult>();
    }

    public static async Task<bool> CustomerAppCheckInAsync(string email, string password)
    {
        using HttpResponseMessage response = await client.PostAsJsonAsync(Api("/api/customer-app/check-in"), new { email, password });
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadFromJsonAsync<bool>();
    }

    public static Task<ReleaseEntry?> GetBackendConfigAsync() => client.GetFromJsonAsync<ReleaseEntry>(Api("/api/backend/config"));

    public static Task<List<ReleaseEntry>?> GetAllProductNamesAsync() => client.GetFromJsonAsync<List<ReleaseEntry>>(Api("/api/products"));

    // This machine's products for the signed-in account, with their kind
    public static async Task<List<InstalledProductInfo>> GetAllProductWithSimVersionFromPCAsync()
    {
        if (string.IsNullOrEmpty(UserSession.Token))
        {
            return new List<InstalledProductInfo>();
        }
        using HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, Api("/api/products/machine?machineCode=" + Uri.EscapeDataString(NativeMethods.GetMachineCode())));
        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", UserSession.Token);
        using HttpResponseMessage response = await client.SendAsync(request);
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadFromJsonAsync<List<InstalledProductInfo>>();
    }

    // Reads a manifest
    public static Task<Record?> GetManifestAsync(string url) => client.GetFromJsonAsync<Record>(url);

    // Downloads a file
    public static Task DownloadFileAsync(string url, string path, CancellationToken token) => DownloadFileAsync(url, path, null, token);

    // Downloads a file, reporting (bytes so far, total bytes, speed)
    public static async Task DownloadFileAsync(string url, string path, Action<long, long, string>? progress, CancellationToken token)
    {
        using HttpResponseMessage response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, token);
        response.EnsureSuccessStatusCode();
        long total = response.Content.Headers.ContentLength ?? 0L;
        await using Stream source = await response.Content.ReadAsStreamAsync(token);
        await using FileStream target = File.Create(path);
        byte[] buffer = new byte[81920];
        long current = 0L;
        Stopwatch watch = Stopwatch.StartNew();
        int read;
        while ((read = await source.ReadAsync(buffer, token)) > 0)
        {
            await target.WriteAsync(buffer.AsMemory(0, read), token);
            current += read;
            double megabytesPerSecond = current / 1048576.0 / Math.Max(watch.Elapsed.TotalSeconds, 0.001);
            progress?.Invoke(current, Math.Max(total, current), megabytesPerSecond.ToString("F1") + " MB/s");
        }
    }
}
