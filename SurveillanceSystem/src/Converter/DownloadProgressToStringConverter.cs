/*
 * Formats an integer download progress as percentage text, with -1 meaning there is nothing to
 * show.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace SurveillanceSystem.Converter
{
    /// <summary>
    /// 将下载进度转成文字，并且是百分比的形式。
    /// </summary>
    class DownloadProgressToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int progress = (int)value;
            // -1 marks the no-progress state and gives blank text; every other value is formatted
            // unchanged, even outside 0 to 100.
            if (progress == -1)
            {
                return string.Empty;
            }
            // For example, 45 becomes "45%".
            return string.Format("{0}%", progress);
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
