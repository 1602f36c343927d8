/*
 * Video schedule window. It loads its XAML first, because the seven day canvases defined there are
 * passed, Sunday to Saturday, into the VideoProgramConfigViewModel together with the user and
 * device list.
 */
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;

using SurveillanceSystem.Models;
using SurveillanceSystem.ViewModels;

namespace SurveillanceSystem.Views
{
    /// <summary>
    /// VideoProgramConfigView.xaml 的交互逻辑
    /// </summary>
    public partial class VideoProgramConfigView : ViewBase
    { 
        public VideoProgramConfigView(User user, ObservableCollection<Device> devices)
        {
            // The day canvases exist only after this call, so it must come before the view model
            // is built.
            InitializeComponent();

            this.DataContext = new VideoProgramConfigViewModel(user, devices,
                this.SundayCanvas,
                this.MondayCanvas,
                this.TuesdayCanvas,
                this.WednesdayCanvas,
                this.ThursdayCanvas,
                this.FridayCanvas,
                this.SaturdayCanvas);
        }
    }
}
