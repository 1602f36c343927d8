/*
 * Sets up the simplified login view by attaching a new SimplyLoginViewModel as its DataContext and
 * then moving keyboard focus to the DNS name text box.
 */
using SurveillanceSystem.ViewModels;
using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace SurveillanceSystem.Views
{
    /// <summary>
    /// Interaction logic for SimplyLoginView.xaml
    /// </summary>
    public partial class SimplyLoginView : ViewBase
    {
        public SimplyLoginView()
        {
            InitializeComponent();
            //绑定ViewModel
            this.DataContext = new SimplyLoginViewModel();
            //默认获得焦点
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
            {
                Keyboard.Focus(TxtDNSName);
            }));
        }
    }
}
