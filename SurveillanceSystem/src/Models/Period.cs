/*
 * Holds one time span of a recording template for a user, as separate start and end hours and
 * minutes, with each change reported to bound views. It can be built from stored values, as a new
 * span with no ID, or as a copy of another span.
 */
namespace SurveillanceSystem.Models
{
    /// <summary>
    /// 录象模板中的时间段
    /// </summary>
    public class Period : ModelBase
    {
        /// <summary>
        /// The four values are plain ints with no range check, so hours outside 0-23, minutes
        /// outside 0-59 and an end earlier than the start are all accepted.
        /// </summary>
        private int startHour;
        private int startMinute;
        private int endHour;
        private int endMinute;

        /// <summary>
        /// 时间段编号
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 时间段所属用户
        /// </summary>
        public int UserID { get; set; }

        /// <summary>
        /// 开始小时
        /// </summary>
        public int StartHour
        {
            get { return startHour; }
            set
            {
                startHour = value;
                this.OnPropertyChanged("StartHour");
            }
        }

        /// <summary>
        /// 开始分钟
        /// </summary>
        public int StartMinute
        {
            get { return startMinute; }
            set
            {
                startMinute = value;
                this.OnPropertyChanged("StartMinute");
            }
        }

        /// <summary>
        /// 结束小时
        /// </summary>
        public int EndHour
        {
            get { return endHour; }
            set
            {
                endHour = value;
                this.OnPropertyChanged("EndHour");
            }
        }

        /// <summary>
        /// 结束分钟
        /// </summary>
        public int EndMinute
        {
            get { return endMinute; }
            set
            {
                endMinute = value;
                this.OnPropertyChanged("EndMinute");
            }
        }

        /// <summary>
        /// 构造函数，从现有时间段构造
        /// </summary>
        /// <param name="id">时间段编号</param>
        /// <param name="userID">时间段所属用户ID</param>
        /// <param name="startHour">开始小时</param>
        /// <param name="startMinute">开始分钟</param>
        /// <param name="endHour">结束小时</param>
        /// <param name="endMinute">结束分钟</param>
        public Period(int id, int userID, int startHour, int startMinute, int endHour, int endMinute)
        {
            // Each value goes through its property setter rather than straight into the field.
            this.ID = id;
            this.UserID = userID;
            this.StartHour = startHour;
            this.StartMinute = startMinute;
            this.EndHour = endHour;
            this.EndMinute = endMinute;
        }

        /// <summary>
        /// 构造函数，新建时间段构造，时间为00:00-00:00
        /// </summary>
        /// <param name="userID">时间段所属用户ID</param>
        public Period(int userID)
        {
            // An ID of -1 marks a span that has no ID yet. The four time fields keep their default
            // of 0, which gives 00:00-00:00.
            this.ID = -1;
            this.UserID = userID;
        }

        /// <summary>
        /// 复制构造函数
        /// </summary>
        /// <param name="period">时间段</param>
        public Period(Period period)
        {
            // Copies all six values into a separate object, so later edits to the copy do not
            // change the source span or any view bound to it.
            this.ID = period.ID;
            this.UserID = period.UserID;
            this.StartHour = period.StartHour;
            this.StartMinute = period.StartMinute;
            this.EndHour = period.EndHour;
            this.EndMinute = period.EndMinute;
        }
    }
}
