/*
 * Holds the brightness, contrast, hue and saturation shown in a colour-adjustment panel for the
 * video that is playing. Assigning Pi starts a background worker that calls
 * SdkHelper.GetVideoEffect on Pi and copies the four values out of it. The apply and default
 * commands copy the values the other way and push them through SdkHelper on their own workers. The
 * constructor also loads the colour plan of the last logged-in user.
 */
using SurveillanceSystem.Commands;
using SurveillanceSystem.Helper;
using SurveillanceSystem.Models;
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace SurveillanceSystem.ViewModels
{
    public class ColorConfigViewModel : ViewModelBase
    {
        #region Fields
        private int brightness; // 亮度 [0,100]

        public int Brightness
        {
            get { return brightness; }
            set
            {
                brightness = value;
                OnPropertyChanged("Brightness");
            }
        }
        private ApplicationColorPlan currColorPlan; // 当前应用方案号

        public ApplicationColorPlan CurrColorPlan
        {
            get { return currColorPlan; }
            set { currColorPlan = value;
            OnPropertyChanged("CurrColorPlan");
            }
        }
        private int contrast; // 对比度 [0,100]

        public int Contrast
        {
            get { return contrast; }
            set
            {
                contrast = value;
                OnPropertyChanged("Contrast");
            }
        }
        private int hue; // 色度 [0,100]

        public int Hue
        {
            get { return hue; }
            set
            {
                hue = value;
                OnPropertyChanged("Hue");
            }
        }
        private int saturation; // 饱和度 [0,100]

        public int Saturation
        {
            get { return saturation; }
            set
            {
                saturation = value;
                OnPropertyChanged("Saturation");
            }
        }

        // 与主界面回放关联的播放信息
        private PlayingInfo pi;
        /// <summary>
        /// Setting a non-null Pi marks the panel as playing and reads its current values in the
        /// background. Setting null only clears IsPlaying, so the four values keep whatever they
        /// last held.
        /// </summary>
        public PlayingInfo Pi
        {
            get { return pi; }
            set 
            { 
                pi = value;
                if (pi != null)
                {
                    //播放状态
                    IsPlaying = true;

                    // 获取（通道号）配置
                    BackgroundWorker getColorBackgroundWorker = new BackgroundWorker(); // 启动工作
                    // No completion handler is attached, so the setter returns at once and the
                    // values arrive later, with their change notifications raised from the worker
                    // thread.
                    getColorBackgroundWorker.DoWork += new DoWorkEventHandler(GetColorBackgroundWorker_DoWork);
                    getColorBackgroundWorker.RunWorkerAsync();
                }
                else
                {
                    // 去除播放状态
                    IsPlaying = false;
                }  
            }
        }

        private bool isPlaying;

        public bool IsPlaying
        {
            get { return isPlaying; }
            set 
            { 
                isPlaying = value;
                OnPropertyChanged("IsPlaying");
            }
        }
        
        #endregion

        #region Command
        private ICommand setDefaultCommand;
        /// <summary>
        /// The command is created on first read, and the same instance is returned after that.
        /// </summary>
        public ICommand SetDefaultCommand
        {
            get
            {
                if (setDefaultCommand == null)
                {
                    setDefaultCommand = new DelegateCommand(SetDefault);
                }
                return setDefaultCommand;
            }
        }


        private ICommand setVideoEffectCommand;
        public ICommand SetVideoEffectCommand
        {
            get
            {
                if (setVideoEffectCommand == null)
                {
                    setVideoEffectCommand = new DelegateCommand(SetVideoEffect);
                }
                return setVideoEffectCommand;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// 构造函数
        /// </summary>
        public ColorConfigViewModel()
        {
            // The user is looked up by the name stored under LastLoginName in the application
            // config, and that user's FaceStyleNo picks the colour plan. The lookup must return a
            // user with this value set, or the constructor throws.
            string lastLoginName = (String)AppConfigHelper.GetValue("LastLoginName", typeof(String));
            User MyUserTemp = SQLiteDatabaseHelper.GetUser(lastLoginName);
            CurrColorPlan = new ApplicationColorPlan((int)MyUserTemp.FaceStyleNo);
        }
        #endregion

        #region Methods
        /// <summary>
        /// 将内核恢复到初始状态
        /// </summary>
        private void SetDefault()
        {
            // 50 is the midpoint of each [0,100] range. The defaults are pushed to the SDK at
            // once, without waiting for the apply command.
            Brightness = 50;
            Contrast = 50;
            Hue = 50;
            Saturation = 50;

            BackgroundWorker setVideoEffectBackgroundWorker = new BackgroundWorker(); // 启动工作
            setVideoEffectBackgroundWorker.DoWork += new DoWorkEventHandler(SetVideoEffectBackgroundWorker_DoWork);
            setVideoEffectBackgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// 应用
        /// </summary>
        private void SetVideoEffect()
        {
             // 设置（通道号）配置
            BackgroundWorker setVideoEffectBackgroundWorker = new BackgroundWorker(); // 启动工作
            setVideoEffectBackgroundWorker.DoWork += new DoWorkEventHandler(SetVideoEffectBackgroundWorker_DoWork);
            setVideoEffectBackgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// 获取（通道号）配置 后台执行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GetColorBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The four values are read from Pi right after SdkHelper.GetVideoEffect(Pi) returns
            // and copied into this view model's properties. Pi is read when the worker runs, so if
            // Pi is replaced in between, the new one is used.
            SdkHelper.GetVideoEffect(Pi);

            Brightness = Pi.Brightness;
            Contrast = Pi.Contrast;
            Hue = Pi.Hue;
            Saturation = Pi.Saturation;
        }

        /// <summary>
        /// 设置（通道号）配置 后台执行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetVideoEffectBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The current values are copied into Pi before SdkHelper.SetVideoEffect(Pi) is called,
            // so Pi also keeps what was last applied. Pi must be non-null when the worker runs.
            Pi.Brightness = Brightness;
            Pi.Contrast = Contrast;
            Pi.Hue = Hue;
            Pi.Saturation = Saturation;

            SdkHelper.SetVideoEffect(Pi);
        }
        #endregion

    }
}
