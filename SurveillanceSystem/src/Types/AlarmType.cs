namespace SurveillanceSystem.Types
{
    public enum AlarmType
    {
        /// <summary>
        /// Values match the Chinese labels; None = 0 is the default of an unset field.
        /// </summary>
        None = 0,            // 无
        DynamicDetection = 1,   // 动态检测
        VideoLoss = 2,            // 视频丢失
        VideoShading = 3,        // 视频遮挡
        OutsideAlarm = 4,        // 外部报警
        Other = 5              // 其他
    }
}
