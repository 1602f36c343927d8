/*
 * Maps a schedule's running type to localized text and back, with RunningTime as the fallback both
 * ways.
 */
namespace SurveillanceSystem.Converter
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;
    using SurveillanceSystem.Types;

    /// <summary>
    /// 排程行驶类型值转换器
    /// </summary>
    internal class ScheduleRunningTypeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast throws on a non-ScheduleRunningType value; any value other than
            // StartTime is shown as the running-time text.
            ScheduleRunningType srt = (ScheduleRunningType)value;
            if (ScheduleRunningType.StartTime == srt)
            {
                return (string)Application.Current.FindResource("String_StartTime");
            }
            else
            {
                return (string)Application.Current.FindResource("String_RunningTime");
            }
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            // Only the start-time text is recognised, so any other string, null included, becomes
            // RunningTime.
            string str = (string)value;
            string strAt0 = (string)Application.Current.FindResource("String_StartTime");
            if (str == strAt0)
            {
                return ScheduleRunningType.StartTime;
            }
            else
            {
                return ScheduleRunningType.RunningTime;
            }
        }
    }
}
