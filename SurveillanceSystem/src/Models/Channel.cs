/*
 * Models one video channel of a device as a map item, so it can be bound to the UI through the
 * inherited OnPropertyChanged. It holds the channel's identity, stream type, playback sessions
 * keyed by window handle, arming flags, alarm output and custom data. Playback sessions live in a
 * lazily created collection, and IsPlaying is computed from it. GetChannelPlayInfo and
 * DeleteChannelPlayInfo look up and remove sessions by window handle, and == treats two channels
 * with the same ID as the same channel.
 */
using System;
using System.Collections.Generic;
using SurveillanceSystem.Helper;
using SurveillanceSystem.Types;
using System.Windows;
using System.Collections.ObjectModel;

namespace SurveillanceSystem.Models
{
    public class Channel : MapItem
    {
        #region 公开属性

        /* 通道信息 */
        private int id;         // ID
        /// <summary>
        /// The same value is also passed as the first argument of the base constructor in the full
        /// constructor.
        /// </summary>
        private int userID;     // 设备ID
        private int no;         // 在设备上的编号
        private string name;    // 名字

        /// <summary>
        /// Setting ID raises no change notification. ID is the only value that == compares.
        /// </summary>
        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        public int UserID
        {
            get { return userID; }
            set { userID = value; }
        }

        public int No
        {
            get { return no; }
            set { no = value; }
        }

        public string Name
        {
            get { return name; }
            set 
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        /* 视频信息 */
        private CodeStreamType codeStreamType;                         // 码流类型

        public CodeStreamType CodeStreamType
        {
            get { return codeStreamType; }
            set 
            {
                codeStreamType = value;
                OnPropertyChanged("CodeStreamType");
            }
        }

        /* 播放信息 */
        // 播放中的信息
        private ObservableCollection<PlayingInfo> playingInfos;

        /// <summary>
        /// The getter creates an empty collection on first read and raises no notification, so it
        /// never returns null. Assigning null, as the constructor does, just resets it to be
        /// recreated on the next read.
        /// </summary>
        public ObservableCollection<PlayingInfo> PlayingInfos
        {
            get 
            {
                if (playingInfos == null)
                {
                    playingInfos = new ObservableCollection<PlayingInfo>();
                }
                return playingInfos; 
            }
            set 
            {
                playingInfos = value;
                OnPropertyChanged("PlayingInfos");
            }
        }

        // 正在播放
        private bool isPlaying;                     // 播放中

        /// <summary>
        /// The getter ignores the isPlaying field and returns true only when PlayingInfos has at
        /// least one entry. Setting true with no sessions still reads false; the setter only stores
        /// the field and notifies listeners.
        /// </summary>
        public bool IsPlaying
        {
            get 
            {
                bool isPlay = false;
                if (PlayingInfos != null && PlayingInfos.Count > 0)
                {
                    isPlay = true;
                }
                return isPlay; 
            }
            set 
            {
                isPlaying = value;
                OnPropertyChanged("IsPlaying");
            }
        }

        /* 报警信息 */
        // 布防
        private bool isDynamicDetectionArming;      // 移动侦测布防
        private bool isVideoLossArming;             // 视频丢失布防
        private bool isVideoShadingArming;          // 视频遮盖布防

        public bool IsDynamicDetectionArming
        {
            get { return isDynamicDetectionArming; }
            set 
            {
                isDynamicDetectionArming = value;
                OnPropertyChanged("IsDynamicDetectionArming");
            }
        }

        public bool IsVideoLossArming
        {
            get { return isVideoLossArming; }
            set 
            {
                isVideoLossArming = value;
                OnPropertyChanged("IsVideoLossArming");
            }
        }

        public bool IsVideoShadingArming
        {
            get { return isVideoShadingArming; }
            set 
            {
                isVideoShadingArming = value;
                OnPropertyChanged("IsVideoShadingArming");
            }
        }

        // 联动报警规则
        // 只有本地设备和平台设备有
        private ObservableCollection<LinkageAlarmRule> linkageAlarmRules;

        /// <summary>
        /// Unlike PlayingInfos, this has no lazy creation. The full constructor sets it to null, so
        /// callers must check for null before enumerating.
        /// </summary>
        public ObservableCollection<LinkageAlarmRule> LinkageAlarmRules
        {
            get { return linkageAlarmRules; }
            set 
            {
                linkageAlarmRules = value;
                OnPropertyChanged("LinkageAlarmRules");
            }
        }
        private bool enableAlarmInfoOutput;         // 是否开启报警信息输出

        public bool EnableAlarmInfoOutput
        {
            get { return enableAlarmInfoOutput; }
            set 
            {
                enableAlarmInfoOutput = value;
                OnPropertyChanged("EnableAlarmInfoOutput");
            }
        }

        /* 自定义属性 */
        private string additionalInfo;      // 其他信息，供客户端存储一些需要的信息

        public string AdditionalInfo
        {
            get { return additionalInfo; }
            set 
            {
                additionalInfo = value;
                OnPropertyChanged("AdditionalInfo");
            }
        }

        private VideoProgram myVideoProgram;
        public VideoProgram MyVideoProgram
        {
            get { return myVideoProgram; }
            set 
            { 
                myVideoProgram = value;
                OnPropertyChanged("MyVideoProgram");
            }
        }

        private ArmingProgram myArmingProgram;
        public ArmingProgram MyArmingProgram
        {
            get { return myArmingProgram; }
            set 
            {
                myArmingProgram = value;
                OnPropertyChanged("MyArmingProgram");
            }
        }

        private bool isPTZAutoPan;              // 是否正在巡航

        public bool IsPTZAutoPan
        {
            get { return isPTZAutoPan; }
            set 
            { 
                isPTZAutoPan = value;
                OnPropertyChanged("IsPTZAutoPan");
            }
        }

        // 所属设备
        public Device Parent { get; set; }
        #endregion


        #region 构造函数
        /// <summary>
        /// Passes -1 and null placeholders to the base and leaves ID at its default 0. Any two
        /// channels built this way are therefore equal under ==.
        /// </summary>
        public Channel(string name)
            : base(-1, -1, null, -1, MapItemType.Channel, false, new Point(0, 0))
        { this.Name = name; }

        /// <summary>
        /// The base receives userID and id as well. Every property is assigned through its setter,
        /// so each one except ID, UserID, No and Parent raises a notification during construction.
        /// PlayingInfos and LinkageAlarmRules start as null, and IsPlaying still reads false
        /// afterwards.
        /// </summary>
        public Channel(Device parent, int id, int userID, int no, string name, CodeStreamType codeStreamType, bool isDynamicDetectionArming, bool isVideoLossArming, bool isVideoShadingArming, bool enableAlarmInfoOutput, string additionalInfo)
            : base(userID, -1, null, id, MapItemType.Channel, false, new Point(0, 0))
        {
            this.Parent = parent;

            // 通道信息
            this.ID = id;
            this.UserID = userID;
            this.No = no;
            this.Name = name;

            // 视频信息
            this.PlayingInfos = null;
            this.CodeStreamType = codeStreamType;

            // 播放信息
            this.IsPlaying = false;

            // 报警信息
            this.IsDynamicDetectionArming = isDynamicDetectionArming;
            this.IsVideoLossArming = isVideoLossArming;
            this.IsVideoShadingArming = isVideoShadingArming;
            // This stays null until a caller assigns a collection.
            this.LinkageAlarmRules = null;
            this.EnableAlarmInfoOutput = enableAlarmInfoOutput;

            // 自定义
            this.AdditionalInfo = additionalInfo;
            this.MyVideoProgram = null;
            this.MyArmingProgram = null;
            this.IsPTZAutoPan = false;
        }
        #endregion

        #region 公开成员
        /// <summary>
        /// Does a linear scan of PlayingInfos and returns the first session whose Hwnd matches, or
        /// null if none does. For example, with sessions on handles 0x10 and 0x20, asking for 0x30
        /// returns null.
        /// </summary>
        public PlayingInfo GetChannelPlayInfo(IntPtr hwnd)
        {
            PlayingInfo playInfo = null;
            foreach (var info in this.PlayingInfos)
            {
                if (info.Hwnd == hwnd)
                {
                    playInfo = info;
                    break;
                }
            }
            return playInfo;
        }

        /// <summary>
        /// Removes only the first session with the given handle; if there is no match, nothing
        /// happens.
        /// </summary>
        public void DeleteChannelPlayInfo(IntPtr hwnd)
        {
            foreach (var info in this.PlayingInfos)
            {
                if (info.Hwnd == hwnd)
                {
                    // ObservableCollection.Remove raises its own CollectionChanged event. The
                    // break right after it is required, because continuing the foreach over a
                    // modified collection would throw InvalidOperationException.
                    this.PlayingInfos.Remove(info);
                    // Reassigns the same collection so that a "PlayingInfos" property change is
                    // raised. Listeners can then re-read IsPlaying, which depends on the count; no
                    // "IsPlaying" notification is sent.
                    this.PlayingInfos = PlayingInfos;
                    break;
                }
            }
        }
        #endregion

        #region 重载
        /// <summary>
        /// Returns Name for display, so it gives null when no name was set.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }

        /// <summary>
        /// Two references to the same object, or two nulls, are equal. Exactly one null is unequal.
        /// Otherwise only ID is compared, so separate objects with ID 5 are equal even if their
        /// names differ.
        /// </summary>
        public static bool operator == (Channel channel1, Channel channel2)
        {
            if (Object.ReferenceEquals(channel1, channel2))
            {
                return true;
            }

            // The casts to object make these null checks use reference comparison instead of
            // calling this operator again, which would recurse endlessly.
            if (((object)channel1 == null) || ((object)channel2 == null))
            {
                return false;
            }

            return channel1.ID == channel2.ID;
        }

        /// <summary>
        /// Defined as the exact negation of ==, so null handling and ID comparison stay consistent
        /// between the two operators.
        /// </summary>
        public static bool operator !=(Channel channel1, Channel channel2)
        {
            return !(channel1 == channel2);
        }

        #endregion
    }
}
