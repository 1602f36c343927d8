/*
 * Decides from an AddUpdateNormalState value whether the add button is enabled. The button is
 * disabled only in Update and is enabled in Add and Normal. The binding can only be one way,
 * because ConvertBack throws.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using SurveillanceSystem.Types;
using System.Windows;

namespace SurveillanceSystem.Converter
{
    public class AddUpdateNormalStateToAddButtonIsEnableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This is a direct cast, so a null or non-enum value throws before it reaches the
            // switch.
            SurveillanceSystem.Types.AddUpdateNormalState isUpdate = (SurveillanceSystem.Types.AddUpdateNormalState)value;

            // Starts as true, so an enum value outside the three cases leaves the button enabled.
            bool returnBool = true;
            switch (isUpdate)
            {
                case SurveillanceSystem.Types.AddUpdateNormalState.Add:
                    {
                        returnBool = true;
                        break;
                    }
                case SurveillanceSystem.Types.AddUpdateNormalState.Normal:
                    {
                        returnBool = true;
                        break;
                    }
                case SurveillanceSystem.Types.AddUpdateNormalState.Update:
                    {
                        returnBool = false;
                        break;
                    }
            }
            return returnBool;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
