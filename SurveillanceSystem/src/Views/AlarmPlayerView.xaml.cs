/*
 * Alarm video window. It loads its XAML, gives the view model the main play grid's
 * MainPlayViewModel, then binds to the view model.
 */
using System.Windows;
using System.Windows.Controls;

using SurveillanceSystem.Commands;
using SurveillanceSystem.ViewModels;

namespace SurveillanceSystem.Views
{
    /// <summary>
    /// AlarmPlayerView.xaml 的交互逻辑
    /// </summary>
    public partial class AlarmPlayerView : ViewBase
    { 
        public AlarmPlayerView(AlarmPlayerViewModel apvm)
        {
            InitializeComponent();
             
            // Must run before PlayAlarmVideo is called, since that method uses MPVM.
            apvm.MPVM = this.MyMainPlayFrame.DataContext as MainPlayViewModel;

            this.DataContext = apvm; 
        }
    }
}
