/*
 * Holds one video recording found for a device: its number, time span, size, name, type, channels
 * and user, plus playback and download state. The state setters write a backing field, and some
 * also call OnPropertyChanged with the property's name. A record can be built from query results,
 * where download and playback state start at fixed defaults, or copied from another record with
 * every value carried over. The == and != operators match two records on their identity values
 * only, so changing playback, checkbox or download state never affects equality.
 */
using System;
using System.Collections.ObjectModel;
using SurveillanceSystem.Types;

namespace SurveillanceSystem.Models
{
    /// <summary>
    /// 录像记录
    /// </summary>
    public class VideoRecord : ModelBase
    {
        public User MyUser { get; set; }
        /// <summary>
        /// Backing fields for the state properties. The setters for DownloadNo, IsChecked,
        /// IsCancelDownloadChecked, PlayedSeconds and DownloadProgress call OnPropertyChanged.
        /// TotalSeconds, Pi, IsLocal and DownloadHandle are set without that call.
        /// </summary>
        private int downloadNo;
        private bool isChecked;
        private bool isCancelDownloadChecked;
        private double playedSeconds;
        private double totalSeconds;
        private PlayingInfo pi;
        private bool isLocal;
        private int downloadHandle;
        private int downloadProgress;

        /// <summary>
        /// 录像记录编号
        /// </summary>
        public int No { get; set; }
        /// <summary>
        /// 下载的录像文件编号
        /// </summary>
        public int DownloadNo { get { return downloadNo; } set { downloadNo = value; OnPropertyChanged("DownloadNo"); } }
        /// <summary>
        /// 存储窗口相关对象值
        /// </summary>
        public object MyObject { get; set; }
        /// <summary>
        /// 起始时间
        /// </summary>
        public DateTime StartTime { get; set; }
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndTime { get; set; }
        /// <summary>
        /// 文件大小
        /// </summary>
        public int Size { get; set; }
        /// <summary>
        /// 文件名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 类型
        /// </summary>
        public VideoRecordType Type { get; set; }
        /// <summary>
        /// 对应设备
        /// </summary>
        public Device Device { get; set; }
        /// <summary>
        /// IsChecked 改值调用事件
        /// </summary>
        public bool IsChecked { get { return isChecked; } set { isChecked = value; OnPropertyChanged("IsChecked"); } }
        /// <summary>
        /// 取消下载 CheckBox
        /// </summary>
        public bool IsCancelDownloadChecked { get { return isCancelDownloadChecked; } set { isCancelDownloadChecked = value; OnPropertyChanged("IsCancelDownloadChecked"); } }
        /// <summary>
        /// 媒体已播放秒数
        /// </summary>
        public double PlayedSeconds { get { return playedSeconds; } set { playedSeconds = value; OnPropertyChanged("PlayedSeconds"); } }
        /// <summary>
        /// 媒体全长秒数
        /// </summary>
        public double TotalSeconds { get { return totalSeconds; } set { totalSeconds = value; } }
        /// <summary>
        /// 是否是按时间查询录像纪录的
        /// </summary>
        public bool IsQueryAsTime { get; set; }
        /// <summary>
        /// 相应的通道群
        /// </summary>
        public ObservableCollection<Channel> CorrespondingChannels { get; set; }
        /// <summary>
        /// 相应的通道
        /// </summary>
        public Channel CorrespondingChannel { get; set; }
        /// <summary>
        /// 相应的播放信息
        /// </summary>
        public PlayingInfo Pi { get { return pi; } set { pi = value; } }
        /// <summary>
        /// IsLocal 标记是否为本地下载录像文件
        /// </summary>
        public bool IsLocal { get { return isLocal; } set { isLocal = value; } }
        /// <summary>
        /// DownloadHandle 对应的下载句柄
        /// </summary>
        public int DownloadHandle { get { return downloadHandle; } set { downloadHandle = value; } }
        /// <summary>
        /// 下载进度
        /// </summary>
        public int DownloadProgress { get { return downloadProgress; } set { downloadProgress = value; OnPropertyChanged("DownloadProgress"); } }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="no">编号</param>
        /// <param name="startTime">起始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="size">文件大小</param>
        /// <param name="name">文件名</param>
        /// <param name="type">视频录像类型</param>
        /// <param name="device">设备信息</param>
        /// <param name="isQueryAsTime">是否按时间查询录像文件</param>
        /// <param name="correspondingChannels">相应的通道群</param>
        /// <param name="correspondingChannel">相应的通道</param>
        /// <param name="user">用户</param>
        public VideoRecord(int no, DateTime startTime, DateTime endTime, int size, string name, VideoRecordType type, Device device, bool isQueryAsTime, ObservableCollection<Channel> correspondingChannels, Channel correspondingChannel, User user)
        {
            // The setters run here as well, so the properties that notify call OnPropertyChanged
            // once each during construction.
            No = no;
            IsChecked = false;
            StartTime = startTime;
            EndTime = endTime;
            Size = size;
            Name = name;
            Type = type;
            Device = device;
            PlayedSeconds = 0;
            // The span is cut to whole seconds by the int cast: a start of 10:00:00 and an end of
            // 10:01:30.7 give 90.7, stored as 90. An end earlier than the start gives a negative
            // length.
            TotalSeconds = (int)endTime.Subtract(startTime).TotalSeconds;
            IsQueryAsTime = isQueryAsTime;
            CorrespondingChannels = correspondingChannels;
            CorrespondingChannel = correspondingChannel;
            // The record starts with no playing info and counts as not local.
            Pi = null;
            IsLocal = false;
            // DownloadHandle, DownloadProgress and DownloadNo all start at -1, which differs from
            // any zero or positive value they may be given later.
            DownloadHandle = -1;
            DownloadProgress = -1;
            IsCancelDownloadChecked = false;
            DownloadNo = -1;
            // MyObject is not set here, so it stays null until assigned.
            MyUser = user;
        }
        /// <summary>
        /// 复制构造函数
        /// </summary>
        /// <param name="videoRecord">参照的录像记录对象</param>
        public VideoRecord(VideoRecord videoRecord)
        {
            // Every value is copied one by one, including the playback and download state. The
            // CorrespondingChannels collection and the MyObject instance end up shared with the
            // source record rather than duplicated.
            No = videoRecord.No;
            IsChecked = videoRecord.IsChecked;
            StartTime = videoRecord.StartTime;
            EndTime = videoRecord.EndTime;
            Size = videoRecord.Size;
            Name = videoRecord.Name;
            Type = videoRecord.Type;
            Device = videoRecord.Device;
            PlayedSeconds = videoRecord.PlayedSeconds;
            TotalSeconds = videoRecord.TotalSeconds;
            IsQueryAsTime = videoRecord.IsQueryAsTime;
            CorrespondingChannels = videoRecord.CorrespondingChannels;
            CorrespondingChannel = videoRecord.CorrespondingChannel;
            Pi = videoRecord.Pi;
            IsLocal = videoRecord.IsLocal;
            DownloadHandle = videoRecord.DownloadHandle;
            DownloadProgress = videoRecord.DownloadProgress;
            IsCancelDownloadChecked = videoRecord.IsCancelDownloadChecked;
            DownloadNo = videoRecord.DownloadNo;
            // Unlike the main constructor, the copy keeps MyObject from the source.
            MyObject = videoRecord.MyObject;
            MyUser = videoRecord.MyUser;
        }

        /// <summary>
        /// Two records are equal when No, StartTime, EndTime, Name, Type, Device, Size and
        /// CorrespondingChannel all match. Device and CorrespondingChannel are compared with their
        /// own == operator. A record copied and then given a download handle or progress therefore
        /// still equals the original.
        /// </summary>
        public static bool operator ==(VideoRecord videoRecord1, VideoRecord videoRecord2)
        {
            // This test also makes two null records equal.
            if (Object.ReferenceEquals(videoRecord1, videoRecord2))
            {
                return true;
            }
            // 如果其中一个没有被定义
            if (((object)videoRecord1) == null || ((object)videoRecord2) == null)
            {
                // The casts to object in the check above make the null test use reference
                // comparison and not call this operator again.
                return false;
            }
            return videoRecord1.No == videoRecord2.No
                && videoRecord1.StartTime == videoRecord2.StartTime
                && videoRecord1.EndTime == videoRecord2.EndTime
                && videoRecord1.Name == videoRecord2.Name
                && videoRecord1.Type == videoRecord2.Type
                && videoRecord1.Device == videoRecord2.Device
                && videoRecord1.Size == videoRecord2.Size
                && videoRecord1.CorrespondingChannel == videoRecord2.CorrespondingChannel;
        }

        /// <summary>
        /// Negates == so both operators always agree, including on null.
        /// </summary>
        public static bool operator !=(VideoRecord videoRecord1, VideoRecord videoRecord2)
        {
            return !(videoRecord1 == videoRecord2);
        }
    }
}
