/*
 * Value converter that shortens a string longer than MaxLength (50 by default) for display;
 * ConvertBack throws because it is one-way only. Long paths containing either of two resource
 * strings are split into segments. They become their first segment, a marker and the file name, or
 * the file name alone. Any other long string keeps its last characters behind the marker.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Runtime.CompilerServices;

namespace Downloader.Ui;

public sealed class PathTruncateConverter : IValueConverter
{
	public int MaxLength
	{
		get
		{
			return maxLength;
		}
		set
		{
			maxLength = value;
		}
	}

	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		if (!(value is string path))
		{
			return value;
		}
		if (string.IsNullOrEmpty(path))
		{
			return value;
		}
		if (path.Length <= MaxLength)
		{
			return path;
		}
		if (path.Contains(StringResources.Get(1288277870)) || path.Contains(StringResources.Get(1288277862)))
		{
			string[] parts = path.Split(new char[2]
			{
				'\\',
				'/'
			}, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length > 1)
			{
				string fileName = parts[parts.Length - 1];
				string firstPart = parts[0];
				// Room left for the first segment after the file name and 3 more characters.
				// Example: MaxLength 50 and a 20-character file name leave 27, so a 30-character
				// first segment is cut to 27. If the first segment already fits, the file name
				// alone is returned when it fits.
				int available = MaxLength - fileName.Length - 3;
				if (available > 0 && firstPart.Length > available)
				{
					return firstPart.Substring(0, available) + StringResources.Get(1288277790) + fileName;
				}
				if (fileName.Length <= MaxLength)
				{
					return fileName;
				}
			}
		}
		if (path.Length <= MaxLength)
		{
			return path;
		}
		// Keeps the last MaxLength - 3 characters: an 80-character path with the default 50 keeps
		// the text from index 33, the final 47 characters.
		return StringResources.Get(1288277790) + path.Substring(path.Length - MaxLength + 3);
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		throw new NotSupportedException();
	}

	private int maxLength = 50;
}
