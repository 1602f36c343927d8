/*
 * Supplies the choices for a schedule running-type selector: the same two resource strings that
 * ScheduleRunningTypeToStringConverter recognises, so a picked item converts back to its enum.
 */
namespace SurveillanceSystem.Converter
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// 排程行驶类型列表值转换器
    /// </summary>
    internal class ScheduleRunningTypeToStringsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The bound value is ignored; a new list is built per call, start time first, then
            // running time.
            List<string> lstType = new List<string>();

            string strStartTime = (string)Application.Current.FindResource("String_StartTime");
            string strRunningTime = (string)Application.Current.FindResource("String_RunningTime");
            
            lstType.Add(strStartTime);
            lstType.Add(strRunningTime);

            return lstType;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            // One-way only: writing back throws.
            throw new NotImplementedException();
        }
    }
}
