/*
 * Copies a MultiBinding's values, in child-binding order, into a list for use as a command
 * parameter; converting back throws.
 */
namespace SurveillanceSystem.Converter
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// 把MultiBinding的各个值组成命令所需的List&lt;object&gt;参数
    /// </summary>
    internal class ObjectsToListConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A fresh list is made on each call, so the command may keep or change it without
            // touching WPF's array.
            return new List<object>(values);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
