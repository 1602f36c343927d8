/*
 * Shows the user manager view, bound to a new UserManagerViewModel of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using SurveillanceSystem.ViewModels;
namespace SurveillanceSystem.Views
{
    public partial class UserManagerView : SurveillanceSystem.Views.ViewBase
    {
        public UserManagerView()
        {
            InitializeComponent();
            this.DataContext = new UserManagerViewModel();
        }
    }
}
