/*
 * Maps a bool binding to visibility the inverse way: true collapses the element, while false or
 * any non-bool value shows it. ConvertBack turns anything other than Visible into true.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Downloader.Ui;

public sealed class BoolToVisibilityConverter : IValueConverter
{
#region Объект

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // true - если уже добавлена программа
        if (value is bool b)
        {
            if (b)
            {
                return Visibility.Collapsed;
            }
            else
            {
                // видно, когда не добавлено
                return Visibility.Visible;
            }
        }

        // Non-bool input, including null, falls through to Visible.
        return Visibility.Visible;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is Visibility vis)
        {
            // Both Collapsed and Hidden give true, so Hidden round-trips to true and then to
            // Collapsed.
            return vis != Visibility.Visible;
        }

        return false;
    }
#endregion
}
