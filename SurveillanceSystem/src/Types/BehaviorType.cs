/*
 * Two values, 1 and 2, so the zero default names neither.
 */
namespace SurveillanceSystem.Types
{
    public enum BehaviorType
    {
        Play = 1,
        Record = 2
    }
}
