/*
 * Code-behind for the video manager view. It takes its view model from the caller, hands that view
 * model the embedded play frame's view model, and presets three pairs of start and end date-time
 * pickers to cover the current day. A mouse press on a data grid cell is forwarded to the view
 * model's command.
 */
using SurveillanceSystem.Commands;
using SurveillanceSystem.Types;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace SurveillanceSystem.Views
{
    /// <summary>
    /// VideoManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class VideoManagerView : ViewBase
    {
        #region Constructor
        /// <summary>
        /// 设置界面构造函数
        /// </summary>
        public VideoManagerView(Object dataContext)
        {
            InitializeComponent();
            this.DataContext = dataContext;
            // The view model reaches the play frames through the embedded frame's view model, as
            // AlarmPlayerView does; it must be set after InitializeComponent has built the frame.
            (dataContext as ViewModels.VideoManagerViewModel).MPVM = MainPlayFrame.DataContext as ViewModels.MainPlayViewModel;

            #region 初始化

            // The pickers are Windows Forms controls hosted in WindowsFormsHost elements, so each
            // one is reached through its host's Child. Each pair is set to run from 00:00:00 to
            // 23:59:59 of today, covering the whole day.
            System.Windows.Forms.DateTimePicker d;
            d = WindowsFormsHostDateTimePickerStartTime.Child as System.Windows.Forms.DateTimePicker;
            System.Windows.Forms.DateTimePicker s;
            s = WindowsFormsHostDateTimePickerEndTime.Child as System.Windows.Forms.DateTimePicker;
            d.Value = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
            s.Value = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59);

            d = WindowsFormsHostDateTimePickerStartTime1.Child as System.Windows.Forms.DateTimePicker;
            s = WindowsFormsHostDateTimePickerEndTime1.Child as System.Windows.Forms.DateTimePicker;
            d.Value = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
            s.Value = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59);

            d = WindowsFormsHostDateTimePickerStartTime2.Child as System.Windows.Forms.DateTimePicker;
            s = WindowsFormsHostDateTimePickerEndTime2.Child as System.Windows.Forms.DateTimePicker;
            d.Value = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
            s.Value = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59);
       

            #endregion
        }
        #endregion

        #region Methods
        private void DataGridCell_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ViewModels.VideoManagerViewModel vm =
                this.DataContext as ViewModels.VideoManagerViewModel;
            // The command receives a list with the sender at index 0 and the event args at index
            // 1. It runs in the preview phase, before the cell handles the press itself.
            List<Object> param = new List<object>();
            param.Add(sender);
            param.Add(e);
            vm.PreviewMouseLeftButtonDownOnCellCommand.Execute(param);
        }
        #endregion
    }
}
