/*
 * Turns an AddUpdateNormalState value into the add button's text, read from application resources.
 * Add shows String_Save, while Normal and Update both show String_Add. The binding can only be one
 * way, because ConvertBack throws.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using SurveillanceSystem.Types;
using System.Windows;

namespace SurveillanceSystem.Converter
{
    public class AddUpdateNormalStateToAddButtonContentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is cast straight to the enum, so a null or non-enum value, such as
            // DependencyProperty.UnsetValue, throws here instead of reaching a default.
            SurveillanceSystem.Types.AddUpdateNormalState isUpdate = (SurveillanceSystem.Types.AddUpdateNormalState)value;

            // Stays empty for an enum value outside the three cases below.
            string returnStr = string.Empty;
            switch (isUpdate)
            {
                case SurveillanceSystem.Types.AddUpdateNormalState.Add:
                    {
                        returnStr = (string)Application.Current.FindResource("String_Save");
                        break;
                    }
                case SurveillanceSystem.Types.AddUpdateNormalState.Normal:
                    {
                        returnStr = (string)Application.Current.FindResource("String_Add");
                        break;
                    }
                case SurveillanceSystem.Types.AddUpdateNormalState.Update:
                    {
                        returnStr = (string)Application.Current.FindResource("String_Add");
                        break;
                    }
            }
            return returnStr;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
