/*
 * Here DYNAMIC_DETECTION is 1, while NewDefinePollingAlarmType gives 1 to VIDEO_LOST.
 */
namespace SurveillanceSystem.Types
{
    public enum DefinePollingAlarmType
    {
        // 报警信息。1- 动态检测（DYNAMIC_DETECTION）2- 视频丢失（VIDEO_LOST）3- 视频遮挡（VIDEO_SHADING）4- 外部报警（EXTERNAL_ALARM）
        DYNAMIC_DETECTION = 1, VIDEO_LOST = 2, VIDEO_SHADING = 3, EXTERNAL_ALARM = 4
    }
}
