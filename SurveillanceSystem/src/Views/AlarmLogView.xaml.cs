/*
 * Code-behind for the alarm log window: the constructor loads the XAML and binds it to the
 * AlarmLogViewModel it is given.
 */
using System.Windows;
using System.Windows.Controls;

using SurveillanceSystem.ViewModels;

namespace SurveillanceSystem.Views
{
    /// <summary>
    /// AlarmLogView.xaml 的交互逻辑
    /// </summary>
    public partial class AlarmLogView : ViewBase
    {
        public AlarmLogView(AlarmLogViewModel alvm)
        {
            this.InitializeComponent();
            this.DataContext = alvm;
        }
    }
}
