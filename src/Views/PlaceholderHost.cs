/*
 * Empty internal class with no members and no behavior.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Downloader.Ui;

internal sealed class PlaceholderHost
{
}
