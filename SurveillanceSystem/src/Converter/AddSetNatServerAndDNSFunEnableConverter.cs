using System;
using SurveillanceSystem.ViewModels;
using SurveillanceSystem.Types;

namespace SurveillanceSystem.Converter
{
    /// <summary>
    /// Turns off the NAT server and DNS functions for P2P (NAT_THROW) logins and turns them on for every other
    /// LoginStyle.
    /// </summary>
    class AddSetNatServerAndDNSFunEnableConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value is cast directly to LoginStyle, so it must be that enum.
            LoginStyle flag = (LoginStyle)value;
            bool isEnable = false;
            if (flag == LoginStyle.NAT_THROW)
            {
                isEnable = false;
            }
            else
            {
                isEnable = true;
            }
            return isEnable;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
