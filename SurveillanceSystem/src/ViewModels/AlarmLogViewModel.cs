/*
 * Backs an alarm log view. It holds the full alarm list and the device list, and exposes six
 * newest-first alarm lists: all alarms, plus one per alarm type, each limited to the selected
 * device when one is chosen. DeviceNames feeds the device picker, with a first entry that stands
 * for all devices, and SelectedDeviceIndex maps a picker position back to a Device. Changing
 * Alarms, Devices or the selection raises notifications for all six lists, and each list getter
 * rebuilds its result from Alarms on every read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using SurveillanceSystem.Models;
using SurveillanceSystem.Helper;
using SurveillanceSystem.Types;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Threading;
using System.Data;

namespace SurveillanceSystem.ViewModels
{
    public class AlarmLogViewModel : ViewModelBase
    {
        #region 属性

        private Device selectedDevice;
        /// <summary>
        /// Null means no device filter; any other value restricts every filtered list to alarms
        /// whose MyAlarmDevice == this device.
        /// </summary>
        public Device SelectedDevice
        {
            get
            {
                return selectedDevice;
            }
            set
            {
                selectedDevice = value;
                // Raising all six list names makes bound views re-read the getters, and that
                // re-read is what applies the new filter.
                OnPropertyChanged("SelectedDevice");
                OnPropertyChanged("AllAlarms");
                OnPropertyChanged("DynamicDetectionAlarms");
                OnPropertyChanged("VideoLossAlarms");
                OnPropertyChanged("VideoShadingAlarms");
                OnPropertyChanged("OutsideAlarms");
                OnPropertyChanged("OtherAlarms");
            }
        }//SelectedDevice

        private int selectedDeviceIndex;
        public int SelectedDeviceIndex
        {
            get
            {
                return selectedDeviceIndex;
            }
            set
            {
                selectedDeviceIndex = value;
                // Index 0 is the all-devices entry in DeviceNames, so index i maps to Devices[i -
                // 1]. For example, index 2 selects Devices[1], and index 0 clears the filter.
                // Valid device indexes run from 1 to Devices.Count.
                if (selectedDeviceIndex > 0)
                {
                    SelectedDevice = Devices[selectedDeviceIndex - 1];
                }
                else
                {
                    SelectedDevice = null;
                }
                OnPropertyChanged("SelectedDeviceIndex");
            }
        }//SelectedDeviceIndex

        private ObservableCollection<Device> devices;
        public ObservableCollection<Device> Devices
        {
            get
            {
                return devices;
            }
            set
            {
                // The assigned collection must be non-null, because it is enumerated right away to
                // build the names.
                devices = value;
                ObservableCollection<string> deviceNames = new ObservableCollection<string>();
                string str_AllDevice = (string)Application.Current.FindResource("String_AllDevice");
                // The localized all-devices label goes first so that DeviceNames positions line up
                // with SelectedDeviceIndex, one place ahead of Devices.
                deviceNames.Add(str_AllDevice);
                foreach (Device device in devices)
                {
                    deviceNames.Add(device.Name);
                }
                DeviceNames = deviceNames;
                // Resetting to 0 clears any previous device selection, which may not exist in the
                // new list, and sets SelectedDevice to null.
                SelectedDeviceIndex = 0;

                OnPropertyChanged("Devices");
                OnPropertyChanged("AllAlarms");
                OnPropertyChanged("DynamicDetectionAlarms");
                OnPropertyChanged("VideoLossAlarms");
                OnPropertyChanged("VideoShadingAlarms");
                OnPropertyChanged("OutsideAlarms");
                OnPropertyChanged("OtherAlarms");
            }
        }//Devices

        private ObservableCollection<string> deviceNames;
        /// <summary>
        /// The Devices setter rebuilds this list. It holds the names captured at that moment, so
        /// renaming a Device later does not change it.
        /// </summary>
        public ObservableCollection<string> DeviceNames
        {
            get
            {
                return deviceNames;
            }
            set
            {
                deviceNames = value;
                OnPropertyChanged("DeviceNames");
            }
        }//DeviceNames

        public ObservableCollection<Alarm> AllAlarms
        {
            get
            {
                IEnumerable<Alarm> temp;
                // A null selection lists every alarm; otherwise only the selected device's alarms
                // are listed.
                if (SelectedDevice == null)
                {
                    // Sorting by MyAlarmTime descending puts the newest alarm first. Alarms with
                    // equal times keep their order from Alarms, because LINQ ordering is stable.
                    temp = from alarm in Alarms
                           orderby alarm.MyAlarmTime descending
                           select alarm;
                }
                else
                {
                    temp = from alarm in Alarms
                           where alarm.MyAlarmDevice == SelectedDevice
                           orderby alarm.MyAlarmTime descending
                           select alarm;
                }
                // A fresh collection is built on each read, so the result is a snapshot. Alarms
                // added later appear only after a change notification makes the view read this
                // property again.
                allAlarms = new ObservableCollection<Alarm>();
                foreach (Alarm alarm in temp)
                {
                    allAlarms.Add(alarm);
                }
                return allAlarms;
            }
            set
            {
                allAlarms = value;
                OnPropertyChanged("AllAlarms");
            }
        }
        private ObservableCollection<Alarm> allAlarms;

        private ApplicationColorPlan currColorPlan;
        /// <summary>
        /// The constructor sets this from the logged-in user's style number, and any later
        /// replacement raises a change notification.
        /// </summary>
        public ApplicationColorPlan CurrColorPlan
        {
            get
            {
                return currColorPlan;
            }
            set
            {
                currColorPlan = value;
                OnPropertyChanged("CurrColorPlan");
            }
        }//面板配色状态

        /// <summary>
        /// 所有报警
        /// </summary>
        private ObservableCollection<Alarm> alarms;
        /// <summary>
        /// This must be assigned before any filtered list is read, because every list query
        /// enumerates it.
        /// </summary>
        public ObservableCollection<Alarm> Alarms
        {
            get
            {
                return alarms;
            }
            set
            {
                alarms = value;
                // Replacing the whole collection raises notifications for all six lists, so they
                // are rebuilt from the new alarms.
                OnPropertyChanged("Alarms");
                OnPropertyChanged("AllAlarms");
                OnPropertyChanged("DynamicDetectionAlarms");
                OnPropertyChanged("VideoLossAlarms");
                OnPropertyChanged("VideoShadingAlarms");
                OnPropertyChanged("OutsideAlarms");
                OnPropertyChanged("OtherAlarms");
            }
        }

        /// <summary>
        /// 移动侦测报警
        /// </summary>
        public ObservableCollection<Alarm> DynamicDetectionAlarms
        {
            // Follows the same pattern as AllAlarms, with an added alarm-type condition. The other
            // four type lists below differ only in the AlarmType they match.
            get
            {
                IEnumerable<Alarm> temp;
                if (SelectedDevice == null)
                {
                    temp = from alarm in Alarms
                           where alarm.MyAlarmType == AlarmType.DynamicDetection
                           orderby alarm.MyAlarmTime descending
                           select alarm;
                }
                else
                {
                    temp = from alarm in Alarms
                           where alarm.MyAlarmType == AlarmType.DynamicDetection && alarm.MyAlarmDevice == SelectedDevice
                           orderby alarm.MyAlarmTime descending
                           select alarm;
                }
                // As in AllAlarms, each read replaces the backing field with a newly built
                // collection.
                dynamicDetectionAlarms = new ObservableCollection<Alarm>();
                foreach (Alarm alarm in temp)
                {
                    dynamicDetectionAlarms.Add(alarm);
                }
                return dynamicDetectionAlarms;
            }
            set
            {
                dynamicDetectionAlarms = value;
                OnPropertyChanged("DynamicDetectionAlarms");
            }
        }
        private ObservableCollection<Alarm> dynamicDetectionAlarms;

        /// <summary>
         /// 视频丢失报警
        /// </summary>
        public ObservableCollection<Alarm> VideoLossAlarms
        {
            get
            {
                IEnumerable<Alarm> temp;
                if (SelectedDevice == null)
                {
                    temp = from alarm in Alarms
                           where alarm.MyAlarmType == AlarmType.VideoLoss
                           orderby alarm.MyAlarmTime descending
                           select alarm;
                }
                else
                {
                    temp = from alarm in Alarms
                           where alarm.MyAlarmType == AlarmType.VideoLoss && alarm.MyAlarmDevice == SelectedDevice
                           orderby alarm.MyAlarmTime descending
                           select alarm;
                }
                videoLossAlarms = new ObservableCollection<Alarm>();
                foreach (Alarm alarm in temp)
                {
                    videoLossAlarms.Add(alarm);
                }
                return videoLossAlarms;
            }
            set
            {
                videoLossAlarms = value;
                OnPropertyChanged("VideoLossAlarms");
            }
        }
        private ObservableCollection<Alarm> videoLossAlarms;

        /// <summary>
        /// 视频遮挡报警
        /// </summary>
        public ObservableCollection<Alarm> VideoShadingAlarms
        {
            get
            {
                IEnumerable<Alarm> temp;
                if (SelectedDevice == null)
                {
                    temp = from alarm in Alarms
                           where alarm.MyAlarmType == AlarmType.VideoShading
                           orderby alarm.MyAlarmTime descending
                           select alarm;
                }
                else
                {
                    temp = from alarm in Alarms
                           where alarm.MyAlarmType == AlarmType.VideoShading && alarm.MyAlarmDevice == SelectedDevice
                           orderby alarm.MyAlarmTime descending
                           select alarm;
                }
                videoShadingAlarms = new ObservableCollection<Alarm>();
                foreach (Alarm alarm in temp)
                {
                    videoShadingAlarms.Add(alarm);
                }
                return videoShadingAlarms;
            }
            set
            {
                videoShadingAlarms = value;
                OnPropertyChanged("VideoShadingAlarms");
            }
        }
        private ObservableCollection<Alarm> videoShadingAlarms;

        /// <summary>
        /// 外部报警
        /// </summary>
        public ObservableCollection<Alarm> OutsideAlarms
        {
            get
            {
                IEnumerable<Alarm> temp;
                if (SelectedDevice == null)
                {
                    temp = from alarm in Alarms
                           where alarm.MyAlarmType == AlarmType.OutsideAlarm
                           orderby alarm.MyAlarmTime descending
                           select alarm;
                }
                else
                {
                    temp = from alarm in Alarms
                           where alarm.MyAlarmType == AlarmType.OutsideAlarm && alarm.MyAlarmDevice == SelectedDevice
                           orderby alarm.MyAlarmTime descending
                           select alarm;
                }
                outsideAlarms = new ObservableCollection<Alarm>();
                foreach (Alarm alarm in temp)
                {
                    outsideAlarms.Add(alarm);
                }
                return outsideAlarms;
            }
            set
            {
                outsideAlarms = value;
                OnPropertyChanged("OutsideAlarms");
            }
        }
        private ObservableCollection<Alarm> outsideAlarms;

        /// <summary>
        /// 其他报警
        /// </summary>
        public ObservableCollection<Alarm> OtherAlarms
        {
            get
            {
                // This list matches AlarmType.Other. Alarms of any type without a list of its own
                // here still appear in AllAlarms.
                IEnumerable<Alarm> temp;
                if (SelectedDevice == null)
                {
                    temp = from alarm in Alarms
                           where alarm.MyAlarmType == AlarmType.Other
                           orderby alarm.MyAlarmTime descending
                           select alarm;
                }
                else
                {
                    temp = from alarm in Alarms
                           where alarm.MyAlarmType == AlarmType.Other && alarm.MyAlarmDevice == SelectedDevice
                           orderby alarm.MyAlarmTime descending
                           select alarm;
                }
                otherAlarms = new ObservableCollection<Alarm>();
                foreach (Alarm alarm in temp)
                {
                    otherAlarms.Add(alarm);
                }
                return otherAlarms;
            }
            set
            {
                otherAlarms = value;
                OnPropertyChanged("OtherAlarms");
            }
        }
        private ObservableCollection<Alarm> otherAlarms;

        #endregion

        #region 构造函数

        public AlarmLogViewModel(ObservableCollection<Alarm> alarms, ObservableCollection<Device> devices)
        {
            // The color plan comes from the user named by the LastLoginName setting, looked up in
            // the SQLite database. That user's FaceStyleNo is used as the plan number.
            string activeUser = (string)AppConfigHelper.GetValue("LastLoginName", typeof(string));
            // GetUser's result is used directly on the next line, so the stored login name must
            // resolve to a user.
            User user = SQLiteDatabaseHelper.GetUser(activeUser);

            CurrColorPlan = new ApplicationColorPlan((int)user.FaceStyleNo);

            // Alarms is set before Devices because the Devices setter resets the selection and
            // raises notifications. Those notifications let bound views read the filtered lists,
            // which enumerate Alarms.
            Alarms = alarms;
            Devices = devices;
        }

        #endregion
    }
}
