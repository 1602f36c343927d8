using System;
using System.Windows.Data;
using System.Globalization;
using SurveillanceSystem.Types;

namespace SurveillanceSystem.Converter
{
    /// <summary>
    /// Checked when the bound code stream type is the one given as ConverterParameter.
    /// </summary>
    class CodeStreamTypeToIsCheckedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (CodeStreamType)value == (CodeStreamType)parameter;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
