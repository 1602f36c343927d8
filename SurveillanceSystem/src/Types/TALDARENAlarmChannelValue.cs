namespace SurveillanceSystem.Types
{
    /// <summary>
    /// TALDAREN设备报警通道
    /// </summary>
    public enum TALDARENAlarmChannelValue
    {
        /// <summary>
        /// The channel the TALDAREN alarm callback receives. The values count from 0 in the
        /// declared order, so TALDAREN_CHANNEL_1 is 0; do not reorder the members.
        /// </summary>
        TALDAREN_CHANNEL_1 = 0,     //通道1
        TALDAREN_CHANNEL_2,         //通道2
        TALDAREN_CHANNEL_3,         //通道3
        TALDAREN_CHANNEL_4,         //通道4
        TALDAREN_CHANNEL_5,         //通道5
        TALDAREN_CHANNEL_6,         //通道6
        TALDAREN_CHANNEL_7,         //通道7
        TALDAREN_CHANNEL_8,         //通道8
        TALDAREN_CHANNEL_9,         //通道9
        TALDAREN_CHANNEL_10,        //通道10
        TALDAREN_CHANNEL_11,        //通道11
        TALDAREN_CHANNEL_12,        //通道12
        TALDAREN_CHANNEL_13,        //通道13
        TALDAREN_CHANNEL_14,        //通道14
        TALDAREN_CHANNEL_15,        //通道15
        TALDAREN_CHANNEL_16         //通道16
    }
}
