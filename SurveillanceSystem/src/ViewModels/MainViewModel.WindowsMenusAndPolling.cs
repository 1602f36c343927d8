using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SurveillanceSystem.Helper;
using SurveillanceSystem.Models;
using SurveillanceSystem.Types;
using SurveillanceSystem.Views;

namespace SurveillanceSystem.ViewModels
{
    public partial class MainViewModel : ViewModelBase
    {
        #region InitializeResource
        //初始化资源
        private void InitializeResource()
        {
            // Loading runs off the UI thread. The completed handler binds the play frames, logs in
            // the devices, and then closes the login window and shows the main window.
            BackgroundWorker initializeResourceBackgroundWorker = new BackgroundWorker();
            initializeResourceBackgroundWorker.DoWork += new DoWorkEventHandler(InitializeResourceBackgroundWorker_DoWork);
            initializeResourceBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(InitializeResourceBackgroundWorker_RunWorkerCompleted);
            initializeResourceBackgroundWorker.RunWorkerAsync();
        }
        #endregion

        #region 主窗口关闭
        //【方法】主窗口关闭：确认密码后登出所有设备，释放SDK
        private void Closing(List<object> parameters)
        {
            // The second pass comes from the teardown below closing the window itself once the
            // resources are released, and is let through.
            if (IsClose)
            {
                return;
            }
            CancelEventArgs e = parameters[0] as CancelEventArgs;
            // A main window that was never shown (a failed network-ID login) is closed with the
            // login window, without asking for the password.
            if (MyMainView.IsVisible)
            {
                LogoutViewModel logoutViewModel = new LogoutViewModel(LoginUser, MyMainView);
                LogoutView logoutView = new LogoutView(logoutViewModel);
                logoutView.ShowDialog();
                //取消则主窗口保持打开
                if (!logoutViewModel.IsMainWindowClose)
                {
                    e.Cancel = true;
                    return;
                }
            }
            // The window is hidden, not closed, until the teardown has finished. The application
            // ends with its last window, so this keeps it running until the login window
            // (IsOpenMainWindow) has been opened or the SDKs are released.
            e.Cancel = true;
            IsClose = true;
            timerDeviceTiming.Enabled = false;
            timerDeviceAutoPolling.Enabled = false;
            MyMainView.Hide();

            BackgroundWorker deinitializeResourceBackgroundWorker = new BackgroundWorker();
            deinitializeResourceBackgroundWorker.DoWork += new DoWorkEventHandler(DeinitializeResourceBackgroundWorker_DoWork);
            deinitializeResourceBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DeinitializeResourceBackgroundWorker_RunWorkerCompleted);
            // Handlers run in the order they were added, and the login window is modal, so the
            // window closes only once the login window, if any, has been closed again.
            deinitializeResourceBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(CloseMainViewBackgroundWorker_RunWorkerCompleted);
            deinitializeResourceBackgroundWorker.RunWorkerAsync();
        }

        private void CloseMainViewBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            MyMainView.Close();
        }
        #endregion

        #region 设备树
        //【方法】设备树视图项按下鼠标左键
        private void MouseLeftButtonDownOnTreeViewItem(List<object> parameters)
        {
            StackPanel stackPanel = parameters[2] as StackPanel;
            //开始拖拽：设备或通道拖到播放面板上播放
            DragDrop.DoDragDrop(stackPanel, parameters[0], DragDropEffects.Copy);
        }

        //【方法】登录/登出设备
        private void ConnectOrDisconnectDeviceTreeViewItem(List<object> parameters)
        {
            Device device = parameters[0] as Device;
            if (device.IsConnected == false)
            {
                BackgroundWorker connectDeviceBackgroundWorker = new BackgroundWorker();
                connectDeviceBackgroundWorker.DoWork += ConnectDeviceBackgroundWorker_DoWork;
                connectDeviceBackgroundWorker.RunWorkerCompleted += ConnectDeviceBackgroundWorker_RunWorkerCompleted;
                connectDeviceBackgroundWorker.RunWorkerAsync(device);
            }
            else
            {
                // The completed handler clears the flag again once the device is logged out.
                device.IsClickedLogoutCommand = true;
                List<object> disconnectParameters = new List<object>();
                disconnectParameters.Add(device);
                BackgroundWorker disconnectDeviceBackgroundWorker = new BackgroundWorker();
                disconnectDeviceBackgroundWorker.DoWork += new DoWorkEventHandler(DisconnectDeviceBackgroundWorker_DoWork);
                disconnectDeviceBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DisconnectDeviceBackgroundWorker_RunWorkerCompleted);
                disconnectDeviceBackgroundWorker.RunWorkerAsync(disconnectParameters);
            }
        }

        //【方法】删除设备（简洁模式下的设备菜单）
        private void DeleteDeviceItemByMenu(List<object> parameters)
        {
            Device device = parameters[0] as Device;
            string toolTip = (string)Application.Current.FindResource("String_SureToDeleteQuestionMark");
            string title = (string)Application.Current.FindResource("String_Tips");
            if (MessageBox.Show(toolTip, title, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                // A connected device is logged out first, through the same worker as the menu's
                // logout item.
                if (device.IsConnected)
                {
                    ConnectOrDisconnectDeviceTreeViewItem(parameters);
                }
                // Simple-mode devices are stored by network ID in the simple-mode database, where
                // the add paths put them.
                Nat_SQLiteDatabaseHelper.DeleteDevice(device);
                Devices.Remove(device);
            }
        }
        #endregion

        #region 打开窗口
        //【方法】打开设备管理窗口
        private void OpenDeviceManagerWindow()
        {
            // In the simple mode a device is added by its network ID, so the simple add-device
            // window stands in for the device manager.
            if (IsUseSimplyOperateMode)
            {
                MyAddNatDeviceView = new SimplyAddDeviceView(LoginUser, Devices);
                MyAddNatDeviceView.ShowDialog();
            }
            else
            {
                new DeviceManagerView(new DeviceManagerViewModel(LoginUser, Devices)).ShowDialog();
            }
        }

        //【方法】打开DVR校时参数设置窗口
        private void OpenDvrTimingParameterSetWindow()
        {
            DvrTimingParametersSetView dvrTimingParametersSetView = new DvrTimingParametersSetView();
            dvrTimingParametersSetView.ShowDialog();
        }

        //【方法】打开录像管理窗口
        private void OpenVideoManagerWindow(List<object> parameters)
        {
            // From a channel's playback item the channel comes at index 0; from the toolbar the
            // list is empty and the window opens with no channel.
            Channel channel = null;
            if (parameters != null && parameters.Count > 0)
            {
                channel = parameters[0] as Channel;
            }
            if (MyVideoManagerView == null || MyVideoManagerView.IsVisible == false)
            {
                MyVideoManagerView = new VideoManagerView(new VideoManagerViewModel(LoginUser, Devices, channel));
                MyVideoManagerView.Owner = MyMainView;
                MyVideoManagerView.Show();
            }
            else
            {
                MyVideoManagerView.Focus();
            }
        }

        //【方法】打开监控任务计划窗口
        private void OpenTaskScheduleWindow()
        {
            TaskScheduleViewModel taskScheduleViewModel = new TaskScheduleViewModel(LoginUser, Devices);
            TaskScheduleView taskScheduleView = new TaskScheduleView(taskScheduleViewModel);
            taskScheduleView.ShowDialog();
            // The dialog edits its own copies; the main window runs the saved ones from now on, each
            // item bound to its frame as at start.
            BindSurveillanceItemsToPlayFrames(taskScheduleViewModel.Tasks);
            SurveillanceTasks = taskScheduleViewModel.Tasks;
            SurveillanceSchedules = taskScheduleViewModel.Schedules;
        }

        //【方法】监控任务的每一项绑定到它的播放面板
        private void BindSurveillanceItemsToPlayFrames(ObservableCollection<SurveillanceTask> surveillanceTasks)
        {
            MainPlayViewModel mpvm = MainPlayFrame.DataContext as MainPlayViewModel;
            foreach (SurveillanceTask st in surveillanceTasks)
            {
                foreach (SurveillanceItem si in st.SurveillanceItems)
                {
                    // WindowNo is 1-based and PlayFrames is 0-based, so window 1 binds to
                    // PlayFrames[0] and window 4 to PlayFrames[3]. Each item caches the frame's
                    // handle and view model so later task runs can play into it directly.
                    si.Hwnd = mpvm.PlayFrames[si.WindowNo - 1].Hwnd;
                    si.PVM = mpvm.PlayFrames[si.WindowNo - 1].DataContext as PlayViewModel;
                }
            }
        }

        //【方法】打开修改密码窗口
        private void OpenModifyPasswordWindow()
        {
            ModifyPasswordViewModel modifyPasswordViewModel = new ModifyPasswordViewModel(LoginUser);
            ModifyPasswordView modifyPasswordView = new ModifyPasswordView(modifyPasswordViewModel);
            modifyPasswordView.ShowDialog();
        }

        //【方法】锁定窗口
        private void LockWindow()
        {
            // The main window is hidden and the small locked window is shown in its place; the
            // unlock there, with the user's password, brings the main window back.
            MyMainView.Hide();
            UnlockView unlockView = new UnlockView(LoginUser);
            unlockView.Show();
        }

        //【方法】显示版本信息
        private void DisplayVersionInfo()
        {
            MessageBox.Show("SurveillanceSystem: \n" + Application_Version + "\n(C) Copyright 2012. " +
                            "All rights reserved", "About SurveillanceSystem:",
                            MessageBoxButton.OK, MessageBoxImage.Asterisk,
                            MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
        }
        #endregion

        #region 菜单
        //【方法】打开主菜单
        private void OpenMenu(List<object> parameters)
        {
            Button button = parameters[0] as Button;
            ContextMenu cm = NewContextMenu();
            // Items the user has no right to are shown disabled, as the device menu does with its
            // config item.
            // In the simple mode the same item adds a device by its network ID.
            string deviceManagerHeader = IsUseSimplyOperateMode ? "Add Device" : "Device Manager";
            cm.Items.Add(NewMenuItem(deviceManagerHeader, OpenDeviceManagerWindowCommand, null, LoginUser.Popedom.DeviceManage));
            cm.Items.Add(NewMenuItem((string)Application.Current.FindResource("String_UserManagement"), OpenUserManagerWindowCommand, null, LoginUser.Popedom.UserConfig));
            cm.Items.Add(NewMenuItem("Log Query", OpenQueryingLogWindowCommand, null, true));
            cm.Items.Add(NewMenuItem((string)Application.Current.FindResource("String_ModifyPassword"), OpenModifyPasswordWindowCommand, null, true));
            cm.Items.Add(new Separator());
            cm.Items.Add(NewMenuItem("Lock", LockWindowCommand, null, true));
            cm.Items.Add(NewMenuItem("About", DisplayVersionInfoCommand, null, true));
            OpenMenuOnButton(button, cm);
        }

        //【方法】打开系统配置菜单
        private void OpenSystemConfigMenu(List<object> parameters)
        {
            Button button = parameters[0] as Button;
            ContextMenu cm = NewContextMenu();
            cm.Items.Add(NewMenuItem("Options", OpenOptionWindowCommand, null, LoginUser.Popedom.SystemConfig));
            cm.Items.Add(NewMenuItem((string)Application.Current.FindResource("String_AlarmConfig"), OpenAlarmConfigWindowCommand, null, LoginUser.Popedom.AlarmConfig));
            cm.Items.Add(NewMenuItem((string)Application.Current.FindResource("String_VideoProgramConfig"), OpenVideoProgramConfigWindowCommand, null, LoginUser.Popedom.RecordVideoConfig));
            cm.Items.Add(NewMenuItem((string)Application.Current.FindResource("String_MapConfig"), OpenMapConfigWindowCommand, null, LoginUser.Popedom.MapConfig));
            cm.Items.Add(new Separator());
            cm.Items.Add(NewMenuItem((string)Application.Current.FindResource("String_TimingMsgCaption"), OpenDvrTimingParameterSetWindowCommand, null, LoginUser.Popedom.SystemConfig));
            cm.Items.Add(NewMenuItem("Sync All Devices Now", StartAllDeviceTimingTaskCommand, null, true));
            cm.Items.Add(NewMenuItem("Start Device Polling", StartPollingDevicesCommand, null, true));
            OpenMenuOnButton(button, cm);
        }

        //【方法】打开监控任务/计划菜单：运行、停止、暂停、继续
        private void OpenSurveillanceTaskScheduleMenu(List<object> parameters)
        {
            Button button = parameters[0] as Button;
            MainPlayViewModel mainPlayViewModel = this.MainPlayFrame.DataContext as MainPlayViewModel;
            ContextMenu cm = NewContextMenu();
            cm.Items.Add(NewMenuItem((string)Application.Current.FindResource("String_ScheduledTasksConfig"), OpenTaskScheduleWindowCommand, null, LoginUser.Popedom.TaskScheduleConfig));
            cm.Items.Add(new Separator());
            // The run handlers read the task or schedule at index 0 and the main play view model
            // at index 1. The running one is shown checked.
            foreach (SurveillanceTask surveillanceTask in SurveillanceTasks)
            {
                MenuItem runTaskMenuItem = NewMenuItem(surveillanceTask.Name, RunSurveillanceTaskCommand, new List<object>() { surveillanceTask, mainPlayViewModel }, true);
                runTaskMenuItem.IsChecked = RunningSurveillanceTask == surveillanceTask;
                cm.Items.Add(runTaskMenuItem);
            }
            cm.Items.Add(new Separator());
            foreach (SurveillanceSchedule surveillanceSchedule in SurveillanceSchedules)
            {
                MenuItem runScheduleMenuItem = NewMenuItem(surveillanceSchedule.Name, RunSurveillanceScheduleCommand, new List<object>() { surveillanceSchedule, mainPlayViewModel }, true);
                runScheduleMenuItem.IsChecked = RunningSurveillanceSchedule == surveillanceSchedule;
                cm.Items.Add(runScheduleMenuItem);
            }
            cm.Items.Add(new Separator());
            cm.Items.Add(NewMenuItem((string)Application.Current.FindResource("String_Pause"), PauseRunningSurveillanceTaskOrScheduleCommand, null, true));
            cm.Items.Add(NewMenuItem("Continue", ContinueRunningSurveillanceTaskOrScheduleCommand, null, true));
            cm.Items.Add(NewMenuItem("Stop Task", StopRunSurveillanceTaskCommand, null, true));
            cm.Items.Add(NewMenuItem((string)Application.Current.FindResource("String_StopScheduledTasksProgram"), StopRunSurveillanceScheduleCommand, null, true));
            OpenMenuOnButton(button, cm);
        }

        //【方法】打开轮巡异常列表：未连接或掉线的设备
        private void OpenDevicePollingErrorList(List<object> parameters)
        {
            Button button = parameters[0] as Button;
            ContextMenu cm = NewContextMenu();
            foreach (DevicePolling devicePolling in PollingInfosReport)
            {
                cm.Items.Add(NewMenuItem(devicePolling.DvrName + "    " + devicePolling.DvrIp, null, null, true));
            }
            if (PollingInfosReport.Count == 0)
            {
                cm.Items.Add(NewMenuItem((string)Application.Current.FindResource("String_Null"), null, null, false));
            }
            OpenMenuOnButton(button, cm);
        }

        /// <summary>
        /// The menus above are rebuilt on every click, as SelectRealTimeAndFluentLevel does, so
        /// they show the state at the moment of the click.
        /// </summary>
        private ContextMenu NewContextMenu()
        {
            ContextMenu cm = new ContextMenu();
            cm.Style = (Style)Application.Current.FindResource("ContextMenuStyle");
            return cm;
        }

        /// <summary>
        /// One item of those menus, in the menu item style, with its command and the list its
        /// handler reads.
        /// </summary>
        private MenuItem NewMenuItem(string header, ICommand command, List<object> commandParameter, bool isEnabled)
        {
            MenuItem menuItem = new MenuItem();
            menuItem.Style = (Style)Application.Current.FindResource("MenuItemStyle");
            menuItem.Header = header;
            menuItem.Command = command;
            menuItem.CommandParameter = commandParameter;
            menuItem.IsEnabled = isEnabled;
            return menuItem;
        }

        private void OpenMenuOnButton(Button button, ContextMenu cm)
        {
            button.ContextMenu = cm;
            button.ContextMenu.IsOpen = true;
        }
        #endregion

        #region DVR校时
        /// <summary>
        /// 手动校时所有设备
        /// </summary>
        private void StartAllDeviceTimingTask()
        {
            // A new instance carries the manual timing type that its constructor sets, where an
            // automatic run has left the automatic type on the old one.
            DvrTiming = new DvrTiming();
            StartTimingTask();
        }

        /// <summary>
        /// 启动校时任务：在后台线程中校时所有设备，并写校时日志
        /// </summary>
        private void StartTimingTask()
        {
            // One run at a time: a run still going when the next is asked for is left to finish.
            if (DvrTiming_BackgroundWorker == null || DvrTiming_BackgroundWorker.IsBusy == false)
            {
                DvrTiming_BackgroundWorker = new BackgroundWorker();
                DvrTiming_BackgroundWorker.DoWork += new DoWorkEventHandler(DvrTimingBackgroundWorker_DoWork);
                DvrTiming_BackgroundWorker.RunWorkerAsync(DvrTiming.DvrTimingType);
            }
        }

        private void DvrTimingBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            string dvrTimingType = e.Argument as string;
            bool isRebootDvr = (bool)AppConfigHelper.GetValue("IsRebootDvr", typeof(bool));
            // The log is the file that the timing settings window opens.
            string timingLogPath = System.Environment.CurrentDirectory + "\\TimingLog.txt";
            using (StreamWriter swr = new StreamWriter(timingLogPath, true))
            {
                int dvrNo = 0;
                foreach (Device device in Devices)
                {
                    dvrNo++;
                    // The constructor's texts stand for success; only failures are written over.
                    DvrTiming dt = new DvrTiming();
                    dt.DvrNo = dvrNo.ToString("00");
                    dt.DvrName = device.Name;
                    dt.DvrIp = device.IP;
                    dt.DvrTimingType = dvrTimingType;
                    dt.DvrReboot = "不重启";

                    if (device.IsConnected)
                    {
                        SdkHelper.TimingDevice(device);
                        dt.DvrTimingTime = DateTime.Now.ToString();
                        if (isRebootDvr)
                        {
                            // The restart worker clears the device's play frames and logs it in
                            // again; it is started on the UI thread like the device menu's.
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                RestartDevice(new List<object>() { device });
                            }));
                            dt.DvrReboot = "重启";
                        }
                    }
                    else
                    {
                        // A device that is not logged in is logged in for the timing only, and
                        // logged out again, or rebooted, afterwards.
                        int handle = SdkHelper.taldarenLoginDeviceForTiming(device);
                        if (handle >= 0)
                        {
                            device.Handle = handle;
                            SdkHelper.TimingDevice(device);
                            dt.DvrTimingTime = DateTime.Now.ToString();
                            if (isRebootDvr)
                            {
                                TaldarenSdkFunction.CMSNET_DVR_RebootDVR(handle);
                                dt.DvrReboot = "重启";
                            }
                            else
                            {
                                TaldarenSdkFunction.CMSNET_DVR_Logout(handle);
                            }
                            device.Handle = -1;
                        }
                        else
                        {
                            dt.DvrLoginOk = "注册失败";
                            dt.DvrTimingOk = "校时失败";
                        }
                    }
                    WriteAutoDvrTimingLog(dt, swr);
                }
            }

            if ((bool)AppConfigHelper.GetValue("IsDisplayTimingLog", typeof(bool)))
            {
                Process.Start("notepad.exe ", timingLogPath);
            }
        }
        #endregion

        #region 设备轮巡
        /// <summary>
        /// 下次轮巡的时间
        /// </summary>
        private DateTime nextDevicePollingTime;

        /// <summary>
        /// 设置轮巡时间：从现在起，过了设定的轮巡间隔（分钟）再轮巡
        /// </summary>
        private void SetInitDevicePollingTime()
        {
            int pollingRateTimeMinite = (int)AppConfigHelper.GetValue("SetPollingRateTimeMinite", typeof(int));
            nextDevicePollingTime = DateTime.Now.AddMinutes(pollingRateTimeMinite);
        }

        /// <summary>
        /// 启动设备轮巡（手动）：立即轮巡一次
        /// </summary>
        private void StartPollingDevicesTask()
        {
            // The alarm types shown in the two polling panels are the ones set in the options.
            DefPollingAlarmOne = (NewDefinePollingAlarmType)AppConfigHelper.GetValue("DefDispPollingAlarmOne", typeof(int));
            DefPollingAlarmTwo = (NewDefinePollingAlarmType)AppConfigHelper.GetValue("DefDispPollingAlarmTwo", typeof(int));
            IsStartPolling = 1;
            IsStartPollingForDisToolTip = true;
            nextDevicePollingTime = DateTime.Now;
            timerDeviceAutoPolling.Enabled = true;
        }

        /// <summary>
        /// 判断是否启动轮巡，到了轮巡时间就启动轮巡线程
        /// </summary>
        private bool IsStartDevicePollingTask()
        {
            bool ok = false;
            // Devices are asked only after polling has been started (IsStartPolling is 1) and once
            // the polling time has come.
            if (IsStartPolling == 1 && DateTime.Compare(DateTime.Now, nextDevicePollingTime) >= 0)
            {
                ok = true;
                if ((bool)AppConfigHelper.GetValue("IsSetAutoPollingFunction", typeof(bool)))
                {
                    //自动轮巡：隔设定的时间再轮巡
                    SetInitDevicePollingTime();
                }
                else
                {
                    //不自动轮巡：只轮巡这一次
                    IsStartPolling = 0;
                    timerDeviceAutoPolling.Enabled = false;
                }
                if (DevicePolling_BackgroundWorker == null || DevicePolling_BackgroundWorker.IsBusy == false)
                {
                    DevicePolling_BackgroundWorker = new BackgroundWorker();
                    DevicePolling_BackgroundWorker.DoWork += new DoWorkEventHandler(DevicePollingBackgroundWorker_DoWork);
                    DevicePolling_BackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DevicePollingBackgroundWorker_RunWorkerCompleted);
                    DevicePolling_BackgroundWorker.RunWorkerAsync();
                }
            }
            return ok;
        }

        //轮巡所有设备：未连接或掉线的设备记为轮巡异常
        private void DevicePollingBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            ObservableCollection<DevicePolling> dvrPolling = new ObservableCollection<DevicePolling>();
            ObservableCollection<DevicePolling> pollingInfosReport = new ObservableCollection<DevicePolling>();
            foreach (Device device in Devices)
            {
                // Every channel is polled, with the same priority and show time, as in the
                // placeholder entry the constructor builds.
                List<int> dvrPollingEnable = new List<int>();
                List<int> dvrPollingPriority = new List<int>();
                List<int> dvrPollingShowTime = new List<int>();
                for (int i = 0; i < device.ChannelNumber; i++)
                {
                    dvrPollingEnable.Add(1);
                    dvrPollingPriority.Add(1);
                    dvrPollingShowTime.Add(1);
                }
                //类型1本地2网络
                int dvrType = device.LoginStyle == LoginStyle.NORMAL ? 1 : 2;
                CurDvrPolling = new DevicePolling(device.Name, device.IP, device.ChannelNumber, dvrType,
                    dvrPollingEnable, dvrPollingPriority, dvrPollingShowTime);
                dvrPolling.Add(CurDvrPolling);
                if (device.IsConnected == false || SdkHelper.IsLostConnection(device))
                {
                    pollingInfosReport.Add(CurDvrPolling);
                }
            }
            e.Result = new List<object>() { dvrPolling, pollingInfosReport };
        }

        private void DevicePollingBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            List<object> results = e.Result as List<object>;
            // The worker is started from the polling timer's thread, so its results reach the
            // bound properties through the dispatcher.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                DvrPolling = results[0] as ObservableCollection<DevicePolling>;
                PollingInfosReport = results[1] as ObservableCollection<DevicePolling>;
                //有轮巡异常时显示异常提示按钮
                IsDispPollingErrButton = PollingInfosReport.Count > 0 ? 1 : 0;
                IsStartPollingForDisToolTip = IsStartPolling == 1;
            }));
        }
        #endregion
    }
}
