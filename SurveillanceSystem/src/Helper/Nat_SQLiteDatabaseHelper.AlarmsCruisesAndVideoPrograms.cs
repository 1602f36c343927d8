/*
 * Stores and loads alarm rules, alarm records, cruises with their steps, and per-channel video and
 * arming programs in SQLite. Every method opens and disposes its own connection from the shared
 * connectString, formats numbers and flags into the SQL text, and binds free-text values as
 * parameters. Each add method writes the new row's ID back onto the model, so later update and
 * delete calls, which match on ID, depend on the add having run first. Child rows point at parents
 * by ID: an alarm rule's four per-type rules use AlarmRuleID, cruise steps use CruiseID, and -1
 * marks an absent reference.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Linq.Expressions;
using SurveillanceSystem.Models;
using SurveillanceSystem.Types;

namespace SurveillanceSystem.Helper
{
    static partial class Nat_SQLiteDatabaseHelper
    {
        #region AlarmRule
        /// <summary>
        /// 添加规则
        /// </summary>
        /// <param name="alarmRule"></param>
        public static void AddAlarmRule(AlarmRule alarmRule)
        {
            // Numbers and flags are formatted straight into the SQL text, with flags written in
            // quotes as their ToString() text; only the two output-format text fields go through
            // parameters bound below. OutputDeviceID and OutputMonitorID receive the literal -1
            // here, not values taken from alarmRule.
            string strSql = string.Empty;
            strSql = string.Format(
                @"INSERT INTO AlarmRule 
                (UserID, EnableAlarmArming, IsOutputToDevice, OutputDeviceID,
                OutputMonitorID, MaxAlarmLogNumber, IsAddUnarmingAlarmToAlarmLog,
                EnableDynamicDetectionArming, EnableVideoLossArming, EnableVideoShadingArming,
                EnableOutsideAlarmArming, AlarmInfoOutputFormat, EnableOtherAlarmTypeAlarmInfoOutput, OtherAlarmTypeAlarmInfoOutputAdditionalInfo)
                VALUES 
                ({0}, '{1}', '{2}', {3}, {4}, {5}, '{6}',
                '{7}', '{8}', '{9}', '{10}', @AlarmInfoOutputFormat, '{11}', @OtherAlarmTypeAlarmInfoOutputAdditionalInfo)",
                alarmRule.UserID, alarmRule.EnableAlarmArming.ToString(),
                alarmRule.IsOutputToDevice.ToString(), -1, -1, alarmRule.MaxAlarmLogNumber, alarmRule.IsAddUnarmingAlarmToAlarmLog.ToString(),
                alarmRule.EnableDynamicDetectionArming.ToString(), alarmRule.EnableVideoLossArming.ToString(), alarmRule.EnableVideoShadingArming.ToString(),
                alarmRule.EnableOutsideAlarmArming.ToString(), alarmRule.EnableOtherAlarmTypeAlarmInfoOutput.ToString());

            // The connection lives only for this one statement and is disposed when the using
            // block ends, even if the insert throws.
            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand cmd = new SQLiteCommand(strSql, conn);
                // The ?? string.Empty binds an empty string instead of null whenever the
                // conversion yields null.
                cmd.Parameters.AddWithValue("@AlarmInfoOutputFormat", Convert.ToString(alarmRule.AlarmInfoOutputFormat) ?? string.Empty);
                cmd.Parameters.AddWithValue("@OtherAlarmTypeAlarmInfoOutputAdditionalInfo", Convert.ToString(alarmRule.OtherAlarmTypeAlarmInfoOutputAdditionalInfo) ?? string.Empty);
                conn.Open();
                cmd.ExecuteNonQuery();
            }

            // The new row's ID must be known before the per-type rules are written, because each
            // of them stores it as AlarmRuleID; it is assigned onto the caller's object.
            alarmRule.ID = GetInsertedAlarmRuleID();

            // Only missing per-type rules are created here; a type rule supplied by the caller
            // is pointed at the new ID below.
            if (alarmRule.DynamicDetectionAlarmRule == null)
            {
                alarmRule.DynamicDetectionAlarmRule = new AlarmTypeAlarmRule();
                alarmRule.DynamicDetectionAlarmRule.AlarmRuleID = alarmRule.ID;
                alarmRule.DynamicDetectionAlarmRule.MyAlarmType = AlarmType.DynamicDetection;
            }
            if (alarmRule.VideoLossAlarmRule == null)
            {
                alarmRule.VideoLossAlarmRule = new AlarmTypeAlarmRule();
                alarmRule.VideoLossAlarmRule.AlarmRuleID = alarmRule.ID;
                alarmRule.VideoLossAlarmRule.MyAlarmType = AlarmType.VideoLoss;
            }
            if (alarmRule.VideoShadingAlarmRule == null)
            {
                alarmRule.VideoShadingAlarmRule = new AlarmTypeAlarmRule();
                alarmRule.VideoShadingAlarmRule.AlarmRuleID = alarmRule.ID;
                alarmRule.VideoShadingAlarmRule.MyAlarmType = AlarmType.VideoShading;
            }
            if (alarmRule.OutsideAlarmAlarmRule == null)
            {
                alarmRule.OutsideAlarmAlarmRule = new AlarmTypeAlarmRule();
                alarmRule.OutsideAlarmAlarmRule.AlarmRuleID = alarmRule.ID;
                alarmRule.OutsideAlarmAlarmRule.MyAlarmType = AlarmType.OutsideAlarm;
            }
            // These reassignments also cover type rules the caller supplied, which may still hold
            // an older or default AlarmRuleID.
            alarmRule.DynamicDetectionAlarmRule.AlarmRuleID = alarmRule.ID;
            alarmRule.VideoLossAlarmRule.AlarmRuleID = alarmRule.ID;
            alarmRule.VideoShadingAlarmRule.AlarmRuleID = alarmRule.ID;
            alarmRule.OutsideAlarmAlarmRule.AlarmRuleID = alarmRule.ID;
            // One AlarmTypeAlarmRule row is inserted per alarm type, and each call sets that
            // child's own ID. No transaction wraps the parent and child inserts, so an exception
            // partway leaves the rows already written in place.
            AddAlarmTypeAlarmRule(alarmRule.DynamicDetectionAlarmRule);
            AddAlarmTypeAlarmRule(alarmRule.VideoLossAlarmRule);
            AddAlarmTypeAlarmRule(alarmRule.VideoShadingAlarmRule);
            AddAlarmTypeAlarmRule(alarmRule.OutsideAlarmAlarmRule);
        }

        /// <summary>
        /// 修改规则
        /// </summary>
        /// <param name="alarmRule"></param>
        public static void UpdateAlarmRule(AlarmRule alarmRule)
        {
            // Only the row whose ID equals alarmRule.ID changes; UserID is not in the SET list, so
            // the owner stays as inserted. The output IDs are again written as the literal -1.
            string strSql = string.Empty;
            strSql = string.Format(
                @"UPDATE AlarmRule SET
                EnableAlarmArming = '{0}', IsOutputToDevice = '{1}',
                OutputDeviceID = {2}, OutputMonitorID = {3}, MaxAlarmLogNumber = {4},
                IsAddUnarmingAlarmToAlarmLog = '{5}',
                EnableDynamicDetectionArming = '{6}', EnableVideoLossArming = '{7}', EnableVideoShadingArming = '{8}',
                EnableOutsideAlarmArming = '{9}', AlarmInfoOutputFormat = @AlarmInfoOutputFormat, EnableOtherAlarmTypeAlarmInfoOutput = '{10}',
                OtherAlarmTypeAlarmInfoOutputAdditionalInfo = @OtherAlarmTypeAlarmInfoOutputAdditionalInfo
                WHERE ID = {11}", alarmRule.EnableAlarmArming.ToString(), alarmRule.IsOutputToDevice.ToString(),
                -1, -1, alarmRule.MaxAlarmLogNumber, alarmRule.IsAddUnarmingAlarmToAlarmLog.ToString(),
                alarmRule.EnableDynamicDetectionArming.ToString(), alarmRule.EnableVideoLossArming.ToString(), alarmRule.EnableVideoShadingArming.ToString(),
                alarmRule.EnableOutsideAlarmArming.ToString(), alarmRule.EnableOtherAlarmTypeAlarmInfoOutput.ToString(),
                alarmRule.ID);

            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand cmd = new SQLiteCommand(strSql, conn);
                cmd.Parameters.AddWithValue("@AlarmInfoOutputFormat", Convert.ToString(alarmRule.AlarmInfoOutputFormat) ?? string.Empty);
                cmd.Parameters.AddWithValue("@OtherAlarmTypeAlarmInfoOutputAdditionalInfo", Convert.ToString(alarmRule.OtherAlarmTypeAlarmInfoOutputAdditionalInfo) ?? string.Empty);
                conn.Open();
                cmd.ExecuteNonQuery();
            }

            // The four type rules are updated by their own IDs, so each must be non-null and carry
            // the ID that AddAlarmTypeAlarmRule assigned; a null one throws when its fields are
            // read.
            UpdateAlarmTypeAlarmRule(alarmRule.DynamicDetectionAlarmRule);
            UpdateAlarmTypeAlarmRule(alarmRule.VideoLossAlarmRule);
            UpdateAlarmTypeAlarmRule(alarmRule.VideoShadingAlarmRule);
            UpdateAlarmTypeAlarmRule(alarmRule.OutsideAlarmAlarmRule);
        }

        /// <summary>
        /// 删除规则
        /// </summary>
        /// <param name="alarmRule"></param>
        public static void DeleteAlarmRule(AlarmRule alarmRule)
        {
            // Child rows are removed first, each by its own ID, and every type rule must be
            // non-null because DeleteAlarmTypeAlarmRule reads its ID. The parent row is deleted
            // afterward on a separate connection.
            DeleteAlarmTypeAlarmRule(alarmRule.DynamicDetectionAlarmRule);
            DeleteAlarmTypeAlarmRule(alarmRule.VideoLossAlarmRule);
            DeleteAlarmTypeAlarmRule(alarmRule.VideoShadingAlarmRule);
            DeleteAlarmTypeAlarmRule(alarmRule.OutsideAlarmAlarmRule);
            string strSql = string.Empty;
            strSql = string.Format(
                @"DELETE FROM AlarmRule WHERE ID = {0}",
                alarmRule.ID);

            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand cmd = new SQLiteCommand(strSql, conn);
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 获取规则中报警类型对应的相关信息
        /// </summary>
        /// <param name="alarmType"></param>
        /// <param name="alarmRuleID"></param>
        /// <returns></returns>
        public static AlarmTypeAlarmRule GetAlarmTypeAlarmRule(AlarmType alarmType, int alarmRuleID)
        {
            // Both keys are needed because one alarm rule owns one row per alarm type; the enum's
            // integer value is what AddAlarmTypeAlarmRule stores as AlarmTypeID.
            string strSql = string.Format(
                @"SELECT * FROM AlarmTypeAlarmRule WHERE AlarmRuleID = {0} AND AlarmTypeID = {1}",
                alarmRuleID, (int)alarmType);

            SQLiteDataAdapter adapter = new SQLiteDataAdapter(strSql, connectString);
            DataTable table = new DataTable();
            adapter.Fill(table);
            // Only the first matching row is used. When none exists, a parameterless
            // AlarmTypeAlarmRule is returned rather than null, so a caller gets an object in
            // either case.
            if (table.Rows.Count != 0)
            {
                DataRow row = table.Rows[0];
                int id = int.Parse(row["ID"].ToString());
                // Convert.ToBoolean accepts only "True" or "False" in any letter case, which
                // matches the ToString text the add and update methods write; any other text,
                // including the empty string a NULL column gives, throws FormatException.
                bool enableVoice = Convert.ToBoolean(row["EnableVoice"].ToString());
                string voiceFilePath = row["VoiceFilePath"].ToString();
                bool isAddToAlarmLog = Convert.ToBoolean(row["IsAddToAlarmLog"].ToString());

                // The alarmRuleID and alarmType arguments are used directly rather than read back
                // from the row; the WHERE clause guarantees they match it.
                AlarmTypeAlarmRule item = new AlarmTypeAlarmRule(id, alarmRuleID, alarmType, enableVoice, voiceFilePath, isAddToAlarmLog);
                return item;
            }

            return new AlarmTypeAlarmRule();
        }

        /// <summary>
        /// 添加规则中的报警类型对应相关信息
        /// </summary>
        /// <param name="alarmTypeAlarmRule"></param>
        public static void AddAlarmTypeAlarmRule(AlarmTypeAlarmRule alarmTypeAlarmRule)
        {
            // AlarmRuleID must already hold the parent's saved ID, as AddAlarmRule arranges; the
            // voice file path is bound as a parameter, with null stored as an empty string.
            string strSql = string.Empty;
            strSql = string.Format(
                @"INSERT INTO AlarmTypeAlarmRule 
                (AlarmRuleID, AlarmTypeID, EnableVoice, VoiceFilePath, IsAddToAlarmLog)
                VALUES 
                ({0}, {1}, '{2}', @VoiceFilePath, '{3}')",
                alarmTypeAlarmRule.AlarmRuleID, (int)alarmTypeAlarmRule.MyAlarmType, alarmTypeAlarmRule.EnableVoice.ToString(), alarmTypeAlarmRule.IsAddToAlarmLog.ToString());

            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand cmd = new SQLiteCommand(strSql, conn);
                cmd.Parameters.AddWithValue("@VoiceFilePath", alarmTypeAlarmRule.VoiceFilePath ?? string.Empty);
                conn.Open();
                cmd.ExecuteNonQuery();
            }

            // The new ID is written back so later update and delete calls, which match on ID, find
            // this row.
            alarmTypeAlarmRule.ID = GetInsertedAlarmTypeAlarmRuleID();
        }

        /// <summary>
        /// 修改规则中的报警类型对应相关信息
        /// </summary>
        /// <param name="alarmTypeAlarmRule"></param>
        public static void UpdateAlarmTypeAlarmRule(AlarmTypeAlarmRule alarmTypeAlarmRule)
        {
            // Only the voice settings and the log flag are rewritten; AlarmRuleID and AlarmTypeID
            // stay as inserted. An ID that matches no row changes nothing and raises no error.
            string strSql = string.Empty;
            strSql = string.Format(
                @"UPDATE AlarmTypeAlarmRule SET
                EnableVoice = '{0}', VoiceFilePath = @VoiceFilePath, IsAddToAlarmLog = '{1}'
                WHERE ID = {2}",
                alarmTypeAlarmRule.EnableVoice.ToString(), alarmTypeAlarmRule.IsAddToAlarmLog.ToString(),
                alarmTypeAlarmRule.ID);

            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand cmd = new SQLiteCommand(strSql, conn);
                cmd.Parameters.AddWithValue("@VoiceFilePath", alarmTypeAlarmRule.VoiceFilePath ?? string.Empty);
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 删除规则中的报警类型对应相关信息
        /// </summary>
        /// <param name="alarmTypeAlarmRule"></param>
        public static void DeleteAlarmTypeAlarmRule(AlarmTypeAlarmRule alarmTypeAlarmRule)
        {
            string strSql = string.Empty;
            // An ID that matches no row deletes nothing and raises no error.
            strSql = string.Format(@"DELETE FROM AlarmTypeAlarmRule WHERE ID = {0}", alarmTypeAlarmRule.ID);

            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand cmd = new SQLiteCommand(strSql, conn);
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }
        #endregion

        #region Alarm
        /// <summary>
        /// 获取指定用户所有的报警信息
        /// </summary>
        /// <param name="loginUser"></param>
        /// <returns></returns>
        public static ObservableCollection<Alarm> GetAlarms(User loginUser)
        {
            // Only alarms whose UserID equals the given user's ID are read; with no ORDER BY, the
            // collection follows the order in which SQLite returns the rows.
            string strSql = string.Format(
                @"SELECT * FROM Alarm WHERE UserID = {0}", loginUser.ID);

            SQLiteDataAdapter adapter = new SQLiteDataAdapter(strSql, connectString);
            DataTable table = new DataTable();
            adapter.Fill(table);
            ObservableCollection<Alarm> items = new ObservableCollection<Alarm>();
            foreach (DataRow row in table.Rows)
            {
                // int.Parse throws on the empty string a NULL gives, so each of these columns must
                // hold a number; ChannelID and AlarmInputID use -1 rather than NULL when absent,
                // as AddAlarm writes them.
                int id = int.Parse(row["ID"].ToString());
                string time = row["Time"].ToString();
                int deviceID = int.Parse(row["DeviceID"].ToString());
                int channelID = int.Parse(row["ChannelID"].ToString());
                int alarmInputID = int.Parse(row["AlarmInputID"].ToString());
                int alarmTypeID = int.Parse(row["AlarmTypeID"].ToString());

                // The time was stored as DateTime.ToString() text and is parsed back with
                // DateTime.Parse; both use the current culture, so the round trip depends on that
                // culture being the same at write and read time.
                DateTime alarmTime = DateTime.Parse(time);
                // Related objects are looked up per row; the -1 checks below skip the channel or
                // alarm-input lookup and leave that reference null.
                Device alarmDevice = GetDevice(deviceID);
                Channel alarmChannel = null;
                AlarmInput alarmInput = null;
                if (channelID != -1)
                {
                    alarmChannel = GetChannel(channelID);
                }
                if (alarmInputID != -1)
                {
                    alarmInput = GetAlarmInput(alarmInputID);
                }

                // Stored integers 0 to 5 map onto alarm types, and any other value leaves
                // AlarmType.None. For example, a stored 3 becomes VideoShading.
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
                    case 5:
                        alarmType = AlarmType.Other;
                        break;
                }

                // The alarm gets loginUser.ID as its user, which equals the row's UserID because
                // of the WHERE clause.
                Alarm alarm = new Alarm(id, loginUser.ID, alarmTime, alarmDevice, alarmChannel, alarmInput, alarmType);
                items.Add(alarm);
            }

            return items;
        }

        /// <summary>
        /// 添加alarm
        /// </summary>
        /// <param name="alarm"></param>
        public static void AddAlarm(Alarm alarm)
        {
            // An absent channel or alarm input is stored as -1 so GetAlarms can tell it apart;
            // MyAlarmDevice has no such fallback and must be non-null.
            string strSql = string.Empty;
            int channelID = -1;
            int alarmInputID = -1;
            if (alarm.MyAlarmChannel != null)
            {
                channelID = alarm.MyAlarmChannel.ID;
            }
            if (alarm.MyAlarmInput != null)
            {
                alarmInputID = alarm.MyAlarmInput.ID;
            }
            // The time is written in quotes in the current culture's ToString format, the same
            // text GetAlarms later passes to DateTime.Parse.
            strSql = string.Format(
                @"INSERT INTO Alarm 
                (UserID, Time, DeviceID, ChannelID, AlarmInputID, AlarmTypeID)
                VALUES 
                ({0}, '{1}', {2}, {3}, {4}, {5})",
                alarm.UserID, alarm.MyAlarmTime.ToString(),
                alarm.MyAlarmDevice.ID, channelID, alarmInputID, (int)alarm.MyAlarmType);

            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand cmd = new SQLiteCommand(strSql, conn);
                conn.Open();
                cmd.ExecuteNonQuery();
            }

            // The inserted row's ID is written back onto the alarm object.
            alarm.ID = GetInsertedAlarmID();
        }

        /// <summary>
        /// 清除报警信息
        /// </summary>
        /// <param name="user"></param>
        public static void ClearAlarm(User user)
        {
            // Every alarm row for this user is removed in one statement; rows of other users are
            // untouched.
            string strSql = string.Empty;
            strSql = string.Format(
                @"DELETE FROM Alarm WHERE UserID = {0}", user.ID);

            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand cmd = new SQLiteCommand(strSql, conn);
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        #endregion

        #region Cruise & CruiseItem
        /// <summary>
        /// 获取巡检线信息
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public static ObservableCollection<Cruise> GetCruises(User user)
        {
            // Cruises are selected by the owning user's ID; each one found is built with that
            // user.
            string strSql = string.Format(
                @"SELECT * FROM Cruise WHERE UserID = {0}", user.ID);

            SQLiteDataAdapter adapter = new SQLiteDataAdapter(strSql, connectString);
            DataTable table = new DataTable();
            adapter.Fill(table);
            ObservableCollection<Cruise> items = new ObservableCollection<Cruise>();

            // An empty result is treated as first use: instead of returning an empty collection,
            // the code below creates and saves default cruises.
            if (table.Rows.Count != 0)
            {
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    DataRow row = table.Rows[i];
                    int id = int.Parse(row["ID"].ToString());
                    string name = row["Name"].ToString();

                    Cruise item = new Cruise(user, id, name);
                    // GetCruiseItems selects by cruise.ID, so the cruise must already carry its
                    // row ID, as it does here from the constructor.
                    item.CruiseItems = GetCruiseItems(item);
                    items.Add(item);
                }
                return items;
            }

            //创建默认的预置点巡检线
            for (int i = 1; i <= 8; i++)
            {
                // Eight cruises named "1" through "8" start with a placeholder ID of -1, which
                // AddCruise replaces with the inserted row's ID. Their CruiseItems are not loaded
                // here; the next call finds these rows and takes the branch above.
                Cruise item = new Cruise(user, -1, i.ToString());
                AddCruise(item);
                items.Add(item);
            }
            return items;
        }

        /// <summary>
        /// 获取巡检线中的巡检步骤信息
        /// </summary>
        /// <param name="cruise"></param>
        /// <returns></returns>
        public static ObservableCollection<CruiseItem> GetCruiseItems(Cruise cruise)
        {
            // Steps are selected by the parent's ID; with no ORDER BY, their order, and so the
            // Index values below, follows the order SQLite returns.
            string strSql = string.Format(
                @"SELECT * FROM CruiseItem WHERE CruiseID = {0}", cruise.ID);

            SQLiteDataAdapter adapter = new SQLiteDataAdapter(strSql, connectString);
            DataTable table = new DataTable();
            adapter.Fill(table);
            ObservableCollection<CruiseItem> items = new ObservableCollection<CruiseItem>();

            if (table.Rows.Count != 0)
            {
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    DataRow row = table.Rows[i];
                    int id = int.Parse(row["ID"].ToString());
                    int presetPointIndex = int.Parse(row["PresetPointIndex"].ToString());
                    int duration = int.Parse(row["Duration"].ToString());
                    // Index is the 1-based position in the returned collection, not a stored
                    // column: the first row gets 1, the second 2, and so on. It is recomputed on
                    // every load and is independent of the row ID.
                    int index = items.Count + 1;

                    CruiseItem item = new CruiseItem(cruise, id, presetPointIndex, duration, index);
                    items.Add(item);
                }
            }
            return items;
        }

        /// <summary>
        /// 添加巡检线
        /// </summary>
        /// <param name="cruise"></param>
        public static void AddCruise(Cruise cruise)
        {
            // cruise.LoginUser must be non-null; the name is bound as a parameter, with null
            // stored as an empty string.
            string strSql = string.Empty;
            strSql = string.Format(
                @"INSERT INTO Cruise 
                (UserID, Name)
                VALUES 
                ({0}, @Name)",
                cruise.LoginUser.ID);

            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand cmd = new SQLiteCommand(strSql, conn);
                cmd.Parameters.AddWithValue("@Name", cruise.Name ?? string.Empty);
                conn.Open();
                cmd.ExecuteNonQuery();
            }

            // The inserted row's ID replaces whatever ID the cruise held, including the -1 used
            // for defaults in GetCruises.
            cruise.ID = GetInsertedCruiseID();
        }

        /// <summary>
        /// 添加巡检线步骤
        /// </summary>
        /// <param name="cruiseItem"></param>
        public static void AddCruiseItem(CruiseItem cruiseItem)
        {
            // The parent cruise must already be saved so that Parent.ID is its row ID; a parent
            // still at -1 would file the step under -1. PresetPoint is stored in the
            // PresetPointIndex column that GetCruiseItems reads.
            string strSql = string.Empty;
            strSql = string.Format(
                @"INSERT INTO CruiseItem 
                (CruiseID, PresetPointIndex, Duration)
                VALUES 
                ({0}, {1}, {2})",
                cruiseItem.Parent.ID, cruiseItem.PresetPoint, cruiseItem.Duration);

            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand cmd = new SQLiteCommand(strSql, conn);
                conn.Open();
                cmd.ExecuteNonQuery();
            }

            // The step receives its new row ID so DeleteCruiseItem can later remove it.
            cruiseItem.ID = GetInsertedCruiseItemID();
        }

        /// <summary>
        /// 删除一个巡检步骤
        /// </summary>
        /// <param name="cruiseItem"></param>
        public static void DeleteCruiseItem(CruiseItem cruiseItem)
        {
            // Only the one step row with this ID is deleted; the in-memory collection holding the
            // step is not changed here.
            string strSql = string.Empty;
            strSql = string.Format(
                @"DELETE FROM CruiseItem WHERE ID = {0}",
                cruiseItem.ID);

            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand cmd = new SQLiteCommand(strSql, conn);
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 删除一个巡检线的所有步骤
        /// </summary>
        /// <param name="cruise"></param>
        public static void DeleteCruiseItems(Cruise cruise)
        {
            // All steps of the cruise are removed in one statement by CruiseID; the Cruise row
            // itself stays.
            string strSql = string.Empty;
            strSql = string.Format(
                @"DELETE FROM CruiseItem WHERE CruiseID = {0}",
                cruise.ID);

            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand cmd = new SQLiteCommand(strSql, conn);
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Inserts each step of the cruise's current collection in order, one connection per step,
        /// and each step receives a new ID. Steps that already have rows get second copies, so
        /// replacing a cruise's steps requires DeleteCruiseItems first.
        /// </summary>
        public static void AddCruiseItems(Cruise cruise)
        {
            foreach (var item in cruise.CruiseItems)
            {
                AddCruiseItem(item);
            }
        }
        #endregion

        #region VideoProgram
        /// <summary>
        /// 获取视频程序
        /// </summary>
        /// <param name="channel"></param>
        /// <returns></returns>
        public static VideoProgram GetVideoProgram(Channel channel)
        {
            // A channel's program is looked up by ChannelID; only the first matching row is used.
            string strSql = string.Empty;
            DataTable table = new DataTable();
            SQLiteDataAdapter adapter = null;
            strSql = string.Format(
                @"SELECT * FROM VideoProgram WHERE ChannelID = {0}", channel.ID);
            adapter = new SQLiteDataAdapter(strSql, connectString);
            adapter.Fill(table);

            if (table.Rows.Count != 0)
            {
                DataRow row = table.Rows[0];
                int id = int.Parse(row["ID"].ToString());
                int idOfMonday = int.Parse(row["ScheduleTemplateIDOfMonday"].ToString());
                int idOfTuesday = int.Parse(row["ScheduleTemplateIDOfTuesday"].ToString());
                int idOfWednesday = int.Parse(row["ScheduleTemplateIDOfWednesday"].ToString());
                int idOfThursday = int.Parse(row["ScheduleTemplateIDOfThursday"].ToString());
                int idOfFriday = int.Parse(row["ScheduleTemplateIDOfFriday"].ToString());
                int idOfSaturday = int.Parse(row["ScheduleTemplateIDOfSaturday"].ToString());
                int idOfSunday = int.Parse(row["ScheduleTemplateIDOfSunday"].ToString());
                // Each day's stored template ID is turned into a ScheduleTemplate through
                // SQLiteDatabaseHelper, including the -1 written for a day with no template.
                ScheduleTemplate stOfMonday = SQLiteDatabaseHelper.GetScheduleTemplate(idOfMonday);
                ScheduleTemplate stOfTuesday = SQLiteDatabaseHelper.GetScheduleTemplate(idOfTuesday);
                ScheduleTemplate stOfWednesday = SQLiteDatabaseHelper.GetScheduleTemplate(idOfWednesday);
                ScheduleTemplate stOfThursday = SQLiteDatabaseHelper.GetScheduleTemplate(idOfThursday);
                ScheduleTemplate stOfFriday = SQLiteDatabaseHelper.GetScheduleTemplate(idOfFriday);
                ScheduleTemplate stOfSaturday = SQLiteDatabaseHelper.GetScheduleTemplate(idOfSaturday);
                ScheduleTemplate stOfSunday = SQLiteDatabaseHelper.GetScheduleTemplate(idOfSunday);

                VideoProgram vp = new VideoProgram(id, channel.ID, stOfMonday, stOfTuesday, stOfWednesday, stOfThursday, stOfFriday, stOfSaturday, stOfSunday);
                // Besides being returned, the program is attached to the channel; when no row
                // exists, null is returned and channel.MyVideoProgram is left as it was.
                channel.MyVideoProgram = vp;
                return vp;
            }
            return null;
        }

        /// <summary>
        /// 添加视频程序
        /// </summary>
        /// <param name="videoProgram"></param>
        public static void AddVideoProgram(VideoProgram videoProgram)
        {
            // -1 is stored for a day with no schedule template; a missing day here is allowed,
            // as in UpdateVideoProgram.
            int idOfMonday = -1;
            if (videoProgram.ScheduleTemplateOfMonday != null)
            {
                idOfMonday = videoProgram.ScheduleTemplateOfMonday.ID;
            }
            int idOfTuesday = -1;
            if (videoProgram.ScheduleTemplateOfTuesday != null)
            {
                idOfTuesday = videoProgram.ScheduleTemplateOfTuesday.ID;
            }
            int idOfWednesday = -1;
            if (videoProgram.ScheduleTemplateOfWednesday != null)
            {
                idOfWednesday = videoProgram.ScheduleTemplateOfWednesday.ID;
            }
            int idOfThursday = -1;
            if (videoProgram.ScheduleTemplateOfThursday != null)
            {
                idOfThursday = videoProgram.ScheduleTemplateOfThursday.ID;
            }
            int idOfFriday = -1;
            if (videoProgram.ScheduleTemplateOfFriday != null)
            {
                idOfFriday = videoProgram.ScheduleTemplateOfFriday.ID;
            }
            int idOfSaturday = -1;
            if (videoProgram.ScheduleTemplateOfSaturday != null)
            {
                idOfSaturday = videoProgram.ScheduleTemplateOfSaturday.ID;
            }
            int idOfSunday = -1;
            if (videoProgram.ScheduleTemplateOfSunday != null)
            {
                idOfSunday = videoProgram.ScheduleTemplateOfSunday.ID;
            }
            string strSql = string.Empty;
            // ChannelID ties the program to the channel that GetVideoProgram later searches by;
            // the day columns take the IDs resolved above.
            strSql = string.Format(
                @"INSERT INTO VideoProgram 
                (ChannelID, ScheduleTemplateIDOfMonday, ScheduleTemplateIDOfTuesday, ScheduleTemplateIDOfWednesday,
                    ScheduleTemplateIDOfThursday, ScheduleTemplateIDOfFriday, ScheduleTemplateIDOfSaturday,
                    ScheduleTemplateIDOfSunday)
                VALUES 
                ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7})",
                videoProgram.ChannelID, idOfMonday, idOfTuesday, idOfWednesday, idOfThursday, idOfFriday, idOfSaturday, idOfSunday);

            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand cmd = new SQLiteCommand(strSql, conn);
                conn.Open();
                cmd.ExecuteNonQuery();
            }

            // The inserted row's ID is written back so UpdateVideoProgram and DeleteVideoProgram
            // can match on it.
            videoProgram.ID = GetInsertedVideoProgramID();
        }

        /// <summary>
        /// 修改视频程序
        /// </summary>
        /// <param name="videoProgram"></param>
        public static void UpdateVideoProgram(VideoProgram videoProgram)
        {
            // Every column, ChannelID included, is rewritten for the row with this ID; each day's
            // template ID comes from SQLiteDatabaseHelper.GetScheduleTemplateID rather than the
            // inline null checks used when adding.
            string strSql = string.Empty;
            strSql = string.Format(
                @"UPDATE VideoProgram SET
                ChannelID = {0},
                ScheduleTemplateIDOfMonday = {1}, ScheduleTemplateIDOfTuesday = {2}, 
                ScheduleTemplateIDOfWednesday = {3}, ScheduleTemplateIDOfThursday = {4},
                ScheduleTemplateIDOfFriday = {5}, ScheduleTemplateIDOfSaturday = {6},
                ScheduleTemplateIDOfSunday = {7}
                WHERE ID = {8}", videoProgram.ChannelID,
                SQLiteDatabaseHelper.GetScheduleTemplateID(videoProgram.ScheduleTemplateOfMonday),
                SQLiteDatabaseHelper.GetScheduleTemplateID(videoProgram.ScheduleTemplateOfTuesday),
                SQLiteDatabaseHelper.GetScheduleTemplateID(videoProgram.ScheduleTemplateOfWednesday),
                SQLiteDatabaseHelper.GetScheduleTemplateID(videoProgram.ScheduleTemplateOfThursday),
                SQLiteDatabaseHelper.GetScheduleTemplateID(videoProgram.ScheduleTemplateOfFriday),
                SQLiteDatabaseHelper.GetScheduleTemplateID(videoProgram.ScheduleTemplateOfSaturday),
                SQLiteDatabaseHelper.GetScheduleTemplateID(videoProgram.ScheduleTemplateOfSunday),
                videoProgram.ID);

            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand cmd = new SQLiteCommand(strSql, conn);
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 删除视频程序
        /// </summary>
        /// <param name="videoProgram"></param>
        public static void DeleteVideoProgram(VideoProgram videoProgram)
        {
            // Only the program row is removed; the schedule template rows it refers to stay.
            string strSql = string.Empty;
            strSql = string.Format(
                @"DELETE FROM VideoProgram WHERE ID = {0}", videoProgram.ID);

            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand cmd = new SQLiteCommand(strSql, conn);
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }
        #endregion

        #region ArmingPlan
        /// <summary>
        /// Reads a channel's arming program the same way GetVideoProgram reads a video program:
        /// first matching row only, the seven day template IDs resolved through
        /// SQLiteDatabaseHelper, the result attached to the channel, and null when no row exists.
        /// </summary>
        public static ArmingProgram GetArmingProgram(Channel channel)
        {
            string strSql = string.Empty;
            DataTable table = new DataTable();
            SQLiteDataAdapter adapter = null;
            strSql = string.Format(
                @"SELECT * FROM ArmingProgram WHERE ChannelID = {0}", channel.ID);
            adapter = new SQLiteDataAdapter(strSql, connectString);
            adapter.Fill(table);

            if (table.Rows.Count != 0)
            {
                DataRow row = table.Rows[0];
                int id = int.Parse(row["ID"].ToString());
                int idOfMonday = int.Parse(row["ScheduleTemplateIDOfMonday"].ToString());
                int idOfTuesday = int.Parse(row["ScheduleTemplateIDOfTuesday"].ToString());
                int idOfWednesday = int.Parse(row["ScheduleTemplateIDOfWednesday"].ToString());
                int idOfThursday = int.Parse(row["ScheduleTemplateIDOfThursday"].ToString());
                int idOfFriday = int.Parse(row["ScheduleTemplateIDOfFriday"].ToString());
                int idOfSaturday = int.Parse(row["ScheduleTemplateIDOfSaturday"].ToString());
                int idOfSunday = int.Parse(row["ScheduleTemplateIDOfSunday"].ToString());
                ScheduleTemplate stOfMonday = SQLiteDatabaseHelper.GetScheduleTemplate(idOfMonday);
                ScheduleTemplate stOfTuesday = SQLiteDatabaseHelper.GetScheduleTemplate(idOfTuesday);
                ScheduleTemplate stOfWednesday = SQLiteDatabaseHelper.GetScheduleTemplate(idOfWednesday);
                ScheduleTemplate stOfThursday = SQLiteDatabaseHelper.GetScheduleTemplate(idOfThursday);
                ScheduleTemplate stOfFriday = SQLiteDatabaseHelper.GetScheduleTemplate(idOfFriday);
                ScheduleTemplate stOfSaturday = SQLiteDatabaseHelper.GetScheduleTemplate(idOfSaturday);
                ScheduleTemplate stOfSunday = SQLiteDatabaseHelper.GetScheduleTemplate(idOfSunday);

                // The third constructor argument is the literal -1, not a value read from the row.
                ArmingProgram ap = new ArmingProgram(id, channel.ID, -1, stOfMonday, stOfTuesday, stOfWednesday, stOfThursday, stOfFriday, stOfSaturday, stOfSunday);
                channel.MyArmingProgram = ap;
                return ap;
            }
            return null;
        }
        #endregion
    }
}
