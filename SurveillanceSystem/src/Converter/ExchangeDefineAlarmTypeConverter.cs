/*
 * Converts NewDefinePollingAlarmType values to display text taken from the application's string
 * resources, and converts that text back. Convert maps three named types to their own resource and
 * sends every other value to the external-alarm text. ConvertBack compares the incoming string
 * with the same four resource strings.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using SurveillanceSystem.Helper;
using SurveillanceSystem.Types;

namespace SurveillanceSystem.Converter
{
    /// <summary>
    /// 将由程序定义的报警类型转换为用于显示的类型
    /// </summary>
    class ExchangeDefineAlarmTypeConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType,
            Object parameter, System.Globalization.CultureInfo culture)
        {
            String returnValue = String.Empty;
            // The direct cast requires a boxed NewDefinePollingAlarmType; a null or any other type
            // makes the unboxing throw.
            NewDefinePollingAlarmType type = (NewDefinePollingAlarmType)value;
            if (type == NewDefinePollingAlarmType.DYNAMIC_DETECTION)
            {
                returnValue = (string)App.Current.FindResource("String_DynamicDetection");
            }
            else if (type == NewDefinePollingAlarmType.VIDEO_LOST)
            {
                returnValue = (string)App.Current.FindResource("String_VideoLoss");
            }
            else if (type == NewDefinePollingAlarmType.VIDEO_SHADING)
            {
                returnValue = (string)App.Current.FindResource("String_VideoShading");
            }
            else
            {
                // EXTERNAL_ALARM and any other unlisted value end up here.
                returnValue = (string)App.Current.FindResource("String_OutsideAlarm");
            }

            return returnValue;
        }

        public object ConvertBack(Object value, Type targetTypes,
            Object parameter, System.Globalization.CultureInfo culture)
        {
            String type = (String)value;

            // If the text matches none of the four resources, the enum's default value is
            // returned.
            NewDefinePollingAlarmType ndpat = default(NewDefinePollingAlarmType);
            // The comparison uses exact string equality with the current resource text, so a round
            // trip only works while the same resources are loaded.
            if (type == (string)App.Current.FindResource("String_DynamicDetection"))
            {
                ndpat = NewDefinePollingAlarmType.DYNAMIC_DETECTION;
            }
            else if (type == (string)App.Current.FindResource("String_VideoLoss"))
            {
                ndpat = NewDefinePollingAlarmType.VIDEO_LOST;
            }
            else if (type == (string)App.Current.FindResource("String_VideoShading"))
            {
                ndpat = NewDefinePollingAlarmType.VIDEO_SHADING;
            }
            else if (type == (string)App.Current.FindResource("String_OutsideAlarm"))
            {
                ndpat = NewDefinePollingAlarmType.EXTERNAL_ALARM;
            }

            return ndpat;
        }
    }
}
