/*
 * Code-behind for a user control that writes a debug log entry and then loads its XAML-defined
 * content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;

namespace Downloader.Ui;

public sealed partial class DiagnosticsPanel : UserControl
{
	public DiagnosticsPanel()
	{
		Logger.Debug(StringResources.Get(1288288839), StringResources.Get(1288288866), 26);
		InitializeComponent();
	}
}
