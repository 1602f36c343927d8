/*
 * Loads and saves arming programs, schedule templates, periods and per-user options in SQLite
 * tables, and converts each row into its model object. An arming program refers to seven schedule
 * templates by ID, one for each weekday, and a template refers to six periods by ID. Loading
 * resolves these IDs with further single-row queries, and adding inserts the inner rows first so
 * their new IDs exist when the outer row is written. Each operation opens its own connection from
 * connectString, so a group of writes is never one transaction. Deleting a template first points
 * every program that uses it at the owner's empty template, then removes its periods and its row.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Data;
using System.IO;
using System.Data.Common;
using System.Data.SQLite;

using SurveillanceSystem.Models;

namespace SurveillanceSystem.Helper
{
    /// <summary>
    /// SQLite数据库操作器
    /// </summary>
    internal static partial class SQLiteDatabaseHelper
    {
        #region 1 ArmingProgram表操作

        #region 1.1 业务
        /// <summary>
        /// Reads only the first ArmingProgram row whose AlarmInputID matches. Each day's template
        /// ID is resolved with GetScheduleTemplate, which returns null for -1 and for any ID with
        /// no row, so those days come back as null templates. Every column goes through Int32.Parse
        /// of its ToString form, and a NULL cell (empty string) throws FormatException. When no row
        /// matches, the method returns null and leaves alarmInput.MyArmingProgram unchanged.
        /// </summary>
        public static ArmingProgram GetArmingProgram(AlarmInput alarmInput)
        {
            string cmdText = string.Empty;
            DataTable dataTable = new DataTable();
            SQLiteDataAdapter dataAdapter = null;

            // If several rows share this AlarmInputID, only the first one returned by the query is
            // used below.
            cmdText = string.Format("SELECT * FROM ArmingProgram WHERE AlarmInputID = {0}", alarmInput.ID);
            dataAdapter = new SQLiteDataAdapter(cmdText, connectString);
            dataAdapter.Fill(dataTable);
            if (dataTable.Rows.Count != 0)
            {
                DataRow dataRow = dataTable.Rows[0];
                int id = Int32.Parse(dataRow["ID"].ToString());
                int scheduleTemplateIDOfMonday = Int32.Parse(dataRow["ScheduleTemplateIDOfMonday"].ToString());
                int scheduleTemplateIDOfTuesday = Int32.Parse(dataRow["ScheduleTemplateIDOfTuesday"].ToString());
                int scheduleTemplateIDOfWednesday = Int32.Parse(dataRow["ScheduleTemplateIDOfWednesday"].ToString());
                int scheduleTemplateIDOfThursday = Int32.Parse(dataRow["ScheduleTemplateIDOfThursday"].ToString());
                int scheduleTemplateIDOfFriday = Int32.Parse(dataRow["ScheduleTemplateIDOfFriday"].ToString());
                int scheduleTemplateIDOfSaturday = Int32.Parse(dataRow["ScheduleTemplateIDOfSaturday"].ToString());
                int scheduleTemplateIDOfSunday = Int32.Parse(dataRow["ScheduleTemplateIDOfSunday"].ToString());
                ScheduleTemplate scheduleTemplateOfMonday = GetScheduleTemplate(scheduleTemplateIDOfMonday);
                ScheduleTemplate scheduleTemplateOfTuesday = GetScheduleTemplate(scheduleTemplateIDOfTuesday);
                ScheduleTemplate scheduleTemplateOfWednesday = GetScheduleTemplate(scheduleTemplateIDOfWednesday);
                ScheduleTemplate scheduleTemplateOfThursday = GetScheduleTemplate(scheduleTemplateIDOfThursday);
                ScheduleTemplate scheduleTemplateOfFriday = GetScheduleTemplate(scheduleTemplateIDOfFriday);
                ScheduleTemplate scheduleTemplateOfSaturday = GetScheduleTemplate(scheduleTemplateIDOfSaturday);
                ScheduleTemplate scheduleTemplateOfSunday = GetScheduleTemplate(scheduleTemplateIDOfSunday);
                // The row's ChannelID column is not read here, and the program is built with -1 as
                // its channel ID. The alarm input's own ID is passed as AlarmInputID.
                ArmingProgram armingProgram = new ArmingProgram(id, -1, alarmInput.ID,
                    scheduleTemplateOfMonday, scheduleTemplateOfTuesday, scheduleTemplateOfWednesday, scheduleTemplateOfThursday,
                    scheduleTemplateOfFriday, scheduleTemplateOfSaturday, scheduleTemplateOfSunday);
                // The program is also attached to the alarm input, so callers can reach it there
                // as well as through the return value.
                alarmInput.MyArmingProgram = armingProgram;
                return armingProgram;
            }

            return null;
        }


        /// <summary>
        /// 一个AlarmInput对应一个
        /// </summary>
        public static void AddArmingProgram(ArmingProgram armingProgram)
        {
            // Each day is stored as its template's ID, or -1 when the day has no template. For
            // example, a Monday template with ID 7 and a null Tuesday are written as 7 and -1.
            // GetScheduleTemplateID applies the same rule for updates.
            int scheduleTemplateIDOfMonday = -1;
            if (armingProgram.ScheduleTemplateOfMonday != null)
            {
                scheduleTemplateIDOfMonday = armingProgram.ScheduleTemplateOfMonday.ID;
            }
            int scheduleTemplateIDOfTuesday = -1;
            if (armingProgram.ScheduleTemplateOfTuesday != null)
            {
                scheduleTemplateIDOfTuesday = armingProgram.ScheduleTemplateOfTuesday.ID;
            }
            int scheduleTemplateIDOfWednesday = -1;
            if (armingProgram.ScheduleTemplateOfWednesday != null)
            {
                scheduleTemplateIDOfWednesday = armingProgram.ScheduleTemplateOfWednesday.ID;
            }
            int scheduleTemplateIDOfThursday = -1;
            if (armingProgram.ScheduleTemplateOfThursday != null)
            {
                scheduleTemplateIDOfThursday = armingProgram.ScheduleTemplateOfThursday.ID;
            }
            int scheduleTemplateIDOfFriday = -1;
            if (armingProgram.ScheduleTemplateOfFriday != null)
            {
                scheduleTemplateIDOfFriday = armingProgram.ScheduleTemplateOfFriday.ID;
            }
            int scheduleTemplateIDOfSaturday = -1;
            if (armingProgram.ScheduleTemplateOfSaturday != null)
            {
                scheduleTemplateIDOfSaturday = armingProgram.ScheduleTemplateOfSaturday.ID;
            }
            int scheduleTemplateIDOfSunday = -1;
            if (armingProgram.ScheduleTemplateOfSunday != null)
            {
                scheduleTemplateIDOfSunday = armingProgram.ScheduleTemplateOfSunday.ID;
            }

            // The ID column is left out of the INSERT, so the database assigns it. The nine values
            // are the channel, the alarm input and the seven day IDs, in Monday-to-Sunday order.
            string cmdText = string.Empty;
            cmdText = string.Format(
                @"INSERT INTO ArmingProgram 
                (ChannelID, AlarmInputID, ScheduleTemplateIDOfMonday, ScheduleTemplateIDOfTuesday, ScheduleTemplateIDOfWednesday,
                    ScheduleTemplateIDOfThursday, ScheduleTemplateIDOfFriday, ScheduleTemplateIDOfSaturday,
                    ScheduleTemplateIDOfSunday)
                VALUES 
                ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8})",
                armingProgram.ChannelID, armingProgram.AlarmInputID, scheduleTemplateIDOfMonday,
                    scheduleTemplateIDOfTuesday, scheduleTemplateIDOfWednesday,
                    scheduleTemplateIDOfThursday, scheduleTemplateIDOfFriday, scheduleTemplateIDOfSaturday,
                    scheduleTemplateIDOfSunday);

            // The connection is disposed at the end of the block. The new ID is read after this,
            // on a separate call.
            using (SQLiteConnection connection = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand(cmdText, connection);
                connection.Open();
                command.ExecuteNonQuery();
            }

            // The ID read back here is written into the object. UpdateArmingProgram and
            // DeleteArmingProgram match rows on ID, so they depend on this value.
            armingProgram.ID = GetInsertedArmingProgramID();
        }


        /// <summary>
        /// The ID an update stores for one day: a day without a template is stored as -1, as the
        /// Add methods do.
        /// </summary>
        internal static int GetScheduleTemplateID(ScheduleTemplate scheduleTemplate)
        {
            // A null template maps to -1. GetScheduleTemplate then loads -1 back as null, so an
            // unset day survives a save and reload as null.
            return scheduleTemplate != null ? scheduleTemplate.ID : -1;
        }

        /// <summary>
        /// 一个AlarmInput对应一个
        /// </summary>
        public static void UpdateArmingProgram(ArmingProgram armingProgram)
        {
            // Every column except ID is overwritten from the object, and the row is matched by
            // armingProgram.ID. The affected-row count from ExecuteNonQuery is not checked, so an
            // ID with no row changes nothing and raises no error.
            string cmdText = string.Empty;
            // As in AddArmingProgram, a day without a template is stored as -1.
            cmdText = string.Format(
                @"UPDATE ArmingProgram SET
                ChannelID = {0}, AlarmInputID = {1},
                ScheduleTemplateIDOfMonday = {2}, ScheduleTemplateIDOfTuesday = {3}, 
                ScheduleTemplateIDOfWednesday = {4}, ScheduleTemplateIDOfThursday = {5},
                ScheduleTemplateIDOfFriday = {6}, ScheduleTemplateIDOfSaturday = {7},
                ScheduleTemplateIDOfSunday = {8}
                WHERE ID = {9}",
                armingProgram.ChannelID, armingProgram.AlarmInputID,
                GetScheduleTemplateID(armingProgram.ScheduleTemplateOfMonday),
                GetScheduleTemplateID(armingProgram.ScheduleTemplateOfTuesday),
                GetScheduleTemplateID(armingProgram.ScheduleTemplateOfWednesday),
                GetScheduleTemplateID(armingProgram.ScheduleTemplateOfThursday),
                GetScheduleTemplateID(armingProgram.ScheduleTemplateOfFriday),
                GetScheduleTemplateID(armingProgram.ScheduleTemplateOfSaturday),
                GetScheduleTemplateID(armingProgram.ScheduleTemplateOfSunday),
                armingProgram.ID);

            using (SQLiteConnection connection = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand(cmdText, connection);
                connection.Open();
                command.ExecuteNonQuery();
            }
        }


        /// <summary>
        /// 一个AlarmInput对应一个
        /// </summary>
        public static void DeleteArmingProgram(ArmingProgram armingProgram)
        {
            // Only the ArmingProgram row is removed. The schedule templates it referred to, and
            // their periods, stay in their tables. As with the update, a missing ID deletes
            // nothing without error.
            string cmdText = string.Empty;
            cmdText = string.Format(
                @"DELETE FROM ArmingProgram WHERE ID = {0}", armingProgram.ID);

            using (SQLiteConnection connection = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand(cmdText, connection);
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        #endregion


        #endregion

        #region 2 ScheduleTemplate表操作
        #region 2.1 业务

        /// <summary>
        /// Returns every template whose UserID is the user's ID, in the order the query yields
        /// them. When the user has none, the result is an empty collection, not null. Each template
        /// loads its six periods with a separate GetPeriod query, so three templates cost 1 + 18
        /// queries.
        /// </summary>
        public static ObservableCollection<ScheduleTemplate> GetScheduleTemplates(User user)
        {
            string cmdText = string.Empty;
            DataTable dataTable = new DataTable();
            SQLiteDataAdapter dataAdapter = null;

            cmdText = string.Format("SELECT * FROM ScheduleTemplate WHERE UserID = {0}", user.ID);
            dataAdapter = new SQLiteDataAdapter(cmdText, connectString);
            dataAdapter.Fill(dataTable);


            ObservableCollection<ScheduleTemplate> scheduleTemplates = new ObservableCollection<ScheduleTemplate>();
            if (dataTable.Rows.Count != 0)
            {
                foreach (DataRow dataRow in dataTable.Rows)
                {
                    int id = Int32.Parse(dataRow["ID"].ToString());
                    string name = dataRow["Name"].ToString();
                    // The two built-in templates are stored under the fixed keys "EmptyTemplate"
                    // and "AllDayTemplate", and this step swaps them for display text from the
                    // running WPF application's resources. FindResource throws if the resource key
                    // is not found. GetEmptyTemplate and GetAllDayTemplate look rows up by the
                    // stored key, not by this translated text.
                    if (name == "EmptyTemplate")
                    {
                        name = (string)System.Windows.Application.Current.FindResource("String_EmptyTemplate");
                    }
                    else if (name == "AllDayTemplate")
                    {
                        name = (string)System.Windows.Application.Current.FindResource("String_AllDayTemplate");
                    }
                    // Every period column must hold an integer, or Int32.Parse throws. GetPeriod
                    // then returns null for any ID with no Period row.
                    int periodID1 = Int32.Parse(dataRow["PeriodID1"].ToString());
                    int periodID2 = Int32.Parse(dataRow["PeriodID2"].ToString());
                    int periodID3 = Int32.Parse(dataRow["PeriodID3"].ToString());
                    int periodID4 = Int32.Parse(dataRow["PeriodID4"].ToString());
                    int periodID5 = Int32.Parse(dataRow["PeriodID5"].ToString());
                    int periodID6 = Int32.Parse(dataRow["PeriodID6"].ToString());
                    Period period1 = GetPeriod(periodID1);
                    Period period2 = GetPeriod(periodID2);
                    Period period3 = GetPeriod(periodID3);
                    Period period4 = GetPeriod(periodID4);
                    Period period5 = GetPeriod(periodID5);
                    Period period6 = GetPeriod(periodID6);
                    // The owner is taken from the user argument. It equals the row's UserID
                    // because the WHERE clause filtered on it.
                    ScheduleTemplate scheduleTemplate = new ScheduleTemplate(id, user.ID, name,
                        period1, period2, period3, period4, period5, period6);

                    scheduleTemplates.Add(scheduleTemplate);
                }
            }


            return scheduleTemplates;
        }
        

        /// <summary>
        /// Looks up a single template by primary key and returns null when no row has that ID,
        /// which includes the -1 stored for unset days. Unlike GetScheduleTemplates, the owner is
        /// read from the row's UserID column.
        /// </summary>
        public static ScheduleTemplate GetScheduleTemplate(int id)
        {
            string cmdText = string.Empty;
            DataTable dataTable = new DataTable();
            SQLiteDataAdapter dataAdapter = null;

            // A template's periods are resolved through GetPeriod below, so loading one template
            // runs seven queries in total.
            cmdText = string.Format("SELECT * FROM ScheduleTemplate WHERE ID = {0}", id);
            dataAdapter = new SQLiteDataAdapter(cmdText, connectString);
            dataAdapter.Fill(dataTable);
            if (dataTable.Rows.Count != 0)
            {
                DataRow dataRow = dataTable.Rows[0];
                int userID = Int32.Parse(dataRow["UserID"].ToString());
                string name = dataRow["Name"].ToString();
                // The same key-to-display-text swap as in GetScheduleTemplates, with the same need
                // for the application resources.
                if (name == "EmptyTemplate")
                {
                    name = (string)System.Windows.Application.Current.FindResource("String_EmptyTemplate");
                }
                else if (name == "AllDayTemplate")
                {
                    name = (string)System.Windows.Application.Current.FindResource("String_AllDayTemplate");
                }
                int periodID1 = Int32.Parse(dataRow["PeriodID1"].ToString());
                int periodID2 = Int32.Parse(dataRow["PeriodID2"].ToString());
                int periodID3 = Int32.Parse(dataRow["PeriodID3"].ToString());
                int periodID4 = Int32.Parse(dataRow["PeriodID4"].ToString());
                int periodID5 = Int32.Parse(dataRow["PeriodID5"].ToString());
                int periodID6 = Int32.Parse(dataRow["PeriodID6"].ToString());
                Period period1 = GetPeriod(periodID1);
                Period period2 = GetPeriod(periodID2);
                Period period3 = GetPeriod(periodID3);
                Period period4 = GetPeriod(periodID4);
                Period period5 = GetPeriod(periodID5);
                Period period6 = GetPeriod(periodID6);
                ScheduleTemplate scheduleTemplate = new ScheduleTemplate(id, userID, name,
                    period1, period2, period3, period4, period5, period6);

                return scheduleTemplate;
            }


            return null;
        }
        

        /// <summary>
        /// Finds the user's template stored under the key "EmptyTemplate" and returns the first
        /// match, or null if the user has none. DeleteScheduleTemplate relies on this row existing.
        /// </summary>
        public static ScheduleTemplate GetEmptyTemplate(int userID)
        {
            string cmdText = string.Empty;
            DataTable dataTable = new DataTable();
            SQLiteDataAdapter dataAdapter = null;
            // This variable first holds the lookup key for the query and is then reused for the
            // row's name, which is translated before it is returned.
            string name = "EmptyTemplate";

            cmdText = string.Format("SELECT * FROM ScheduleTemplate WHERE UserID = {0} AND Name = '{1}'", 
                userID, name);
            dataAdapter = new SQLiteDataAdapter(cmdText, connectString);
            dataAdapter.Fill(dataTable);
            if (dataTable.Rows.Count != 0)
            {
                DataRow dataRow = dataTable.Rows[0];
                int id = Int32.Parse(dataRow["ID"].ToString());
                // The name read back is the stored key, so this always takes the EmptyTemplate
                // branch and returns the translated text.
                name = dataRow["Name"].ToString();
                if (name == "EmptyTemplate")
                {
                    name = (string)System.Windows.Application.Current.FindResource("String_EmptyTemplate");
                }
                else if (name == "AllDayTemplate")
                {
                    name = (string)System.Windows.Application.Current.FindResource("String_AllDayTemplate");
                }
                int periodID1 = Int32.Parse(dataRow["PeriodID1"].ToString());
                int periodID2 = Int32.Parse(dataRow["PeriodID2"].ToString());
                int periodID3 = Int32.Parse(dataRow["PeriodID3"].ToString());
                int periodID4 = Int32.Parse(dataRow["PeriodID4"].ToString());
                int periodID5 = Int32.Parse(dataRow["PeriodID5"].ToString());
                int periodID6 = Int32.Parse(dataRow["PeriodID6"].ToString());
                Period period1 = GetPeriod(periodID1);
                Period period2 = GetPeriod(periodID2);
                Period period3 = GetPeriod(periodID3);
                Period period4 = GetPeriod(periodID4);
                Period period5 = GetPeriod(periodID5);
                Period period6 = GetPeriod(periodID6);
                ScheduleTemplate scheduleTemplate = new ScheduleTemplate(id, userID, name,
                    period1, period2, period3, period4, period5, period6);

                return scheduleTemplate;
            }


            return null;
        }
        
        
        /// <summary>
        /// Same lookup as GetEmptyTemplate, but for the row stored under the key "AllDayTemplate".
        /// It returns null if the user has no such row.
        /// </summary>
        public static ScheduleTemplate GetAllDayTemplate(int userID)
        {
            string cmdText = string.Empty;
            DataTable dataTable = new DataTable();
            SQLiteDataAdapter dataAdapter = null;
            string name = "AllDayTemplate";

            cmdText = string.Format("SELECT * FROM ScheduleTemplate WHERE UserID = {0} AND Name = '{1}'", 
                userID, name);
            dataAdapter = new SQLiteDataAdapter(cmdText, connectString);
            dataAdapter.Fill(dataTable);
            if (dataTable.Rows.Count != 0)
            {
                DataRow dataRow = dataTable.Rows[0];
                int id = Int32.Parse(dataRow["ID"].ToString());
                // As in GetEmptyTemplate, the stored key is swapped for its translated display
                // text before the template is returned.
                name = dataRow["Name"].ToString();
                if (name == "EmptyTemplate")
                {
                    name = (string)System.Windows.Application.Current.FindResource("String_EmptyTemplate");
                }
                else if (name == "AllDayTemplate")
                {
                    name = (string)System.Windows.Application.Current.FindResource("String_AllDayTemplate");
                }
                int periodID1 = Int32.Parse(dataRow["PeriodID1"].ToString());
                int periodID2 = Int32.Parse(dataRow["PeriodID2"].ToString());
                int periodID3 = Int32.Parse(dataRow["PeriodID3"].ToString());
                int periodID4 = Int32.Parse(dataRow["PeriodID4"].ToString());
                int periodID5 = Int32.Parse(dataRow["PeriodID5"].ToString());
                int periodID6 = Int32.Parse(dataRow["PeriodID6"].ToString());
                Period period1 = GetPeriod(periodID1);
                Period period2 = GetPeriod(periodID2);
                Period period3 = GetPeriod(periodID3);
                Period period4 = GetPeriod(periodID4);
                Period period5 = GetPeriod(periodID5);
                Period period6 = GetPeriod(periodID6);
                ScheduleTemplate scheduleTemplate = new ScheduleTemplate(id, userID, name,
                    period1, period2, period3, period4, period5, period6);

                return scheduleTemplate;
            }


            return null;
        }
        

        /// <summary>
        /// The six periods are inserted first, because each AddPeriod sets the Period.ID that the
        /// template's PeriodID columns need. All six must be non-null. Each insert uses its own
        /// connection, so if the template insert fails, the period rows already added stay in the
        /// table.
        /// </summary>
        public static void AddScheduleTemplate(ScheduleTemplate scheduleTemplate)
        {
            string cmdText = string.Empty;
            

            AddPeriod(scheduleTemplate.Period1);
            AddPeriod(scheduleTemplate.Period2);
            AddPeriod(scheduleTemplate.Period3);
            AddPeriod(scheduleTemplate.Period4);
            AddPeriod(scheduleTemplate.Period5);
            AddPeriod(scheduleTemplate.Period6);

            // The user ID and period IDs are formatted into the SQL text. The name goes in through
            // the @Name parameter, and a null name is stored as an empty string.
            cmdText = string.Format(
                @"INSERT INTO ScheduleTemplate 
                (UserID, Name, PeriodID1, PeriodID2, PeriodID3, PeriodID4, PeriodID5, PeriodID6)
                VALUES 
                ({0}, @Name, {1}, {2}, {3}, {4}, {5}, {6})",
                scheduleTemplate.UserID, 
                scheduleTemplate.Period1.ID, scheduleTemplate.Period2.ID, scheduleTemplate.Period3.ID, 
                scheduleTemplate.Period4.ID, scheduleTemplate.Period5.ID, scheduleTemplate.Period6.ID);

            using (SQLiteConnection connection = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand(cmdText, connection);
                command.Parameters.AddWithValue("@Name", scheduleTemplate.Name ?? string.Empty);
                connection.Open();
                command.ExecuteNonQuery();
            }

            // The new template ID is read back after the insert and set on the object. Arming and
            // video programs refer to templates by this ID.
            scheduleTemplate.ID = GetInsertedScheduleTemplateID();
        }


        /// <summary>
        /// Rewrites the six period rows in place, each matched by its Period.ID, then updates only
        /// UserID and Name on the template row. The PeriodID columns are not rewritten, so the
        /// template stays linked to the period rows it was added with. Changes therefore take
        /// effect only through Period objects that carry those same IDs.
        /// </summary>
        public static void UpdateScheduleTemplate(ScheduleTemplate scheduleTemplate)
        {
            string cmdText = string.Empty;
            

            UpdatePeriod(scheduleTemplate.Period1);
            UpdatePeriod(scheduleTemplate.Period2);
            UpdatePeriod(scheduleTemplate.Period3);
            UpdatePeriod(scheduleTemplate.Period4);
            UpdatePeriod(scheduleTemplate.Period5);
            UpdatePeriod(scheduleTemplate.Period6);

            // A null name is stored as an empty string, as in AddScheduleTemplate.
            cmdText = string.Format(
                @"UPDATE ScheduleTemplate SET
                UserID = {0}, Name = @Name
                WHERE ID = {1}",
                scheduleTemplate.UserID, scheduleTemplate.ID);


            using (SQLiteConnection connection = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand(cmdText, connection);
                command.Parameters.AddWithValue("@Name", scheduleTemplate.Name ?? string.Empty);
                connection.Open();
                command.ExecuteNonQuery();
            }
        }


        /// <summary>
        /// Runs in this order: find the owner's empty template, repoint VideoProgram rows, repoint
        /// ArmingProgram rows, delete the six periods, then delete the template row. Repointing
        /// first ensures no program still holds the deleted ID. If the template being deleted is
        /// the empty template itself, references are set to its own ID and still point at the
        /// removed row afterwards.
        /// </summary>
        public static void DeleteScheduleTemplate(ScheduleTemplate scheduleTemplate)
        {
            string cmdText = string.Empty;
            // Found by the stored name "EmptyTemplate" for this user. If no such row exists this
            // returns null, and the replacement below throws before anything is deleted.
            ScheduleTemplate emptyTemplate = GetEmptyTemplate(scheduleTemplate.UserID);

            #region 如果视频方案还引用本时间表，引用本时间表全部改为空白时间表
            // These VideoProgram rows are read into a DataTable before any update runs.
            DataTable dataTable = new DataTable();
            SQLiteDataAdapter dataAdapter = null;

            // VideoProgram rows are repointed to the empty template here, ArmingProgram rows below.
            cmdText = string.Format(@"SELECT * 
                                        FROM VideoProgram 
                                        WHERE ScheduleTemplateIDOfMonday = {0}
                                        OR ScheduleTemplateIDOfTuesday = {0}
                                        OR ScheduleTemplateIDOfWednesday = {0}
                                        OR ScheduleTemplateIDOfThursday = {0}
                                        OR ScheduleTemplateIDOfFriday = {0}
                                        OR ScheduleTemplateIDOfSaturday = {0}
                                        OR ScheduleTemplateIDOfSunday = {0}", scheduleTemplate.ID);
            // The query returns every VideoProgram row that uses the template on at least one day.
            dataAdapter = new SQLiteDataAdapter(cmdText, connectString);
            dataAdapter.Fill(dataTable);
            // For each row, every day column equal to the deleted ID is swapped for the empty
            // template's ID. For example, deleting template 5 with empty template 2 turns Monday
            // 5, Wednesday 5, Friday 9 into Monday 2, Wednesday 2, Friday 9.
            if (dataTable.Rows.Count > 0)
            {
                foreach (DataRow dataRow in dataTable.Rows)
                {
                    int id = Int32.Parse(dataRow["ID"].ToString());
                    // ChannelID is read only so it can be written back unchanged, because the
                    // UPDATE below sets every column.
                    int channelID = Int32.Parse(dataRow["ChannelID"].ToString());
                    int scheduleTemplateIDOfMonday = Int32.Parse(dataRow["ScheduleTemplateIDOfMonday"].ToString());
                    int scheduleTemplateIDOfTuesday = Int32.Parse(dataRow["ScheduleTemplateIDOfTuesday"].ToString());
                    int scheduleTemplateIDOfWednesday = Int32.Parse(dataRow["ScheduleTemplateIDOfWednesday"].ToString());
                    int scheduleTemplateIDOfThursday = Int32.Parse(dataRow["ScheduleTemplateIDOfThursday"].ToString());
                    int scheduleTemplateIDOfFriday = Int32.Parse(dataRow["ScheduleTemplateIDOfFriday"].ToString());
                    int scheduleTemplateIDOfSaturday = Int32.Parse(dataRow["ScheduleTemplateIDOfSaturday"].ToString());
                    int scheduleTemplateIDOfSunday = Int32.Parse(dataRow["ScheduleTemplateIDOfSunday"].ToString());

                    #region 空白方案替换
                    if (scheduleTemplateIDOfMonday == scheduleTemplate.ID)
                    {
                        scheduleTemplateIDOfMonday = emptyTemplate.ID;
                    }
                    if (scheduleTemplateIDOfTuesday == scheduleTemplate.ID)
                    {
                        scheduleTemplateIDOfTuesday = emptyTemplate.ID;
                    }
                    if (scheduleTemplateIDOfWednesday == scheduleTemplate.ID)
                    {
                        scheduleTemplateIDOfWednesday = emptyTemplate.ID;
                    }
                    if (scheduleTemplateIDOfThursday == scheduleTemplate.ID)
                    {
                        scheduleTemplateIDOfThursday = emptyTemplate.ID;
                    }
                    if (scheduleTemplateIDOfFriday == scheduleTemplate.ID)
                    {
                        scheduleTemplateIDOfFriday = emptyTemplate.ID;
                    }
                    if (scheduleTemplateIDOfSaturday == scheduleTemplate.ID)
                    {
                        scheduleTemplateIDOfSaturday = emptyTemplate.ID;
                    }
                    if (scheduleTemplateIDOfSunday == scheduleTemplate.ID)
                    {
                        scheduleTemplateIDOfSunday = emptyTemplate.ID;
                    }
                    #endregion

                    // Writes the whole VideoProgram row back by ID, opening one connection for
                    // each affected row.
                    cmdText = string.Format(
                    @"UPDATE VideoProgram SET
                            ChannelID = {0},
                            ScheduleTemplateIDOfMonday = {1}, ScheduleTemplateIDOfTuesday = {2}, 
                            ScheduleTemplateIDOfWednesday = {3}, ScheduleTemplateIDOfThursday = {4},
                            ScheduleTemplateIDOfFriday = {5}, ScheduleTemplateIDOfSaturday = {6},
                            ScheduleTemplateIDOfSunday = {7}
                            WHERE ID = {8}",
                    channelID, scheduleTemplateIDOfMonday, scheduleTemplateIDOfTuesday,
                    scheduleTemplateIDOfWednesday, scheduleTemplateIDOfThursday, scheduleTemplateIDOfFriday,
                    scheduleTemplateIDOfSaturday, scheduleTemplateIDOfSunday, id);

                    using (SQLiteConnection connection = new SQLiteConnection(connectString))
                    {
                        SQLiteCommand command = new SQLiteCommand(cmdText, connection);
                        connection.Open();
                        command.ExecuteNonQuery();
                    }
                }
            }
            #endregion

            #region 布防方案引用本时间表的日子同样改为空白时间表
            // ArmingProgram rows are repointed with one set-based UPDATE per day column, all run
            // on one connection. Column names are built only from this fixed array of seven day
            // names. Both IDs go in as parameters.
            string[] days = { "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday", "Sunday" };
            using (SQLiteConnection connection = new SQLiteConnection(connectString))
            {
                connection.Open();
                foreach (string day in days)
                {
                    // Each statement changes only the rows where that day's column equals the
                    // deleted ID. Other days of the same row are handled by the statements for
                    // their own columns.
                    SQLiteCommand command = new SQLiteCommand(string.Format(
                        "UPDATE ArmingProgram SET ScheduleTemplateIDOf{0} = @EmptyTemplateID WHERE ScheduleTemplateIDOf{0} = @ScheduleTemplateID",
                        day), connection);
                    command.Parameters.AddWithValue("@EmptyTemplateID", emptyTemplate.ID);
                    command.Parameters.AddWithValue("@ScheduleTemplateID", scheduleTemplate.ID);
                    command.ExecuteNonQuery();
                }
            }
            #endregion

            // The periods are removed before the template row, and each DeletePeriod opens its own
            // connection. A null period throws here, after the programs have already been
            // repointed.
            DeletePeriod(scheduleTemplate.Period1);
            DeletePeriod(scheduleTemplate.Period2);
            DeletePeriod(scheduleTemplate.Period3);
            DeletePeriod(scheduleTemplate.Period4);
            DeletePeriod(scheduleTemplate.Period5);
            DeletePeriod(scheduleTemplate.Period6);


            // Finally the template row itself is deleted by ID.
            cmdText = string.Format(@"DELETE FROM ScheduleTemplate WHERE ID = {0}", scheduleTemplate.ID);


            using (SQLiteConnection connection = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand(cmdText, connection);
                connection.Open();
                command.ExecuteNonQuery();
            }
        }
        

        #endregion
        #endregion

        #region 3 Period表操作
        #region 3.1 业务

        /// <summary>
        /// Loads one Period by primary key and returns null when no row has that ID. The hour and
        /// minute columns are parsed as integers without any range check.
        /// </summary>
        public static Period GetPeriod(int id)
        {
            string cmdText = string.Empty;
            DataTable dataTable = new DataTable();
            SQLiteDataAdapter dataAdapter = null;

            cmdText = string.Format("SELECT * FROM Period WHERE ID = {0}", id);
            dataAdapter = new SQLiteDataAdapter(cmdText, connectString);
            dataAdapter.Fill(dataTable);
            if (dataTable.Rows.Count != 0)
            {
                DataRow dataRow = dataTable.Rows[0];
                int userID = Int32.Parse(dataRow["UserID"].ToString());
                int startHour = Int32.Parse(dataRow["StartHour"].ToString());
                int startMinute = Int32.Parse(dataRow["StartMinute"].ToString());
                int endHour = Int32.Parse(dataRow["EndHour"].ToString());
                int endMinute = Int32.Parse(dataRow["EndMinute"].ToString());
                // Values are passed straight through in the order the Period constructor takes
                // them: ID, user, start hour, start minute, end hour, end minute.
                Period period = new Period(id, userID, startHour, startMinute, endHour, endMinute);

                return period;
            }


            return null;
        }
        
        
        /// <summary>
        /// Inserts the period without an ID, then stores the generated ID on the object.
        /// AddScheduleTemplate needs that ID immediately after this returns.
        /// </summary>
        public static void AddPeriod(Period period)
        {
            string cmdText = string.Empty;

            cmdText = string.Format(
                @"INSERT INTO Period 
                (UserID, StartHour, StartMinute, EndHour, EndMinute)
                VALUES 
                ({0}, {1}, {2}, {3}, {4})",
                period.UserID, period.StartHour, period.StartMinute,
                period.EndHour, period.EndMinute);


            using (SQLiteConnection connection = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand(cmdText, connection);
                connection.Open();
                command.ExecuteNonQuery();
            }

            period.ID = GetInsertedPeriodID();
        }


        /// <summary>
        /// Overwrites every column of the row that has period.ID. An ID with no row changes nothing
        /// and raises no error.
        /// </summary>
        public static void UpdatePeriod(Period period)
        {
            string cmdText = string.Empty;

            cmdText = string.Format(
                @"UPDATE Period SET
                UserID = {0}, StartHour = {1}, StartMinute = {2}, EndHour = {3}, EndMinute = {4}
                WHERE ID = {5}",
                period.UserID, period.StartHour, period.StartMinute,
                period.EndHour, period.EndMinute, period.ID);


            using (SQLiteConnection connection = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand(cmdText, connection);
                connection.Open();
                command.ExecuteNonQuery();
            }
        }
        

        /// <summary>
        /// Deletes by ID only. Templates that still list this period ID will load it as null
        /// afterwards, because GetPeriod returns null for a missing row.
        /// </summary>
        public static void DeletePeriod(Period period)
        {
            string cmdText = string.Empty;

            cmdText = string.Format(@"DELETE FROM Period WHERE ID = {0}", period.ID);


            using (SQLiteConnection connection = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand(cmdText, connection);
                connection.Open();
                command.ExecuteNonQuery();
            }
        }
        
        #endregion
        
        #endregion


        #region 4 Option表操作

        /// <summary>
        /// Returns the first Option row for the user. When there is none, it creates default
        /// folders, inserts a default option through AddOption and returns that, so a plain read
        /// can write to the database and the file system. On the next call the inserted row is
        /// found.
        /// </summary>
        public static Option GetOption(User user)
        {
            string cmdText = string.Empty;
            DataTable dataTable = new DataTable();
            SQLiteDataAdapter dataAdapter = null;
            // Starts at 0 and stays 0 for the default option built below when no row exists.
            int faceStyle=0;

            cmdText = string.Format("SELECT * FROM Option WHERE UserID = {0}", user.ID);
            dataAdapter = new SQLiteDataAdapter(cmdText, connectString);
            dataAdapter.Fill(dataTable);
            if (dataTable.Rows.Count != 0)
            {
                DataRow dataRow = dataTable.Rows[0];
                int id = Int32.Parse(dataRow["ID"].ToString());
                int userID = Int32.Parse(dataRow["UserID"].ToString());
                int videoProgramPackingTime = Int32.Parse(dataRow["VideoProgramPackingTime"].ToString());
                // The boolean columns hold the text written by AddOption from bool.ToString,
                // "True" or "False". Boolean.Parse reads that text back, ignoring case.
                bool isAutoLoginDevice = Boolean.Parse(dataRow["IsAutoLoginDevice"].ToString());
                bool isAutoStartVideoProgram = Boolean.Parse(dataRow["IsAutoStartVideoProgram"].ToString());
                string pictureSavedPath = dataRow["PictureSavedPath"].ToString();
                string videoSavedPath = dataRow["VideoSavedPath"].ToString();
                faceStyle = Int32.Parse(dataRow["FaceStyleNo"].ToString());
                Option option = new Option(id, userID, videoProgramPackingTime, isAutoLoginDevice, isAutoStartVideoProgram,
                    pictureSavedPath, videoSavedPath, faceStyle);

                return option;
            }
            // The default folders are Picture and Video under the process's current working
            // directory, which can differ from the program's install folder. Each is created only
            // if it does not already exist.
            string picPath = Environment.CurrentDirectory + "\\Picture";
            if (!Directory.Exists(picPath))
            {
                Directory.CreateDirectory(picPath);
            }
            string videoPath = Environment.CurrentDirectory + "\\Video";
            if (!Directory.Exists(videoPath))
            {
                Directory.CreateDirectory(videoPath);
            }
            // The defaults are a packing time of 15, auto login on, auto start off and face style
            // 0. The ID stays -1 until AddOption replaces it with the generated one.
            Option emptyOption = new Option(-1, user.ID, 15, true, false, picPath, videoPath, faceStyle);
            emptyOption.UserID = user.ID;
            AddOption(emptyOption);


            return emptyOption;
        }

        
        /// <summary>
        /// The two booleans are formatted into quoted text ('True'/'False'), which GetOption parses
        /// back. The two paths go in as parameters, with null stored as an empty string. The face
        /// style written here is option.SetFaceStyle.
        /// </summary>
        public static void AddOption(Option option)
        {
            string cmdText = string.Empty;

            cmdText = string.Format(
                @"INSERT INTO Option 
                (UserID, VideoProgramPackingTime, IsAutoLoginDevice, IsAutoStartVideoProgram, PictureSavedPath, VideoSavedPath,FaceStyleNo)
                VALUES 
                ({0}, {1}, '{2}', '{3}', @PictureSavedPath, @VideoSavedPath,{4})",
                option.UserID, option.VideoProgramPackingTime, option.IsAutoLoginDevice,
                option.IsAutoStartVideoProgram, option.SetFaceStyle);


            using (SQLiteConnection connection = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand(cmdText, connection);
                command.Parameters.AddWithValue("@PictureSavedPath", option.PictureSavedPath ?? string.Empty);
                command.Parameters.AddWithValue("@VideoSavedPath", option.VideoSavedPath ?? string.Empty);
                connection.Open();
                command.ExecuteNonQuery();
            }

            // The generated ID is read back after the insert and set on the object. UpdateOption
            // matches rows on this ID.
            option.ID = GetInsertedOptionID();
        }


        /// <summary>
        /// Rewrites the Option row with option.ID. FaceStyleNo is taken from the SetFaceStyle
        /// argument, not from the option object. The booleans are stored as quoted text, in the
        /// same form AddOption uses.
        /// </summary>
        public static void UpdateOption(Option option,int SetFaceStyle)
        {
            string cmdText = string.Empty;

            cmdText = string.Format(
                @"UPDATE Option SET
                UserID = {0}, VideoProgramPackingTime = {1}, IsAutoLoginDevice = '{2}', IsAutoStartVideoProgram = '{3}', PictureSavedPath = @PictureSavedPath, VideoSavedPath = @VideoSavedPath,FaceStyleNo={4}
                WHERE ID = {5}",
                option.UserID, option.VideoProgramPackingTime, option.IsAutoLoginDevice, option.IsAutoStartVideoProgram, SetFaceStyle, option.ID);


            using (SQLiteConnection connection = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand(cmdText, connection);
                command.Parameters.AddWithValue("@PictureSavedPath", option.PictureSavedPath ?? string.Empty);
                command.Parameters.AddWithValue("@VideoSavedPath", option.VideoSavedPath ?? string.Empty);
                connection.Open();
                command.ExecuteNonQuery();
            }
        }
        #endregion


        #region 5 User表操作

        /// <summary>
        /// Writes the face style number to the FaceStyleNo column of the User row whose ID is
        /// option.UserID. The Option table's FaceStyleNo is written separately, by UpdateOption.
        /// </summary>
        public static void UpdateUserFaceStyle(Option option, int SetFaceStyle)
        {
            string cmdText = string.Empty;

            cmdText = string.Format(
                @"UPDATE User SET 
                    FaceStyleNo = {0}
                    WHERE ID = {1}", SetFaceStyle, option.UserID);

            using (SQLiteConnection connection = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand(cmdText, connection);
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        #endregion
    }
}
