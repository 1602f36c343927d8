/*
 * Builds the list of stream choices shown to the user from localized resources: the main stream,
 * then the second stream in CIF, then in QCIF.
 */
using System;
using System.Windows.Data;
using System.Collections.ObjectModel;

namespace SurveillanceSystem.Converter
{
    class CodeStreamTypeToStringsConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The bound value is never read, and a new collection is built on each call, so every
            // target gets its own list.
            ObservableCollection<string> result = new ObservableCollection<string>();
            string string0 = (string)System.Windows.Application.Current.FindResource("String_MainStream");
            string string1 = (string)System.Windows.Application.Current.FindResource("String_SecondStreamCIF");
            string string2 = (string)System.Windows.Application.Current.FindResource("String_SecondStreamQCIF");
            result.Add(string0);
            result.Add(string1);
            result.Add(string2);
            return result;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Conversion runs one way only; a two-way binding on this converter throws here.
            throw new NotImplementedException();
        }

        #endregion
    }
}
