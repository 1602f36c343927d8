/*
 * Loads and saves the surveillance data kept in SQLite: schedules, the task items that place a
 * task in a schedule at a given time, tasks with their ordered surveillance items, linkage alarm
 * rules for a channel or an alarm input, and a user's alarm rule. Readers fill a DataTable through
 * SQLiteDataAdapter using the class's connectString and turn each row into a model. They link
 * stored IDs back to objects the caller already holds, such as tasks, devices and channels.
 * Writers open a fresh connection for each statement. After an insert, they call the matching
 * GetInserted...ID helper to copy the new row ID onto the model. Tasks and devices must be loaded
 * before task items, because GetSurveillanceTaskItems resolves each item's task from the list
 * passed in.
 */
#region

using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using System.Linq;

using SurveillanceSystem.Models;
using SurveillanceSystem.Types;

#endregion

namespace SurveillanceSystem.Helper
{
	internal static partial class Nat_SQLiteDatabaseHelper
	{
        #region Surveillance Task Item

        /// <summary>
        /// Reads every task item of one schedule. Each row's SurveillanceTaskID is matched against
        /// the supplied tasks by ID. When no task matches, the item is still built, with a null
        /// source task, rather than skipped. Time is kept as the raw column text. An empty result
        /// gives an empty collection, never null.
        /// </summary>
        public static ObservableCollection<SurveillanceTaskItem> GetSurveillanceTaskItems(ObservableCollection<SurveillanceTask> tasks, SurveillanceSchedule schedule)
        {
            string sql = string.Empty;

            DataTable queryTable = new DataTable();
            SQLiteDataAdapter adapter = null;

            ObservableCollection<SurveillanceTaskItem> surveillanceTaskItems = new ObservableCollection<SurveillanceTaskItem>();

            // schedule must not be null, because its ID selects the rows.
            sql = string.Format(
                @"SELECT * FROM SurveillanceTaskItem WHERE SurveillanceScheduleID = {0}",
                schedule.ID);

            // The adapter is built from the connection string, so Fill opens and closes its own
            // connection.
            adapter = new SQLiteDataAdapter(sql, connectString);
            adapter.Fill(queryTable);

            // With no rows the loop is skipped and the empty collection is returned.
            if (queryTable.Rows.Count != 0)
            {
                foreach (DataRow row in queryTable.Rows)
                {
                    // int.Parse works on each column's text. It throws a FormatException when a
                    // column is NULL, because DBNull prints as an empty string.
                    int id = int.Parse(row["ID"].ToString());
                    int sourceTaskID = int.Parse(row["SurveillanceTaskID"].ToString());
                    string time = row["Time"].ToString();

                    SurveillanceTask sourceTask = null;

                    // This is a linear search in which the first task with a matching ID wins, so
                    // duplicate IDs in tasks resolve to the earliest one.
                    foreach (SurveillanceTask task in tasks)
                    {
                        if (task.ID == sourceTaskID)
                        {
                            sourceTask = task;
                            break;
                        }
                    }

                    SurveillanceTaskItem taskItem = new SurveillanceTaskItem(schedule, id, sourceTask, time);
                    surveillanceTaskItems.Add(taskItem);
                }
            }

            return surveillanceTaskItems;
        }
        
        #endregion

		#region Surveillance Task

        /// <summary>
        /// Loads the user's tasks and runs GetSurveillanceItems for each one with the same device
        /// list, so one extra query is made per task. Each item's DeviceID and ChannelID are
        /// resolved against these devices.
        /// </summary>
        public static ObservableCollection<SurveillanceTask> GetSurveillanceTasks(User user, ObservableCollection<Device> devices)
        {
            string sql = string.Empty;

            DataTable queryTable = new DataTable();
            SQLiteDataAdapter adapter = null;

            ObservableCollection<SurveillanceTask> surveillanceTasks = new ObservableCollection<SurveillanceTask>();
            
            sql = string.Format(
                @"SELECT * FROM SurveillanceTask WHERE UserID = {0}",
                user.ID);

            adapter = new SQLiteDataAdapter(sql, connectString);
            adapter.Fill(queryTable);

            if (queryTable.Rows.Count != 0)
            {
                foreach (DataRow row in queryTable.Rows)
                {
                    int id = int.Parse(row["ID"].ToString());
                    string name = row["Name"].ToString();
                    int windowNumber = int.Parse(row["WindowNumber"].ToString());

                    SurveillanceTask surveillanceTask = new SurveillanceTask(id, name, windowNumber);

                    // Items are attached before the task is added to the result, so every returned
                    // task already holds its sorted items.
                    surveillanceTask.SurveillanceItems = GetSurveillanceItems(devices, surveillanceTask, user);

                    surveillanceTasks.Add(surveillanceTask);
                }
            }
            
            return surveillanceTasks;
        }

        /// <summary>
        /// Reads one task's items and maps each stored stream-type ID to a CodeStreamType. It
        /// resolves device and channel from the given list, then returns a new collection sorted by
        /// window and then by number. When a device or channel is not found, the item keeps a null
        /// reference for it instead of being dropped.
        /// </summary>
        public static ObservableCollection<SurveillanceItem> GetSurveillanceItems(ObservableCollection<Device> devices, SurveillanceTask task, User user)
        {
            string sql = string.Empty;

            DataTable queryTable = new DataTable();
            SQLiteDataAdapter adapter = null;

            ObservableCollection<SurveillanceItem> surveillanceItems = new ObservableCollection<SurveillanceItem>();
            
            sql = string.Format(
                @"SELECT * FROM SurveillanceItem WHERE SurveillanceTaskID = {0}",
                task.ID);

            adapter = new SQLiteDataAdapter(sql, connectString);
            adapter.Fill(queryTable);

            if (queryTable.Rows.Count != 0)
            {
                foreach (DataRow row in queryTable.Rows)
                {
                    int id = int.Parse(row["ID"].ToString());
                    int no = int.Parse(row["No"].ToString());
                    int windowNo = int.Parse(row["WindowNo"].ToString());
                    int deviceID = int.Parse(row["DeviceID"].ToString());
                    int channelID = int.Parse(row["ChannelID"].ToString());
                    int duration = int.Parse(row["Duration"].ToString());
                    int presetPointNo = int.Parse(row["PresetPointNo"].ToString());
                    // Like the other columns, this throws a FormatException if the value is NULL
                    // or not a whole number.
                    int codeStreamTypeID = int.Parse(row["CodeStreamTypeID"].ToString());

                    #region Stream Type
                    // Stored IDs 1, 2 and 3 map to Main, SecondaryQCIF and SecondaryCIF. Any other
                    // value, 0 included, falls back to SecondaryCIF. AddSurveillanceItem writes
                    // the enum value plus one, which is the other half of this mapping.
                    CodeStreamType streamType = CodeStreamType.SecondaryCIF;
                    switch (codeStreamTypeID)
                    {
                        case 1:
                            streamType = CodeStreamType.Main;
                            break;
                        case 2:
                            streamType = CodeStreamType.SecondaryQCIF;
                            break;
                        case 3:
                            streamType = CodeStreamType.SecondaryCIF;
                            break;
                    }
                    #endregion

                    #region Device and Channel
                    Device surveillanceDevice = null;
                    Channel surveillanceChannel = null;
                    // A null device list leaves both device and channel null for every item.
                    if (devices != null)
                    {
                        foreach (Device device in devices)
                        {
                            // Once a device matches, its channels are searched for channelID and
                            // the device loop ends either way. If the device has no channel
                            // collection or no matching channel, the item gets the device but a
                            // null channel.
                            if (device.ID == deviceID)
                            {
                                surveillanceDevice = device;

                                if (device.Channels != null)
                                {
                                    // The first channel whose ID matches is used.
                                    foreach (Channel channel in device.Channels)
                                    {
                                        if (channel.ID == channelID)
                                        {
                                            surveillanceChannel = channel;
                                            break;
                                        }
                                    }
                                    break;
                                }

                                if (device.Channels != null)
                                foreach (Channel channel in device.Channels)
                                {
                                    if (channel.ID == channelID)
                                    {
                                        surveillanceChannel = channel;
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                    }
                    #endregion

                    // Device and channel may be null here: there may be no device list, no
                    // matching device ID, or no matching channel.
                    SurveillanceItem surveillanceItem = new SurveillanceItem(task, id, no, windowNo, surveillanceDevice, surveillanceChannel, 
                                                                                            duration, presetPointNo, streamType);
                    surveillanceItems.Add(surveillanceItem);
                }
            }

            ObservableCollection<SurveillanceItem> surveillanceItemsByOrder = new ObservableCollection<SurveillanceItem>();
            // LINQ orderby is a stable sort, so items with equal WindowNo and No keep the order of
            // the query rows. For example, rows (window 2, no 1), (window 1, no 3), (window 1, no
            // 2) come out as (1, 2), (1, 3), (2, 1).
            var si = from surveillanceItem in surveillanceItems
                     orderby surveillanceItem.WindowNo, surveillanceItem.No
                     select surveillanceItem;
            // Copying into a new collection gives the caller an ObservableCollection in sorted
            // order, separate from the unsorted one built above.
            foreach (var surveillanceItem in si)
            {
                surveillanceItemsByOrder.Add(surveillanceItem);
            }
            return surveillanceItemsByOrder;
        }

        #endregion

        #region Surveillance Schedule

        /// <summary>
        /// Inserts a schedule for the user and stores a null name as an empty string. It then reads
        /// the new row ID back into schedule.ID.
        /// </summary>
        public static void AddSurveillanceSchedule(User user, SurveillanceSchedule schedule)
        {
            string sql = string.Empty;

            // The running type is stored as the enum's plain integer value, with no offset.
            int scheduleRunningTypeID = (int)schedule.RunningType; 

            sql = string.Format(
                @"INSERT INTO SurveillanceSchedule 
                (UserID, Name, ScheduleRunningTypeID)
                VALUES 
                ({0}, @Name, {1})",
                user.ID, scheduleRunningTypeID);

            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand cmd = new SQLiteCommand(sql, conn);
                // The name goes in as a parameter, so quotes or other special characters in it
                // need no escaping.
                cmd.Parameters.AddWithValue("@Name", schedule.Name ?? string.Empty);
                conn.Open();
                cmd.ExecuteNonQuery();
            }


            // This runs on its own query after the connection is disposed. The schedule has no
            // valid ID until it returns, so task items for it can only be added after this call.
            schedule.ID = GetInsertedSurveillanceScheduleID();
        }

        /// <summary>
        /// Only the name is written. The running type and the owning user keep their inserted
        /// values.
        /// </summary>
        public static void UpdateSurveillanceSchedule(SurveillanceSchedule schedule)
        {
            string sql = string.Empty;

            sql = string.Format(
                @"UPDATE SurveillanceSchedule SET 
                Name = @Name
                WHERE ID = {0}",
                schedule.ID);

            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand cmd = new SQLiteCommand(sql, conn);
                cmd.Parameters.AddWithValue("@Name", schedule.Name ?? string.Empty);
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes the schedule's task items first and then the schedule row, so no task item is
        /// left pointing at the removed schedule. The two statements use separate connections and
        /// no transaction, so if the second one throws, the task items are already gone.
        /// </summary>
        public static void DeleteSurveillanceSchedule(SurveillanceSchedule schedule)
        {
            string sql = string.Empty;

            sql = string.Format(
                @"DELETE FROM SurveillanceTaskItem WHERE SurveillanceScheduleID = {0}",
                schedule.ID);

            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand cmd = new SQLiteCommand(sql, conn);
                conn.Open();
                cmd.ExecuteNonQuery();
            }

            sql = string.Format(
                @"DELETE FROM SurveillanceSchedule WHERE ID = {0}",
                schedule.ID);

            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand cmd = new SQLiteCommand(sql, conn);
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }
        #endregion

        #region Surveillance Task Item

        /// <summary>
        /// Links a task into a schedule at a given time. Both taskItem.MySchedule and
        /// taskItem.SourceTask must be set and already saved, because their IDs are written as the
        /// foreign keys. The new row ID is then copied to taskItem.ID.
        /// </summary>
        public static void AddSurveillanceTaskItem(SurveillanceTaskItem taskItem)
        {
            string sql = string.Empty;

            ScheduleRunningType scheduleRunningTypeID = taskItem.MySchedule.RunningType;

            sql = string.Format(
                @"INSERT INTO SurveillanceTaskItem 
                (SurveillanceScheduleID, SurveillanceTaskID, Time)
                VALUES 
                ({0}, {1}, @Time)",
                taskItem.MySchedule.ID, taskItem.SourceTask.ID);

            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand cmd = new SQLiteCommand(sql, conn);
                // Convert.ToString turns a null Time into an empty string; any other value is
                // stored in its own string form. GetSurveillanceTaskItems reads it back as plain
                // text.
                cmd.Parameters.AddWithValue("@Time", Convert.ToString((object)taskItem.Time));
                conn.Open();
                cmd.ExecuteNonQuery();
            }


            // Until this returns, taskItem.ID does not identify the new row, so Update and Delete
            // calls must wait for it.
            taskItem.ID = GetInsertedSurveillanceTaskItemID();
        }

        /// <summary>
        /// Points the item at another task and time. Its schedule is never changed here, and
        /// SourceTask must be non-null.
        /// </summary>
        public static void UpdateSurveillanceTaskItem(SurveillanceTaskItem taskItem)
        {
            string sql = string.Empty;

            sql = string.Format(
                @"UPDATE SurveillanceTaskItem SET 
                SurveillanceTaskID = {0}, Time = @Time
                WHERE ID = {1}",
                taskItem.SourceTask.ID, taskItem.ID);

            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand cmd = new SQLiteCommand(sql, conn);
                // Time is converted the same way as on insert, so a null Time is stored as an
                // empty string.
                cmd.Parameters.AddWithValue("@Time", Convert.ToString((object)taskItem.Time));
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes one task item by ID. If no row matches, nothing is deleted and no error is
        /// raised.
        /// </summary>
        public static void DeleteSurveillanceTaskItem(SurveillanceTaskItem taskItem)
        {
            string sql = string.Empty;

            sql = string.Format(
                @"DELETE FROM SurveillanceTaskItem WHERE ID = {0}",
                taskItem.ID);

            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand cmd = new SQLiteCommand(sql, conn);
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }
        #endregion

        #region Surveillance Task

        /// <summary>
        /// Inserts a task with its name and window count for the user and stores the new ID on the
        /// task. Its surveillance items are saved separately through AddSurveillanceItem, which
        /// needs this ID first.
        /// </summary>
        public static void AddSurveillanceTask(User user, SurveillanceTask task)
        {
            string sql = string.Empty;

            sql = string.Format(
                @"INSERT INTO SurveillanceTask 
                (UserID, Name, WindowNumber)
                VALUES 
                ({0}, @Name, {1})",
                user.ID, task.WindowNumber);

            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand cmd = new SQLiteCommand(sql, conn);
                cmd.Parameters.AddWithValue("@Name", task.Name ?? string.Empty);
                conn.Open();
                cmd.ExecuteNonQuery();
            }


            task.ID = GetInsertedSurveillanceTaskID();
        }

        /// <summary>
        /// Only the name is updated; WindowNumber keeps its inserted value.
        /// </summary>
        public static void UpdateSurveillanceTask(SurveillanceTask task)
        {
            string sql = string.Empty;

            sql = string.Format(
                @"UPDATE SurveillanceTask SET 
                Name = @Name
                WHERE ID = {0}",
                task.ID);

            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand cmd = new SQLiteCommand(sql, conn);
                cmd.Parameters.AddWithValue("@Name", task.Name ?? string.Empty);
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Removes, in order, the task's surveillance items, every task item that uses the task in
        /// any schedule, and finally the task row itself. Each step runs on a separate connection
        /// and commits on its own, so an exception partway through leaves the earlier deletions in
        /// place.
        /// </summary>
        public static void DeleteSurveillanceTask(SurveillanceTask task)
        {
            string sql = string.Empty;

            #region Delete surveillance items
            sql = string.Format(
                @"DELETE FROM SurveillanceItem WHERE SurveillanceTaskID = {0}",
                task.ID);

            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand cmd = new SQLiteCommand(sql, conn);
                conn.Open();
                cmd.ExecuteNonQuery();
            }
            #endregion

            #region Delete surveillance task items
            sql = string.Format(
                @"DELETE FROM SurveillanceTaskItem WHERE SurveillanceTaskID = {0}",
                task.ID);

            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand cmd = new SQLiteCommand(sql, conn);
                conn.Open();
                cmd.ExecuteNonQuery();
            }
            #endregion

            #region Delete surveillance task
            sql = string.Format(
                @"DELETE FROM SurveillanceTask WHERE ID = {0}",
                task.ID);

            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand cmd = new SQLiteCommand(sql, conn);
                conn.Open();
                cmd.ExecuteNonQuery();
            }
            #endregion
        }
        #endregion

        #region Surveillance Item

        /// <summary>
        /// Inserts one item under its task. MyTask, MyDevice and MyChannel must all be non-null,
        /// because their IDs are read while the SQL is built. The new row ID is then copied to
        /// item.ID.
        /// </summary>
        public static void AddSurveillanceItem(SurveillanceItem item)
        {
            string sql = string.Empty;

            // The stored ID is one above the enum's integer value. For example, an enum value of 0
            // is written as 1, which GetSurveillanceItems reads back as Main. The round trip only
            // holds while the enum order matches that switch.
            int codeStreamTypeID = (int)item.MyCodeStreamType + 1;

            sql = string.Format(
                @"INSERT INTO SurveillanceItem 
                (SurveillanceTaskID, No, WindowNo, DeviceID, ChannelID, Duration, PresetPointNo, CodeStreamTypeID)
                VALUES 
                ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7})",
                item.MyTask.ID, item.No, item.WindowNo,
                item.MyDevice.ID, item.MyChannel.ID, item.Duration, item.PresetPointNo, codeStreamTypeID);

            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand cmd = new SQLiteCommand(sql, conn);
                conn.Open();
                cmd.ExecuteNonQuery();
            }


            // Without this step the item keeps its earlier ID, and later Update or Delete calls
            // would target that ID.
            item.ID = GetInsertedSurveillanceItemID();
        }

        /// <summary>
        /// Rewrites every editable column of the item, matched by ID; the owning task is not
        /// changed. MyDevice and MyChannel must be non-null here as well, and the stream type uses
        /// the same plus-one encoding as on insert.
        /// </summary>
        public static void UpdateSurveillanceItem(SurveillanceItem item)
        {
            string sql = string.Empty;

            int codeStreamTypeID = (int)item.MyCodeStreamType + 1;

            sql = string.Format(
                @"UPDATE SurveillanceItem SET 
                No = {0}, WindowNo = {1}, DeviceID = {2}, ChannelID = {3}, Duration = {4}, PresetPointNo = {5}, CodeStreamTypeID = {6}
                WHERE ID = {7}",
                item.No, item.WindowNo, item.MyDevice.ID, item.MyChannel.ID, item.Duration, item.PresetPointNo, codeStreamTypeID,
                item.ID);

            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand cmd = new SQLiteCommand(sql, conn);
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes one item by ID. The No and WindowNo values of the task's other items are left
        /// unchanged.
        /// </summary>
        public static void DeleteSurveillanceItem(SurveillanceItem item)
        {
            string sql = string.Empty;

            sql = string.Format(
                @"DELETE FROM SurveillanceItem WHERE ID = {0}",
                item.ID);

            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand cmd = new SQLiteCommand(sql, conn);
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }
        #endregion

        #region Linkage Alarm Rule
        /// <summary>
        /// Loads the rules triggered by this channel and stores them on channel.LinkageAlarmRules.
        /// When no rule exists, the property is set to null rather than an empty collection, so
        /// callers must check for null.
        /// </summary>
        public static void GetLinkageAlarmRules(Channel channel)
        {
            string sql = string.Empty;

            DataTable queryTable = new DataTable();
            SQLiteDataAdapter adapter = null;

            // Stays null unless at least one row is found.
            ObservableCollection<LinkageAlarmRule> linkageAlarmRules = null;

            sql = string.Format(
                @"SELECT * FROM LinkageAlarmRule WHERE AlarmChannelID = {0}",
                channel.ID);

            adapter = new SQLiteDataAdapter(sql, connectString);
            adapter.Fill(queryTable);

            if (queryTable.Rows.Count != 0)
            {
                linkageAlarmRules = new ObservableCollection<LinkageAlarmRule>();
                foreach (DataRow row in queryTable.Rows)
                {
                    int id = int.Parse(row["ID"].ToString());
                    int behaviorTypeID = int.Parse(row["BehaviorTypeID"].ToString());
                    int alarmTypeID = int.Parse(row["AlarmTypeID"].ToString());
                    int linkageDeviceID = int.Parse(row["LinkageDeviceID"].ToString());
                    int linkageChannelID = int.Parse(row["LinkageChannelID"].ToString());
                    int linkageWindowNo = int.Parse(row["WindowNo"].ToString());
                    int linkagePresetPoint = int.Parse(row["PresetPoint"].ToString());
                    int linkageDuration = int.Parse(row["Duration"].ToString());

                    #region Alarm Type
                    // Stored alarm type IDs 0 to 4 map to None, DynamicDetection, VideoLoss,
                    // VideoShading and OutsideAlarm. Any other value becomes None.
                    AlarmType alarmType = AlarmType.None;
                    switch (alarmTypeID)
                    {
                        case 0:
                            alarmType = AlarmType.None;
                            break;
                        case 1:
                            alarmType = AlarmType.DynamicDetection;
                            break;
                        case 2:
                            alarmType = AlarmType.VideoLoss;
                            break;
                        case 3:
                            alarmType = AlarmType.VideoShading;
                            break;
                        case 4:
                            alarmType = AlarmType.OutsideAlarm;
                            break;
                    }
                    #endregion

                    #region Behavior Type
                    // A stored 1 is Play and a 2 is Record; anything else falls back to Play.
                    BehaviorType behaviorType = BehaviorType.Play;
                    switch (behaviorTypeID)
                    {
                        case 1:
                            behaviorType = BehaviorType.Play;
                            break;
                        case 2:
                            behaviorType = BehaviorType.Record;
                            break;
                    }
                    #endregion

                    // The channel ID fills the alarm-channel slot, and -1 marks the alarm-input
                    // slot as unused. The alarm-input overload does the reverse.
                    LinkageAlarmRule linkageAlarmRule = new LinkageAlarmRule(id, channel.ID, -1, alarmType,
                                                                linkageDeviceID, linkageChannelID, linkageWindowNo, linkagePresetPoint,
                                                                linkageDuration, behaviorType);

                    linkageAlarmRules.Add(linkageAlarmRule);
                }
            }

            channel.LinkageAlarmRules = linkageAlarmRules;
        }

        /// <summary>
        /// Works like the channel overload, but selects rules by AlarmAlarmInputID and stores them
        /// on alarmInput. Again, finding no rows sets the property to null.
        /// </summary>
        public static void GetLinkageAlarmRules(AlarmInput alarmInput)
        {
            string sql = string.Empty;

            DataTable queryTable = new DataTable();
            SQLiteDataAdapter adapter = null;

            ObservableCollection<LinkageAlarmRule> linkageAlarmRules = null;

            sql = string.Format(
                @"SELECT * FROM LinkageAlarmRule WHERE AlarmAlarmInputID = {0}",
                alarmInput.ID);

            adapter = new SQLiteDataAdapter(sql, connectString);
            adapter.Fill(queryTable);

            if (queryTable.Rows.Count != 0)
            {
                linkageAlarmRules = new ObservableCollection<LinkageAlarmRule>();
                foreach (DataRow row in queryTable.Rows)
                {
                    int id = int.Parse(row["ID"].ToString());
                    int behaviorTypeID = int.Parse(row["BehaviorTypeID"].ToString());
                    int alarmTypeID = int.Parse(row["AlarmTypeID"].ToString());
                    int linkageDeviceID = int.Parse(row["LinkageDeviceID"].ToString());
                    int linkageChannelID = int.Parse(row["LinkageChannelID"].ToString());
                    int linkageWindowNo = int.Parse(row["WindowNo"].ToString());
                    int linkagePresetPoint = int.Parse(row["PresetPoint"].ToString());
                    int linkageDuration = int.Parse(row["Duration"].ToString());

                    #region Alarm Type
                    AlarmType alarmType = AlarmType.None;
                    switch (alarmTypeID)
                    {
                        case 0:
                            alarmType = AlarmType.None;
                            break;
                        case 1:
                            alarmType = AlarmType.DynamicDetection;
                            break;
                        case 2:
                            alarmType = AlarmType.VideoLoss;
                            break;
                        case 3:
                            alarmType = AlarmType.VideoShading;
                            break;
                        case 4:
                            alarmType = AlarmType.OutsideAlarm;
                            break;
                    }
                    #endregion

                    #region Behavior Type
                    BehaviorType behaviorType = BehaviorType.Play;
                    switch (behaviorTypeID)
                    {
                        case 1:
                            behaviorType = BehaviorType.Play;
                            break;
                        case 2:
                            behaviorType = BehaviorType.Record;
                            break;
                    }
                    #endregion

                    // -1 in the channel slot and the input's ID in the alarm-input slot mark this
                    // rule as owned by an alarm input.
                    LinkageAlarmRule linkageAlarmRule = new LinkageAlarmRule(id, -1, alarmInput.ID, alarmType,
                                                                    linkageDeviceID, linkageChannelID, linkageWindowNo, linkagePresetPoint,
                                                                    linkageDuration, behaviorType);

                    linkageAlarmRules.Add(linkageAlarmRule);
                }
            }

            alarmInput.LinkageAlarmRules = linkageAlarmRules;
        }

        /// <summary>
        /// Writes both owner columns as they are, so a rule keeps its owner's ID in one column and
        /// -1 in the other, as the loaders build it. Behaviour and alarm types are written as plain
        /// enum integers with no offset, unlike the code stream type of surveillance items. After
        /// the insert, the new row ID is copied to linkageAlarmRule.ID.
        /// </summary>
        public static void AddLinkageAlarmRule(LinkageAlarmRule linkageAlarmRule)
        {
            string sql = string.Empty;
            sql = string.Format(
                @"INSERT INTO LinkageAlarmRule 
                (BehaviorTypeID, AlarmChannelID, AlarmAlarmInputId, AlarmTypeID, LinkageDeviceID, LinkageChannelID, WindowNo, PresetPoint, Duration)
                VALUES 
                ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8})",
                (int)linkageAlarmRule.MyBehaviorType, linkageAlarmRule.AlarmChannelID, linkageAlarmRule.AlarmAlarmInputID, (int)linkageAlarmRule.MyAlarmType,
                linkageAlarmRule.LinkageDeviceID, linkageAlarmRule.LinkageChannelID, linkageAlarmRule.WindowNo, linkageAlarmRule.PresetPoint, linkageAlarmRule.Duration);

            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand cmd = new SQLiteCommand(sql, conn);
                conn.Open();
                cmd.ExecuteNonQuery();
            }

            linkageAlarmRule.ID = GetInsertedLinkageAlarmRuleID();
        }

        /// <summary>
        /// Changes the behaviour, alarm type, target device and channel, window, preset point and
        /// duration. The owning channel or alarm input keeps its inserted value.
        /// </summary>
        public static void UpdateLinkageAlarmRule(LinkageAlarmRule linkageAlarmRule)
        {
            string sql = string.Empty;
            sql = string.Format(
                @"UPDATE LinkageAlarmRule SET
                BehaviorTypeID = {0}, AlarmTypeID = {1}, LinkageDeviceID = {2}, LinkageChannelID = {3}, WindowNo = {4}, PresetPoint = {5},
                Duration = {6}
                WHERE ID = {7}",
                (int)linkageAlarmRule.MyBehaviorType, (int)linkageAlarmRule.MyAlarmType,
                linkageAlarmRule.LinkageDeviceID, linkageAlarmRule.LinkageChannelID, linkageAlarmRule.WindowNo, linkageAlarmRule.PresetPoint,
                linkageAlarmRule.Duration, linkageAlarmRule.ID);

            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand cmd = new SQLiteCommand(sql, conn);
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes one rule by ID. The channel or alarm input that loaded it keeps its in-memory
        /// list until it is reloaded.
        /// </summary>
        public static void DeleteLinkageAlarmRule(LinkageAlarmRule linkageAlarmRule)
        {
            string sql = string.Empty;

            sql = string.Format(
                @"DELETE FROM LinkageAlarmRule WHERE ID = {0}",
                linkageAlarmRule.ID);

            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand cmd = new SQLiteCommand(sql, conn);
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }
        #endregion

        /// <summary>
        /// Returns the alarm rule for the logged-in user, with its four per-type sub-rules loaded
        /// by GetAlarmTypeAlarmRule using this rule's ID. If the user has no row yet, it creates
        /// and saves a default rule instead.
        /// </summary>
        public static AlarmRule GetAlarmRule(User loginUser)
        {
            string sql = string.Format(
                    @"SELECT * FROM AlarmRule WHERE UserID = {0}",
                    loginUser.ID);

            SQLiteDataAdapter adapter = new SQLiteDataAdapter(sql, connectString);
            DataTable queryTable = new DataTable();
            adapter.Fill(queryTable);

            if (queryTable.Rows.Count != 0)
            {
                // Only the first row is used if the user has several.
                DataRow row = queryTable.Rows[0];
                int id = int.Parse(row["ID"].ToString());
                int channelID = loginUser.ID;
                // Convert.ToBoolean on the column text accepts "True" or "False" in any letter
                // case. It throws a FormatException on other text such as "1" or an empty string.
                bool enableAlarmArming = Convert.ToBoolean(row["EnableAlarmArming"].ToString());
                bool isOutputToDevice = Convert.ToBoolean(row["IsOutputToDevice"].ToString());
                int outputDeviceID = int.Parse(row["OutputDeviceID"].ToString());
                int outputMonitorID = int.Parse(row["OutputMonitorID"].ToString());
                int maxAlarmLogNumber = int.Parse(row["MaxAlarmLogNumber"].ToString());
                bool isAddUnarmingAlarmToAlarmLog = Convert.ToBoolean(row["IsAddUnarmingAlarmToAlarmLog"].ToString());
                bool enableDynamicDetectionArming = Convert.ToBoolean(row["EnableDynamicDetectionArming"].ToString());
                bool enableVideoLossArming = Convert.ToBoolean(row["EnableVideoLossArming"].ToString());
                bool enableVideoShadingArming = Convert.ToBoolean(row["EnableVideoShadingArming"].ToString());
                bool enableOutsideAlarmArming = Convert.ToBoolean(row["EnableOutsideAlarmArming"].ToString());
                string alarmInfoOutputFormat = row["AlarmInfoOutputFormat"].ToString();
                bool enableOtherAlarmTypeAlarmInfoOutput = Convert.ToBoolean(row["EnableOtherAlarmTypeAlarmInfoOutput"].ToString());
                string otherAlarmTypeAlarmInfoOutputAdditionalInfo = row["OtherAlarmTypeAlarmInfoOutputAdditionalInfo"].ToString();

                // Each call passes this alarm rule's ID with one alarm type, giving one sub-rule
                // per type in a fixed order that matches the constructor arguments below.
                AlarmTypeAlarmRule dynamicDetection = GetAlarmTypeAlarmRule(AlarmType.DynamicDetection, id);
                AlarmTypeAlarmRule videoLoss = GetAlarmTypeAlarmRule(AlarmType.VideoLoss, id);
                AlarmTypeAlarmRule videoShading = GetAlarmTypeAlarmRule(AlarmType.VideoShading, id);
                AlarmTypeAlarmRule outsideAlarm = GetAlarmTypeAlarmRule(AlarmType.OutsideAlarm, id);

                AlarmRule alarmRule = new AlarmRule(id, channelID, enableAlarmArming, isOutputToDevice, (Device)null, (Channel)null,
                                                    maxAlarmLogNumber, isAddUnarmingAlarmToAlarmLog,
                                                    enableDynamicDetectionArming, enableVideoLossArming, enableVideoShadingArming, enableOutsideAlarmArming,
                                                    dynamicDetection, videoLoss, videoShading, outsideAlarm, alarmInfoOutputFormat,
                                                    enableOtherAlarmTypeAlarmInfoOutput, otherAlarmTypeAlarmInfoOutputAdditionalInfo);
                return alarmRule;
            }
            else // New alarm rule
            {
                // When the user has no row, a default rule is created, tied to the user and
                // inserted through AddAlarmRule. The first call for a user therefore writes to the
                // database, and later calls read that row.
                AlarmRule alarmRule = new AlarmRule();
                alarmRule.UserID = loginUser.ID;
                AddAlarmRule(alarmRule);
                return alarmRule;
            }
        }
	}
}
