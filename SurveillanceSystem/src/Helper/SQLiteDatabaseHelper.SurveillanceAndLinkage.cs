/*
 * Loads and saves surveillance schedules, tasks, schedule entries and per-window items, plus
 * linkage alarm rules and a user's alarm rule, as rows in SQLite tables reached through the shared
 * connectString. Loading works from the top down. GetSurveillanceTasks builds each task and then
 * calls GetSurveillanceItems, which looks up device and channel IDs in an in-memory device list.
 * GetSurveillanceTaskItems then attaches schedule entries to tasks that are already loaded. Each
 * write opens its own connection per statement, and the Add methods then take the new ID from a
 * GetInserted helper, so a parent must be added before any child that stores its ID. Enum values
 * are stored as integer IDs and turned back into enums by switch tables that the write side must
 * match.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SQLite;
using System.Collections.ObjectModel;
using SurveillanceSystem.Models;
using SurveillanceSystem.Types;

namespace SurveillanceSystem.Helper
{
    static partial class SQLiteDatabaseHelper
    {
        /// <summary>
        /// Rebuilds one schedule's entries from SurveillanceTaskItem rows. Each entry is linked to
        /// a task object from the passed collection rather than loading tasks again, so the tasks
        /// must be loaded first. With no matching rows the result is an empty collection, not null.
        /// </summary>
        public static ObservableCollection<SurveillanceTaskItem> GetSurveillanceTaskItems(ObservableCollection<SurveillanceTask> tasks, SurveillanceSchedule schedule)
        {
            string sqlString = string.Empty;
            DataTable selectTable = new DataTable();
            SQLiteDataAdapter selectAdapter = null;

            ObservableCollection<SurveillanceTaskItem> surveillanceTaskItems = new ObservableCollection<SurveillanceTaskItem>();

            sqlString = "SELECT * FROM SurveillanceTaskItem WHERE SurveillanceScheduleID = @SurveillanceScheduleID";
            selectAdapter = new SQLiteDataAdapter(sqlString, connectString);
            selectAdapter.SelectCommand.Parameters.AddWithValue("@SurveillanceScheduleID", schedule.ID);

            // Fill opens and closes its own connection from the adapter's connection string, so no
            // explicit connection handling is needed here.
            selectAdapter.Fill(selectTable);
            if (selectTable.Rows.Count != 0)
            {
                foreach (DataRow row in selectTable.Rows)
                {
                    // Each value goes through ToString and int.Parse, so a NULL column turns into
                    // an empty string and int.Parse throws FormatException, which aborts the whole
                    // load.
                    int id = int.Parse(row["ID"].ToString());
                    int surveillanceTaskID = int.Parse(row["SurveillanceTaskID"].ToString());
                    // Time is kept as the stored text without parsing or validation, and the Add
                    // and Update methods for task items write it back unchanged.
                    string time = row["Time"].ToString();

                    // Searches the tasks one by one by ID. If the row refers to a task that is not
                    // in the passed collection, sourceTask stays null and the entry is still
                    // created with a null task.
                    SurveillanceTask sourceTask = null;
                    foreach (SurveillanceTask task in tasks)
                    {
                        if (task.ID == surveillanceTaskID)
                        {
                            sourceTask = task;
                            break;
                        }
                    }

                    // Every row produces one entry, including rows whose task was not found above.
                    SurveillanceTaskItem taskItem = new SurveillanceTaskItem(schedule, id, sourceTask, time);
                    surveillanceTaskItems.Add(taskItem);
                }
            }

            return surveillanceTaskItems;
        }


        /// <summary>
        /// Loads every task owned by the user and runs a separate GetSurveillanceItems query for
        /// each one, so N tasks cost N+1 queries. There is no ORDER BY, so tasks come back in
        /// whatever order SQLite returns them.
        /// </summary>
        public static ObservableCollection<SurveillanceTask> GetSurveillanceTasks(User user, ObservableCollection<Device> devices)
        {
            string sqlString = string.Empty;
            DataTable selectTable = new DataTable();
            SQLiteDataAdapter selectAdapter = null;

            ObservableCollection<SurveillanceTask> surveillanceTasks = new ObservableCollection<SurveillanceTask>();

            sqlString = "SELECT * FROM SurveillanceTask WHERE UserID = @UserID";
            selectAdapter = new SQLiteDataAdapter(sqlString, connectString);
            selectAdapter.SelectCommand.Parameters.AddWithValue("@UserID", user.ID);

            selectAdapter.Fill(selectTable);
            if (selectTable.Rows.Count != 0)
            {
                foreach (DataRow row in selectTable.Rows)
                {
                    int id = int.Parse(row["ID"].ToString());
                    string name = row["Name"].ToString();
                    // WindowNumber is written only by AddSurveillanceTask; UpdateSurveillanceTask
                    // leaves it unchanged.
                    int windowNumber = int.Parse(row["WindowNumber"].ToString());

                    SurveillanceTask task = new SurveillanceTask(id, name, windowNumber);
                    // The task is built first so its ID and the object itself can be passed to
                    // GetSurveillanceItems, which stores it as each item's owner.
                    task.SurveillanceItems = GetSurveillanceItems(devices, task, user);
                    surveillanceTasks.Add(task);
                }
            }

            return surveillanceTasks;
        }

        /// <summary>
        /// Loads one task's items, looks up their device and channel IDs in the given device list,
        /// and returns a new collection sorted by window and then by No. devices may be null, and
        /// then every item gets a null device and channel.
        /// </summary>
        public static ObservableCollection<SurveillanceItem> GetSurveillanceItems(ObservableCollection<Device> devices, SurveillanceTask task, User user)
        {
            string sqlString = string.Empty;
            DataTable selectTable = new DataTable();
            SQLiteDataAdapter selectAdapter = null;

            ObservableCollection<SurveillanceItem> surveillanceItems = new ObservableCollection<SurveillanceItem>();

            sqlString = "SELECT * FROM SurveillanceItem WHERE SurveillanceTaskID = @SurveillanceTaskID";
            selectAdapter = new SQLiteDataAdapter(sqlString, connectString);
            selectAdapter.SelectCommand.Parameters.AddWithValue("@SurveillanceTaskID", task.ID);

            selectAdapter.Fill(selectTable);
            if (selectTable.Rows.Count != 0)
            {
                foreach (DataRow row in selectTable.Rows)
                {
                    int id = int.Parse(row["ID"].ToString());
                    // No and WindowNo are the two sort keys used at the end of this method.
                    int no = int.Parse(row["No"].ToString());
                    int windowNo = int.Parse(row["WindowNo"].ToString());          
                    int deviceID = int.Parse(row["DeviceID"].ToString());
                    int channelID = int.Parse(row["ChannelID"].ToString());
                    int duration = int.Parse(row["Duration"].ToString());                    
                    int presetPointNo = int.Parse(row["PresetPointNo"].ToString());
                    int codeStreamTypeID = int.Parse(row["CodeStreamTypeID"].ToString());

                    // The mapping is 1 to Main, 2 to SecondaryQCIF and 3 to SecondaryCIF, and any
                    // other ID falls back to SecondaryCIF. AddSurveillanceItem and
                    // UpdateSurveillanceItem store the enum's integer plus one, so a value
                    // survives a round trip only while those integers line up with this table.
                    CodeStreamType codeStreamType = CodeStreamType.SecondaryCIF;
                    switch (codeStreamTypeID)
                    {
                        case 1:
                            codeStreamType = CodeStreamType.Main;
                            break;
                        case 2:
                            codeStreamType = CodeStreamType.SecondaryQCIF;
                            break;
                        case 3:
                            codeStreamType = CodeStreamType.SecondaryCIF;
                            break;
                        default:
                            break;
                    }

                    // The channel is searched for only inside the device whose ID matches. If the
                    // device is found but the channel is not, or the device's Channels is null,
                    // the item gets the device and a null channel. If no device matches, both stay
                    // null.
                    Device mydevice = null;
                    Channel mychannel = null;
                    if (devices != null)
                    {
                        foreach (Device device in devices)
                        {
                            if (device.ID == deviceID)
                            {
                                mydevice = device;
                                if (device.Channels != null)
                                {
                                    foreach (Channel channel in device.Channels)
                                    {
                                        if (channel.ID == channelID)
                                        {
                                            mychannel = channel;
                                            break;
                                        }
                                    }
                                }
                                // Stops at the first device with a matching ID whether or not a
                                // channel was found, so a later device with the same ID is never
                                // examined.
                                break;
                            }
                        }
                    }

                    // The item holds the task object itself, so the task and its items stay linked
                    // in memory.
                    SurveillanceItem surveillanceItem = new SurveillanceItem(task, id, no, windowNo, mydevice, mychannel, duration, presetPointNo, codeStreamType);
                    surveillanceItems.Add(surveillanceItem);
                }
            }

            #region 重新排序
            // Orders by WindowNo and then No. LINQ orderby is stable, so items with equal keys
            // keep their row order. For example, rows (window 2, no 1), (1, 2), (1, 1) come out as
            // (1, 1), (1, 2), (2, 1).
            var query = from surveillanceItem in surveillanceItems
                        orderby surveillanceItem.WindowNo, surveillanceItem.No
                        select surveillanceItem;

            // A new collection is filled from the lazy query because ObservableCollection has no
            // in-place sort; the unsorted collection is dropped.
            ObservableCollection<SurveillanceItem> orderedSurveillanceItems = new ObservableCollection<SurveillanceItem>();

            foreach (SurveillanceItem item in query)
            {
                orderedSurveillanceItems.Add(item);
            }
            #endregion

            return orderedSurveillanceItems;
        }

        /// <summary>
        /// Inserts the schedule row, then sets schedule.ID from GetInsertedSurveillanceScheduleID,
        /// which runs after this connection is closed. A schedule must be added before any of its
        /// task items, because AddSurveillanceTaskItem writes MySchedule.ID.
        /// </summary>
        public static void AddSurveillanceSchedule(User user, SurveillanceSchedule schedule)
        {
            string sqlString = string.Empty;
            // RunningType is stored as the enum's integer with no offset, and
            // UpdateSurveillanceSchedule never rewrites it.
            int runningType = (int)schedule.RunningType;
            sqlString = @"INSERT INTO SurveillanceSchedule 
                (UserID, Name, ScheduleRunningTypeID)
                VALUES 
                (@UserID, @Name, @ScheduleRunningTypeID)";
            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand(sqlString, conn);
                command.Parameters.AddWithValue("@UserID", user.ID);
                command.Parameters.AddWithValue("@Name", schedule.Name);
                command.Parameters.AddWithValue("@ScheduleRunningTypeID", runningType);
                conn.Open();
                command.ExecuteNonQuery();
            }

            // The ID is set only after the insert succeeds; if ExecuteNonQuery throws, schedule.ID
            // keeps its old value.
            schedule.ID = GetInsertedSurveillanceScheduleID();
        }

        /// <summary>
        /// Inserts one schedule entry. MySchedule and SourceTask are both dereferenced, so they
        /// must be non-null and already saved, or the row gets whatever IDs they currently hold.
        /// </summary>
        public static void AddSurveillanceTaskItem(SurveillanceTaskItem taskItem)
        {
            string sqlString = string.Empty;
            int runningType = (int)taskItem.MySchedule.RunningType;
            sqlString = @"INSERT INTO SurveillanceTaskItem 
                (SurveillanceScheduleID, SurveillanceTaskID, Time)
                VALUES 
                (@SurveillanceScheduleID, @SurveillanceTaskID, @Time)";
            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand(sqlString, conn);
                command.Parameters.AddWithValue("@SurveillanceScheduleID", taskItem.MySchedule.ID);
                command.Parameters.AddWithValue("@SurveillanceTaskID", taskItem.SourceTask.ID);
                command.Parameters.AddWithValue("@Time", taskItem.Time);
                conn.Open();
                command.ExecuteNonQuery();
            }

            taskItem.ID = GetInsertedSurveillanceTaskItemID();
        }

        /// <summary>
        /// Inserts a task for the user and then sets task.ID. This must come before
        /// AddSurveillanceItem for the task's items, which reads MyTask.ID.
        /// </summary>
        public static void AddSurveillanceTask(User user, SurveillanceTask task)
        {
            string sqlString = string.Empty;
            sqlString = @"INSERT INTO SurveillanceTask 
                (UserID, Name, WindowNumber)
                VALUES 
                (@UserID, @Name, @WindowNumber)";
            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand(sqlString, conn);
                command.Parameters.AddWithValue("@UserID", user.ID);
                command.Parameters.AddWithValue("@Name", task.Name);
                command.Parameters.AddWithValue("@WindowNumber", task.WindowNumber);
                conn.Open();
                command.ExecuteNonQuery();
            }

            task.ID = GetInsertedSurveillanceTaskID();
        }

        /// <summary>
        /// Inserts one item. MyTask, MyDevice and MyChannel are all dereferenced, so an item loaded
        /// with a null device or channel in GetSurveillanceItems must be given both before it can
        /// be saved here.
        /// </summary>
        public static void AddSurveillanceItem(SurveillanceItem item)
        {
            string sqlString = string.Empty;
            // Adds one so the stored ID matches the 1-based IDs that GetSurveillanceItems reads
            // back.
            int codeStreamTypeID = ((int)item.MyCodeStreamType) + 1;
            sqlString = @"INSERT INTO SurveillanceItem 
                (SurveillanceTaskID, No, WindowNo, DeviceID, ChannelID, Duration, PresetPointNo, CodeStreamTypeID)
                VALUES 
                (@SurveillanceTaskID, @No, @WindowNo, @DeviceID, @ChannelID, @Duration, @PresetPointNo, @CodeStreamTypeID)";
            // Opens a new connection for each call; the using block closes it before the ID lookup
            // below runs.
            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand(sqlString, conn);
                command.Parameters.AddWithValue("@SurveillanceTaskID", item.MyTask.ID);
                command.Parameters.AddWithValue("@No", item.No);
                command.Parameters.AddWithValue("@WindowNo", item.WindowNo);
                command.Parameters.AddWithValue("@DeviceID", item.MyDevice.ID);
                command.Parameters.AddWithValue("@ChannelID", item.MyChannel.ID);
                command.Parameters.AddWithValue("@Duration", item.Duration);
                command.Parameters.AddWithValue("@PresetPointNo", item.PresetPointNo);
                command.Parameters.AddWithValue("@CodeStreamTypeID", codeStreamTypeID);
                conn.Open();
                command.ExecuteNonQuery();
            }

            item.ID = GetInsertedSurveillanceItemID();
        }

        /// <summary>
        /// Only Name is written; RunningType and the owning user stay as inserted.
        /// </summary>
        public static void UpdateSurveillanceSchedule(SurveillanceSchedule schedule)
        {
            string sqlString = string.Empty;
            sqlString = @"UPDATE SurveillanceSchedule SET 
                Name = @Name
                WHERE ID = @ID";
            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand(sqlString, conn);
                command.Parameters.AddWithValue("@Name", schedule.Name);
                command.Parameters.AddWithValue("@ID", schedule.ID);
                conn.Open();
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Can move the entry to another task or time. The schedule ID is not part of the update,
        /// so an entry cannot change schedule here.
        /// </summary>
        public static void UpdateSurveillanceTaskItem(SurveillanceTaskItem taskItem)
        {
            string sqlString = string.Empty;
            sqlString = @"UPDATE SurveillanceTaskItem SET 
                SurveillanceTaskID = @SurveillanceTaskID, Time = @Time
                WHERE ID = @ID";
            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand(sqlString, conn);
                command.Parameters.AddWithValue("@SurveillanceTaskID", taskItem.SourceTask.ID);
                command.Parameters.AddWithValue("@Time", taskItem.Time);
                command.Parameters.AddWithValue("@ID", taskItem.ID);
                conn.Open();
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Only Name is updated; WindowNumber and UserID stay as inserted.
        /// </summary>
        public static void UpdateSurveillanceTask(SurveillanceTask task)
        {
            string sqlString = string.Empty;
            sqlString = @"UPDATE SurveillanceTask SET 
                Name = @Name
                WHERE ID = @ID";
            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand(sqlString, conn);
                command.Parameters.AddWithValue("@Name", task.Name);
                command.Parameters.AddWithValue("@ID", task.ID);
                conn.Open();
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Rewrites every item column except SurveillanceTaskID, so an item stays with the task it
        /// was inserted under. MyDevice and MyChannel must be non-null.
        /// </summary>
        public static void UpdateSurveillanceItem(SurveillanceItem item)
        {
            string sqlString = string.Empty;
            int codeStreamTypeID = ((int)item.MyCodeStreamType) + 1;
            sqlString = @"UPDATE SurveillanceItem SET 
                No = @No, WindowNo = @WindowNo, DeviceID = @DeviceID, ChannelID = @ChannelID, Duration = @Duration, PresetPointNo = @PresetPointNo, CodeStreamTypeID = @CodeStreamTypeID
                WHERE ID = @ID";
            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand(sqlString, conn);
                command.Parameters.AddWithValue("@No", item.No);
                command.Parameters.AddWithValue("@WindowNo", item.WindowNo);
                command.Parameters.AddWithValue("@DeviceID", item.MyDevice.ID);
                command.Parameters.AddWithValue("@ChannelID", item.MyChannel.ID);
                command.Parameters.AddWithValue("@Duration", item.Duration);
                command.Parameters.AddWithValue("@PresetPointNo", item.PresetPointNo);
                command.Parameters.AddWithValue("@CodeStreamTypeID", codeStreamTypeID);
                command.Parameters.AddWithValue("@ID", item.ID);
                conn.Open();
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes the schedule's task items first and the schedule row second, each on its own
        /// connection with no transaction. If the second statement fails, the entries are already
        /// gone while the schedule row remains.
        /// </summary>
        public static void DeleteSurveillanceSchedule(SurveillanceSchedule schedule)
        {
            string sqlString = string.Empty;

            sqlString = "DELETE FROM SurveillanceTaskItem WHERE SurveillanceScheduleID = @SurveillanceScheduleID";
            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand(sqlString, conn);
                command.Parameters.AddWithValue("@SurveillanceScheduleID", schedule.ID);
                conn.Open();
                command.ExecuteNonQuery();
            }

            // Runs after the child rows are removed, so no SurveillanceTaskItem row is left
            // pointing at this schedule ID.
            sqlString = "DELETE FROM SurveillanceSchedule WHERE ID = @ID";
            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand(sqlString, conn);
                command.Parameters.AddWithValue("@ID", schedule.ID);
                conn.Open();
                command.ExecuteNonQuery();
            }
        }

        public static void DeleteSurveillanceTaskItem(SurveillanceTaskItem taskItem)
        {
            string sqlString = string.Empty;
            sqlString = "DELETE FROM SurveillanceTaskItem WHERE ID = @ID";
            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand(sqlString, conn);
                command.Parameters.AddWithValue("@ID", taskItem.ID);
                conn.Open();
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes in three steps: the task's items, then every schedule entry that refers to the
        /// task, then the task row. Each step commits on its own, so a failure partway through
        /// keeps the deletions already made.
        /// </summary>
        public static void DeleteSurveillanceTask(SurveillanceTask task)
        {
            string sqlString = string.Empty;
            sqlString = "DELETE FROM SurveillanceItem WHERE SurveillanceTaskID = @SurveillanceTaskID";
            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand(sqlString, conn);
                command.Parameters.AddWithValue("@SurveillanceTaskID", task.ID);
                conn.Open();
                command.ExecuteNonQuery();
            }

            // Removes entries pointing at this task in every schedule, including schedules the
            // caller may not have loaded.
            sqlString = "DELETE FROM SurveillanceTaskItem WHERE SurveillanceTaskID = @SurveillanceTaskID";
            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand(sqlString, conn);
                command.Parameters.AddWithValue("@SurveillanceTaskID", task.ID);
                conn.Open();
                command.ExecuteNonQuery();
            }

            sqlString = "DELETE FROM SurveillanceTask WHERE ID = @ID";
            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand(sqlString, conn);
                command.Parameters.AddWithValue("@ID", task.ID);
                conn.Open();
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes only the one row; the in-memory item and its ID are left as they were.
        /// </summary>
        public static void DeleteSurveillanceItem(SurveillanceItem item)
        {
            string sqlString = string.Empty;
            sqlString = "DELETE FROM SurveillanceItem WHERE ID = @ID";
            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand(sqlString, conn);
                command.Parameters.AddWithValue("@ID", item.ID);
                conn.Open();
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Loads the rules whose alarm source is this channel and stores them in
        /// channel.LinkageAlarmRules. When no row matches, the property is set to null rather than
        /// an empty collection, replacing any rules already attached.
        /// </summary>
        public static void GetLinkageAlarmRules(Channel channel)
        {
            string sqlString = string.Empty;
            DataTable selectTable = new DataTable();
            SQLiteDataAdapter selectAdapter = null;

            // Stays null unless at least one row is found.
            ObservableCollection<LinkageAlarmRule> linkageAlarmRules = null;

            sqlString = "SELECT * FROM LinkageAlarmRule WHERE AlarmChannelID = @AlarmChannelID";
            selectAdapter = new SQLiteDataAdapter(sqlString, connectString);
            selectAdapter.SelectCommand.Parameters.AddWithValue("@AlarmChannelID", channel.ID);

            selectAdapter.Fill(selectTable);
            if (selectTable.Rows.Count != 0)
            {
                linkageAlarmRules = new ObservableCollection<LinkageAlarmRule>();

                foreach (DataRow row in selectTable.Rows)
                {
                    int id = int.Parse(row["ID"].ToString());
                    int behaviorTypeID = int.Parse(row["BehaviorTypeID"].ToString());
                    int alarmTypeID = int.Parse(row["AlarmTypeID"].ToString());
                    int linkageDeviceID = int.Parse(row["LinkageDeviceID"].ToString());
                    int linkageChannelID = int.Parse(row["LinkageChannelID"].ToString());
                    int windowNo = int.Parse(row["WindowNo"].ToString());
                    int presetPoint = int.Parse(row["PresetPoint"].ToString());
                    int duration = int.Parse(row["Duration"].ToString());

                    // AlarmType IDs 0 to 4 map to None, DynamicDetection, VideoLoss, VideoShading
                    // and OutsideAlarm, and any other ID stays None. AddLinkageAlarmRule writes
                    // the enum's integer as it is, with no offset.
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
                        default:
                            break;
                    }

                    // BehaviorType ID 1 maps to Play and 2 to Record, and anything else defaults
                    // to Play. The Add and Update methods write (int)MyBehaviorType with no
                    // offset, so a round trip depends on the enum's integers matching 1 and 2.
                    BehaviorType behaviorType = BehaviorType.Play;
                    switch (behaviorTypeID)
                    {
                        case 1:
                            behaviorType = BehaviorType.Play;
                            break;
                        case 2:
                            behaviorType = BehaviorType.Record;
                            break;
                        default:
                            break;
                    }

                    // -1 goes in the alarm-input ID slot, which this overload does not read from
                    // the row; the AlarmInput overload puts -1 in the channel slot instead.
                    LinkageAlarmRule linkageAlarmRule = new LinkageAlarmRule(id, channel.ID, -1, alarmType, linkageDeviceID, linkageChannelID, windowNo, presetPoint, duration, behaviorType);
                    linkageAlarmRules.Add(linkageAlarmRule);
                }
            }

            channel.LinkageAlarmRules = linkageAlarmRules;
        }

        /// <summary>
        /// Works like the channel overload but filters on AlarmAlarmInputID. It also sets
        /// LinkageAlarmRules to null when nothing matches.
        /// </summary>
        public static void GetLinkageAlarmRules(AlarmInput alarmInput)
        {
            string sqlString = string.Empty;
            DataTable selectTable = new DataTable();
            SQLiteDataAdapter selectAdapter = null;

            ObservableCollection<LinkageAlarmRule> linkageAlarmRules = null;

            sqlString = "SELECT * FROM LinkageAlarmRule WHERE AlarmAlarmInputID = @AlarmAlarmInputID";
            selectAdapter = new SQLiteDataAdapter(sqlString, connectString);
            selectAdapter.SelectCommand.Parameters.AddWithValue("@AlarmAlarmInputID", alarmInput.ID);

            selectAdapter.Fill(selectTable);
            if (selectTable.Rows.Count != 0)
            {
                linkageAlarmRules = new ObservableCollection<LinkageAlarmRule>();

                foreach (DataRow row in selectTable.Rows)
                {
                    int id = int.Parse(row["ID"].ToString());
                    int behaviorTypeID = int.Parse(row["BehaviorTypeID"].ToString());
                    int alarmTypeID = int.Parse(row["AlarmTypeID"].ToString());
                    int linkageDeviceID = int.Parse(row["LinkageDeviceID"].ToString());
                    int linkageChannelID = int.Parse(row["LinkageChannelID"].ToString());
                    int windowNo = int.Parse(row["WindowNo"].ToString());
                    int presetPoint = int.Parse(row["PresetPoint"].ToString());
                    int duration = int.Parse(row["Duration"].ToString());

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
                        default:
                            break;
                    }

                    BehaviorType behaviorType = BehaviorType.Play;
                    switch (behaviorTypeID)
                    {
                        case 1:
                            behaviorType = BehaviorType.Play;
                            break;
                        case 2:
                            behaviorType = BehaviorType.Record;
                            break;
                        default:
                            break;
                    }

                    // Here the channel slot gets -1 and the input slot gets this alarm input's ID,
                    // whatever the row holds in AlarmChannelID.
                    LinkageAlarmRule linkageAlarmRule = new LinkageAlarmRule(id, -1, alarmInput.ID, alarmType, linkageDeviceID, linkageChannelID, windowNo, presetPoint, duration, behaviorType);
                    linkageAlarmRules.Add(linkageAlarmRule);
                }
            }

            alarmInput.LinkageAlarmRules = linkageAlarmRules;
        }

        /// <summary>
        /// Inserts the rule with AlarmChannelID and AlarmAlarmInputID exactly as the object holds
        /// them, so a rule built by either GetLinkageAlarmRules overload stores -1 in the slot that
        /// overload did not fill. ID is set afterwards from GetInsertedLinkageAlarmRuleID.
        /// </summary>
        public static void AddLinkageAlarmRule(LinkageAlarmRule linkageAlarmRule)
        {
            string sqlString = string.Empty;
            sqlString = @"INSERT INTO LinkageAlarmRule 
                (BehaviorTypeID, AlarmChannelID, AlarmAlarmInputId, AlarmTypeID, LinkageDeviceID, LinkageChannelID, WindowNo, PresetPoint, Duration)
                VALUES 
                (@BehaviorTypeID, @AlarmChannelID, @AlarmAlarmInputId, @AlarmTypeID, @LinkageDeviceID, @LinkageChannelID, @WindowNo, @PresetPoint, @Duration)";
            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand(sqlString, conn);
                command.Parameters.AddWithValue("@BehaviorTypeID", (int)linkageAlarmRule.MyBehaviorType);
                command.Parameters.AddWithValue("@AlarmChannelID", linkageAlarmRule.AlarmChannelID);
                command.Parameters.AddWithValue("@AlarmAlarmInputId", linkageAlarmRule.AlarmAlarmInputID);
                command.Parameters.AddWithValue("@AlarmTypeID", (int)linkageAlarmRule.MyAlarmType);
                command.Parameters.AddWithValue("@LinkageDeviceID", linkageAlarmRule.LinkageDeviceID);
                command.Parameters.AddWithValue("@LinkageChannelID", linkageAlarmRule.LinkageChannelID);
                command.Parameters.AddWithValue("@WindowNo", linkageAlarmRule.WindowNo);
                command.Parameters.AddWithValue("@PresetPoint", linkageAlarmRule.PresetPoint);
                command.Parameters.AddWithValue("@Duration", linkageAlarmRule.Duration);
                conn.Open();
                command.ExecuteNonQuery();
            }

            linkageAlarmRule.ID = GetInsertedLinkageAlarmRuleID();
        }

        /// <summary>
        /// Rewrites every column except the two alarm-source IDs, so a rule stays tied to the
        /// channel or alarm input it was inserted for.
        /// </summary>
        public static void UpdateLinkageAlarmRule(LinkageAlarmRule linkageAlarmRule)
        {
            string sqlString = string.Empty;
            sqlString = @"UPDATE LinkageAlarmRule SET
                BehaviorTypeID = @BehaviorTypeID, AlarmTypeID = @AlarmTypeID, LinkageDeviceID = @LinkageDeviceID, LinkageChannelID = @LinkageChannelID, WindowNo = @WindowNo, PresetPoint = @PresetPoint,
                Duration = @Duration
                WHERE ID = @ID";
            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand(sqlString, conn);
                command.Parameters.AddWithValue("@BehaviorTypeID", (int)linkageAlarmRule.MyBehaviorType);
                command.Parameters.AddWithValue("@AlarmTypeID", (int)linkageAlarmRule.MyAlarmType);
                command.Parameters.AddWithValue("@LinkageDeviceID", linkageAlarmRule.LinkageDeviceID);
                command.Parameters.AddWithValue("@LinkageChannelID", linkageAlarmRule.LinkageChannelID);
                command.Parameters.AddWithValue("@WindowNo", linkageAlarmRule.WindowNo);
                command.Parameters.AddWithValue("@PresetPoint", linkageAlarmRule.PresetPoint);
                command.Parameters.AddWithValue("@Duration", linkageAlarmRule.Duration);
                command.Parameters.AddWithValue("@ID", linkageAlarmRule.ID);
                conn.Open();
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes only this rule's row; the rule object stays in any LinkageAlarmRules collection
        /// in memory.
        /// </summary>
        public static void DeleteLinkageAlarmRule(LinkageAlarmRule linkageAlarmRule)
        {
            string sqlString = string.Empty;

            sqlString = "DELETE FROM LinkageAlarmRule WHERE ID = @ID";
            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand(sqlString, conn);
                command.Parameters.AddWithValue("@ID", linkageAlarmRule.ID);
                conn.Open();
                command.ExecuteNonQuery();
            }

        }

        /// <summary>
        /// Returns the user's alarm rule and creates a default one when the table has none. If
        /// several rows match, only the first is read.
        /// </summary>
        public static AlarmRule GetAlarmRule(User loginUser)
        {
            string sqlString = string.Empty;
            sqlString = "SELECT * FROM AlarmRule WHERE UserID = @UserID";
            SQLiteDataAdapter alarmRuleAdapter = new SQLiteDataAdapter(sqlString, connectString);
            alarmRuleAdapter.SelectCommand.Parameters.AddWithValue("@UserID", loginUser.ID);
            DataTable alarmRuleTable = new DataTable();
            alarmRuleAdapter.Fill(alarmRuleTable);
            if (alarmRuleTable.Rows.Count != 0)
            {
                DataRow row = alarmRuleTable.Rows[0];

                int id = int.Parse(row["ID"].ToString());
                int userId = loginUser.ID;
                // Convert.ToBoolean on a string accepts only "True" or "False" (any case, with
                // surrounding spaces) and throws FormatException for anything else, so these
                // columns must hold that text.
                bool enableAlarmArming = System.Convert.ToBoolean(row["EnableAlarmArming"].ToString());
                bool isOutputToDevice = System.Convert.ToBoolean(row["IsOutputToDevice"].ToString());
                int outputDeviceID = int.Parse(row["OutputDeviceID"].ToString());
                int outputMonitorID = int.Parse(row["OutputMonitorID"].ToString());
                int maxAlarmLogNumber = int.Parse(row["MaxAlarmLogNumber"].ToString());
                bool isAddUnarmingAlarmToAlarmLog = System.Convert.ToBoolean(row["IsAddUnarmingAlarmToAlarmLog"].ToString());
                bool enableDynamicDetectionArming = System.Convert.ToBoolean(row["EnableDynamicDetectionArming"].ToString());
                bool enableVideoLossArming = System.Convert.ToBoolean(row["EnableVideoLossArming"].ToString());
                bool enableVideoShadingArming = System.Convert.ToBoolean(row["EnableVideoShadingArming"].ToString());
                bool enableOutsideAlarmArming = System.Convert.ToBoolean(row["EnableOutsideAlarmArming"].ToString());
                string alarmInfoOutputFormat = row["AlarmInfoOutputFormat"].ToString();
                bool enableOtherAlarmTypeAlarmInfoOutput = System.Convert.ToBoolean(row["EnableOtherAlarmTypeAlarmInfoOutput"].ToString());
                string otherAlarmTypeAlarmInfoOutputAdditionalInfo = row["OtherAlarmTypeAlarmInfoOutputAdditionalInfo"].ToString();

                // Each per-type rule is fetched by the alarm rule's row ID, one query per alarm
                // type, so every call runs four more queries.
                AlarmTypeAlarmRule dynamicDetectionAlarmRule = SQLiteDatabaseHelper.GetAlarmTypeAlarmRule(AlarmType.DynamicDetection, id);
                AlarmTypeAlarmRule videoLossAlarmRule = SQLiteDatabaseHelper.GetAlarmTypeAlarmRule(AlarmType.VideoLoss, id);
                AlarmTypeAlarmRule videoShadingAlarmRule = SQLiteDatabaseHelper.GetAlarmTypeAlarmRule(AlarmType.VideoShading, id);
                AlarmTypeAlarmRule outsideAlarmAlarmRule = SQLiteDatabaseHelper.GetAlarmTypeAlarmRule(AlarmType.OutsideAlarm, id);

                AlarmRule alarmRuleUtilityItem = new AlarmRule(id, userId, enableAlarmArming, isOutputToDevice, null, null,
                    maxAlarmLogNumber, isAddUnarmingAlarmToAlarmLog,
                    enableDynamicDetectionArming, enableVideoLossArming, enableVideoShadingArming, enableOutsideAlarmArming,
                    dynamicDetectionAlarmRule, videoLossAlarmRule, videoShadingAlarmRule, outsideAlarmAlarmRule,
                    alarmInfoOutputFormat, enableOtherAlarmTypeAlarmInfoOutput, otherAlarmTypeAlarmInfoOutputAdditionalInfo);

                return alarmRuleUtilityItem;
            }
            else
            {
                // When no row exists, a default-constructed AlarmRule is given this user's ID,
                // passed to AddAlarmRule, and then returned to the caller as the same object.
                AlarmRule alarmRuleUtilityItem = new AlarmRule();
                alarmRuleUtilityItem.UserID = loginUser.ID;
                AddAlarmRule(alarmRuleUtilityItem);
                return alarmRuleUtilityItem;
            }
        }
    }
}
