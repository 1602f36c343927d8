/*
 * Code-behind for the alarm configuration screen. The constructor loads the XAML, then hands the
 * user, the devices, the alarm rule and the seven day canvases to a new AlarmConfigViewModel set
 * as DataContext. A cell mouse-down handler forwards its sender and event args to the view model's
 * cell command.
 */
using SurveillanceSystem.Controls;
using SurveillanceSystem.Models;
using SurveillanceSystem.ViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SurveillanceSystem.Views
{
    /// <summary>
    /// AlarmConfigView.xaml 的交互逻辑
    /// </summary>
    public partial class AlarmConfigView : ViewBase
    {
        #region 构造函数

        public AlarmConfigView(User loginUser, ObservableCollection<Device> devices, AlarmRule myAlarmRule)
        {
            // Must run first: the named canvases are fields filled in by InitializeComponent, so
            // passing them earlier would hand the view model null references.
            InitializeComponent();
            //基于不变的devices和myAlarmRule构造型ViewModel
            this.DataContext = new AlarmConfigViewModel(
                                                            loginUser,
                                                            devices,
                                                            myAlarmRule,
                                                            SundayCanvas,
                                                            MondayCanvas,
                                                            TuesdayCanvas,
                                                            WednesdayCanvas,
                                                            ThursdayCanvas,
                                                            FridayCanvas,
                                                            SaturdayCanvas);
        }
        #endregion

        /// <summary>
        /// The handler reads DataContext on each click, so it always reaches the current view
        /// model. The list holds sender at index 0 and the event args at index 1, the order the
        /// command must unpack.
        /// </summary>
        private void DataGridCell_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            AlarmConfigViewModel viewModel = this.DataContext as AlarmConfigViewModel;
            List<object> paraList = new List<object>();
            paraList.Add(sender);
            paraList.Add(e);
            viewModel.PreviewMouseLeftButtonDownOnCellCommand.Execute(paraList); 
        }
    }
}
