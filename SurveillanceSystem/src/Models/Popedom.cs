/*
 * Holds one role's permission set: an integer ID plus fourteen boolean flags, each gating one
 * feature area such as device management, PTZ control or user configuration. Every property is a
 * plain get/set with no OnPropertyChanged call, so a view bound to these flags does not refresh
 * when they change after binding. The parameterless constructor yields a role with ID 0 and every
 * flag false. The fifteen-argument constructor sets everything at once, positionally.
 */
using System.Text;
using System.Windows;

namespace SurveillanceSystem.Models
{
    public class Popedom : ModelBase //用户权限
    {
        /// <summary>
        /// Role ID, as the property summary says; the parameterless constructor leaves it at 0.
        /// </summary>
        private int id;
        private bool deviceManage;
        private bool systemConfig;
        private bool recordVideoConfig;
        private bool deviceConfig;
        private bool mapConfig;
        private bool taskScheduleConfig;
        private bool decodeCardConfig;
        private bool ptzControl;
        /// <summary>
        /// 报警录像设置-报警录像权限
        /// </summary>
        private bool alarmVideoRecordConfig;
        /// <summary>
        /// Gates user configuration; like the other flags it is false unless a caller sets it.
        /// </summary>
        private bool userConfig;
        /// <summary>
        /// 设备报警-报警输出&报警联动
        /// </summary>
        private bool alarmConfig;
        /// <summary>
        /// Kept separate from decodeCardConfig and softDecodeServer, so each of the three can be
        /// granted on its own.
        /// </summary>
        private bool decoder;
        private bool softDecodeServer;
        private bool expandScreenManage;//扩展屏管理权限

        /// <summary>
        /// 角色ID
        /// </summary>
        public int ID
        {
            get { return id; }
            set { id = value; }
        }
        public bool DeviceManage
        {
            get { return deviceManage; }
            set { deviceManage = value; }
        }
        public bool SystemConfig
        {
            get { return systemConfig; }
            set { systemConfig = value; }
        }
        /// <summary>
        /// 准实时录像
        /// </summary>
        public bool RecordVideoConfig
        {
            get { return recordVideoConfig; }
            set { recordVideoConfig = value; }
        }
        /// <summary>
        /// 设备配置权限
        /// </summary>
        public bool DeviceConfig
        {
            get { return deviceConfig; }
            set { deviceConfig = value; }
        }
        public bool MapConfig
        {
            get { return mapConfig; }
            set { mapConfig = value; }
        }
        /// <summary>
        /// 任务计划配置
        /// </summary>
        public bool TaskScheduleConfig
        {
            get { return taskScheduleConfig; }
            set { taskScheduleConfig = value; }
        }
        /// <summary>
        /// 解码卡配置
        /// </summary>
        public bool DecodeCardConfig
        {
            get { return decodeCardConfig; }
            set { decodeCardConfig = value; }
        }
        /// <summary>
        /// 云台控制
        /// </summary>
        public bool PtzControl
        {
            get { return ptzControl; }
            set { ptzControl = value; }
        }
        /// <summary>
        /// 报警录像设置
        /// </summary>
        public bool AlarmVideoRecordConfig
        {
            get { return alarmVideoRecordConfig; }
            set { alarmVideoRecordConfig = value; }
        }
        public bool UserConfig
        {
            get { return userConfig; }
            set { userConfig = value; }
        }
        /// <summary>
        /// 设备报警-报警输出&报警联动
        /// </summary>
        public bool AlarmConfig
        {
            get { return alarmConfig; }
            set { alarmConfig = value; }
        }
        /// <summary>
        /// 解码上墙
        /// </summary>
        public bool Decoder
        {
            get { return decoder; }
            set { decoder = value; }
        }
        /// <summary>
        /// 软解码服务权限
        /// </summary>
        public bool SoftDecodeServer
        {
            get { return softDecodeServer; }
            set { softDecodeServer = value; }
        }
        /// <summary>
        /// 扩展屏管理
        /// </summary>
        public bool ExpandScreenManage
        {
            get { return expandScreenManage; }
            set { expandScreenManage = value; }
        }
        /// <summary>
        /// Deny-by-default role: ID 0 and all fourteen flags false. These assignments match the
        /// values the fields already have after construction, so the result is the same with or
        /// without them.
        /// </summary>
        public Popedom()
        {
            ID = 0;
            DeviceManage = false;
            SystemConfig = false;
            RecordVideoConfig = false;
            DeviceConfig = false;
            MapConfig = false;
            TaskScheduleConfig = false;
            DecodeCardConfig = false;
            PtzControl = false;
            AlarmVideoRecordConfig = false;
            UserConfig = false;
            AlarmConfig = false;
            Decoder = false;
            SoftDecodeServer = false;
            ExpandScreenManage = false;
        }
        /// <summary>
        /// Arguments are positional and, apart from id, all bool, in the same order as the fields
        /// are declared. Swapping two of them still compiles but grants the wrong permission, so
        /// keep callers in this order when adding a flag.
        /// </summary>
        public Popedom(
            int  id,
            bool deviceManage,
            bool systemConfig,
            bool recordVideoConfig,
            bool deviceConfig,
            bool mapConfig,
            bool taskScheduleConfig,
            bool decodeCardConfig,
            bool ptzControl,
            bool alarmVideoRecordConfig,
            bool userConfig,
            bool alarmConfig,
            bool decoder,
            bool softDecodeServer,
            bool expandScreenManage)
        {
            // Assigns through the properties; their setters only store the value, so this has the
            // same effect as writing the fields directly.
            ID = id;
            DeviceManage = deviceManage;
            SystemConfig = systemConfig;
            RecordVideoConfig = recordVideoConfig;
            DeviceConfig = deviceConfig;
            MapConfig = mapConfig;
            TaskScheduleConfig = taskScheduleConfig;
            DecodeCardConfig = decodeCardConfig;
            PtzControl = ptzControl;
            AlarmVideoRecordConfig = alarmVideoRecordConfig;
            UserConfig = userConfig;
            AlarmConfig = alarmConfig;
            Decoder = decoder;
            SoftDecodeServer = softDecodeServer;
            ExpandScreenManage = expandScreenManage;
        }
     
    }
}
