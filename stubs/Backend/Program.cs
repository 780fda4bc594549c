// Stand-in for the IXTEDEX backend: runs the server on 127.0.0.1 until Ctrl+C.
namespace IxtedexBackend;

public static class Program
{
    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
        using var server = new BackendServer(Path.Combine(AppContext.BaseDirectory, "data"), port);
        server.Start();
        Console.WriteLine($"IXTEDEX stand-in backend listening on {server.BaseAddress} (Ctrl+C to stop)");
        using var stop = new ManualResetEventSlim();
        Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.Set(); };
        stop.Wait();
    }
}
