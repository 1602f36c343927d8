/*
 * Shows a single-play view whose view model is given its MainPlayFrame.
 */
using SurveillanceSystem.Controls;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Animation;
using SurveillanceSystem.ViewModels;
namespace SurveillanceSystem.Views
{
    /// <summary>
    /// SinglePlayView.xaml 的交互逻辑
    /// </summary>
    public partial class SinglePlayView : SurveillanceSystem.Views.ViewBase
    {
        public SinglePlayView()
        {
            InitializeComponent();
            // InitializeComponent creates MainPlayFrame, so the view model is built afterwards.
            DataContext = new SinglePlayViewModel(MainPlayFrame);
        }
    }
}
