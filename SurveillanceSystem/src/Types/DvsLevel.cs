namespace SurveillanceSystem.Types
{
    /// <summary>
    /// DVS设备登录级别
    /// </summary>
    public enum DvsLevel
    {
        /// <summary>
        /// The level login of TALDAREN DVS devices takes these values in place of a user name. They
        /// count from 0 in the declared order, so do not reorder the members.
        /// </summary>
        DVS_LEVEL_ADMIN = 0,        //管理员
        DVS_LEVEL_OPERATOR1,        //操作员1
        DVS_LEVEL_OPERATOR2,        //操作员2
        DVS_LEVEL_OPERATOR3,        //操作员3
        DVS_LEVEL_OPERATOR4,        //操作员4
        DVS_LEVEL_OPERATOR5,        //操作员5
        DVS_LEVEL_OPERATOR6,        //操作员6
        DVS_LEVEL_OPERATOR7         //操作员7
    }
}
