using System.Collections.ObjectModel;
using SurveillanceSystem.Types;

namespace SurveillanceSystem.Models
{
    /// <summary>
    /// The Model of the Surveillance Schedule: a list of task items that are run by start time or
    /// one after another by running time.
    /// </summary>
    public class SurveillanceSchedule : ModelBase
    {
        /// <summary>
        /// Gets or sets the ID of the schedule.
        /// </summary>
        /// <value>
        /// The ID of the schedule.
        /// </value>
        public int ID { get; set; }

        private string name;
        /// <summary>
        /// Gets or sets the name of the schedule.
        /// </summary>
        /// <value>
        /// The name of the schedule.
        /// </value>
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        private ScheduleRunningType runningType;
        /// <summary>
        /// Gets or sets the running type of the schedule.
        /// </summary>
        /// <value>
        /// The running type of the schedule.
        /// </value>
        public ScheduleRunningType RunningType
        {
            get { return runningType; }
            set
            {
                runningType = value;
                OnPropertyChanged("RunningType");
            }
        }

        private bool isPause;
        /// <summary>
        /// Gets or sets a value indicating whether this instance is pause.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is pause; otherwise, <c>false</c>.
        /// </value>
        public bool IsPause
        {
            get { return isPause; }
            set
            {
                isPause = value;
                OnPropertyChanged("IsPause");
            }
        }

        private ObservableCollection<SurveillanceTaskItem> surveillanceTaskItems;
        /// <summary>
        /// Gets or sets the surveillance task items.
        /// </summary>
        /// <value>
        /// The surveillance task items.
        /// </value>
        public ObservableCollection<SurveillanceTaskItem> SurveillanceTaskItems
        {
            get { return surveillanceTaskItems; }
            set
            {
                surveillanceTaskItems = value;
                OnPropertyChanged("SurveillanceTaskItems");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SurveillanceSchedule" /> class.
        /// </summary>
        public SurveillanceSchedule()
        {
            // An ID of -1 marks a schedule that has no assigned ID.
            ID = -1;
            Name = string.Empty;
            RunningType = ScheduleRunningType.StartTime;
            IsPause = false;
            SurveillanceTaskItems = new ObservableCollection<SurveillanceTaskItem>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SurveillanceSchedule" /> class.
        /// </summary>
        /// <param name="id">The schedule's ID.</param>
        /// <param name="name">The schedule's name.</param>
        /// <param name="runningType">The schedule's running type.</param>
        public SurveillanceSchedule(int id, string name, ScheduleRunningType runningType)
        {
            ID = id;
            Name = name;
            RunningType = runningType;
            IsPause = false;
            SurveillanceTaskItems = new ObservableCollection<SurveillanceTaskItem>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SurveillanceSchedule" /> class.
        /// </summary>
        /// <param name="schedule">The schedule.</param>
        public SurveillanceSchedule(SurveillanceSchedule schedule)
        {
            ID = schedule.ID;
            Name = schedule.Name;
            RunningType = schedule.RunningType;
            IsPause = schedule.IsPause;
            // Shares the same collection instance as the source schedule, as SurveillanceTask's
            // copy constructor does.
            SurveillanceTaskItems = schedule.SurveillanceTaskItems;
        }

        /// <summary>
        /// Represents this object to a string.
        /// </summary>
        /// <returns>The string represents this object.</returns>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Adds the surveillance task item to the schedule.
        /// </summary>
        /// <param name="item">The surveillance task item to be added.</param>
        public void AddSurveillanceTask(SurveillanceTaskItem item)
        {
            SurveillanceTaskItems.Add(item);
        }

        /// <summary>
        /// Updates the surveillance task item.
        /// </summary>
        /// <param name="sourceItem">The source surveillance task item.</param>
        /// <param name="newItem">The new surveillance task item.</param>
        public void UpdateSurveillanceTask(SurveillanceTaskItem sourceItem, SurveillanceTaskItem newItem)
        {
            // If sourceItem is not in the collection, nothing is replaced.
            if (SurveillanceTaskItems.Contains(sourceItem))
            {
                // Replace the source task item.
                SurveillanceTaskItems[SurveillanceTaskItems.IndexOf(sourceItem)] = newItem;
            }
        }

        /// <summary>
        /// Deletes the surveillance task item from the schedule.
        /// </summary>
        /// <param name="item">The surveillance task item to be deleted.</param>
        public void DeleteSurveillanceTask(SurveillanceTaskItem item)
        {
            // Deleting an item that is not in the collection does nothing.
            SurveillanceTaskItems.Remove(item);
        }
    }
}
