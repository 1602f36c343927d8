/*
 * Maps an integer alarm status to a channel icon for WPF binding: status 2 gives one image, every
 * other value gives the normal image, and converting back is refused.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace SurveillanceSystem.Converter
{
    class SetPollingAlarmTypeOneChanInfoImgConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string imagePath = string.Empty;
            // The bound value must be a boxed int, because unboxing null or any other type throws
            // here.
            int alarmStatus = (int)value;
            if (alarmStatus == 2)
            {                
                imagePath = "pack://application:,,,/SurveillanceSystem;component/Images/chanArmYellowl.png";
            }
            else
            {               
                imagePath = "pack://application:,,,/SurveillanceSystem;component/Images/chanNormal.png";
            }
            // A new BitmapImage is built from the pack URI on every call.
            return new BitmapImage(new Uri(imagePath));
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
