namespace SurveillanceSystem.Types
{
    /// <summary>
    /// 登录方式
    /// </summary>
    public enum LoginStyle
    {
        /// <summary>
        /// 正常登录
        /// </summary>
        NORMAL = 0,

        /// <summary>
        /// 穿透登录
        /// </summary>
        NAT_THROW
    }
}
