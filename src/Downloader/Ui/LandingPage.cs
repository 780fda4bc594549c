/*
 * Landing user control that creates its own MainViewModel and uses it as data context.
 */
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;

namespace Downloader.Ui;

public sealed partial class LandingPage : UserControl
{
	public LandingPage()
	{
		InitializeComponent();
		base.DataContext = new MainViewModel();
	}

	private void OnLoaded(object sender, RoutedEventArgs e)
	{
	}
}
