/*
 * SurveillanceItem holds the settings for one video in a surveillance task: which feed, which
 * window, which device and channel, how many seconds to show it, a preset point and the stream
 * type. It also holds a window handle and a play view model. The settable properties with a
 * backing field raise OnPropertyChanged with their own name, so bound views refresh; ID, MyTask,
 * Hwnd and PVM raise no notification. There are three constructors: one fills in defaults, one
 * takes every value, and one copies another item. The == and != operators compare items by ID, not
 * by their other settings.
 */
using System;

using SurveillanceSystem.Types;
using SurveillanceSystem.ViewModels;

namespace SurveillanceSystem.Models
{
    /// <summary>
    /// 监控项（四画面中的视频）
    /// </summary>
    public class SurveillanceItem : ModelBase
    {
        /// <summary>
        /// ID alone decides ==. The empty constructor sets it to -1, so two new items with
        /// different devices or windows still compare equal until real IDs are assigned.
        /// </summary>
        public int ID { get; set; }
        public SurveillanceTask MyTask { get; set; }        //指向其所在的父任务

        private int no;
        /// <summary>
        /// 标识是哪一路视频
        /// </summary>
        public int No
        {
            get { return no; }
            set
            {
                no = value;
                // The string passed here must match the property name exactly, or bindings
                // listening for "No" will not refresh; the other setters follow the same rule.
                OnPropertyChanged("No");
            }
        }


        private int windowNo;
        /// <summary>
        /// 窗口编号（四画面的其中一个画面）
        /// </summary>
        public int WindowNo
        {
            get { return windowNo; }
            set
            {
                windowNo = value;
                OnPropertyChanged("WindowNo");
            }
        }

        /// <summary>
        /// Hwnd is IntPtr.Zero after the first two constructors; only the copy constructor carries
        /// a handle over from another item.
        /// </summary>
        public IntPtr Hwnd { get; set; }

        public PlayViewModel PVM { get; set; }

        private Device myDevice;
        /// <summary>
        /// 设备
        /// </summary>
        public Device MyDevice
        {
            get { return myDevice; }
            set
            {
                myDevice = value;
                OnPropertyChanged("MyDevice");
            }
        }


        private Channel myChannel;
        /// <summary>
        /// 通道
        /// </summary>
        public Channel MyChannel
        {
            get { return myChannel; }
            set 
            {
                myChannel = value;
                OnPropertyChanged("MyChannel");
            }
        }


        private int duration;
        /// <summary>
        /// 持续时间(秒)
        /// </summary>
        public int Duration
        {
            get { return duration; }
            set
            {
                duration = value;
                OnPropertyChanged("Duration");
            }
        }


        private int presetPointNo;
        public int PresetPointNo
        {
            get { return presetPointNo; }
            set
            {
                presetPointNo = value;
                OnPropertyChanged("PresetPointNo");
            }
        }


        private CodeStreamType myCodeStreamType;
        /// <summary>
        /// 码流类型
        /// </summary>
        public CodeStreamType MyCodeStreamType
        {
            get { return myCodeStreamType; }
            set
            {
                myCodeStreamType = value;
                OnPropertyChanged("MyCodeStreamType");
            }
        }

        /// <summary>
        /// 空输入的构造
        /// </summary>
        public SurveillanceItem(SurveillanceTask myTask)
        {
            this.MyTask = myTask;
            this.ID = -1;
            // The setters run here, so change notifications fire during construction as well.
            this.No = 1;
            this.WindowNo = 1;
            this.MyDevice = null;
            this.MyChannel = null;
            // Defaults are feed 1 in window 1, shown for 5 seconds, preset point -1 and the main
            // stream, with no device or channel.
            this.Duration = 5;
            this.PresetPointNo = -1;
            this.Hwnd = IntPtr.Zero;
            this.PVM = null;
            this.MyCodeStreamType = CodeStreamType.Main;
        }

        /// <summary>
        /// 完整信息输入的构造
        /// </summary>
        public SurveillanceItem(SurveillanceTask myTask, int id, int no, int windowNo, Device myDevice, Channel myChannel, int duration, int presetPointNo, CodeStreamType myCodeStreamType)
        {
            this.MyTask = myTask;
            this.ID = id;
            this.No = no;
            this.WindowNo = windowNo;
            this.MyDevice = myDevice;
            this.MyChannel = myChannel;
            this.Duration = duration;
            this.PresetPointNo = presetPointNo;
            // The full constructor takes no handle or view model, so both start empty until set
            // later.
            this.Hwnd = IntPtr.Zero;
            this.PVM = null;
            this.MyCodeStreamType = myCodeStreamType;
        }

        /// <summary>
        /// 拷贝构造
        /// </summary>
        public SurveillanceItem(SurveillanceItem item)
        {
            // A null item throws here on the first member access. Each member is assigned directly
            // without cloning any of them, and the copy keeps the same ID, so it is == to its
            // source.
            this.MyTask = item.MyTask;
            this.ID = item.ID;
            this.No = item.No;
            this.WindowNo = item.WindowNo;
            this.MyDevice = item.MyDevice;
            this.MyChannel = item.MyChannel;
            this.Duration = item.Duration;
            this.PresetPointNo = item.PresetPointNo;
            this.Hwnd = item.Hwnd;
            this.PVM = item.PVM;
            this.MyCodeStreamType = item.MyCodeStreamType;
        }


        /// <summary>
        /// 重载“==”运算，两个监控项的ID（或地址）一致，则视为相等
        /// </summary>
        public static bool operator ==(SurveillanceItem object1, SurveillanceItem object2)
        {
            //如果两个地址一样（引用的同一个对象），则相等
            if (Object.ReferenceEquals(object1, object2))
                return true;

            //如果有一个为null（Object.ReferenceEquals可以去null比较，将其纳入上面的判断中）, 则不相等
            if ((Object)object1 == null || (Object)object2 == null)
                return false;

            //两个ID一样，则相等
            return object1.ID == object2.ID;
        }


        /// <summary>
        /// 重载“!=”运算，两个监控项的ID（或地址）一致，则视为相等
        /// </summary>
        public static bool operator !=(SurveillanceItem object1, SurveillanceItem object2)
        {
            // Because != negates ==, the two always agree. For example, null != null is false, and
            // an item compared with null gives true.
            return !(object1 == object2);
        }
    }
}
