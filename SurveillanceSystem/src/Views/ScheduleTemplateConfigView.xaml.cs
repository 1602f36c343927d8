/*
 * Code-behind that loads the schedule template window's XAML and binds it to a
 * ScheduleTemplateConfigViewModel built for the given user, which starts loading that user's
 * templates.
 */
using System.Windows;
using System.Windows.Controls;
using SurveillanceSystem.ViewModels;
using SurveillanceSystem.Models;

namespace SurveillanceSystem.Views
{
    /// <summary>
    /// ScheduleTemplateConfigView.xaml 的交互逻辑
    /// </summary>
    public partial class ScheduleTemplateConfigView : ViewBase
    {
        public ScheduleTemplateConfigView(User user)
        {
            this.InitializeComponent();

            this.DataContext = new ScheduleTemplateConfigViewModel(user);
        }
    }
}
