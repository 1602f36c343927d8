/*
 * Shows one of two controls depending on whether a schedule's running type equals the localized
 * start-time text. The converter parameter names the control: "StartTime" means the start-time
 * control, and any other parameter means the alternative. A null value is treated like the
 * start-time option.
 */
using System;
using System.Windows.Data;

namespace SurveillanceSystem.Converter
{
    class ScheduleRunningTypeToControlVisibilityConverter : IValueConverter
    {
        #region IValueConvert接口

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string param = (string)parameter;
            if (value == null)
            {
                if (param == "StartTime")
                {
                    return System.Windows.Visibility.Visible;
                }
                return System.Windows.Visibility.Collapsed;
            }
            string valueStr = (string)value;
            // The value is compared with the current String_StartTime resource text. For example,
            // a value equal to it with parameter "StartTime" gives Visible, while any other value
            // with that same parameter gives Collapsed.
            if (valueStr == (string)System.Windows.Application.Current.FindResource("String_StartTime"))
            {
                if (param == "StartTime")
                {
                    return System.Windows.Visibility.Visible;
                }
                return System.Windows.Visibility.Collapsed;
            }
            else
            {
                if (param == "StartTime")
                {
                    return System.Windows.Visibility.Collapsed;
                }
                return System.Windows.Visibility.Visible;
            }
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
