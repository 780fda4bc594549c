using System;
using System.Windows;
using System.Windows.Data;

public sealed class BoolToStringConverter : IValueConverter
{
    public BoolToStringConverter()
    {
    }
    public object Convert(
        object value,
        Type targetType,
        object param,
        System.Globalization.CultureInfo culture)
    {
        if (value is bool isActive)
        {
            string color = isActive
                ? ""
                : "";
            return "M 0,0 H 10 V 10 H 0 Z " + color;
        }
        return DependencyProperty.UnsetValue;
    }
    public object ConvertBack(
        object value,
        Type targetType,
        object param,
        System.Globalization.CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
