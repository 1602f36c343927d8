/*
 * Internal enum of three versions, 0 to 2, with Version0 as the default.
 */
namespace SurveillanceSystem.Types
{
    /// <summary>
    /// 版本类型
    /// </summary>
    enum DvrType
    {
        Version0 = 0, 

        Version1 = 1, 

        Version2 =2
    }
}
