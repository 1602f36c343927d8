/*
 * Describes a named recording template owned by a user and made of six Period slots. A template
 * can be built from stored values, built blank for a user, or copied from another template. Only
 * Name raises a change notification. ToString returns Name, so a list that shows the object
 * displays the template name.
 */
namespace SurveillanceSystem.Models
{
    /// <summary>
    /// 录象模板的模型
    /// </summary>
    public class ScheduleTemplate : ModelBase
    {
        //模板名称
        private string name;

        /// <summary>
        /// 模板编号
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 模板所属用户
        /// </summary>
        public int UserID { get; set; }

        /// <summary>
        /// 时间段1
        /// </summary>
        public Period Period1 { get; set; }

        /// <summary>
        /// 时间段2
        /// </summary>
        public Period Period2 { get; set; }

        /// <summary>
        /// 时间段3
        /// </summary>
        public Period Period3 { get; set; }

        /// <summary>
        /// 时间段4
        /// </summary>
        public Period Period4 { get; set; }

        /// <summary>
        /// 时间段5
        /// </summary>
        public Period Period5 { get; set; }

        /// <summary>
        /// 时间段6
        /// </summary>
        public Period Period6 { get; set; }

        /// <summary>
        /// 模板名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                this.OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// 构造函数，从现有模板构造
        /// </summary>
        /// <param name="id">模板编号</param>
        /// <param name="userID">模板所属用户ID</param>
        /// <param name="name">模板名称</param>
        /// <param name="period1">时间段1</param>
        /// <param name="period2">时间段2</param>
        /// <param name="period3">时间段3</param>
        /// <param name="period4">时间段4</param>
        /// <param name="period5">时间段5</param>
        /// <param name="period6">时间段6</param>
        public ScheduleTemplate(
            int id,
            int userID,
            string name,
            Period period1,
            Period period2,
            Period period3,
            Period period4,
            Period period5,
            Period period6)
        {
            // The six Period arguments are stored as references, so this template and the caller
            // share those objects.
            this.ID = id;
            this.UserID = userID;
            // Name is set through the property, so its notification fires even during
            // construction.
            this.Name = name;
            this.Period1 = period1;
            this.Period2 = period2;
            this.Period3 = period3;
            this.Period4 = period4;
            this.Period5 = period5;
            this.Period6 = period6;
        }

        /// <summary>
        /// 构造函数，新建模板构造
        /// </summary>
        /// <param name="userID">模板所属用户ID</param>
        public ScheduleTemplate(int userID)
        {
            // A blank template gets ID -1 and an empty name. Each slot gets its own new Period
            // built from the user ID, so no two slots share an object.
            this.ID = -1;
            this.UserID = userID;
            this.Name = string.Empty;
            this.Period1 = new Period(userID);
            this.Period2 = new Period(userID);
            this.Period3 = new Period(userID);
            this.Period4 = new Period(userID);
            this.Period5 = new Period(userID);
            this.Period6 = new Period(userID);
        }

        /// <summary>
        /// 复制构造函数
        /// </summary>
        /// <param name="scheduleTemplate">录象模板</param>
        public ScheduleTemplate(ScheduleTemplate scheduleTemplate)
        {
            // A null argument throws NullReferenceException here. ID, user and name are copied as
            // values, while each Period is rebuilt through Period's copy constructor, so the copy
            // never holds the source's slot objects.
            this.ID = scheduleTemplate.ID;
            this.UserID = scheduleTemplate.UserID;
            this.Name = scheduleTemplate.Name;
            this.Period1 = new Period(scheduleTemplate.Period1);
            this.Period2 = new Period(scheduleTemplate.Period2);
            this.Period3 = new Period(scheduleTemplate.Period3);
            this.Period4 = new Period(scheduleTemplate.Period4);
            this.Period5 = new Period(scheduleTemplate.Period5);
            this.Period6 = new Period(scheduleTemplate.Period6);
        }

        //获得模板名称显示
        public override string ToString()
        {
            // This returns null when the template was built from stored values with a null name,
            // since that constructor passes the name through unchanged.
            return this.Name;
        }
    }
}
