/*
 * Holds the polling settings of one DVR: its name, address, channel count and type, plus three
 * per-channel integer lists saying whether each channel is polled, its priority and how long it is
 * shown. It does not derive from ModelBase, so changing a property notifies no bound view.
 */
using System.Collections.Generic;

namespace SurveillanceSystem.Models
{
    /// <summary>
    /// The polling settings of one monitored DVR: per channel whether it is polled, its priority
    /// and how long it is shown.
    /// </summary>
    public class DevicePolling//DVR轮巡
    {
        private string dvrName;//DVR名称
        private string dvrIp;//DVR ip
        private int channelCount;//通道个数
        /// <summary>
        /// Per the inline note, 1 means local and 2 means networked; any other int is stored as
        /// given.
        /// </summary>
        private int dvrType;//类型1本地2网络
        /// <summary>
        /// The three lists are meant to be read by the same channel index; no check here ties their
        /// lengths to ChannelCount.
        /// </summary>
        private List<int> dvrPollingEnable;//通道是否轮巡
        private List<int> dvrPollingPriority;//通道轮巡优先级
        private List<int> dvrPollingShowTime;//通道轮巡显示时间

        public string DvrName
        {
            get { return dvrName; }
            set { dvrName = value; }
        }

        public string DvrIp
        {
            get { return dvrIp; }
            set { dvrIp = value; }
        }

        public int ChannelCount
        {
            get { return channelCount; }
            set { channelCount = value; }
        }

        public int DvrType
        {
            get { return dvrType; }
            set { dvrType = value; }
        }

        public List<int> DvrPollingEnable
        {
            get { return dvrPollingEnable; }
            set { dvrPollingEnable = value; }
        }

        public List<int> DvrPollingPriority
        {
            get { return dvrPollingPriority; }
            set { dvrPollingPriority = value; }
        }

        public List<int> DvrPollingShowTime
        {
            get { return dvrPollingShowTime; }
            set { dvrPollingShowTime = value; }
        }

        /// <summary>
        /// The lists are kept by reference, so later changes the caller makes to them also show
        /// through these properties.
        /// </summary>
        public DevicePolling(string dvrName, string dvrIp, int channelCount, int dvrType,
            List<int> dvrPollingEnable, List<int> dvrPollingPriority, List<int> dvrPollingShowTime)
        {
            this.dvrName = dvrName;
            this.dvrIp = dvrIp;
            this.channelCount = channelCount;
            this.dvrType = dvrType;
            this.dvrPollingEnable = dvrPollingEnable;
            this.dvrPollingPriority = dvrPollingPriority;
            this.dvrPollingShowTime = dvrPollingShowTime;
        }
    }
}
