/*
 * Three kinds numbered from 1, so the default value 0 matches none.
 */
namespace SurveillanceSystem.Types
{
    public enum MapItemType
    {
        Map = 1, 
        Channel = 2,
        AlarmInput = 3 
    }
}
