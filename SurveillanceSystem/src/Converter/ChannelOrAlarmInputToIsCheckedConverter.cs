/*
 * Maps a bound Channel or AlarmInput to a check state taken from HasNoAllDayTemplate on its
 * MyArmingProgram. Any other value, null included, gives null, which is the indeterminate value of
 * IsChecked. The binding can only be one way.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;
using SurveillanceSystem.Models;
using SurveillanceSystem.Helper;

namespace SurveillanceSystem.Converter
{
    class ChannelOrAlarmInputToIsCheckedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            SurveillanceSystem.Models.Channel channel = value as SurveillanceSystem.Models.Channel;
            SurveillanceSystem.Models.AlarmInput alarmInput = value as SurveillanceSystem.Models.AlarmInput;

            if (channel != null)
            {
                // MyArmingProgram is read without a null check, so it must be set on every Channel
                // or AlarmInput that reaches this converter.
                return channel.MyArmingProgram.HasNoAllDayTemplate;
            }
            if (alarmInput != null)
            {
                return alarmInput.MyArmingProgram.HasNoAllDayTemplate;
            }

            return null;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
