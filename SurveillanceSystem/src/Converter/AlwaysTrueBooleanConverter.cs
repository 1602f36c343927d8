/*
 * A WPF binding converter that ignores its input and always yields true; converting back is not
 * supported and throws.
 */
using System;
using System.Windows.Data;

namespace SurveillanceSystem.Converter
{
    class AlwaysTrueBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return true;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
