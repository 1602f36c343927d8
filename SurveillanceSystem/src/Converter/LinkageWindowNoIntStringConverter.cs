/*
 * Converts window numbers for display and back. -1 shows as the automatic resource string, 0 shows
 * as the null resource string, and any other integer shows as its own digits. ConvertBack reverses
 * this by comparing the text with the same two resource strings before it falls back to integer
 * parsing.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace SurveillanceSystem.Converter
{
    class LinkageWindowNoIntStringConverter : IValueConverter
    {
        /// <summary>
        /// 转换窗口号为string "自动","无"
        /// </summary>
        /// <param name="value">窗口值</param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, System.Type targetType,
            object parameter, CultureInfo culture)
        {
            int valueI = (int)value;

            if (valueI == -1)
            {
                return (string)Application.Current.FindResource("String_Automatic");
            }
            else if (valueI == 0)
            {
                return (string)Application.Current.FindResource("String_Null");
            }
            return valueI.ToString();
        }

        /// <summary>
        /// 转换回来
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetTypes"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, System.Type targetTypes,
            object parameter, CultureInfo culture)
        {
            string valueS = (string)value;
            string strAutomatic = (string)Application.Current.FindResource("String_Automatic");
            string strNull = (string)Application.Current.FindResource("String_Null");

            // Checked after both resource lookups, so a null value still triggers them. A null
            // input yields an empty string rather than an integer.
            if (value == null)
            {
                return string.Empty;
            }
            if (valueS == strAutomatic)
            {
                return -1;
            }
            else if (valueS == strNull)
            {
                return 0;
            }

            // Text that matches neither resource must be a plain integer. For example, "3" returns
            // 3, while non-numeric text makes int.Parse throw FormatException.
            return int.Parse(valueS);
        }
    }
}
