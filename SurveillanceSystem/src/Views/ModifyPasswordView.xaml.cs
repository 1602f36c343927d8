/*
 * Shows the password-change view and binds it to the view model supplied by whoever creates it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using SurveillanceSystem.ViewModels;
namespace SurveillanceSystem.Views
{
    /// <summary>
    /// ModifyPasswordView.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyPasswordView : ViewBase
    {
        public ModifyPasswordView(ModifyPasswordViewModel mpvm)
        {
            InitializeComponent();
            this.DataContext = mpvm;
        }
    }
}
