/*
 * Code-behind for the volume configuration view: it loads the XAML and sets a new
 * VolumeConfigViewModel as its data context.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using SurveillanceSystem.Models;
using SurveillanceSystem.ViewModels;

namespace SurveillanceSystem.Views
{
    /// <summary>
    /// Interaction logic for VolumeConfigView.xaml
    /// </summary>
    public partial class VolumeConfigView : ViewBase
    {
        public VolumeConfigView()
        {
            InitializeComponent();
            this.DataContext = new VolumeConfigViewModel();
        }
    }
}
