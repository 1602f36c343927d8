/*
 * Code-behind for the simple add-device view. It builds the XAML, binds a SimplyAddDeviceViewMode
 * made from the given user and device collection, then queues keyboard focus for the address box.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Input;
using SurveillanceSystem.Models;
using SurveillanceSystem.ViewModels;

namespace SurveillanceSystem.Views
{
    /// <summary>
    /// SimplyAddDeviceView.xaml 的交互逻辑
    /// </summary>
    public partial class SimplyAddDeviceView : ViewBase
    {
        public SimplyAddDeviceView(User user, ObservableCollection<Device> Devices)
        {
            InitializeComponent();
            DataContext = new SimplyAddDeviceViewMode(user,Devices);
            //让地址输入框获得焦点
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                // This runs at Background priority, which is below Loaded and Render, so the text
                // box has been laid out before it takes focus.
                Keyboard.Focus(TxtDNSName);
            }));
        }
    }
}
