namespace SurveillanceSystem.Types
{
    /// <summary>
    /// TALDAREN设备报警类型
    /// </summary>
    public enum TALDARENAlarmTypeValue
    {
        /// <summary>
        /// The alarm type the TALDAREN alarm callback receives. The values count from 0 in the
        /// declared order, so do not reorder the members.
        /// </summary>
        TALDAREN_ALARM_VIDEOLOSS = 0,       //视频丢失
        TALDAREN_ALARM_VIDEOCOVERED,        //视频遮挡
        TALDAREN_ALARM_MOTIONDETECT,        //移动侦测
        TALDAREN_ALARM_HDTEMPHIGH,          //硬盘温度过高
        TALDAREN_ALARM_HDDAPPEAR            //按外部报警处理
    }
}
