/*
 * Exposes the main window's actions as lazily created ICommand properties and builds the view
 * model's starting state, including two one-second timers. Each command property creates its
 * DelegateCommand on first read and hands back that same instance afterwards; the handler methods
 * it wraps sit elsewhere in the class. The constructor copies the login user, main view, play
 * frame and login window into properties and fills the step, preset and play-view lists. It starts
 * the timing timer and leaves the polling timer stopped. The timing timer reads the schedule in
 * the application config every second, runs the timing task when it is due and then writes the
 * next due date back to the config.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Reflection;
using Microsoft.Win32;
using SurveillanceSystem.Models;
using SurveillanceSystem.ViewModels;
using SurveillanceSystem.Views;
using SurveillanceSystem.Controls;
using SurveillanceSystem.Commands;
using SurveillanceSystem.Helper;
using System.Windows.Controls.Primitives;
using System.IO;
using System.Media;
using System.Timers;

namespace SurveillanceSystem.ViewModels
{
    public partial class MainViewModel : ViewModelBase
    {
        #region PTZ Control and Set Params
        /// <summary>
        /// Every command property follows the same lazy pattern: the backing field stays null until
        /// the first read, then holds one DelegateCommand bound to its handler, so each binding
        /// that reads the property gets the same command object.
        /// </summary>
        public ICommand RightPTZMouseLeftButtonDownCommand
        {
            get
            {
                if (this.rightPTZMouseLeftButtonDownCommand == null)
                {
                    this.rightPTZMouseLeftButtonDownCommand = new DelegateCommand(this.RightPTZMouseLeftButtonDown);
                }
                return this.rightPTZMouseLeftButtonDownCommand;
            }
        }
        public ICommand LeftUpPTZMouseLeftButtonDownCommand
        {
            get
            {
                if (this.leftUpPTZMouseLeftButtonDownCommand == null)
                {
                    this.leftUpPTZMouseLeftButtonDownCommand = new DelegateCommand(this.LeftUpPTZMouseLeftButtonDown);
                }
                return this.leftUpPTZMouseLeftButtonDownCommand;
            }
        }
        public ICommand RightUpPTZMouseLeftButtonDownCommand
        {
            get
            {
                if (this.rightUpPTZMouseLeftButtonDownCommand == null)
                {
                    this.rightUpPTZMouseLeftButtonDownCommand = new DelegateCommand(this.RightUpPTZMouseLeftButtonDown);
                }
                return this.rightUpPTZMouseLeftButtonDownCommand;
            }
        }
        public ICommand RightDownPTZMouseLeftButtonDownCommand
        {
            get
            {
                if (this.rightDownPTZMouseLeftButtonDownCommand == null)
                {
                    this.rightDownPTZMouseLeftButtonDownCommand = new DelegateCommand(this.RightDownPTZMouseLeftButtonDown);
                }
                return this.rightDownPTZMouseLeftButtonDownCommand;
            }
        }
        public ICommand LeftDownPTZMouseLeftButtonDownCommand
        {
            get
            {
                if (this.leftDownPTZMouseLeftButtonDownCommand == null)
                {
                    this.leftDownPTZMouseLeftButtonDownCommand = new DelegateCommand(this.LeftDownPTZMouseLeftButtonDown);
                }
                return this.leftDownPTZMouseLeftButtonDownCommand;
            }
        }
        public ICommand UpPTZMultipleMouseLeftButtonDownCommand
        {
            get
            {
                if (this.upPTZMultipleMouseLeftButtonDownCommand == null)
                {
                    this.upPTZMultipleMouseLeftButtonDownCommand = new DelegateCommand(this.UpPTZMultipleMouseLeftButtonDown);
                }
                return this.upPTZMultipleMouseLeftButtonDownCommand;
            }
        }
        public ICommand DownPTZMultipleMouseLeftButtonDownCommand
        {
            get
            {
                if (this.downPTZMultipleMouseLeftButtonDownCommand == null)
                {
                    this.downPTZMultipleMouseLeftButtonDownCommand = new DelegateCommand(this.DownPTZMultipleMouseLeftButtonDown);
                }
                return this.downPTZMultipleMouseLeftButtonDownCommand;
            }
        }
        public ICommand UpPTZFocusMouseLeftButtonDownCommand
        {
            get
            {
                if (this.upPTZFocusMouseLeftButtonDownCommand == null)
                {
                    this.upPTZFocusMouseLeftButtonDownCommand = new DelegateCommand(this.UpPTZFocusMouseLeftButtonDown);
                }
                return this.upPTZFocusMouseLeftButtonDownCommand;
            }
        }
        public ICommand DownPTZFocusMouseLeftButtonDownCommand
        {
            get
            {
                if (this.downPTZFocusMouseLeftButtonDownCommand == null)
                {
                    this.downPTZFocusMouseLeftButtonDownCommand = new DelegateCommand(this.DownPTZFocusMouseLeftButtonDown);
                }
                return this.downPTZFocusMouseLeftButtonDownCommand;
            }
        }
        public ICommand UpPTZApertureMouseLeftButtonDownCommand
        {
            get
            {
                if (this.upPTZApertureMouseLeftButtonDownCommand == null)
                {
                    this.upPTZApertureMouseLeftButtonDownCommand = new DelegateCommand(this.UpPTZApertureMouseLeftButtonDown);
                }
                return this.upPTZApertureMouseLeftButtonDownCommand;
            }
        }
        public ICommand DownPTZApertureMouseLeftButtonDownCommand
        {
            get
            {
                if (this.downPTZApertureMouseLeftButtonDownCommand == null)
                {
                    this.downPTZApertureMouseLeftButtonDownCommand = new DelegateCommand(this.DownPTZApertureMouseLeftButtonDown);
                }
                return this.downPTZApertureMouseLeftButtonDownCommand;
            }
        }
        /// <summary>
        /// Each direction, zoom, focus and aperture control has a Down command for the button press
        /// and an Up command for the release, and each goes to its own handler.
        /// </summary>
        public ICommand UpPTZMouseLeftButtonUpCommand
        {
            get
            {
                if (this.upPTZMouseLeftButtonUpCommand == null)
                {
                    this.upPTZMouseLeftButtonUpCommand = new DelegateCommand(this.UpPTZMouseLeftButtonUp);
                }
                return this.upPTZMouseLeftButtonUpCommand;
            }
        }
        public ICommand DownPTZMouseLeftButtonUpCommand
        {
            get
            {
                if (this.downPTZMouseLeftButtonUpCommand == null)
                {
                    this.downPTZMouseLeftButtonUpCommand = new DelegateCommand(this.DownPTZMouseLeftButtonUp);
                }
                return this.downPTZMouseLeftButtonUpCommand;
            }
        }
        public ICommand LeftPTZMouseLeftButtonUpCommand
        {
            get
            {
                if (this.leftPTZMouseLeftButtonUpCommand == null)
                {
                    this.leftPTZMouseLeftButtonUpCommand = new DelegateCommand(this.LeftPTZMouseLeftButtonUp);
                }
                return this.leftPTZMouseLeftButtonUpCommand;
            }
        }
        public ICommand RightPTZMouseLeftButtonUpCommand
        {
            get
            {
                if (this.rightPTZMouseLeftButtonUpCommand == null)
                {
                    this.rightPTZMouseLeftButtonUpCommand = new DelegateCommand(this.RightPTZMouseLeftButtonUp);
                }
                return this.rightPTZMouseLeftButtonUpCommand;
            }
        }
        public ICommand LeftUpPTZMouseLeftButtonUpCommand
        {
            get
            {
                if (this.leftUpPTZMouseLeftButtonUpCommand == null)
                {
                    this.leftUpPTZMouseLeftButtonUpCommand = new DelegateCommand(this.LeftUpPTZMouseLeftButtonUp);
                }
                return this.leftUpPTZMouseLeftButtonUpCommand;
            }
        }
        public ICommand RightUpPTZMouseLeftButtonUpCommand
        {
            get
            {
                if (this.rightUpPTZMouseLeftButtonUpCommand == null)
                {
                    this.rightUpPTZMouseLeftButtonUpCommand = new DelegateCommand(this.RightUpPTZMouseLeftButtonUp);
                }
                return this.rightUpPTZMouseLeftButtonUpCommand;
            }
        }
        public ICommand RightDownPTZMouseLeftButtonUpCommand
        {
            get
            {
                if (this.rightDownPTZMouseLeftButtonUpCommand == null)
                {
                    this.rightDownPTZMouseLeftButtonUpCommand = new DelegateCommand(this.RightDownPTZMouseLeftButtonUp);
                }
                return this.rightDownPTZMouseLeftButtonUpCommand;
            }
        }
        public ICommand LeftDownPTZMouseLeftButtonUpCommand
        {
            get
            {
                if (this.leftDownPTZMouseLeftButtonUpCommand == null)
                {
                    this.leftDownPTZMouseLeftButtonUpCommand = new DelegateCommand(this.LeftDownPTZMouseLeftButtonUp);
                }
                return this.leftDownPTZMouseLeftButtonUpCommand;
            }
        }
        public ICommand UpPTZMultipleMouseLeftButtonUpCommand
        {
            get
            {
                if (this.upPTZMultipleMouseLeftButtonUpCommand == null)
                {
                    this.upPTZMultipleMouseLeftButtonUpCommand = new DelegateCommand(this.UpPTZMultipleMouseLeftButtonUp);
                }
                return this.upPTZMultipleMouseLeftButtonUpCommand;
            }
        }
        public ICommand DownPTZMultipleMouseLeftButtonUpCommand
        {
            get
            {
                if (this.downPTZMultipleMouseLeftButtonUpCommand == null)
                {
                    this.downPTZMultipleMouseLeftButtonUpCommand = new DelegateCommand(this.DownPTZMultipleMouseLeftButtonUp);
                }
                return this.downPTZMultipleMouseLeftButtonUpCommand;
            }
        }
        public ICommand UpPTZFocusMouseLeftButtonUpCommand
        {
            get
            {
                if (this.upPTZFocusMouseLeftButtonUpCommand == null)
                {
                    this.upPTZFocusMouseLeftButtonUpCommand = new DelegateCommand(this.UpPTZFocusMouseLeftButtonUp);
                }
                return this.upPTZFocusMouseLeftButtonUpCommand;
            }
        }
        public ICommand DownPTZFocusMouseLeftButtonUpCommand
        {
            get
            {
                if (this.downPTZFocusMouseLeftButtonUpCommand == null)
                {
                    this.downPTZFocusMouseLeftButtonUpCommand = new DelegateCommand(this.DownPTZFocusMouseLeftButtonUp);
                }
                return this.downPTZFocusMouseLeftButtonUpCommand;
            }
        }
        public ICommand UpPTZApertureMouseLeftButtonUpCommand
        {
            get
            {
                if (this.upPTZApertureMouseLeftButtonUpCommand == null)
                {
                    this.upPTZApertureMouseLeftButtonUpCommand = new DelegateCommand(this.UpPTZApertureMouseLeftButtonUp);
                }
                return this.upPTZApertureMouseLeftButtonUpCommand;
            }
        }
        public ICommand DownPTZApertureMouseLeftButtonUpCommand
        {
            get
            {
                if (this.downPTZApertureMouseLeftButtonUpCommand == null)
                {
                    this.downPTZApertureMouseLeftButtonUpCommand = new DelegateCommand(this.DownPTZApertureMouseLeftButtonUp);
                }
                return this.downPTZApertureMouseLeftButtonUpCommand;
            }
        }
        /// <summary>
        /// Uses the same value lists that the constructor fills: PTZStep comes from PTZSteps (1 to
        /// 8) and PresetPoint from PresetPoints (1 to 128).
        /// </summary>
        public ICommand SetPresetPointCommand
        {
            get
            {
                if (this.setPresetPointCommand == null)
                {
                    this.setPresetPointCommand = new DelegateCommand(this.SetPresetPoint);
                }
                return this.setPresetPointCommand;
            }
        }
        public ICommand GetPresetPointCommand
        {
            get
            {
                if (this.getPresetPointCommand == null)
                {
                    this.getPresetPointCommand = new DelegateCommand(this.GetPresetPoint);
                }
                return this.getPresetPointCommand;
            }
        }     
        #endregion

        #region OpenBaseWindowCommand
        /// <summary>
        /// Public and created by its field initializer, so it exists before the constructor body
        /// starts the timing timer. The timer handler sets its DvrTimingType before it calls
        /// StartTimingTask.
        /// </summary>
        public DvrTiming DvrTiming = new DvrTiming();
        private ObservableCollection<DevicePolling> PollingInfosReport = new ObservableCollection<DevicePolling>();
        /// <summary>
        /// Built as DelegateCommand&lt;List&lt;object&gt;&gt;, so the command parameter the view
        /// passes is typed as a List&lt;object&gt;. The other generic commands in this file use the
        /// same parameter type.
        /// </summary>
        public ICommand OpenAlarmConfigWindowCommand
        {
            get
            {
                if (this.openAlarmConfigWindowCommand == null)
                {
                    this.openAlarmConfigWindowCommand= new DelegateCommand<List<object>>(this.OpenAlarmConfigWindow);
                }
                return this.openAlarmConfigWindowCommand;
            }
        }

        /// <summary>
        /// The parameterless commands ignore any command parameter and call their handler directly.
        /// </summary>
        public ICommand OpenAlarmLogWindowCommand
        {
            get
            {
                if (this.openAlarmLogWindowCommand == null)
                {
                    this.openAlarmLogWindowCommand = new DelegateCommand(this.OpenAlarmLogWindow);
                }
                return this.openAlarmLogWindowCommand;
            }
        }

        public ICommand OpenAlarmPlayerWindowCommand
        {
            get
            {
                if (this.openAlarmPlayerWindowCommand==null)
                {
                    this.openAlarmPlayerWindowCommand = new DelegateCommand(this.OpenAlarmPlayerWindow);
                }
                return this.openAlarmPlayerWindowCommand;
            }
        }
        #endregion

        #region Popup
        /// <summary>
        /// Backed by IsPopupOpen and MyPopupInfo, which the constructor sets to closed and to an
        /// empty string.
        /// </summary>
        public ICommand PopupMouseLeftButtonDownCommand
        {
            get
            {
                if (this.popupMouseLeftButtonDownCommand == null)
                {
                    this.popupMouseLeftButtonDownCommand = new DelegateCommand(this.PopupMouseLeftButtonDown);
                }
                return this.popupMouseLeftButtonDownCommand;
            }
        }
        public ICommand CloseMyPopupCommand
        {
            get
            {
                if (this.closeMyPopupCommand == null)
                {
                    this.closeMyPopupCommand = new DelegateCommand(this.CloseMyPopup);
                }
                return this.closeMyPopupCommand;
            }
        }
        #endregion

        #region DVR Operator And Pass Word Confirm
        public ICommand UpdateAlarmRuleCommand
        {
            get
            {
                if (this.updateAlarmRuleCommand == null)
                {
                    this.updateAlarmRuleCommand = new DelegateCommand(this.UpdateAlarmRule);
                }
                return this.updateAlarmRuleCommand;
            }
        }
        /// <summary>
        /// Like the device operations below it, takes its arguments as a List&lt;object&gt; command
        /// parameter and not from fixed properties, so the view decides which device or channel
        /// each call acts on.
        /// </summary>
        public ICommand TalkbackCommand
        {
            get
            {
                if (this.talkbackCommand == null)
                {
                    this.talkbackCommand = new DelegateCommand<List<object>>(this.Talkback);
                }
                return this.talkbackCommand;
            }
        }
        public ICommand TimingDeviceCommand
        {
            get
            {
                if (this.timingDeviceCommand == null)
                {
                    this.timingDeviceCommand = new DelegateCommand<List<object>>(this.TimingDevice);
                }
                return this.timingDeviceCommand;
            }
        }
        public ICommand RestartDeviceCommand
        {
            get
            {
                if (this.restartDeviceCommand == null)
                {
                    this.restartDeviceCommand = new DelegateCommand<List<object>>(this.RestartDevice);
                }
                return this.restartDeviceCommand;
            }
        }
        public ICommand EnableChannelDynamicDetectionArmingCommand
        {
            get
            {
                if (this.enableChannelDynamicDetectionArmingCommand == null)
                {
                    this.enableChannelDynamicDetectionArmingCommand = new DelegateCommand<List<object>>(this.EnableChannelDynamicDetectionArming);
                }
                return this.enableChannelDynamicDetectionArmingCommand;
            }
        }
        public ICommand EnableChannelVideoLossArmingCommand
        {
            get
            {
                if (this.enableChannelVideoLossArmingCommand == null)
                {
                    this.enableChannelVideoLossArmingCommand = new DelegateCommand<List<object>>(this.EnableChannelVideoLossArming);
                }
                return this.enableChannelVideoLossArmingCommand;
            }
        }
        public ICommand EnableChannelVideoShadingArmingCommand
        {
            get
            {
                if (this.enableChannelVideoShadingArmingCommand == null)
                {
                    this.enableChannelVideoShadingArmingCommand = new DelegateCommand<List<object>>(this.EnableChannelVideoShadingArming);
                }
                return this.enableChannelVideoShadingArmingCommand;
            }
        }
        #endregion

        #region Open SystemWindow
        public ICommand OpenSystemConfigMenuCommand
        {
            get
            {
                if (this.openSystemConfigMenuCommand == null)
                {
                    this.openSystemConfigMenuCommand = new DelegateCommand<List<object>>(this.OpenSystemConfigMenu);
                }
                return this.openSystemConfigMenuCommand;
            }
        }
        public ICommand OpenOptionWindowCommand
        {
            get
            {
                if (this.openOptionWindowCommand == null)
                {
                    this.openOptionWindowCommand = new DelegateCommand(this.OpenOptionWindow);
                }
                return this.openOptionWindowCommand;
            }
        }
        public ICommand OpenColorConfigWindowCommand
        {
            get
            {
                if (this.openColorConfigWindowCommand == null)
                {
                    this.openColorConfigWindowCommand = new DelegateCommand(this.OpenColorConfigWindow);
                }
                return this.openColorConfigWindowCommand;
            }
        }
        public ICommand OpenVolumeConfigWindowCommand
        {
            get
            {
                if (this.openVolumeConfigWindowCommand == null)
                {
                    this.openVolumeConfigWindowCommand = new DelegateCommand(this.OpenVolumeConfigWindow);
                }
                return this.openVolumeConfigWindowCommand;
            }
        }

        /// <summary>
        /// Built the same way as the other commands; the bare field name refers to the same member
        /// as this.callAviTransToolCommand.
        /// </summary>
        public ICommand CallAviTransToolCommand
        {
            get
            {
                if (callAviTransToolCommand == null)
                {
                    callAviTransToolCommand = new DelegateCommand<List<object>>(this.CallAviTransTool);
                }
                return callAviTransToolCommand;
            }
        }

        public ICommand ConfigDeviceCommand
        {
            get
            {
                if (this.configDeviceCommand == null)
                {
                    this.configDeviceCommand = new DelegateCommand<List<object>>(this.ConfigDevice);
                }
                return this.configDeviceCommand;
            }
        }
        public ICommand StartOrStopCruiseCommand
        {
            get
            {
                if(this.startOrStopCruiseCommand==null)
                {
                    this.startOrStopCruiseCommand = new DelegateCommand(this.StartOrStopCruise);
                }
                return this.startOrStopCruiseCommand;
            }
        }
        public ICommand ConfigCruiseCommand
        {
            get
            {
                if (this.configCruiseCommand==null)
                {
                    this.configCruiseCommand = new DelegateCommand(this.ConfigCruise);
                }
                return this.configCruiseCommand;
            }
        }
        public ICommand OpenVideoProgramConfigWindowCommand
        {
            get
            {
                if (this.openVideoProgramConfigWindowCommand==null)
                {
                    this.openVideoProgramConfigWindowCommand = new DelegateCommand(this.OpenVideoProgramConfigWindow);
                }
                return this.openVideoProgramConfigWindowCommand;
            }
        }
        public ICommand StartOrStopVideoProgramCommand
        {
            get
            {
                if(this.startOrStopVideoProgramCommand==null)
                {
                    this.startOrStopVideoProgramCommand = new DelegateCommand(this.StartOrStopVideoProgram);
                }
                return this.startOrStopVideoProgramCommand;
            }
        }
        public ICommand OpenMapConfigWindowCommand
        {
            get
            {
                if (this.openMapConfigWindowCommand == null)
                {
                    this.openMapConfigWindowCommand = new DelegateCommand(this.OpenMapConfigWindow);
                }
                return this.openMapConfigWindowCommand;
            }
        }
        public ICommand OpenMapWindowCommand
        {
            get
            {
                if (this.openMapWindowCommand == null)
                {
                    this.openMapWindowCommand = new DelegateCommand(this.OpenMapWindow);
                }
                return this.openMapWindowCommand;
            }
        }
        public ICommand SelectRealTimeAndFluentLevelCommand
        {
            get
            {
                if (this.selectRealTimeAndFluentLevelCommand == null)
                {
                    this.selectRealTimeAndFluentLevelCommand = new DelegateCommand<List<object>>(this.SelectRealTimeAndFluentLevel);
                }
                return this.selectRealTimeAndFluentLevelCommand;
            }
        }
        public ICommand SetRealTimeAndSmoothLevelCommand
        {
            get
            {
                if(this.setRealTimeAndSmoothLevelCommand==null)
                {
                    this.setRealTimeAndSmoothLevelCommand = new DelegateCommand<List<object>>(this.SetRealTimeAndSmoothLevel);
                }
                return this.setRealTimeAndSmoothLevelCommand;
            }
        }

        public ICommand AutoPanCommand
        {
            get
            {
                if (this.autoPanCommand == null)
                {
                    this.autoPanCommand = new DelegateCommand(this.AutoPan);
                }
                return this.autoPanCommand;
            }
        }
        public ICommand DisplayVersionInfoCommand
        {
            get
            {
                if (this.displayVersionInfoCommand == null)
                {
                    this.displayVersionInfoCommand = new DelegateCommand(this.DisplayVersionInfo);
                }
                return this.displayVersionInfoCommand;
            }
        }

        /// <summary>
        /// Wraps StartAllDeviceTimingTask, so a user can start a timing run that does not wait for
        /// the once-a-second schedule check.
        /// </summary>
        public ICommand StartAllDeviceTimingTaskCommand
        {
            get
            {
                if (this.startAllDeviceTimingTaskCommand == null)
                {
                    this.startAllDeviceTimingTaskCommand = new DelegateCommand(StartAllDeviceTimingTask);
                }
                return this.startAllDeviceTimingTaskCommand;
            }
        }
        /// <summary>
        /// Wraps StartPollingDevicesTask. The constructor builds timerDeviceAutoPolling but never
        /// enables it, so its once-a-second check does not run until something enables that timer.
        /// </summary>
        public ICommand StartPollingDevicesCommand
        {
            get
            {
                if (this.startPollingDevicesCommand == null)
                {
                    this.startPollingDevicesCommand = new DelegateCommand(StartPollingDevicesTask);
                }
                return this.startPollingDevicesCommand;
            }
        }

        /// <summary>
        /// Takes a List&lt;object&gt; parameter like the device operations and is bound to the
        /// polling error list.
        /// </summary>
        public ICommand OpenDevicePollingErrorListCommand
        {
            get
            {
                if (this.openDevicePollingErrorListCommand == null)
                {
                    this.openDevicePollingErrorListCommand = new DelegateCommand<List<object>>(OpenDevicePollingErrorList);
                }
                return this.openDevicePollingErrorListCommand;
            }
        }
        #endregion

        /// <summary>
        /// Order matters in this constructor. The mode flags and the values taken from the play
        /// frame are set before the lists are filled, InitializeResource runs before the colour
        /// plan is built, and the timing timer is enabled before the polling structures exist.
        /// </summary>
        public MainViewModel(User loginUser, MainView mainView, MainPlayFrame mainPlayFrame, Window myloginview)
        {
            // Stores the string "False" under this key each time a main window is built, so the
            // flag starts cleared for the new session.
            AppConfigHelper.SetValue("IsCloseMainWindowByLogin", false.ToString());

            // Unboxes the config value as bool, so the helper must hand back a boxed bool for this
            // key. The next line keeps the paired flag as its exact opposite.
            IsUseSimplyOperateMode = (bool)AppConfigHelper.GetValue("SetSimplyOperateMode", typeof(bool));
            IsNotUseSimplyOperateMode = !IsUseSimplyOperateMode;

            IsStartAnimation = "TextBlock.Loaded";
            // The polling counters and the error-button flag all start at zero, and the polling
            // tooltip starts off.
            IsStartPolling = 0;
            IsStartPollingForDisToolTip = false;
            IsDispPollingErrButton = 0;
            
            LoginUser = loginUser;//Pass the user from previous View to MainView
            MyMainView = mainView;//Store the current logined MainView that if is need to show/hide when have to edit nvrs
            // Reads the selected frame through the play frame's DataContext. A DataContext that is
            // not a MainPlayViewModel makes the as-cast yield null and this line throw a
            // NullReferenceException.
            MainPlayFrame = mainPlayFrame;//Pass current mainPlayFrame to the ViewModel
            // The play frame control selects its first frame before it is placed in this window,
            // so that selection is taken over here.
            SelectedPlayFrame = (mainPlayFrame.DataContext as MainPlayViewModel).SelectedPlayFrame;
            MyLoginView = myloginview;

            OtherVisibility = Visibility.Visible;

            PTZSteps = new ObservableCollection<int>();
            // The bound i < 9 gives the eight steps 1 to 8. The default step of 4 set just after
            // is one of them.
            for(int i = 1; i < 9; i++)
            {
                PTZSteps.Add(i);
            }
            PTZStep = 4;

            PresetPoints = new ObservableCollection<int>();
            // The bound i < 129 gives the presets 1 to 128, and the default of 1 is the first
            // entry.
            for (int i = 1; i < 129; i++)
            {
                PresetPoints.Add(i);
            }
            PresetPoint = 1;

            // Clears the running schedule, the running task, their cancel flags and the close
            // flag, so a new session starts with nothing scheduled or running.
            RunningSurveillanceSchedule = null;
            RunningSurveillanceTask = null;
            IsCancelRunningSurveillanceTask = false;
            IsCancelRunningSurveillanceSchedule = false;
            IsClose = false;
            
            // These child windows start as null and are created later by their open commands.
            MyAlarmLogView = null;
            MyAlarmPlayerView = null;
            MyVideoManagerView = null;
            MyMapView = null;
           

            // Binds the alarm linkage and alarm log update methods to delegate fields so that
            // other code can call them through those fields.
            linkageAlarmDelegate = new linkageAlarm(LinkageAlarm);
            updateAlarmLogDelegate = new updateAlarmLog(UpdateAlarmLog);

            IsPopupOpen = false;
            MyPopupInfo = string.Empty;

            // PVMS gets one entry per frame in the play frame's PlayFrames, in that order. A frame
            // whose DataContext is not a PlayViewModel adds a null entry and not an error.
            PVMS = new List<PlayViewModel>();
            // The frames that a disconnected, restarted or lost device is cleared from are the main
            // play frame's.
            foreach (PlayFrame playFrame in (mainPlayFrame.DataContext as MainPlayViewModel).PlayFrames)
            {
                PVMS.Add(playFrame.DataContext as PlayViewModel);
            }

            IsVideoProgramRunning = false;

            // GetName().Version gives the four-part major.minor.build.revision number of this
            // assembly, and the text "Version:" goes in front of it.
            Application_Version = "Version:" + Assembly.GetExecutingAssembly().GetName().Version.ToString();

            InitializeResource();
            // Takes the colour plan number from the logged-in user's FaceStyleNo, cast to int.
            CurrColorPlan = new ApplicationColorPlan((int)loginUser.FaceStyleNo);
            //关于自动巡检的代码
            timerDeviceTiming = new System.Timers.Timer(1000);//每1s检测一次系统时间
            timerDeviceTiming.Elapsed += new System.Timers.ElapsedEventHandler(timerDeviceTiming_Elapsed);
            timerDeviceTiming.Enabled = true;
            // 换个光标样式
            System.Windows.Resources.StreamResourceInfo info = System.Windows.Application.GetResourceStream(new Uri("./Images/link.cur", UriKind.Relative)); //这里使用相对路径  
            // The cursor is loaded from a relative resource URI in the application's resources and
            // set on Mouse.OverrideCursor. That override applies to the whole application, so it
            // replaces every element's own Cursor setting until it is reset.
            System.Windows.Input.Cursor myCursor = new System.Windows.Input.Cursor(info.Stream);  
            Mouse.OverrideCursor = myCursor;
            //关于设备轮巡的定时器
            timerDeviceAutoPolling = new System.Timers.Timer(1000);
            timerDeviceAutoPolling.Elapsed += new System.Timers.ElapsedEventHandler(timerDeviceAutoPolling_Elapsed);
            SetInitDevicePollingTime();
            // A placeholder polling entry: two blank strings, one channel, the local type (1), and
            // three lists of sixteen 1s marking every slot as allowed.
            DevicePolling dp = new DevicePolling(
               "  ",
               "  ",
               1,//通道个数
               1,//类型1本地2网络
               new List<int>() { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 },//全1为允许
               new List<int>() { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 },//全1为允许
               new List<int>() { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 });//全1为允许
            // Writes indexes 0 through 15 of all three lists, so each list that DevicePolling
            // holds must have at least 16 entries or this loop throws ArgumentOutOfRangeException.
            for (int i = 0; i < 16; i++)
            {
                dp.DvrPollingEnable[i] = 1;
                dp.DvrPollingPriority[i] = 1;
                dp.DvrPollingShowTime[i] = 1;
            }
            // DvrPolling starts with just this one placeholder entry.
            DvrPolling = new ObservableCollection<DevicePolling>();
            DvrPolling.Add(dp);
        }
        
        /// <summary>
        /// 自动更新下次定时任务执行日期
        /// </summary>
        private void AutoSetNextPerformTimingDate()
        {
            //时间定时部分
            int dvrTimingInteral = (int)AppConfigHelper.GetValue("DvrTimingInteral", typeof(int));//定时的间隔和时间
            // The interval from the config counts whole days and is turned into seconds. For
            // example, 3 gives 3 * 86400 = 259200 seconds, so the stored date is three days from
            // now. The product is a 32-bit int, so it only fits for intervals up to 24855 days.
            DateTime now_t = DateTime.Now;
            DateTime t = now_t.AddSeconds(dvrTimingInteral * 24 * 60 * 60);
            // Only year, month and day are written. TimingHour, TimingMin and TimingSec stay as
            // configured, so the next run falls at the same time of day.
            AppConfigHelper.SetValue("TimingYear", t.Year.ToString());
            AppConfigHelper.SetValue("TimingMonth",t.Month.ToString());
            AppConfigHelper.SetValue("TimingDay", t.Day.ToString());
        }
        /// <summary>
        /// 判断是否启动定时启动
        /// </summary>
        /// <returns></returns>
        private bool IsStartDvrTimingTask()
        {
            // Two conditions can make this return true. One is an exact match of the current time
            // with the stored date and time, down to the second. The other is a catch-up case:
            // today's date is past the stored date.
            bool ok = false;
            //时间定时部分
            DateTime now_t = DateTime.Now;
            int year = (int)AppConfigHelper.GetValue("TimingYear", typeof(int));
            int mon = (int)AppConfigHelper.GetValue("TimingMonth", typeof(int));
            int day = (int)AppConfigHelper.GetValue("TimingDay", typeof(int));
            int hour = (int)AppConfigHelper.GetValue("TimingHour", typeof(int));
            int min = (int)AppConfigHelper.GetValue("TimingMin", typeof(int));
            int sec = (int)AppConfigHelper.GetValue("TimingSec", typeof(int));
            // This branch fires only when a timer tick lands inside the one stored second. If no
            // tick falls in that second, the stored day passes without a run here, and the
            // catch-up test below returns true on the first tick of the next day.
            if (now_t.Year == year && now_t.Month == mon && now_t.Day == day && now_t.Hour == hour && now_t.Minute == min && now_t.Second == sec)
            {
                //到了执行时间了
                ok = true;
            }
            // Builds year-month-day strings and parses them back, so both values hold midnight and
            // the comparison below looks only at the date. For example, a stored day of yesterday
            // makes Compare return a positive number, so the result is true whatever the time now.
            DateTime dt_now =DateTime.Parse(now_t.Year.ToString() + "-" + now_t.Month.ToString() + "-" + now_t.Day.ToString());
            DateTime dt_needtime = DateTime.Parse(year.ToString() + "-" + mon.ToString() + "-" + day.ToString());
            if (DateTime.Compare(dt_now, dt_needtime) > 0)//时间定时比设定的集上大则直接测试
            {
                ok = true;
            }
            return ok;
        }

        private void timerDeviceTiming_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // IsAutoPerform is read from the config on every tick, so switching it on or off takes
            // effect within a second without a restart.
            if ((bool)AppConfigHelper.GetValue("IsAutoPerform", typeof(bool)))
            {
                if (IsStartDvrTimingTask())
                {
                    // The type text is looked up in application resources and stored on the shared
                    // DvrTiming before StartTimingTask runs, so that value is in place when the
                    // task starts.
                    DvrTiming.DvrTimingType = (string)System.Windows.Application.Current.FindResource("String_AutoDvrTimingStyle");
                    this.StartTimingTask();
                    // Moving the stored date forward after the task runs stops the catch-up branch
                    // from firing again on the next tick.
                    AutoSetNextPerformTimingDate();
                }
            }
        }
        /// <summary>
        /// Writes one line per device: number, name, address, login result, timing result, timing
        /// time, timing type and reboot flag, separated by four spaces. The writer belongs to the
        /// caller, which must flush and close it.
        /// </summary>
        private void WriteAutoDvrTimingLog(DvrTiming Dt, StreamWriter swr)
        {
            try
            {

                swr.WriteLine(Dt.DvrNo + "    " + Dt.DvrName + "    " + Dt.DvrIp + "    " + Dt.DvrLoginOk + "    " + Dt.DvrTimingOk + "    " + Dt.DvrTimingTime + "    " + Dt.DvrTimingType + "    "+Dt.DvrReboot);
            }
            catch (Exception ex)
            {
                // A failed write is reported only to the console and not thrown further, so the
                // caller goes on to the next entry.
                Console.WriteLine("Exception: " + ex.Message);
            }
        }
        private void Loaded()
        {

        }

        /// <summary>
        /// Runs on a thread-pool thread once the polling timer is enabled, and each tick just calls
        /// IsStartDevicePollingTask, which decides whether polling should start or stop.
        /// </summary>
        private void timerDeviceAutoPolling_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            //循环设备组列表，判断是否到时间进行轮巡，进入轮巡的判断，退出轮巡的判断
           
               IsStartDevicePollingTask();
            
            
        }
    }
}
