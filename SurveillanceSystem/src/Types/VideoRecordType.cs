/*
 * Four kinds from 0 to 3, with None as the zero default.
 */
namespace SurveillanceSystem.Types
{
     public enum VideoRecordType
    {
         None = 0,
         All = 1,
         Normal = 2,
         Alarm = 3
    }
}
