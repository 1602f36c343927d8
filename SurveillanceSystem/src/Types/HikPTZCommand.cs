namespace SurveillanceSystem.Types
{
    /// <summary>
    /// 海康云台控制命令
    /// </summary>
    public enum HikPTZCommand
    {
        /// <summary>
        /// Fixed command codes of the HIKVISION PTZ calls. The preset codes go to
        /// NET_DVR_PTZPreset, the others to NET_DVR_PTZControlWithSpeed.
        /// </summary>
        SET_PRESET = 8,         //设置预置点
        TILT_UP = 21,           //云台上仰
        TILT_DOWN = 22,         //云台下俯
        PAN_LEFT = 23,          //云台左转
        PAN_RIGHT = 24,         //云台右转
        UP_LEFT = 25,           //云台上仰和左转
        UP_RIGHT = 26,          //云台上仰和右转
        DOWN_LEFT = 27,         //云台下俯和左转
        DOWN_RIGHT = 28,        //云台下俯和右转
        GOTO_PRESET = 39        //转到预置点
    }
}
