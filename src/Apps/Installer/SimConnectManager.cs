using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Downloader.Ui;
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
    // The retry timer's thread and the window's thread share the connection
    private readonly object connectionLock = new object();

    private async void Reconnect()
    {
        await EnsureConnectedAsync();
    }

    private async Task EnsureConnectedAsync()
    {
        lock (connectionLock)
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

    // The window message that SimConnect posts when a message arrives
    private const int WM_USER_SIMCONNECT = 0x0402;
    private const string RegistrationDataName = "IXTEDEX.C919X.UserRegistrationData";
    private const string RegistrationStatusName = "IXTEDEX.C919X.RegistrationStatus";

    public static SimConnectManager GetInstance()
    {
        return instance;
    }

    // Keeps the window that receives SimConnect's messages, and connects
    public void Attach(nint handle)
    {
        windowHandle = handle;
        reconnectTimer = new Timer(_ => Reconnect(), null, Timeout.Infinite, Timeout.Infinite);
        if (autoConnect)
        {
            Reconnect();
        }
    }

    public int GetMessageId()
    {
        return WM_USER_SIMCONNECT;
    }

    // Receives what the simulator sent
    public void ReceiveMessages()
    {
        lock (connectionLock)
        {
            simConnect?.ReceiveMessage();
        }
    }

    private void Connect()
    {
        try
        {
            simConnect = new SimConnect("IXTEDEX Installer", windowHandle, (uint)GetMessageId(), null, 0);
            simConnect.OnRecvOpen += OnRecvOpen;
            simConnect.OnRecvClientData += OnRecvClientData;
            simConnect.MapClientDataNameToID(RegistrationDataName, DataId.IXTEDEX_C919X_USER_REGISTRATION_DATA_ID);
            simConnect.MapClientDataNameToID(RegistrationStatusName, DataId.IXTEDEX_C919X_REGISTRATION_STATUS_DATA_ID);
            simConnect.AddToClientDataDefinition(DataDefinitionId.IXTEDEX_C919X_USER_REGISTRATION_DATA_DEFINITION, 0, (uint)Marshal.SizeOf<RegistrationData>(), 0f, 0);
            simConnect.AddToClientDataDefinition(DataDefinitionId.IXTEDEX_C919X_REGISTRATION_STATUS_DATA_DEFINITION, 0, (uint)Marshal.SizeOf<PackedHeader>(), 0f, 0);
            simConnect.RegisterStruct<SIMCONNECT_RECV_CLIENT_DATA, PackedHeader>(DataDefinitionId.IXTEDEX_C919X_REGISTRATION_STATUS_DATA_DEFINITION);
            statusText = "Waiting for the simulator.";
        }
        catch (COMException ex)
        {
            OnNoSimulator(ex);
        }
    }

    private bool IsSimulatorRunning()
    {
        return isConnected;
    }

    // Sends the registration data, and asks for the registration status
    private void RequestData()
    {
        try
        {
            RegistrationData data = new RegistrationData
            {
                Email = UserSession.Email ?? string.Empty,
                MachineCode = NativeMethods.GetMachineCode(),
                Kind = (int)(productData?.GetProductKind() ?? ProductKind.NONE)
            };
            simConnect.SetClientData(DataId.IXTEDEX_C919X_USER_REGISTRATION_DATA_ID, DataDefinitionId.IXTEDEX_C919X_USER_REGISTRATION_DATA_DEFINITION, SIMCONNECT_CLIENT_DATA_SET_FLAG.DEFAULT, 0, data);
            simConnect.RequestClientData(DataId.IXTEDEX_C919X_REGISTRATION_STATUS_DATA_ID, RegistrationRequestCode.IXTEDEX_CLIENT_REGISTRATION_STATUS_REQUEST, DataDefinitionId.IXTEDEX_C919X_REGISTRATION_STATUS_DATA_DEFINITION, SIMCONNECT_CLIENT_DATA_PERIOD.ONCE, SIMCONNECT_CLIENT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
        }
        catch (COMException ex)
        {
            OnNoSimulator(ex);
        }
    }

    // Keeps the error and retries on the timer
    private void OnNoSimulator(COMException ex)
    {
        simConnect?.Dispose();
        simConnect = null;
        isConnected = false;
        lastError = ex.Message;
        statusText = "The simulator is not running.";
        reconnectTimer.Change(5000, Timeout.Infinite);
    }

    private void OnRecvOpen(SimConnect sender, SIMCONNECT_RECV_OPEN data)
    {
        isConnected = true;
        statusText = "Connected to " + data.szApplicationName + ".";
        RequestData();
    }

    private void OnRecvClientData(SimConnect sender, SIMCONNECT_RECV_CLIENT_DATA data)
    {
        if (data.dwRequestID != (uint)RegistrationRequestCode.IXTEDEX_CLIENT_REGISTRATION_STATUS_REQUEST)
        {
            return;
        }
        RegistrationStatusOption status = (RegistrationStatusOption)((PackedHeader)data.dwData[0]).Signature;
        bool registered = status == RegistrationStatusOption.IXTEDEX_C919X_USER_REGISTRATION_STATUS_OPTION_SUCCESS;
        if (registered && registrationStatus != status)
        {
            NotificationService.GetInstance().Show("The simulator confirmed the C919X registration.", MessageSeverity.Success);
        }
        registrationStatus = status;
        statusText = status.ToString();
        statusChanged?.Invoke();
        if (!registered)
        {
            reconnectTimer.Change(5000, Timeout.Infinite);
        }
    }

    private void OnCatalogChanged()
    {
        productData = ProductCatalog.GetProduct(2);
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    private struct RegistrationData
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Email;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string MachineCode;
        public int Kind;
    }
}
