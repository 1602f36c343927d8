/*
 * With implicit numbering Default is 3, while the zero default is RealTimeLevel1.
 */
namespace SurveillanceSystem.Types
{
    /// <summary>
    /// 实时与流畅
    /// </summary>
    public enum RealTimeAndSmoothType
    {
        RealTimeLevel1,
        RealTimeLevel2,
        RealTimeLevel3,
        Default,
        SmoothLevel1,
        SmoothLevel2,
        SmoothLevel3
    }
}
