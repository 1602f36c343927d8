/*
 * Three states, with Normal at 0, so Normal is the default value.
 */
namespace SurveillanceSystem.Types
{
    public enum AddUpdateNormalState
    {
        Normal = 0,
        Add = 1,
        Update = 2
    }
}
