/*
 * Chooses the screen by switching CurrentView between a login view and a main view, raising
 * PropertyChanged on every set. The constructor loads shared state, builds the views, then runs
 * the version check once and again on each session change. Each run picks the view from the
 * session token before awaiting the installed and latest product checks.
 */
using System;
using Downloader.Ui;

public sealed partial class MainViewModel : System.ComponentModel.INotifyPropertyChanged
{
    private readonly LoginViewModel _loginView;
    private readonly PlaceholderHost _placeholderHost;
    private readonly Downloader.Ui.MainViewModel _mainView;

    private object _currentView;
    public MainViewModel()
    {
        // Load the shared services before creating the views
        Logger.Open();
        UpdateManager.LoadCommunityFolders();
        UserSession.Load();
        AccountStartupChecker.LoadSavedConfig();
        ProductCatalog.LoadInstalledRecords();

        _loginView = new LoginViewModel();
        _placeholderHost = new PlaceholderHost();
        _mainView = new Downloader.Ui.MainViewModel();
        // Start with the login view
        CurrentView = _loginView;

        InitializeCheckedVersions();
        UserSession.SessionChanged += InitializeCheckedVersions;
    }
    public object CurrentView
    {
        get => _currentView;
        set
        {
            _currentView = value;
            OnPropertyChanged(nameof(CurrentView));
        }
    }
    public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;

    private async void InitializeCheckedVersions()
    {
        // The main view is set first, but StartAccountRefresh switches back to login when there is
        // no token; the product checks below still run in both cases.
        CurrentView = _mainView;
        StartAccountRefresh();
        try
        {
            // Check installed version
            Logger.Log("Checking installed products", "MainViewModel.InitializeCheckedVersions", 78);
            await ProductCatalog.InitializeAsync();
            Logger.Log("Checking latest versions", "MainViewModel.InitializeCheckedVersions", 81);
            await ProductCatalog.GetLatestVersionAsync();
        }
        catch (Exception ex)
        {
            // Async void gives callers no task to observe, so a failure of either check is logged
            // here instead of propagating.
            Logger.Error("Internal Error: " + ex.Message, "MainViewModel.InitializeCheckedVersions", 86);
        }
    }

    private void OnPropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
    }

    // Shows the login view while nobody is signed in; once somebody is, the products and the account's periodic work
    private void StartAccountRefresh()
    {
        // A null token and an empty token both count as signed out.
        if (string.IsNullOrEmpty(UserSession.Token))
        {
            CurrentView = _loginView;
            return;
        }
        CurrentView = _mainView;
        UpdateChecker.StartTimer();
        // Both tasks are discarded, so these calls run in the background and their failures are
        // not observed here.
        _ = UpdateChecker.CustomerAppCheckIn();
        _ = AccountStartupChecker.LoadBackendConfig();
    }
}
