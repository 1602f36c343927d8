/*
 * Describes one local recording file: number, time span, size, path, recording type and file type,
 * plus mutable state for display, transfer and playback, namely a check mark, transfer progress,
 * display name, transfer handle and number, playback info and played time. The properties with
 * backing fields raise PropertyChanged, except TotalSeconds; the auto-properties, including the
 * alarm-file fields at the end, do not, so later changes to them reach no binding. The constructor
 * derives TotalSeconds from the time span and resets the transfer and playback state.
 */
using System;

using SurveillanceSystem.Types;

namespace SurveillanceSystem.Models
{
    /// <summary>
    /// 本地录像文件类
    /// </summary>
    internal class LocalFile : ModelBase
    {
        /// <summary>
        /// 文件编号
        /// </summary>
        public int No { get; set; }

        /// <summary>
        /// 是否选中
        /// </summary>
        private bool isChecked;

        /// <summary>
        /// 开始时间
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
        /// 文件路径
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// 对应的视频录制类型
        /// </summary>
        public VideoRecordType CorrespondingVideoRecordType { get; set; }

        /// <summary>
        /// 对应的文件类型
        /// </summary>
        public LocalFileType Type { get; set; }

        /// <summary>
        /// 新的文件路径，当转存之后，给该属性赋值，优先查找该路径
        /// </summary>
        public string NewFilePath { get; set; }

        /// <summary>
        /// 转存进度
        /// </summary>
        private int transPercent;

        /// <summary>
        /// 本地文件名称
        /// </summary>
        private string lfName;

        /// <summary>
        /// 转存的AVI句柄。用于判断某个文件是否正在被转存
        /// </summary>
        private int transAviHandle;

        /// <summary>
        /// 转存的AVI编号。用于判断是第几个文件正在被转存，正在被转存的文件不能被删除
        /// </summary>
        private int transAVINo;

        #region Property Segment

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
                isChecked = value;
                // Raising the notification lets check boxes bound to IsChecked follow changes made
                // from code.
                OnPropertyChanged("IsChecked");
            }
        }

        /// <summary>
        /// 转存进度
        /// </summary>
        public int TransPercent
        {
            get
            {
                return transPercent;
            }
            set
            {
                transPercent = value;
                // Each progress update raises a notification, so a bound progress display follows
                // every new TransPercent value.
                OnPropertyChanged("TransPercent");
            }
        }

        /// <summary>
        /// 本地文件名称
        /// </summary>
        public string LfName
        {
            get
            {
                return lfName;
            }
            set
            {
                lfName = value;
                OnPropertyChanged("LfName");
            }
        }

        /// <summary>
        /// 转存的AVI句柄
        /// </summary>
        public int TransAviHandle
        {
            get
            {
                return transAviHandle;
            }
            set
            {
                transAviHandle = value;
                // Setting TransAviHandle or TransAVINo only stores the value and notifies; nothing
                // in this class acts on it.
                OnPropertyChanged("TransAviHandle");
            }
        }

        /// <summary>
        /// 转存的AVI编号
        /// </summary>
        public int TransAVINo
        {
            get
            {
                return transAVINo;
            }
            set
            {
                transAVINo = value;
                OnPropertyChanged("TransAVINo");
            }
        }

        /// <summary>
        /// 回放信息
        /// </summary>
        private PlayingInfo pi;
        /// <summary>
        /// 回放信息
        /// </summary>
        public PlayingInfo Pi
        {
            get
            {
                return pi;
            }
            set
            {
                pi = value;
                OnPropertyChanged("Pi");
            }
        }

        /// <summary>
        /// 已经播放了的时间（单位为秒）
        /// </summary>
        private double playedSeconds;
        /// <summary>
        /// 已经播放了的时间（单位为秒）
        /// </summary>
        public double PlayedSeconds
        {
            get
            {
                return playedSeconds;
            }
            set
            {
                playedSeconds = value;
                // PlayedSeconds is a double in seconds and notifies, so a bound display updates on
                // each set.
                OnPropertyChanged("PlayedSeconds");
            }
        }

        /// <summary>
        /// 播放总时间（单位为秒）
        /// </summary>
        private double totalSeconds;
        /// <summary>
        /// 播放总时间（单位为秒）
        /// </summary>
        public double TotalSeconds
        {
            get
            {
                return totalSeconds;
            }
            set
            {
                // Unlike PlayedSeconds, this setter raises no notification, so a binding keeps the
                // value it first read.
                totalSeconds = value;
            }
        }
        #endregion

        #region 本地报警文件专有

        /// <summary>
        /// 报警文件报警类型
        /// </summary>
        public AlarmType MyAlarmType { get; set; }

        /// <summary>
        /// 报警的设备ID
        /// </summary>
        public int AlarmDeviceID { get; set; }

        /// <summary>
        /// 报警通道类型
        /// </summary>
        public int ChannelType { get; set; }

        /// <summary>
        /// 报警通道编号
        /// </summary>
        public int AlarmChannelNo { get; set; }

        /// <summary>
        /// 联动的设备ID
        /// </summary>
        public int LinkageDeviceID { get; set; }

        /// <summary>
        /// 联动通道的编号
        /// </summary>
        public int LinkageChannelNo { get; set; }

        #endregion

        /// <summary>
        /// 构造器，生成一个文件类
        /// </summary>
        /// <param name="no">编号</param>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="size">文件大小</param>
        /// <param name="path">文件路径</param>
        /// <param name="correspondingVideoRecordType">对应的视频录制类型</param>
        public LocalFile(int no, DateTime startTime, DateTime endTime, int size, string path,
            VideoRecordType correspondingVideoRecordType, LocalFileType type)
        {
            No = no;
            StartTime = startTime;
            EndTime = endTime;
            Size = size;
            Path = path;
            CorrespondingVideoRecordType = correspondingVideoRecordType;
            Type = type;
            // Pi starts null, so there is no playback info until one is assigned.
            Pi = null;
            PlayedSeconds = 0;
            // TotalSeconds is the span from start to end; for example a start of 10:00:00 and an
            // end of 10:05:30 give 330, and an end before the start gives a negative value.
            TotalSeconds = endTime.Subtract(startTime).TotalSeconds;
            // An empty NewFilePath marks that no path has been assigned after a transfer.
            NewFilePath = string.Empty;
            // TransAviHandle starts at 0 and TransAVINo at -1; the alarm-file fields are not set
            // here and keep their type defaults.
            TransAviHandle = 0;
            TransPercent = 0;
            LfName = string.Empty;
            TransAVINo = -1;
        }
    }
}
