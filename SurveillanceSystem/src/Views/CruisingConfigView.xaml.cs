/*
 * Code-behind for the cruising setup window: the constructor builds the XAML tree and then sets
 * the given CruisingConfigViewModel as the data context for all its bindings.
 */
using System.Windows;
using System.Windows.Controls;

using SurveillanceSystem.Controls;
using SurveillanceSystem.ViewModels;

namespace SurveillanceSystem.Views
{
    /// <summary>
    /// CruisingConfigView.xaml 的交互逻辑
    /// </summary>
    public partial class CruisingConfigView : ViewBase
    {        
        public CruisingConfigView(CruisingConfigViewModel ccvm)
        {
            this.InitializeComponent();
            this.DataContext = ccvm;
        }
    }
}
