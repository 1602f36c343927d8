/*
 * Handles the PTZ aperture-stop and preset commands, opens the alarm windows, and turns alarms
 * from three device SDKs into Alarm objects. Each PTZ command reads the selected play frame's Pi
 * and hands it to a new BackgroundWorker, so the command runs off the UI thread. The TALDAREN, HK
 * and DH callbacks each find the Device in Devices, map the SDK's type and channel codes to an
 * AlarmType and a 1-based Channel or AlarmInput, and pass the Alarm to VerifyAlarm. UpdateAlarmLog
 * and LinkageAlarm act on verified alarms. They share Alarms, Devices, MyAlarmRule, LoginUser, the
 * log and player windows, and mediaPlayer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

using SurveillanceSystem.Controls;
using SurveillanceSystem.Helper;
using static SurveillanceSystem.Helper.HKSdkFunction;
using SurveillanceSystem.Models;
using SurveillanceSystem.Types;
using SurveillanceSystem.Views;

#region SurveillanceSystem.ViewModels命名空间
namespace SurveillanceSystem.ViewModels
{
    /// <summary>
    /// 该类是主视图对应的数据上下文类，提供主视图显示所需数据
    /// </summary>
    public partial class MainViewModel : ViewModelBase
    {
        /// <summary>
        /// 光圈缩小执行停止命令
        /// </summary>
        private void UpPTZApertureMouseLeftButtonUp()
        {
            // The selected play frame is reached through MainPlayFrame's data context. Pi is the
            // object the command acts on, and a frame with no Pi sends nothing.
            MainPlayViewModel mpvm = MainPlayFrame.DataContext as MainPlayViewModel;
            PlayViewModel selectedPlayFrameDataContext  = mpvm.SelectedPlayFrame.DataContext as PlayViewModel;            
            if (selectedPlayFrameDataContext.Pi != null)
            {
                // Each release creates a fresh worker with no completion handler, so the stop
                // result is not reported back to this view model.
                BackgroundWorker stopUpPTZApertureBackgroundWorker = new BackgroundWorker();
                // The stop command itself runs in StopUpPTZApertureBackgroundWorker_DoWork, which
                // receives Pi as its argument.
                stopUpPTZApertureBackgroundWorker.DoWork += new DoWorkEventHandler(StopUpPTZApertureBackgroundWorker_DoWork);
                stopUpPTZApertureBackgroundWorker.RunWorkerAsync(selectedPlayFrameDataContext.Pi);
            }
        }

        /// <summary>
        /// 光圈扩大执行停止命令
        /// </summary>
        private void DownPTZApertureMouseLeftButtonUp()
        {
            // Follows the same pattern as UpPTZApertureMouseLeftButtonUp, but targets the other
            // aperture direction's DoWork handler. Nothing runs when the selected frame has no Pi.
            MainPlayViewModel mpvm = MainPlayFrame.DataContext as MainPlayViewModel;
            PlayViewModel selectedPlayFrameDataContext = mpvm.SelectedPlayFrame.DataContext as PlayViewModel;            
            if (selectedPlayFrameDataContext.Pi != null)
            {
                BackgroundWorker stopDownPTZApertureBackgroundWorker = new BackgroundWorker();
                // This worker also has no completion handler, so it is fire-and-forget.
                stopDownPTZApertureBackgroundWorker.DoWork += new DoWorkEventHandler(StopDownPTZApertureBackgroundWorker_DoWork);
                stopDownPTZApertureBackgroundWorker.RunWorkerAsync(selectedPlayFrameDataContext.Pi);
            }
        }

        /// <summary>
        /// 设置预置点命令
        /// </summary>
        private void SetPresetPoint()
        {
            // The preset is set on whatever Pi the selected play frame holds when the command
            // fires.
            MainPlayViewModel mpvm = MainPlayFrame.DataContext as MainPlayViewModel;
            PlayViewModel selectedPlayFrameDataContext = mpvm.SelectedPlayFrame.DataContext as PlayViewModel;            
            if (selectedPlayFrameDataContext.Pi != null)
            {
                BackgroundWorker setPresetPointBackgroundWorker = new BackgroundWorker();
                setPresetPointBackgroundWorker.DoWork += new DoWorkEventHandler(SetPresetPointBackgroundWorker_DoWork);
                // Of the four PTZ commands, only this one subscribes RunWorkerCompleted.
                // BackgroundWorker raises that event on the thread that started it, so the
                // completion step runs on the UI thread after the preset is set.
                setPresetPointBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(SetPresetPointBackgroundWorker_RunWorkerCompleted);
                setPresetPointBackgroundWorker.RunWorkerAsync(selectedPlayFrameDataContext.Pi);
            }
        }
        
        /// <summary>
        /// 调用预置点命令
        /// </summary>
        private void GetPresetPoint()
        {
            // Calling a preset uses the same selected-frame lookup as SetPresetPoint. It does not
            // use a completion step.
            MainPlayViewModel mpvm = MainPlayFrame.DataContext as MainPlayViewModel;
            PlayViewModel selectedPlayFrameDataContext = mpvm.SelectedPlayFrame.DataContext as PlayViewModel;
            if (selectedPlayFrameDataContext.Pi != null)
            {
                BackgroundWorker getPresetPointBackgroundWorker = new BackgroundWorker();
                // GetPresetPointBackgroundWorker_DoWork receives Pi as e.Argument and runs the
                // call to the preset off the UI thread.
                getPresetPointBackgroundWorker.DoWork += new DoWorkEventHandler(GetPresetPointBackgroundWorker_DoWork);
                getPresetPointBackgroundWorker.RunWorkerAsync(selectedPlayFrameDataContext.Pi);
            }
        }

        /// <summary>
        /// 打开报警规则配置窗口
        /// </summary>
        /// <param name="parameters">传递给报警规则配置窗口的参数</param>
        private void OpenAlarmConfigWindow(List<Object> parameters)
        {
            // With null parameters the window opens on tab 0 with no channel selected.
            int selectedTabItemIndex = 0;
            Channel deviceTreeViewSelectedItem = null;
            if (parameters != null)
            {
                // parameters[0] must be a boxed int, because an unboxing cast throws on any other
                // type. parameters[1] becomes null through "as" when it is not a Channel.
                selectedTabItemIndex = (int)parameters[0];
                deviceTreeViewSelectedItem = parameters[1] as Channel;
            }
            // The window is built with the live LoginUser, Devices and MyAlarmRule references, not
            // copies made here.
            AlarmConfigView alarmConfigView = new AlarmConfigView(LoginUser, Devices, MyAlarmRule);
            AlarmConfigViewModel avcm = alarmConfigView.DataContext as AlarmConfigViewModel;
            // The tab and tree selection are set on the view model after construction and before
            // ShowDialog.
            avcm.SelectedTabItemIndex = selectedTabItemIndex;
            avcm.DeviceTreeViewSelectedItem = deviceTreeViewSelectedItem;
            // ShowDialog is modal, so this method returns only after the configuration window
            // closes.
            alarmConfigView.ShowDialog();
        }

        /// <summary>
        /// 打开报警日志窗口
        /// </summary>
        private void OpenAlarmLogWindow()
        {
            // A window that was closed reports IsVisible false, so a new view model and window
            // replace it. A window that is still open is only focused, which keeps at most one log
            // window from this path.
            if (MyAlarmLogView == null || MyAlarmLogView.IsVisible == false)
            {
                // The log view model receives the same Alarms list and Devices collection the main
                // view model uses.
                AlarmLogViewModel alarmLogViewModel = new AlarmLogViewModel(Alarms, Devices);
                MyAlarmLogView = new AlarmLogView(alarmLogViewModel);
                // Owner ties the log window to the main view so it stays above it.
                MyAlarmLogView.Owner = MyMainView;
                MyAlarmLogView.Show();
            }
            else
                MyAlarmLogView.Focus();
        }

        /// <summary>
        /// 打开报警回放窗口
        /// </summary>
        private void OpenAlarmPlayerWindow()
        {
            // Uses the same reuse rule as the log window: a new player window is created only when
            // none exists or the old one is no longer visible.
            if (MyAlarmPlayerView == null || MyAlarmPlayerView.IsVisible == false)
            {
                AlarmPlayerViewModel alarmPlayerViewModel = new AlarmPlayerViewModel(Devices);
                // LinkageAlarm later reads MyAlarmPlayerView.DataContext as AlarmPlayerViewModel,
                // so the window must be built with this view model.
                MyAlarmPlayerView = new AlarmPlayerView(alarmPlayerViewModel);
                MyAlarmPlayerView.Owner = MyMainView;
                MyAlarmPlayerView.Show();
            }
            else
                MyAlarmPlayerView.Focus();
        }

        /// <summary>
        /// 更新报警日志
        /// </summary>
        /// <param name="alarm">通过验证的报警信息</param>
        private void UpdateAlarmLog(Alarm alarm)
        {
            // The alarm is added before the limit check. For example, with MaxAlarmLogNumber 100,
            // the 101st alarm makes Count 101, which is above 100, so both stores are cleared and
            // Alarms ends with just this one alarm.
            Alarms.Add(alarm);
            // The popup offsets take the main view's current Width and Height. The info text is
            // set after IsPopupOpen.
            MyPopupHorizontalOffset = MyMainView.Width;
            MyPopupVerticalOffset = MyMainView.Height;
            IsPopupOpen = true;
            MyPopupInfo = alarm.ToString();
            // When the in-memory list has grown past MaxAlarmLogNumber, the user's stored alarms
            // are cleared first, so the database restarts from this alarm. The in-memory Alarms
            // list restarts from it too.
            if (Alarms.Count > MyAlarmRule.MaxAlarmLogNumber)
            {
                SQLiteDatabaseHelper.ClearAlarm(LoginUser);
                Alarms.Clear();
                Alarms.Add(alarm);
            }
            // AddAlarm runs after any ClearAlarm call, so the newly raised alarm is always stored,
            // even when the store was just emptied.
            SQLiteDatabaseHelper.AddAlarm(alarm);
            if (MyAlarmLogView != null && MyAlarmLogView.IsVisible == true)
            {
                // A visible log window gets the Alarms reference again so it shows the trimmed or
                // extended list. A hidden window is skipped and is rebuilt from Alarms when it is
                // next opened.
                AlarmLogViewModel alarmLogViewModel = MyAlarmLogView.DataContext as AlarmLogViewModel;
                alarmLogViewModel.Alarms = Alarms;
            }

            // Each alarm type has its own rule for voice. Other, None and any unlisted type fall
            // to default and never play a sound.
            bool playVoice = false;
            string voiceFilePath = string.Empty;
            switch (alarm.MyAlarmType)
            {
                case AlarmType.DynamicDetection:
                    if (MyAlarmRule.DynamicDetectionAlarmRule.EnableVoice == true)
                    {
                        playVoice = true;
                        voiceFilePath = MyAlarmRule.DynamicDetectionAlarmRule.VoiceFilePath;
                    }
                    break;
                case AlarmType.VideoLoss:
                    if (MyAlarmRule.VideoLossAlarmRule.EnableVoice == true)
                    {
                        playVoice = true;
                        voiceFilePath = MyAlarmRule.VideoLossAlarmRule.VoiceFilePath;
                    }
                    break;
                case AlarmType.VideoShading:
                    if (MyAlarmRule.VideoShadingAlarmRule.EnableVoice == true)
                    {
                        playVoice = true;
                        voiceFilePath = MyAlarmRule.VideoShadingAlarmRule.VoiceFilePath;
                    }
                    break;
                case AlarmType.OutsideAlarm:
                    if (MyAlarmRule.OutsideAlarmAlarmRule.EnableVoice == true)
                    {
                        playVoice = true;
                        voiceFilePath = MyAlarmRule.OutsideAlarmAlarmRule.VoiceFilePath;
                    }
                    break;
                default:
                    break;
            }
            if (playVoice == true)
            {
                // One MediaPlayer is created on first use and reused after that. Open replaces the
                // current media, so a new alarm sound cuts off one that is still playing.
                if (mediaPlayer == null)
                {
                    mediaPlayer = new MediaPlayer();
                }
                // new Uri throws on a relative path, so VoiceFilePath must be an absolute path or
                // URI whenever EnableVoice is true.
                mediaPlayer.Open(new Uri(voiceFilePath));
                mediaPlayer.Play();
            }
        }

        /// <summary>
        /// 报警联动
        /// </summary>
        /// <param name="alarm">通过验证的报警信息</param>
        private void LinkageAlarm(Alarm alarm)
        {
            // A channel alarm wins. The alarm input's rules are considered only when
            // MyAlarmChannel is null, and an alarm with neither does nothing.
            if (alarm.MyAlarmChannel != null)
            {

                if (alarm.MyAlarmChannel.LinkageAlarmRules != null)
                {
                    // Rules with BehaviorType.Play are gathered so all of them are handed to the
                    // player in one call. Every other rule starts at once.
                    List<LinkageAlarmRule> playList = new List<LinkageAlarmRule>();
                    foreach (LinkageAlarmRule linkageAlarmRule in alarm.MyAlarmChannel.LinkageAlarmRules)
                    {
                        if (linkageAlarmRule.MyBehaviorType == BehaviorType.Play)
                        {
                            playList.Add(linkageAlarmRule);
                        }
                        else
                        {
                            // RecordBW_DoWork receives a two-item list: index 0 is the alarm and
                            // index 1 is the rule.
                            List<object> parameters = new List<object>();
                            parameters.Add(alarm);
                            parameters.Add(linkageAlarmRule);
                            // Each non-play rule gets its own worker, so several recordings can
                            // run at the same time.
                            BackgroundWorker linkageRecord = new BackgroundWorker();
                            linkageRecord.DoWork += new DoWorkEventHandler(RecordBW_DoWork);
                            linkageRecord.RunWorkerAsync(parameters);
                        }
                    }
                    if (playList.Count > 0)
                    {
                        // The command is expected to leave MyAlarmPlayerView set, because the next
                        // line reads its DataContext right away.
                        OpenAlarmPlayerWindowCommand.Execute(null);
                        AlarmPlayerViewModel apvm = MyAlarmPlayerView.DataContext as AlarmPlayerViewModel;
                        // All play rules for this alarm go to PlayAlarmVideo together, after the
                        // non-play workers have started.
                        apvm.PlayAlarmVideo(playList);
                    }
                }
            }
            else if (alarm.MyAlarmInput != null)
            {
                // Alarm inputs use the same split as channels: play rules are batched for the
                // player window, and the rest each start a RecordBW_DoWork worker.
                if (alarm.MyAlarmInput.LinkageAlarmRules != null)
                {
                    List<LinkageAlarmRule> playList = new List<LinkageAlarmRule>();
                    foreach (LinkageAlarmRule linkageAlarmRule in alarm.MyAlarmInput.LinkageAlarmRules)
                    {
                        if (linkageAlarmRule.MyBehaviorType == BehaviorType.Play)
                        {
                            playList.Add(linkageAlarmRule);
                        }
                        else
                        {
                            List<object> parameters = new List<object>();
                            parameters.Add(alarm);
                            parameters.Add(linkageAlarmRule);
                            BackgroundWorker linkageRecord = new BackgroundWorker();
                            linkageRecord.DoWork += new DoWorkEventHandler(RecordBW_DoWork);
                            linkageRecord.RunWorkerAsync(parameters);
                        }
                    }
                    if (playList.Count > 0)
                    {
                        // The player window is opened or focused once per alarm, no matter how
                        // many play rules matched.
                        OpenAlarmPlayerWindowCommand.Execute(null);
                        AlarmPlayerViewModel apvm = MyAlarmPlayerView.DataContext as AlarmPlayerViewModel;
                        apvm.PlayAlarmVideo(playList);
                    }
                }
            }
        }

        /// <summary>
        /// TALDAREN SDK报警回调函数
        /// </summary>
        /// <param name="alarmType">报警类型</param>
        /// <param name="deviceIp">报警设备IP</param>
        /// <param name="deviceID">报警设备ID</param>
        /// <param name="channelInfo">报警通道号</param>
        /// <param name="paramter">附加参数</param>
        /// <returns>指示是否正确的处理了该回调</returns>
        private bool TALDARENAlarmCallback(int alarmType, string deviceIp, int deviceID, int channelInfo, int paramter)
        {
            // -1 and AlarmType.None stay in place when the codes match none of the listed values.
            Device alarmDevice = null;
            int alarmChannelNumber = -1;
            Channel alarmChannel = null;
            AlarmInput alarmInput = null;
            AlarmType alarmTypeValue = AlarmType.None;
            // The device is matched by IP alone, and the first match wins. An unknown IP raises no
            // alarm but still returns true.
            foreach (Device device in Devices)
            {
                if (device.IP == deviceIp)
                {
                    alarmDevice = device;
                    break;
                }
            }
            if (alarmDevice != null)
            {
                // HDTEMPHIGH becomes Other and HDDAPPEAR becomes OutsideAlarm. Any unlisted type
                // code leaves None, yet an alarm is still built.
                switch (alarmType)
                {
                    case (int)TALDARENAlarmTypeValue.TALDAREN_ALARM_VIDEOLOSS:
                        alarmTypeValue = AlarmType.VideoLoss;
                        break;
                    case (int)TALDARENAlarmTypeValue.TALDAREN_ALARM_VIDEOCOVERED:
                        alarmTypeValue = AlarmType.VideoShading;
                        break;
                    case (int)TALDARENAlarmTypeValue.TALDAREN_ALARM_MOTIONDETECT:
                        alarmTypeValue = AlarmType.DynamicDetection;
                        break;
                    case (int)TALDARENAlarmTypeValue.TALDAREN_ALARM_HDTEMPHIGH:
                        alarmTypeValue = AlarmType.Other;
                        break;
                    case (int)TALDARENAlarmTypeValue.TALDAREN_ALARM_HDDAPPEAR:
                        alarmTypeValue = AlarmType.OutsideAlarm;
                        break;
                    default:
                        break;
                }
                // The TALDAREN channel codes are translated to 1-based numbers 1 to 16. Unknown codes
                // keep -1.
                switch (channelInfo)
                {
                    case (int)TALDARENAlarmChannelValue.TALDAREN_CHANNEL_1:
                        alarmChannelNumber = 1;
                        break;
                    case (int)TALDARENAlarmChannelValue.TALDAREN_CHANNEL_2:
                        alarmChannelNumber = 2;
                        break;
                    case (int)TALDARENAlarmChannelValue.TALDAREN_CHANNEL_3:
                        alarmChannelNumber = 3;
                        break;
                    case (int)TALDARENAlarmChannelValue.TALDAREN_CHANNEL_4:
                        alarmChannelNumber = 4;
                        break;
                    case (int)TALDARENAlarmChannelValue.TALDAREN_CHANNEL_5:
                        alarmChannelNumber = 5;
                        break;
                    case (int)TALDARENAlarmChannelValue.TALDAREN_CHANNEL_6:
                        alarmChannelNumber = 6;
                        break;
                    case (int)TALDARENAlarmChannelValue.TALDAREN_CHANNEL_7:
                        alarmChannelNumber = 7;
                        break;
                    case (int)TALDARENAlarmChannelValue.TALDAREN_CHANNEL_8:
                        alarmChannelNumber = 8;
                        break;
                    case (int)TALDARENAlarmChannelValue.TALDAREN_CHANNEL_9:
                        alarmChannelNumber = 9;
                        break;
                    case (int)TALDARENAlarmChannelValue.TALDAREN_CHANNEL_10:
                        alarmChannelNumber = 10;
                        break;
                    case (int)TALDARENAlarmChannelValue.TALDAREN_CHANNEL_11:
                        alarmChannelNumber = 11;
                        break;
                    case (int)TALDARENAlarmChannelValue.TALDAREN_CHANNEL_12:
                        alarmChannelNumber = 12;
                        break;
                    case (int)TALDARENAlarmChannelValue.TALDAREN_CHANNEL_13:
                        alarmChannelNumber = 13;
                        break;
                    case (int)TALDARENAlarmChannelValue.TALDAREN_CHANNEL_14:
                        alarmChannelNumber = 14;
                        break;
                    case (int)TALDARENAlarmChannelValue.TALDAREN_CHANNEL_15:
                        alarmChannelNumber = 15;
                        break;
                    case (int)TALDARENAlarmChannelValue.TALDAREN_CHANNEL_16:
                        alarmChannelNumber = 16;
                        break;
                    default:
                        break;
                }
                // An OutsideAlarm resolves to AlarmInputs, and every other type resolves to
                // Channels. For example, TALDAREN_CHANNEL_3 gives 3, which is Channels[2].
                if (alarmTypeValue == AlarmType.OutsideAlarm)
                {
                    // The check for a number above zero rejects the -1 left by unknown channel
                    // codes, so alarmInput stays null.
                    if (alarmDevice.AlarmInputs != null && alarmChannelNumber <= alarmDevice.AlarmInputs.Count && alarmChannelNumber > 0)
                    {
                        alarmInput = alarmDevice.AlarmInputs[alarmChannelNumber - 1];
                    }
                }
                else
                {
                    // Channels is checked for null before its Count is read. A number above Count
                    // leaves alarmChannel null.
                    if (alarmDevice.Channels != null && alarmChannelNumber <= alarmDevice.Channels.Count && alarmChannelNumber > 0)
                    {
                        alarmChannel = alarmDevice.Channels[alarmChannelNumber - 1];
                    }
                }
                // The Alarm is built even when both the channel and the input are null. Its first
                // argument is -1, with the current user and local time.
                Alarm alarm = new Alarm(-1, LoginUser.ID, DateTime.Now, alarmDevice, alarmChannel, alarmInput, alarmTypeValue);
                VerifyAlarm(alarm);
            }
            // The callback returns true in every case, including when no device matched.
            return true;
        }

        /// <summary>
        /// HKSDK设备报警回调函数
        /// </summary>
        /// <param name="lCommand">上传的消息类型</param>
        /// <param name="pAlarmer">报警设备信息</param>
        /// <param name="pAlarmInfo">报警信息</param>
        /// <param name="dwBufLen">报警信息缓冲区大小</param>
        /// <param name="pUser">用户数据</param>
        private void HKAlarmCallback(int lCommand, ref NET_DVR_ALARMER pAlarmer, IntPtr pAlarmInfo, int dwBufLen, byte[] pUser)
        {
            // Only COMM_ALARM and COMM_ALARM_V30 messages are handled, and every other lCommand is
            // ignored.
            if (lCommand == HKSdkEquipment.COMM_ALARM || lCommand == HKSdkEquipment.COMM_ALARM_V30)
            {
                Device alarmDevice = null;
                Channel alarmChannel = null;
                AlarmInput alarmInput = null;
                // sDeviceIP is a fixed-size byte field decoded with Encoding.Default. TrimEnd(new
                // char[1]) strips the trailing '\0' padding so the text can equal Device.IP.
                string ip = System.Text.Encoding.Default.GetString(pAlarmer.sDeviceIP);
                string newIP = ip.TrimEnd(new char[1]);
                AlarmType alarmType = AlarmType.None;
                int channelNumber = 0;
                // The HK path matches the device by IP only, and the first match wins. An unknown
                // device produces no alarm.
                foreach (Device device in Devices)
                {
                    if (device.IP == newIP)
                    {
                        alarmDevice = device;
                        break;
                    }
                }
                if (alarmDevice != null)
                {
                    // dwBufLen bytes are copied from unmanaged memory into a managed array before
                    // BytesToStruct reads them.
                    byte[] buffer = new byte[dwBufLen];
                    Marshal.Copy(pAlarmInfo, buffer, 0, dwBufLen);
                    // The struct type depends on lCommand. The V30 branch below maps the same type
                    // codes with a separate struct.
                    if (lCommand == HKSdkEquipment.COMM_ALARM)
                    {
                        NET_DVR_ALARMINFO struAlarmInfo = (NET_DVR_ALARMINFO)SdkHelper.BytesToStruct(buffer, typeof(NET_DVR_ALARMINFO));
                        // Type code 3 becomes DynamicDetection, 2 becomes VideoLoss and 6 becomes
                        // VideoShading. Any other code goes to the default branch.
                        switch (struAlarmInfo.dwAlarmType)
                        {
                            case 3:
                                alarmType = AlarmType.DynamicDetection;
                                // The channel is the first dwChannel entry equal to 1, and only
                                // that one counts. For example, {0,0,1,1,...} gives channelNumber
                                // 3, so Channels[2] is used and channel 4 is ignored. If no entry
                                // is 1, the number stays 0 and no channel is set.
                                for (int i = 0; i < struAlarmInfo.dwChannel.Length; ++i)
                                {
                                    if (struAlarmInfo.dwChannel[i] == 1)
                                    {
                                        channelNumber = i + 1;
                                        break;
                                    }
                                }
                                // An index outside 1 to Count leaves alarmChannel null. The
                                // alarm is still built and verified with only the device and type
                                // set.
                                if (alarmDevice.Channels != null && channelNumber > 0 && channelNumber <= alarmDevice.Channels.Count)
                                {
                                    alarmChannel = alarmDevice.Channels[channelNumber - 1];
                                }
                                break;
                            case 2:
                                alarmType = AlarmType.VideoLoss;
                                for (int i = 0; i < struAlarmInfo.dwChannel.Length; ++i)
                                {
                                    if (struAlarmInfo.dwChannel[i] == 1)
                                    {
                                        channelNumber = i + 1;
                                        break;
                                    }
                                }
                                if (alarmDevice.Channels != null && channelNumber > 0 && channelNumber <= alarmDevice.Channels.Count)
                                {
                                    alarmChannel = alarmDevice.Channels[channelNumber - 1];
                                }
                                break;
                            case 6:
                                alarmType = AlarmType.VideoShading;
                                for (int i = 0; i < struAlarmInfo.dwChannel.Length; ++i)
                                {
                                    if (struAlarmInfo.dwChannel[i] == 1)
                                    {
                                        channelNumber = i + 1;
                                        break;
                                    }
                                }
                                if (alarmDevice.Channels != null && channelNumber > 0 && channelNumber <= alarmDevice.Channels.Count)
                                {
                                    alarmChannel = alarmDevice.Channels[channelNumber - 1];
                                }
                                break;
                            default:
                                // In the default branch, an alarm input number of 0 means a
                                // channel-based Other alarm found by the same flag scan.
                                if (struAlarmInfo.dwAlarmInputNumber == 0)
                                {
                                    alarmType = AlarmType.Other;
                                    for (int i = 0; i < struAlarmInfo.dwChannel.Length; ++i)
                                    {
                                        if (struAlarmInfo.dwChannel[i] == 1)
                                        {
                                            channelNumber = i + 1;
                                            break;
                                        }
                                    }
                                    if (alarmDevice.Channels != null && channelNumber > 0 && channelNumber <= alarmDevice.Channels.Count)
                                    {
                                        alarmChannel = alarmDevice.Channels[channelNumber - 1];
                                    }
                                    break;
                                }
                                else
                                {
                                    // Here AlarmInputs is read before the null check below, so
                                    // this path requires AlarmInputs to be non-null. A number past
                                    // Count exits with the type still None, and the alarm
                                    // is still verified.
                                    if (struAlarmInfo.dwAlarmInputNumber > alarmDevice.AlarmInputs.Count)
                                    {
                                        break;
                                    }
                                    // dwAlarmInputNumber is 1-based. For example, 2 selects
                                    // AlarmInputs[1].
                                    alarmType = AlarmType.OutsideAlarm;
                                    if (alarmDevice.AlarmInputs != null && struAlarmInfo.dwAlarmInputNumber > 0 && struAlarmInfo.dwAlarmInputNumber <= alarmDevice.AlarmInputs.Count)
                                    {
                                        alarmInput = alarmDevice.AlarmInputs[struAlarmInfo.dwAlarmInputNumber - 1];
                                    }
                                    break;
                                }
                        }
                    }
                    else if (lCommand == HKSdkEquipment.COMM_ALARM_V30)
                    {
                        // The V30 struct uses the same mappings as COMM_ALARM: codes 3, 2 and 6,
                        // then a default split on dwAlarmInputNumber.
                        NET_DVR_ALARMINFO_V30 struAlarmInfoV30 = (NET_DVR_ALARMINFO_V30)SdkHelper.BytesToStruct(buffer, typeof(NET_DVR_ALARMINFO_V30));
                        switch (struAlarmInfoV30.dwAlarmType)
                        {
                            case 3:
                                alarmType = AlarmType.DynamicDetection;
                                // This uses the same first-flag scan as the COMM_ALARM path,
                                // applied to the V30 dwChannel array.
                                for (int i = 0; i < struAlarmInfoV30.dwChannel.Length; ++i)
                                {
                                    if (struAlarmInfoV30.dwChannel[i] == 1)
                                    {
                                        channelNumber = i + 1;
                                        break;
                                    }
                                }
                                if (alarmDevice.Channels != null && channelNumber > 0 && channelNumber <= alarmDevice.Channels.Count)
                                {
                                    alarmChannel = alarmDevice.Channels[channelNumber - 1];
                                }
                                break;
                            case 2:
                                alarmType = AlarmType.VideoLoss;
                                for (int i = 0; i < struAlarmInfoV30.dwChannel.Length; ++i)
                                {
                                    if (struAlarmInfoV30.dwChannel[i] == 1)
                                    {
                                        channelNumber = i + 1;
                                        break;
                                    }
                                }
                                if (alarmDevice.Channels != null && channelNumber > 0 && channelNumber <= alarmDevice.Channels.Count)
                                {
                                    alarmChannel = alarmDevice.Channels[channelNumber - 1];
                                }
                                break;
                            case 6:
                                alarmType = AlarmType.VideoShading;
                                for (int i = 0; i < struAlarmInfoV30.dwChannel.Length; ++i)
                                {
                                    if (struAlarmInfoV30.dwChannel[i] == 1)
                                    {
                                        channelNumber = i + 1;
                                        break;
                                    }
                                }
                                if (alarmDevice.Channels != null && channelNumber > 0 && channelNumber <= alarmDevice.Channels.Count)
                                {
                                    alarmChannel = alarmDevice.Channels[channelNumber - 1];
                                }
                                break;

                            default:
                                // Zero means a channel-based Other alarm. Otherwise the input
                                // number decides whether this is an OutsideAlarm.
                                if (struAlarmInfoV30.dwAlarmInputNumber == 0)
                                {
                                    alarmType = AlarmType.Other;
                                    for (int i = 0; i < struAlarmInfoV30.dwChannel.Length; ++i)
                                    {
                                        if (struAlarmInfoV30.dwChannel[i] == 1)
                                        {
                                            channelNumber = i + 1;
                                            break;
                                        }
                                    }
                                    if (alarmDevice.Channels != null && channelNumber > 0 && channelNumber <= alarmDevice.Channels.Count)
                                    {
                                        alarmChannel = alarmDevice.Channels[channelNumber - 1];
                                    }
                                }
                                else if (struAlarmInfoV30.dwAlarmInputNumber <= alarmDevice.AlarmInputs.Count)
                                {
                                    alarmType = AlarmType.OutsideAlarm;
                                    if (alarmDevice.AlarmInputs != null && struAlarmInfoV30.dwAlarmInputNumber > 0 && struAlarmInfoV30.dwAlarmInputNumber <= alarmDevice.AlarmInputs.Count)
                                    {
                                        alarmInput = alarmDevice.AlarmInputs[struAlarmInfoV30.dwAlarmInputNumber - 1];
                                    }
                                }
                                break;
                        }
                    }
                    // Both struct paths meet here. The alarm is built with whatever device,
                    // channel, input and type were found, and passed to VerifyAlarm.
                    Alarm alarm = new Alarm(-1, LoginUser.ID, DateTime.Now, alarmDevice, alarmChannel, alarmInput, alarmType);
                    VerifyAlarm(alarm);
                }
            }
        }

        /// <summary>
        /// DHSDK设备报警回调函数
        /// </summary>
        /// <param name="lCommand">报警信号类型</param>
        /// <param name="lLoginID">登陆DVR 的句柄</param>
        /// <param name="pBuf">报警信息缓冲区地址</param>
        /// <param name="dwBufLen">报警信息缓冲区大小</param>
        /// <param name="pchDVRIP">报警DVR 的IP 地址</param>
        /// <param name="nDVRPort">报警DVR 的端口号</param>
        /// <param name="dwUser">用户数据</param>
        /// <returns>指示是否正确的处理了该回调</returns>
        private bool DHAlarmCallback(int lCommand, int lLoginID, IntPtr pBuf, int dwBufLen, string pchDVRIP, int nDVRPort, int dwUser)
        {
            Device alarmDevice = null;
            Channel alarmChannel = null;
            AlarmInput alarmInput = null;
            AlarmType alarmType = AlarmType.None;
            int channelNumber = 0;
            foreach (Device device in Devices)
            {
                // The DH match needs both the IP string and the login handle to agree, so an IP
                // logged in under another handle does not match.
                if (device.IP == pchDVRIP && device.Handle == lLoginID)
                {
                    alarmDevice = device;
                    break;
                }
            }
            if (alarmDevice != null)
            {
                // The raw buffer itself is scanned. It is not parsed into a struct here.
                byte[] buffer = new byte[dwBufLen];
                Marshal.Copy(pBuf, buffer, 0, dwBufLen);
                switch (lCommand)
                {
                    case (int)DHSdkFunction.AlarmType.DH_MOTION_ALARM_EX:
                        alarmType = AlarmType.DynamicDetection;
                        // The first byte equal to 1 sets the channel. For example, a buffer
                        // starting {0,1,0} gives channelNumber 2, which is Channels[1]. A buffer
                        // with no 1 byte leaves 0, and no channel is set.
                        for (int i = 0; i < buffer.Length; ++i)
                        {
                            if (buffer[i] == 1)
                            {
                                channelNumber = i + 1;
                                break;
                            }
                        }
                        // The number must be above zero and at most Channels.Count to be
                        // used. Any other value leaves alarmChannel null, but the alarm is
                        // still raised.
                        if (alarmDevice.Channels != null && channelNumber > 0 && channelNumber <= alarmDevice.Channels.Count)
                        {
                            alarmChannel = alarmDevice.Channels[channelNumber - 1];
                        }
                        break;
                    case (int)DHSdkFunction.AlarmType.DH_VIDEOLOST_ALARM_EX:
                        alarmType = AlarmType.VideoLoss;
                        for (int i = 0; i < buffer.Length; ++i)
                        {
                            if (buffer[i] == 1)
                            {
                                channelNumber = i + 1;
                                break;
                            }
                        }
                        if (alarmDevice.Channels != null && channelNumber > 0 && channelNumber <= alarmDevice.Channels.Count)
                        {
                            alarmChannel = alarmDevice.Channels[channelNumber - 1];
                        }
                        break;
                    case (int)DHSdkFunction.AlarmType.DH_SHELTER_ALARM_EX:
                        alarmType = AlarmType.VideoShading;
                        for (int i = 0; i < buffer.Length; ++i)
                        {
                            if (buffer[i] == 1)
                            {
                                channelNumber = i + 1;
                                break;
                            }
                        }
                        if (alarmDevice.Channels != null && channelNumber > 0 && channelNumber <= alarmDevice.Channels.Count)
                        {
                            alarmChannel = alarmDevice.Channels[channelNumber - 1];
                        }
                        break;
                    // DH_ALARM_ALARM_EX is the only DH code that becomes OutsideAlarm, and it uses
                    // the same byte scan to find the input.
                    case (int)DHSdkFunction.AlarmType.DH_ALARM_ALARM_EX:
                        alarmType = AlarmType.OutsideAlarm;
                        for (int i = 0; i < buffer.Length; ++i)
                        {
                            if (buffer[i] == 1)
                            {
                                channelNumber = i + 1;
                                break;
                            }
                        }
                        // External alarms map to AlarmInputs, using the same 1-based, up-to-Count
                        // rule as channels.
                        if (alarmDevice.AlarmInputs != null && channelNumber > 0 && channelNumber <= alarmDevice.AlarmInputs.Count)
                        {
                            alarmInput = alarmDevice.AlarmInputs[channelNumber - 1];
                        }
                        break;
                    default:
                        // Any unlisted lCommand becomes AlarmType.Other and still resolves a
                        // channel from the first flagged byte.
                        alarmType = AlarmType.Other;
                        for (int i = 0; i < buffer.Length; ++i)
                        {
                            if (buffer[i] == 1)
                            {
                                channelNumber = i + 1;
                                break;
                            }
                        }
                        if (alarmDevice.Channels != null && channelNumber > 0 && channelNumber <= alarmDevice.Channels.Count)
                        {
                            alarmChannel = alarmDevice.Channels[channelNumber - 1];
                        }
                        break;
                }
                // The DH alarm is built and verified in the same way as in the other two
                // callbacks.
                Alarm alarm = new Alarm(-1, LoginUser.ID, DateTime.Now, alarmDevice, alarmChannel, alarmInput, alarmType);
                VerifyAlarm(alarm);
            }
            // The callback returns true whether or not a device matched.
            return true;
        }

        /// <summary>
        /// DHSDK设备掉线回调函数
        /// </summary>
        /// <param name="lLoginID">登陆句柄</param>
        /// <param name="pchDVRIP">DVRIP地址</param>
        /// <param name="nDVRPort">DVR端口</param>
        /// <param name="dwUser">用户自定义数据</param>
        private void DHLostConnectionCallback(int lLoginID, byte[] pchDVRIP, int nDVRPort, int dwUser)
        {
            // Devices is checked for null first because this callback can run before devices are
            // loaded.
            if (Devices != null)
            {
                foreach (Device device in Devices)
                {
                    // The device is matched by login handle only. The IP and port arguments are
                    // not used.
                    if (device.Handle == lLoginID)
                    {
                        // Only the first device with this handle is flagged. This callback only
                        // sets IsLostConnection to true and never clears it.
                        device.IsLostConnection = true;
                        break;
                    }
                }
            }
        }
    }
}
#endregion
