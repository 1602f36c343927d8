/*
 * Maps a BehaviorType to a display string from the application's resources and back again. Both
 * directions look up the "String_Play" and "String_Record" resources on every call, so the text
 * follows whatever resource dictionary is currently loaded.
 */
using SurveillanceSystem.Types;
using System;
using System.Windows.Data;

namespace SurveillanceSystem.Converter
{
    class BehaviorTypeToStringConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            BehaviorType argument = (BehaviorType)value;
            string stringvalue = String.Empty;
            // Any BehaviorType other than Play or Record falls through the switch, and the
            // converter returns String.Empty.
            switch (argument)
            {
                case BehaviorType.Play:
                    stringvalue = (string)System.Windows.Application.Current.FindResource("String_Play");
                    break;
                case BehaviorType.Record:
                    stringvalue = (string)System.Windows.Application.Current.FindResource("String_Record");
                    break;
            }
            return stringvalue;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            string argument = (string)value;
            // Play is the fallback, so a string that matches neither resource, including null,
            // converts back to Play.
            BehaviorType type = BehaviorType.Play;
            string argumentFind = (string)System.Windows.Application.Current.FindResource("String_Play");
            if (argument == argumentFind)
            {
                type = BehaviorType.Play;
            }
            else if (argument == ((string)System.Windows.Application.Current.FindResource("String_Record")))
            {
                type = BehaviorType.Record;
            }
            return type;

        }

        #endregion
    }
}
