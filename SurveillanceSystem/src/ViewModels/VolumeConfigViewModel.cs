/*
 * Holds the volume and audio-on state for one playing stream and talks to the SDK on worker
 * threads. Assigning Pi copies its sound flag into IsAudioOpen and starts a worker that reads the
 * stream's volume into Volume. SetVolumeCommand starts a worker that writes Volume into the
 * stream. Both workers read the pi field when they run, so Pi must stay non-null while they work.
 */
using System.Windows.Input;
using System.ComponentModel;

using SurveillanceSystem.Models;
using SurveillanceSystem.Types;
using SurveillanceSystem.Commands;
using SurveillanceSystem.Helper;

namespace SurveillanceSystem.ViewModels
{
    /// <summary>
    /// 音量配置界面的ViewModel
    /// </summary>
    public class VolumeConfigViewModel:ViewModelBase
    {
        #region 属性定义
        private int volume;
        public int Volume
        {
            get { return this.volume; }
            set { this.volume = value; OnPropertyChanged("Volume"); }
        }

        private ApplicationColorPlan currColorPlan;
        public ApplicationColorPlan CurrColorPlan
        {
            get { return this.currColorPlan; }
            set { this.currColorPlan = value; OnPropertyChanged("CurrColorPlan"); }
        }

        private PlayingInfo pi;
        public PlayingInfo Pi
        {
            get { return this.pi; }
            set
            {
                pi = value;

                // A null Pi only clears the audio flag, with no SDK call.
                if (pi != null)
                {
                    this.IsAudioOpen = pi.IsSoundOpen;

                    // No completion handler is attached, so the Volume change and its
                    // PropertyChanged are raised from the worker thread.
                    BackgroundWorker bw = new BackgroundWorker();
                    bw.DoWork += GetVolumeBackgroundWorker_DoWork;
                    bw.RunWorkerAsync();
                }
                else
                {
                    this.IsAudioOpen = false;
                }
            }
        }

        private bool isAudioOpen;
        public bool IsAudioOpen
        {
            get { return this.isAudioOpen; }
            set { this.isAudioOpen = value; OnPropertyChanged("IsAudioOpen"); }
        }
        #endregion

        #region 命令定义
        private ICommand setVolumeCommand;
        public ICommand SetVolumeCommand
        {
            get
            {
                if (this.setVolumeCommand == null)
                {
                    this.setVolumeCommand = new DelegateCommand(SetVolume);
                }
                return this.setVolumeCommand;
            }
        }
        #endregion

        #region 构造函数
        public VolumeConfigViewModel()
        {
            string userName = (string)AppConfigHelper.GetValue("LastLoginName", typeof(string));

            User user = SQLiteDatabaseHelper.GetUser(userName);
            // Same color-plan lookup by last login name as the other windows.
            this.CurrColorPlan = new ApplicationColorPlan((int)user.FaceStyleNo);
        }
        #endregion

        #region 功能方法定义
        /// <summary>
        /// 设置音量
        /// </summary>
        private void SetVolume()
        {
            // Fire-and-forget: no result or error is reported back.
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += SetVolumeBackgroundWorker_DoWork;
            bw.RunWorkerAsync();
        }
        #endregion

        #region 附加功能
        /// <summary>
        /// 线程方法：获取音量
        /// </summary>
        private void GetVolumeBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Volume is read from pi after the SDK call.
            SdkHelper.GetVolume(pi);
            this.Volume = pi.Volume;
        }
        /// <summary>
        /// 线程方法：设置音量
        /// </summary>
        private void SetVolumeBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Copies the bound Volume into pi first, so the SDK call applies the current setting.
            pi.Volume = this.Volume;
            SdkHelper.SetVolume(pi);
        }
        #endregion
    }
}
