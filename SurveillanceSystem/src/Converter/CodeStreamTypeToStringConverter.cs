/*
 * Translates stream types to their localized display text and back, so a combo box can show names
 * while the bound property keeps the enum.
 */
namespace SurveillanceSystem.Converter
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;
    using SurveillanceSystem.Types;

    /// <summary>
    /// 码流类型值转换器
    /// </summary>
    internal class CodeStreamTypeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast throws if the bound value is not a CodeStreamType; a value outside
            // the three cases returns the empty string.
            CodeStreamType cst = (CodeStreamType)value;
            string tmp = string.Empty;
            switch (cst)
            {
                case CodeStreamType.Main:
                    tmp = (string)Application.Current.FindResource("String_MainStream");
                    break;
                case CodeStreamType.SecondaryQCIF:
                    tmp = (string)Application.Current.FindResource("String_SecondStreamQCIF");
                    break;
                case CodeStreamType.SecondaryCIF:
                    tmp = (string)Application.Current.FindResource("String_SecondStreamCIF");
                    break;
            }
            return tmp;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            // Matching is by exact text against the current resource strings, so the display text
            // must be unchanged since Convert produced it.
            string str = (string)value;
            // SecondaryCIF is the fallback: text that matches none of the three strings, null
            // included, comes back as SecondaryCIF.
            CodeStreamType cst = CodeStreamType.SecondaryCIF;
            string strAt0 = (string)Application.Current.FindResource("String_MainStream");
            string strAt1 = (string)Application.Current.FindResource("String_SecondStreamCIF");
            string strAt2 = (string)Application.Current.FindResource("String_SecondStreamQCIF");
            // Example: the text of String_SecondStreamQCIF fails the first two tests, matches
            // strAt2 and returns SecondaryQCIF.
            if (str == strAt0)
            {
                cst = CodeStreamType.Main;
            }
            else if (str == strAt1)
            {
                cst = CodeStreamType.SecondaryCIF;
            }
            else if (str == strAt2)
            {
                cst = CodeStreamType.SecondaryQCIF;
            }
            return cst;
        }
    }
}
