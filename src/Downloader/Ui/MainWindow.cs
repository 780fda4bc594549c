/*
 * Main window that binds to a new MainViewModel, shows status notifications in a text block, and
 * fades its content in at start and whenever one view model property changes. Once the native
 * window exists, it hooks the window procedure and hands the handle to SimConnectManager; the
 * manager's registered message then triggers ReceiveMessages.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Runtime.CompilerServices;
using System.Windows.Media.Animation;

namespace Downloader.Ui;

public sealed partial class MainWindow : Window
{
	public MainWindow()
	{
		InitializeComponent();
		viewModel = new global::MainViewModel();
		base.DataContext = viewModel;
		NotificationService.GetInstance().Subscribe(OnStatusMessage);
		viewModel.PropertyChanged += OnViewModelPropertyChanged;
		AnimateContent();
	}

	protected HwndSource GetHwndSource()
	{
		return PresentationSource.FromVisual(this) as HwndSource;
	}

	protected override void OnSourceInitialized(EventArgs e)
	{
		// The HwndSource only exists from this point on, so the hook and the attach cannot run in
		// the constructor.
		base.OnSourceInitialized(e);
		GetHwndSource().AddHook(WndProc);
		SimConnectManager.GetInstance().Attach(GetHwndSource().Handle);
	}

	private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
	{
		try
		{
			// Only the manager's message id is acted on, and exceptions are logged and swallowed
			// so none escape into the window procedure.
			if (msg == SimConnectManager.GetInstance().GetMessageId())
			{
				Logger.Debug(StringResources.Get(1288282867), StringResources.Get(1288282769), 65);
				SimConnectManager.GetInstance().ReceiveMessages();
			}
		}
		catch (Exception)
		{
			Logger.Error(StringResources.Get(1288282468), StringResources.Get(1288282769), 71);
		}
		// Returning zero without setting handled lets every message, this one included, continue
		// to default processing.
		return IntPtr.Zero;
	}

	private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		if (e.PropertyName == StringResources.Get(1288285669))
		{
			AnimateContent();
		}
	}

	private void AnimateContent()
	{
		DoubleAnimation fadeIn = new DoubleAnimation
		{
			From = 0.0,
			To = 1.0,
			Duration = TimeSpan.FromMilliseconds(500L),
			FillBehavior = FillBehavior.HoldEnd
		};
		// BeginAnimation replaces any running opacity animation, so each call restarts from fully
		// transparent; HoldEnd keeps the opacity at 1 afterwards.
		ContentHost.BeginAnimation(UIElement.OpacityProperty, fadeIn);
	}

	// Shows the message on the UI thread for its duration
	private void OnStatusMessage(StatusMessage status)
	{
		// InvokeAsync queues the work on the UI thread without blocking whoever published the
		// message.
		base.Dispatcher.InvokeAsync(async delegate
		{
			StatusText.Text = status.Message;
			// Errors show in red, successes in green and every other severity in blue.
			StatusText.Foreground = status.Severity == MessageSeverity.Error ? Brushes.IndianRed : (status.Severity == MessageSeverity.Success ? Brushes.SeaGreen : Brushes.SteelBlue);
			StatusText.Visibility = Visibility.Visible;
			await Task.Delay(status.Duration);
			// Hides only if no newer text replaced this one during the delay. If a 3 s message is
			// followed after 1 s by a different text, the first timer ends while the second text
			// is showing, so that text stays visible.
			if (StatusText.Text == status.Message)
			{
				StatusText.Visibility = Visibility.Collapsed;
			}
		});
	}

	private readonly global::MainViewModel viewModel;
}
