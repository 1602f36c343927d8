namespace SurveillanceSystem.Types
{
    /// <summary>
    /// 日志类型
    /// </summary>
    public enum LogType
    {
        /// <summary>
        /// 设备配置
        /// </summary>
        DeviceConfig = 1,
        /// <summary>
        /// 修改通道名称
        /// </summary>
        ModifyChannelName,
        /// <summary>
        /// 开始布控
        /// </summary>
        StartSurveillanceTaskSchedule,
        /// <summary>
        /// 停止布控
        /// </summary>
        StopSurveillanceTaskSchedule,
        /// <summary>
        /// 设备登录
        /// </summary>
        DeviceLogin,
        /// <summary>
        /// 重启设备
        /// </summary>
        RestartDevice,
        /// <summary>
        /// 设备掉线
        /// </summary>
        DeviceOffLine,
        /// <summary>
        /// 设备登出
        /// </summary>
        DeviceLogout,
        /// <summary>
        /// 开始录像
        /// </summary>
        StartRecordVideoSchedule,
        /// <summary>
        /// 停止录像
        /// </summary>
        StopRecordVideoSchedule,
        /// <summary>
        /// 用户登录
        /// </summary>
        UserLogin,
        /// <summary>
        /// 用户登出
        /// </summary>
        UserLogout,
        /// <summary>
        /// 修改配置
        /// </summary>
        ModifyConfiguration,
        /// <summary>
        /// 修改密码
        /// </summary>
        ModifyPassword,
        /// <summary>
        /// 动态检测报警
        /// </summary>
        DynamicDetection,// 动态检测

        /// <summary>
        /// 视频丢失报警
        /// </summary>
        VideoLoss,            // 视频丢失

        /// <summary>
        /// 视频遮挡报警
        /// </summary>
        VideoShading,        // 视频遮挡

        /// <summary>
        /// 外部报警
        /// </summary>
        OutsideAlarm,        // 外部报警

        /// <summary>
        /// 其他报警
        /// </summary>
        OtherAlarm,

        // 无
        None 
    }
}
