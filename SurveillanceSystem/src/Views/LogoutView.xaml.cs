/*
 * Logout window that loads its XAML and binds to the LogoutViewModel passed in.
 */
using System.Windows;
using System.Windows.Controls;

using SurveillanceSystem.ViewModels;

namespace SurveillanceSystem.Views
{
    /// <summary>
    /// LogoutView.xaml 的交互逻辑
    /// </summary>
    public partial class LogoutView : ViewBase
    { 
        public LogoutView(LogoutViewModel lvm)
        {
            InitializeComponent();

            this.DataContext = lvm;
        }
    }
}
