/*
 * Background-worker handlers for the main view model: the UI-thread handler that runs after
 * resources load, device login, PTZ, preset, schedule, task, talkback, restart and cruise work.
 * The load handler either logs into every saved device or, in simplified mode, builds one NAT
 * device and connects it. PTZ and preset handlers take the view's PlayingInfo as the worker
 * argument and read the shared PTZStep or PresetPoint field when they run. Schedule, task and
 * cruise workers loop on worker threads, polling cancel and pause flags about once a second. Their
 * completion handlers log, reset the running state and start any queued next schedule or task.
 */
using SurveillanceSystem.Controls;
using SurveillanceSystem.Helper;
using SurveillanceSystem.Models;
using SurveillanceSystem.Types;
using SurveillanceSystem.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;

namespace SurveillanceSystem.ViewModels
{
    public partial class MainViewModel : ViewModelBase
    {
        /// <summary>
        /// RunWorkerCompleted handler for resource loading. Play frames are bound first, then the
        /// SetSimplyOperateMode config value picks between normal login of the saved devices and
        /// the simplified single-device NAT login.
        /// </summary>
        private void InitializeResourceBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BindSurveillanceItemsToPlayFrames(SurveillanceTasks);

            // In normal mode the devices are connected only when the user's auto-login option is
            // on. The main window is still shown further down either way.
            if ((bool)AppConfigHelper.GetValue("SetSimplyOperateMode", typeof(bool)) == false)
            {
                if (LoginUser.MyOption.IsAutoLoginDevice == true)
                {
                    // 循环登录所有摄像机
                    foreach (Device dev in Devices)
                    {
                        // Each device gets its own worker, so the connects run in parallel and one
                        // slow or unreachable device does not hold up the others.
                        BackgroundWorker connectDeviceBackgroundWorker = new BackgroundWorker();
                        connectDeviceBackgroundWorker.DoWork += ConnectDeviceBackgroundWorker_DoWork;
                        connectDeviceBackgroundWorker.RunWorkerCompleted += ConnectDeviceBackgroundWorker_RunWorkerCompleted;
                        connectDeviceBackgroundWorker.RunWorkerAsync(dev);
                    }
                }
            }
            else
            {
                // Simplified mode removes every saved device from the NAT database and from the
                // collection, so the session works only with the device built below.
                if (Devices != null)
                {
                    foreach (Device dev in Devices)
                    {
                        Nat_SQLiteDatabaseHelper.DeleteDevice(dev);
                    }
                    Devices.Clear();
                }
                // 半操作模式
                SelectedDevice = new Device(LoginUser);
                // The device is assembled from the user's DNS login credentials and the
                // simplified-mode config values. Its Name is the DNS login name, which the
                // duplicate check below compares.
                SelectedDevice.SetLoginDNS = LoginUser.DnsLoginName;
                SelectedDevice.DNSPassword = LoginUser.DnsLoginPassword;
                SelectedDevice.SetServerAddr = (string)AppConfigHelper.GetValue("SetSimplyServerAddress", typeof(string));
                SelectedDevice.DNSPort = (int)AppConfigHelper.GetValue("SetSimplyServerPort", typeof(int));
                SelectedDevice.Port = (int)AppConfigHelper.GetValue("SetSimplyDvrPort", typeof(int));
                SelectedDevice.UserName = (string)AppConfigHelper.GetValue("SetSimplyUserName", typeof(string));
                SelectedDevice.Password = (string)AppConfigHelper.GetValue("SetSimplyUserPassword", typeof(string));
                SelectedDevice.Name = SelectedDevice.SetLoginDNS;
                SelectedDevice.LoginStyle = LoginStyle.NAT_THROW;
                // On a Name match the error box is shown and the method returns before
                // IsStartConnecting is set or any worker starts, so the login window stays open.
                foreach (Device dev in Devices)
                {
                    if (SelectedDevice.Name == dev.Name)
                    {
                        MessageBox.Show(Application.Current.FindResource("String_TheNetWorkIDHasBeenOccupiedPeriod") as string,
                           Application.Current.FindResource("String_TheMessageInfos") as string, MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }
                }
                // The worker reads these five objects by position (user, device, login window,
                // main window, device collection), so this order must match the indexes in
                // SimplyLoginNatDeviceBackgroundWorker_DoWork.
                List<object> objs = new List<object>();
                objs.Add(LoginUser);
                objs.Add(SelectedDevice);
                objs.Add(MyLoginView);
                objs.Add(MyMainView);
                objs.Add(Devices);
                LoginUser.IsStartConnecting = true;
                // No completion handler is attached, because the worker itself switches the
                // windows through the dispatcher once the connect result is known.
                BackgroundWorker simplyLoginNatDeviceBackgroundWorker = new BackgroundWorker();
                simplyLoginNatDeviceBackgroundWorker.DoWork += SimplyLoginNatDeviceBackgroundWorker_DoWork;
                simplyLoginNatDeviceBackgroundWorker.RunWorkerAsync(objs);
            }

            // In simplified mode the window switch waits for a successful connect inside the
            // worker. Only normal mode swaps the login window for the main window here.
            if ((bool)AppConfigHelper.GetValue("SetSimplyOperateMode", typeof(bool)) == false)
            {
                MyLoginView.Close();
                MyMainView.Show();
            }
        }

        #region 半操作模式
        /// <summary>
        /// Connects the simplified-mode NAT device on the worker thread. It then returns to the UI
        /// thread to either commit the device and open the main window, or report the failure.
        /// </summary>
        private void SimplyLoginNatDeviceBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Indexes 0 to 4 follow the order in which
            // InitializeResourceBackgroundWorker_RunWorkerCompleted adds the objects.
            List<object> objs = e.Argument as List<object>;
            User myLoginUser = objs[0] as User;
            Device myLoginDevice = objs[1] as Device;
            Window myLoginView = objs[2] as Window;
            Window myMainView = objs[3] as Window;
            ObservableCollection<Device> myDevices = objs[4] as ObservableCollection<Device>;
            // The connect runs on this worker thread. The rest of the login runs inside
            // Dispatcher.Invoke because it adds to an observable collection and closes and shows
            // windows, which must happen on the UI thread.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                myLoginUser.IsStartConnecting = true;
            }));
            // 尝试连接设备
            bool isSucceed = SdkHelper.ConnectDevice(myLoginUser, myLoginDevice);
            // The success path adds the device to the collection, saves it to the NAT database and
            // loads its channels before switching windows. IsStartConnecting is cleared on both
            // paths.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                if (isSucceed == true)
                {
                    myDevices.Add(myLoginDevice);
                    Nat_SQLiteDatabaseHelper.AddDevice(myLoginDevice);
                    myLoginDevice.GetAllChannels(myLoginDevice);
                    myLoginView.Close();
                    myMainView.Show();
                    myLoginUser.IsStartConnecting = false;
                }
                else
                {
                    // This records that the main window is being closed by the login flow after a
                    // failed attempt; the never-shown main window of this attempt is closed.
                    AppConfigHelper.SetValue("IsCloseMainWindowByLogin", "True");
                    myMainView.Close();
                    myLoginUser.IsStartConnecting = false;
                    // A failure shows the network ID error box only while the device is not
                    // flagged offline. Otherwise the main window is closed without a message.
                    if (myLoginDevice.IsDeviceOffLine == false)
                    {
                        MessageBox.Show(Application.Current.FindResource("String_LoginNetWorkIDErrorInfors") as string,
                           Application.Current.FindResource("String_LoginNetWorkIDErrorCaption") as string, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }));
        }
        #endregion

        #region 摄像机通道
        /// <summary>
        /// Saves one Channel to the database off the UI thread. The worker argument must be that
        /// Channel.
        /// </summary>
        private void UpdateChannelBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            Channel channel = e.Argument as Channel;
            SQLiteDatabaseHelper.UpdateChannel(channel);
        }
        #endregion

        #region 云台控制
        /// <summary>
        /// Toggles auto-pan from the channel's current IsPTZAutoPan value: false starts it and true
        /// stops it. The flag itself is not changed here.
        /// </summary>
        private void AutoPanPTZBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            PlayingInfo pi = e.Argument as PlayingInfo;
            if (pi.CorrespondingChannel.IsPTZAutoPan == false)
            {
                SdkHelper.StartAutoPan(pi, PTZStep);
            }
            else
            {
                SdkHelper.StopAutoPan(pi, PTZStep);
            }
        }

        /// <summary>
        /// Each directional Start handler has a Stop handler of the same name further down. All of
        /// them pass the PlayingInfo from the worker argument and the PTZStep value as it stands
        /// when the worker runs.
        /// </summary>
        private void StartUpPTZBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            PlayingInfo pi = e.Argument as PlayingInfo;
            SdkHelper.StartUpPTZ(pi, PTZStep);
        }

        private void StartDownPTZBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            PlayingInfo pi = e.Argument as PlayingInfo;
            SdkHelper.StartDownPTZ(pi, PTZStep);
        }

        private void StartLeftPTZBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            PlayingInfo pi = e.Argument as PlayingInfo;
            SdkHelper.StartLeftPTZ(pi, PTZStep);
        }

        private void StartRightPTZBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            PlayingInfo pi = e.Argument as PlayingInfo;
            SdkHelper.StartRightPTZ(pi, PTZStep);
        }

        private void StartLeftUpPTZBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            PlayingInfo pi = e.Argument as PlayingInfo;
            SdkHelper.StartLeftUpPTZ(pi, PTZStep);
        }

        private void StartRightUpPTZBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            PlayingInfo pi = e.Argument as PlayingInfo;
            SdkHelper.StartRightUpPTZ(pi, PTZStep);
        }

        private void StartLeftDownPTZBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            PlayingInfo pi = e.Argument as PlayingInfo;
            SdkHelper.StartLeftDownPTZ(pi, PTZStep);
        }

        private void StartRightDownPTZBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            PlayingInfo pi = e.Argument as PlayingInfo;
            SdkHelper.StartRightDownPTZ(pi, PTZStep);
        }

        /// <summary>
        /// The Multiple, Focus and Aperture start handlers follow the same pattern, each with its
        /// own SdkHelper call.
        /// </summary>
        private void StartUpPTZMultipleBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            PlayingInfo pi = e.Argument as PlayingInfo;
            SdkHelper.StartUpPTZMultiple(pi, PTZStep);
        }

        private void StartDownPTZMultipleBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            PlayingInfo pi = e.Argument as PlayingInfo;
            SdkHelper.StartDownPTZMultiple(pi, PTZStep);
        }

        private void StartUpPTZFocusBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            PlayingInfo pi = e.Argument as PlayingInfo;
            SdkHelper.StartUpPTZFocus(pi, PTZStep);
        }

        private void StartDownPTZFocusBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            PlayingInfo pi = e.Argument as PlayingInfo;
            SdkHelper.StartDownPTZFocus(pi, PTZStep);
        }

        private void StartUpPTZApertureBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            PlayingInfo pi = e.Argument as PlayingInfo;
            SdkHelper.StartUpPTZAperture(pi, PTZStep);
        }

        private void StartDownPTZApertureBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            PlayingInfo pi = e.Argument as PlayingInfo;
            SdkHelper.StartDownPTZAperture(pi, PTZStep);
        }

        /// <summary>
        /// The Stop handlers mirror the Start handlers one for one and also pass PTZStep.
        /// </summary>
        private void StopUpPTZBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            PlayingInfo pi = e.Argument as PlayingInfo;
            SdkHelper.StopUpPTZ(pi, PTZStep);
        }

        private void StopDownPTZBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            PlayingInfo pi = e.Argument as PlayingInfo;
            SdkHelper.StopDownPTZ(pi, PTZStep);
        }

        private void StopLeftPTZBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            PlayingInfo pi = e.Argument as PlayingInfo;
            SdkHelper.StopLeftPTZ(pi, PTZStep);
        }

        private void StopRightPTZBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            PlayingInfo pi = e.Argument as PlayingInfo;
            SdkHelper.StopRightPTZ(pi, PTZStep);
        }

        private void StopLeftUpPTZBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            PlayingInfo pi = e.Argument as PlayingInfo;
            SdkHelper.StopLeftUpPTZ(pi, PTZStep);
        }

        private void StopRightUpPTZBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            PlayingInfo pi = e.Argument as PlayingInfo;
            SdkHelper.StopRightUpPTZ(pi, PTZStep);
        }

        private void StopLeftDownPTZBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            PlayingInfo pi = e.Argument as PlayingInfo;
            SdkHelper.StopLeftDownPTZ(pi, PTZStep);
        }

        private void StopRightDownPTZBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            PlayingInfo pi = e.Argument as PlayingInfo;
            SdkHelper.StopRightDownPTZ(pi, PTZStep);
        }

        private void StopUpPTZMultipleBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            PlayingInfo pi = e.Argument as PlayingInfo;
            SdkHelper.StopUpPTZMultiple(pi, PTZStep);
        }

        private void StopDownPTZMultipleBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            PlayingInfo pi = e.Argument as PlayingInfo;
            SdkHelper.StopDownPTZMultiple(pi, PTZStep);
        }

        private void StopUpPTZFocusBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            PlayingInfo pi = e.Argument as PlayingInfo;
            SdkHelper.StopUpPTZFocus(pi, PTZStep);
        }

        private void StopDownPTZFocusBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            PlayingInfo pi = e.Argument as PlayingInfo;
            SdkHelper.StopDownPTZFocus(pi, PTZStep);
        }

        private void StopUpPTZApertureBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            PlayingInfo pi = e.Argument as PlayingInfo;
            SdkHelper.StopUpPTZAperture(pi, PTZStep);
        }

        private void StopDownPTZApertureBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            PlayingInfo pi = e.Argument as PlayingInfo;
            SdkHelper.StopDownPTZAperture(pi, PTZStep);
        }
        #endregion

        #region 预设点
        /// <summary>
        /// PresetPoint is read from the shared field when the worker runs. If it changes between
        /// queuing and running, the new value is the one that gets set.
        /// </summary>
        private void SetPresetPointBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            PlayingInfo pi = e.Argument as PlayingInfo;
            SdkHelper.SetPresetPoint(pi, PresetPoint);
        }

        /// <summary>
        /// Runs on the UI thread after the set-preset worker finishes and shows the localized
        /// success text.
        /// </summary>
        private void SetPresetPointBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            string info = Application.Current.FindResource("String_SuccessfullySetPeriod") as string;
            MessageBox.Show(info);
        }

        /// <summary>
        /// The same SdkHelper.GetPresetPoint call is used by the task and cruise workers to move a
        /// channel to a stored preset number.
        /// </summary>
        private void GetPresetPointBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            PlayingInfo pi = e.Argument as PlayingInfo;
            SdkHelper.GetPresetPoint(pi, PresetPoint);
        }
        #endregion

        #region 监控计划
        /// <summary>
        /// Runs a schedule in one of two modes. StartTime mode fires each task item when the clock
        /// matches its start hour and minute. RunningTime mode runs the items back to back, each
        /// for its Duration in minutes.
        /// </summary>
        private void RunSurveillanceScheduleBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The argument is passed through as the result so the completion handler can hand it
            // to the next queued schedule.
            e.Result = e.Argument;
            // 更新日志
            string name = RunningSurveillanceSchedule.Name;
            Log log = new Log(-1, LogType.StartSurveillanceTaskSchedule, LoginUser.LoginName, DateTime.Now, DateTime.Now, name);
            SQLiteDatabaseHelper.AddLog(log);
            if (RunningSurveillanceSchedule.RunningType == ScheduleRunningType.StartTime)
            {
                // nst holds the item started most recently. It stops the once-a-second poll from
                // restarting the same item again and again during its matching minute.
                SurveillanceTaskItem nst = null;
                while (IsCancelRunningSurveillanceSchedule == false)
                {
                    foreach (SurveillanceTaskItem sti in RunningSurveillanceSchedule.SurveillanceTaskItems)
                    {
                        if (sti != nst)
                        {
                            // Example: an item with StartTime 09:30 matches on every poll from
                            // 09:30:00 to 09:30:59. The first match runs it and stores it in nst,
                            // and the later polls in that minute skip it.
                            if (sti.StartTime.Hour == DateTime.Now.Hour && sti.StartTime.Minute == DateTime.Now.Minute)
                            {
                                // 判断是否需要暂停
                                if (RunningSurveillanceSchedule.IsPause == true)
                                {
                                    break;
                                }
                                List<object> objs = new List<object>();
                                objs.Add(sti.SourceTask);
                                objs.Add(e.Argument);
                                // The task receives its source task plus the schedule's own second
                                // argument, in that order.
                                RunSurveillanceTask(objs);
                                nst = sti;
                                break;
                            }
                        }
                    }
                    // Cancellation is checked once per pass, so the loop ends within about a
                    // second of IsCancelRunningSurveillanceSchedule being set.
                    if (IsCancelRunningSurveillanceSchedule == true)
                    {
                        return;
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(1000);
                    }
                }
            }
            else if (RunningSurveillanceSchedule.RunningType == ScheduleRunningType.RunningTime)
            {
                // Example: items with Duration 5 and 2 run for 300 and then 120 one-second sleeps,
                // about seven minutes in all. A paused item is not started, but its duration still
                // elapses.
                foreach (SurveillanceTaskItem sti in RunningSurveillanceSchedule.SurveillanceTaskItems)
                {
                    if (RunningSurveillanceSchedule.IsPause == false)
                    {
                        List<object> objs = new List<object>();
                        objs.Add(sti.SourceTask);
                        objs.Add(e.Argument);
                        RunSurveillanceTask(objs);
                    }
                    // Cancellation is checked on every second of the wait, so a cancel ends the
                    // schedule within about a second, even partway through an item.
                    for (int i = 1; i <= sti.Duration * 60; i++)
                    {
                        if (IsCancelRunningSurveillanceSchedule == true)
                        {
                            return;
                        }
                        else
                        {
                            System.Threading.Thread.Sleep(1000);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Logs the stop and clears the running schedule. It sets IsCancelRunningSurveillanceTask
        /// so the task worker started by the schedule leaves its loop. Then it starts any queued
        /// schedule with the same pass-through argument.
        /// </summary>
        private void RunSurveillanceScheduleBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // 更新日志
            string name = RunningSurveillanceSchedule.Name;
            Log log = new Log(-1, LogType.StopSurveillanceTaskSchedule, LoginUser.LoginName, DateTime.Now, DateTime.Now, name);
            SQLiteDatabaseHelper.AddLog(log);

            // IsPause is cleared before the reference is dropped, so the schedule object starts
            // unpaused if it is run again.
            RunningSurveillanceSchedule.IsPause = false;
            RunningSurveillanceSchedule = null;
            IsCancelRunningSurveillanceTask = true;
            if (NextRunningSurveillanceSchedule != null)
            {
                List<object> objs = new List<object>();
                objs.Add(NextRunningSurveillanceSchedule);
                objs.Add(e.Result);
                RunSurveillanceSchedule(objs);
                // The queued schedule is cleared only after it has been handed to
                // RunSurveillanceSchedule.
                NextRunningSurveillanceSchedule = null;
            }
        }
        #endregion

        #region 监控任务
        /// <summary>
        /// Plays the items of one sub-task in turn, round-robin, until cancelled. For each item it
        /// stops what its view is playing, starts the item's channel in the item's window,
        /// optionally moves to a preset, and holds for Duration seconds.
        /// </summary>
        private void RunSurveillanceTaskBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> objs = e.Argument as List<object>;
            List<SurveillanceItem> sis = objs[0] as List<SurveillanceItem>;
            // The argument is kept as the result because the completion handler takes the
            // MainPlayViewModel from index 1 to start the next queued task.
            e.Result = e.Argument;
            while (IsCancelRunningSurveillanceTask == false)
            {
                foreach (SurveillanceItem si in sis)
                {
                    // Playback is stopped only when the view has both a channel and a PlayingInfo.
                    // Clearing Pi and IsCruising also makes any cruise worker on that view exit.
                    if (si.PVM.PlayChannel != null && si.PVM.Pi != null)
                    {
                        SdkHelper.StopPlayChannel(si.PVM.Pi, si.PVM.PlayChannel);
                        si.PVM.PlayChannel = null;
                        si.PVM.Pi = null;
                        si.PVM.IsCruising = false;
                    }

                    // This check sits between the stop and the new play, so a cancelled task does
                    // not start fresh playback.
                    if (IsCancelRunningSurveillanceTask == true)
                    {
                        return;
                    }
                    SdkHelper.PlayChannel(si.Hwnd, si.MyChannel, si.MyCodeStreamType);
                    si.PVM.PlayChannel = si.MyChannel;
                    si.PVM.Pi = si.MyChannel.GetChannelPlayInfo(si.Hwnd);
                    // A PresetPointNo of -1 means the item has no preset, and the camera is left
                    // where it is.
                    if (si.PresetPointNo != -1)
                    {
                        SdkHelper.GetPresetPoint(si.PVM.Pi, si.PresetPointNo);
                    }

                    // Here Duration counts seconds, one sleep each. Example: Duration 10 holds the
                    // item for about 10 seconds plus any paused time.
                    for (int i = 1; i <= si.Duration; i++)
                    {
                        if (IsCancelRunningSurveillanceTask == true)
                        {
                            return;
                        }
                        // 判断是否需要暂停
                        while (RunningSurveillanceTask.IsPause == true)
                        {
                            if (IsCancelRunningSurveillanceTask == true)
                            {
                                return;
                            }
                            System.Threading.Thread.Sleep(1000);
                        }
                        System.Threading.Thread.Sleep(1000);
                    }
                }
            }
        }

        /// <summary>
        /// RunningSubTaskNumber counts the task's workers that have not finished. Every worker
        /// except the last only decrements it. Example: with 3 workers the count goes 3 to 2 to 1,
        /// and the third worker sees 1 and does the cleanup below.
        /// </summary>
        private void RunSurveillanceTaskBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            List<object> objs = e.Result as List<object>;
            if (RunningSurveillanceTask.RunningSubTaskNumber != 1)
            {
                RunningSurveillanceTask.RunningSubTaskNumber -= 1;
                return;
            }
            // 更新日志
            string name = RunningSurveillanceTask.Name;
            Log log = new Log(-1, LogType.StopSurveillanceTaskSchedule, LoginUser.LoginName, DateTime.Now, DateTime.Now, name);
            SQLiteDatabaseHelper.AddLog(log);

            // Playback is stopped on every item's view of the task, not just on the views of the
            // last worker.
            foreach (SurveillanceItem si in RunningSurveillanceTask.SurveillanceItems)
            {
                SdkHelper.StopPlayChannel(si.PVM.Pi, si.PVM.PlayChannel);
                si.PVM.PlayChannel = null;
                si.PVM.Pi = null;
                si.PVM.IsCruising = false;
            }
            // The counter, the pause flag and the running reference are reset before a queued task
            // starts, so the new task begins from a clean state.
            RunningSurveillanceTask.RunningSubTaskNumber = 0;
            RunningSurveillanceTask.IsPause = false;
            RunningSurveillanceTask = null;
            if (NextRunningSurveillanceTask != null)
            {
                List<object> innerObjs = new List<object>();
                innerObjs.Add(NextRunningSurveillanceTask);
                // The next task reuses the MainPlayViewModel carried through e.Result from this
                // worker's argument.
                MainPlayViewModel mpvm = objs[1] as MainPlayViewModel;
                innerObjs.Add(mpvm);
                RunSurveillanceTask(innerObjs);
                NextRunningSurveillanceTask = null;
            }
        }
        #endregion

        #region 报警联动设置
        /// <summary>
        /// Saves the shared MyAlarmRule field as it stands when the worker runs.
        /// </summary>
        private void UpdateAlarmRuleBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            SQLiteDatabaseHelper.UpdateAlarmRule(MyAlarmRule);
        }
        #endregion

        #region 语音对讲
        /// <summary>
        /// Toggles talkback from the device's IsTalkback value: false starts it and true stops it.
        /// The flag is not changed here.
        /// </summary>
        private void TalkbackBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            Device device = e.Argument as Device;
            if (device.IsTalkback == false)
            {
                SdkHelper.StartTalkback(device);
            }
            else
            {
                SdkHelper.StopTalkback(device);
            }
        }
        #endregion

        #region 校时
        /// <summary>
        /// Passes the device to SdkHelper.TimingDevice on a worker thread.
        /// </summary>
        private void TimingDeviceBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            Device device = e.Argument as Device;
            SdkHelper.TimingDevice(device);
        }
        #endregion

        #region 重启设备
        /// <summary>
        /// Collects the window handle of every PlayingInfo on the device's channels before the
        /// restart, so the completion handler can find the play views that showed this device. The
        /// result is [device, handles] on success and null on failure.
        /// </summary>
        private void RestartDeviceBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            Device device = e.Argument as Device;
            List<object> objs = new List<object>();
            objs.Add(device);
            List<IntPtr> hwnds = new List<IntPtr>();
            objs.Add(hwnds);
            foreach (Channel channel in device.Channels)
            {
                // Channels whose PlayingInfos is null contribute no handles.
                if (channel.PlayingInfos != null)
                {
                    foreach (PlayingInfo pi in channel.PlayingInfos)
                    {
                        hwnds.Add(pi.Hwnd);
                    }
                }
            }
            if (device != null)
            {
                bool flag = false;
                // 重启设备
                flag = SdkHelper.ReStartDevice(LoginUser, device);
                if (flag == true)
                {
                    e.Result = objs;
                }
                else
                {
                    e.Result = null;
                }
            }
        }

        /// <summary>
        /// Runs only after a successful restart. It detaches matching play views and cancels a
        /// schedule or task that uses the device. It clears the video record list if it shows the
        /// device, then starts the reconnect loop.
        /// </summary>
        private void RestartDeviceBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            List<object> objs = e.Result as List<object>;
            if (objs == null)
            {
                return;
            }
            Device device = objs[0] as Device;
            List<IntPtr> hwnds = objs[1] as List<IntPtr>;
            // A view is matched by its Hwnd, taken from the handles collected before the restart.
            foreach (PlayViewModel pvm in PVMS)
            {
                if (hwnds.Contains(pvm.Hwnd) == true)
                {
                    pvm.PlayChannel = null;
                    pvm.Pi = null;
                    pvm.IsCruising = false;
                }
            }

            if (RunningSurveillanceSchedule != null)
            {
                // isFind ends both loops at the first item on the device. One match is enough to
                // cancel the whole schedule.
                bool isFind = false;
                foreach (SurveillanceTaskItem sti in RunningSurveillanceSchedule.SurveillanceTaskItems)
                {
                    if (isFind)
                    {
                        break;
                    }
                    foreach (SurveillanceItem si in sti.SourceTask.SurveillanceItems)
                    {
                        if (si.MyDevice == device)
                        {
                            IsCancelRunningSurveillanceSchedule = true;
                            isFind = true;
                            break;
                        }
                    }
                }
            }
            // The task is checked only when no schedule is running. A running schedule's
            // completion handler already sets IsCancelRunningSurveillanceTask.
            if (RunningSurveillanceSchedule == null && RunningSurveillanceTask != null)
            {
                foreach (SurveillanceItem si in RunningSurveillanceTask.SurveillanceItems)
                {
                    if (si.MyDevice == device)
                    {
                        IsCancelRunningSurveillanceTask = true;
                        break;
                    }
                }
            }
            
            if (MyVideoManagerView != null && MyVideoManagerView.IsVisible == true)
            {
                VideoManagerViewModel vmvm = MyVideoManagerView.DataContext as VideoManagerViewModel;
                // Only the first record's Device is compared, so the list is cleared when it
                // begins with a record from this device.
                if (vmvm.VideoRecords.Count > 0 && vmvm.VideoRecords[0].Device == device)
                {
                    vmvm.VideoRecords.Clear();
                }
            }
            
            BackgroundWorker connectDeviceAlwaysBackgroundWorker = new BackgroundWorker();
            connectDeviceAlwaysBackgroundWorker.DoWork += ConnectDeviceAlwaysBackgroundWorker_DoWork;
            connectDeviceAlwaysBackgroundWorker.RunWorkerAsync(device);
        }

        /// <summary>
        /// Retries the connection every 10 seconds, each time on a new connect worker, until
        /// device.IsConnected becomes true. The loop does not wait for an attempt to finish before
        /// the next tick.
        /// </summary>
        private void ConnectDeviceAlwaysBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            Device device = e.Argument as Device;
            while (device.IsConnected == false)
            {
                System.Threading.Thread.Sleep(1000 * 10);
                BackgroundWorker connectDeviceBackgroundWorker = new BackgroundWorker();
                connectDeviceBackgroundWorker.DoWork += ConnectDeviceBackgroundWorker_DoWork;
                connectDeviceBackgroundWorker.RunWorkerCompleted += ConnectDeviceBackgroundWorker_RunWorkerCompleted;
                connectDeviceBackgroundWorker.RunWorkerAsync(device);
            }
        }
        #endregion

        #region 巡航
        /// <summary>
        /// The argument list is [PlayViewModel, Cruise]. The worker moves the view's camera through
        /// the cruise's preset points in order and repeats the cycle while the view is cruising and
        /// still has a PlayingInfo.
        /// </summary>
        private void CruiseBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> objs = e.Argument as List<object>;
            PlayViewModel pvm = objs[0] as PlayViewModel;
            Cruise cruise = objs[1] as Cruise;
            while (pvm.IsCruising == true && pvm.Pi != null)
            {
                foreach (CruiseItem item in cruise.CruiseItems)
                {
                    if (pvm.Pi == null)
                    {
                        return;
                    }
                    SdkHelper.GetPresetPoint(pvm.Pi, item.PresetPoint);
                    // Each preset is held in 500 ms steps, so Duration counts seconds. Example:
                    // Duration 3 gives 6 steps, about 3 seconds.
                    int interval = item.Duration * 2;
                    while (interval > 0)
                    {
                        System.Threading.Thread.Sleep(500);
                        interval--;
                        // Checking on every step ends the cruise within about half a second once
                        // IsCruising is cleared or Pi is set to null, as the task and restart
                        // handlers do.
                        if (pvm.IsCruising == false || pvm.Pi == null)
                        {
                            return;
                        }
                    }
                }
            }
        }
        #endregion
    }
}
