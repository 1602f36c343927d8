/*
 * Supplies the fixed list of behavior names for a selector, read from application resources.
 */
namespace SurveillanceSystem.Converter
{
    using System;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// 根据行为类型获取行为字符串
    /// </summary>
    internal class BehaviorTypeToStringsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The bound value is ignored; each call builds a new collection holding the play text,
            // then the record text.
            ObservableCollection<string> behaviors = new ObservableCollection<string>();

            // FindResource throws if either key is missing from the application resources.
            string play = (string)Application.Current.FindResource("String_Play");
            string record = (string)Application.Current.FindResource("String_Record");

            behaviors.Add(play);
            behaviors.Add(record);

            return behaviors;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            // One-way only: any binding that writes back throws.
            throw new NotImplementedException();
        }
    }
}
