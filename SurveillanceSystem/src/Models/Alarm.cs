/*
 * Bindable alarm record that holds the time, device, channel or alarm input, and type. Each of
 * these setters raises change notification through ModelBase's OnPropertyChanged so bound views
 * refresh. The constructor assigns through the properties, so those notifications also fire during
 * construction. A derived name prefers the channel over the alarm input, and ToString builds a
 * three-line localized summary of device, source and type.
 */
using SurveillanceSystem.Types;
using System;
using System.Windows;

namespace SurveillanceSystem.Models
{
    public class Alarm : ModelBase
    {
        private DateTime myAlarmTime;
        private Device myAlarmDevice;
        private Channel myAlarmChannel;
        private AlarmInput myAlarmInput;
        private AlarmType myAlarmType;
        private string myAlarmChannelOrAlarmInputName;
        /// <summary>
        /// ID and UserID are plain auto-properties and raise no change notification, unlike the My*
        /// properties.
        /// </summary>
        public int ID { get; set; }
        public int UserID { get; set; }

        public DateTime MyAlarmTime
        {
            get { return myAlarmTime; }
            set
            {
                myAlarmTime = value;
                OnPropertyChanged("MyAlarmTime");
            }
        }

        public Device MyAlarmDevice
        {
            get { return myAlarmDevice; }
            set
            {
                myAlarmDevice = value;
                OnPropertyChanged("MyAlarmDevice");
            }
        }

        public Channel MyAlarmChannel
        {
            get { return myAlarmChannel; }
            set
            {
                myAlarmChannel = value;
                OnPropertyChanged("MyAlarmChannel");
            }
        }

        public AlarmInput MyAlarmInput
        {
            get { return myAlarmInput; }
            set
            {
                myAlarmInput = value;
                OnPropertyChanged("MyAlarmInput");
            }
        }

        public AlarmType MyAlarmType
        {
            get { return myAlarmType; }
            set
            {
                myAlarmType = value;
                OnPropertyChanged("MyAlarmType");
            }
        }

        public string MyAlarmChannelOrAlarmInputName
        {
            // The name is worked out again on every read: the channel name first, then the alarm
            // input name, otherwise empty. For example, an alarm with both a channel and an input
            // shows the channel name.
            get
            {
                if (MyAlarmChannel != null)
                    return MyAlarmChannel.Name;
                else if (MyAlarmInput != null)
                    return MyAlarmInput.Name;
                else
                    return string.Empty;
            }
            set 
            {
                myAlarmChannelOrAlarmInputName = value;
                OnPropertyChanged("MyAlarmChannelOrAlarmInputName");
            }
        }

        public Alarm(int id, int userID, DateTime alarmTime, Device myAlarmDevice, Channel myAlarmChannel, AlarmInput myAlarmInput, AlarmType myAlarmType)
        {
            ID = id;
            UserID = userID;
            MyAlarmTime = alarmTime;
            MyAlarmDevice = myAlarmDevice;
            MyAlarmChannel = myAlarmChannel;
            MyAlarmInput = myAlarmInput;
            MyAlarmType = myAlarmType;
        }

        public override string ToString()
        {
            string type = string.Empty;
            // An enum value without a case leaves type empty, so the last line shows only its
            // label.
            switch (MyAlarmType)
            {
                case AlarmType.DynamicDetection:
                    type = (string)Application.Current.FindResource("String_DynamicDetection");
                    break;
                case AlarmType.VideoLoss:
                    type = (string)Application.Current.FindResource("String_VideoLoss");
                    break;
                case AlarmType.VideoShading:
                    type = (string)Application.Current.FindResource("String_VideoShading");
                    break;
                case AlarmType.OutsideAlarm:
                    type = (string)Application.Current.FindResource("String_OutsideAlarm");
                    break;
                case AlarmType.Other:
                    type = (string)Application.Current.FindResource("String_OtherAlarm");
                    break;
            }
            // Each label is joined to its value with no separator, and "\n" splits the three
            // lines, giving device, channel-or-input name, then alarm type.
            return string.Format("{0}{1}\n{2}{3}\n{4}{5}",
                (string)Application.Current.FindResource("String_DeviceColon"), MyAlarmDevice.Name,
                (string)Application.Current.FindResource("String_ChannelColon"), MyAlarmChannelOrAlarmInputName, 
                (string)Application.Current.FindResource("String_TypeColon"), type);
        }
    }
}
