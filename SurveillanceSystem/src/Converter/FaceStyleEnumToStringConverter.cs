/*
 * Maps FaceStyleEnum values to localized display strings found in the application's resources, and
 * maps those strings back for two-way WPF bindings. Both directions look up the same two resource
 * keys. The round trip holds only while the keys resolve to different strings.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using SurveillanceSystem.Types;
namespace SurveillanceSystem.Converter
{
    public class FaceStyleEnumToStringConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType,
            object parameter, CultureInfo culture)
        {
            FaceStyleEnum valueE = (FaceStyleEnum)value;
            // Stays empty for any enum value without a case below, so such a value shows as blank
            // text.
            string strResource = string.Empty;

            //获取String_FaceColorStyleSeclect_XX            
            switch (valueE)
            {
                case FaceStyleEnum.SELECT_FACESTYLE_BLUE:
                    strResource = (string)Application.Current.FindResource("String_FaceColorStyleSeclect_Blue");
                    break;
                case FaceStyleEnum.SELECT_FACESTYLE_YELLOW:
                    strResource = (string)Application.Current.FindResource("String_FaceColorStyleSeclect_Yellow");
                    break;
            }
            return strResource;
        }

        public object ConvertBack(object value, System.Type targetType,
            object parameter, CultureInfo culture)
        {
            string valueS = (string)value;
            // This is the fallback result: any string that matches neither resource, including
            // null, converts back to the blue style.
            FaceStyleEnum retEnum = FaceStyleEnum.SELECT_FACESTYLE_BLUE;

            string strBlue = (string)Application.Current.FindResource("String_FaceColorStyleSeclect_Blue");
            string strYellow = (string)Application.Current.FindResource("String_FaceColorStyleSeclect_Yellow");

            if (valueS == strBlue)
            {
                retEnum = FaceStyleEnum.SELECT_FACESTYLE_BLUE;
            }
            else if (valueS == strYellow)
            {
                retEnum = FaceStyleEnum.SELECT_FACESTYLE_YELLOW;
            }

            return retEnum;
        }
    }
}
