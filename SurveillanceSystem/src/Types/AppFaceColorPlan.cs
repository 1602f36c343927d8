namespace SurveillanceSystem.Types
{
    /// <summary>
    /// 网页皮肤类型
    /// </summary>
    public enum AppFaceColorPlan
    {
        /// <summary>
        /// 蓝色风格
        /// </summary>
        BLUE_FACE_PLAN,
        /// <summary>
        /// 黄色风格
        /// </summary>
        YELLOW_FACE_PLAN
    }

    /// <summary>
    /// These run in parallel to AppFaceColorPlan, blue then yellow, but nothing shown links them.
    /// </summary>
    public enum FaceStyleEnum
    {
        SELECT_FACESTYLE_BLUE,
        SELECT_FACESTYLE_YELLOW
    }
}
