/*
 * Holds one channel's weekly recording schedule: an ID, a channel number, one ScheduleTemplate per
 * weekday, and two bindable flags. Every weekday setter stores its template, raises its own change
 * notification and then recomputes HasNotEmptyTemplate from all seven days. The flag becomes false
 * only when all seven days hold a template whose Name equals the application resource
 * String_EmptyTemplate. It becomes true when all seven are set and at least one name differs.
 * While any day is null the flag keeps its previous value. The constructor assigns Monday through
 * Sunday in order, so with non-null arguments the flag is first decided by the Sunday assignment.
 */
namespace SurveillanceSystem.Models
{
    using Helper;
    using System.Windows;

    /// <summary>
    /// 录像程序
    /// </summary>
    public class VideoProgram : ModelBase
    {
        /// <summary>
        /// 录像程序编号
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 频道号
        /// </summary>
        public int ChannelID { get; set; }

        //是否正在录象
        private bool isRecording;

        /// <summary>
        /// 星期一的录象模板
        /// </summary>
        ScheduleTemplate scheduleTemplateOfMonday;

        /// <summary>
        /// 星期二的录象模板
        /// </summary>
        ScheduleTemplate scheduleTemplateOfTuesday;

        /// <summary>
        /// 星期三的录象模板
        /// </summary>
        ScheduleTemplate scheduleTemplateOfWednesday;

        /// <summary>
        /// 星期四的录象模板
        /// </summary>
        ScheduleTemplate scheduleTemplateOfThursday;

        /// <summary>
        /// 星期五的录象模板
        /// </summary>
        ScheduleTemplate scheduleTemplateOfFriday;

        /// <summary>
        /// 星期六的录象模板
        /// </summary>
        ScheduleTemplate scheduleTemplateOfSaturday;

        /// <summary>
        /// 星期天的录象模板
        /// </summary>
        ScheduleTemplate scheduleTemplateOfSunday;

        //是否有录象模板，不为空
        private bool hasNotEmptyTemplate;

        /// <summary>
        /// 星期一的录象模板属性
        /// </summary>
        public ScheduleTemplate ScheduleTemplateOfMonday
        {
            get { return scheduleTemplateOfMonday; }

            // Like every weekday setter, this one recomputes HasNotEmptyTemplate from all seven
            // days, not only from the value just set.
            set
            {
                // The field is written first so that the check below, which reads every day
                // through its property, already sees the new Monday value.
                scheduleTemplateOfMonday = value;
                // The day's own notification is raised before the flag is recomputed, so a handler
                // of this event still reads the previous HasNotEmptyTemplate.
                this.OnPropertyChanged("ScheduleTemplateOfMonday");

                // With any day null the whole check is skipped and HasNotEmptyTemplate keeps its
                // last value, which is false for a new object. Example: if all seven days are set
                // to empty-named templates and Monday is then set to null, the flag stays false.
                if (ScheduleTemplateOfMonday != null
                    && ScheduleTemplateOfTuesday != null
                    && ScheduleTemplateOfWednesday != null
                    && ScheduleTemplateOfThursday != null
                    && ScheduleTemplateOfFriday != null
                    && ScheduleTemplateOfSaturday != null
                    && ScheduleTemplateOfSunday != null)
                {
                    // Each comparison looks up the String_EmptyTemplate resource again and
                    // compares it with ordinal, case-sensitive string equality. The && chain stops
                    // at the first day whose Name differs, so a Monday named Weekdays settles the
                    // result after one lookup. FindResource throws when the key is found in no
                    // resource dictionary, and the cast throws if the resource is not a string.
                    if (ScheduleTemplateOfMonday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfTuesday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfWednesday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfThursday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfFriday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfSaturday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfSunday.Name == (string)App.Current.FindResource("String_EmptyTemplate"))
                    {
                        // This branch is reached only when all seven names equal the resource
                        // text; the week then counts as having no template.
                        HasNotEmptyTemplate = false;
                        return;
                    }
                    else
                    {
                        // Any day whose Name differs makes the flag true, whatever its periods
                        // hold.
                        HasNotEmptyTemplate = true;
                    }
                }
            }
        }

        /// <summary>
        /// 星期二的录象模板属性
        /// </summary>
        public ScheduleTemplate ScheduleTemplateOfTuesday
        {
            get { return scheduleTemplateOfTuesday; }

            set
            {
                scheduleTemplateOfTuesday = value;
                this.OnPropertyChanged("ScheduleTemplateOfTuesday");

                // The constructor assigns Monday first, so this condition is false at the Tuesday
                // assignment. With non-null arguments it first holds at the Sunday assignment.
                if (ScheduleTemplateOfMonday != null
                    && ScheduleTemplateOfTuesday != null
                    && ScheduleTemplateOfWednesday != null
                    && ScheduleTemplateOfThursday != null
                    && ScheduleTemplateOfFriday != null
                    && ScheduleTemplateOfSaturday != null
                    && ScheduleTemplateOfSunday != null)
                {
                    // Example: every day is named with the resource text except Tuesday, named
                    // Night. The first comparison passes, the second fails, and the else branch
                    // sets the flag true.
                    if (ScheduleTemplateOfMonday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfTuesday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfWednesday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfThursday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfFriday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfSaturday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfSunday.Name == (string)App.Current.FindResource("String_EmptyTemplate"))
                    {
                        // Setting the flag to false raises its notification even when it was
                        // already false.
                        HasNotEmptyTemplate = false;
                        return;
                    }
                    else
                    {
                        HasNotEmptyTemplate = true;
                    }
                }
            }
        }

        /// <summary>
        /// 星期三的录象模板属性
        /// </summary>
        public ScheduleTemplate ScheduleTemplateOfWednesday
        {
            get { return scheduleTemplateOfWednesday; }

            set
            {
                scheduleTemplateOfWednesday = value;
                this.OnPropertyChanged("ScheduleTemplateOfWednesday");

                // Only references are tested here. A template with a null Name passes this test,
                // then compares unequal to the resource text, so it counts as non-empty.
                if (ScheduleTemplateOfMonday != null
                    && ScheduleTemplateOfTuesday != null
                    && ScheduleTemplateOfWednesday != null
                    && ScheduleTemplateOfThursday != null
                    && ScheduleTemplateOfFriday != null
                    && ScheduleTemplateOfSaturday != null
                    && ScheduleTemplateOfSunday != null)
                {
                    // The test is by Name alone, not by ID or periods. A real template renamed to
                    // the resource text would count as empty.
                    if (ScheduleTemplateOfMonday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfTuesday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfWednesday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfThursday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfFriday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfSaturday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfSunday.Name == (string)App.Current.FindResource("String_EmptyTemplate"))
                    {
                        HasNotEmptyTemplate = false;
                        return;
                    }
                    else
                    {
                        HasNotEmptyTemplate = true;
                    }
                }
            }
        }

        /// <summary>
        /// 星期四的录象模板属性
        /// </summary>
        public ScheduleTemplate ScheduleTemplateOfThursday
        {
            get { return scheduleTemplateOfThursday; }

            set
            {
                scheduleTemplateOfThursday = value;
                this.OnPropertyChanged("ScheduleTemplateOfThursday");

                // Replacing Thursday with a different template object that has the same name still
                // reruns the check and re-raises the flag's notification.
                if (ScheduleTemplateOfMonday != null
                    && ScheduleTemplateOfTuesday != null
                    && ScheduleTemplateOfWednesday != null
                    && ScheduleTemplateOfThursday != null
                    && ScheduleTemplateOfFriday != null
                    && ScheduleTemplateOfSaturday != null
                    && ScheduleTemplateOfSunday != null)
                {
                    // A name that differs from the resource text only in letter case or
                    // surrounding spaces counts as non-empty.
                    if (ScheduleTemplateOfMonday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfTuesday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfWednesday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfThursday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfFriday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfSaturday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfSunday.Name == (string)App.Current.FindResource("String_EmptyTemplate"))
                    {
                        HasNotEmptyTemplate = false;
                        return;
                    }
                    else
                    {
                        HasNotEmptyTemplate = true;
                    }
                }
            }
        }

        /// <summary>
        /// 星期五的录象模板属性
        /// </summary>
        public ScheduleTemplate ScheduleTemplateOfFriday
        {
            get { return scheduleTemplateOfFriday; }

            set
            {
                // Assigning the same Friday object again is not skipped: the field is rewritten
                // and both notifications fire.
                scheduleTemplateOfFriday = value;
                this.OnPropertyChanged("ScheduleTemplateOfFriday");

                if (ScheduleTemplateOfMonday != null
                    && ScheduleTemplateOfTuesday != null
                    && ScheduleTemplateOfWednesday != null
                    && ScheduleTemplateOfThursday != null
                    && ScheduleTemplateOfFriday != null
                    && ScheduleTemplateOfSaturday != null
                    && ScheduleTemplateOfSunday != null)
                {
                    // All seven resource lookups happen only when the first six names all match,
                    // so an assignment costs at most seven FindResource calls.
                    if (ScheduleTemplateOfMonday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfTuesday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfWednesday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfThursday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfFriday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfSaturday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfSunday.Name == (string)App.Current.FindResource("String_EmptyTemplate"))
                    {
                        HasNotEmptyTemplate = false;
                        return;
                    }
                    else
                    {
                        HasNotEmptyTemplate = true;
                    }
                }
            }
        }

        /// <summary>
        /// 星期六的录象模板属性
        /// </summary>
        public ScheduleTemplate ScheduleTemplateOfSaturday
        {
            get { return scheduleTemplateOfSaturday; }

            set
            {
                scheduleTemplateOfSaturday = value;
                this.OnPropertyChanged("ScheduleTemplateOfSaturday");

                // The flag is only written inside this block. A week that goes from all-empty to a
                // null Saturday keeps false, and one that goes from mixed names to a null Saturday
                // keeps true.
                if (ScheduleTemplateOfMonday != null
                    && ScheduleTemplateOfTuesday != null
                    && ScheduleTemplateOfWednesday != null
                    && ScheduleTemplateOfThursday != null
                    && ScheduleTemplateOfFriday != null
                    && ScheduleTemplateOfSaturday != null
                    && ScheduleTemplateOfSunday != null)
                {
                    if (ScheduleTemplateOfMonday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfTuesday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfWednesday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfThursday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfFriday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfSaturday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfSunday.Name == (string)App.Current.FindResource("String_EmptyTemplate"))
                    {
                        HasNotEmptyTemplate = false;
                        return;
                    }
                    else
                    {
                        HasNotEmptyTemplate = true;
                    }
                }
            }
        }

        /// <summary>
        /// 星期天的录象模板属性
        /// </summary>
        public ScheduleTemplate ScheduleTemplateOfSunday
        {
            get { return scheduleTemplateOfSunday; }

            set
            {
                scheduleTemplateOfSunday = value;
                this.OnPropertyChanged("ScheduleTemplateOfSunday");

                // In the constructor this is the last weekday assigned, so with seven non-null
                // arguments this is the call that first decides HasNotEmptyTemplate.
                if (ScheduleTemplateOfMonday != null
                    && ScheduleTemplateOfTuesday != null
                    && ScheduleTemplateOfWednesday != null
                    && ScheduleTemplateOfThursday != null
                    && ScheduleTemplateOfFriday != null
                    && ScheduleTemplateOfSaturday != null
                    && ScheduleTemplateOfSunday != null)
                {
                    if (ScheduleTemplateOfMonday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfTuesday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfWednesday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfThursday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfFriday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfSaturday.Name == (string)App.Current.FindResource("String_EmptyTemplate")
                        && ScheduleTemplateOfSunday.Name == (string)App.Current.FindResource("String_EmptyTemplate"))
                    {
                        HasNotEmptyTemplate = false;
                        return;
                    }
                    else
                    {
                        HasNotEmptyTemplate = true;
                    }
                }
            }
        }

        /// <summary>
        /// 是否有录象模板，不为空
        /// </summary>
        public bool HasNotEmptyTemplate
        {
            get { return hasNotEmptyTemplate; }
            // The setter is public, but a value assigned from outside holds only until a weekday
            // assignment next finds all seven days non-null and recomputes it.
            set
            {
                hasNotEmptyTemplate = value;
                // The notification is raised on every assignment, including ones that leave the
                // value unchanged.
                this.OnPropertyChanged("HasNotEmptyTemplate");
            }
        }

        /// <summary>
        /// 是否正在录象
        /// </summary>
        public bool IsRecording
        {
            get { return isRecording; }
            set
            {
                // This flag is not tied to the templates; within this class only the constructor
                // sets it.
                isRecording = value;
                this.OnPropertyChanged("IsRecording");
            }
        }

       
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="id">录像程序编号</param>
        /// <param name="channelID">频道号</param>
        /// <param name="scheduleTemplateOfMonday">星期一录象模板</param>
        /// <param name="scheduleTemplateOfTuesday">星期二录象模板</param>
        /// <param name="scheduleTemplateOfWednesday">星期三录象模板</param>
        /// <param name="scheduleTemplateOfThursday">星期四录象模板</param>
        /// <param name="scheduleTemplateOfFriday">星期五录象模板</param>
        /// <param name="scheduleTemplateOfSaturday">星期六录象模板</param>
        /// <param name="scheduleTemplateOfSunday">星期天录象模板</param>
        public VideoProgram(
            int id, 
            int channelID,
            ScheduleTemplate scheduleTemplateOfMonday,
           ScheduleTemplate scheduleTemplateOfTuesday,
           ScheduleTemplate scheduleTemplateOfWednesday,
           ScheduleTemplate scheduleTemplateOfThursday,
           ScheduleTemplate scheduleTemplateOfFriday,
           ScheduleTemplate scheduleTemplateOfSaturday,
           ScheduleTemplate scheduleTemplateOfSunday)
        {
            // ID and ChannelID are plain auto-properties and raise no change notification.
            this.ID = id;
            this.ChannelID = channelID;
            // The days go through their property setters rather than the fields, so each raises
            // its notification and runs the seven-day check.
            this.ScheduleTemplateOfMonday = scheduleTemplateOfMonday;
            this.ScheduleTemplateOfTuesday = scheduleTemplateOfTuesday;
            this.ScheduleTemplateOfWednesday = scheduleTemplateOfWednesday;
            this.ScheduleTemplateOfThursday = scheduleTemplateOfThursday;
            this.ScheduleTemplateOfFriday = scheduleTemplateOfFriday;
            this.ScheduleTemplateOfSaturday = scheduleTemplateOfSaturday;
            // Example: if all seven arguments are named with the resource text, the flag is false
            // after this line; one template named Office makes it true. Any null argument leaves
            // the flag at its default false.
            this.ScheduleTemplateOfSunday = scheduleTemplateOfSunday;
            // IsRecording already starts as false; this assignment still raises its change
            // notification.
            this.IsRecording = false;
        }
    }
}
