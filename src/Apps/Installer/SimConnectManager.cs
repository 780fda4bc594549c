using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.FlightSimulator.SimConnect;

public sealed partial class SimConnectManager
{
    private bool autoConnect = true;
    private string lastError = "";
    private string statusText = "Executing fuel check.";
    private Counters counters = new Counters();
    public SimConnectManager()
    {
        ProductCatalog.Subscribe(OnCatalogChanged);
    }
    private static readonly SimConnectManager instance = new SimConnectManager();
    private ProductData productData;
    private bool isConnected;
    private RegistrationStatusOption registrationStatus;
    private static Action statusChanged;
    private SimConnect simConnect;
    private Timer reconnectTimer;
    private nint windowHandle = new nint(0);

    private async void Reconnect()
    {
        await EnsureConnectedAsync();
    }

    private async Task EnsureConnectedAsync()
    {
        if (simConnect == null)
        {
            Connect();
        }
        if (simConnect != null && IsSimulatorRunning())
        {
            RequestData();
        }
    }
}
