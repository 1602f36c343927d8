using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SurveillanceSystem.ViewModels;
using SurveillanceSystem.Models;

namespace SurveillanceSystem.Views
{
    /// <summary>
    /// TaskScheduleView.xaml 的交互逻辑
    /// </summary>
    public partial class TaskScheduleView : ViewBase
    {
        /// <summary>
        /// Takes an existing view model, so the caller decides which instance, and what state, this
        /// screen shares.
        /// </summary>
        public TaskScheduleView(TaskScheduleViewModel tsvm)
        {
            this.InitializeComponent();

            this.DataContext = tsvm;
        }

        /// <summary>
        /// The Windows Forms DateTimePicker cannot bind to a command, so this handler forwards its
        /// event to the view model.
        /// </summary>
        private void DateTimePicker_ValueChanged(object sender, EventArgs e)
        {
            // The command expects the sender at index 0 and the event args at index 1.
            List<object> parameters = new List<object>();
            parameters.Add(sender);
            parameters.Add(e);

            TaskScheduleViewModel viewModel = this.DataContext as TaskScheduleViewModel;

            viewModel.DateTimePickerValueChangedCommand.Execute(parameters);
        }

        /// <summary>
        /// Forwards the task item selection together with the picker's host, so the view model can
        /// show the selected item's start time in the picker.
        /// </summary>
        private void TaskListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The command expects the WindowsFormsHost at index 0 and the event args at index 1.
            List<object> parameters = new List<object>();
            parameters.Add(DateTimePickerWFH);
            parameters.Add(e);

            TaskScheduleViewModel viewModel = this.DataContext as TaskScheduleViewModel;

            viewModel.TaskListViewSelectionChangedCommand.Execute(parameters);
        }
    }
}
