namespace SurveillanceSystem.Types
{
    /// <summary>
    /// 设备轮巡检查状态
    /// </summary>
    public enum CheckPollingState
    {
        /// <summary>
        /// 停止
        /// </summary>
        Stop,
        /// <summary>
        /// 正常
        /// </summary>
        Normal,
        /// <summary>
        /// 错误
        /// </summary>
        Error
    }
}
