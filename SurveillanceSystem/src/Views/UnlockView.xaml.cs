/*
 * Creates the unlock window for one user, binding it to a view model that receives both that user
 * and this window.
 */
using System.Windows;
using System.Windows.Controls;

using SurveillanceSystem.Models;
using SurveillanceSystem.ViewModels;

namespace SurveillanceSystem.Views
{
    /// <summary>
    /// Interaction logic for UnlockView.xaml
    /// </summary>
    public partial class UnlockView : ViewBase
    {
        public UnlockView(User user)
        {
            this.InitializeComponent();
            this.DataContext = new UnlockViewModel(user, this);
        }
    }
}
