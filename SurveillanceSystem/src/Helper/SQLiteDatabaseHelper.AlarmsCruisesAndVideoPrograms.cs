/*
 * Stores and loads alarm rules, alarm log entries, cruise routes with their items, and per-channel
 * video and arming programs in SQLite tables, turning table rows into model objects and back. Each
 * method opens its own short-lived connection from the shared connectString, so one method call
 * can span several separate connections and there is no transaction around them. After each
 * insert, a matching GetInserted...ID call copies the new row key onto the model, and later calls
 * match or link rows by that key. Flags are stored as the text of bool.ToString() and read back
 * with Convert.ToBoolean, and a missing linked object is stored as -1.
 */
namespace SurveillanceSystem.Helper
{
    using SurveillanceSystem.Models;
    using SurveillanceSystem.Types;
    using System;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Data.SQLite;
    using System.Windows;

    internal static partial class SQLiteDatabaseHelper
    {
        /// <summary>
        /// Inserts the rule row, then reads its key back, then makes sure all four per-type
        /// sub-rules exist, points each at the new key and inserts it. The parent must be inserted
        /// first because the sub-rules need its ID. Because each insert uses its own connection, an
        /// exception partway through leaves the rows written so far in place. For example, if the
        /// third sub-rule insert throws, the rule row and two sub-rule rows remain.
        /// </summary>
        public static void AddAlarmRule(AlarmRule alarmRule)
        {
            string strCommand = string.Empty;
            strCommand = @"INSERT INTO AlarmRule 
                (UserID, EnableAlarmArming, IsOutputToDevice, OutputDeviceID,
                OutputMonitorID, MaxAlarmLogNumber, IsAddUnarmingAlarmToAlarmLog,
                EnableDynamicDetectionArming, EnableVideoLossArming, EnableVideoShadingArming,
                EnableOutsideAlarmArming, AlarmInfoOutputFormat, EnableOtherAlarmTypeAlarmInfoOutput, OtherAlarmTypeAlarmInfoOutputAdditionalInfo)
                VALUES 
                (@UserID, @EnableAlarmArming, @IsOutputToDevice, @OutputDeviceID, @OutputMonitorID, @MaxAlarmLogNumber,
                @IsAddUnarmingAlarmToAlarmLog, @EnableDynamicDetectionArming, @EnableVideoLossArming, @EnableVideoShadingArming,
                @EnableOutsideAlarmArming, @AlarmInfoOutputFormat, @EnableOtherAlarmTypeAlarmInfoOutput, @OtherAlarmTypeAlarmInfoOutputAdditionalInfo)";

            using (SQLiteConnection connection = new SQLiteConnection(connectString))
            {
                SQLiteCommand insertCommand = new SQLiteCommand(strCommand, connection);
                insertCommand.Parameters.AddWithValue("@UserID", alarmRule.UserID);
                // bool.ToString() writes "True" or "False" as text, which is the form
                // Convert.ToBoolean expects when rule rows are read back.
                insertCommand.Parameters.AddWithValue("@EnableAlarmArming", alarmRule.EnableAlarmArming.ToString());
                insertCommand.Parameters.AddWithValue("@IsOutputToDevice", alarmRule.IsOutputToDevice.ToString());
                // Both output columns receive the literal -1 here; nothing from alarmRule reaches
                // them.
                insertCommand.Parameters.AddWithValue("@OutputDeviceID", -1);
                insertCommand.Parameters.AddWithValue("@OutputMonitorID", -1);
                insertCommand.Parameters.AddWithValue("@MaxAlarmLogNumber", alarmRule.MaxAlarmLogNumber);
                insertCommand.Parameters.AddWithValue("@IsAddUnarmingAlarmToAlarmLog", alarmRule.IsAddUnarmingAlarmToAlarmLog.ToString());
                insertCommand.Parameters.AddWithValue("@EnableDynamicDetectionArming", alarmRule.EnableDynamicDetectionArming.ToString());
                insertCommand.Parameters.AddWithValue("@EnableVideoLossArming", alarmRule.EnableVideoLossArming.ToString());
                insertCommand.Parameters.AddWithValue("@EnableVideoShadingArming", alarmRule.EnableVideoShadingArming.ToString());
                insertCommand.Parameters.AddWithValue("@EnableOutsideAlarmArming", alarmRule.EnableOutsideAlarmArming.ToString());
                // A null string is replaced by an empty one so the parameter carries a value and
                // the column gets empty text.
                insertCommand.Parameters.AddWithValue("@AlarmInfoOutputFormat", alarmRule.AlarmInfoOutputFormat ?? string.Empty);
                insertCommand.Parameters.AddWithValue("@EnableOtherAlarmTypeAlarmInfoOutput", alarmRule.EnableOtherAlarmTypeAlarmInfoOutput.ToString());
                insertCommand.Parameters.AddWithValue("@OtherAlarmTypeAlarmInfoOutputAdditionalInfo", alarmRule.OtherAlarmTypeAlarmInfoOutputAdditionalInfo ?? string.Empty);
                // The connection is opened only after every parameter is bound, and the using
                // block closes it when the insert finishes.
                connection.Open();
                insertCommand.ExecuteNonQuery();
            }

            // The key is fetched after the insert connection has been disposed. It must be
            // assigned before the sub-rules below are stamped with it.
            alarmRule.ID = GetInsertedAlarmRuleID();

            // A missing sub-rule is replaced by a default object with its alarm type filled in, so
            // every rule ends up with one row for each of the four alarm types.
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

            // This runs for caller-supplied sub-rules as well as new ones, so any AlarmRuleID they
            // carried is overwritten with the new key.
            alarmRule.DynamicDetectionAlarmRule.AlarmRuleID = alarmRule.ID;
            alarmRule.VideoLossAlarmRule.AlarmRuleID = alarmRule.ID;
            alarmRule.VideoShadingAlarmRule.AlarmRuleID = alarmRule.ID;
            alarmRule.OutsideAlarmAlarmRule.AlarmRuleID = alarmRule.ID;

            // Each call inserts one AlarmTypeAlarmRule row and writes that row's key back into the
            // sub-rule's ID.
            AddAlarmTypeAlarmRule(alarmRule.DynamicDetectionAlarmRule);
            AddAlarmTypeAlarmRule(alarmRule.VideoLossAlarmRule);
            AddAlarmTypeAlarmRule(alarmRule.VideoShadingAlarmRule);
            AddAlarmTypeAlarmRule(alarmRule.OutsideAlarmAlarmRule);
        }

        /// <summary>
        /// Rewrites the rule row found by alarmRule.ID, then each of the four sub-rows found by
        /// their own IDs. UserID is not part of the SET list, so ownership of a rule does not
        /// change here. All four sub-rules must be non-null and must carry keys from an earlier
        /// insert or load. A null sub-rule throws when its properties are read, after the parent
        /// row has already been updated.
        /// </summary>
        public static void UpdateAlarmRule(AlarmRule alarmRule)
        {
            string strCommand = string.Empty;
            strCommand = @"UPDATE AlarmRule SET
                EnableAlarmArming = @EnableAlarmArming, IsOutputToDevice = @IsOutputToDevice,
                OutputDeviceID = @OutputDeviceID, OutputMonitorID = @OutputMonitorID, MaxAlarmLogNumber = @MaxAlarmLogNumber,
                IsAddUnarmingAlarmToAlarmLog = @IsAddUnarmingAlarmToAlarmLog,
                EnableDynamicDetectionArming = @EnableDynamicDetectionArming, EnableVideoLossArming = @EnableVideoLossArming, EnableVideoShadingArming = @EnableVideoShadingArming,
                EnableOutsideAlarmArming = @EnableOutsideAlarmArming, AlarmInfoOutputFormat = @AlarmInfoOutputFormat, EnableOtherAlarmTypeAlarmInfoOutput = @EnableOtherAlarmTypeAlarmInfoOutput,
                OtherAlarmTypeAlarmInfoOutputAdditionalInfo = @OtherAlarmTypeAlarmInfoOutputAdditionalInfo
                WHERE ID = @ID";

            using (SQLiteConnection connection = new SQLiteConnection(connectString))
            {
                SQLiteCommand insertCommand = new SQLiteCommand(strCommand, connection);
                insertCommand.Parameters.AddWithValue("@EnableAlarmArming", alarmRule.EnableAlarmArming.ToString());
                insertCommand.Parameters.AddWithValue("@IsOutputToDevice", alarmRule.IsOutputToDevice.ToString());
                insertCommand.Parameters.AddWithValue("@OutputDeviceID", -1);
                insertCommand.Parameters.AddWithValue("@OutputMonitorID", -1);
                insertCommand.Parameters.AddWithValue("@MaxAlarmLogNumber", alarmRule.MaxAlarmLogNumber);
                insertCommand.Parameters.AddWithValue("@IsAddUnarmingAlarmToAlarmLog", alarmRule.IsAddUnarmingAlarmToAlarmLog.ToString());
                insertCommand.Parameters.AddWithValue("@EnableDynamicDetectionArming", alarmRule.EnableDynamicDetectionArming.ToString());
                insertCommand.Parameters.AddWithValue("@EnableVideoLossArming", alarmRule.EnableVideoLossArming.ToString());
                insertCommand.Parameters.AddWithValue("@EnableVideoShadingArming", alarmRule.EnableVideoShadingArming.ToString());
                insertCommand.Parameters.AddWithValue("@EnableOutsideAlarmArming", alarmRule.EnableOutsideAlarmArming.ToString());
                insertCommand.Parameters.AddWithValue("@AlarmInfoOutputFormat", alarmRule.AlarmInfoOutputFormat ?? string.Empty);
                insertCommand.Parameters.AddWithValue("@EnableOtherAlarmTypeAlarmInfoOutput", alarmRule.EnableOtherAlarmTypeAlarmInfoOutput.ToString());
                insertCommand.Parameters.AddWithValue("@OtherAlarmTypeAlarmInfoOutputAdditionalInfo", alarmRule.OtherAlarmTypeAlarmInfoOutputAdditionalInfo ?? string.Empty);
                // If no row has this ID, the update changes nothing and raises no error. The
                // affected-row count returned by ExecuteNonQuery is not checked.
                insertCommand.Parameters.AddWithValue("@ID", alarmRule.ID);
                connection.Open();
                insertCommand.ExecuteNonQuery();
            }

            UpdateAlarmTypeAlarmRule(alarmRule.DynamicDetectionAlarmRule);
            UpdateAlarmTypeAlarmRule(alarmRule.VideoLossAlarmRule);
            UpdateAlarmTypeAlarmRule(alarmRule.VideoShadingAlarmRule);
            UpdateAlarmTypeAlarmRule(alarmRule.OutsideAlarmAlarmRule);
        }

        /// <summary>
        /// Removes the four sub-rows first and the rule row last, each on its own connection. Every
        /// sub-rule must be non-null, because its ID is read.
        /// </summary>
        public static void DeleteAlarmRule(AlarmRule alarmRule)
        {
            DeleteAlarmTypeAlarmRule(alarmRule.DynamicDetectionAlarmRule);
            DeleteAlarmTypeAlarmRule(alarmRule.VideoLossAlarmRule);
            DeleteAlarmTypeAlarmRule(alarmRule.VideoShadingAlarmRule);
            DeleteAlarmTypeAlarmRule(alarmRule.OutsideAlarmAlarmRule);

            string strCommand = string.Empty;
            // The key is formatted into the SQL text rather than bound as a parameter.
            strCommand = string.Format(@"DELETE FROM AlarmRule WHERE ID = {0}", alarmRule.ID);
            using (SQLiteConnection connection = new SQLiteConnection(connectString))
            {
                SQLiteCommand deleteCommand = new SQLiteCommand(strCommand, connection);
                connection.Open();
                deleteCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Loads the sub-rule for one alarm type of one rule. The enum's integer value is matched
        /// against AlarmTypeID, the same number AddAlarmTypeAlarmRule writes. If no row matches, it
        /// returns a default AlarmTypeAlarmRule, and neither alarmType nor alarmRuleID is applied
        /// to that object.
        /// </summary>
        public static AlarmTypeAlarmRule GetAlarmTypeAlarmRule(AlarmType alarmType, int alarmRuleID)
        {
            string querySql = string.Format(@"SELECT * FROM AlarmTypeAlarmRule WHERE AlarmRuleID = {0} AND AlarmTypeID = {1}", alarmRuleID, (int)alarmType);
            // An adapter built from a connection string creates its own connection and opens and
            // closes it around Fill.
            SQLiteDataAdapter myDA = new SQLiteDataAdapter(querySql, connectString);
            DataTable myDT = new DataTable();
            myDA.Fill(myDT);

            if (myDT.Rows.Count != 0)
            {
                // Only the first matching row is used, even if several rows exist for the same
                // rule and type.
                DataRow myDR = myDT.Rows[0];
                int id = int.Parse(myDR["ID"].ToString());
                // Convert.ToBoolean on the stored text accepts "True" and "False" in any letter
                // case. Any other stored text throws FormatException.
                bool isEnableVoice = Convert.ToBoolean(myDR["EnableVoice"].ToString());
                string voiceFilePath = myDR["VoiceFilePath"].ToString();
                bool isAddToAlarmLog = Convert.ToBoolean(myDR["IsAddToAlarmLog"].ToString());
                AlarmTypeAlarmRule myAlarmTypeAlarmRule = new AlarmTypeAlarmRule(id, alarmRuleID, alarmType,
                                                    isEnableVoice, voiceFilePath, isAddToAlarmLog);
                return myAlarmTypeAlarmRule;
            }
            else
            {
                return new AlarmTypeAlarmRule();
            }
        }

        /// <summary>
        /// Inserts one sub-rule row. AlarmRuleID and MyAlarmType must already be set, because they
        /// become the row's link and type columns. The row key is written back into ID afterwards,
        /// which UpdateAlarmTypeAlarmRule and DeleteAlarmTypeAlarmRule then rely on.
        /// </summary>
        public static void AddAlarmTypeAlarmRule(AlarmTypeAlarmRule alarmTypeAlarmRule)
        {
            string strCommand = string.Empty;
            strCommand = @"INSERT INTO AlarmTypeAlarmRule 
                (AlarmRuleID, AlarmTypeID, EnableVoice, VoiceFilePath, IsAddToAlarmLog)
                VALUES 
                (@AlarmRuleID, @AlarmTypeID, @EnableVoice, @VoiceFilePath, @IsAddToAlarmLog)";
            
            using (SQLiteConnection connection = new SQLiteConnection(connectString))
            {
                SQLiteCommand insertCommand = new SQLiteCommand(strCommand, connection);
                insertCommand.Parameters.AddWithValue("@AlarmRuleID", alarmTypeAlarmRule.AlarmRuleID);
                insertCommand.Parameters.AddWithValue("@AlarmTypeID", (int)alarmTypeAlarmRule.MyAlarmType);
                insertCommand.Parameters.AddWithValue("@EnableVoice", alarmTypeAlarmRule.EnableVoice.ToString());
                insertCommand.Parameters.AddWithValue("@VoiceFilePath", alarmTypeAlarmRule.VoiceFilePath ?? string.Empty);
                insertCommand.Parameters.AddWithValue("@IsAddToAlarmLog", alarmTypeAlarmRule.IsAddToAlarmLog.ToString());
                connection.Open();
                insertCommand.ExecuteNonQuery();
            }
            alarmTypeAlarmRule.ID = GetInsertedAlarmTypeAlarmRuleID();
        }

        /// <summary>
        /// Only the voice flag, voice file path and log flag are rewritten. The row's AlarmRuleID
        /// and AlarmTypeID stay as they were inserted, and the row is found by ID.
        /// </summary>
        public static void UpdateAlarmTypeAlarmRule(AlarmTypeAlarmRule alarmTypeAlarmRule)
        {
            string strCommand = string.Empty;
            strCommand = @"UPDATE AlarmTypeAlarmRule SET
                EnableVoice = @EnableVoice, VoiceFilePath = @VoiceFilePath, IsAddToAlarmLog = @IsAddToAlarmLog
                WHERE ID = @ID";

            using (SQLiteConnection connection = new SQLiteConnection(connectString))
            {
                SQLiteCommand insertCommand = new SQLiteCommand(strCommand, connection);
                insertCommand.Parameters.AddWithValue("@EnableVoice", alarmTypeAlarmRule.EnableVoice.ToString());
                insertCommand.Parameters.AddWithValue("@VoiceFilePath", alarmTypeAlarmRule.VoiceFilePath ?? string.Empty);
                insertCommand.Parameters.AddWithValue("@IsAddToAlarmLog", alarmTypeAlarmRule.IsAddToAlarmLog.ToString());
                insertCommand.Parameters.AddWithValue("@ID", alarmTypeAlarmRule.ID);
                connection.Open();
                insertCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes the single row whose key is the sub-rule's ID. If that ID does not match any
        /// row, nothing is removed.
        /// </summary>
        public static void DeleteAlarmTypeAlarmRule(AlarmTypeAlarmRule alarmTypeAlarmRule)
        {
            string strCommand = string.Empty;
            strCommand = string.Format(@"DELETE FROM AlarmTypeAlarmRule WHERE ID = {0}", alarmTypeAlarmRule.ID);
            using (SQLiteConnection connection = new SQLiteConnection(connectString))
            {
                SQLiteCommand deleteCommand = new SQLiteCommand(strCommand, connection);
                connection.Open();
                deleteCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Builds the user's alarm log from the Alarm table. Each row triggers separate lookups for
        /// its device and, when present, its channel and alarm input, so n rows can cost up to 3n
        /// further queries. ChannelID and AlarmInputID of -1 mean none, mirroring what AddAlarm
        /// writes, and give null members.
        /// </summary>
        public static ObservableCollection<Alarm> GetAlarms(User loginUser)
        {
            string querySql = string.Format(@"SELECT * FROM Alarm WHERE UserID = {0}",
                                            loginUser.ID);
            SQLiteDataAdapter myDA = new SQLiteDataAdapter(querySql, connectString);
            DataTable myDT = new DataTable();
            myDA.Fill(myDT);

            ObservableCollection<Alarm> alarms = new ObservableCollection<Alarm>();
            foreach (DataRow rowAlarm in myDT.Rows)
            {
                int id = int.Parse(rowAlarm["ID"].ToString());
                string timeString = rowAlarm["Time"].ToString();
                int deviceID = int.Parse(rowAlarm["DeviceID"].ToString());
                int channelID = int.Parse(rowAlarm["ChannelID"].ToString());
                int alarmInputID = int.Parse(rowAlarm["AlarmInputID"].ToString());
                int alarmTypeID = int.Parse(rowAlarm["AlarmTypeID"].ToString());

                // Time was written by AddAlarm with DateTime.ToString(), and both that call and
                // DateTime.Parse use the current culture. A round trip therefore depends on the
                // culture being the same when the value is read. Text that does not parse throws
                // FormatException.
                DateTime alarmTime = DateTime.Parse(timeString);
                // GetDevice runs even when the stored device ID cannot be matched. What it returns
                // in that case is decided by GetDevice.
                Device device = GetDevice(deviceID);
                Channel channel = null;
                AlarmInput alarmInput = null;
                if (channelID != -1)
                {
                    channel = GetChannel(channelID);
                }
                if (alarmInputID != -1)
                {
                    alarmInput = GetAlarmInput(alarmInputID);
                }

                AlarmType alarmType = AlarmType.None;

                // Maps the stored number to the enum by explicit cases rather than a cast. For
                // example, 3 becomes VideoShading, while any number outside 0 to 5, such as 9,
                // leaves the default of None.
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

                // loginUser.ID is used as the owner rather than the row's UserID column; the query
                // has already limited the rows to that user.
                Alarm alarm = new Alarm(id, loginUser.ID, alarmTime, device, channel, alarmInput, alarmType);
                alarms.Add(alarm);
            }

            return alarms;
        }

        /// <summary>
        /// Appends one alarm log row and copies its key back into alarm.ID. A null channel or alarm
        /// input is stored as -1, which GetAlarms turns back into null. MyAlarmDevice must be
        /// non-null, because its ID is read unconditionally.
        /// </summary>
        public static void AddAlarm(Alarm alarm)
        {
            string strCommand = string.Empty;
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
            // The values are formatted straight into the SQL text. Only the time is quoted,
            // because it is text, and it is formatted with DateTime.ToString() in the current
            // culture.
            strCommand = string.Format(@"INSERT INTO Alarm 
                (UserID, Time, DeviceID, ChannelID, AlarmInputID, AlarmTypeID)
                VALUES 
                ({0}, '{1}', {2}, {3}, {4}, {5})",
                alarm.UserID, alarm.MyAlarmTime.ToString(), alarm.MyAlarmDevice.ID, channelID, alarmInputID, (int)alarm.MyAlarmType);

            using (SQLiteConnection connection = new SQLiteConnection(connectString))
            {
                SQLiteCommand insertCommand = new SQLiteCommand(strCommand, connection);
                connection.Open();
                insertCommand.ExecuteNonQuery();
            }
            alarm.ID = GetInsertedAlarmID();
        }

        /// <summary>
        /// Removes every alarm log row belonging to the user in one statement. A user with no rows
        /// is not an error.
        /// </summary>
        public static void ClearAlarm(User user)
        {
            string strCommand = string.Empty;
            strCommand = string.Format(@"DELETE FROM Alarm WHERE UserID = {0}", user.ID);
            using (SQLiteConnection connection = new SQLiteConnection(connectString))
            {
                SQLiteCommand deleteCommand = new SQLiteCommand(strCommand, connection);
                connection.Open();
                deleteCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Loads the user's cruise routes together with their items. When the user has no cruise
        /// rows at all, it instead creates, inserts and returns eight routes named "1" to "8". The
        /// first call for a new user therefore seeds the table, and later calls load those eight
        /// rows.
        /// </summary>
        public static ObservableCollection<Cruise> GetCruises(User user)
        {
            string querySql = string.Format(@"SELECT * FROM Cruise WHERE UserID = {0}", user.ID);
            SQLiteDataAdapter myDA = new SQLiteDataAdapter(querySql, connectString);
            DataTable myDT = new DataTable();
            myDA.Fill(myDT);

            ObservableCollection<Cruise> cruises = new ObservableCollection<Cruise>();
            if (myDT.Rows.Count != 0)
            {
                for (int i = 0; i < myDT.Rows.Count; i++)
                {
                    DataRow myDR = myDT.Rows[i];

                    int id = int.Parse(myDR["ID"].ToString());
                    string name = myDR["Name"].ToString();

                    Cruise myCruise = new Cruise(user, id, name);
                    // Each loaded cruise costs one more query to fetch its items, which depends on
                    // myCruise.ID already holding the row key.
                    myCruise.CruiseItems = GetCruiseItems(myCruise);
                    cruises.Add(myCruise);
                }
                return cruises;
            }
            else
            {
                // Example: for a user with no cruises, this loop runs for i = 1 through 8 and
                // inserts eight rows. The next call finds those eight rows and takes the loading
                // branch instead.
                for (int i = 1; i <= 8; i++)
                {
                    // The -1 key is a placeholder that AddCruise replaces with the inserted row's
                    // key before the cruise is returned. Items are not loaded for these new
                    // routes.
                    Cruise myNewCruise = new Cruise(user, -1, i.ToString());
                    AddCruise(myNewCruise);
                    cruises.Add(myNewCruise);
                }
                return cruises;
            }
        }

        /// <summary>
        /// Returns the cruise's items in the order the query yields them; the query has no ORDER
        /// BY. A cruise with no rows gives an empty collection rather than null.
        /// </summary>
        public static ObservableCollection<CruiseItem> GetCruiseItems(Cruise cruise)
        {
            string querySql = string.Format(@"SELECT * FROM CruiseItem WHERE CruiseID = {0}", cruise.ID);
            SQLiteDataAdapter myDA = new SQLiteDataAdapter(querySql, connectString);
            DataTable myDT = new DataTable();
            myDA.Fill(myDT);

            ObservableCollection<CruiseItem> cruiseItems = new ObservableCollection<CruiseItem>();
            if (myDT.Rows.Count != 0)
            {
                for (int i = 0; i < myDT.Rows.Count; i++)
                {
                    DataRow myDR = myDT.Rows[i];
                    int id = int.Parse(myDR["ID"].ToString());
                    int presetPointIndex = int.Parse(myDR["PresetPointIndex"].ToString());
                    int duration = int.Parse(myDR["Duration"].ToString());
                    // Index is the item's 1-based position in this result, not a stored column.
                    // For example, the third row read gets Index 3.
                    int index = cruiseItems.Count + 1;
                    CruiseItem myCruiseItem = new CruiseItem(cruise, id, presetPointIndex, duration, index);

                    cruiseItems.Add(myCruiseItem);
                }
            }
            return cruiseItems;
        }

        /// <summary>
        /// cruise.LoginUser must be set; its ID decides which user the route belongs to.
        /// </summary>
        public static void AddCruise(Cruise cruise)
        {
            string strCommand = string.Empty;
            strCommand = @"INSERT INTO Cruise 
                (UserID, Name)
                VALUES 
                (@UserID, @Name)";
            using (SQLiteConnection connection = new SQLiteConnection(connectString))
            {
                SQLiteCommand insertCommand = new SQLiteCommand(strCommand, connection);
                insertCommand.Parameters.AddWithValue("@UserID", cruise.LoginUser.ID);
                insertCommand.Parameters.AddWithValue("@Name", cruise.Name ?? string.Empty);
                connection.Open();
                insertCommand.ExecuteNonQuery();
            }
            // The new key is copied back so that GetCruiseItems and AddCruiseItem can link items
            // to this cruise.
            cruise.ID = GetInsertedCruiseID();
        }

        /// <summary>
        /// Inserts one item for its parent cruise and writes the row key back into cruiseItem.ID.
        /// Parent.ID must already be a stored cruise key, for example from AddCruise or GetCruises.
        /// PresetPoint is written to the PresetPointIndex column, which GetCruiseItems parses back
        /// as an int.
        /// </summary>
        public static void AddCruiseItem(CruiseItem cruiseItem)
        {
            string strCommand = string.Empty;
            strCommand = string.Format(@"INSERT INTO CruiseItem 
                (CruiseID, PresetPointIndex, Duration)
                VALUES 
                ({0}, {1}, {2})", cruiseItem.Parent.ID,
                cruiseItem.PresetPoint, cruiseItem.Duration);

            using (SQLiteConnection connection = new SQLiteConnection(connectString))
            {
                SQLiteCommand insertCommand = new SQLiteCommand(strCommand, connection);
                connection.Open();
                insertCommand.ExecuteNonQuery();
            }
            cruiseItem.ID = GetInsertedCruiseItemID();
        }

        /// <summary>
        /// Deletes one item by its own key. The Index values of the remaining items in memory are
        /// not recomputed here.
        /// </summary>
        public static void DeleteCruiseItem(CruiseItem cruiseItem)
        {
            string strCommand = string.Empty;
            strCommand = string.Format(@"DELETE FROM CruiseItem WHERE ID = {0}", cruiseItem.ID);
            using (SQLiteConnection connection = new SQLiteConnection(connectString))
            {
                SQLiteCommand deleteCommand = new SQLiteCommand(strCommand, connection);
                connection.Open();
                deleteCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes every item row of the cruise in one statement. Following it with AddCruiseItems
        /// rewrites the cruise's stored item list, and the items then get new keys.
        /// </summary>
        public static void DeleteCruiseItems(Cruise cruise)
        {
            string strCommand = string.Empty;
            strCommand = string.Format(@"DELETE FROM CruiseItem WHERE CruiseID = {0}", cruise.ID);
            using (SQLiteConnection connection = new SQLiteConnection(connectString))
            {
                SQLiteCommand deleteCommand = new SQLiteCommand(strCommand, connection);
                connection.Open();
                deleteCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Inserts the items one at a time in collection order, each on its own connection. If one
        /// insert throws, the items before it stay stored and the later ones are skipped.
        /// </summary>
        public static void AddCruiseItems(Cruise cruise)
        {
            foreach (CruiseItem cruiseItem in cruise.CruiseItems)
            {
                AddCruiseItem(cruiseItem);
            }
        }

        /// <summary>
        /// Loads the video program of a channel, taking only the first row for that channel if
        /// there are several. Each of the seven stored day template IDs is passed to
        /// GetScheduleTemplate, -1 included. As a side effect, the result is also assigned to
        /// channel.MyVideoProgram. When no row exists it returns null and leaves the channel's
        /// property unchanged.
        /// </summary>
        public static VideoProgram GetVideoProgram(Channel channel)
        {
            string strCommand = string.Empty;
            DataTable dt = new DataTable();
            SQLiteDataAdapter adapter = null;
            strCommand = string.Format(@"SELECT * FROM VideoProgram WHERE ChannelID = {0}", channel.ID);
            adapter = new SQLiteDataAdapter(strCommand, SQLiteDatabaseHelper.connectString);
            adapter.Fill(dt);

            if (dt.Rows.Count != 0)
            {
                DataRow row = dt.Rows[0];
                int id = int.Parse(row["ID"].ToString());
                int templateIDMonday = int.Parse(row["ScheduleTemplateIDOfMonday"].ToString());
                int templateIDTuesday = int.Parse(row["ScheduleTemplateIDOfTuesday"].ToString());
                int templateIDWebnesday = int.Parse(row["ScheduleTemplateIDOfWednesday"].ToString());
                int templateIDThursday = int.Parse(row["ScheduleTemplateIDOfThursday"].ToString());
                int templateIDFriday = int.Parse(row["ScheduleTemplateIDOfFriday"].ToString());
                int templateIDSaturday = int.Parse(row["ScheduleTemplateIDOfSaturday"].ToString());
                int templateIDSunday = int.Parse(row["ScheduleTemplateIDOfSunday"].ToString());

                // The numbered templates run Monday through Sunday: template1 is Monday and
                // template7 is Sunday. This is the order in which the VideoProgram constructor
                // receives them.
                ScheduleTemplate template1 = GetScheduleTemplate(templateIDMonday);
                ScheduleTemplate template2 = GetScheduleTemplate(templateIDTuesday);
                ScheduleTemplate template3 = GetScheduleTemplate(templateIDWebnesday);
                ScheduleTemplate template4 = GetScheduleTemplate(templateIDThursday);
                ScheduleTemplate template5 = GetScheduleTemplate(templateIDFriday);
                ScheduleTemplate template6 = GetScheduleTemplate(templateIDSaturday);
                ScheduleTemplate template7 = GetScheduleTemplate(templateIDSunday);

                VideoProgram myVideoProgram = new VideoProgram(id, channel.ID, template1,
                                                               template2, template3, template4,
                                                               template5, template6, template7);
                // The loaded program is attached to the channel as well as returned, so callers
                // that only keep the channel still see it.
                channel.MyVideoProgram = myVideoProgram;
                return myVideoProgram;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Inserts a program row for videoProgram.ChannelID and writes the new key back into
        /// videoProgram.ID. A day with no template is stored as -1. Each day's template must
        /// already have a stored key, because only its ID is written.
        /// </summary>
        public static void AddVideoProgram(VideoProgram videoProgram)
        {
            int templateIDMonday = -1;
            if (videoProgram.ScheduleTemplateOfMonday != null)
            {
                templateIDMonday = videoProgram.ScheduleTemplateOfMonday.ID;
            }

            int templateIDTuesday = -1;
            if (videoProgram.ScheduleTemplateOfTuesday != null)
            {
                templateIDTuesday = videoProgram.ScheduleTemplateOfTuesday.ID;
            }

            int templateIDWebnesday = -1;
            if (videoProgram.ScheduleTemplateOfWednesday != null)
            {
                templateIDWebnesday = videoProgram.ScheduleTemplateOfWednesday.ID;
            }

            int templateIDThursday = -1;
            if (videoProgram.ScheduleTemplateOfThursday != null)
            {
                templateIDThursday = videoProgram.ScheduleTemplateOfThursday.ID;
            }

            int templateIDFriday = -1;
            if (videoProgram.ScheduleTemplateOfFriday != null)
            {
                templateIDFriday = videoProgram.ScheduleTemplateOfFriday.ID;
            }

            int templateIDSaturday = -1;
            if (videoProgram.ScheduleTemplateOfSaturday != null)
            {
                templateIDSaturday = videoProgram.ScheduleTemplateOfSaturday.ID;
            }

            int templateIDSunday = -1;
            if (videoProgram.ScheduleTemplateOfSunday != null)
            {
                templateIDSunday = videoProgram.ScheduleTemplateOfSunday.ID;
            }

            string strCommand = string.Empty;
            // Placeholders {1} through {7} are Monday through Sunday, matching the column order
            // and the order GetVideoProgram reads them back.
            strCommand = string.Format(@"INSERT INTO VideoProgram 
                (ChannelID, ScheduleTemplateIDOfMonday, ScheduleTemplateIDOfTuesday, ScheduleTemplateIDOfWednesday,
                    ScheduleTemplateIDOfThursday, ScheduleTemplateIDOfFriday, ScheduleTemplateIDOfSaturday,
                    ScheduleTemplateIDOfSunday)
                VALUES 
                ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7})", videoProgram.ChannelID, templateIDMonday, templateIDTuesday,
                                 templateIDWebnesday, templateIDThursday, templateIDFriday, templateIDSaturday, templateIDSunday);

            using (SQLiteConnection connection = new SQLiteConnection(connectString))
            {
                SQLiteCommand insertCommand = new SQLiteCommand(strCommand, connection);
                connection.Open();
                insertCommand.ExecuteNonQuery();
            }
            videoProgram.ID = GetInsertedVideoProgramID();
        }

        /// <summary>
        /// A day with no template is stored as -1, as in AddVideoProgram. The row is matched by
        /// videoProgram.ID.
        /// </summary>
        public static void UpdateVideoProgram(VideoProgram videoProgram)
        {
            string strCommand = string.Empty;
            // ChannelID is part of the SET list as well, so changing videoProgram.ChannelID moves
            // the stored program to another channel.
            strCommand = string.Format(@"UPDATE VideoProgram SET
                ChannelID = {0},
                ScheduleTemplateIDOfMonday = {1}, ScheduleTemplateIDOfTuesday = {2}, 
                ScheduleTemplateIDOfWednesday = {3}, ScheduleTemplateIDOfThursday = {4},
                ScheduleTemplateIDOfFriday = {5}, ScheduleTemplateIDOfSaturday = {6},
                ScheduleTemplateIDOfSunday = {7}
                WHERE ID = {8}", videoProgram.ChannelID,
                                 GetScheduleTemplateID(videoProgram.ScheduleTemplateOfMonday),
                                 GetScheduleTemplateID(videoProgram.ScheduleTemplateOfTuesday),
                                 GetScheduleTemplateID(videoProgram.ScheduleTemplateOfWednesday),
                                 GetScheduleTemplateID(videoProgram.ScheduleTemplateOfThursday),
                                 GetScheduleTemplateID(videoProgram.ScheduleTemplateOfFriday),
                                 GetScheduleTemplateID(videoProgram.ScheduleTemplateOfSaturday),
                                 GetScheduleTemplateID(videoProgram.ScheduleTemplateOfSunday), videoProgram.ID);

            using (SQLiteConnection connection = new SQLiteConnection(connectString))
            {
                SQLiteCommand updateCommand = new SQLiteCommand(strCommand, connection);
                connection.Open();
                updateCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes only the program row with this key. The schedule templates it refers to are
        /// separate rows and are not touched.
        /// </summary>
        public static void DeleteVideoProgram(VideoProgram videoProgram)
        {
            string strCommand = string.Empty;
            strCommand = string.Format(@"DELETE FROM VideoProgram WHERE ID = {0}", videoProgram.ID);
            using (SQLiteConnection connection = new SQLiteConnection(connectString))
            {
                SQLiteCommand deleteCommand = new SQLiteCommand(strCommand, connection);
                connection.Open();
                deleteCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Works like GetVideoProgram but reads the ArmingProgram table, and as a side effect sets
        /// channel.MyArmingProgram. It returns null when the channel has no row. The constructor's
        /// third argument is the literal -1 rather than a value read from the row.
        /// </summary>
        public static ArmingProgram GetArmingProgram(Channel channel)
        {
            string strCommand = string.Empty;
            DataTable dt = new DataTable();
            SQLiteDataAdapter adapter = null;
            strCommand = string.Format(@"SELECT * FROM ArmingProgram WHERE ChannelID = {0}", channel.ID);
            adapter = new SQLiteDataAdapter(strCommand, SQLiteDatabaseHelper.connectString);
            adapter.Fill(dt);

            if (dt.Rows.Count != 0)
            {
                DataRow row = dt.Rows[0];
                int id = int.Parse(row["ID"].ToString());
                int templateIDMonday = int.Parse(row["ScheduleTemplateIDOfMonday"].ToString());
                int templateIDTuesday = int.Parse(row["ScheduleTemplateIDOfTuesday"].ToString());
                int templateIDWebnesday = int.Parse(row["ScheduleTemplateIDOfWednesday"].ToString());
                int templateIDThursday = int.Parse(row["ScheduleTemplateIDOfThursday"].ToString());
                int templateIDFriday = int.Parse(row["ScheduleTemplateIDOfFriday"].ToString());
                int templateIDSaturday = int.Parse(row["ScheduleTemplateIDOfSaturday"].ToString());
                int templateIDSunday = int.Parse(row["ScheduleTemplateIDOfSunday"].ToString());

                // The seven day templates are resolved in the same Monday-to-Sunday order as in
                // GetVideoProgram, one query each.
                ScheduleTemplate template1 = GetScheduleTemplate(templateIDMonday);
                ScheduleTemplate template2 = GetScheduleTemplate(templateIDTuesday);
                ScheduleTemplate template3 = GetScheduleTemplate(templateIDWebnesday);
                ScheduleTemplate template4 = GetScheduleTemplate(templateIDThursday);
                ScheduleTemplate template5 = GetScheduleTemplate(templateIDFriday);
                ScheduleTemplate template6 = GetScheduleTemplate(templateIDSaturday);
                ScheduleTemplate template7 = GetScheduleTemplate(templateIDSunday);

                ArmingProgram myArmingProgram = new ArmingProgram(id, channel.ID, -1, template1,
                                                               template2, template3, template4,
                                                               template5, template6, template7);
                // The program is stored on the channel before being returned, as GetVideoProgram
                // does for video programs.
                channel.MyArmingProgram = myArmingProgram;
                return myArmingProgram;
            }
            else
            {
                return null;
            }
        }
    }
}
