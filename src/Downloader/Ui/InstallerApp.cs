/*
 * Main lets only the first instance continue, then builds and runs the application. At startup the
 * application opens the log, installs handlers for unhandled exceptions and shows the main window,
 * logging every failure and showing it in a message box.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Threading;

namespace Downloader.Ui;

public sealed partial class InstallerApp : Application
{
	[DllImport("kernel32.dll")]
	private static extern bool AllocConsole();

	protected override void OnStartup(StartupEventArgs e)
	{
		base.OnStartup(e);
		Logger.Open();
		Logger.Info(StringResources.Get(1288276568), StringResources.Get(1288276607), 32);
		// The handlers are attached before the main window exists, so exceptions escaping later UI
		// work reach the log.
		base.DispatcherUnhandledException += OnDispatcherUnhandledException;
		AppDomain.CurrentDomain.UnhandledException += OnDomainUnhandledException;
		try
		{
			new MainWindow().Show();
		}
		catch (Exception ex)
		{
			Logger.Error(StringResources.Get(1288276513) + ex.ToString(), StringResources.Get(1288276607), 47);
			MessageBox.Show(StringResources.Get(1288276679) + ex.Message);
		}
	}

	private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
	{
		Logger.Error(StringResources.Get(1288276636) + e.Exception?.ToString(), StringResources.Get(1288276607), 54);
		MessageBox.Show(StringResources.Get(1288276608) + e.Exception.Message, StringResources.Get(1288276647), MessageBoxButton.OK, MessageBoxImage.Hand);
		// Marking the exception handled keeps the dispatcher running, so the app continues after
		// the message box instead of closing.
		e.Handled = true;
	}

	private void OnDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
	{
		Exception ex = e.ExceptionObject as Exception;
		// ExceptionObject need not be an Exception, so ex may be null, which is why the message
		// uses ex?.Message; this event only reports the error and cannot cancel termination.
		Logger.Error(StringResources.Get(1288276314) + ex, StringResources.Get(1288276607), 62);
		MessageBox.Show(StringResources.Get(1288276346) + ex?.Message, StringResources.Get(1288276647), MessageBoxButton.OK, MessageBoxImage.Hand);
	}

	[STAThread]
	public static void Main()
	{
		// A later instance returns here before any Application exists, so it shows no window.
		if (!StartupGuard.IsFirstInstance())
		{
			return;
		}
		InstallerApp app = new InstallerApp();
		app.InitializeComponent();
		app.Run();
	}
}
