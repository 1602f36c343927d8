using System;
using SurveillanceSystem.Helper;
using Xunit;

namespace SurveillanceSystem.Tests
{
    public class SdkHelperTests
    {
        /// <summary>
        /// A COMM_ALARM_V30 buffer as the SDK hands it over: 268 bytes, one byte per channel from
        /// offset 168.
        /// </summary>
        [Fact]
        public void BytesToStructReadsAMotionAlarmV30OnItsChannel()
        {
            byte[] buffer = new byte[268];
            buffer[0] = 3;
            buffer[168 + 2] = 1;

            HKSdkFunction.NET_DVR_ALARMINFO_V30 info = (HKSdkFunction.NET_DVR_ALARMINFO_V30)SdkHelper.BytesToStruct(buffer, typeof(HKSdkFunction.NET_DVR_ALARMINFO_V30));

            Assert.Equal(3, info.dwAlarmType);
            Assert.Equal(0, info.dwAlarmInputNumber);
            Assert.Equal(2, Array.IndexOf(info.dwChannel, (byte)1));
        }

        /// <summary>
        /// A COMM_ALARM buffer: 216 bytes, one 4-byte flag per channel from offset 88.
        /// </summary>
        [Fact]
        public void BytesToStructReadsAnAlarmInputAndTheLastChannelFlag()
        {
            byte[] buffer = new byte[216];
            buffer[4] = 2;
            buffer[88 + 15 * 4] = 1;

            HKSdkFunction.NET_DVR_ALARMINFO info = (HKSdkFunction.NET_DVR_ALARMINFO)SdkHelper.BytesToStruct(buffer, typeof(HKSdkFunction.NET_DVR_ALARMINFO));

            Assert.Equal(0, info.dwAlarmType);
            Assert.Equal(2, info.dwAlarmInputNumber);
            Assert.Equal(15, Array.IndexOf(info.dwChannel, 1));
        }
    }
}
