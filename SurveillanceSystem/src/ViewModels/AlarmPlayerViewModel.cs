/*
 * Plays linked alarm video in the alarm window's play grid. For each LinkageAlarmRule,
 * PlayAlarmVideo finds the linked channel and picks a frame, either the rule's WindowNo or the
 * first idle frame. It widens the grid style so that frame is shown, then starts a worker that
 * begins playback on the frame's window handle. After a successful start, the completion handler
 * records the playback on the frame and starts a second worker. That worker moves to a preset,
 * waits Duration seconds, then stops playback. Each completion also tries to shrink the grid by
 * one style. MPVM must be assigned before PlayAlarmVideo runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

using SurveillanceSystem.Models;
using SurveillanceSystem.Types;
using SurveillanceSystem.Commands;
using SurveillanceSystem.Helper;
using SurveillanceSystem.Controls;

namespace SurveillanceSystem.ViewModels
{
    /// <summary>
    /// 报警视频窗口的ViewModel
    /// </summary>
    public class AlarmPlayerViewModel : ViewModelBase
    {
        #region 属性定义
        /// <summary>
        /// AlarmPlayerView assigns this after construction. It stays null until then, and
        /// PlayAlarmVideo dereferences it.
        /// </summary>
        public MainPlayViewModel MPVM{ get; set; }
        public ObservableCollection<Device> Devices { get; set; }
        /// <summary>
        /// Set by WindowClosingCommand. Stop workers read it on their own threads to cut waits
        /// short, and the play completion handler reads it to skip shrinking the grid.
        /// </summary>
        public bool IsWindowClosed { get; set; }

        private ApplicationColorPlan currColorPlan;
        public ApplicationColorPlan CurrColorPlan
        {
            get { return this.currColorPlan; }
            set { this.currColorPlan = value; OnPropertyChanged("CurrColorPlan"); }
        }
        #endregion

        #region 命令定义

        private ICommand windowClosingCommand;
        public ICommand WindowClosingCommand
        {
            get
            {
                if (this.windowClosingCommand == null)
                {
                    this.windowClosingCommand = new DelegateCommand(WindowClosing);
                }
                return this.windowClosingCommand;
            }
        }

        #endregion

        #region 构造函数
        public AlarmPlayerViewModel(ObservableCollection<Device> devices)
        {
            // Loads the color plan of the last logged-in user.
            string userName = (string)AppConfigHelper.GetValue("LastLoginName", typeof(string));

            User user = SQLiteDatabaseHelper.GetUser(userName);
            this.CurrColorPlan = new ApplicationColorPlan((int)user.FaceStyleNo);

            this.MPVM = null;
            this.Devices = devices;
            this.IsWindowClosed = false;
        }
        #endregion

        #region 功能方法定义

        private void WindowClosing()
        {
            this.IsWindowClosed = true; 
        }

        /// <summary>
        /// Rules are handled independently. If a rule's device is disconnected, a message is shown
        /// and that rule is skipped.
        /// </summary>
        public void PlayAlarmVideo(List<LinkageAlarmRule> linkageAlarmRules)
        {
            //逐一处理收到的联动规则
            foreach (LinkageAlarmRule linkageAlarmRule in linkageAlarmRules)
            {
                //查找联动规则中的摄像机
                Channel channel = null;
                bool isLinkageDeviceConnected = true;
                // If no device has the rule's ID, or no channel on it matches, channel stays null
                // and is still handed to playback.
                foreach (Device d in this.Devices)
                {
                    if (d.ID == linkageAlarmRule.LinkageDeviceID)
                    {
                        if (!d.IsConnected)
                        {
                            string msg = (string)Application.Current.FindResource("String_LinkageDeviceColon") + d.Name +
                                (string)Application.Current.FindResource("String_NotConnectedPeriod");
                            MessageBox.Show(msg);
                            // Only this rule is skipped; rules later in the list are still handled.
                            isLinkageDeviceConnected = false;
                            break;
                        }

                        foreach (Channel cha in d.Channels)
                        {
                            if (cha.ID == linkageAlarmRule.LinkageChannelID)
                            {
                                channel = cha;
                                break;
                            }
                        }
                        break;
                    }
                }
                if (!isLinkageDeviceConnected)
                {
                    continue;
                }

                //查找播放画面
                PlayFrame pfToPlay = null;
                PlayViewModel pv = null;
                IntPtr intptr = IntPtr.Zero;
                // WindowNo is 1-based, and -1 means use the first idle frame. For example,
                // WindowNo 7 uses PlayFrames[6]; since 7 falls in 5–9, style F is applied so that
                // frame is visible.
                if (linkageAlarmRule.WindowNo != -1)
                {
                    // PlayFrames is indexed before the range checks, so it must hold at least
                    // WindowNo frames.
                    pfToPlay = this.MPVM.PlayFrames[linkageAlarmRule.WindowNo - 1];
                    pv = pfToPlay.DataContext as PlayViewModel;
                    intptr = pfToPlay.Hwnd;

                    // Frames 1–4 need no style change. The shrink logic below shows that F covers
                    // frames up to 9, H up to 16, J up to 25 and K up to 36.
                    if (linkageAlarmRule.WindowNo > 4 && linkageAlarmRule.WindowNo <= 9)
                    {
                        this.MPVM.ChangeStyleToFCommand.Execute(null);
                    }
                    else if (linkageAlarmRule.WindowNo > 9 && linkageAlarmRule.WindowNo <= 16)
                    {
                        this.MPVM.ChangeStyleToHCommand.Execute(null);
                    }
                    else if (linkageAlarmRule.WindowNo > 16 && linkageAlarmRule.WindowNo <= 25)
                    {
                        this.MPVM.ChangeStyleToJCommand.Execute(null);
                    }
                    else if (linkageAlarmRule.WindowNo > 25 && linkageAlarmRule.WindowNo <= 36)
                    {
                        this.MPVM.ChangeStyleToKCommand.Execute(null);
                    }
                    else if (linkageAlarmRule.WindowNo > 36)
                    {
                        pfToPlay = this.MPVM.PlayFrames[0];
                        pv = pfToPlay.DataContext as PlayViewModel;
                        intptr = pfToPlay.Hwnd;
                    }
                }
                else
                {
                    // Takes the first frame that has neither a channel nor play info, in list
                    // order.
                    foreach (PlayFrame pf in this.MPVM.PlayFrames)
                    {
                        PlayViewModel tempPv = pf.DataContext as PlayViewModel;
                        if (tempPv.PlayChannel == null && tempPv.Pi == null)
                        {
                            // Converts to a 1-based position so the same style ranges apply as for
                            // WindowNo.
                            int index = this.MPVM.PlayFrames.IndexOf(pf) + 1;
                            if (index > 4 && index <= 9)
                            {
                                this.MPVM.ChangeStyleToFCommand.Execute(null);
                            }
                            else if (index > 9 && index <= 16)
                            {
                                this.MPVM.ChangeStyleToHCommand.Execute(null);
                            }
                            else if (index > 16 && index <= 25)
                            {
                                this.MPVM.ChangeStyleToJCommand.Execute(null);
                            }
                            else if (index > 25 && index <= 36)
                            {
                                this.MPVM.ChangeStyleToKCommand.Execute(null);
                            }
                            else if (index > 36)
                            {
                                pfToPlay = this.MPVM.PlayFrames[0];
                                pv = pfToPlay.DataContext as PlayViewModel;
                                if (pv.PlayChannel == null && pv.Pi == null)
                                {
                                    pv.PlayChannel = new Channel(String.Empty);
                                }
                                intptr = pfToPlay.Hwnd;
                                break;
                            }

                            pfToPlay = pf;
                            pv = tempPv;
                            // The placeholder Channel marks the frame busy, so later rules in the
                            // same call skip it until playback succeeds or fails.
                            pv.PlayChannel = new Channel(String.Empty);
                            intptr = pfToPlay.Hwnd;
                            break;
                        }
                    }
                }

                // pv is null when no idle frame was found, and the rule is then skipped.
                if (pv == null)
                {
                    continue;
                }

                // The list's positions are fixed: 0 is the rule, 1 the channel, 2 the handle and 3
                // the view model. The stop worker's argument adds the play info at 4.
                List<Object> os = new List<Object>();
                os.Add(linkageAlarmRule);
                os.Add(channel);
                os.Add(intptr);
                os.Add(pv);

                //还是用线程工作
                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += PlayAlarmVideoBackgroundWorker_DoWork;
                // This handler is registered before the named one, so on failure it clears the
                // placeholder before the shrink check runs. A frame that already has play info
                // keeps its channel.
                bw.RunWorkerCompleted += (s, args) =>
                {
                    if ((args.Error != null || args.Result == null) && pv.Pi == null)
                    {
                        pv.PlayChannel = null;
                    }
                };
                bw.RunWorkerCompleted += PlayAlarmVideoBackgroundWorker_RunWorkerCompleted;
                bw.RunWorkerAsync(os);
            }
        }

        private void PlayAlarmVideoBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a worker thread.
            List<Object> os = e.Argument as List<object>;

            Channel channel = os[1] as Channel;
            
            IntPtr intptr = (IntPtr)os[2];

            PlayViewModel pv = os[3] as PlayViewModel;

            bool isOk = false;

            //如果播放通道不为空，则先停止播放画面内的通道，再播放联动规则内的通道
            if (pv.PlayChannel != null && pv.Pi != null)
            {
                isOk = SdkHelper.StopPlayChannel(pv.Pi, pv.PlayChannel);
            }

            isOk = SdkHelper.PlayChannel(intptr, channel);

            if (isOk)
            {
                // Returning the same list lets the completion handler reuse its entries.
                e.Result = e.Argument;
            }
            else
            {
                e.Result = null;
            }
        }

        /// <summary>
        /// This runs on the UI thread, so frame state is updated here and not in DoWork. An error
        /// or a null Result means playback failed and the frame's placeholder has already been
        /// released.
        /// </summary>
        private void PlayAlarmVideoBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null && e.Result != null)
            {
                List<Object> os = e.Result as List<object>;
                Channel channel = os[1] as Channel;
                IntPtr intptr = (IntPtr)os[2];
                PlayViewModel pv = os[3] as PlayViewModel;

                // Replaces the placeholder with the real channel only after playback has started.
                pv.PlayChannel = channel;
                pv.Pi = pv.PlayChannel.GetChannelPlayInfo(intptr);

                // The play info is appended at index 4. After waiting, the stop worker uses it to
                // check that the frame still shows this playback.
                os.Add(pv.Pi);

                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += StopPlayAlarmVideoBackgroundWorker_DoWork;
                bw.RunWorkerCompleted += StopPlayAlarmVideoBackgroundWorker_RunWorkerCompleted;
                bw.RunWorkerAsync(os);
            }

            // The shrink check runs after both success and failure. Each completion steps down one
            // style at most: K to J, J to H, H to F, F to B.
            if (!this.IsWindowClosed)
            {
                //检查是否可以将画面模式缩减为完成模式
                //如果当前为扩展模式F，且扩展画面中没有视频在播放，则缩减为完成模式B
                switch (this.MPVM.MainPlayFrameStyleType)
                {
                    // In F, frames at indices 4–8 are checked. Any channel there, including a
                    // placeholder, leaves the style unchanged.
                    case MainPlayFrameStyleType.F:
                        {
                            for (int i = 4; i < 9; i++)
                            {
                                PlayViewModel pv = this.MPVM.PlayFrames[i].DataContext as PlayViewModel;
                                if (pv.PlayChannel != null)
                                {
                                    // Returns from the whole handler, not just the loop.
                                    return;
                                }
                            }
                            this.MPVM.ChangeStyleToBCommand.Execute(null);
                            break;
                        }
                    case MainPlayFrameStyleType.H:
                        {
                            for (int i = 9; i < 16; i++)
                            {
                                PlayViewModel pv = this.MPVM.PlayFrames[i].DataContext as PlayViewModel;
                                if (pv.PlayChannel != null)
                                {
                                    return;
                                }
                            }
                            this.MPVM.ChangeStyleToFCommand.Execute(null);
                            break;
                        }
                    case MainPlayFrameStyleType.J:
                        {
                            for (int i = 16; i < 25; i++)
                            {
                                PlayViewModel pv = this.MPVM.PlayFrames[i].DataContext as PlayViewModel;
                                if (pv.PlayChannel != null)
                                {
                                    return;
                                }
                            }
                            this.MPVM.ChangeStyleToHCommand.Execute(null);
                            break;
                        }
                    case MainPlayFrameStyleType.K:
                        {
                            for (int i = 25; i < 36; i++)
                            {
                                PlayViewModel pv = this.MPVM.PlayFrames[i].DataContext as PlayViewModel;
                                if (pv.PlayChannel != null)
                                {
                                    return;
                                }
                            }
                            this.MPVM.ChangeStyleToJCommand.Execute(null);
                            break;
                        }
                    default:
                        break;
                        
                }
            }
        }

        /// <summary>
        /// Runs on a worker thread for the rule's linkage duration.
        /// </summary>
        private void StopPlayAlarmVideoBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            List<Object> os = e.Argument as List<object>;
            
            LinkageAlarmRule linkageAlarmRule = os[0] as LinkageAlarmRule;

            Channel channel = os[1] as Channel;

            PlayViewModel pv = os[3] as PlayViewModel;
            
            PlayingInfo pi = os[4] as PlayingInfo;
            
            //联动预置位
            if (linkageAlarmRule.PresetPoint != -1)
            {
                //转到预置位
                SdkHelper.GetPresetPoint(pv.Pi, linkageAlarmRule.PresetPoint);
            }

            //等待一段时间
            for (int i = 1; i <= linkageAlarmRule.Duration; i++)
            {
                if (this.IsWindowClosed)
                {
                    break;
                }
                System.Threading.Thread.Sleep(1000);
            }

            // Compares references. If another alarm has replaced the frame's play info meanwhile,
            // that playback is left running, and the null result keeps the frame from being
            // cleared.
            if (pv.Pi == pi)
            {
                SdkHelper.StopPlayChannel(pi, channel);
                e.Result = e.Argument;
            }
            else
            {
                e.Result = null;
            }
        }

        /// <summary>
        /// Started from the UI-thread completion handler, so this also runs on the UI thread. The
        /// frame is reset only when this worker stopped the playback.
        /// </summary>
        private void StopPlayAlarmVideoBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Result != null)
            {
                List<Object> os = e.Result as List<object>;
                PlayViewModel pv = os[3] as PlayViewModel;
                pv.PlayChannel = null;
                pv.Pi = null;
                pv.RefreshPlayFrame();
            }
        }
        #endregion
    }
}
