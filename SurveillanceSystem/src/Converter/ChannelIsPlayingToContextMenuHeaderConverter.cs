using System;
using System.Windows.Data;
using System.Globalization;

using System.Windows;

namespace SurveillanceSystem.Converter
{
    class ChannelIsPlayingToContextMenuHeaderConverter : IValueConverter
    {
        /// <summary>
        /// A channel that is not playing (false) offers the play caption and a playing one the
        /// stop caption.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool isPlaying = (bool)value;

            string strHeader = string.Empty;
            if (!isPlaying)
            {
                strHeader = (string)Application.Current.FindResource("String_Play");
            }
            else
            {
                strHeader = (string)Application.Current.FindResource("String_Stop");
            }

            return strHeader;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
