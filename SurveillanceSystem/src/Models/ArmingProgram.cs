/*
 * Holds one alarm input's arming schedule on a channel: a ScheduleTemplate for each weekday plus
 * two flags that notify the view when they change. Every day setter stores its template and raises
 * PropertyChanged. Once all seven days are non-null, it then recomputes HasNoAllDayTemplate by
 * comparing each template's Name with the localized String_AllDayTemplate resource. The
 * constructor assigns Monday through Sunday in that order through these setters, so the flag first
 * gets a computed value when Sunday is set. IsRecording starts false; nothing in this class
 * changes it afterwards.
 */
using System.Windows;

namespace SurveillanceSystem.Models
{
    /// <summary>
    /// 布撤防计划
    /// </summary>
    public class ArmingProgram : ModelBase
    {
        private ScheduleTemplate scheduleTemplateOfMonday;      //周一的时间模板
        private ScheduleTemplate scheduleTemplateOfTuesday;     //周二的时间模板
        private ScheduleTemplate scheduleTemplateOfWednesday;   //周三的时间模板
        private ScheduleTemplate scheduleTemplateOfThursday;    //周四的时间模板
        private ScheduleTemplate scheduleTemplateOfFriday;      //周五的时间模板
        private ScheduleTemplate scheduleTemplateOfSaturday;    //周六的时间模板
        private ScheduleTemplate scheduleTemplateOfSunday;      //周日的时间模板
        private bool hasNoAllDayTemplate;                       //如果有时间设置不是全天，则为true。
        private bool isRecording;                               //设备是否在录像

        /// <summary>
        /// 布撤防唯一ID
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 报警输入所在的通道id
        /// </summary>
        public int ChannelID { get; set; }
        /// <summary>
        /// 报警输入的id。报警输入是指各报警输入口，如DVR一体机中的报警1，报警2，报警3，报警4
        /// </summary>
        public int AlarmInputID { get; set; }
        /// <summary>
        /// 周一的时间模板
        /// </summary>
        public ScheduleTemplate ScheduleTemplateOfMonday
        {
            get { return scheduleTemplateOfMonday; }
            set
            {
                // The field is written before the check below, so the recomputation already sees
                // the new Monday template.
                scheduleTemplateOfMonday = value;
                // Notification goes out before HasNoAllDayTemplate is recomputed, so a listener
                // reacting to this change may still read the previous flag.
                OnPropertyChanged("ScheduleTemplateOfMonday");

                //只有当所有星期的模板都设置了，才作判断。
                if (this.ScheduleTemplateOfMonday != null &&
                    this.ScheduleTemplateOfTuesday != null &&
                    this.ScheduleTemplateOfWednesday != null &&
                    this.ScheduleTemplateOfThursday != null &&
                    this.ScheduleTemplateOfFriday != null &&
                    this.ScheduleTemplateOfSaturday != null && 
                    this.ScheduleTemplateOfSunday != null)
                {
                    // Templates are matched by Name against the String_AllDayTemplate resource,
                    // not by ID, so the result depends on the resources loaded. FindResource
                    // throws if the key is in no dictionary. Example: Monday to Saturday named
                    // with that text and Sunday named otherwise makes the flag true.
                    if (this.ScheduleTemplateOfMonday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfTuesday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfWednesday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfThursday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfFriday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfSaturday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfSunday.Name == (string)Application.Current.FindResource("String_AllDayTemplate"))
                    {
                        // All seven days carry the all-day name, so the flag is cleared.
                        this.HasNoAllDayTemplate = false;
                    }
                    else
                    {
                        // At least one day differs. A single day, such as only Wednesday, is
                        // enough to set the flag.
                        this.HasNoAllDayTemplate = true;
                    }
                }
            }
        }
        /// <summary>
        /// 周二的时间模板
        /// </summary>
        public ScheduleTemplate ScheduleTemplateOfTuesday
        {
            get { return scheduleTemplateOfTuesday; }
            set
            {
                // In the constructor Tuesday is set while Wednesday to Sunday are still null, so
                // the check below is skipped and the flag keeps its default false.
                scheduleTemplateOfTuesday = value;
                OnPropertyChanged("ScheduleTemplateOfTuesday");

                //只有当所有星期的模板都设置了，才作判断。
                if (this.ScheduleTemplateOfMonday != null &&
                    this.ScheduleTemplateOfTuesday != null &&
                    this.ScheduleTemplateOfWednesday != null &&
                    this.ScheduleTemplateOfThursday != null &&
                    this.ScheduleTemplateOfFriday != null &&
                    this.ScheduleTemplateOfSaturday != null &&
                    this.ScheduleTemplateOfSunday != null)
                {
                    // Same seven-way test as in every other day setter. Changing how all-day is
                    // decided means changing all seven copies alike, or the flag would depend on
                    // which day was set last.
                    if (this.ScheduleTemplateOfMonday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfTuesday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfWednesday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfThursday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfFriday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfSaturday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfSunday.Name == (string)Application.Current.FindResource("String_AllDayTemplate"))
                    {
                        // Reached only when every day, this one included, carries the all-day
                        // name.
                        this.HasNoAllDayTemplate = false;
                    }
                    else
                    {
                        // For example, a Tuesday template with any other name lands here, even
                        // when the other six days are all-day.
                        this.HasNoAllDayTemplate = true;
                    }
                }
            }
        }
        /// <summary>
        /// 周三的时间模板
        /// </summary>
        public ScheduleTemplate ScheduleTemplateOfWednesday
        {
            get { return scheduleTemplateOfWednesday; }
            set
            {
                // Assigning null here makes the null check below fail. The recomputation is then
                // skipped and HasNoAllDayTemplate keeps whatever value it had before.
                scheduleTemplateOfWednesday = value;
                OnPropertyChanged("ScheduleTemplateOfWednesday");

                //只有当所有星期的模板都设置了，才作判断。
                if (this.ScheduleTemplateOfMonday != null &&
                   this.ScheduleTemplateOfTuesday != null &&
                   this.ScheduleTemplateOfWednesday != null &&
                   this.ScheduleTemplateOfThursday != null &&
                   this.ScheduleTemplateOfFriday != null &&
                   this.ScheduleTemplateOfSaturday != null &&
                   this.ScheduleTemplateOfSunday != null)
                {
                    // && short-circuits, so evaluation stops at the first day whose Name differs
                    // and later days' resources are not looked up.
                    if (this.ScheduleTemplateOfMonday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfTuesday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfWednesday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfThursday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfFriday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfSaturday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfSunday.Name == (string)Application.Current.FindResource("String_AllDayTemplate"))
                    {
                        // Clearing the flag still raises its change notification, even if it was
                        // already false.
                        this.HasNoAllDayTemplate = false;
                    }
                    else
                    {
                        this.HasNoAllDayTemplate = true;
                    }
                }
            }
        }
        /// <summary>
        /// 周四的时间模板
        /// </summary>
        public ScheduleTemplate ScheduleTemplateOfThursday
        {
            get { return scheduleTemplateOfThursday; }
            set
            {
                // No equality guard: assigning the same template again still raises
                // PropertyChanged and reruns the check.
                scheduleTemplateOfThursday = value;
                OnPropertyChanged("ScheduleTemplateOfThursday");

                //只有当所有星期的模板都设置了，才作判断。
                if (this.ScheduleTemplateOfMonday != null &&
                   this.ScheduleTemplateOfTuesday != null &&
                   this.ScheduleTemplateOfWednesday != null &&
                   this.ScheduleTemplateOfThursday != null &&
                   this.ScheduleTemplateOfFriday != null &&
                   this.ScheduleTemplateOfSaturday != null &&
                   this.ScheduleTemplateOfSunday != null)
                {
                    // The resource string is fetched anew for every comparison, so a resource
                    // dictionary swapped at runtime is picked up the next time any day is set.
                    if (this.ScheduleTemplateOfMonday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfTuesday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfWednesday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfThursday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfFriday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfSaturday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfSunday.Name == (string)Application.Current.FindResource("String_AllDayTemplate"))
                    {
                        // Example: all seven templates named with the all-day text, so the flag
                        // becomes false.
                        this.HasNoAllDayTemplate = false;
                    }
                    else
                    {
                        this.HasNoAllDayTemplate = true;
                    }
                }
            }
        }
        /// <summary>
        /// 周五的时间模板
        /// </summary>
        public ScheduleTemplate ScheduleTemplateOfFriday
        {
            get { return scheduleTemplateOfFriday; }
            set
            {
                // Setting Friday after construction, with all days already non-null, recomputes
                // the flag at once from all seven names.
                scheduleTemplateOfFriday = value;
                OnPropertyChanged("ScheduleTemplateOfFriday");

                //只有当所有星期的模板都设置了，才作判断。
                if (this.ScheduleTemplateOfMonday != null &&
                   this.ScheduleTemplateOfTuesday != null &&
                   this.ScheduleTemplateOfWednesday != null &&
                   this.ScheduleTemplateOfThursday != null &&
                   this.ScheduleTemplateOfFriday != null &&
                   this.ScheduleTemplateOfSaturday != null &&
                   this.ScheduleTemplateOfSunday != null)
                {
                    // Only the Name is compared; two templates with different contents but the
                    // same name count alike.
                    if (this.ScheduleTemplateOfMonday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfTuesday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfWednesday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfThursday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfFriday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfSaturday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfSunday.Name == (string)Application.Current.FindResource("String_AllDayTemplate"))
                    {
                        // All seven days are all-day.
                        this.HasNoAllDayTemplate = false;
                    }
                    else
                    {
                        // Friday, or any other day, is not all-day.
                        this.HasNoAllDayTemplate = true;
                    }
                }
            }
        }
        /// <summary>
        /// 周六的时间模板
        /// </summary>
        public ScheduleTemplate ScheduleTemplateOfSaturday
        {
            get { return scheduleTemplateOfSaturday; }
            set
            {
                // Saturday is the sixth day set by the constructor, so the check below is still
                // skipped while Sunday is null.
                scheduleTemplateOfSaturday = value;
                OnPropertyChanged("ScheduleTemplateOfSaturday");

                //只有当所有星期的模板都设置了，才作判断。
                if (this.ScheduleTemplateOfMonday != null &&
                   this.ScheduleTemplateOfTuesday != null &&
                   this.ScheduleTemplateOfWednesday != null &&
                   this.ScheduleTemplateOfThursday != null &&
                   this.ScheduleTemplateOfFriday != null &&
                   this.ScheduleTemplateOfSaturday != null &&
                   this.ScheduleTemplateOfSunday != null)
                {
                    // A template whose Name is null never equals the resource text and counts as
                    // not all-day.
                    if (this.ScheduleTemplateOfMonday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfTuesday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfWednesday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfThursday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfFriday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfSaturday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfSunday.Name == (string)Application.Current.FindResource("String_AllDayTemplate"))
                    {
                        this.HasNoAllDayTemplate = false;
                    }
                    else
                    {
                        this.HasNoAllDayTemplate = true;
                    }
                }
            }
        }
        /// <summary>
        /// 周日的时间模板
        /// </summary>
        public ScheduleTemplate ScheduleTemplateOfSunday
        {
            get { return scheduleTemplateOfSunday; }
            set
            {
                // In the constructor this is the last day assigned. It is the first setter call
                // where all seven days can be non-null, so the flag gets its initial computed
                // value here.
                scheduleTemplateOfSunday = value;
                OnPropertyChanged("ScheduleTemplateOfSunday");

                //只有当所有星期的模板都设置了，才作判断。
                if (this.ScheduleTemplateOfMonday != null &&
                   this.ScheduleTemplateOfTuesday != null &&
                   this.ScheduleTemplateOfWednesday != null &&
                   this.ScheduleTemplateOfThursday != null &&
                   this.ScheduleTemplateOfFriday != null &&
                   this.ScheduleTemplateOfSaturday != null &&
                   this.ScheduleTemplateOfSunday != null)
                {
                    // If any constructor argument was null, this test never runs during
                    // construction and the flag stays false until a later setter completes the
                    // week.
                    if (this.ScheduleTemplateOfMonday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfTuesday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfWednesday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfThursday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfFriday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfSaturday.Name == (string)Application.Current.FindResource("String_AllDayTemplate") &&
                        this.ScheduleTemplateOfSunday.Name == (string)Application.Current.FindResource("String_AllDayTemplate"))
                    {
                        // Every day is all-day, so no partial-day schedule applies.
                        this.HasNoAllDayTemplate = false;
                    }
                    else
                    {
                        // At least one day uses a template other than all-day.
                        this.HasNoAllDayTemplate = true;
                    }
                }
            }
        }
        /// <summary>
        /// 如果有时间设置不是全天，则为true。
        /// </summary>
        public bool HasNoAllDayTemplate
        {
            get { return hasNoAllDayTemplate; }
            set
            {
                // Written by every day setter once all days are set, and also settable directly.
                // Later day assignments overwrite a value set directly.
                hasNoAllDayTemplate = value;
                // Raised on each assignment, even when the value does not change.
                OnPropertyChanged("HasNoAllDayTemplate");
            }
        }
        /// <summary>
        /// 设备是否在录像
        /// </summary>
        public bool IsRecording
        {
            get { return isRecording; }
            set
            {
                // Nothing in this class ties recording state to the schedule; callers set it.
                isRecording = value;
                // Raises change notification so bound views can reflect whether the device is
                // recording.
                OnPropertyChanged("IsRecording");
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ArmingProgram(int id,
            int channelID,
            int alarmInputID,
            ScheduleTemplate scheduleTemplateOfMonday,
            ScheduleTemplate scheduleTemplateOfTuesday,
            ScheduleTemplate scheduleTemplateOfWednesday,
            ScheduleTemplate scheduleTemplateOfThursday,
            ScheduleTemplate scheduleTemplateOfFriday,
            ScheduleTemplate scheduleTemplateOfSaturday,
            ScheduleTemplate scheduleTemplateOfSunday)
        {
            this.ID = id;
            this.ChannelID = channelID;
            this.AlarmInputID = alarmInputID;
            this.ScheduleTemplateOfMonday = scheduleTemplateOfMonday;
            this.ScheduleTemplateOfTuesday = scheduleTemplateOfTuesday;
            this.ScheduleTemplateOfWednesday = scheduleTemplateOfWednesday;
            this.ScheduleTemplateOfThursday = scheduleTemplateOfThursday;
            this.ScheduleTemplateOfFriday = scheduleTemplateOfFriday;
            this.ScheduleTemplateOfSaturday = scheduleTemplateOfSaturday;
            this.ScheduleTemplateOfSunday = scheduleTemplateOfSunday;
            // Already false by default; assigning it explicitly also raises one IsRecording
            // notification during construction.
            this.IsRecording = false;
        }
    }
}
