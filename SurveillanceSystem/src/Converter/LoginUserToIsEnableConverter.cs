/*
 * Enables a bound control only when the logged-in user's login name is exactly "admin", so the
 * view can gate admin-only features on the user object.
 */
using SurveillanceSystem.Models;
using System;
using System.Globalization;
using System.Windows.Data;

namespace SurveillanceSystem.Converter
{
    class LoginUserToIsEnableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            User loginUser = value as User;
            // Ordinal, case-sensitive equality, so "Admin" or "ADMIN" gives false.
            if (loginUser.LoginName == "admin")
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
