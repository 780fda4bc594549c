using Downloader.Ui;
using static TestSteps;

public class AccountTests
{
    private static string SessionFile => Path.Combine(MachineIdentity.DataFolder, "session.json");

    private static LoginViewModel Form(string email, string password, bool agreed) =>
        new LoginViewModel { Email = email, Password = password, IsAgreementChecked = agreed };

    [Fact]
    public async Task LoginCommand_WithRightPassword_StoresTheSessionWithoutThePlainPassword()
    {
        UserSession.SignOut();
        var messages = CaptureNotifications();
        int changes = 0;
        UserSession.SessionChanged += () => changes++;

        Form("pilot@example.com", "pilot-password", true).LoginCommand.Execute(null);

        await WaitFor(() => UserSession.Token != null);
        Assert.Equal("pilot@example.com", UserSession.Email);
        Assert.Contains(messages, m => m.Severity == MessageSeverity.Success);
        Assert.True(changes > 0);
        string saved = File.ReadAllText(SessionFile);
        Assert.Contains("pilot@example.com", saved);
        Assert.DoesNotContain("pilot-password", saved);
    }

    [Theory]
    [InlineData("", "pilot-password", true, MessageSeverity.Info)]
    [InlineData("pilot@example.com", "pilot-password", false, MessageSeverity.Info)]
    [InlineData("pilot@example.com", "wrong-password", true, MessageSeverity.Error)]
    public async Task LoginCommand_RefusesAndDoesNotSignIn(string email, string password, bool agreed, MessageSeverity expected)
    {
        UserSession.SignOut();
        var messages = CaptureNotifications();
        LoginViewModel form = Form(email, password, agreed);

        form.LoginCommand.Execute(null);

        await WaitFor(() => messages.Count > 0);
        Assert.Equal(expected, messages[0].Severity);
        Assert.Null(UserSession.Token);
        if (expected == MessageSeverity.Error)
        {
            Assert.Equal(string.Empty, form.Email);
            Assert.False(form.IsAgreementChecked);
        }
    }

    [Fact]
    public async Task SavedSession_LoadsBackAndDecodesThePassword()
    {
        await SignInAsync("pilot@example.com", "pilot-password");
        string saved = File.ReadAllText(SessionFile);
        UserSession.SignOut();
        File.WriteAllText(SessionFile, saved);

        UserSession.Load();

        Assert.True(UserSession.CanSignInAgain());
        Assert.Equal("pilot@example.com", UserSession.Email);
        Assert.Equal("pilot-password", PasswordCodec.Decode(UserSession.GetEncodedPassword()));
        Assert.Equal("pilot-password", UserSession.GetPassword());
    }

    [Fact]
    public async Task LogoutCommand_ClearsTheSessionAndItsFile()
    {
        await SignInAsync("pilot@example.com", "pilot-password");
        bool changed = false;
        UserSession.SessionChanged += () => changed = true;

        new SupportViewModel().LogoutCommand.Execute(null);

        Assert.True(changed);
        Assert.Null(UserSession.Token);
        Assert.False(UserSession.CanSignInAgain());
        Assert.False(File.Exists(SessionFile));
    }

    [Fact]
    public async Task LoadBackendConfig_ChecksTheBackendVersion_AndFailsClosedWhenUnreachable()
    {
        await AccountStartupChecker.LoadBackendConfig();
        Assert.Equal("1.0.0", AccountStartupChecker.GetBackendVersion());
        Assert.True(AccountStartupChecker.IsCompatible());

        Environment.SetEnvironmentVariable("IXTEDEX_BACKEND_URL", "http://127.0.0.1:9");
        try
        {
            await AccountStartupChecker.LoadBackendConfig();
        }
        finally
        {
            Environment.SetEnvironmentVariable("IXTEDEX_BACKEND_URL", TestBackend.Server.BaseAddress);
        }
        Assert.Equal(string.Empty, AccountStartupChecker.GetBackendVersion());
        Assert.False(AccountStartupChecker.IsCompatible());
    }

    [Fact]
    public async Task CustomerAppCheckIn_IsRefusedUntilTheBackendRecordsOne()
    {
        Assert.False(await RemoteApi.CustomerAppCheckInAsync("captain@example.com", "captain-password"));
        TestBackend.Server.RecordCheckIn("captain@example.com");
        Assert.True(await RemoteApi.CustomerAppCheckInAsync("captain@example.com", "captain-password"));
        Assert.False(await RemoteApi.CustomerAppCheckInAsync("captain@example.com", "wrong-password"));
    }

    [Fact]
    public void Notifications_ReachSubscribersWithTheirSeverityAndDuration()
    {
        var messages = CaptureNotifications();

        NotificationService.GetInstance().Show("Saved", MessageSeverity.Success);
        NotificationService.GetInstance().Show("Failed", MessageSeverity.Error, TimeSpan.FromSeconds(5.0));

        Assert.Equal(new[] { "Saved", "Failed" }, messages.Select(m => m.Message));
        Assert.Equal(TimeSpan.FromSeconds(3.0), messages[0].Duration);
        Assert.Equal(MessageSeverity.Error, messages[1].Severity);
        Assert.Equal(TimeSpan.FromSeconds(5.0), messages[1].Duration);
    }
}
