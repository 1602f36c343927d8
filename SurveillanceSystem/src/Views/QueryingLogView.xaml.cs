/*
 * Code-behind that gives each log query window a new view model of its own, so separate windows
 * never share query state.
 */
namespace SurveillanceSystem.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using SurveillanceSystem.ViewModels;
    using SurveillanceSystem.Models;

    /// <summary>
    /// QueryingLogView.xaml 的交互逻辑
    /// </summary>
    public partial class QueryingLogView : ViewBase
    {
        public QueryingLogView()
        {
            this.InitializeComponent();
            this.DataContext = new QueryingLogViewModel();
        }
    }
}
