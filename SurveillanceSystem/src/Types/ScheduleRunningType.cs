/*
 * Two values, 1 and 2, so the zero default names neither.
 */
namespace SurveillanceSystem.Types
{
    /// <summary>
    /// 计划运行类型
    /// </summary>
    public enum ScheduleRunningType
    {
        StartTime = 1,
        RunningTime = 2
    }
}
