using System.Collections.ObjectModel;
using System.Linq;

namespace SurveillanceSystem.Models
{
    /// <summary>
    /// The Model of the Surveillance Task.
    /// </summary>
    public class SurveillanceTask : ModelBase
    {
        /// <summary>
        /// Gets or sets the ID of the task.
        /// </summary>
        /// <value>
        /// The ID of the task.
        /// </value>
        public int ID { get; set; }

        /// <summary>
        /// Gets or sets the number of the running sub tasks.
        /// </summary>
        /// <value>
        /// The number of the running sub tasks.
        /// </value>
        public int RunningSubTaskNumber { get; set; }

        private int windowNumber;
        /// <summary>
        /// Gets or sets the window number of the task.
        /// </summary>
        /// <value>
        /// The window number of the task.
        /// </value>
        public int WindowNumber
        {
            get { return windowNumber; }
            set
            {
                windowNumber = value;
                OnPropertyChanged("WindowNumber");
            }
        }

        private string name;
        /// <summary>
        /// Gets or sets the name of the task.
        /// </summary>
        /// <value>
        /// The name of the task.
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

        private ObservableCollection<SurveillanceItem> surveillanceItems;
        /// <summary>
        /// Gets or sets the surveillance items.
        /// </summary>
        /// <value>
        /// The surveillance items.
        /// </value>
        public ObservableCollection<SurveillanceItem> SurveillanceItems
        {
            get { return surveillanceItems; }
            set
            {
                surveillanceItems = value;
                OnPropertyChanged("SurveillanceItems");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SurveillanceTask" /> class.
        /// </summary>
        public SurveillanceTask()
        {
            // An ID of -1 marks a task that has no assigned ID. The window count defaults to 4.
            ID = -1;
            Name = string.Empty;
            WindowNumber = 4;
            IsPause = false;
            RunningSubTaskNumber = 0;
            SurveillanceItems = new ObservableCollection<SurveillanceItem>();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="SurveillanceTask" /> class.
        /// </summary>
        /// <param name="id">The task's ID.</param>
        /// <param name="name">The task's name.</param>
        /// <param name="windowNumber">The task's browser window number.</param>
        public SurveillanceTask(int id, string name, int windowNumber)
        {
            ID = id;
            Name = name;
            WindowNumber = windowNumber;
            IsPause = false;
            RunningSubTaskNumber = 0;
            SurveillanceItems = new ObservableCollection<SurveillanceItem>();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="SurveillanceTask" /> class.
        /// </summary>
        /// <param name="task">The task.</param>
        public SurveillanceTask(SurveillanceTask task)
        {
            ID = task.ID;
            Name = task.Name;
            WindowNumber = task.WindowNumber;
            IsPause = task.IsPause;
            RunningSubTaskNumber = task.RunningSubTaskNumber;
            // This shares the same collection instance as the source task, so adds through either
            // task show in both. That lasts until one of the add, update or delete methods
            // replaces the collection on one of them.
            SurveillanceItems = task.SurveillanceItems;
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
        /// Adds the surveillance item to the task.
        /// </summary>
        /// <param name="item">The surveillance item to be added.</param>
        public void AddSurveillanceItem(SurveillanceItem item)
        {
            var items = from surveillanceItem in SurveillanceItems
                        where surveillanceItem.WindowNo == item.WindowNo
                        orderby surveillanceItem.No
                        select surveillanceItem;

            // Update the No for the other tasks in the same column.
            var list = items.ToList();
            if (list != null && list.Count > 0)
            {
                bool startUpdate = false;

                // The loop walks a ToList snapshot taken before the Add below. The new item is
                // therefore never renumbered, and changing No does not reorder the list being
                // walked.
                foreach (SurveillanceItem surveillanceItem in list)
                {
                    if (!startUpdate)
                    {
                        // Shifting starts at the first item whose No equals the new item's No. If
                        // no item has that No, such as when appending past the last one, nothing
                        // is renumbered. For example, a window holding 1, 2, 3 that gets a new
                        // item at No 2 ends up with the old 2 and 3 as 3 and 4.
                        if (surveillanceItem.No == item.No)
                        {
                            startUpdate = true;

                            // Increase the No of this task.
                            surveillanceItem.No += 1;
                            // Each renumbered item is saved as soon as it changes. If a save
                            // throws partway through, the items changed before it keep their new
                            // No in memory, and the new item is never added.
                            Helper.SQLiteDatabaseHelper.UpdateSurveillanceItem(surveillanceItem);
                        }

                        continue;
                    }

                    // Increase the No of the tasks behind this task.
                    surveillanceItem.No += 1;
                    Helper.SQLiteDatabaseHelper.UpdateSurveillanceItem(surveillanceItem);
                }
            }

            // Add the new task.
            SurveillanceItems.Add(item);

            // Sort the tasks.
            ObservableCollection<SurveillanceItem> itemsNewOrder = new ObservableCollection<SurveillanceItem>();
            var newOrderedItems = SurveillanceItems.OrderBy(surveillanceItem => surveillanceItem.WindowNo).ThenBy(
                surveillanceItem => surveillanceItem.No);

            foreach (var orderedItem in newOrderedItems)
            {
                itemsNewOrder.Add(orderedItem);
            }

            // The setter swaps in a new collection rather than sorting the old one in place, so it
            // raises PropertyChanged for SurveillanceItems. Handlers attached to the old
            // collection's CollectionChanged will not see any later changes.
            SurveillanceItems = itemsNewOrder;
        }

        /// <summary>
        /// Updates the surveillance item.
        /// </summary>
        /// <param name="sourceItem">The source surveillance item.</param>
        /// <param name="newItem">The new surveillance item.</param>
        public void UpdateSurveillanceItem(SurveillanceItem sourceItem, SurveillanceItem newItem)
        {
            // If sourceItem is not in the collection, the whole update is skipped. Nothing is
            // renumbered, replaced or saved.
            if (SurveillanceItems.Contains(sourceItem))
            {
                // If the task is moved to another column.
                if (sourceItem.WindowNo != newItem.WindowNo)
                {
                    // Update the No for the tasks in the source column.
                    var sourceItems = from surveillanceItem in SurveillanceItems
                                      where surveillanceItem.WindowNo == sourceItem.WindowNo
                                      orderby surveillanceItem.No
                                      select surveillanceItem;

                    var sourceList = sourceItems.ToList();
                    if (sourceList != null && sourceList.Count > 0)
                    {
                        bool startUpdate = false;

                        // Decrease the No of the tasks behind the old task.
                        foreach (SurveillanceItem surveillanceItem in sourceList)
                        {
                            if (!startUpdate)
                            {
                                // The item that is leaving is skipped. Only the items after it
                                // move up one, which closes the gap in the source window. The item
                                // itself stays in the collection until it is replaced below.
                                if (surveillanceItem.No == sourceItem.No)
                                {
                                    startUpdate = true;
                                }

                                continue;
                            }

                            surveillanceItem.No -= 1;
                            Helper.SQLiteDatabaseHelper.UpdateSurveillanceItem(surveillanceItem);
                        }
                    }

                    // Update the No for the tasks in the destination column.
                    var destinationItems = from surveillanceItem in SurveillanceItems
                                           where surveillanceItem.WindowNo == newItem.WindowNo
                                           orderby surveillanceItem.No
                                           select surveillanceItem;

                    var destinationList = destinationItems.ToList();
                    if (destinationList != null && destinationList.Count > 0)
                    {
                        bool startUpdate = false;

                        // Increase the No of the tasks behind the new task.
                        foreach (SurveillanceItem surveillanceItem in destinationList)
                        {
                            if (!startUpdate)
                            {
                                // The item already holding the target No moves down along with
                                // every item after it. This frees that No for the incoming item.
                                if (surveillanceItem.No == newItem.No)
                                {
                                    startUpdate = true;

                                    // Increase the No of the new task.
                                    surveillanceItem.No += 1;
                                    Helper.SQLiteDatabaseHelper.UpdateSurveillanceItem(surveillanceItem);
                                }

                                continue;
                            }

                            // Increase the No of the tasks behind the new task.
                            surveillanceItem.No += 1;
                            Helper.SQLiteDatabaseHelper.UpdateSurveillanceItem(surveillanceItem);
                        }
                    }
                }
                else
                {
                    // If the task is moved in another row.
                    if (sourceItem.No != newItem.No)
                    {
                        var items = from surveillanceItem in SurveillanceItems
                                    where surveillanceItem.WindowNo == newItem.WindowNo
                                    orderby surveillanceItem.No
                                    select surveillanceItem;

                        // Move to anticlockwise.
                        if (sourceItem.No > newItem.No)
                        {
                            // The deferred query runs only here, after any earlier renumbering, so
                            // it sees the current Nos.
                            var increaseNoList = items.ToList();
                            if (increaseNoList != null && increaseNoList.Count > 0)
                            {
                                // Increase the No.
                                for (int i = newItem.No; i < sourceItem.No; i++)
                                {
                                    // Index i - 1 assumes the Nos in a window run 1, 2, 3 … with
                                    // no gaps, so list position i - 1 holds No i. Moving from No 4
                                    // to No 2 visits i = 2 and 3, so the items at Nos 2 and 3
                                    // become 3 and 4. The moved item itself, at No 4, is not
                                    // touched here.
                                    increaseNoList[i - 1].No += 1;
                                    Helper.SQLiteDatabaseHelper.UpdateSurveillanceItem(increaseNoList[i - 1]);
                                }
                            }
                        }
                        else // Move to clockwise.
                        {
                            var decreaseNoList = items.ToList();
                            if (decreaseNoList != null && decreaseNoList.Count > 0)
                            {
                                // Decrease the No.
                                for (int i = sourceItem.No; i < newItem.No; i++)
                                {
                                    // There is no "- 1" here, so with Nos 1, 2, 3 … position i
                                    // holds No i + 1. Moving from No 2 to No 4 visits i = 2 and 3,
                                    // so the items at Nos 3 and 4 become 2 and 3. The moved item,
                                    // at position 1, is skipped and is replaced below.
                                    decreaseNoList[i].No -= 1;
                                    Helper.SQLiteDatabaseHelper.UpdateSurveillanceItem(decreaseNoList[i]);
                                }
                            }
                        }
                    }
                }

                // Replace the source task.
                SurveillanceItems[SurveillanceItems.IndexOf(sourceItem)] = newItem;

                ObservableCollection<SurveillanceItem> itemsNewOrder = new ObservableCollection<SurveillanceItem>();
                // OrderBy is stable, so items sharing a WindowNo and a No keep their current
                // relative order.
                var newOrderedItems = SurveillanceItems.OrderBy(surveillanceItem => surveillanceItem.WindowNo).ThenBy(
                    surveillanceItem => surveillanceItem.No);

                foreach (var orderedItem in newOrderedItems)
                {
                    itemsNewOrder.Add(orderedItem);
                }

                SurveillanceItems = itemsNewOrder;
            }
        }

        /// <summary>
        /// Deletes the surveillance item from the task.
        /// </summary>
        /// <param name="item">The surveillance item to be deleted.</param>
        public void DeleteSurveillanceItem(SurveillanceItem item)
        {
            // Deleting an item that is not in the collection does nothing.
            if (SurveillanceItems.Contains(item))
            {
                // Update the No for the other tasks in the same column.
                var items = from surveillanceItem in SurveillanceItems
                            where surveillanceItem.WindowNo == item.WindowNo
                            orderby surveillanceItem.No
                            select surveillanceItem;

                var list = items.ToList();
                if (list != null && list.Count > 0)
                {
                    bool startUpdate = false;

                    foreach (SurveillanceItem surveillanceItem in list)
                    {
                        if (!startUpdate)
                        {
                            if (surveillanceItem.No == item.No)
                            {
                                startUpdate = true;
                            }

                            continue;
                        }

                        // Decrease the No of the tasks behind this task.
                        surveillanceItem.No -= 1;
                        Helper.SQLiteDatabaseHelper.UpdateSurveillanceItem(surveillanceItem);
                    }
                }

                SurveillanceItems.Remove(item);

                // The collection is re-sorted by window and then by No, and replaced as in
                // AddSurveillanceItem, so bindings receive the new instance.
                var newOrder = SurveillanceItems.OrderBy(surveillanceItem => surveillanceItem.WindowNo).ThenBy(
                    surveillanceItem => surveillanceItem.No);
                ObservableCollection<SurveillanceItem> itemsNewOrder = new ObservableCollection<SurveillanceItem>();

                foreach (var orderedItem in newOrder)
                {
                    itemsNewOrder.Add(orderedItem);
                }

                SurveillanceItems = itemsNewOrder;
            }
        }

        /// <summary>
        /// Overload operator ==, compare two objects.
        /// </summary>
        /// <param name="object1">The object to be compared.</param>
        /// <param name="object2">The object to be compared.</param>
        /// <returns>
        ///   <c>true</c> if the values of its operands are equal; otherwise, <c>false</c>.
        /// </returns>
        public static bool operator ==(SurveillanceTask object1, SurveillanceTask object2)
        {
            // If both are null, or both are same instance, return true.
            if (ReferenceEquals(object1, object2))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if ((object)object1 == null || (object)object2 == null)
            {
                // Equality depends only on ID. Two tasks built with the default constructor both
                // have ID -1 and therefore compare equal.
                return false;
            }

            // Return true if the fields match.
            return object1.ID == object2.ID;
        }

        /// <summary>
        /// Overload the operator !=, compare two objects.
        /// </summary>
        /// <param name="object1">The object to be compared.</param>
        /// <param name="object2">The object to be compared.</param>
        /// <returns>
        ///   <c>true</c> if the values of its operands are not equal; otherwise, <c>false</c>.
        /// </returns>
        public static bool operator !=(SurveillanceTask object1, SurveillanceTask object2)
        {
            // This is the exact negation of ==, so it also compares by ID only and treats two
            // nulls as equal.
            return !(object1 == object2);
        }
    }
}
