/*
 * Runs the main window's tool, configuration and device commands, and the BackgroundWorker
 * handlers behind them. Slow SDK and database work runs in each worker's DoWork on a pool thread.
 * The result comes back through e.Result to a RunWorkerCompleted handler that updates play frames
 * and windows. Several handlers pass a List<object> whose slots are fixed by position, and some
 * DoWork handlers append to it for their completion handler to read. Connection, playback and
 * resource setup follow an order: the SDK and callbacks are registered at initialization, devices
 * are connected and their channels synced, and at shutdown devices are disconnected before the SDK
 * is deinitialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Diagnostics;
using System.Drawing;
using SurveillanceSystem.Models;
using SurveillanceSystem.Views;
using SurveillanceSystem.Controls;
using SurveillanceSystem.Helper;
using SurveillanceSystem.Types;

namespace SurveillanceSystem.ViewModels
{
    public partial class MainViewModel : ViewModelBase
    {
        /// <summary>
        /// Opens the alarm log before closing the popup, so clicking the alarm popup both shows the
        /// log and silences it.
        /// </summary>
        private void PopupMouseLeftButtonDown()
        {
            OpenAlarmLogWindowCommand.Execute(null);
            CloseMyPopup();
        }

        /// <summary>
        /// Hides the alarm popup and stops its sound; the null check lets this run when no media
        /// player was ever created.
        /// </summary>
        private void CloseMyPopup()
        {
            IsPopupOpen = false;

            if (mediaPlayer != null)
            {
                mediaPlayer.Stop();
            }
        }

        #region Configuration Section

        //报警联动
        private void UpdateAlarmRule()
        {
            // Fire-and-forget: no completion handler is attached, so nothing on the UI thread
            // reacts when the update finishes or fails.
            BackgroundWorker bWorker = new BackgroundWorker();
            bWorker.DoWork += new DoWorkEventHandler(UpdateAlarmRuleBackgroundWorker_DoWork);
            bWorker.RunWorkerAsync();
        }

        //回传对讲
        private void Talkback(List<object> parameters)
        {
            // The command parameter list carries the device in slot 0; "as" yields null if that
            // slot holds another type, and the worker receives that null.
            Device device = parameters[0] as Device;
            BackgroundWorker bWorker = new BackgroundWorker();
            bWorker.DoWork += new DoWorkEventHandler(TalkbackBackgroundWorker_DoWork);
            bWorker.RunWorkerAsync(device);
        }

        //定时重启设备
        private void TimingDevice(List<object> parameters)
        {
            // Same pattern as Talkback: slot 0 is the device, and the worker has no completion
            // handler.
            Device device = parameters[0] as Device;
            BackgroundWorker bWorker = new BackgroundWorker();
            bWorker.DoWork += new DoWorkEventHandler(TimingDeviceBackgroundWorker_DoWork);
            bWorker.RunWorkerAsync(device);
        }

        //重启设备
        private void RestartDevice(List<object> parameters)
        {
            // This is the only device command here that also attaches a RunWorkerCompleted
            // handler, so its outcome is handled back on the UI thread.
            Device device = parameters[0] as Device;
            BackgroundWorker bWorker = new BackgroundWorker();
            bWorker.DoWork += new DoWorkEventHandler(RestartDeviceBackgroundWorker_DoWork);
            bWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RestartDeviceBackgroundWorker_RunWorkerCompleted);
            bWorker.RunWorkerAsync(device);
        }

        //通道移动侦测布防撤防
        private void EnableChannelDynamicDetectionArming(List<object> parameters)
        {
            // The three arming commands all hand only the channel to the same channel-update
            // worker; which alarm kind changed is not passed, so the worker must take it from the
            // channel's own state.
            Channel channel = parameters[0] as Channel;
            BackgroundWorker bWorker = new BackgroundWorker();
            bWorker.DoWork += new DoWorkEventHandler(UpdateChannelBackgroundWorker_DoWork);
            bWorker.RunWorkerAsync(channel);
        }

        //通道视频丢失布防撤防
        private void EnableChannelVideoLossArming(List<object> parameters)
        {
            Channel channel = parameters[0] as Channel;
            BackgroundWorker bWorker = new BackgroundWorker();
            bWorker.DoWork += new DoWorkEventHandler(UpdateChannelBackgroundWorker_DoWork);
            bWorker.RunWorkerAsync(channel);
        }

        //通道视频遮挡布防撤防
        private void EnableChannelVideoShadingArming(List<object> parameters)
        {
            Channel channel = parameters[0] as Channel;
            BackgroundWorker bWorker = new BackgroundWorker();
            bWorker.DoWork += new DoWorkEventHandler(UpdateChannelBackgroundWorker_DoWork);
            bWorker.RunWorkerAsync(channel);
        }

        //打开全局设置窗口
        private void OpenOptionWindow()
        {
            // Copies the current face style number into the option object before the dialog reads
            // it, so the dialog starts from the style now in use.
            LoginUser.MyOption.SetFaceStyle = (int)LoginUser.FaceStyleNo;
            OptionView optionView = new OptionView(LoginUser.MyOption);
            optionView.ShowDialog();
        }

        //打开颜色配置窗口
        private void OpenColorConfigWindow()
        {
            // Keeps a single colour window: a new one is built only when none exists or the
            // previous one is hidden; otherwise the call does nothing.
            if (MyColorConfigView == null || MyColorConfigView.IsVisible == false)
            {
                MyColorConfigView = new ColorConfigView();
                ColorConfigViewModel cvm = MyColorConfigView.DataContext as ColorConfigViewModel;
                PlayViewModel pvm = SelectedPlayFrame.DataContext as PlayViewModel;
                // The window edits the play info of the selected frame, so a frame with no playing
                // channel passes a null Pi through.
                cvm.Pi = pvm.Pi;

                // The mouse position is taken relative to the main view, so point.Y is measured
                // from the main view's top.
                System.Windows.Point point = Mouse.GetPosition(MyMainView);
                // Aligns the window's right edge with the main view's width.
                MyColorConfigView.Left = MyMainView.Width - MyColorConfigView.Width;
                // Clamps the top so the window stays inside the main view's height; for example,
                // with a main height of 800 and a window height of 300, a mouse Y of 600 gives 900
                // > 800, so Top becomes 500, while a mouse Y of 200 gives Top 200.
                if (point.Y + MyColorConfigView.Height > MyMainView.Height)
                {
                    MyColorConfigView.Top = MyMainView.Height - MyColorConfigView.Height;
                }
                else
                {
                    MyColorConfigView.Top = point.Y;
                }
                MyColorConfigView.Topmost = true;
                MyColorConfigView.Show();
            }
        }
        #endregion

        #region VideoColorConfiguration Section
        private void OpenVolumeConfigWindow()
        {
            // Same single-instance and placement rules as the colour window, applied to the volume
            // window and the selected frame's play info.
            if (MyVolumeConfigView == null || MyVolumeConfigView.IsVisible == false)
            {
                MyVolumeConfigView = new VolumeConfigView();
                VolumeConfigViewModel cvm = MyVolumeConfigView.DataContext as VolumeConfigViewModel;
                PlayViewModel pvm = SelectedPlayFrame.DataContext as PlayViewModel;
                cvm.Pi = pvm.Pi;

                System.Windows.Point point = Mouse.GetPosition(MyMainView);
                MyVolumeConfigView.Left = MyMainView.Width - MyVolumeConfigView.Width;
                if (point.Y + MyVolumeConfigView.Height > MyMainView.Height)
                {
                    MyVolumeConfigView.Top = MyMainView.Height - MyVolumeConfigView.Height;
                }
                else
                {
                    MyVolumeConfigView.Top = point.Y;
                }
                MyVolumeConfigView.Topmost = true;
                MyVolumeConfigView.Show();
            }
        }
        #endregion

        //视频格式转化
        private void CallAviTransTool(List<object> parameters)
        {
            // Only the exact culture name "zh-Hans" picks the first converter; every other
            // culture, including other Chinese names, gets the second executable.
            if (Thread.CurrentThread.CurrentUICulture.Name == "zh-Hans")
            {
                ProcessStartInfo aviToolPsi = new ProcessStartInfo("TALDARENTransAVI.exe");
                try
                {
                    // Process.Start throws if the executable cannot be found or started; the catch
                    // shows that message instead of letting it reach the command.
                    Process.Start(aviToolPsi);
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.Message, "错误");
                }
            }
            else
            {
                ProcessStartInfo aviToolPsi = new ProcessStartInfo("TALDARENTransAVIEn.exe");
                try
                {
                    Process.Start(aviToolPsi);
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.Message, "Erro");
                }
            }

        }

        #region Device Config Section
        //打开设备配置窗口
        private void ConfigDevice(List<object> parameters)
        {
            // Does nothing for devices of any other manufacturer or for devices that are not
            // connected.
            Device device = parameters[0] as Device;

            if (device.Manufacturers == Manufacturers.TALDAREN)
            {
                // The array starts as {0, 0}, so a culture other than the three checked below
                // keeps slot 0 at 0, the same value as "zh-Hans".
                int[] languageAndSport = new int[2];
                if (Thread.CurrentThread.CurrentUICulture.Name
                    == "zh-Hans")
                {
                    languageAndSport[0] = 0;
                }
                else if (Thread.CurrentThread.CurrentUICulture.Name
                    == "en-US")
                {
                    languageAndSport[0] = 2;
                }
                else if (Thread.CurrentThread.CurrentUICulture.Name
                    == "pt")
                {
                    languageAndSport[0] = 3;
                }
                // Slot 1 is always 0 on this path.
                languageAndSport[1] = 0;

                if (device.IsConnected)
                {
                    bool result = TaldarenSdkFunction.CMSNET_DVR_SetConfigCheckAuthorization(
                                    device.Handle, languageAndSport, device.UserName);
                    // A log entry is written only when the SDK call reports success; for a device
                    // named "Gate" the description is "[Gate]".
                    if (result)
                    {
                        string description = string.Format("[{0}]", device.Name);
                        Log item = new Log(-1, LogType.DeviceConfig, loginUser.LoginName, DateTime.Now, DateTime.Now, description);
                        SQLiteDatabaseHelper.AddLog(item);
                    }
                }
            }
        }
        #endregion

        #region Cruise Control Section
        //开始或停止巡航
        private void StartOrStopCruise()
        {
            // The cruise state lives on the selected frame's view model, so each frame starts or
            // stops its own cruise.
            PlayViewModel pvm = SelectedPlayFrame.DataContext as PlayViewModel;
            if (!pvm.IsCruising)
            {
                pvm.IsCruising = true;
                // Assigns the property to itself so its setter runs again with the same frame
                // after IsCruising changes.
                SelectedPlayFrame = SelectedPlayFrame;

                // The worker expects slot 0 to be the play view model and slot 1 the cruise chosen
                // at the moment of starting.
                List<object> parameters = new List<object>();
                parameters.Add(pvm);
                parameters.Add(SelectedCruise);
                BackgroundWorker bWorker = new BackgroundWorker();
                bWorker.DoWork += new DoWorkEventHandler(CruiseBackgroundWorker_DoWork);
                bWorker.RunWorkerAsync(parameters);
            }
            else
            {
                // Stopping only clears the flag; no worker is started, so ending the running
                // cruise is left to whatever reads IsCruising.
                pvm.IsCruising = false;
                SelectedPlayFrame = SelectedPlayFrame;
            }
        }

        //打开巡航配置页面
        private void ConfigCruise()
        {
            // The cruise settings dialog opens only while the selected frame is not cruising, so
            // the running cruise is not edited under it; otherwise the command does nothing.
            PlayViewModel pvm = SelectedPlayFrame.DataContext as PlayViewModel;
            if (!pvm.IsCruising)
            {
                CruisingConfigViewModel ccvm = new CruisingConfigViewModel(SelectedCruise);
                CruisingConfigView ccv = new CruisingConfigView(ccvm);
                ccv.ShowDialog();
            }
        }
        #endregion

        #region VideoProgram Control Section
        //打开视频录像配置窗口
        private void OpenVideoProgramConfigWindow()
        {
            // Editing the recording schedule is refused while it runs, and a localized message
            // asks the user to stop it first.
            if (IsVideoProgramRunning == false)
            {
                VideoProgramConfigView VIPCView = new VideoProgramConfigView(LoginUser, Devices);
                VIPCView.ShowDialog();
            }
            else
            {
                string msg = (string)Application.Current.FindResource("String_PleaseStopVideoProgramPeriod");
                System.Windows.MessageBox.Show(msg);
            }
        }

        //开始或停止录像
        private void StartOrStopVideoProgram()
        {
            // The flag is flipped before branching, so the branch below sees the new state; a call
            // while stopped starts recording and a call while running stops it.
            IsVideoProgramRunning = !IsVideoProgramRunning;
            if (IsVideoProgramRunning)
            {
                foreach (Device device in Devices)
                {
                    // A device that was never connected has no stored channels and is skipped.
                    if (device.Channels == null) continue;
                    foreach (Channel channel in device.Channels)
                    {
                        // One worker per channel with a non-empty template, so channels start
                        // independently and one slow channel does not hold up the others.
                        if (channel.MyVideoProgram.HasNotEmptyTemplate)
                        {
                            BackgroundWorker bWorker = new BackgroundWorker();
                            bWorker.DoWork += new DoWorkEventHandler(StartVideoProgramBW_DoWork);
                            bWorker.RunWorkerAsync(channel);
                        }
                    }
                }
                //记录日志
                string description = string.Empty;
                // The start is logged as soon as the workers are queued, not after they finish,
                // and with an empty description.
                Log item = new Log(-1, LogType.StartRecordVideoSchedule,
                    loginUser.LoginName, DateTime.Now, DateTime.Now, description);
                SQLiteDatabaseHelper.AddLog(item);
            }
            else
            {
                //记录日志
                string description = string.Empty;
                // Stopping starts no workers here; it only logs, and the cleared flag is the only
                // other change this method makes.
                Log item = new Log(-1, LogType.StopRecordVideoSchedule,
                    loginUser.LoginName, DateTime.Now, DateTime.Now, description);
                SQLiteDatabaseHelper.AddLog(item);
            }
        }
        #endregion

        #region Map Control Section
        //打开地图配置窗口
        private void OpenMapConfigWindow()
        {
            // The log entry below is written after the modal dialog closes, whatever the user did
            // in it.
            MapConfigView mapCfgWindow = new MapConfigView(Devices, LoginUser);
            mapCfgWindow.ShowDialog();

            //记录日志
            string description = (string)Application.Current.FindResource("String_MapConfig");
            Log item = new Log(-1, LogType.ModifyConfiguration,
                LoginUser.LoginName, DateTime.Now, DateTime.Now, description);
            SQLiteDatabaseHelper.AddLog(item);
        }

        //打开地图窗口
        private void OpenMapWindow()
        {
            // Keeps one map window: a new one is built when none exists or it is hidden; otherwise
            // the open one is focused.
            if (MyMapView == null || MyMapView.IsVisible == false)
            {
                // The map gets the main play frame's view model, and the main view as owner, so it
                // stays above the main window.
                MyMapView = new MapView(Devices, LoginUser, MainPlayFrame.DataContext as MainPlayViewModel);
                MyMapView.Owner = MyMainView;
                MyMapView.Show();
            }
            else
            {
                MyMapView.Focus();
            }
        }
        #endregion

        #region RealTimeAndSmoothLevel Section
        //即时与流畅程度选择
        private void SelectRealTimeAndFluentLevel(List<object> parameters)
        {
            // Slot 0 is the button that was clicked; the menu is attached to it and opened at the
            // end.
            Button button = parameters[0] as Button;
            PlayViewModel pvm = SelectedPlayFrame.DataContext as PlayViewModel;

            // A fresh menu is built on every call, so the check marks always reflect the frame's
            // current setting.
            ContextMenu cm = new ContextMenu();
            cm.Style = (Style)Application.Current.FindResource("ContextMenuStyle");
            
            //即时优先1
            MenuItem miRealTimeValue = new MenuItem();
            // Every item below follows the same rule: its parameter is a one-element list holding
            // its level, it is enabled only when the frame has play info, and it is checked only
            // when that level matches the current one.
            miRealTimeValue.Style = Application.Current.Resources["MenuItemStyle"] as Style;
            miRealTimeValue.Header = (string)Application.Current.FindResource("String_RealTimeLevelOne");
            miRealTimeValue.Command = SetRealTimeAndSmoothLevelCommand;
            miRealTimeValue.CommandParameter = new List<object>() { RealTimeAndSmoothType.RealTimeLevel1 };
            if (pvm.Pi != null)
            {
                miRealTimeValue.IsEnabled = true;
                if (pvm.Pi.MyRealTimeAndSmoothType == RealTimeAndSmoothType.RealTimeLevel1)
                {
                    miRealTimeValue.IsChecked = true;
                }
            }
            else
            {
                miRealTimeValue.IsEnabled = false;
            }
            cm.Items.Add(miRealTimeValue);

            //即时优先2
            MenuItem miRealTimeValue1 = new MenuItem(); 
            miRealTimeValue1.Style = Application.Current.Resources["MenuItemStyle"] as Style;
            miRealTimeValue1.Header = (string)Application.Current.FindResource("String_RealTimeLevelTwo");
            miRealTimeValue1.Command = SetRealTimeAndSmoothLevelCommand;
            miRealTimeValue1.CommandParameter = new List<object>() { RealTimeAndSmoothType.RealTimeLevel2 };
            if (pvm.Pi != null)
            {
                miRealTimeValue1.IsEnabled = true;
                if (pvm.Pi.MyRealTimeAndSmoothType == RealTimeAndSmoothType.RealTimeLevel2)
                {
                    miRealTimeValue1.IsChecked = true;
                }
            }
            else
            {
                miRealTimeValue1.IsEnabled = false;
            }
            cm.Items.Add(miRealTimeValue1);

            //即时优先3
            MenuItem miRealTimeValue2 = new MenuItem();
            miRealTimeValue2.Style = Application.Current.Resources["MenuItemStyle"] as Style;
            miRealTimeValue2.Header = (string)Application.Current.FindResource("String_RealTimeLevelThree");
            miRealTimeValue2.Command = SetRealTimeAndSmoothLevelCommand;
            miRealTimeValue2.CommandParameter = new List<object>() { RealTimeAndSmoothType.RealTimeLevel3 };
            if (pvm.Pi != null)
            {
                miRealTimeValue2.IsEnabled = true;
                if (pvm.Pi.MyRealTimeAndSmoothType == RealTimeAndSmoothType.RealTimeLevel3)
                {
                    miRealTimeValue2.IsChecked = true;
                }
            }
            else
            {
                miRealTimeValue2.IsEnabled = false;
            }
            cm.Items.Add(miRealTimeValue2);


            // Separators split the seven items into three groups: real-time levels, the default,
            // and smooth levels.
            Separator sep1 = new Separator();
            cm.Items.Add(sep1);

            //默认
            MenuItem miNormalValue = new MenuItem();
            miNormalValue.Style = Application.Current.Resources["MenuItemStyle"] as Style;
            miNormalValue.Header = (string)Application.Current.FindResource("String_Default");
            miNormalValue.Command = SetRealTimeAndSmoothLevelCommand;
            miNormalValue.CommandParameter = new List<object>() { RealTimeAndSmoothType.Default };
            if (pvm.Pi != null)
            {
                miNormalValue.IsEnabled = true;
                if (pvm.Pi.MyRealTimeAndSmoothType == RealTimeAndSmoothType.Default)
                {
                    miNormalValue.IsChecked = true;
                }
            }
            else
            {
                miNormalValue.IsEnabled = false;
            }
            cm.Items.Add(miNormalValue);

            Separator sep2 = new Separator();
            cm.Items.Add(sep2);

            //流畅1
            MenuItem miSmoothValue = new MenuItem(); 
            miSmoothValue.Style = Application.Current.Resources["MenuItemStyle"] as Style;
            miSmoothValue.Header = (string)Application.Current.FindResource("String_SmoothLevelOne");
            miSmoothValue.Command = SetRealTimeAndSmoothLevelCommand;
            miSmoothValue.CommandParameter = new List<object>() { RealTimeAndSmoothType.SmoothLevel1 };
            if (pvm.Pi != null)
            {
                miSmoothValue.IsEnabled = true;
                if (pvm.Pi.MyRealTimeAndSmoothType == RealTimeAndSmoothType.SmoothLevel1)
                {
                    miSmoothValue.IsChecked = true;
                }
            }
            else
            {
                miSmoothValue.IsEnabled = false;
            }
            cm.Items.Add(miSmoothValue);

            //流畅2
            MenuItem miSmoothValue1 = new MenuItem(); 
            miSmoothValue1.Style = Application.Current.Resources["MenuItemStyle"] as Style;
            miSmoothValue1.Header = (string)Application.Current.FindResource("String_SmoothLevelTwo");
            miSmoothValue1.Command = SetRealTimeAndSmoothLevelCommand;
            miSmoothValue1.CommandParameter = new List<object>() { RealTimeAndSmoothType.SmoothLevel2 };
            if (pvm.Pi != null)
            {
                miSmoothValue1.IsEnabled = true;
                if (pvm.Pi.MyRealTimeAndSmoothType == RealTimeAndSmoothType.SmoothLevel2)
                {
                    miSmoothValue1.IsChecked = true;
                }
            }
            else
            {
                miSmoothValue1.IsEnabled = false;
            }
            cm.Items.Add(miSmoothValue1);

            //流畅3
            MenuItem miSmoothValue2 = new MenuItem();
            miSmoothValue2.Style = Application.Current.Resources["MenuItemStyle"] as Style;
            miSmoothValue2.Header = (string)Application.Current.FindResource("String_SmoothLevelThree");
            miSmoothValue2.Command = SetRealTimeAndSmoothLevelCommand;
            miSmoothValue2.CommandParameter = new List<object>() { RealTimeAndSmoothType.SmoothLevel3 };
            if (pvm.Pi != null)
            {
                miSmoothValue2.IsEnabled = true;
                if (pvm.Pi.MyRealTimeAndSmoothType == RealTimeAndSmoothType.SmoothLevel3)
                {
                    miSmoothValue2.IsChecked = true;
                }
            }
            else
            {
                miSmoothValue2.IsEnabled = false;
            }
            cm.Items.Add(miSmoothValue2);

            // Replaces any menu the button had before and opens it at once, without waiting for a
            // right click.
            button.ContextMenu = cm;
            button.ContextMenu.IsOpen = true;
        }

        private void SetRealTimeAndSmoothLevel(List<object> parameters)
        {
            // Slot 0 holds the level set as CommandParameter by the menu items above; the direct
            // cast throws if it is not that enum.
            RealTimeAndSmoothType rtsl = (RealTimeAndSmoothType)parameters[0];
            PlayViewModel pvm = SelectedPlayFrame.DataContext as PlayViewModel;
            // The play info is captured now, so the worker changes the stream that was selected
            // when the item was clicked even if the selection moves on.
            List<object> parameterList = new List<object>() { pvm.Pi, rtsl };
            BackgroundWorker bWorker = new BackgroundWorker();
            bWorker.DoWork += new DoWorkEventHandler(SetRealTimeAndSmoothTypeBW_DoWork);
            bWorker.RunWorkerAsync(parameterList);
        }
        #endregion

        #region PlayChannel Control Section

        //播放通道
        private void PlayChannelBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Expects slot 0 to be the target play view model and slot 1 the channel to show.
            List<object> parameters = e.Argument as List<object>;
            PlayViewModel pvm = parameters[0] as PlayViewModel;
            Channel channel = parameters[1] as Channel;

            bool result = false;
            // Playback is started into the frame's window handle from the worker thread.
            result = SdkHelper.PlayChannel(pvm.MyPlayFrame.Hwnd, channel);

            // Returns the whole argument list on success and null on failure, and the completion
            // handler uses null to skip its updates.
            if (result)
            {
                e.Result = e.Argument;
            }
            else
            {
                e.Result = null;
            }
        }

        private void PlayChannelBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Result != null)
            {
                List<object> parameters = e.Result as List<object>;
                Channel channel = parameters[1] as Channel;
                PlayViewModel pvm = parameters[0] as PlayViewModel;
                // Runs on the UI thread, so setting the bound properties here is where the frame
                // takes on the new channel and its play info for that window handle.
                pvm.PlayChannel = channel;
                pvm.Pi = channel.GetChannelPlayInfo(pvm.MyPlayFrame.Hwnd);
            }
        }
        #endregion

        #region StopPlayChannel Control Section

        //停止播放通道
        private void StopPlayChannelBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Slot 0 is the main play view model and slot 1 the channel; slot 2 is appended here
            // for the completion handler.
            List<object> parameters = e.Argument as List<object>;
            MainPlayViewModel mpvm = parameters[0] as MainPlayViewModel;
            Channel channel = parameters[1] as Channel;
            // The handles are gathered before stopping, so the completion handler can still find
            // the frames after the play entries are stopped.
            List<IntPtr> hwnds = new List<IntPtr>();
            parameters.Add(hwnds);
            foreach (PlayingInfo pi in channel.PlayingInfos)
            {
                hwnds.Add(pi.Hwnd);
            }
            // The count is captured first and entry 0 is stopped each time, so the loop runs once
            // for each entry present at the start; with three entries it makes three calls on
            // whatever is at index 0.
            int icount = channel.PlayingInfos.Count;
            for (; icount > 0; icount--)
            {
                SdkHelper.StopPlayChannel(channel.PlayingInfos[0], channel);
            }
            // The same list goes back as the result, now holding the handle list in slot 2.
            e.Result = parameters;
        }

        private void StopPlayChannelBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            List<object> parameters = e.Result as List<object>;
            MainPlayViewModel mpvm = parameters[0] as MainPlayViewModel;
            Channel channel = parameters[1] as Channel;
            List<IntPtr> hwnds = parameters[2] as List<IntPtr>;
            // Every frame that was showing this channel is cleared and its cruise flag dropped;
            // frames showing other channels are untouched.
            foreach (PlayFrame pf in mpvm.PlayFrames)
            {
                if (hwnds.Contains(pf.Hwnd))
                {
                    PlayViewModel reset_pvm = pf.DataContext as PlayViewModel;
                    reset_pvm.PlayChannel = null;
                    reset_pvm.Pi = null;
                    reset_pvm.IsCruising = false;
                }
            }
        }
        #endregion

        #region StopAndPlayChannel Control Section

        //停止并播放
        private void StopAndPlayChannelBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Expects slot 0 to be the play view model and slot 1 the new channel; slot 1 is only
            // used by the play worker started afterwards.
            List<object> parameters = e.Argument as List<object>;
            PlayViewModel pvm = parameters[0] as PlayViewModel;
            // The frame's current channel is stopped first; on failure the result is null and the
            // new channel is not played.
            bool ret = SdkHelper.StopPlayChannel(pvm.Pi, pvm.PlayChannel);
            if (ret)
            {
                e.Result = e.Argument;
            }
            else
            {
                e.Result = null;
            }
        }

        private void StopAndPlayChannelBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Result != null)
            {
                // The frame is cleared before the play worker starts, so it shows no stale channel
                // while the new one connects.
                List<object> parameters = e.Result as List<object>;
                PlayViewModel pvm = parameters[0] as PlayViewModel;
                pvm.Pi = null;
                pvm.PlayChannel = null;
                // Reuses the same list, so the play worker reads the view model from slot 0 and
                // the new channel from slot 1.
                BackgroundWorker bWorker = new BackgroundWorker();
                bWorker.DoWork += new DoWorkEventHandler(PlayChannelBackgroundWorker_DoWork);
                bWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(PlayChannelBackgroundWorker_RunWorkerCompleted);
                bWorker.RunWorkerAsync(parameters);
            }
        }
        #endregion

        #region ConnectDevice Control Section

        //开始连接设备
        private void ConnectDeviceBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // A null argument leaves e.Result unset, so the completion handler sees null.
            Device device = e.Argument as Device;
            if (device != null)
            {
                // Channels are synced only after a successful login, so an offline device keeps
                // whatever channel list it already had.
                SdkHelper.ConnectDevice(LoginUser, device);
                if (device.IsConnected)
                {
                    //同步通道信息
                    device.GetAllChannels(device);
                }
                // The device is returned whether or not it connected; the completion handler
                // decides by IsConnected.
                e.Result = device;
            }
        }

        //连接设备完毕处理程序
        private void ConnectDeviceBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // On success a second worker polls the connection state; only the failure path clears
            // the logging-in flag here.
            Device device = e.Result as Device;
            if (device != null && device.IsConnected)
            {
                BackgroundWorker bWorker = new BackgroundWorker();
                bWorker.DoWork += new DoWorkEventHandler(GetConnectStateBW_DoWork);
                bWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(GetConnectStateBW_RunWorkerCompleted);
                bWorker.RunWorkerAsync(device);
            }
            else
            {
                // A failure message is shown only when the device is not marked offline; the text
                // is the device name followed by a localized suffix.
                device.IsLoginningDevice = false;
                if (!device.IsDeviceOffLine)
                {
                    string msg = device.Name + (string)Application.Current.FindResource("String_ConnectionFailedPeriod");

                    System.Windows.MessageBox.Show(msg);
                }
            }
        }

        #endregion

        #region DisconnectDevice Control Section

        //开始登出设备
        private void DisconnectDeviceBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Expects the argument list to hold only the device, so the handle list appended here
            // lands in slot 1, where the completion handler reads it.
            List<object> parameters = e.Argument as List<object>;
            Device device = parameters[0] as Device;
            List<IntPtr> hwnds = new List<IntPtr>();
            parameters.Add(hwnds);
            try
            {
                // Channels without play entries are skipped; the collected handles identify the
                // frames to clear after logout.
                foreach (Channel ch in device.Channels)
                {
                    if (ch.PlayingInfos != null)
                    {
                        foreach (PlayingInfo pi in ch.PlayingInfos)
                        {
                            hwnds.Add(pi.Hwnd);
                        }
                    }
                }
                if (device != null)
                {
                    bool ret = false;
                    // Only a successful logout returns the list; on failure, or if any exception
                    // is caught below, e.Result stays null.
                    ret = SdkHelper.DisconnectDevice(LoginUser, device);
                    if (ret)
                    {
                        e.Result = parameters;
                    }
                    else
                    {
                        e.Result = null;
                    }
                }

            }
            catch (Exception)
            {

            }
        }

        //登出设备完毕处理程序
        private void DisconnectDeviceBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A null result means the logout failed, so no frame or schedule state is changed.
            List<object> parameters = e.Result as List<object>;
            if (parameters == null)
            {
                return;
            }
            Device device = parameters[0] as Device;
            List<IntPtr> hwnds = parameters[1] as List<IntPtr>;
            // Clears the logout-in-progress flag only after a successful logout.
            device.IsClickedLogoutCommand = false;
            // Each frame whose window handle was playing one of this device's channels is cleared,
            // drops its cruise and is redrawn.
            foreach (PlayViewModel pvm in PVMS)
            {
                if (hwnds.Contains(pvm.Hwnd))
                {
                    pvm.PlayChannel = null;
                    pvm.Pi = null;
                    pvm.IsCruising = false;
                    pvm.RefreshPlayFrame();
                }
            }
            // If the running schedule has any item on this device, the schedule is flagged for
            // cancel; the search stops at the first match.
            if (RunningSurveillanceSchedule != null)
            {
                bool isFound = false;
                foreach (SurveillanceTaskItem sti in RunningSurveillanceSchedule.SurveillanceTaskItems)
                {
                    if (isFound)
                        break;

                    foreach (SurveillanceItem si in sti.SourceTask.SurveillanceItems)
                    {
                        if (si.MyDevice == device)
                        {
                            IsCancelRunningSurveillanceSchedule = true;
                            isFound = true;
                            break;
                        }
                    }
                }
            }

            // The single task is checked only when no schedule runs, so at most one of the two
            // cancel flags is set by one logout.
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

            // The open video manager is cleared when its first record comes from this device;
            // records are compared only by their first entry.
            if (MyVideoManagerView != null && MyVideoManagerView.IsVisible)
            {
                VideoManagerViewModel vmvm = MyVideoManagerView.DataContext as VideoManagerViewModel;
                if (vmvm.VideoRecords.Count > 0 && vmvm.VideoRecords[0].Device == device)
                {
                    vmvm.VideoRecords.Clear();
                }
            }
        }
        #endregion

        #region DeinitializeResource Control Section

        //反初始化资源
        private void DeinitializeResourceBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Only connected devices are logged out; each call is made in turn on the worker
            // thread.
            foreach (Device device in Devices)
            {
                if (device.IsConnected)
                {
                    SdkHelper.DisconnectDevice(LoginUser, device);
                }
            }
        }

        private void DeinitializeResourceBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread after every logout has finished, so all frames are reset
            // before the SDK is shut down.
            MainPlayViewModel mpvm = MainPlayFrame.DataContext as MainPlayViewModel;
            foreach (PlayFrame pf in mpvm.PlayFrames)
            {
                PlayViewModel reset_pvm = pf.DataContext as PlayViewModel;
                reset_pvm.PlayChannel = null;
                reset_pvm.Pi = null;
                reset_pvm.IsCruising = false;
            }
            // The alarm monitor is stopped before the SDK is deinitialized, so no callback arrives
            // after the SDK is released.
            SdkHelper.StopTALDARENAlarmMonitor();
            SdkHelper.DeInitSdk();
            // The login window is shown again only when the main window is still meant to stay
            // open; otherwise shutdown just ends here. In the simple mode the user logs in again by
            // network ID, in the window the program starts with.
            if (IsOpenMainWindow)
            {
                if ((bool)AppConfigHelper.GetValue("SetSimplyOperateMode", typeof(bool)))
                {
                    SimplyLoginView slv = new SimplyLoginView();
                    slv.ShowDialog();
                }
                else
                {
                    LoginView lv = new LoginView();
                    lv.ShowDialog();
                }
            }
        }

        #endregion

        #region Background Work

        #region InitializeResource

        //初始化资源
        private void InitializeResourceBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Loaded in dependency order: tasks are built from the devices, and schedules are
            // built from the tasks.
            Devices = SQLiteDatabaseHelper.GetDevices(LoginUser);

            SurveillanceTasks = SQLiteDatabaseHelper.GetSurveillanceTasks(LoginUser, Devices);

            SurveillanceSchedules = SQLiteDatabaseHelper.GetSurveillanceSchedules(LoginUser, SurveillanceTasks);

            MyAlarmRule = SQLiteDatabaseHelper.GetAlarmRule(LoginUser);

            Alarms = SQLiteDatabaseHelper.GetAlarms(LoginUser);

            Cruises = SQLiteDatabaseHelper.GetCruises(LoginUser);
            // Index 0 is read without a check, so the cruise list must hold at least one entry or
            // this throws.
            SelectedCruise = Cruises[0];
            
            // The delegate is kept in a field rather than a local, so it stays reachable for as
            // long as native code can call it; the SDK is initialized with it before any device is
            // used.
            dhLostConnectionDelegate = new DHSdkFunction.fDisConnect(DHLostConnectionCallback);
            SdkHelper.InitSdk(dhLostConnectionDelegate);
            // Auto-start relies on the flip in StartOrStopVideoProgram, so it starts recording
            // only while the flag is still false here.
            if (LoginUser.MyOption.IsAutoStartVideoProgram)
            {
                StartOrStopVideoProgram();
            }

            //启动报警监听
            taldarenAlarmDelegate = new TaldarenSdkFunction.GetAlarmInfoCallBack(TALDARENAlarmCallback);
            // Each alarm callback is stored in a field, like the disconnect delegate, before it is
            // registered with its SDK.
            SdkHelper.StartTALDARENAlarmMonitor( taldarenAlarmDelegate);
            // The HK callback is registered with null user data.
            hkAlarmDelegate = new HKSdkFunction.MSGCallBack(HKAlarmCallback);
            HKSdkFunction.NET_DVR_SetDVRMessageCallBack_V30(hkAlarmDelegate, null);
            // The DH callback is registered with 0 as its user value.
            dhAlarmDelegate = new DHSdkFunction.fMessageCallBack(DHAlarmCallback);
            DHSdkFunction.CLIENT_SetDVRMessCallBack(dhAlarmDelegate, 0);
        }

        #endregion

        #endregion
    }
}
