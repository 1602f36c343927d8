/*
 * Values 1 to 4; only EXTERNAL_ALARM keeps its number from DefinePollingAlarmType.
 */
namespace SurveillanceSystem.Types
{
    public enum NewDefinePollingAlarmType
    {
        VIDEO_LOST = 1, VIDEO_SHADING = 2, DYNAMIC_DETECTION = 3, EXTERNAL_ALARM = 4
    }
}
