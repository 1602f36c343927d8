/*
 * Shows any bound object as its ToString text and null as an empty string, so the target never
 * receives null; it works one way only, since ConvertBack throws NotSupportedException.
 */
using System;
using System.Windows.Data;

namespace SurveillanceSystem.Converter
{
    /// <summary>
    /// 对象转换为字符串的公共转换器
    /// </summary>
    class ObjectToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return string.Empty;
            }
            else
            {
                return value.ToString();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
