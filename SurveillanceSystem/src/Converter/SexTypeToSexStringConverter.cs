/*
 * Converts a SexType to its localized label and back. Male is tested explicitly, and every other
 * case falls to Female in both directions.
 */
using SurveillanceSystem.Types;
using System;
using System.Windows.Data;

namespace SurveillanceSystem.Converter
{
    class SexTypeToSexStringConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            SexType argument = (SexType)value;
            // Every SexType value other than Male, including any other defined member, is shown as
            // the female string.
            if (argument == SexType.Male)
            {
                return (string)System.Windows.Application.Current.FindResource("String_Male");
            }
            else
            {
                return (string)System.Windows.Application.Current.FindResource("String_Female");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string argument = (string)value;
            string baseValue = (string)System.Windows.Application.Current.FindResource("String_Male");
            // Only an exact match with the male resource gives Male. Null or any other text, even
            // unexpected text, converts back to Female.
            if (argument == baseValue)
            {
                return SexType.Male;
            }
            else
            {
                return SexType.Female;
            }
        }

        #endregion
    }
}
