/*
 * Holds the BackgroundWorker handlers that MainViewModel uses for blocking device SDK work. The
 * connection watcher polls one device each second until it drops, takes it offline through
 * SdkHelper, and passes the device and the window handles that showed its channels to its
 * completion handler. That handler resets those play panels, flags a running schedule or task that
 * uses the device for cancellation, and reports the drop. The video-program loop records a channel
 * in packing-time segments during the day's time periods until IsVideoProgramRunning turns false.
 * The alarm-linkage worker records a rule's channel for a set number of seconds, and a last worker
 * sets preview quality.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows;

using SurveillanceSystem.Helper;
using SurveillanceSystem.Models;
using SurveillanceSystem.Types;
using SurveillanceSystem.ViewModels;

namespace SurveillanceSystem.ViewModels
{    
    public partial class MainViewModel : ViewModelBase
    {
        #region 定义委托
        /// <summary>
        /// 定义一个委托，此委托用于刷新报警日志
        /// </summary>
        /// <param name="alarm"></param>
        private delegate void updateAlarmLog(Alarm alarm);

        /// <summary>
        /// 定一个委托，此委托用来联动报警
        /// </summary>
        /// <param name="alarm"></param>
        private delegate void linkageAlarm(Alarm alarm);
        #endregion

        #region 获取设备连接状态的子线程
        /// <summary>
        /// 获取设备连接状态的子线程，用于更新设备的连接状态
        /// 设备处于连接状态时，每隔1秒轮询一次此设备是否断线；
        /// 如果发生断线，收集此设备所有通道的播放面板句柄，执行离线处理，并将设备和句柄列表作为结果返回
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GetConnectStateBW_DoWork(object sender, DoWorkEventArgs e)
        {
            // The argument must be a Device; it goes in at index 0 of the result list, where the
            // completion handler reads it.
            Device device = e.Argument as Device;
            List<object> results = new List<object>();
            results.Add(device);

            // Polling runs only while the device is connected and not yet marked lost. If it is
            // already disconnected when the worker starts, nothing is polled and the result is
            // null. Each pass makes one SDK check and then sleeps 1 second, so a drop is noticed
            // about one poll interval after it happens.
            while (device.IsConnected && device.IsLostConnection == false) 
            {
                // The SDK check result is stored on the Device itself, so it is visible outside
                // this worker as soon as a drop is found.
                device.IsLostConnection = SdkHelper.IsLostConnection(device);
                Thread.Sleep(1000);
            }
            //如果发生了掉线
            if (device.IsConnected && device.IsLostConnection) 
            {
                // Handles are collected before SdkHelper.OfflineDevice is called; the completion
                // handler matches them against each PlayViewModel.Hwnd.
                List<IntPtr> hwnds = new List<IntPtr>();
                foreach (Channel c in device.Channels) //遍历此设备的通道，获取此通道的所有播放面板，保存到hwnds中
                {
                    // A channel that is not playing has null PlayingInfos and adds no handle; a
                    // channel shown in several panels adds one handle per PlayingInfo.
                    if (c.PlayingInfos != null)
                    {
                        foreach (PlayingInfo pi in c.PlayingInfos)
                        {
                            hwnds.Add(pi.Hwnd);
                        }
                    }
                }
                // Index 1 of the result holds the handle list, after the device at index 0.
                results.Add(hwnds);
                SdkHelper.OfflineDevice(LoginUser, device); //离线处理

                e.Result = results;
            }
            else
            {
                // A null result tells the completion handler that no drop happened, for example
                // when the loop ended because IsConnected became false.
                e.Result = null;
            }
        }

        /// <summary>
        /// 获取设备连接状态的子线程完成后做的工作，
        /// 如果设备已断线，则置空此设备通道所在的播放面板，
        /// 正在执行的监控计划或监控任务中包含此设备时，置位取消标识，最后提示设备离线
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GetConnectStateBW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {            
            // With a null result (no drop detected) this handler does nothing.
            List<object> results = e.Result as List<object>;
            if (results != null)
            {
                Device device = results[0] as Device;
                List<IntPtr> hwnds = results[1] as List<IntPtr>;
                
                // Only panels whose handle the worker collected are reset; all other panels keep
                // playing.
                foreach (PlayViewModel pvm in this.PVMS) //断开此设备的通道的播放面板，因为此设备下所有的通道都是失败状态，以免播放窗口还在播放视频
                {
                    if (hwnds.Contains(pvm.Hwnd))
                    {
                        pvm.PlayChannel = null; //置空播放的通道
                        pvm.Pi = null; //置空播放信息
                        pvm.IsCruising = false; //置位播放面板停止巡航
                        pvm.RefreshPlayFrame(); //改变图标显示
                    }
                }
                
                #region 如果此设备正在执行监控计划
                // When a schedule is running, only the schedule is flagged; the task check below
                // is skipped in that case, because its condition requires
                // RunningSurveillanceSchedule to be null.
                if (this.RunningSurveillanceSchedule != null)
                {
                    bool isDeviceRunning = false;
                    foreach (SurveillanceTaskItem sti in RunningSurveillanceSchedule.SurveillanceTaskItems)
                    {
                        // This check carries the inner loop's match out to the outer loop, so the
                        // search ends at the first item that uses the device.
                        if (isDeviceRunning) break;
                        foreach (SurveillanceItem si in sti.SourceTask.SurveillanceItems)
                        {                            
                            // Devices are compared by reference, so the SurveillanceItem must hold
                            // the same Device instance that the worker polled.
                            if (si.MyDevice == device)
                            {
                                this.IsCancelRunningSurveillanceSchedule = true; //如果监控计划正在运行，并且监控计划中有当前设备，就要取消监控计划
                                isDeviceRunning = true; //已找到此设备，结束遍历
                                break;
                            }
                        }
                    }
                }
                #endregion

                #region 如果此设备正在执行监控任务
                if (this.RunningSurveillanceSchedule == null && this.RunningSurveillanceTask != null) //没有监控计划，只有监控任务
                {
                    // One matching item is enough. This handler only sets the flag; it does not
                    // stop the task itself.
                    foreach (SurveillanceItem si in this.RunningSurveillanceTask.SurveillanceItems)
                    {
                        if (si.MyDevice == device)
                        {
                            this.IsCancelRunningSurveillanceTask = true; //如果监控任务正在运行，并且监控任务中有当前设备，就要取消监控任务
                            break;
                        }
                    }
                }
                #endregion

                // The message joins the offline text, a colon resource and the device name;
                // MessageBox.Show blocks until the user closes it.
                string msg = Application.Current.FindResource("String_DeviceOffLine") as string + Application.Current.FindResource("String_Colon") as string + string.Format("{0}", device.Name);
                MessageBox.Show(msg);
            }
        }
        #endregion

        #region 视频节目相关代码

        /// <summary>
        /// 开始推送视频节目的工作
        /// 此函数将完成视频节目的推送，是个循环，直到IsVideoProgramRunning设置为false为止
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StartVideoProgramBW_DoWork(object sender, DoWorkEventArgs e)
        {
            // The argument must be a Channel with MyVideoProgram and Parent set. The loop keeps
            // running as long as the shared IsVideoProgramRunning flag stays true.
            Channel channel = e.Argument as Channel;
            ScheduleTemplate st = null;
            // totalTimeSpan counts the seconds the current recording segment has run. It resets to
            // 0 when a segment starts and grows by one per pass while recording.
            int totalTimeSpan = 0;
            while (this.IsVideoProgramRunning)
            {
                DateTime now = DateTime.Now;
                // The template for the day of the week is chosen again on every pass, so after
                // midnight the next day's schedule applies without restarting the worker.
                switch (now.DayOfWeek)
                {
                    case DayOfWeek.Sunday:
                        st = channel.MyVideoProgram.ScheduleTemplateOfSunday;
                        break;
                    case DayOfWeek.Monday:
                        st = channel.MyVideoProgram.ScheduleTemplateOfMonday;
                        break;
                    case DayOfWeek.Tuesday:
                        st = channel.MyVideoProgram.ScheduleTemplateOfTuesday;
                        break;
                    case DayOfWeek.Wednesday:
                        st = channel.MyVideoProgram.ScheduleTemplateOfWednesday;
                        break;
                    case DayOfWeek.Thursday:
                        st = channel.MyVideoProgram.ScheduleTemplateOfThursday;
                        break;
                    case DayOfWeek.Friday:
                        st = channel.MyVideoProgram.ScheduleTemplateOfFriday;
                        break;
                    case DayOfWeek.Saturday:
                        st = channel.MyVideoProgram.ScheduleTemplateOfSaturday;
                        break;
                }

                //时刻检测当前时间处于哪个推送时段，在时段内开始推送或按打包时长分段，不在任何时段内则停止推送
                if (st.Period1.StartHour * 60 + st.Period1.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                    && st.Period1.EndHour * 60 + st.Period1.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                {
                    #region 如果在周期1开始推送视频
                    // Times are compared as minutes since midnight: a period from 08:30 to 12:00
                    // covers 510 ≤ now < 720, so at exactly 12:00 (720) it no longer matches.
                    // Periods are tested in order from 1 to 6, and the first match wins.
                    if (channel.MyVideoProgram.IsRecording == false) //还没有推送视频
                    {
                        if (channel.Parent.IsConnected) //设备断线时不推送
                        {
                            // The stream is opened with IntPtr.Zero, so no display window is used.
                            // The PlayingInfo fetched next with the same zero handle is the one
                            // used for recording and for every later stop.
                            SdkHelper.PlayChannel(IntPtr.Zero, channel);
                            PlayingInfo pi = channel.GetChannelPlayInfo(IntPtr.Zero);
                            SdkHelper.StartRealtmePlayingVideoRecording(pi, channel);
                            channel.MyVideoProgram.IsRecording = true;
                            // Resetting the counter starts the timing of a new segment.
                            totalTimeSpan = 0;
                        }
                    }
                    else
                    {
                        //如果推送时间达到了，就关闭视频推送
                        if (totalTimeSpan > (LoginUser.MyOption.VideoProgramPackingTime * 60) && channel.Parent.IsConnected)
                        {
                            // Segment rollover: with VideoProgramPackingTime 10 the limit is 600,
                            // so the stop happens on the pass where totalTimeSpan is 601.
                            // IsRecording then reads false, and the next pass starts a new segment
                            // if the time is still inside a period. While the device is
                            // disconnected, the segment is not closed and the counter keeps
                            // growing.
                            PlayingInfo pi = channel.GetChannelPlayInfo(IntPtr.Zero);
                            // If no PlayingInfo is found for the zero handle, IsRecording stays
                            // true and the stop is tried again on every later pass.
                            if (pi != null)
                            {
                                SdkHelper.StopRealtmePlayingVideoRecording(pi, channel);
                                SdkHelper.StopPlayChannel(pi, channel);
                                channel.MyVideoProgram.IsRecording = false;
                            }
                        }
                    }
                    #endregion
                }
                else if (st.Period2.StartHour * 60 + st.Period2.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                    && st.Period2.EndHour * 60 + st.Period2.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                {
                    #region 如果在周期2开始推送视频
                    // Periods 2 to 6 repeat the period 1 logic and differ only in which period is
                    // tested, so a change to one branch has to be copied to all six.
                    if (channel.MyVideoProgram.IsRecording == false) //还没有推送视频
                    {
                        if (channel.Parent.IsConnected) //设备断线时不推送
                        {
                            // Same start sequence as period 1: play with no window, fetch the
                            // zero-handle PlayingInfo, start recording, and reset the segment
                            // counter.
                            SdkHelper.PlayChannel(IntPtr.Zero, channel);
                            PlayingInfo pi = channel.GetChannelPlayInfo(IntPtr.Zero);
                            SdkHelper.StartRealtmePlayingVideoRecording(pi, channel);
                            channel.MyVideoProgram.IsRecording = true;
                            totalTimeSpan = 0;
                        }
                    }
                    else
                    {
                        //如果推送时间达到了，就关闭视频推送
                        if (totalTimeSpan > (LoginUser.MyOption.VideoProgramPackingTime * 60) && channel.Parent.IsConnected)
                        {
                            PlayingInfo pi = channel.GetChannelPlayInfo(IntPtr.Zero);
                            if (pi != null)
                            {
                                SdkHelper.StopRealtmePlayingVideoRecording(pi, channel);
                                SdkHelper.StopPlayChannel(pi, channel);
                                channel.MyVideoProgram.IsRecording = false;
                            }
                        }
                    }
                    #endregion
                }
                else if (st.Period3.StartHour * 60 + st.Period3.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                    && st.Period3.EndHour * 60 + st.Period3.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                {
                    #region 如果在周期3开始推送视频
                    if (channel.MyVideoProgram.IsRecording == false) //还没有推送视频
                    {
                        if (channel.Parent.IsConnected) //设备断线时不推送
                        {
                            SdkHelper.PlayChannel(IntPtr.Zero, channel);
                            PlayingInfo pi = channel.GetChannelPlayInfo(IntPtr.Zero);
                            SdkHelper.StartRealtmePlayingVideoRecording(pi, channel);
                            channel.MyVideoProgram.IsRecording = true;
                            totalTimeSpan = 0;
                        }
                    }
                    else
                    {
                        //如果推送时间达到了，就关闭视频推送
                        if (totalTimeSpan > (LoginUser.MyOption.VideoProgramPackingTime * 60) && channel.Parent.IsConnected)
                        {
                            PlayingInfo pi = channel.GetChannelPlayInfo(IntPtr.Zero);
                            if (pi != null)
                            {
                                SdkHelper.StopRealtmePlayingVideoRecording(pi, channel);
                                SdkHelper.StopPlayChannel(pi, channel);
                                channel.MyVideoProgram.IsRecording = false;
                            }
                        }
                    }
                    #endregion
                }
                else if (st.Period4.StartHour * 60 + st.Period4.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                    && st.Period4.EndHour * 60 + st.Period4.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                {
                    #region 如果在周期4开始推送视频
                    if (channel.MyVideoProgram.IsRecording == false) //还没有推送视频
                    {
                        if (channel.Parent.IsConnected) //设备断线时不推送
                        {
                            SdkHelper.PlayChannel(IntPtr.Zero, channel);
                            PlayingInfo pi = channel.GetChannelPlayInfo(IntPtr.Zero);
                            SdkHelper.StartRealtmePlayingVideoRecording(pi, channel);
                            channel.MyVideoProgram.IsRecording = true;
                            totalTimeSpan = 0;
                        }
                    }
                    else
                    {
                        //如果推送时间达到了，就关闭视频推送
                        if (totalTimeSpan > (LoginUser.MyOption.VideoProgramPackingTime * 60) && channel.Parent.IsConnected)
                        {
                            PlayingInfo pi = channel.GetChannelPlayInfo(IntPtr.Zero);
                            if (pi != null)
                            {
                                SdkHelper.StopRealtmePlayingVideoRecording(pi, channel);
                                SdkHelper.StopPlayChannel(pi, channel);
                                channel.MyVideoProgram.IsRecording = false;
                            }
                        }
                    }
                    #endregion
                }
                else if (st.Period5.StartHour * 60 + st.Period5.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                    && st.Period5.EndHour * 60 + st.Period5.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                {
                    #region 如果在周期5开始推送视频
                    if (channel.MyVideoProgram.IsRecording == false) //还没有推送视频
                    {
                        if (channel.Parent.IsConnected) //设备断线时不推送
                        {
                            SdkHelper.PlayChannel(IntPtr.Zero, channel);
                            PlayingInfo pi = channel.GetChannelPlayInfo(IntPtr.Zero);
                            SdkHelper.StartRealtmePlayingVideoRecording(pi, channel);
                            channel.MyVideoProgram.IsRecording = true;
                            totalTimeSpan = 0;
                        }
                    }
                    else
                    {
                        //如果推送时间达到了，就关闭视频推送
                        if (totalTimeSpan > (LoginUser.MyOption.VideoProgramPackingTime * 60) && channel.Parent.IsConnected)
                        {
                            PlayingInfo pi = channel.GetChannelPlayInfo(IntPtr.Zero);
                            if (pi != null)
                            {
                                SdkHelper.StopRealtmePlayingVideoRecording(pi, channel);
                                SdkHelper.StopPlayChannel(pi, channel);
                                channel.MyVideoProgram.IsRecording = false;
                            }
                        }
                    }
                    #endregion
                }
                else if (st.Period6.StartHour * 60 + st.Period6.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                    && st.Period6.EndHour * 60 + st.Period6.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                {
                    #region 如果在周期6开始推送视频
                    // Period 6 is the last window tested; outside all six, the else branch below
                    // closes any open recording.
                    if (channel.MyVideoProgram.IsRecording == false) //还没有推送视频
                    {
                        if (channel.Parent.IsConnected) //设备断线时不推送
                        {
                            SdkHelper.PlayChannel(IntPtr.Zero, channel);
                            PlayingInfo pi = channel.GetChannelPlayInfo(IntPtr.Zero);
                            SdkHelper.StartRealtmePlayingVideoRecording(pi, channel);
                            channel.MyVideoProgram.IsRecording = true;
                            totalTimeSpan = 0;
                        }
                    }
                    else
                    {
                        //如果推送时间达到了，就关闭视频推送
                        if (totalTimeSpan > (LoginUser.MyOption.VideoProgramPackingTime * 60) && channel.Parent.IsConnected)
                        {
                            PlayingInfo pi = channel.GetChannelPlayInfo(IntPtr.Zero);
                            if (pi != null)
                            {
                                SdkHelper.StopRealtmePlayingVideoRecording(pi, channel);
                                SdkHelper.StopPlayChannel(pi, channel);
                                channel.MyVideoProgram.IsRecording = false;
                            }
                        }
                    }
                    #endregion
                }
                else
                {
                    // Outside every period the recording is closed whatever the connection state,
                    // unlike the rollover inside a period, which requires the parent device to be
                    // connected.
                    if (channel.MyVideoProgram.IsRecording == true)
                    {
                        //如果推送的时间段已过，停止视频推送
                        PlayingInfo pi = channel.GetChannelPlayInfo(IntPtr.Zero);
                        if (pi != null)
                        {
                            SdkHelper.StopRealtmePlayingVideoRecording(pi, channel);
                            SdkHelper.StopPlayChannel(pi, channel);
                            channel.MyVideoProgram.IsRecording = false;
                        }
                    }
                }

                // The one-second sleep sets both the polling rate and the unit of totalTimeSpan,
                // so the packing limit is counted in loop passes rather than measured time.
                Thread.Sleep(1000);

                // The counter only grows while a segment is open, so the pass that closes a
                // segment does not increase it.
                if (channel.MyVideoProgram.IsRecording == true)
                {
                    totalTimeSpan++; //计算视频节目的时长                    
                }
            }

            // After IsVideoProgramRunning turns false, any open recording is stopped once; unlike
            // the stops inside the loop, IsRecording is cleared here even when no PlayingInfo is
            // found.
            if (channel.MyVideoProgram.IsRecording == true) //当退出程序时，如果还在录像，则停止此录像
            {
                PlayingInfo pi = channel.GetChannelPlayInfo(IntPtr.Zero);
                if (pi != null)
                {
                    SdkHelper.StopRealtmePlayingVideoRecording(pi, channel);
                    SdkHelper.StopPlayChannel(pi, channel);
                }
                channel.MyVideoProgram.IsRecording = false;
            }
            
        }

        #endregion

        #region 报警记录录像（通过报警推送的方式进行）处理相关事件回调
        /// <summary>
        /// 报警联动录像：找到联动规则中的设备通道，在规则设定的时长内对此通道进行报警录像
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RecordBW_DoWork(object sender, DoWorkEventArgs e)
        {
            // The argument list must hold the Alarm at index 0 and the LinkageAlarmRule at index
            // 1.
            List<object> args = e.Argument as List<object>;
            Alarm alarm = args[0] as Alarm;
            LinkageAlarmRule linkageAlarmRule = args[1] as LinkageAlarmRule;
          
            Channel linkageChannel = null; //联动的通道
            // Devices are matched by ID. Only the first device with LinkageDeviceID is examined,
            // because the break after its channel search ends the device loop.
            foreach (Device d in this.Devices)
            {
                if (d.ID == linkageAlarmRule.LinkageDeviceID)
                {
                    // A disconnected linkage device cancels the recording after a message box,
                    // which is shown here on the worker thread.
                    if (!d.IsConnected)
                    {
                        string msg = Application.Current.FindResource("String_LinkageDeviceColon") as string + d.Name + Application.Current.FindResource("String_NotConnectedPeriod") as string;                        
                        MessageBox.Show(msg);
                        return;
                    }
                    // A device without a channel list leaves linkageChannel null, so nothing is
                    // recorded.
                    if (d.Channels == null) break;
                    foreach (Channel c in d.Channels)
                    {
                        if (c.ID == linkageAlarmRule.LinkageChannelID)
                        {
                            linkageChannel = c;
                            break;
                        }
                    }
                    break;
                }
            }

            // If no channel with LinkageChannelID was found, the worker ends without any message.
            if (linkageChannel != null)
            {
                // As in the video program, the stream is opened without a window handle, and the
                // PlayingInfo for IntPtr.Zero is used both for recording and for the stop.
                SdkHelper.PlayChannel(IntPtr.Zero, linkageChannel);
                PlayingInfo lcpi = linkageChannel.GetChannelPlayInfo(IntPtr.Zero);
                SdkHelper.StartRealtmePlayingVideoRecordingByAlarm(lcpi, linkageChannel, alarm);
            
                // Duration is counted in one-second sleeps: a rule with Duration 30 records for
                // about 30 seconds, and zero or a negative value stops right after starting.
                // IsClose is checked every second, so closing the application cuts the wait short.
                for (int i = 0; i < linkageAlarmRule.Duration; i++)
                {
                    if (this.IsClose) break;
                    Thread.Sleep(1000);
                }
            
                //停止视频录像和预览
                SdkHelper.StopRealtmePlayingVideoRecordingByAlarm(lcpi, linkageChannel, alarm);
                // The alarm recording is stopped before the preview stream, the same order the
                // video program uses when it stops.
                SdkHelper.StopPlayChannel(lcpi, linkageChannel);
            }
        }
        #endregion

        #region 设置预览图像质量相关回调函数
        /// <summary>
        /// 设置预览图像质量
        /// 需要用子线程来执行工作，以免在主线程中造成UI阻塞
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetRealTimeAndSmoothTypeBW_DoWork(object sender, DoWorkEventArgs e)
        {
            // The argument list holds the PlayingInfo at index 0 and a boxed RealTimeAndSmoothType
            // at index 1; the cast unboxes it, so any other type there throws.
            List<object> args = e.Argument as List<object>;
            PlayingInfo pi = args[0] as PlayingInfo;
            RealTimeAndSmoothType type = (RealTimeAndSmoothType)(args[1]);
            // The SDK call is the worker's only work, and it sets no Result.
            SdkHelper.SetRealTimeAndSmoothLevel(pi, type);
        }

        #endregion
    }
}
