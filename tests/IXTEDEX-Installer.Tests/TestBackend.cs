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

public static class TestSteps
{
    public static async Task SignInAsync(string email, string password)
    {
        LoginResult result = await RemoteApi.LoginAsync(email, password, NativeMethods.GetMachineCode());
        UserSession.SignIn(result.Token, email, password, NativeMethods.GetMachineCode());
    }

    public static List<StatusMessage> CaptureNotifications()
    {
        var messages = new List<StatusMessage>();
        NotificationService.GetInstance().Subscribe(message => { lock (messages) messages.Add(message); });
        return messages;
    }

    public static async Task WaitFor(Func<bool> condition)
    {
        for (int i = 0; i < 100 && !condition(); i++)
        {
            await Task.Delay(100);
        }
        Assert.True(condition());
    }
}
