/*
 * Maps a CheckPollingState to the disk status icon. Stop, Normal and Error each select one image
 * (stopped, working, error), which is loaded from the application's resources through a pack URI
 * into a new BitmapImage on every call.
 */
using System;
using SurveillanceSystem.Models;
using System.Windows;
using System.Windows.Media.Imaging;

namespace SurveillanceSystem.Converter
{
    class SetPollingDvrHardDiskIsExistInfoConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string uri = string.Empty;
            // The value must be a boxed CheckPollingState; each branch unboxes it again, and any
            // other type fails the cast.
            if ((Types.CheckPollingState)value == Types.CheckPollingState.Stop)
            {
                uri = "pack://application:,,,/SurveillanceSystem;component/Images/disk-stop-state.png";
            }
            else if ((Types.CheckPollingState)value == Types.CheckPollingState.Normal)
            {
                uri = "pack://application:,,,/SurveillanceSystem;component/Images/disk-working-state.png";
            }
            else if ((Types.CheckPollingState)value == Types.CheckPollingState.Error)
            {
                uri = "pack://application:,,,/SurveillanceSystem;component/Images/disk-error-state.png";
            }
            BitmapImage stateImage = new BitmapImage(new Uri(uri));
            return stateImage;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
