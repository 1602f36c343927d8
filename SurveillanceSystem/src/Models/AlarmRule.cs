/*
 * Holds a user's alarm settings as a bindable model: a master arming switch, arming switches for
 * motion detection, video loss, video masking and external input alarms with one
 * AlarmTypeAlarmRule for each, an output device and monitor, a log size limit and output text
 * settings. Every property except ID and UserID raises PropertyChanged through OnPropertyChanged
 * when set, so bound views refresh. Three constructors build it from defaults, from every value,
 * or as a copy of another rule that gets new AlarmTypeAlarmRule objects while sharing the Device
 * and Channel references.
 */
namespace SurveillanceSystem.Models
{
    /// <summary>
    /// 报警规则
    /// </summary>
    public class AlarmRule:ModelBase
    {
        /// <summary>
        /// 是否启用报警布防
        /// </summary>
        private bool enableAlarmArming;

        /// <summary>
        /// 输出到设备
        /// </summary>
        private bool isOutputToDevice;

        /// <summary>
        /// 输出设备
        /// </summary>
        private Device outputDevice;

        /// <summary>
        /// 输出监视器
        /// </summary>
        private Channel outputMonitor;

        /// <summary>
        /// 报警日志最大条数
        /// </summary>
        private int maxAlarmLogNumber;

        /// <summary>
        /// 向报警日志添加已经撤防的报警信息
        /// </summary>
        private bool isAddUnarmingAlarmToAlarmLog;

        /// <summary>
        /// 启用视频移动侦测布防
        /// </summary>
        private bool enableDynamicDetectionArming;

        /// <summary>
        /// 启用视频丢失报警布防
        /// </summary>
        private bool enableVideoLossArming;

        /// <summary>
        /// 启用视频遮挡报警布防
        /// </summary>
        private bool enableVideoShadingArming;

        /// <summary>
        /// 启用外部输入报警布防
        /// </summary>
        private bool enableOutsideAlarmArming;

        /// <summary>
        /// 视频移动侦测报警规则
        /// </summary>
        private AlarmTypeAlarmRule dynamicDetectionAlarmRule;

        /// <summary>
        /// 视频丢失报警规则
        /// </summary>
        private AlarmTypeAlarmRule videoLossAlarmRule;

        /// <summary>
        /// 视频遮挡报警规则
        /// </summary>
        private AlarmTypeAlarmRule videoShadingAlarmRule;

        /// <summary>
        /// 外部输入报警规则
        /// </summary>
        private AlarmTypeAlarmRule outsideAlarmAlarmRule;

        /// <summary>
        /// 报警信息输出格式
        /// </summary>
        private string alarmInfoOutputFormat;

        /// <summary>
        /// 启用其他类型报警输出信息
        /// </summary>
        private bool enableOtherAlarmTypeAlarmInfoOutput;

        /// <summary>
        /// 报警输出附加信息
        /// </summary>
        private string otherAlarmTypeAlarmInfoOutputAdditionalInfo;

        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// UserID
        /// </summary>
        public int UserID { get; set; }

        #region Property Segment

        /// <summary>
        /// 是否启用报警布防
        /// </summary>
        public bool EnableAlarmArming
        {
            get
            {
                return enableAlarmArming;
            }
            set
            {
                enableAlarmArming = value;
                // The string passed to OnPropertyChanged must match the property name exactly, or
                // bindings to EnableAlarmArming will not refresh; the same holds for every setter
                // below.
                OnPropertyChanged("EnableAlarmArming");
            }
        }

        /// <summary>
        /// 输出到设备
        /// </summary>
        public bool IsOutputToDevice
        {
            get
            {
                return isOutputToDevice;
            }
            set
            {
                // Only the flag changes; OutputDevice and OutputMonitor keep their values whether
                // it is true or false.
                isOutputToDevice = value;
                OnPropertyChanged("IsOutputToDevice");
            }
        }

        /// <summary>
        /// 输出设备
        /// </summary>
        public Device OutputDevice
        {
            get
            {
                return outputDevice;
            }
            set
            {
                // The reference is stored as given, and null is allowed, as the parameterless
                // constructor shows.
                outputDevice = value;
                OnPropertyChanged("OutputDevice");
            }
        }

        /// <summary>
        /// 输出监视器
        /// </summary>
        public Channel OutputMonitor
        {
            get
            {
                return outputMonitor;
            }
            set
            {
                // Setting the monitor leaves OutputDevice untouched; the two are assigned
                // independently.
                outputMonitor = value;
                OnPropertyChanged("OutputMonitor");
            }
        }

        /// <summary>
        /// 报警日志最大条数
        /// </summary>
        public int MaxAlarmLogNumber
        {
            get
            {
                return maxAlarmLogNumber;
            }
            set
            {
                // Any int is accepted with no range check, zero and negatives included.
                maxAlarmLogNumber = value;
                OnPropertyChanged("MaxAlarmLogNumber");
            }
        }

        /// <summary>
        /// 向报警日志添加已经撤防的报警信息
        /// </summary>
        public bool IsAddUnarmingAlarmToAlarmLog
        {
            get
            {
                return isAddUnarmingAlarmToAlarmLog;
            }
            set
            {
                isAddUnarmingAlarmToAlarmLog = value;
                OnPropertyChanged("IsAddUnarmingAlarmToAlarmLog");
            }
        }

        /// <summary>
        /// 启用视频移动侦测布防
        /// </summary>
        public bool EnableDynamicDetectionArming
        {
            get
            {
                return enableDynamicDetectionArming;
            }
            set
            {
                // The four per-type arming flags are stored independently of EnableAlarmArming;
                // this class never combines them.
                enableDynamicDetectionArming = value;
                OnPropertyChanged("EnableDynamicDetectionArming");
            }
        }

        /// <summary>
        /// 启用视频丢失报警布防
        /// </summary>
        public bool EnableVideoLossArming
        {
            get
            {
                return enableVideoLossArming;
            }
            set
            {
                enableVideoLossArming = value;
                OnPropertyChanged("EnableVideoLossArming");
            }
        }

        /// <summary>
        /// 启用视频遮挡报警布防
        /// </summary>
        public bool EnableVideoShadingArming
        {
            get
            {
                return enableVideoShadingArming;
            }
            set
            {
                enableVideoShadingArming = value;
                OnPropertyChanged("EnableVideoShadingArming");
            }
        }

        /// <summary>
        /// 启用外部输入报警布防
        /// </summary>
        public bool EnableOutsideAlarmArming
        {
            get
            {
                return enableOutsideAlarmArming;
            }
            set
            {
                enableOutsideAlarmArming = value;
                OnPropertyChanged("EnableOutsideAlarmArming");
            }
        }

        /// <summary>
        /// 视频移动侦测报警规则
        /// </summary>
        public AlarmTypeAlarmRule DynamicDetectionAlarmRule
        {
            get
            {
                return dynamicDetectionAlarmRule;
            }
            set
            {
                // Only replacing the whole rule raises DynamicDetectionAlarmRule's notification;
                // changing a property inside the held object does not go through this setter.
                dynamicDetectionAlarmRule = value;
                OnPropertyChanged("DynamicDetectionAlarmRule");
            }
        }

        /// <summary>
        /// 视频丢失报警规则
        /// </summary>
        public AlarmTypeAlarmRule VideoLossAlarmRule
        {
            get
            {
                return videoLossAlarmRule;
            }
            set
            {
                // Null is allowed here and in the other three type rule properties; the
                // parameterless constructor leaves all four null.
                videoLossAlarmRule = value;
                OnPropertyChanged("VideoLossAlarmRule");
            }
        }

        /// <summary>
        /// 视频遮挡报警规则
        /// </summary>
        public AlarmTypeAlarmRule VideoShadingAlarmRule
        {
            get
            {
                return videoShadingAlarmRule;
            }
            set
            {
                videoShadingAlarmRule = value;
                OnPropertyChanged("VideoShadingAlarmRule");
            }
        }

        /// <summary>
        /// 外部输入报警规则
        /// </summary>
        public AlarmTypeAlarmRule OutsideAlarmAlarmRule
        {
            get
            {
                return outsideAlarmAlarmRule;
            }
            set
            {
                // Replacing any of the four type rules raises only that property's notification,
                // not one for the AlarmRule as a whole.
                outsideAlarmAlarmRule = value;
                OnPropertyChanged("OutsideAlarmAlarmRule");
            }
        }

        /// <summary>
        /// 报警信息输出格式
        /// </summary>
        public string AlarmInfoOutputFormat
        {
            get
            {
                return alarmInfoOutputFormat;
            }
            set
            {
                // The format text is stored verbatim, without checking its content.
                alarmInfoOutputFormat = value;
                OnPropertyChanged("AlarmInfoOutputFormat");
            }
        }

        /// <summary>
        /// 启用其他类型报警输出信息
        /// </summary>
        public bool EnableOtherAlarmTypeAlarmInfoOutput
        {
            get
            {
                return enableOtherAlarmTypeAlarmInfoOutput;
            }
            set
            {
                enableOtherAlarmTypeAlarmInfoOutput = value;
                OnPropertyChanged("EnableOtherAlarmTypeAlarmInfoOutput");
            }
        }

        /// <summary>
        /// 报警输出附加信息
        /// </summary>
        public string OtherAlarmTypeAlarmInfoOutputAdditionalInfo
        {
            get
            {
                return otherAlarmTypeAlarmInfoOutputAdditionalInfo;
            }
            set
            {
                // The text is kept even while EnableOtherAlarmTypeAlarmInfoOutput is false; the
                // flag and the text are set independently.
                otherAlarmTypeAlarmInfoOutputAdditionalInfo = value;
                OnPropertyChanged("OtherAlarmTypeAlarmInfoOutputAdditionalInfo");
            }
        }
        #endregion

        /// <summary>
        /// 构造器，构造一个报警规则
        /// </summary>
        public AlarmRule()
        {
            // ID and UserID start at -1 and are auto-properties, so setting them raises no
            // notification; every other value below goes through its property and raises one.
            ID = -1;
            UserID = -1;
            // Arming starts on for the master switch and all four alarm types, while device
            // output, logging of unarmed alarms and extra info output start off.
            EnableAlarmArming = true;
            IsOutputToDevice = false;
            OutputDevice = null;
            OutputMonitor = null;
            MaxAlarmLogNumber = 1000;
            IsAddUnarmingAlarmToAlarmLog = false;
            EnableDynamicDetectionArming = true;
            EnableVideoLossArming = true;
            EnableVideoShadingArming = true;
            EnableOutsideAlarmArming = true;
            // The type rules start null, so code reading them after this constructor has to handle
            // null.
            DynamicDetectionAlarmRule = null;
            VideoLossAlarmRule = null;
            VideoShadingAlarmRule = null;
            OutsideAlarmAlarmRule = null;
            // Both texts start as empty strings rather than null.
            AlarmInfoOutputFormat = string.Empty;
            EnableOtherAlarmTypeAlarmInfoOutput = false;
            OtherAlarmTypeAlarmInfoOutputAdditionalInfo = string.Empty;
        }

        /// <summary>
        /// 构造器, 使用参数构造报警规则
        /// </summary>
        /// <param name="enableAlarmArming">启用报警布防</param>
        /// <param name="isOutputToDevice">输出到设备</param>
        /// <param name="outputDevice">输出设备</param>
        /// <param name="outputMonitor">输出监视器</param>
        /// <param name="maxAlarmLogNumber">报警日志最大条数</param>
        /// <param name="isAddUnarmingAlarmToAlarmLog">向报警日志添加已经撤防的报警信息</param>
        /// <param name="enableDynamicDetectionArming">启用视频移动侦测布防</param>
        /// <param name="enableVideoLossArming">启用视频丢失报警布防</param>
        /// <param name="enableVideoShadingArming">启用视频遮挡报警布防</param>
        /// <param name="enableOutsideAlarmArming">启用外部输入报警布防</param>
        /// <param name="dynamicDetectionAlarmRule">视频移动侦测报警规则</param>
        /// <param name="videoLossAlarmRule">视频丢失报警规则</param>
        /// <param name="videoShadingAlarmRule">视频遮挡报警规则</param>
        /// <param name="outsideAlarmAlarmRule">外部报警规则</param>
        /// <param name="alarmInfoOutputFormat">报警信息输出格式</param>
        /// <param name="enableOtherAlarmTypeAlarmInfoOutput">启用其他类型报警输出信息</param>
        /// <param name="otherAlarmTypeAlarmInfoOutputAdditionalInfo">报警输出附加信息</param>
        public AlarmRule(int id,int userID,bool enableAlarmArming, bool isOutputToDevice, Device outputDevice, Channel outputMonitor,
            int maxAlarmLogNumber, bool isAddUnarmingAlarmToAlarmLog, bool enableDynamicDetectionArming, bool enableVideoLossArming,
            bool enableVideoShadingArming, bool enableOutsideAlarmArming, AlarmTypeAlarmRule dynamicDetectionAlarmRule, AlarmTypeAlarmRule videoLossAlarmRule,
            AlarmTypeAlarmRule videoShadingAlarmRule, AlarmTypeAlarmRule outsideAlarmAlarmRule, string alarmInfoOutputFormat, bool enableOtherAlarmTypeAlarmInfoOutput,
            string otherAlarmTypeAlarmInfoOutputAdditionalInfo)
        {
            // Every argument is stored as given, null references included, with no defaults or
            // validation.
            ID = id;
            UserID = userID;
            EnableAlarmArming = enableAlarmArming;
            // The order of these assignments does not matter, because no setter in this class
            // reads or changes another property.
            IsOutputToDevice = isOutputToDevice;
            OutputDevice = outputDevice;
            OutputMonitor = outputMonitor;
            MaxAlarmLogNumber = maxAlarmLogNumber;
            IsAddUnarmingAlarmToAlarmLog = isAddUnarmingAlarmToAlarmLog;
            EnableDynamicDetectionArming = enableDynamicDetectionArming;
            EnableVideoLossArming = enableVideoLossArming;
            EnableVideoShadingArming = enableVideoShadingArming;
            EnableOutsideAlarmArming = enableOutsideAlarmArming;
            DynamicDetectionAlarmRule = dynamicDetectionAlarmRule;
            VideoLossAlarmRule = videoLossAlarmRule;
            VideoShadingAlarmRule = videoShadingAlarmRule;
            OutsideAlarmAlarmRule = outsideAlarmAlarmRule;
            // alarmInfoOutputFormat may be null here, unlike the empty default of the
            // parameterless constructor.
            AlarmInfoOutputFormat = alarmInfoOutputFormat;
            EnableOtherAlarmTypeAlarmInfoOutput = enableOtherAlarmTypeAlarmInfoOutput;
            OtherAlarmTypeAlarmInfoOutputAdditionalInfo = otherAlarmTypeAlarmInfoOutputAdditionalInfo;
        }

        /// <summary>
        /// 构造器，使用一个已经存在的报警规则构造
        /// </summary>
        /// <param name="alarmRule">已经存在的报警规则</param>
        public AlarmRule(AlarmRule alarmRule)
        {
            // alarmRule must not be null, or reading its first property throws
            // NullReferenceException.
            ID = alarmRule.ID;
            UserID = alarmRule.UserID;
            EnableAlarmArming = alarmRule.EnableAlarmArming;
            IsOutputToDevice = alarmRule.IsOutputToDevice;
            // The Device and Channel references are shared with the source rather than duplicated,
            // so the copy points at the same objects.
            OutputDevice = alarmRule.OutputDevice;
            OutputMonitor = alarmRule.OutputMonitor;
            // MaxAlarmLogNumber and the boolean switches are value types, so the copy can change
            // them without affecting the source.
            MaxAlarmLogNumber = alarmRule.MaxAlarmLogNumber;
            IsAddUnarmingAlarmToAlarmLog = alarmRule.IsAddUnarmingAlarmToAlarmLog;
            EnableDynamicDetectionArming = alarmRule.EnableDynamicDetectionArming;
            EnableVideoLossArming = alarmRule.EnableVideoLossArming;
            EnableVideoShadingArming = alarmRule.EnableVideoShadingArming;
            EnableOutsideAlarmArming = alarmRule.EnableOutsideAlarmArming;
            // Each type rule is rebuilt with AlarmTypeAlarmRule's constructor, so the copy holds
            // its own AlarmTypeAlarmRule instances rather than the source's.
            DynamicDetectionAlarmRule = new AlarmTypeAlarmRule(alarmRule.DynamicDetectionAlarmRule);
            VideoLossAlarmRule = new AlarmTypeAlarmRule(alarmRule.VideoLossAlarmRule);
            VideoShadingAlarmRule = new AlarmTypeAlarmRule(alarmRule.VideoShadingAlarmRule);
            OutsideAlarmAlarmRule = new AlarmTypeAlarmRule(alarmRule.OutsideAlarmAlarmRule);
            // Strings can be shared with the source because .NET strings are immutable.
            AlarmInfoOutputFormat = alarmRule.AlarmInfoOutputFormat;
            EnableOtherAlarmTypeAlarmInfoOutput = alarmRule.EnableOtherAlarmTypeAlarmInfoOutput;
            OtherAlarmTypeAlarmInfoOutputAdditionalInfo = alarmRule.OtherAlarmTypeAlarmInfoOutputAdditionalInfo;
        }
    }
}
