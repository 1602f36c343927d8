/*
 * Gives a binding the LinkageAlarmRules collection of the item it is bound to, whether that item
 * is a Channel or an AlarmInput, and null for anything else. It converts one way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace SurveillanceSystem.Converter
{
    class ChannelOrAlarmInputToLinkgaeAlarmRulesConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            Models.Channel channel = value as Models.Channel;
            Models.AlarmInput alarmInput = value as Models.AlarmInput;
            // Channel is tried first. Because both casts use as, a null or unrelated value falls
            // through to the null result.
            if (channel != null)
            {
                return channel.LinkageAlarmRules;
            }
            else if (alarmInput != null)
            {
                return alarmInput.LinkageAlarmRules;
            }
            else
            {
                return null;
            }
        }
        public object ConvertBack(object value, Type targetTypes,
            object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
