/*
 * Code-behind that gives the colour configuration window its own new view model once the XAML is
 * loaded.
 */
namespace SurveillanceSystem.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using SurveillanceSystem.ViewModels;

    /// <summary>
    /// ColorConfigView.xaml 的交互逻辑
    /// </summary>
    public partial class ColorConfigView : ViewBase
    {
        public ColorConfigView()
        {
            this.InitializeComponent();
            this.DataContext = new ColorConfigViewModel();
        }
    }
}
