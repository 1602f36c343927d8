using System.Windows;
using System.Windows.Controls;
using SurveillanceSystem.ViewModels;

namespace SurveillanceSystem.Views
{
    /// <summary>
    /// LoginView.xaml 的交互逻辑
    /// </summary>
    public partial class LoginView : ViewBase
    {
        public LoginView()
        {
            InitializeComponent();
            // The view model's constructor logs in at once in the simple mode and hands on
            // App.loginView as the login window, so it is set before the view model is made.
            App.loginView = this;
            // The view creates its own view model, so a DataContext set from outside is replaced.
            this.DataContext = new LoginViewModel();
        }
    }
}
