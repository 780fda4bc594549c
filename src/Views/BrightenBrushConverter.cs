/*
 * Produces a lighter copy of a solid brush for one-way bindings; ConvertBack always throws.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;

namespace Downloader.Ui;

public sealed class BrightenBrushConverter : IValueConverter
{
#region Объект

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // исходный цвет (обычно SolidColorBrush)
        if (value is SolidColorBrush brush)
        {
            var color = brush.Color;

            // пример: сделать цвет светлее (+30 каждый компонент)
            byte r = (byte)Math.Min(color.R + 30, 255);
            byte g = (byte)Math.Min(color.G + 30, 255);
            byte b = (byte)Math.Min(color.B + 30, 255);

            return new SolidColorBrush(Color.FromRgb(r, g, b));
        }

        // Gradient brushes, other brush types and non-brush values are returned unchanged.
        return value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
#endregion
}
