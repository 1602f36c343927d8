/*
 * A task entry in a surveillance schedule that holds a start time or a duration, plus a Time
 * string kept in step with whichever of the two the schedule's RunningType selects. The StartTime
 * and Duration setters write into Time, while the id-and-time constructor goes the other way and
 * parses Time back into StartTime or Duration. MySchedule must be assigned before either setter
 * runs, since both read its RunningType. Equality compares only IDs.
 */
using System;
using SurveillanceSystem.Types;

namespace SurveillanceSystem.Models
{
    public class SurveillanceTaskItem : ModelBase
    {
        private SurveillanceTask sourceTask;
        private DateTime startTime;
        private int duration;
        private string time;

        /// <summary>
        /// 所属的计划
        /// </summary>
        public SurveillanceSchedule MySchedule { get; set; }

        /// <summary>
        /// 任务条目ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 来源的任务对象
        /// </summary>
        public SurveillanceTask SourceTask
        {
            get { return sourceTask; }
            set
            {
                sourceTask = value;
                this.OnPropertyChanged("SourceTask");
            }
        }

        /// <summary>
        /// 任务开始时间
        /// </summary>
        public DateTime StartTime
        {
            get { return startTime; }
            set
            {
                startTime = value;
                // Only in StartTime mode; for example, 14:05:30 becomes Time "14:05", dropping the
                // seconds.
                if (MySchedule.RunningType == ScheduleRunningType.StartTime) Time = startTime.ToString("HH:mm");
                this.OnPropertyChanged("StartTime");
            }
        }

        /// <summary>
        /// 任务运行时间
        /// </summary>
        public int Duration
        {
            get { return duration; }
            set
            {
                duration = value;
                // In RunningTime mode a duration of 15 becomes Time "15".
                if (MySchedule.RunningType == ScheduleRunningType.RunningTime) Time = duration.ToString();
                this.OnPropertyChanged("Duration");
            }
        }

        /// <summary>
        /// 任务进程字符，可表示开始时间或运行时间
        /// </summary>
        public string Time
        {
            get { return time; }
            set
            {
                time = value;
                this.OnPropertyChanged("Time");
            }
        }

        /// <summary>
        /// 以默认的方式构造任务条目
        /// </summary>
        /// <param name="mySchedule">所属的计划</param>
        public SurveillanceTaskItem(SurveillanceSchedule mySchedule)
        {
            // Assigned first because the StartTime and Duration setters below read
            // MySchedule.RunningType.
            MySchedule = mySchedule;
            // Every item built this way gets ID -1, so == treats any two of them as equal.
            ID = -1;
            SourceTask = new SurveillanceTask();
            if (MySchedule.RunningType == ScheduleRunningType.StartTime)
            {
                StartTime = DateTime.Now;
            }
            else
            {
                Duration = 1;
            }
        }

        /// <summary>
        /// 以指定的ID、资源、时间构造任务条目
        /// </summary>
        /// <param name="mySchedule">所属的计划</param>
        /// <param name="id">任务编号</param>
        /// <param name="sourceTask">来源的任务</param>
        /// <param name="time">时间</param>
        public SurveillanceTaskItem(SurveillanceSchedule mySchedule, int id, SurveillanceTask sourceTask, string time)
        {
            MySchedule = mySchedule;
            ID = id;
            SourceTask = sourceTask;
            Time = time;

            if (MySchedule.RunningType == ScheduleRunningType.StartTime)
            {
                // Time must be "hour:minute", so "08:30" gives today at 08:30 with the current
                // second. A string with no colon or with non-numeric parts makes the index or
                // int.Parse throw.
                string[] timePart = Time.Split(new Char[] { ':' });
                StartTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day,
                    int.Parse(timePart[0]), int.Parse(timePart[1]), DateTime.Now.Second);
            }
            else
            {
                // In RunningTime mode Time must be a whole number, or int.Parse throws.
                Duration = int.Parse(Time);
            }
        }

        /// <summary>
        /// 拷贝构造函数
        /// </summary>
        /// <param name="taskItem">已有的任务条目</param>
        public SurveillanceTaskItem(SurveillanceTaskItem taskItem)
        {
            MySchedule = taskItem.MySchedule;
            ID = taskItem.ID;
            SourceTask = taskItem.SourceTask;
            Time = taskItem.Time;
            // Time is copied first, and then whichever of StartTime and Duration matches the
            // schedule's mode rewrites it from that value.
            StartTime = taskItem.StartTime;
            Duration = taskItem.Duration;
        }

        /// <summary>
        /// Two references are equal when they are the same object, including both null, or when
        /// both are non-null with the same ID. Null against non-null is unequal.
        /// </summary>
        public static bool operator ==(SurveillanceTaskItem object1, SurveillanceTaskItem object2)
        {
            if (ReferenceEquals(object1, object2))
                return true;

            if (((object)object1 == null) || ((object)object2 == null))
                return false;

            return (object1.ID == object2.ID);
        }

        public static bool operator !=(SurveillanceTaskItem object1, SurveillanceTaskItem object2)
        {
            return !(object1 == object2);
        }
    }
}
