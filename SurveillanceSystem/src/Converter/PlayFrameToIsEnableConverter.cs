/*
 * Reports whether a play frame is in use. It returns false only when the frame's PlayViewModel has
 * neither a channel nor playing info, and true otherwise. The conversion is one-way.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using SurveillanceSystem.Controls;
using SurveillanceSystem.ViewModels;
using SurveillanceSystem.Models;

namespace SurveillanceSystem.Converter
{
    /// <summary>
    /// 将播放画面转换为User的IsEnable
    /// </summary>
    class PlayFrameToIsEnableConverter : IValueConverter
    { 
        public Object Convert(Object value, Type targetType,
            Object parameter, System.Globalization.CultureInfo culture)
        {
            PlayFrame pf = value as PlayFrame;
            if (pf != null)
            {
                PlayViewModel pv = pf.DataContext as PlayViewModel;
                // The frame's DataContext must be a PlayViewModel, because pv is used without a
                // null check.
                if (pv.PlayChannel == null && pv.Pi == null)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                // A null value or a non-frame value counts as enabled.
                return true;
            }
        }

        public object ConvertBack(Object value, Type targetTypes,
            Object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
