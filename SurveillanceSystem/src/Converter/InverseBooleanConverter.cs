/*
 * One-way bool negation for bindings; writing back through it always throws.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace SurveillanceSystem.Converter
{
    /// <summary>
    /// Turns true into false and false into true.
    /// </summary>
    class InverseBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing throws InvalidCastException for a non-bool value and NullReferenceException
            // for null.
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
