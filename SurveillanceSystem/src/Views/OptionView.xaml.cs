/*
 * Options window that wraps the given Option in a new OptionViewModel and binds to it after
 * loading its XAML. The view model is built before InitializeComponent runs.
 */
using System.Windows;
using System.Windows.Controls;

using SurveillanceSystem.Models;
using SurveillanceSystem.ViewModels;
using SurveillanceSystem.Helper;

namespace SurveillanceSystem.Views
{
    /// <summary>
    /// OptionView.xaml 的交互逻辑
    /// </summary>
    public partial class OptionView : ViewBase
    {
        public OptionView( Option option)
        {
            OptionViewModel ovm = new OptionViewModel(option);

            InitializeComponent();

            this.DataContext = ovm;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
          
        }
    }
}
