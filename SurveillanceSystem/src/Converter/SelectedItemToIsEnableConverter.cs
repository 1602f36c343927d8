/*
 * Turns the bound selected item into an enabled flag: true only for a Channel or an AlarmInput,
 * false for null or any other type; ConvertBack throws, so it suits one-way bindings.
 */
using System;
using System.Windows.Data;

using SurveillanceSystem.Models;

namespace SurveillanceSystem.Converter
{
    /// <summary>
    /// SelectedItem转换为IsEnable属性
    /// </summary>
    class SelectedItemToIsEnableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return false;
            }
            else
            {
                // The as casts give null instead of throwing for other types, so no exception
                // handling is needed.
                Channel channel = value as Channel;
                AlarmInput input = value as AlarmInput;
                if (channel != null || input != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
