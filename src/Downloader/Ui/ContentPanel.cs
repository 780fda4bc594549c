/*
 * Code-behind for a user control whose layout comes from its markup.
 */
using System.Windows.Controls;
using System.Runtime.CompilerServices;

namespace Downloader.Ui;

public sealed partial class ContentPanel : UserControl
{
	public ContentPanel()
	{
		InitializeComponent();
	}
}
