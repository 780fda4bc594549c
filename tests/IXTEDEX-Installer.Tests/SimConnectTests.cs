using Downloader.Ui;
using Microsoft.FlightSimulator.SimConnect;
using static TestSteps;

public class SimConnectTests
{
    private enum Area { Registration = 1, Status = 2 }

    [Fact]
    public async Task Connect_SendsTheRegistration_AndReadsBackTheStatus()
    {
        await SignInAsync("pilot@example.com", "pilot-password");
        var messages = CaptureNotifications();
        // The aircraft's side: it has marked the registration as successful
        var aircraft = new SimConnect("aircraft", IntPtr.Zero, 0, null, 0);
        aircraft.MapClientDataNameToID("IXTEDEX.C919X.UserRegistrationData", Area.Registration);
        aircraft.MapClientDataNameToID("IXTEDEX.C919X.RegistrationStatus", Area.Status);
        aircraft.AddToClientDataDefinition(Area.Status, 0, 4, 0f, 0);
        aircraft.SetClientData(Area.Status, Area.Status, SIMCONNECT_CLIENT_DATA_SET_FLAG.DEFAULT, 0, new PackedHeader { Signature = 2 });

        SimConnectManager.GetInstance().Attach(IntPtr.Zero);
        SimConnectManager.GetInstance().ReceiveMessages();
        SimConnectManager.GetInstance().ReceiveMessages();

        Assert.Contains(messages, m => m.Severity == MessageSeverity.Success && m.Message.Contains("registration"));
        object sent = null;
        aircraft.OnRecvClientData += (sender, data) => sent = data.dwData[0];
        aircraft.RegisterStruct<SIMCONNECT_RECV_CLIENT_DATA, PackedHeader>(Area.Registration);
        aircraft.RequestClientData(Area.Registration, Area.Registration, Area.Registration, SIMCONNECT_CLIENT_DATA_PERIOD.ONCE, SIMCONNECT_CLIENT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
        aircraft.ReceiveMessage();
        Assert.Equal("pilot@example.com", sent.GetType().GetField("Email").GetValue(sent));
        Assert.Equal(NativeMethods.GetMachineCode(), sent.GetType().GetField("MachineCode").GetValue(sent));
    }
}
