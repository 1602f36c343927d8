/*
 * Three values with None at 0, so None is the default.
 */
namespace SurveillanceSystem.Types
{
    /// <summary>
    /// 性别
    /// </summary>
    public enum SexType
    {
        None = 0, 
        Male = 1, 
        Female = 2
    }

}
