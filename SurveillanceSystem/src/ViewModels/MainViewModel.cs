/*
 * Holds the main surveillance window's bindable state and exposes it to WPF through properties and
 * commands. Each full property setter stores the value in its backing field and then calls
 * OnPropertyChanged with the property's own name, so bound controls re-read it. The
 * auto-properties and MainPlayFrame raise no notification. Each command property builds a
 * DelegateCommand on its first read, caches it in a private field and returns that same instance
 * afterwards; the commands wrap handlers such as Loaded, Closing and the PTZ button handlers.
 * Setting SelectedPlayFrame also hands the new frame's Pi to the colour and volume configuration
 * windows when they are open and visible.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using SurveillanceSystem.Commands;
using SurveillanceSystem.Controls;
using SurveillanceSystem.Helper;
using SurveillanceSystem.Models;
using SurveillanceSystem.Types;
using SurveillanceSystem.Views;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Threading;
using System.Xml.XPath;
using System.ComponentModel;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Windows.Forms.Integration;
using System.Data.SQLite;

namespace SurveillanceSystem.ViewModels
{
    public partial class MainViewModel:ViewModelBase
    {
        /// <summary>
        /// 应用程序版本
        /// </summary>
        public string Application_Version { get; set; }

        /// <summary>
        /// Alarm callback of the TaldarenSdkFunction delegate type. Keeping it in an instance field
        /// keeps the delegate object reachable for as long as this view model is.
        /// </summary>
        private TaldarenSdkFunction.GetAlarmInfoCallBack taldarenAlarmDelegate;

        /// <summary>
        /// Message callback of the HKSdkFunction delegate type, held in a field so it stays
        /// reachable as long as this view model does.
        /// </summary>
        private HKSdkFunction.MSGCallBack hkAlarmDelegate;

        /// <summary>
        /// Message callback of the DHSdkFunction.fMessageCallBack type. The DH vendor uses two
        /// callback fields here, one for messages and one for lost connections.
        /// </summary>
        private DHSdkFunction.fMessageCallBack dhAlarmDelegate;

        /// <summary>
        /// Lost-connection callback of type DHSdkFunction.fDisConnect. It needs a field of its own
        /// because its delegate type differs from the DH message callback.
        /// </summary>
        private DHSdkFunction.fDisConnect dhLostConnectionDelegate;

        /// <summary>
        /// Delegate instance of the updateAlarmLog type, kept as a field in the same way as the SDK
        /// callbacks.
        /// </summary>
        private updateAlarmLog updateAlarmLogDelegate;

        /// <summary>
        /// Delegate instance of the linkageAlarm type, stored alongside the alarm log delegate.
        /// </summary>
        private linkageAlarm linkageAlarmDelegate;

        /// <summary>
        /// MediaPlayer is a DispatcherObject, so it must be used from the thread that created it,
        /// even when an alarm arrives on another thread.
        /// </summary>
        private System.Windows.Media.MediaPlayer mediaPlayer;

        /// <summary>
        /// BackgroundWorker paired with timerDeviceTiming for device timing. Its DoWork runs off
        /// the UI thread, so bound properties changed there need the dispatcher.
        /// </summary>
        private BackgroundWorker DvrTiming_BackgroundWorker;

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, not the UI thread.
        /// </summary>
        private System.Timers.Timer timerDeviceTiming;

        /// <summary>
        /// BackgroundWorker paired with timerDeviceAutoPolling, set up like the timing pair above.
        /// </summary>
        private BackgroundWorker DevicePolling_BackgroundWorker;

        /// <summary>
        /// Timer for automatic device polling. Like the timing timer, its Elapsed events arrive off
        /// the UI thread.
        /// </summary>
        private System.Timers.Timer timerDeviceAutoPolling;

        //当前轮巡用的相关变量
        public DevicePolling CurDvrPolling;

        #region 简化单视图新增属性
        /// <summary>
        /// 为了实现设备窗口锁定(将选中的设备信息事先记录)
        /// </summary>
        private Device selectedDevice;

        /// <summary>
        /// 是否启用简化视图
        /// </summary>
        private bool isUseSimplyOperateMode;

        /// <summary>
        /// 是否启用简化视图
        /// </summary>
        private bool isNotUseSimplyOperateMode;

        /// <summary>
        /// 监视的DVR设备的轮巡信息.,供触发使用
        /// </summary>
        private ObservableCollection<DevicePolling> dvrPolling;

        /// <summary>
        /// 轮巡过程中是否显示轮巡异常提示按钮，如果在轮巡过程中发生轮巡异常，则提示按钮会显示红色(需要自动变色功能）
        /// </summary>
        private int isDispPollingErrButton;

        /// <summary>
        /// 显示轮巡提示信息的进度条变色只有在轮巡启动之后才需要变线
        /// </summary>
        private bool isStartPollingForDisToolTip;

        /// <summary>
        /// 获取设备布防情况的结构体1，如果设备报警了，绑定到界面中视频播放控件的报警界面上
        /// </summary>
        private NewDefinePollingAlarmType defPollingAlarm;

        /// <summary>
        /// 获取设备布防情况的结构体2，如果设备报警了，绑定到界面中视频播放控件的报警界面上
        /// </summary>
        private NewDefinePollingAlarmType defPollingAlarm2;

        /// <summary>
        /// 每次启动轮巡之时，发送启动轮巡的消息，设置这个值为1，在这个值为1的时候，才会开启与设备交互的开关打开，检测设备是否报警
        /// </summary>
        private int isStartPolling;

        /// <summary>
        /// 轮巡的动画信息，确定是第一块轮巡的停止还是第二块的轮巡结束，等于yes表示第一块的轮巡信息设备在正在轮巡
        /// </summary>
        private string isStartAnimation;

        /// <summary>
        /// 轮巡信息，设备是second多画面布局，存储信息
        /// </summary>
        private List<int> isAlarmTwoChan;
        #endregion

        /// <summary>
        /// No cruise is selected until a binding or handler assigns SelectedCruise.
        /// </summary>
        private Cruise selectedCruise = null;
        /// <summary>
        /// Starts as an empty collection rather than null, so a list bound to Cruises can enumerate
        /// before any cruise is loaded.
        /// </summary>
        private ObservableCollection<Cruise> cruises = new ObservableCollection<Cruise>();

        /// <summary>
        /// Backing field for LoginUser; it stays null until a user is assigned.
        /// </summary>
        private User loginUser;
        /// <summary>
        /// Backing field for MainPlayFrame. Its setter raises no change notification, so bindings
        /// do not see the frame being replaced later.
        /// </summary>
        private MainPlayFrame mainPlayFrame;

        /// <summary>
        /// Backing field for OtherVisibility, a WPF Visibility value whose default is Visible.
        /// </summary>
        private Visibility otherVisibility;

        /// <summary>
        /// The device, task, schedule and alarm collections start empty. Replacing a whole
        /// collection through its setter notifies bindings. Adding or removing items relies on
        /// ObservableCollection's own change events instead.
        /// </summary>
        private ObservableCollection<Device> devices = new ObservableCollection<Device>();
        private ObservableCollection<SurveillanceTask> surveillanceTasks = new ObservableCollection<SurveillanceTask>();
        private ObservableCollection<SurveillanceSchedule> surveillanceSchedules = new ObservableCollection<SurveillanceSchedule>();
        private ObservableCollection<Alarm> alarms = new ObservableCollection<Alarm>();

        /// <summary>
        /// Stays null until an alarm rule is assigned through MyAlarmRule, so readers must allow
        /// for no rule.
        /// </summary>
        private AlarmRule myAlarmRule = null;

        /// <summary>
        /// Popup state: open flag, offsets and text. Each has its own notifying property, so the
        /// popup's visibility, position and message can be bound separately.
        /// </summary>
        private bool isPopupOpen;
        private double myPopupHorizontalOffset;
        private double myPopupVerticalOffset;
        private string myPopupInfo;

        /// <summary>
        /// Backing field for SelectedPlayFrame, whose setter also updates the colour and volume
        /// windows.
        /// </summary>
        private PlayFrame selectedPlayFrame;
        /// <summary>
        /// Backing field for IsVideoProgramRunning, false until set.
        /// </summary>
        private bool isVideoProgramRunning;
        /// <summary>
        /// Backing field for CurrColorPlan. The field name differs from the property, so trace uses
        /// through CurrColorPlan.
        /// </summary>
        private ApplicationColorPlan winBtn8;

        /// <summary>
        /// Each command field stays null until its property is first read, and that first read
        /// builds the DelegateCommand.
        /// </summary>
        private ICommand loadedCommand;
        private ICommand closingCommand;
        private ICommand openDeviceManagerWindowCommand;
        private ICommand openDvrTimingParameterSetWindowCommand;
        private ICommand connectOrDisconnectDeviceTreeViewItemCommand;
        private ICommand deleteDeviceItemByMenuCommand;
        private ICommand mouseLeftButtonDownOnTreeViewItemCommand;
        private ICommand mouseRightButtonDownOnTreeViewItemCommand;
        private ICommand setChannelDefaultCodeStreamToMainCommand;
        private ICommand setChannelDefaultCodeStreamToSecondaryCIFCommand;
        private ICommand setChannelDefaultCodeStreamToSecondaryQCIFCommand;
        private ICommand playOrStopPlayChannelTreeViewItemCommand;
        private ICommand openVideoManagerWindowCommand;
        private ICommand openUserManagerWindowCommand;
        private ICommand openTaskScheduleWindowCommand;
        private ICommand openMenuCommand;
        private ICommand openSurveillanceTaskScheduleMenuCommand;
        private ICommand lockWindowCommand;
        private ICommand openModifyPasswordWindowCommand;
        private ICommand openQueryingLogWindowCommand;
        private ICommand modifyChannelNameCommand;
        private ICommand runSurveillanceScheduleCommand;
        private ICommand stopRunSurveillanceScheduleCommand;
        private ICommand runSurveillanceTaskCommand;
        private ICommand stopRunSurveillanceTaskCommand;
        private ICommand pauseRunningSurveillanceTaskOrScheduleCommand;
        private ICommand continueRunningSurveillanceTaskOrScheduleCommand;
        /// <summary>
        /// The PTZ command fields come in pairs, a ButtonDown and a ButtonUp command for each
        /// direction, multiple, focus and aperture control.
        /// </summary>
        private ICommand upPTZMouseLeftButtonDownCommand;
        private ICommand downPTZMouseLeftButtonDownCommand;
        private ICommand leftPTZMouseLeftButtonDownCommand;
        private ICommand rightPTZMouseLeftButtonDownCommand;
        private ICommand leftUpPTZMouseLeftButtonDownCommand;
        private ICommand rightUpPTZMouseLeftButtonDownCommand;
        private ICommand rightDownPTZMouseLeftButtonDownCommand;
        private ICommand leftDownPTZMouseLeftButtonDownCommand;
        private ICommand upPTZMultipleMouseLeftButtonDownCommand;
        private ICommand downPTZMultipleMouseLeftButtonDownCommand;
        private ICommand upPTZFocusMouseLeftButtonDownCommand;
        private ICommand downPTZFocusMouseLeftButtonDownCommand;
        private ICommand upPTZApertureMouseLeftButtonDownCommand;
        private ICommand downPTZApertureMouseLeftButtonDownCommand;
        private ICommand upPTZMouseLeftButtonUpCommand;
        private ICommand downPTZMouseLeftButtonUpCommand;
        private ICommand leftPTZMouseLeftButtonUpCommand;
        private ICommand rightPTZMouseLeftButtonUpCommand;
        private ICommand leftUpPTZMouseLeftButtonUpCommand;
        private ICommand rightUpPTZMouseLeftButtonUpCommand;
        private ICommand rightDownPTZMouseLeftButtonUpCommand;
        private ICommand leftDownPTZMouseLeftButtonUpCommand;
        private ICommand upPTZMultipleMouseLeftButtonUpCommand;
        private ICommand downPTZMultipleMouseLeftButtonUpCommand;
        private ICommand upPTZFocusMouseLeftButtonUpCommand;
        private ICommand downPTZFocusMouseLeftButtonUpCommand;
        private ICommand upPTZApertureMouseLeftButtonUpCommand;
        private ICommand downPTZApertureMouseLeftButtonUpCommand;
        private ICommand setPresetPointCommand;
        private ICommand getPresetPointCommand;
        private ICommand openAlarmConfigWindowCommand;
        private ICommand openAlarmLogWindowCommand;
        private ICommand openAlarmPlayerWindowCommand;
        private ICommand popupMouseLeftButtonDownCommand;
        private ICommand closeMyPopupCommand;
        private ICommand updateAlarmRuleCommand;
        private ICommand talkbackCommand;
        private ICommand timingDeviceCommand;
        private ICommand restartDeviceCommand;
        private ICommand enableChannelDynamicDetectionArmingCommand;
        private ICommand enableChannelVideoLossArmingCommand;
        private ICommand enableChannelVideoShadingArmingCommand;
        private ICommand openSystemConfigMenuCommand;
        private ICommand openOptionWindowCommand;
        private ICommand openColorConfigWindowCommand;
        private ICommand openVolumeConfigWindowCommand;
        private ICommand callAviTransToolCommand;
        private ICommand configDeviceCommand;
        private ICommand startOrStopCruiseCommand;
        private ICommand configCruiseCommand;
        private ICommand openVideoProgramConfigWindowCommand;
        private ICommand startOrStopVideoProgramCommand;
        private ICommand openMapConfigWindowCommand;
        private ICommand openMapWindowCommand;
        private ICommand selectRealTimeAndFluentLevelCommand;
        private ICommand setRealTimeAndSmoothLevelCommand;
        private ICommand autoPanCommand;
        private ICommand displayVersionInfoCommand;
        private ICommand startAllDeviceTimingTaskCommand;
        private ICommand startPollingDevicesCommand;
        private ICommand openDevicePollingErrorListCommand;

        /// <summary>
        /// From here on the properties are plain auto-properties. Reassigning them does not refresh
        /// the UI.
        /// </summary>
        public MainView MyMainView { get; set; }

        public Window MyLoginView { get; set; }

        public bool IsOpenMainWindow { get; set; }

        /// <summary>
        /// PTZSteps holds the selectable step values and PTZStep holds the chosen one. Neither
        /// property notifies, so the list must be filled before the view binds to it.
        /// </summary>
        public ObservableCollection<int> PTZSteps { get; set; }

        public int PTZStep { get; set; }

        /// <summary>
        /// PresetPoints and PresetPoint follow the same list-and-choice pattern as PTZSteps and
        /// PTZStep.
        /// </summary>
        public ObservableCollection<int> PresetPoints { get; set; }

        public int PresetPoint { get; set; }

        /// <summary>
        /// Cancel flags for the running task and schedule. They are ordinary booleans with no
        /// notification and no locking.
        /// </summary>
        public bool IsCancelRunningSurveillanceTask { get; set; }

        public bool IsCancelRunningSurveillanceSchedule { get; set; }

        public bool IsClose { get; set; }

        /// <summary>
        /// The running and next-to-run schedule and task references are null until assigned.
        /// </summary>
        public SurveillanceSchedule RunningSurveillanceSchedule { get; set; }

        public SurveillanceSchedule NextRunningSurveillanceSchedule { get; set; }

        public SurveillanceTask RunningSurveillanceTask { get; set; }

        public SurveillanceTask NextRunningSurveillanceTask { get; set; }

        /// <summary>
        /// References to secondary windows, null until assigned. The SelectedPlayFrame setter
        /// checks the colour and volume ones for null before using them.
        /// </summary>
        public AlarmLogView MyAlarmLogView { get; set; }

        public AlarmPlayerView MyAlarmPlayerView { get; set; }

        public ColorConfigView MyColorConfigView { get; set; }

        public VolumeConfigView MyVolumeConfigView { get; set; }

        public VideoManagerView MyVideoManagerView { get; set; }

        public SimplyAddDeviceView MyAddNatDeviceView { get; set; }

        public MapView MyMapView { get; set; }

        /// <summary>
        /// PVMS is null until a list is assigned, since the property has no initialiser.
        /// </summary>
        public List<PlayViewModel> PVMS { get; set; }

        #region 新增属性
        /// <summary>
        /// 为了实现设备窗口锁定(将选中的设备信息事先记录,但是不需要更新设备树窗口)
        /// </summary>
        public Models.Device SelectedDevice
        {
            // Returns the device recorded ahead of a window lock.
            get { return this.selectedDevice; }
            set
            {
                this.selectedDevice = value;
                // Only SelectedDevice is announced; no other property is raised with it.
                this.OnPropertyChanged("SelectedDevice");
            }
        }
        /// <summary>
        /// 是否启用简化视图
        /// </summary>
        public bool IsUseSimplyOperateMode
        {
            get
            {
                return isUseSimplyOperateMode;
            }
            set
            {
                // The simplified-mode flag and its negation are separate fields. Setting one
                // neither changes nor announces the other, so a caller must set both to keep them
                // opposite.
                isUseSimplyOperateMode = value;
                OnPropertyChanged("IsUseSimplyOperateMode");
            }
        }

        /// <summary>
        /// 是否启用简化视图
        /// </summary>
        public bool IsNotUseSimplyOperateMode
        {
            get
            {
                return isNotUseSimplyOperateMode;
            }
            set
            {
                // Same pattern as IsUseSimplyOperateMode, kept in sync only by whoever sets them.
                isNotUseSimplyOperateMode = value;
                OnPropertyChanged("IsNotUseSimplyOperateMode");
            }
        }
        /// <summary>
        /// 监视的DVR设备的轮巡信息.,供触发使用
        /// </summary>
        public ObservableCollection<DevicePolling> DvrPolling
        {
            get { return dvrPolling; }
            set
            {
                // The dvrPolling field has no initialiser, so DvrPolling reads null until first
                // set. Replacing the collection announces DvrPolling.
                dvrPolling = value;
                OnPropertyChanged("DvrPolling");
            }
        }
        /// <summary>
        /// 轮巡过程中是否显示轮巡异常提示按钮，如果在轮巡过程中发生轮巡异常，则提示按钮会显示红色(需要自动变色功能）
        /// 象征意义，也可以图标提示轮巡异常是否发生，在轮巡异常提示界面也可以知道轮巡异常是否发生
        /// </summary>
        public int IsDispPollingErrButton
        {
            get
            {
                return isDispPollingErrButton;
            }
            set
            {
                // Stored as an int rather than a bool. Any value is accepted here and passed
                // straight to bindings.
                isDispPollingErrButton = value;
                OnPropertyChanged("IsDispPollingErrButton");
            }
        }
        public bool IsStartPollingForDisToolTip
        {
            get
            {
                return isStartPollingForDisToolTip;
            }
            set
            {
                // Announced on every set, even when the value is unchanged.
                isStartPollingForDisToolTip = value;
                OnPropertyChanged("IsStartPollingForDisToolTip");
            }
        }
        /// <summary>
        /// 获取设备布防情况的结构体1，如果设备报警了，绑定到界面中视频播放控件的报警界面上
        /// </summary>
        public NewDefinePollingAlarmType DefPollingAlarmOne
        {
            get
            {
                return defPollingAlarm;
            }
            set
            {
                // The first alarm structure. It is replaced as a whole object, so a binding
                // refreshes only when a new value is assigned here.
                defPollingAlarm = value;
                OnPropertyChanged("DefPollingAlarmOne");
            }
        }

        /// <summary>
        /// 获取设备布防情况的结构体2，如果设备报警了，绑定到界面中视频播放控件的报警界面上
        /// </summary>
        public NewDefinePollingAlarmType DefPollingAlarmTwo
        {
            get
            {
                return defPollingAlarm2;
            }
            set
            {
                // Second alarm structure, published separately from DefPollingAlarmOne so each can
                // bind to its own view.
                defPollingAlarm2 = value;
                OnPropertyChanged("DefPollingAlarmTwo");
            }
        }
        /// <summary>
        /// 每次启动轮巡之时，发送启动轮巡的消息，设置这个值为1，在这个值为1的时候，才会开启与设备交互的开关打开，检测设备是否报警
        /// </summary>
        public int IsStartPolling
        {
            get { return isStartPolling; }
            set
            {
                // An int with no range check; the value 1 is the one the existing comment ties to
                // starting polling.
                isStartPolling = value;
                OnPropertyChanged("IsStartPolling");
            }
        }
        /// <summary>
        /// 轮巡的动画信息，确定是第一块轮巡的停止还是第二块的轮巡结束，等于yes表示第一块的轮巡信息设备在正在轮巡
        /// </summary>
        public string IsStartAnimation
        {
            get { return isStartAnimation; }
            set
            {
                // The string is stored as given, with no trimming or case change, so later
                // comparisons must match it exactly.
                isStartAnimation = value;
                OnPropertyChanged("IsStartAnimation");
            }
        }
        /// <summary>
        /// 轮巡信息，设备是second多画面布局，存储信息
        /// </summary>
        public List<int> IsAlarmTwoChan
        {
            get { return isAlarmTwoChan; }
            set
            {
                // Null until assigned. Adding to the list does not notify, because List<int>
                // raises no change events.
                isAlarmTwoChan = value;
                OnPropertyChanged("IsAlarmTwoChan");
            }
        }
        public Cruise SelectedCruise
        {
            get
            {
                return this.selectedCruise;
            }
            set
            {
                // Assigning null clears the selection and is still announced.
                this.selectedCruise = value;
                this.OnPropertyChanged("SelectedCruise");
            }
        }
        public ObservableCollection<Cruise> Cruises
        {
            get
            {
                return this.cruises;
            }
            set
            {
                // Replacing Cruises announces it; adding items uses the collection's own events.
                this.cruises = value;
                this.OnPropertyChanged("Cruises");
            }
        }

        public User LoginUser
        {
            get
            {
                return this.loginUser;
            }
            set
            {
                // Announces LoginUser so bound user information refreshes.
                this.loginUser = value;
                this.OnPropertyChanged("LoginUser");
            }
        }

        public MainPlayFrame MainPlayFrame
        {
            get
            {
                return this.mainPlayFrame;
            }
            set
            {

                // Unlike the other setters, this one does not call OnPropertyChanged.
                this.mainPlayFrame = value;
            }
        }

        public Visibility OtherVisibility
        {
            get
            {
                return otherVisibility;
            }
            set
            {
                // Announces OtherVisibility so bound elements show, hide or collapse.
                otherVisibility = value;
                OnPropertyChanged("OtherVisibility");
            }
        }

        public ObservableCollection<Device> Devices
        {
            get
            {
                return this.devices;
            }
            set
            {
                // Replacing the device collection notifies bindings. Handlers holding the old
                // instance keep the old collection.
                this.devices = value;
                this.OnPropertyChanged("Devices");
            }
        }

        public ObservableCollection<SurveillanceTask> SurveillanceTasks
        {
            get { return this.surveillanceTasks; }
            set
            {
                // Same replacement rule as Devices.
                this.surveillanceTasks = value;
                this.OnPropertyChanged("SurveillanceTasks");
            }
        }

        public  ObservableCollection<SurveillanceSchedule> SurveillanceSchedules
        {
            get { return this.surveillanceSchedules; }
            set
            {
                // Same replacement rule as Devices.
                this.surveillanceSchedules = value;
                this.OnPropertyChanged("SurveillanceSchedules");
            }
        }
        public ObservableCollection<Alarm> Alarms
        {
            get
            {
                return this.alarms;
            }
            set
            {
                // Same replacement rule as Devices, for alarms.
                this.alarms = value;
                this.OnPropertyChanged("Alarms");
            }
        }

        public AlarmRule MyAlarmRule
        {
            get
            {
                return this.myAlarmRule;
            }
            set
            {
                // Setting null announces a cleared rule.
                this.myAlarmRule = value;
                this.OnPropertyChanged("MyAlarmRule");
            }
        }

        public bool IsPopupOpen
        {
            get
            {
                return this.isPopupOpen;
            }
            set
            {
                // Toggles the bound popup's open state.
                this.isPopupOpen = value;
                this.OnPropertyChanged("IsPopupOpen");
            }
        }

        public double MyPopupHorizontalOffset
        {
            get
            {
                return this.myPopupHorizontalOffset;
            }
            set
            {
                // Horizontal and vertical offsets are announced separately, so moving the popup on
                // both axes raises two notifications.
                this.myPopupHorizontalOffset = value;
                this.OnPropertyChanged("MyPopupHorizontalOffset");
            }
        }

        public double MyPopupVerticalOffset
        {
            get
            {
                return this.myPopupVerticalOffset;
            }
            set
            {
                // Announced after the value is stored, like the horizontal offset.
                this.myPopupVerticalOffset = value;
                this.OnPropertyChanged("MyPopupVerticalOffset");
            }

        }

        public string MyPopupInfo
        {
            get
            {
                return this.myPopupInfo;
            }
            set
            {
                // The popup text is announced independently of the open flag.
                this.myPopupInfo = value;
                this.OnPropertyChanged("MyPopupInfo");
            }
        }

        public PlayFrame SelectedPlayFrame
        {
            get
            {
                return this.selectedPlayFrame;
            }
            set
            {
                // The field is written first because the two checks below read the new frame
                // through it.
                this.selectedPlayFrame = value;
                // Only a colour window that exists and is on screen is updated; a hidden or
                // never-opened one keeps its old Pi.
                if (this.MyColorConfigView != null && this.MyColorConfigView.IsVisible)
                {
                    ColorConfigViewModel temp = this.MyColorConfigView.DataContext as ColorConfigViewModel;
                    // Both results come from 'as' casts and are used without a null check.
                    // Whenever this branch runs, the window's DataContext must be a
                    // ColorConfigViewModel and the new frame's a PlayViewModel.
                    PlayViewModel _temp = this.selectedPlayFrame.DataContext as PlayViewModel;
                    // For example, selecting frame B while the colour window shows frame A leaves
                    // that window's view model holding B's Pi instead of A's.
                    temp.Pi = _temp.Pi;
                }

                // Same visibility gate as for the colour window, applied independently, so both
                // windows can be updated by one selection.
                if (this.MyVolumeConfigView != null && this.MyVolumeConfigView.IsVisible)
                {
                    VolumeConfigViewModel temp = this.MyVolumeConfigView.DataContext as VolumeConfigViewModel;
                    PlayViewModel _temp = this.selectedPlayFrame.DataContext as PlayViewModel;

                    // The volume window's view model now holds the newly selected frame's Pi.
                    temp.Pi = _temp.Pi;
                }

                // Notification comes after both windows are updated, so listeners see windows that
                // already follow the new frame.
                this.OnPropertyChanged("SelectedPlayFrame");

            }
        }

        public bool IsVideoProgramRunning
        {
            get
            {
                return this.isVideoProgramRunning;
            }
            set
            {
                // Announces the running state so controls bound to it update.
                this.isVideoProgramRunning = value;
                this.OnPropertyChanged("IsVideoProgramRunning");
            }
        }
        public ApplicationColorPlan CurrColorPlan
        {
            get
            {
                return this.winBtn8;
            }
            set
            {
                // Stores into winBtn8 but announces CurrColorPlan, the name bindings use.
                this.winBtn8 = value;
                this.OnPropertyChanged("CurrColorPlan");
            }
        }

        #endregion

        public ICommand LoadedCommand
        {
            get
            {
                // Built on first read and cached, so every binding to LoadedCommand shares one
                // instance wrapping Loaded.
                if (this.loadedCommand == null)
                    this.loadedCommand = new DelegateCommand(this.Loaded);
                return this.loadedCommand;
            }
        }

        public ICommand ClosingCommand
        {
            get
            {
                // The generic DelegateCommand<List<object>> form is used here, so Closing is wired
                // with a List<object> parameter type.
                if (this.closingCommand == null)
                    this.closingCommand = new DelegateCommand<List<object>>(this.Closing);
                return this.closingCommand;
            }
        }

        public ICommand OpenDeviceManagerWindowCommand
        {
            get
            {
                // Non-generic DelegateCommand wrapping OpenDeviceManagerWindow, built once and
                // reused.
                if (this.openDeviceManagerWindowCommand == null)
                    this.openDeviceManagerWindowCommand = new DelegateCommand(this.OpenDeviceManagerWindow);
                return this.openDeviceManagerWindowCommand;
            }
        }

        public ICommand OpenDvrTimingParameterSetWindowCommand
        {
            get
            {
                // Cached on first read like the others; wraps OpenDvrTimingParameterSetWindow.
                if (this.openDvrTimingParameterSetWindowCommand == null)
                    this.openDvrTimingParameterSetWindowCommand = new DelegateCommand(this.OpenDvrTimingParameterSetWindow);
                return this.openDvrTimingParameterSetWindowCommand;
            }
        }

        public ICommand ConnectOrDisconnectDeviceTreeViewItemCommand
        {
            get
            {
                // The List<object> form wraps ConnectOrDisconnectDeviceTreeViewItem, so one
                // command serves both connect and disconnect.
                if (this.connectOrDisconnectDeviceTreeViewItemCommand == null)
                    this.connectOrDisconnectDeviceTreeViewItemCommand = new DelegateCommand<List<object>>(this.ConnectOrDisconnectDeviceTreeViewItem);
                return this.connectOrDisconnectDeviceTreeViewItemCommand;
            }
        }

        public ICommand DeleteDeviceItemByMenuCommand
        {
            get
            {
                // Wraps DeleteDeviceItemByMenu with a List<object> parameter type, like the other
                // tree-item commands.
                if (this.deleteDeviceItemByMenuCommand == null)
                    this.deleteDeviceItemByMenuCommand = new DelegateCommand<List<object>>(this.DeleteDeviceItemByMenu);
                return this.deleteDeviceItemByMenuCommand;
            }
        }

        
        public ICommand MouseLeftButtonDownOnTreeViewItemCommand
        {
            get
            {
                // Wraps MouseLeftButtonDownOnTreeViewItem, built once on first read.
                if (this.mouseLeftButtonDownOnTreeViewItemCommand == null)
                    this.mouseLeftButtonDownOnTreeViewItemCommand = new DelegateCommand<List<object>>(this.MouseLeftButtonDownOnTreeViewItem);
                return this.mouseLeftButtonDownOnTreeViewItemCommand;
            }
        }

        public ICommand MouseRightButtonDownOnTreeViewItemCommand
        {
            get
            {
                // Right-button counterpart of the left-button tree item command, also
                // parameterised with List<object>.
                if (this.mouseRightButtonDownOnTreeViewItemCommand == null)
                    this.mouseRightButtonDownOnTreeViewItemCommand = new DelegateCommand<List<object>>(this.MouseRightButtonDownOnTreeViewItem);
                return this.mouseRightButtonDownOnTreeViewItemCommand;
            }
        }


        public ICommand SetChannelDefaultCodeStreamToMainCommand
        {
            get
            {
                // Wraps SetChannelDefaultCodeStreamToMain. It is one of three code-stream
                // commands, each with its own cached instance.
                if (this.setChannelDefaultCodeStreamToMainCommand == null)
                    this.setChannelDefaultCodeStreamToMainCommand = new DelegateCommand<List<object>>(this.SetChannelDefaultCodeStreamToMain);
                return this.setChannelDefaultCodeStreamToMainCommand;
            }
        }

        public ICommand SetChannelDefaultCodeStreamToSecondaryCIFCommand
        {
            get
            {
                // Wraps SetChannelDefaultCodeStreamToSecondaryCIF.
                if (this.setChannelDefaultCodeStreamToSecondaryCIFCommand == null)
                    this.setChannelDefaultCodeStreamToSecondaryCIFCommand = new DelegateCommand<List<object>>(this.SetChannelDefaultCodeStreamToSecondaryCIF);
                return this.setChannelDefaultCodeStreamToSecondaryCIFCommand;
            }
        }

        public ICommand SetChannelDefaultCodeStreamToSecondaryQCIFCommand
        {
            get
            {
                // Wraps SetChannelDefaultCodeStreamToSecondaryQCIF.
                if (this.setChannelDefaultCodeStreamToSecondaryQCIFCommand == null)
                    this.setChannelDefaultCodeStreamToSecondaryQCIFCommand = new DelegateCommand<List<object>>(this.SetChannelDefaultCodeStreamToSecondaryQCIF);
                return this.setChannelDefaultCodeStreamToSecondaryQCIFCommand;
            }
        }

        public ICommand PlayOrStopPlayChannelTreeViewItemCommand
        {
            get
            {
                // A single command wraps PlayOrStopPlayChannelTreeViewItem, so one binding covers
                // both play and stop.
                if (this.playOrStopPlayChannelTreeViewItemCommand == null)
                    this.playOrStopPlayChannelTreeViewItemCommand = new DelegateCommand<List<object>>(this.PlayOrStopPlayChannelTreeViewItem);
                return this.playOrStopPlayChannelTreeViewItemCommand;
            }
        }

        public ICommand OpenVideoManagerWindowCommand
        {
            get
            {
                // Unlike most window-opening commands here, this one uses the List<object> form.
                if (this.openVideoManagerWindowCommand == null)
                    this.openVideoManagerWindowCommand = new DelegateCommand<List<object>>(this.OpenVideoManagerWindow);
                return this.openVideoManagerWindowCommand;
            }
        }

        public ICommand OpenUserManagerWindowCommand
        {
            get
            {
                // Non-generic command wrapping OpenUserManagerWindow.
                if (this.openUserManagerWindowCommand == null)
                    this.openUserManagerWindowCommand = new DelegateCommand(this.OpenUserManagerWindow);
                return this.openUserManagerWindowCommand;
            }
        }

        public ICommand OpenTaskScheduleWindowCommand
        {
            get
            {
                // Non-generic command wrapping OpenTaskScheduleWindow.
                if (this.openTaskScheduleWindowCommand == null)
                    this.openTaskScheduleWindowCommand = new DelegateCommand(this.OpenTaskScheduleWindow);
                return this.openTaskScheduleWindowCommand;
            }
        }


        public ICommand OpenMenuCommand
        {
            get
            {
                // Wraps OpenMenu with a List<object> parameter type.
                if (this.openMenuCommand == null)
                    this.openMenuCommand = new DelegateCommand<List<object>>(this.OpenMenu);
                return this.openMenuCommand;
            }
        }

        public ICommand OpenSurveillanceTaskScheduleMenuCommand
        {
            get
            {
                // Wraps OpenSurveillanceTaskScheduleMenu, built once.
                if (this.openSurveillanceTaskScheduleMenuCommand == null)
                    this.openSurveillanceTaskScheduleMenuCommand = new DelegateCommand<List<object>>(this.OpenSurveillanceTaskScheduleMenu);
                return this.openSurveillanceTaskScheduleMenuCommand;
            }
        }

        public ICommand LockWindowCommand
        {
            get
            {
                // Non-generic command wrapping LockWindow.
                if (this.lockWindowCommand == null)
                    this.lockWindowCommand = new DelegateCommand(this.LockWindow);
                return this.lockWindowCommand;
            }
        }

        public ICommand OpenModifyPasswordWindowCommand
        {
            get
            {
                // Non-generic command wrapping OpenModifyPasswordWindow.
                if (this.openModifyPasswordWindowCommand == null)
                    this.openModifyPasswordWindowCommand = new DelegateCommand(this.OpenModifyPasswordWindow);
                return this.openModifyPasswordWindowCommand;
            }
        }

        public ICommand OpenQueryingLogWindowCommand
        {
            get
            {
                // Non-generic command wrapping OpenQueryingLogWindow.
                if (this.openQueryingLogWindowCommand == null)
                    this.openQueryingLogWindowCommand = new DelegateCommand(this.OpenQueryingLogWindow);
                return this.openQueryingLogWindowCommand;
            }
        }

        public ICommand ModifyChannelNameCommand
        {
            get
            {
                // Wraps ModifyChannelName with a List<object> parameter type.
                if (this.modifyChannelNameCommand == null)
                    this.modifyChannelNameCommand = new DelegateCommand<List<object>>(this.ModifyChannelName);
                return this.modifyChannelNameCommand;
            }
        }

        public ICommand RunSurveillanceScheduleCommand
        {
            get
            {
                // The run and stop schedule commands are separate cached instances with the same
                // List<object> parameter type.
                if (this.runSurveillanceScheduleCommand == null)
                    this.runSurveillanceScheduleCommand = new DelegateCommand<List<object>>(this.RunSurveillanceSchedule);
                return this.runSurveillanceScheduleCommand;
            }
        }

        public ICommand StopRunSurveillanceScheduleCommand
        {
            get
            {
                // Stop counterpart of RunSurveillanceScheduleCommand.
                if (this.stopRunSurveillanceScheduleCommand == null)
                    this.stopRunSurveillanceScheduleCommand = new DelegateCommand<List<object>>(this.StopRunSurveillanceSchedule);
                return this.stopRunSurveillanceScheduleCommand;
            }
        }

        public ICommand RunSurveillanceTaskCommand
        {
            get
            {
                // The task commands follow the same run/stop pairing as the schedule commands.
                if (this.runSurveillanceTaskCommand == null)
                    this.runSurveillanceTaskCommand = new DelegateCommand<List<object>>(this.RunSurveillanceTask);
                return this.runSurveillanceTaskCommand;
            }
        }

        public ICommand StopRunSurveillanceTaskCommand
        {
            get
            {
                // Stop counterpart of RunSurveillanceTaskCommand.
                if (this.stopRunSurveillanceTaskCommand == null)
                    this.stopRunSurveillanceTaskCommand = new DelegateCommand<List<object>>(this.StopRunSurveillanceTask);
                return this.stopRunSurveillanceTaskCommand;
            }
        }

        public ICommand PauseRunningSurveillanceTaskOrScheduleCommand
        {
            get
            {
                // A single pause command serves both tasks and schedules.
                if (this.pauseRunningSurveillanceTaskOrScheduleCommand == null)
                    this.pauseRunningSurveillanceTaskOrScheduleCommand = new DelegateCommand<List<object>>(this.PauseRunningSurveillanceTaskOrSchedule);
                return this.pauseRunningSurveillanceTaskOrScheduleCommand;
            }
        }

        public ICommand ContinueRunningSurveillanceTaskOrScheduleCommand
        {
            get
            {
                // Resume counterpart of the pause command, also shared by tasks and schedules.
                if (this.continueRunningSurveillanceTaskOrScheduleCommand == null)
                    this.continueRunningSurveillanceTaskOrScheduleCommand = new DelegateCommand<List<object>>(this.ContinueRunningSurveillanceTaskOrSchedule);
                return this.continueRunningSurveillanceTaskOrScheduleCommand;
            }
        }

        public ICommand UpPTZMouseLeftButtonDownCommand
        {
            get
            {
                // Wraps UpPTZMouseLeftButtonDown with the List<object> form.
                if (this.upPTZMouseLeftButtonDownCommand == null)
                    this.upPTZMouseLeftButtonDownCommand = new DelegateCommand<List<object>>(this.UpPTZMouseLeftButtonDown);
                return this.upPTZMouseLeftButtonDownCommand;
            }
        }

        public ICommand DownPTZMouseLeftButtonDownCommand
        {
            get
            {
                // Uses the non-generic DelegateCommand, whereas the up command uses
                // DelegateCommand<List<object>>.
                if (this.downPTZMouseLeftButtonDownCommand == null)
                    this.downPTZMouseLeftButtonDownCommand = new DelegateCommand(this.DownPTZMouseLeftButtonDown);
                return this.downPTZMouseLeftButtonDownCommand;
            }
        }

        public ICommand LeftPTZMouseLeftButtonDownCommand
        {
            get
            {
                // Also non-generic, like the down command, and cached on first read.
                if (this.leftPTZMouseLeftButtonDownCommand == null)
                    this.leftPTZMouseLeftButtonDownCommand = new DelegateCommand(this.LeftPTZMouseLeftButtonDown);
                return this.leftPTZMouseLeftButtonDownCommand;
            }
        }
    }
    
}
