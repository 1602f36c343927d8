/*
 * Deletes a user together with the rows the code ties to that user across many SQLite tables,
 * reads one day's log entries, appends log entries, and loads a user's surveillance schedules.
 * Every statement opens its own SQLiteConnection from connectString and commits on its own, with
 * no surrounding transaction, so a failure part way leaves the earlier steps committed. Deletion
 * goes child-first. For each parent table, the parent IDs are read with a data adapter, the rows
 * that hang off each ID are removed, and then the parent rows are removed by UserID. Logs are
 * written by AddLog and read back by GetLogs through a numeric type ID and culture-formatted time
 * text.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using SurveillanceSystem.Models;
using SurveillanceSystem.Types;
using System.IO;

namespace SurveillanceSystem.Helper
{
    static partial class Nat_SQLiteDatabaseHelper
    {
        #region User
        /// <summary>
        /// Runs a fixed sequence of stages. Options, periods and schedule templates go first, then
        /// cruises, ClearAlarm, alarm inputs, alarm outputs, alarm rules, channels, maps, logs,
        /// surveillance tasks, schedules, the remaining alarms, the Popedom row, devices, the User
        /// row, and finally the user's directory. For example, for user 7 with Cruise rows 3 and 4,
        /// the Cruise SELECT yields 3 and 4. CruiseItem rows with CruiseID 3 and then 4 are
        /// deleted, and only then Cruise rows with UserID 7. An exception stops all later stages.
        /// </summary>
        public static void DeleteUser(User user)
        {
            // The same adapter and table variables are reused by every SELECT stage, and each
            // stage assigns fresh instances before filling.
            SQLiteDataAdapter da = null;
            DataTable dt = null;
            string sqlCommandText = string.Empty;
            // The user's ID is formatted into the SQL text, so user must be non-null before
            // anything is deleted.
            sqlCommandText = string.Format("DELETE FROM Option WHERE UserID = {0}",
                        user.ID);
            // The connection is disposed by the using block at the end of each statement, which
            // commits that single DELETE on its own.
            using (SQLiteConnection connect = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand(sqlCommandText, connect);
                connect.Open();
                command.ExecuteNonQuery();
            }

            sqlCommandText = string.Format("DELETE FROM Period WHERE UserID = {0}", user.ID);
            using (SQLiteConnection connect = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand(sqlCommandText, connect);
                connect.Open();
                command.ExecuteNonQuery();
            }

            sqlCommandText = string.Format("DELETE FROM ScheduleTemplate WHERE UserID = {0}", user.ID);
            using (SQLiteConnection connect = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand(sqlCommandText, connect);
                connect.Open();
                command.ExecuteNonQuery();
            }

            // The cruise IDs have to be read before the Cruise rows are deleted, because
            // CruiseItem rows can only be found through CruiseID. Given a connection string, the
            // adapter opens and closes its own connection during Fill.
            sqlCommandText = string.Format("SELECT * FROM Cruise WHERE UserID = {0}", user.ID);
            da = new SQLiteDataAdapter(sqlCommandText, connectString);
            dt = new DataTable();
            da.Fill(dt);
            foreach (DataRow dr in dt.Rows)
            {
                // The ID goes through its string form, so a null ID column reaches int.Parse as
                // empty text and throws FormatException.
                int id = int.Parse(dr["ID"].ToString());
                sqlCommandText = string.Format("DELETE FROM CruiseItem WHERE CruiseID = {0}", id);
                using (SQLiteConnection connect = new SQLiteConnection(connectString))
                {
                    SQLiteCommand command = new SQLiteCommand(sqlCommandText, connect);
                    connect.Open();
                    command.ExecuteNonQuery();
                }
            }
            sqlCommandText = string.Format("DELETE FROM Cruise WHERE UserID = {0}", user.ID);
            using (SQLiteConnection connect = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand(sqlCommandText, connect);
                connect.Open();
                command.ExecuteNonQuery();
            }
            // ClearAlarm runs here, after the cruise stage and before any AlarmInput rows are read
            // or removed.
            ClearAlarm(user);
            // For each alarm input of the user, four dependent sets are cleared by that input's
            // ID: its map markers, its Alarm rows, its linkage rules and its arming programs. Only
            // after that are the inputs themselves deleted.
            sqlCommandText = string.Format("SELECT * FROM AlarmInput WHERE UserID = {0}", user.ID);
            da = new SQLiteDataAdapter(sqlCommandText, connectString);
            dt = new DataTable();
            da.Fill(dt);
            foreach (DataRow dr in dt.Rows)
            {
                int id = int.Parse(dr["ID"].ToString());
                // MapItem holds markers for several kinds of item, so the same ItemID number can
                // belong to a channel, a map or an alarm input. MapItemTypeID narrows the delete
                // to markers for alarm inputs.
                sqlCommandText = string.Format("DELETE FROM MapItem WHERE ItemID = {0} AND MapItemTypeID = {1}",
                    id, (int)MapItemType.AlarmInput);
                using (SQLiteConnection conn = new SQLiteConnection(connectString))
                {
                    SQLiteCommand comm = new SQLiteCommand(sqlCommandText, conn);
                    conn.Open();
                    comm.ExecuteNonQuery();
                }
                sqlCommandText = string.Format("DELETE FROM Alarm WHERE AlarmInputID = {0}", id);
                using (SQLiteConnection conn = new SQLiteConnection(connectString))
                {
                    SQLiteCommand comm = new SQLiteCommand(sqlCommandText, conn);
                    conn.Open();
                    comm.ExecuteNonQuery();
                }
                // Linkage rules are matched here only on the alarm-input column. Rules that
                // reference a channel are handled in the channel stage.
                sqlCommandText = string.Format("DELETE FROM LinkageAlarmRule WHERE AlarmAlarmInputID = {0}", id);
                using (SQLiteConnection conn = new SQLiteConnection(connectString))
                {
                    SQLiteCommand comm = new SQLiteCommand(sqlCommandText, conn);
                    conn.Open();
                    comm.ExecuteNonQuery();
                }

                sqlCommandText = string.Format("DELETE FROM ArmingProgram WHERE AlarmInputID = {0}", id);
                using (SQLiteConnection conn = new SQLiteConnection(connectString))
                {
                    SQLiteCommand comm = new SQLiteCommand(sqlCommandText, conn);
                    conn.Open();
                    comm.ExecuteNonQuery();
                }
            }

            // Runs after the per-input loop, since that loop needed these rows to find each
            // input's ID.
            sqlCommandText = string.Format("DELETE FROM AlarmInput WHERE UserID = {0}", user.ID);
            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand comm = new SQLiteCommand(sqlCommandText, conn);
                conn.Open();
                comm.ExecuteNonQuery();
            }
            // Alarm outputs have no dependent rows cleared in this method and are removed directly
            // by UserID.
            sqlCommandText = string.Format("DELETE FROM AlarmOutput WHERE UserID = {0}", user.ID);
            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand comm = new SQLiteCommand(sqlCommandText, conn);
                conn.Open();
                comm.ExecuteNonQuery();
            }

            // Alarm rules are linked to alarm types through AlarmTypeAlarmRule. Those link rows
            // are found by rule ID, so the rule IDs are collected before the rules are deleted.
            sqlCommandText = string.Format("SELECT * FROM AlarmRule WHERE UserID = {0}", user.ID);
            da = new SQLiteDataAdapter(sqlCommandText, connectString);
            dt = new DataTable();
            da.Fill(dt);
            foreach (DataRow dr in dt.Rows)
            {
                int id = int.Parse(dr["ID"].ToString());
                sqlCommandText = string.Format("DELETE FROM AlarmTypeAlarmRule WHERE AlarmRuleID = {0}", id);
                using (SQLiteConnection conn = new SQLiteConnection(connectString))
                {
                    SQLiteCommand comm = new SQLiteCommand(sqlCommandText, conn);
                    conn.Open();
                    comm.ExecuteNonQuery();
                }
            }

            sqlCommandText = string.Format("DELETE FROM AlarmRule WHERE UserID = {0}", user.ID);
            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand comm = new SQLiteCommand(sqlCommandText, conn);
                conn.Open();
                comm.ExecuteNonQuery();
            }

            // For each channel of the user, six dependent sets are removed by channel ID:
            // Channel-type map markers, alarms, linkage rules, surveillance items, arming programs
            // and video programs.
            sqlCommandText = string.Format("SELECT * FROM Channel WHERE UserID = {0}", user.ID);
            da = new SQLiteDataAdapter(sqlCommandText, connectString);
            dt = new DataTable();
            da.Fill(dt);
            foreach (DataRow dr in dt.Rows)
            {
                int id = int.Parse(dr["ID"].ToString());
                sqlCommandText = string.Format("DELETE FROM MapItem WHERE ItemID = {0} AND MapItemTypeID = {1}",
                    id, (int)MapItemType.Channel);
                using (SQLiteConnection conn = new SQLiteConnection(connectString))
                {
                    SQLiteCommand comm = new SQLiteCommand(sqlCommandText, conn);
                    conn.Open();
                    comm.ExecuteNonQuery();
                }

                sqlCommandText = string.Format("DELETE FROM Alarm WHERE ChannelID = {0}", id);
                using (SQLiteConnection conn = new SQLiteConnection(connectString))
                {
                    SQLiteCommand comm = new SQLiteCommand(sqlCommandText, conn);
                    conn.Open();
                    comm.ExecuteNonQuery();
                }
                // The same ID fills both placeholders, so a rule that names the channel on either
                // side is removed. For example, ID 12 gives "AlarmChannelID = 12 OR
                // LinkageChannelID = 12".
                sqlCommandText = string.Format("DELETE FROM LinkageAlarmRule WHERE AlarmChannelID = {0} OR LinkageChannelID = {1}",
                    id, id);
                using (SQLiteConnection conn = new SQLiteConnection(connectString))
                {
                    SQLiteCommand comm = new SQLiteCommand(sqlCommandText, conn);
                    conn.Open();
                    comm.ExecuteNonQuery();
                }

                // Surveillance items are removed here by channel. The later surveillance-task
                // stage removes those still tied to the user's tasks by task ID.
                sqlCommandText = string.Format("DELETE FROM SurveillanceItem WHERE ChannelID = {0}", id);
                using (SQLiteConnection conn = new SQLiteConnection(connectString))
                {
                    SQLiteCommand comm = new SQLiteCommand(sqlCommandText, conn);
                    conn.Open();
                    comm.ExecuteNonQuery();
                }
                sqlCommandText = string.Format("DELETE FROM ArmingProgram WHERE ChannelID = {0}", id);
                using (SQLiteConnection conn = new SQLiteConnection(connectString))
                {
                    SQLiteCommand comm = new SQLiteCommand(sqlCommandText, conn);
                    conn.Open();
                    comm.ExecuteNonQuery();
                }
                sqlCommandText = string.Format("DELETE FROM VideoProgram WHERE ChannelID = {0}", id);
                using (SQLiteConnection conn = new SQLiteConnection(connectString))
                {
                    SQLiteCommand comm = new SQLiteCommand(sqlCommandText, conn);
                    conn.Open();
                    comm.ExecuteNonQuery();
                }
            }
            sqlCommandText = string.Format("DELETE FROM Channel WHERE UserID = {0}", user.ID);
            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand comm = new SQLiteCommand(sqlCommandText, conn);
                conn.Open();
                comm.ExecuteNonQuery();
            }

            // For each map of the user, this removes the MapItem rows whose ItemID is that map's
            // ID with the Map item type, then the maps themselves.
            sqlCommandText = string.Format("SELECT * FROM Map WHERE UserID = {0}", user.ID);
            da = new SQLiteDataAdapter(sqlCommandText, connectString);
            dt = new DataTable();
            da.Fill(dt);
            foreach (DataRow dr in dt.Rows)
            {
                int id = int.Parse(dr["ID"].ToString());
                sqlCommandText = string.Format("DELETE FROM MapItem WHERE ItemID = {0} AND MapItemTypeID = {1}",
                    id, (int)MapItemType.Map);
                using (SQLiteConnection conn = new SQLiteConnection(connectString))
                {
                    SQLiteCommand comm = new SQLiteCommand(sqlCommandText, conn);
                    conn.Open();
                    comm.ExecuteNonQuery();
                }                   
            }
            sqlCommandText = string.Format("DELETE FROM Map WHERE UserID = {0}", user.ID);
            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand comm = new SQLiteCommand(sqlCommandText, conn);
                conn.Open();
                comm.ExecuteNonQuery();
            }
            // Log rows carry the login name rather than an ID. They are matched through a
            // parameter, so any name text is taken literally. Every log row with this name goes,
            // whoever wrote it.
            sqlCommandText = "DELETE FROM Log WHERE UserName = @UserName";
            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand comm = new SQLiteCommand(sqlCommandText, conn);
                comm.Parameters.AddWithValue("@UserName", user.LoginName);
                conn.Open();
                comm.ExecuteNonQuery();
            }

            // Surveillance items are found again here through each of the user's tasks, which
            // catches items whose channel was not among this user's channels.
            sqlCommandText = string.Format("SELECT * FROM SurveillanceTask WHERE UserID = {0}", user.ID);
            da = new SQLiteDataAdapter(sqlCommandText, connectString);
            dt = new DataTable();
            da.Fill(dt);
            foreach (DataRow dr in dt.Rows)
            {
                int id = int.Parse(dr["ID"].ToString());
                sqlCommandText = string.Format("DELETE FROM SurveillanceItem WHERE SurveillanceTaskId = {0}", id);
                using (SQLiteConnection conn = new SQLiteConnection(connectString))
                {
                    SQLiteCommand comm = new SQLiteCommand(sqlCommandText, conn);
                    conn.Open();
                    comm.ExecuteNonQuery();
                }
            }
            sqlCommandText = string.Format("DELETE FROM SurveillanceTask WHERE UserID = {0}", user.ID);
            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand comm = new SQLiteCommand(sqlCommandText, conn);
                conn.Open();
                comm.ExecuteNonQuery();
            }

            // Schedules link to tasks through SurveillanceTaskItem rows keyed by
            // SurveillanceScheduleId. Those rows are removed per schedule before the schedules
            // are.
            sqlCommandText = string.Format("SELECT * FROM SurveillanceSchedule WHERE UserID = {0}", user.ID);
            da = new SQLiteDataAdapter(sqlCommandText, connectString);
            dt = new DataTable();
            da.Fill(dt);
            foreach (DataRow dr in dt.Rows)
            {
                int id = int.Parse(dr["ID"].ToString());
                sqlCommandText = string.Format("DELETE FROM SurveillanceTaskItem WHERE SurveillanceScheduleId = {0}", id);
                using (SQLiteConnection conn = new SQLiteConnection(connectString))
                {
                    SQLiteCommand comm = new SQLiteCommand(sqlCommandText, conn);
                    conn.Open();
                    comm.ExecuteNonQuery();
                }
            }
            sqlCommandText = string.Format("DELETE FROM SurveillanceSchedule WHERE UserID = {0}", user.ID);
            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand comm = new SQLiteCommand(sqlCommandText, conn);
                conn.Open();
                comm.ExecuteNonQuery();
            }

            // Removes any Alarm rows still carrying this UserID after the per-input and
            // per-channel alarm deletes.
            sqlCommandText = string.Format("DELETE FROM Alarm WHERE UserID = {0}", user.ID);
            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand comm = new SQLiteCommand(sqlCommandText, conn);
                conn.Open();
                comm.ExecuteNonQuery();
            }

            // The Popedom row is found through the ID on user.Popedom rather than by UserID. A
            // null Popedom throws here, after most of the user's rows are already gone.
            sqlCommandText = string.Format("DELETE FROM Popedom WHERE ID = {0}", user.Popedom.ID);
            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand comm = new SQLiteCommand(sqlCommandText, conn);
                conn.Open();
                comm.ExecuteNonQuery();
            }

            // Devices are removed after the channels, alarm inputs and alarm outputs that were
            // deleted by UserID above.
            sqlCommandText = string.Format("DELETE FROM Device WHERE UserID = {0}", user.ID);
            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand comm = new SQLiteCommand(sqlCommandText, conn);
                conn.Open();
                comm.ExecuteNonQuery();
            }
            // The User row goes last among the database steps, so any earlier failure leaves the
            // user row in place.
            sqlCommandText = string.Format("DELETE FROM User WHERE ID = {0}", user.ID);
            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand comm = new SQLiteCommand(sqlCommandText, conn);
                conn.Open();
                comm.ExecuteNonQuery();
            }          
            // Directory.Exists returns false for a null, empty or missing path, so no delete is
            // attempted then. The recursive delete removes files and subfolders, and if it throws,
            // the database rows are already gone.
            if (Directory.Exists(user.SystemDirectory))
                Directory.Delete(user.SystemDirectory, true);
        }
        #endregion
        #region Log
        /// <summary>
        /// Returns null when the Log table has no rows at all, but an empty collection when rows
        /// exist and none start on the given day. For example, with rows starting on the 3rd and
        /// the 5th and a date of the 4th, the result is an empty collection, not null.
        /// </summary>
        public static ObservableCollection<Log> GetLogs(DateTime date)
        {
            string sqlCommandText = string.Empty;
            DataTable dt = new DataTable();
            SQLiteDataAdapter da = null;
            ObservableCollection<Log> logs = null;
            // No WHERE clause is used, so every row is loaded and parsed and the day filter is
            // applied in memory. The order is by UserName, not by time.
            sqlCommandText = "SELECT * FROM Log ORDER BY UserName";
            da = new SQLiteDataAdapter(sqlCommandText, connectString);
            da.Fill(dt);
            // When this is false, logs is never created and the method returns null.
            if (dt.Rows.Count != 0)
            {
                logs = new ObservableCollection<Log>();
                foreach (DataRow dr in dt.Rows)
                {
                    // Each column goes through ToString and Parse, so a null or non-numeric ID or
                    // LogTypeID throws and aborts the whole read.
                    int id = int.Parse(dr["ID"].ToString());
                    int logTypeID = int.Parse(dr["LogTypeID"].ToString());
                    string userName = dr["UserName"].ToString();
                    // The times are stored as text. DateTime.Parse reads them with the current
                    // culture, while AddLog writes them with DateTime.ToString under the current
                    // culture, so a round trip relies on the same culture at both ends.
                    DateTime startTime = DateTime.Parse(dr["StartTime"].ToString());
                    DateTime endTime = DateTime.Parse(dr["EndTime"].ToString());
                    string detail = dr["Detail"].ToString();
                    // Any LogTypeID outside 1 to 19 leaves the entry as LogType.None instead of
                    // failing. AddLog stores (int)log.Type, so the two sides agree only while the
                    // enum's numeric values match these cases.
                    LogType logType = LogType.None;
                    switch (logTypeID)
                    {
                        case 1:
                            logType = LogType.DeviceConfig;
                            break;
                        case 2:
                            logType = LogType.ModifyChannelName;
                            break;
                        case 3:
                            logType = LogType.StartSurveillanceTaskSchedule;
                            break;
                        case 4:
                            logType = LogType.StopSurveillanceTaskSchedule;
                            break;
                        case 5:
                            logType = LogType.DeviceLogin;
                            break;
                        case 6:
                            logType = LogType.RestartDevice;
                            break;
                        case 7:
                            logType = LogType.DeviceOffLine;
                            break;
                        case 8:
                            logType = LogType.DeviceLogout;
                            break;
                        case 9:
                            logType = LogType.StartRecordVideoSchedule;
                            break;
                        case 10:
                            logType = LogType.StopRecordVideoSchedule;
                            break;
                        case 11:
                            logType = LogType.UserLogin;
                            break;
                        case 12:
                            logType = LogType.UserLogout;
                            break;
                        case 13:
                            logType = LogType.ModifyConfiguration;
                            break;
                        case 14:
                            logType = LogType.ModifyPassword;
                            break;
                        case 15:
                            logType = LogType.DynamicDetection;
                            break;
                        case 16:
                            logType = LogType.VideoLoss;
                            break;
                        case 17:
                            logType = LogType.VideoShading;
                            break;
                        case 18:
                            logType = LogType.OutsideAlarm;
                            break;
                        case 19:
                            logType = LogType.OtherAlarm;
                            break;
                    }
                    // Year, month and day are compared separately, so the time of day and the
                    // DateTime kind of both values are ignored. Because parsing happens before
                    // this check, a malformed row on any day still throws.
                    if (startTime.Year == date.Year
                        && startTime.Month == date.Month
                        && startTime.Day == date.Day)
                    {
                        Log log = new Log(id, logType, userName, startTime, endTime, detail);
                        // No is a 1-based running number among the kept rows in UserName order.
                        // For example, if three of five rows match, they get 1, 2 and 3, and
                        // skipped rows use no numbers.
                        log.No = logs.Count + 1;
                        logs.Add(log);
                    }
                }
            }
            return logs;
        }
        /// <summary>
        /// Only the integer type ID is formatted into the SQL text. The user name, times and detail
        /// are bound as parameters, so their text is stored as given. The ID column is not supplied
        /// and is left for the table to fill.
        /// </summary>
        public static void AddLog(Log log)
        {
            string sqlCommandText = string.Empty;
            int id = (int)log.Type;
            sqlCommandText = string.Format(
                @"INSERT INTO Log 
                (LogTypeID, UserName, StartTime, EndTime, Detail)
                VALUES 
                ({0}, @UserName, @StartTime, @EndTime, @Detail)",
                id);
            using (SQLiteConnection connect = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand(sqlCommandText, connect);
                command.Parameters.AddWithValue("@UserName", log.UserName);
                // Times are written as DateTime.ToString text under the current culture, which is
                // the form GetLogs parses back with DateTime.Parse.
                command.Parameters.AddWithValue("@StartTime", log.StartTime.ToString());
                command.Parameters.AddWithValue("@EndTime", log.EndTime.ToString());
                command.Parameters.AddWithValue("@Detail", log.Detail);
                connect.Open();
                command.ExecuteNonQuery();
            } 
        } 
        #endregion
        #region SurveillanceSchedule
        /// <summary>
        /// Unlike GetLogs, this returns an empty collection, not null, when the user has no
        /// schedules. The caller supplies the user's tasks, which are passed on to
        /// GetSurveillanceTaskItems for every schedule.
        /// </summary>
        public static ObservableCollection<SurveillanceSchedule> GetSurveillanceSchedules(
            User user, ObservableCollection<SurveillanceTask> tasks)
        {
            string sqlCommandText = string.Empty;
            DataTable dt = new DataTable();
            SQLiteDataAdapter da = null;
            ObservableCollection<SurveillanceSchedule> surveillanceSchedules = new ObservableCollection<SurveillanceSchedule>();
            sqlCommandText = string.Format("SELECT * FROM SurveillanceSchedule WHERE UserID = {0}", user.ID);         
            da = new SQLiteDataAdapter(sqlCommandText, connectString);
            da.Fill(dt);
            if (dt.Rows.Count != 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // As in the other readers, ID and ScheduleRunningTypeID are parsed from their
                    // string forms, so a null or non-numeric value throws and no schedules are
                    // returned.
                    int id = int.Parse(dr["ID"].ToString());
                    string name = dr["Name"].ToString();
                    int scheduleRunningTypeID = int.Parse(dr["ScheduleRunningTypeID"].ToString());
                    // An ID of 1 gives StartTime and 2 gives RunningTime. Any other value keeps
                    // the StartTime default rather than failing.
                    ScheduleRunningType scheduleRunningType = ScheduleRunningType.StartTime;
                    if (scheduleRunningTypeID == 1)
                    {
                        scheduleRunningType = ScheduleRunningType.StartTime;
                    }
                    else if (scheduleRunningTypeID == 2)
                    {
                        scheduleRunningType = ScheduleRunningType.RunningTime;
                    }
                    SurveillanceSchedule surveillanceSchedule = new SurveillanceSchedule(id, name, scheduleRunningType);
                    // Task items are attached after the schedule is built, because
                    // GetSurveillanceTaskItems receives the schedule object itself along with the
                    // supplied task list.
                    surveillanceSchedule.SurveillanceTaskItems = GetSurveillanceTaskItems(tasks, surveillanceSchedule);
                    surveillanceSchedules.Add(surveillanceSchedule);
                }
            }
            return surveillanceSchedules;
        }
        #endregion
    }
}
