// Stand-in for the IXTEDEX backend: a small HTTP server on 127.0.0.1 serving the data folder.
using System.Collections.Concurrent;
using System.Globalization;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace IxtedexBackend;

public sealed class BackendServer : IDisposable
{
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    private readonly string dataFolder;
    private readonly HttpListener listener = new();
    private readonly ConcurrentDictionary<string, string> tokens = new();
    private readonly ConcurrentDictionary<string, bool> checkIns = new(StringComparer.OrdinalIgnoreCase);
    private readonly List<Purchase> purchases = new();

    public BackendServer(string dataFolder, int port)
    {
        this.dataFolder = Path.GetFullPath(dataFolder);
        if (port == 0)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        BaseAddress = $"http://127.0.0.1:{port}";
    }

    public string BaseAddress { get; }

    public void Start()
    {
        listener.Prefixes.Add(BaseAddress + "/");
        listener.Start();
        _ = Task.Run(AcceptLoopAsync);
    }

    public void RecordPurchase(string email, string machineCode, int productId, int kind)
    {
        lock (purchases)
        {
            purchases.Add(new Purchase(email, machineCode, productId, kind));
        }
    }

    public void RecordCheckIn(string email) => checkIns[email] = true;

    public void Dispose() => listener.Close();

    private async Task AcceptLoopAsync()
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = await listener.GetContextAsync();
            }
            catch (Exception e) when (e is HttpListenerException or ObjectDisposedException or InvalidOperationException)
            {
                return;
            }
            _ = Task.Run(() => HandleAsync(context));
        }
    }

    private async Task HandleAsync(HttpListenerContext context)
    {
        var response = context.Response;
        try
        {
            await RouteAsync(context.Request, response);
        }
        catch (Exception e)
        {
            try { Status(response, e is JsonException ? 400 : 500); } catch (Exception) { }
        }
        try { response.Close(); } catch (Exception) { }
    }

    private async Task RouteAsync(HttpListenerRequest request, HttpListenerResponse response)
    {
        string[] s = request.Url!.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries)
            .Select(Uri.UnescapeDataString).ToArray();
        switch (request.HttpMethod, s)
        {
            case ("POST", ["api", "auth", "login"]):
                var login = await ReadCredentialsAsync(request);
                if (!IsValidUser(login.Email, login.Password))
                {
                    Status(response, 401);
                    return;
                }
                string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(32)).ToLowerInvariant();
                tokens[token] = login.Email!;
                await WriteJsonAsync(response, new { token });
                return;
            case ("POST", ["api", "customer-app", "check-in"]):
                var check = await ReadCredentialsAsync(request);
                await WriteJsonAsync(response, IsValidUser(check.Email, check.Password) && checkIns.ContainsKey(check.Email!));
                return;
            case ("GET", ["api", "backend", "config"]):
                var config = ReadData<Config>("config.json");
                await WriteJsonAsync(response, new { config.Version, config.Status });
                return;
            case ("GET", ["api", "products"]):
                await WriteBytesAsync(response, File.ReadAllBytes(Path.Combine(dataFolder, "products.json")), "application/json");
                return;
            case ("GET", ["api", "products", "machine"]):
                await MachineProductsAsync(request, response);
                return;
            case ("GET", ["content", var id, var sim, "manifest.json"]) when ContentFolder(id, sim) is { } folder
                && Products().FirstOrDefault(p => p.Id == int.Parse(id))?.LatestChangeLog is { } log:
                string version = $"{log.MajorVersion}.{log.MinorVersion}.{log.PatchVersion}";
                await WriteJsonAsync(response, BuildManifest(folder, version, true));
                return;
            case ("GET", ["content", var id, var sim, "package.zip"]) when ContentFolder(id, sim) is { } folder:
                await WriteBytesAsync(response, BuildZip(folder), "application/zip");
                return;
            case ("GET", ["content", var id, var sim, "files", .. var rest]) when ContentFolder(id, sim) is { } folder:
                await ServeFileAsync(response, folder, string.Join('/', rest));
                return;
            case ("GET", ["installer", "manifest.json"]):
                var installer = BuildManifest(Path.Combine(dataFolder, "installer"), ReadData<Config>("config.json").InstallerVersion, false);
                await WriteJsonAsync(response, installer);
                return;
            case ("GET", ["installer", "files", .. var rest]):
                await ServeFileAsync(response, Path.Combine(dataFolder, "installer"), string.Join('/', rest));
                return;
            default:
                Status(response, 404);
                return;
        }
    }

    private async Task MachineProductsAsync(HttpListenerRequest request, HttpListenerResponse response)
    {
        string auth = request.Headers["Authorization"] ?? "";
        if (!auth.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) || !tokens.TryGetValue(auth[7..].Trim(), out var email))
        {
            Status(response, 401);
            return;
        }
        string? machineCode = request.QueryString["machineCode"];
        if (machineCode == null)
        {
            Status(response, 400);
            return;
        }
        var products = Products();
        List<Purchase> mine;
        lock (purchases)
        {
            mine = purchases.Where(p => string.Equals(p.Email, email, StringComparison.OrdinalIgnoreCase) && p.MachineCode == machineCode).ToList();
        }
        var items = mine.Select(p => new { ProductName = products.FirstOrDefault(x => x.Id == p.ProductId)?.ProductName, p.ProductId, p.Kind });
        await WriteJsonAsync(response, items);
    }

    private bool IsValidUser(string? email, string? password)
    {
        if (email == null || password == null)
        {
            return false;
        }
        string hash = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(password))).ToLowerInvariant();
        return ReadData<List<User>>("users.json").Any(u =>
            string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase) && string.Equals(u.PasswordSha256, hash, StringComparison.OrdinalIgnoreCase));
    }

    private string? ContentFolder(string id, string sim)
    {
        if (!int.TryParse(id, NumberStyles.None, CultureInfo.InvariantCulture, out _) || sim is not ("2020" or "2024"))
        {
            return null;
        }
        string folder = Path.Combine(dataFolder, "content", id, sim);
        return Directory.Exists(folder) ? folder : null;
    }

    private static IEnumerable<(string Full, string Relative)> FilesIn(string folder) =>
        Directory.Exists(folder)
            ? Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories)
                .Select(f => (f, Path.GetRelativePath(folder, f).Replace('\\', '/')))
                .OrderBy(f => f.Item2, StringComparer.Ordinal)
            : [];

    // Shared by the product content manifest and the installer manifest.
    private static Manifest BuildManifest(string folder, string version, bool allowPartialUpdate) =>
        new(version, allowPartialUpdate, FilesIn(folder).Select(f => new ManifestFile(
            f.Relative,
            new FileInfo(f.Full).Length,
            File.GetLastWriteTimeUtc(f.Full).ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture))).ToList());

    private static byte[] BuildZip(string folder)
    {
        using var buffer = new MemoryStream();
        using (var zip = new ZipArchive(buffer, ZipArchiveMode.Create, leaveOpen: true))
        {
            foreach (var (full, relative) in FilesIn(folder))
            {
                zip.CreateEntryFromFile(full, relative);
            }
        }
        return buffer.ToArray();
    }

    // Shared by the product content files and the installer files; refuses paths outside the folder.
    private static async Task ServeFileAsync(HttpListenerResponse response, string folder, string relativePath)
    {
        string root = Path.GetFullPath(folder) + Path.DirectorySeparatorChar;
        string full = Path.GetFullPath(Path.Combine(root, relativePath));
        if (relativePath.Length == 0 || !full.StartsWith(root, StringComparison.Ordinal) || !File.Exists(full))
        {
            Status(response, 404);
            return;
        }
        using var file = File.OpenRead(full);
        response.ContentType = "application/octet-stream";
        response.ContentLength64 = file.Length;
        await file.CopyToAsync(response.OutputStream);
    }

    private List<Product> Products() => ReadData<List<Product>>("products.json");

    private T ReadData<T>(string name) =>
        JsonSerializer.Deserialize<T>(File.ReadAllText(Path.Combine(dataFolder, name)), Json)
        ?? throw new InvalidDataException(name + " is empty");

    private static async Task<Credentials> ReadCredentialsAsync(HttpListenerRequest request) =>
        await JsonSerializer.DeserializeAsync<Credentials>(request.InputStream, Json) is { Email: not null, Password: not null } body
            ? body
            : throw new JsonException("email and password are required");

    private static Task WriteJsonAsync(HttpListenerResponse response, object value) =>
        WriteBytesAsync(response, JsonSerializer.SerializeToUtf8Bytes(value, Json), "application/json");

    private static async Task WriteBytesAsync(HttpListenerResponse response, byte[] bytes, string contentType)
    {
        response.StatusCode = 200;
        response.ContentType = contentType;
        response.ContentLength64 = bytes.Length;
        await response.OutputStream.WriteAsync(bytes);
    }

    private static void Status(HttpListenerResponse response, int status)
    {
        response.StatusCode = status;
        response.ContentLength64 = 0;
    }

    private sealed record Purchase(string Email, string MachineCode, int ProductId, int Kind);
    private sealed record Credentials(string? Email, string? Password);
    private sealed record User(string Email, string PasswordSha256);
    private sealed record VersionNumber(int Major, int Minor, int Patch);
    private sealed record Config(VersionNumber Version, string Status, string InstallerVersion);
    private sealed record ChangeLog(int MajorVersion, int MinorVersion, int PatchVersion);
    private sealed record Product(int Id, string? ProductName, ChangeLog? LatestChangeLog);
    private sealed record Manifest(string Version, [property: JsonPropertyName("allow_partial_update")] bool AllowPartialUpdate, List<ManifestFile> Content);
    private sealed record ManifestFile([property: JsonPropertyName("local_path")] string LocalPath, long FileSize, string LastModified);
}
