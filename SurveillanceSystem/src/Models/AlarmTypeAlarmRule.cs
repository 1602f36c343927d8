/*
 * Holds the per-alarm-type settings of an alarm rule: the rule and alarm type it belongs to,
 * whether a sound plays and from which file, and whether the alarm is written to the alarm log.
 * Editable properties raise change notifications through ModelBase, while the two identifiers do
 * not. Three constructors create a default entry, an entry from explicit values, or a copy of
 * another entry.
 */
using System;
using SurveillanceSystem.Types;
using System.Windows.Threading;
using System.Windows;


namespace SurveillanceSystem.Models
{
    public class AlarmTypeAlarmRule : ModelBase
    {
        /// <summary>
        /// This is a plain auto-property, so changing it raises no PropertyChanged, unlike the
        /// backed properties below.
        /// </summary>
        public int ID
        {
            get;
            set;
        }//报警规则报警ID

        public int AlarmRuleID
        {
            get;
            set;
        }//报警规则ID

        private AlarmType myAlarmType;
        public AlarmType MyAlarmType
        {
            get
            {
                return myAlarmType;
            }
            set
            {
                myAlarmType = value;
                OnPropertyChanged("MyAlarmType");
            }
        }//报警类型

        private bool enableVoice;
        public bool EnableVoice
        {
            get
            {
                return enableVoice;
            }
            set
            {
                enableVoice = value;

                OnPropertyChanged("EnableVoice");
            }
        }//是否启用声音报警

        private string voiceFilePath;
        public string VoiceFilePath
        {
            get
            {
                return voiceFilePath;
            }
            set
            {
                voiceFilePath = value;
                OnPropertyChanged("VoiceFilePath");
            }
        }//语音文件所在路径

        private bool isAddToAlarmLog;
        public bool IsAddToAlarmLog
        {
            get
            {
                return isAddToAlarmLog;
            }
            set
            {
                isAddToAlarmLog = value;
                OnPropertyChanged("IsAddToAlarmLog");
            }
        }//是否添加到报警日志

        public AlarmTypeAlarmRule()
        {
            // Constructors assign through the property setters, so each notifying property raises
            // PropertyChanged while the object is still being built.
            ID = -1;
            AlarmRuleID = -1;
            MyAlarmType = AlarmType.None;
            EnableVoice = false;
            // The path is built from the working directory at construction time; for example,
            // C:\App gives C:\App\Audio\Alarm.mp3. A later change of working directory does not
            // alter entries already created.
            VoiceFilePath = Environment.CurrentDirectory + "\\Audio\\Alarm.mp3";
            IsAddToAlarmLog = true;
        }

        public AlarmTypeAlarmRule(int id, int alarmRuleID, AlarmType alarmType, bool enableVoice, string voiceFilePath, bool isAddToAlarmLog)
        {
            ID = id;
            AlarmRuleID = alarmRuleID;
            MyAlarmType = alarmType;
            EnableVoice = enableVoice;
            VoiceFilePath = voiceFilePath;
            IsAddToAlarmLog = isAddToAlarmLog;
        }

        public AlarmTypeAlarmRule(AlarmTypeAlarmRule alarmTypeAlarmRule)
        {
            // Every setting is copied field by field, so reassigning properties on the copy leaves
            // the source entry unchanged. A null argument throws here.
            ID = alarmTypeAlarmRule.ID;
            AlarmRuleID = alarmTypeAlarmRule.AlarmRuleID;
            MyAlarmType = alarmTypeAlarmRule.MyAlarmType;
            EnableVoice = alarmTypeAlarmRule.EnableVoice;
            VoiceFilePath = alarmTypeAlarmRule.VoiceFilePath;
            IsAddToAlarmLog = alarmTypeAlarmRule.IsAddToAlarmLog;
        }
    }
}
