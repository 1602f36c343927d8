namespace SurveillanceSystem.Types
{
    /// <summary>
    /// 主播放窗口的分屏样式
    /// </summary>
    public enum MainPlayFrameStyleType
    {
        /// <summary>
        /// 未设置
        /// </summary>
        None,
        /// <summary>
        /// 1画面
        /// </summary>
        A,
        /// <summary>
        /// 4画面
        /// </summary>
        B,
        /// <summary>
        /// 6画面
        /// </summary>
        C,
        /// <summary>
        /// 7画面
        /// </summary>
        D,
        /// <summary>
        /// 8画面
        /// </summary>
        E,
        /// <summary>
        /// 9画面
        /// </summary>
        F,
        /// <summary>
        /// 13画面
        /// </summary>
        G,
        /// <summary>
        /// 16画面
        /// </summary>
        H,
        /// <summary>
        /// 20画面
        /// </summary>
        I,
        /// <summary>
        /// 25画面
        /// </summary>
        J,
        /// <summary>
        /// 36画面
        /// </summary>
        K,
        /// <summary>
        /// 49画面
        /// </summary>
        L,
        /// <summary>
        /// 64画面
        /// </summary>
        M
    }
}
