namespace SurveillanceSystem.Types
{
    /// <summary>
    /// 设备制造商类型
    /// </summary>
    public enum Manufacturers
    {
        /// <summary>
        /// TALDAREN
        /// </summary>
        TALDAREN = 0,
        /// <summary>
        /// 海康威视
        /// </summary>
        HIKVISION,
        /// <summary>
        /// 大华
        /// </summary>
        DAHUA
    }
}
