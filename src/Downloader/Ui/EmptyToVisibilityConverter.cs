/*
 * Binding converter that hides an element unless the bound value is a non-empty string; conversion
 * back is refused.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Runtime.CompilerServices;

namespace Downloader.Ui;

public sealed class EmptyToVisibilityConverter : IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		// Any non-string value becomes null through the cast, so it also collapses the element.
		return string.IsNullOrEmpty(value as string) ? Visibility.Collapsed : Visibility.Visible;
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		throw new NotSupportedException();
	}
}
