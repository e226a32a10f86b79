/*
 * Convert and ConvertBack both unbox the incoming value as bool and return it unchanged, so a null
 * value throws NullReferenceException and a non-bool throws InvalidCastException.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace MauiServices.Converters
{
    public class BoolToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool)value;
        }
    }
}
