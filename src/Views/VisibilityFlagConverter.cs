/*
 * Shows an element only when the bound value is true. Otherwise IsInverted picks between
 * Collapsed, which frees the layout space, and Hidden, which keeps it.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Downloader.Ui;

public sealed class VisibilityFlagConverter : IValueConverter
{
    private bool _invertAvailability;

    public bool IsInverted
    {
        get => _invertAvailability;
        set => _invertAvailability = value;
    }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is bool installed && installed)
        {
            return Visibility.Visible;
        }

        // Null and non-bool values also land here.
        return IsInverted ? Visibility.Collapsed : Visibility.Hidden;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is Visibility vis)
        {
            // Hidden and Collapsed both map back to false.
            return vis == Visibility.Visible; // true -> Visible
        }

        return false;
    }
}
