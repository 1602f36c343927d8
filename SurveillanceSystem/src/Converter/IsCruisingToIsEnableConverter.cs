/*
 * Enables a control only while the bound PlayFrame's view model is not cruising. A non-PlayFrame
 * value, including null, gives true.
 */
using System;
using SurveillanceSystem.Controls;
using SurveillanceSystem.ViewModels;

namespace SurveillanceSystem.Converter
{
    class IsCruisingToIsEnableConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            PlayFrame frame = value as PlayFrame;
            if (frame != null)
            {
                // The frame's DataContext must be a PlayViewModel here; model is used without a
                // null check.
                PlayViewModel model = frame.DataContext as PlayViewModel;
                return !model.IsCruising;
            }
            return true;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
