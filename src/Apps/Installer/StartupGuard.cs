using System.Threading;

public static class StartupGuard
{
    private static Mutex instanceMutex;

    // False when another instance is already running
    public static bool IsFirstInstance()
    {
        instanceMutex = new Mutex(true, "IXTEDEX-Installer", out bool createdNew);
        return createdNew;
    }
}
