// Stand-in for the simulator's client library, Microsoft.FlightSimulator.SimConnect, which is not on NuGet.
// Only what SimConnectManager calls. It opens at once and carries what clients send: a request for a
// client data area returns what was last set on it, through ReceiveMessage and the receive events.
// It has no simulator or aircraft logic.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace Microsoft.FlightSimulator.SimConnect;

public class SIMCONNECT_RECV
{
    public uint dwID;
}

public class SIMCONNECT_RECV_OPEN : SIMCONNECT_RECV
{
    public string szApplicationName;
}

public class SIMCONNECT_RECV_CLIENT_DATA : SIMCONNECT_RECV
{
    public uint dwRequestID;
    public uint dwDefineID;
    public object[] dwData;
}

public enum SIMCONNECT_CLIENT_DATA_PERIOD
{
    NEVER,
    ONCE,
    VISUAL_FRAME,
    ON_SET,
    SECOND
}

public enum SIMCONNECT_CLIENT_DATA_REQUEST_FLAG
{
    DEFAULT = 0,
    CHANGED = 1,
    TAGGED = 2
}

public enum SIMCONNECT_CLIENT_DATA_SET_FLAG
{
    DEFAULT = 0,
    TAGGED = 1
}

public delegate void RecvOpenEventHandler(SimConnect sender, SIMCONNECT_RECV_OPEN data);

public delegate void RecvClientDataEventHandler(SimConnect sender, SIMCONNECT_RECV_CLIENT_DATA data);

public class SimConnect : IDisposable
{
    // The client data areas, by name, shared by every client as in the simulator
    private static readonly Dictionary<string, object> areas = new Dictionary<string, object>();

    private readonly Dictionary<uint, string> areaNames = new Dictionary<uint, string>();
    private readonly Dictionary<uint, uint> definitionSizes = new Dictionary<uint, uint>();
    private readonly Dictionary<uint, Type> definitionStructs = new Dictionary<uint, Type>();
    private readonly Queue<Action> messages = new Queue<Action>();

    public SimConnect(string szName, IntPtr hWnd, uint UserEventWin32, WaitHandle hEventHandle, uint ConfigIndex)
    {
        Post(() => OnRecvOpen?.Invoke(this, new SIMCONNECT_RECV_OPEN { szApplicationName = "SimConnect stand-in" }));
    }

    public event RecvOpenEventHandler OnRecvOpen;

    public event RecvClientDataEventHandler OnRecvClientData;

    public void MapClientDataNameToID(string szClientDataName, Enum ClientDataID)
    {
        areaNames[Convert.ToUInt32(ClientDataID)] = szClientDataName;
    }

    public void AddToClientDataDefinition(Enum DefineID, uint dwOffset, uint dwSizeOrType, float fEpsilon, uint DatumID)
    {
        definitionSizes[Convert.ToUInt32(DefineID)] = dwOffset + dwSizeOrType;
    }

    public void RegisterStruct<RECV, T>(Enum dwID)
    {
        definitionStructs[Convert.ToUInt32(dwID)] = typeof(T);
    }

    public void SetClientData(Enum ClientDataID, Enum DefineID, SIMCONNECT_CLIENT_DATA_SET_FLAG Flags, uint dwReserved, object pDataSet)
    {
        if (Marshal.SizeOf(pDataSet) > definitionSizes[Convert.ToUInt32(DefineID)])
        {
            throw new ArgumentException("The data is larger than its client data definition.");
        }
        lock (areas)
        {
            areas[areaNames[Convert.ToUInt32(ClientDataID)]] = pDataSet;
        }
    }

    public void RequestClientData(Enum ClientDataID, Enum RequestID, Enum DefineID, SIMCONNECT_CLIENT_DATA_PERIOD Period, SIMCONNECT_CLIENT_DATA_REQUEST_FLAG Flags, uint origin, uint interval, uint limit)
    {
        uint defineId = Convert.ToUInt32(DefineID);
        object data;
        lock (areas)
        {
            areas.TryGetValue(areaNames[Convert.ToUInt32(ClientDataID)], out data);
        }
        data ??= Activator.CreateInstance(definitionStructs[defineId]);
        SIMCONNECT_RECV_CLIENT_DATA received = new SIMCONNECT_RECV_CLIENT_DATA { dwRequestID = Convert.ToUInt32(RequestID), dwDefineID = defineId, dwData = new[] { data } };
        Post(() => OnRecvClientData?.Invoke(this, received));
    }

    // Delivers the messages that have arrived to the receive events
    public void ReceiveMessage()
    {
        while (true)
        {
            Action message;
            lock (messages)
            {
                if (!messages.TryDequeue(out message))
                {
                    return;
                }
            }
            message();
        }
    }

    public void Dispose()
    {
        lock (messages)
        {
            messages.Clear();
        }
    }

    private void Post(Action message)
    {
        lock (messages)
        {
            messages.Enqueue(message);
        }
    }
}
