/*
 * Multi-value converter that turns a received and a total byte count into one size text, in
 * gigabytes when the total reaches 1,024 MB and in megabytes otherwise; it is one-way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Runtime.CompilerServices;

namespace Downloader.Ui;

public sealed class ProgressSizeConverter : IMultiValueConverter
{
	public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
	{
		if (values.Length >= 2)
		{
			// Both values must be boxed doubles; integers, null, unset values or fewer than two
			// values give an empty string.
			if (values[0] is double received)
			{
				if (values[1] is double total)
				{
					double receivedMb = received / 1048576.0;
					double totalMb = total / 1048576.0;
					// Example: a total of 2,147,483,648 bytes is 2,048 MB, so both numbers are
					// divided again by 1,024 and the total shows as 2.
					if (totalMb >= 1024.0)
					{
						return (receivedMb / 1024.0).ToString(StringResources.Get(1288277847)) + StringResources.Get(1288277836) + (totalMb / 1024.0).ToString(StringResources.Get(1288277847)) + StringResources.Get(1288277826);
					}
					return receivedMb.ToString(StringResources.Get(1288277847)) + StringResources.Get(1288277836) + totalMb.ToString(StringResources.Get(1288277847)) + StringResources.Get(1288277880);
				}
			}
		}
		return string.Empty;
	}

	public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
	{
		throw new NotSupportedException();
	}
}
