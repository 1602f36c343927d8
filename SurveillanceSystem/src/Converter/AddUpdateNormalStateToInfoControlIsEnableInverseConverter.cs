/*
 * Turns an AddUpdateNormalState into a bool that a binding can use as a control's enabled state:
 * Add gives false, Normal gives true, and Update depends on the converter parameter. The
 * conversion runs one way only, so ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using SurveillanceSystem.Types;

namespace SurveillanceSystem.Converter
{
    class AddUpdateNormalStateToInfoControlIsEnableInverseConverter : IValueConverter
    {
        /// <summary>
        /// 转换状态到是否可用（Add为不可用，Normal为可用，Update需结合parameter：parameter为Update时不可用，为其他值时可用，无parameter时不可用）
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // The value must be a boxed AddUpdateNormalState, or this cast throws
            // InvalidCastException. An enum value that matches no case below keeps the default
            // true.
            AddUpdateNormalState s = (AddUpdateNormalState)value;
            bool result = true;

            switch (s)
            {
                case AddUpdateNormalState.Add:
                    result = false;
                    break;
                case AddUpdateNormalState.Normal:
                    result = true;
                    break;
                case AddUpdateNormalState.Update:
                    if (parameter != null)
                    {
                        // When the parameter is present it must be a string. Only the exact,
                        // case-sensitive text Update disables the control, so a parameter such as
                        // Add or Normal leaves it enabled.
                        string pramameterString = (string)parameter;
                        if (pramameterString == "Update")
                        {
                            result = false;
                        }
                        else
                        {
                            result = true;
                        }
                    }
                    else
                    {
                        result = false;
                    }
                    break;
            }
            return result;
        }
        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
