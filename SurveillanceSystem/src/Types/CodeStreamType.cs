namespace SurveillanceSystem.Types
{
    /// <summary>
    /// 码流样式
    /// </summary>
    public enum CodeStreamType
    {
        /// <summary>
        /// 主码流
        /// </summary>
        Main = 0,
        /// <summary>
        /// 子码流QCIF
        /// </summary>
        SecondaryQCIF,
        /// <summary>
        /// 子码流CIF
        /// </summary>
        SecondaryCIF
    }
}
