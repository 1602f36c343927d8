/*
 * Code-behind for the DVR timing parameters window: it loads the XAML layout, then creates a
 * DvrTimingParameterSetViewModel with no arguments and sets it as the data context that the
 * bindings use.
 */
using System.Windows;
using System.Windows.Controls;
using SurveillanceSystem.ViewModels;
using SurveillanceSystem.Models;
using SurveillanceSystem.Helper;

namespace SurveillanceSystem.Views
{
    /// <summary>
    /// DvrTimingParametersSetView.xaml 的交互逻辑
    /// </summary>
    public partial class DvrTimingParametersSetView : ViewBase
    {
        public DvrTimingParametersSetView()
        {
            InitializeComponent();

            DvrTimingParameterSetViewModel viewModel = new DvrTimingParameterSetViewModel();
            this.DataContext = viewModel;
        }
    }
}
