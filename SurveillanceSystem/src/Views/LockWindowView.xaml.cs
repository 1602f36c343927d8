/*
 * Code-behind for the lock window; it binds to a view model the caller supplies, so caller and
 * window share one state.
 */
namespace SurveillanceSystem.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using SurveillanceSystem.ViewModels;

    /// <summary>
    /// LockWindowView.xaml 的交互逻辑
    /// </summary>
    public partial class LockWindowView : ViewBase
    {
        public LockWindowView(LockWindowViewModel lwvm)
        {
            this.InitializeComponent();
            this.DataContext = lwvm;
        }
    }
}
