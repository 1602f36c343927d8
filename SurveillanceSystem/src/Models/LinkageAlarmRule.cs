/*
 * Holds one linkage rule that ties an alarm source (channel, alarm input, alarm type) to an action
 * on a linked device and channel, with window number, preset point, duration and behaviour type.
 * Every setter raises a change notification under its property name. Setting the behaviour type
 * also resets the window number, so constructors must assign the behaviour before the window
 * number. Three constructors build a rule with -1 defaults, from explicit values, or as a
 * field-by-field copy of another rule.
 */
using System;
using SurveillanceSystem.Types;
using SurveillanceSystem.Commands;
namespace SurveillanceSystem.Models
{
    public class LinkageAlarmRule : ModelBase
    {
        #region [ Fields ]
        private Int32 id;
        private Int32 alarmChannelID;
        private Int32 alarmAlarmInputID;
        private AlarmType myAlarmType;
        private Int32 linkageDeviceID;
        private Int32 linkageChannelID;
        private Int32 windowNo;
        private Int32 presetPoint;
        private Int32 duration;
        private BehaviorType myBehaviorType;
        #endregion
        #region [ Properties ]
        public Int32 ID
        {
            get{return id;}
            set
            {
                id = value;
                // Each setter passes its own property name as the notification string, so renaming
                // a property means changing this string too.
                OnPropertyChanged("ID");
            }
        }
        public Int32 AlarmChannelID
        {
            get{return alarmChannelID;}
            set
            {
                alarmChannelID = value;
                OnPropertyChanged("AlarmChannelID");
            }
        }
        public Int32 AlarmAlarmInputID
        {
            get{return alarmAlarmInputID;}
            set
            {
                alarmAlarmInputID = value;
                OnPropertyChanged("AlarmAlarmInputID");
            }
        }
        public AlarmType MyAlarmType
        {
            get{return myAlarmType;}
            set
            {
                myAlarmType = value;
                OnPropertyChanged("MyAlarmType");
            }
        }
        public Int32 LinkageDeviceID
        {
            get{return linkageDeviceID;}
            set
            {
                linkageDeviceID = value;
                OnPropertyChanged("LinkageDeviceID");
            }
        }
        public Int32 LinkageChannelID
        {
            get{return linkageChannelID;}
            set
            {
                linkageChannelID = value;
                OnPropertyChanged("LinkageChannelID");
            }
        }
        public Int32 WindowNo
        {
            get{return windowNo;}
            set
            {
                windowNo = value;
                OnPropertyChanged("WindowNo");
            }
        }
        public Int32 PresetPoint
        {
            get{return presetPoint;}
            set
            {
                presetPoint = value;
                OnPropertyChanged("PresetPoint");
            }
        }
        public Int32 Duration
        {
            get{return duration;}
            set
            {
                duration = value;
                OnPropertyChanged("Duration");
            }
        }
        public BehaviorType MyBehaviorType
        {
            get{return myBehaviorType;}
            set
            {
                myBehaviorType = value;
                OnPropertyChanged("MyBehaviorType");
                // Behaviour Play forces WindowNo to -1 and any other behaviour forces it to 0,
                // overwriting the window number set before. This also raises a second
                // notification, for WindowNo.
                if(myBehaviorType == BehaviorType.Play)
                {
                    WindowNo = -1;
                }
                else
                {
                    WindowNo = 0;
                }
            }
        }
        #endregion
        public LinkageAlarmRule():base()
        {
            ID = -1;
            AlarmChannelID = -1;
            AlarmAlarmInputID = -1;
            MyAlarmType = AlarmType.DynamicDetection;
            LinkageDeviceID = -1;
            LinkageChannelID = -1;
            // This -1 is overwritten when MyBehaviorType is set to Play below, which again yields
            // -1.
            WindowNo = -1;
            PresetPoint = -1;
            // The duration defaults to 20, unlike the -1 used for the other numeric fields.
            Duration = 20;//默认20秒
            MyBehaviorType = BehaviorType.Play;
        }
        public LinkageAlarmRule(Int32 id, Int32 alarmChannelID, Int32 alarmAlarmInputID, AlarmType myAlarmType, Int32 linkageDeviceID, Int32 linkageChannelID, Int32 windowNo, Int32 presetPoint, Int32 duration, BehaviorType myBehaviorType):base()
        {
            ID = id;
            AlarmChannelID = alarmChannelID;
            AlarmAlarmInputID = alarmAlarmInputID;
            MyAlarmType = myAlarmType;
            LinkageDeviceID = linkageDeviceID;
            LinkageChannelID = linkageChannelID;
            // Behaviour must be set before WindowNo. Given windowNo 3 and BehaviorType.Play, the
            // setter first makes WindowNo -1 and the next line restores 3; in the reverse order
            // the rule would end with -1.
            MyBehaviorType = myBehaviorType;
            WindowNo = windowNo;
            PresetPoint = presetPoint;
            Duration = duration;
        }

        public LinkageAlarmRule(LinkageAlarmRule linkageAlarmRule)
        {
            ID = linkageAlarmRule.ID;
            AlarmChannelID = linkageAlarmRule.AlarmChannelID;
            AlarmAlarmInputID = linkageAlarmRule.AlarmAlarmInputID;
            MyAlarmType = linkageAlarmRule.MyAlarmType;
            LinkageDeviceID = linkageAlarmRule.LinkageDeviceID;
            LinkageChannelID = linkageAlarmRule.LinkageChannelID;
            // Same order as above, so the copied WindowNo survives the reset done by the behaviour
            // setter.
            MyBehaviorType = linkageAlarmRule.MyBehaviorType;
            WindowNo = linkageAlarmRule.WindowNo;
            PresetPoint = linkageAlarmRule.PresetPoint;
            Duration = linkageAlarmRule.Duration;
        }
    }
}
