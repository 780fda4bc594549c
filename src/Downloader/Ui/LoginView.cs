/*
 * Code-behind for the sign-in view. It copies the password box into the view model and, when the
 * stored session allows it, fills in the saved email and decoded password, ticks the agreement,
 * shows a notice and starts the login two seconds later. The link handlers open their targets
 * through the shell.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace Downloader.Ui;

public sealed partial class LoginView : UserControl
{
	public LoginView()
	{
		InitializeComponent();
		base.Loaded += OnLoaded;
	}

	private async void OnLoaded(object sender, RoutedEventArgs e)
	{
		LoginViewModel loginViewModel = base.DataContext as LoginViewModel;
		// Set before the early return so the view model can clear the box even when no automatic
		// sign-in follows.
		loginViewModel?.ClearPasswordAction = PasswordInput.Clear;
		if (loginViewModel == null || !UserSession.CanSignInAgain())
		{
			return;
		}
		loginViewModel.Email = UserSession.Email;
		PasswordInput.Password = PasswordCodec.Decode(UserSession.GetEncodedPassword());
		loginViewModel.IsAgreementChecked = true;
		NotificationService.GetInstance().Show(StringResources.Get(1288282705), MessageSeverity.Info);
		// Waits without blocking the UI thread so the notice is visible, then runs LoginCommand
		// with no parameter.
		await Task.Delay(2000);
		loginViewModel.LoginCommand.Execute(null);
	}

	/// <summary>
	/// PasswordBox.Password is not a dependency property and cannot be bound, so each change is
	/// copied into the view model here.
	/// </summary>
	private void OnPasswordChanged(object sender, RoutedEventArgs e)
	{
		LoginViewModel loginViewModel = base.DataContext as LoginViewModel;
		if (loginViewModel != null)
		{
			PasswordBox passwordBox = sender as PasswordBox;
			if (passwordBox != null)
			{
				loginViewModel.Password = passwordBox.Password;
			}
		}
	}

	private void OnUserAgreementNavigate(object sender, RequestNavigateEventArgs e)
	{
		Process.Start(new ProcessStartInfo
		{
			FileName = StringResources.Get(1288282734),
			UseShellExecute = true
		});
		// Handled stops the hyperlink's own navigation once the shell has opened the target.
		e.Handled = true;
	}

	private void OnPrivacyPolicyNavigate(object sender, RequestNavigateEventArgs e)
	{
		Process.Start(new ProcessStartInfo
		{
			FileName = StringResources.Get(1288282641),
			UseShellExecute = true
		});
		e.Handled = true;
	}
}
