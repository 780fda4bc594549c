/*
 * Converts a current and maximum pair from a multi-binding into a percentage, in one direction
 * only.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Downloader.Ui;

public sealed class PercentConverter : IMultiValueConverter
{
	public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
	{
		// A wrong value count, non-double values or a maximum of zero or less give 0.0, e.g. 25
		// and 200 give 12.5.
		if (values.Length == 2 && values[0] is double current && values[1] is double maximum && maximum > 0.0)
		{
			return current / maximum * 100.0;
		}
		return 0.0;
	}

	public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
	{
		throw new NotSupportedException();
	}
}
