using System.Runtime.CompilerServices;
using IxtedexBackend;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the backend stand-in in-process, and points the program's settings and data folder at this test run
public static class TestBackend
{
    public static BackendServer Server { get; private set; }

    [ModuleInitializer]
    public static void Start()
    {
        string home = Path.Combine(Path.GetTempPath(), "ixtedex-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
        Server = new BackendServer(Path.Combine(AppContext.BaseDirectory, "data"), 0);
        Server.Start();
        Environment.SetEnvironmentVariable("IXTEDEX_BACKEND_URL", Server.BaseAddress);
    }
}
