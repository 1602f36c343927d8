/*
 * Reads and writes users, their rights, local logs and patrol schedules in an SQLite file through
 * ADO.NET adapters and commands, and deletes a user together with the rows that point at that
 * user. Reads fill a DataTable and turn each row into a model object, parsing every column from
 * its text form. Writes open a fresh connection per statement and bind values as parameters.
 * Creating a user stores its Popedom row first, so the user row can point at it, and then adds two
 * schedule templates under the new user ID. DeleteUser removes dependent rows before the rows they
 * refer to and ends with the user row and its folder.
 */
using System;
using SurveillanceSystem.Models;
using System.Collections.ObjectModel;
using SurveillanceSystem.Types;
using System.Data;
using System.Data.SQLite;
using System.IO;

namespace SurveillanceSystem.Helper
{
    static partial class SQLiteDatabaseHelper
    {
        #region 用户管理
        /// <summary>
        /// The login lookup: null when no user has this login name. The user comes with its
        /// Popedom and its Option.
        /// </summary>
        public static User GetUser(string loginName)
        {
            // Uses the class-wide connection string, so both the user row and its Popedom are read
            // from the same file.
            return GetUser(loginName, connectString);
        }

        /// <summary>
        /// Reads the User and Popedom rows from the given file; the Option always comes from
        /// Database.db, which is where the main window saves it.
        /// </summary>
        internal static User GetUser(string loginName, string connectionString)
        {
            // The login name is bound as a parameter, so it is compared as a plain value; a name
            // with no matching row leads to a null result further down.
            string sqlString = "SELECT * FROM User WHERE LoginName = @LoginName";
            // An adapter built from a connection string makes its own connection, and Fill opens
            // it and closes it again, so no connection handling is needed here.
            SQLiteDataAdapter selectAdapter = new SQLiteDataAdapter(sqlString, connectionString);
            selectAdapter.SelectCommand.Parameters.AddWithValue("@LoginName", loginName);
            // The connection string is passed on so that the Popedom lookup for each row reads the
            // same file as the User query.
            return GetUser(selectAdapter, connectionString);
        }

        /// <summary>
        /// Looks up a user by primary key in the default database and returns null when no row has
        /// this ID; otherwise the user comes with its Popedom and its Option.
        /// </summary>
        public static User GetUser(int userID)
        {
            string sqlString = "SELECT * FROM User WHERE ID = @ID";
            SQLiteDataAdapter selectAdapter = new SQLiteDataAdapter(sqlString, connectString);
            selectAdapter.SelectCommand.Parameters.AddWithValue("@ID", userID);
            return GetUser(selectAdapter, connectString);
        }

        /// <summary>
        /// Shared tail of the single-user lookups: when several rows match, only the first row
        /// returned gets an Option and is returned. Loading the Option only here keeps GetUsers
        /// from paying for an Option lookup per user.
        /// </summary>
        private static User GetUser(SQLiteDataAdapter selectAdapter, string connectionString)
        {
            ObservableCollection<User> users = GetUsers(selectAdapter, connectionString);
            // No matching row: nothing is read for the Option, and callers get null.
            if (users.Count == 0)
            {
                return null;
            }
            // GetOption stores a default Option the first time a user is read.
            users[0].MyOption = GetOption(users[0]);
            return users[0];
        }

        /// <summary>
        /// Every user, each with its Popedom but without its Option.
        /// </summary>
        public static ObservableCollection<User> GetUsers()
        {
            // No WHERE clause, so every User row is loaded; an empty table gives an empty
            // collection, not null.
            SQLiteDataAdapter selectAdapter = new SQLiteDataAdapter("SELECT * FROM User", connectString);
            return GetUsers(selectAdapter, connectString);
        }

        /// <summary>
        /// Turns each row the adapter returns into a User, in the order the query yields them. Any
        /// column that fails to parse throws, and no partial list is returned.
        /// </summary>
        private static ObservableCollection<User> GetUsers(SQLiteDataAdapter selectAdapter, string connectionString)
        {
            DataTable selectTable = new DataTable();
            // Fill runs the query with whatever parameters the caller has already bound to the
            // select command.
            selectAdapter.Fill(selectTable);
            ObservableCollection<User> users = new ObservableCollection<User>();
            foreach (DataRow row in selectTable.Rows)
            {
                // Each value goes through ToString before parsing, so a NULL column becomes an
                // empty string and int.Parse throws a FormatException on it.
                int id = int.Parse(row["ID"].ToString());
                string loginName = row["LoginName"].ToString();
                string password = row["Password"].ToString();
                string name = row["Name"].ToString();
                // Casting an int to an enum does not check it against the named members, so an
                // out-of-range code gives an unnamed SexType value instead of an error; the same
                // holds for FaceStyleEnum below.
                SexType sex = (SexType)int.Parse(row["Sex"].ToString());
                string information = row["Information"].ToString();
                string systemDirectory = row["SystemDirectory"].ToString();
                // Each row costs one more Popedom query. A PopedomID with no matching row gives
                // the user a null Popedom, which AddUserParameters and DeleteUser dereference
                // later.
                Popedom popedom = GetPopedom(int.Parse(row["PopedomID"].ToString()), connectionString);
                FaceStyleEnum faceStyle = (FaceStyleEnum)int.Parse(row["FaceStyleNo"].ToString());
                // The Option is left unset here; only the single-user path through the private
                // GetUser fills it.
                users.Add(new User(id, loginName, password, name, sex, information, systemDirectory, popedom, faceStyle));
            }
            return users;
        }

        /// <summary>
        /// Stores the user with its Popedom and gives it the reserved EmptyTemplate and
        /// AllDayTemplate schedule templates, which the video program and arming of its channels
        /// start from. The user gets its new ID.
        /// </summary>
        public static void AddUser(User user)
        {
            // The Popedom is inserted first because AddPopedom sets popedom.ID, and
            // AddUserParameters then binds that ID as the user's PopedomID.
            AddPopedom(user.Popedom);

            string sqlString = @"INSERT INTO User
                (LoginName, Password, Name, Sex, Information, SystemDirectory, PopedomID, FaceStyleNo)
                VALUES
                (@LoginName, @Password, @Name, @Sex, @Information, @SystemDirectory, @PopedomID, @FaceStyleNo)";
            // A fresh connection per statement means the Popedom insert, the user insert and the
            // template inserts are not one transaction; if a later step throws, the earlier rows
            // stay stored.
            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand(sqlString, conn);
                AddUserParameters(command, user);
                // FaceStyleNo is added only on insert; AddUserParameters leaves it out so that
                // UpdateUser can share those parameters without touching the stored face style.
                command.Parameters.AddWithValue("@FaceStyleNo", (int)user.FaceStyleNo);
                conn.Open();
                command.ExecuteNonQuery();
            }
            // The ID has to be set before the templates are built, because each ScheduleTemplate
            // is created with the owning user's ID.
            user.ID = GetInsertedID("User", connectString);

            ScheduleTemplate emptyTemplate = new ScheduleTemplate(user.ID);
            emptyTemplate.Name = "EmptyTemplate";
            // The empty template is added under the default period values that the
            // ScheduleTemplate constructor sets.
            AddScheduleTemplate(emptyTemplate);

            // The first period of the all-day template runs 00:00-24:00; the others stay empty.
            ScheduleTemplate allDayTemplate = new ScheduleTemplate(user.ID);
            allDayTemplate.Name = "AllDayTemplate";
            allDayTemplate.Period1.EndHour = 24;
            AddScheduleTemplate(allDayTemplate);
        }

        /// <summary>
        /// Writes the edited user over the stored one's row, with its Popedom. The face style is
        /// left as stored: the copy the user manager edits does not carry it, and the options
        /// window saves it through UpdateUserFaceStyle.
        /// </summary>
        public static void UpdateUser(User user, User storedUser)
        {
            // The WHERE clause matches storedUser.ID while every other value comes from the edited
            // user, so the edited copy's own ID is never used. FaceStyleNo is not in the SET list
            // and keeps its stored value.
            string sqlString = @"UPDATE User SET
                LoginName = @LoginName, Password = @Password, Name = @Name, Sex = @Sex, Information = @Information,
                SystemDirectory = @SystemDirectory, PopedomID = @PopedomID
                WHERE ID = @ID";
            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand(sqlString, conn);
                AddUserParameters(command, user);
                command.Parameters.AddWithValue("@ID", storedUser.ID);
                conn.Open();
                command.ExecuteNonQuery();
            }
            // The rights are written by the edited user's Popedom.ID, so that Popedom has to carry
            // the ID of an existing row; a Popedom with an unset ID would update no row.
            UpdatePopedom(user.Popedom);
        }

        private static void AddUserParameters(SQLiteCommand command, User user)
        {
            command.Parameters.AddWithValue("@LoginName", user.LoginName);
            command.Parameters.AddWithValue("@Password", user.Password);
            command.Parameters.AddWithValue("@Name", user.Name);
            command.Parameters.AddWithValue("@Sex", (int)user.Sex);
            command.Parameters.AddWithValue("@Information", user.Information);
            command.Parameters.AddWithValue("@SystemDirectory", user.SystemDirectory);
            // Dereferences user.Popedom, so a user without a Popedom throws here; in AddUser the
            // ID is already set because AddPopedom ran first.
            command.Parameters.AddWithValue("@PopedomID", user.Popedom.ID);
        }

        /// <summary>
        /// Null when no Popedom has this ID.
        /// </summary>
        private static Popedom GetPopedom(int id, string connectionString)
        {
            // The caller's connection string is passed through, so a Popedom is read from the same
            // file as the user row that refers to it.
            DataRow row = GetRow("Popedom", id, connectionString);
            if (row == null)
            {
                return null;
            }
            // Convert.ToBoolean on a string accepts "True" or "False" in any letter case, with
            // surrounding spaces allowed, and throws a FormatException on other text such as "1"
            // or an empty NULL column. The fourteen flags are passed in the same order as the
            // table's columns.
            return new Popedom(id,
                Convert.ToBoolean(row["DeviceManage"].ToString()),
                Convert.ToBoolean(row["SystemConfig"].ToString()),
                Convert.ToBoolean(row["RecordVideoConfig"].ToString()),
                Convert.ToBoolean(row["DeviceConfig"].ToString()),
                Convert.ToBoolean(row["MapConfig"].ToString()),
                Convert.ToBoolean(row["TaskScheduleConfig"].ToString()),
                Convert.ToBoolean(row["DecodeCardConfig"].ToString()),
                Convert.ToBoolean(row["PtzControl"].ToString()),
                Convert.ToBoolean(row["AlarmVideoRecordConfig"].ToString()),
                Convert.ToBoolean(row["UserConfig"].ToString()),
                Convert.ToBoolean(row["AlarmConfig"].ToString()),
                Convert.ToBoolean(row["Decoder"].ToString()),
                Convert.ToBoolean(row["SoftDecodeServer"].ToString()),
                Convert.ToBoolean(row["ExpandScreenManage"].ToString()));
        }

        /// <summary>
        /// Inserts the rights as a new row and writes the new row's ID back into the passed object,
        /// which AddUser relies on before it inserts the user.
        /// </summary>
        private static void AddPopedom(Popedom popedom)
        {
            string sqlString = @"INSERT INTO Popedom
                (DeviceManage, SystemConfig, RecordVideoConfig, DeviceConfig, MapConfig, TaskScheduleConfig, DecodeCardConfig,
                PtzControl, AlarmVideoRecordConfig, UserConfig, AlarmConfig, Decoder, SoftDecodeServer, ExpandScreenManage)
                VALUES
                (@DeviceManage, @SystemConfig, @RecordVideoConfig, @DeviceConfig, @MapConfig, @TaskScheduleConfig, @DecodeCardConfig,
                @PtzControl, @AlarmVideoRecordConfig, @UserConfig, @AlarmConfig, @Decoder, @SoftDecodeServer, @ExpandScreenManage)";
            ExecutePopedomCommand(sqlString, popedom);
            // The ID is fetched on a separate call after the insert's connection has closed.
            popedom.ID = GetInsertedID("Popedom", connectString);
        }

        /// <summary>
        /// Overwrites all fourteen flags of the row whose ID is popedom.ID.
        /// </summary>
        private static void UpdatePopedom(Popedom popedom)
        {
            string sqlString = @"UPDATE Popedom SET
                DeviceManage = @DeviceManage, SystemConfig = @SystemConfig, RecordVideoConfig = @RecordVideoConfig,
                DeviceConfig = @DeviceConfig, MapConfig = @MapConfig, TaskScheduleConfig = @TaskScheduleConfig,
                DecodeCardConfig = @DecodeCardConfig, PtzControl = @PtzControl, AlarmVideoRecordConfig = @AlarmVideoRecordConfig,
                UserConfig = @UserConfig, AlarmConfig = @AlarmConfig, Decoder = @Decoder, SoftDecodeServer = @SoftDecodeServer,
                ExpandScreenManage = @ExpandScreenManage
                WHERE ID = @ID";
            // The same parameter builder serves both statements; the UPDATE consumes @ID in its
            // WHERE clause.
            ExecutePopedomCommand(sqlString, popedom);
        }

        /// <summary>
        /// Rights are stored as the text bool.ToString() writes, which GetPopedom reads back.
        /// </summary>
        private static void ExecutePopedomCommand(string sqlString, Popedom popedom)
        {
            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand(sqlString, conn);
                command.Parameters.AddWithValue("@DeviceManage", popedom.DeviceManage.ToString());
                command.Parameters.AddWithValue("@SystemConfig", popedom.SystemConfig.ToString());
                command.Parameters.AddWithValue("@RecordVideoConfig", popedom.RecordVideoConfig.ToString());
                command.Parameters.AddWithValue("@DeviceConfig", popedom.DeviceConfig.ToString());
                command.Parameters.AddWithValue("@MapConfig", popedom.MapConfig.ToString());
                command.Parameters.AddWithValue("@TaskScheduleConfig", popedom.TaskScheduleConfig.ToString());
                command.Parameters.AddWithValue("@DecodeCardConfig", popedom.DecodeCardConfig.ToString());
                command.Parameters.AddWithValue("@PtzControl", popedom.PtzControl.ToString());
                command.Parameters.AddWithValue("@AlarmVideoRecordConfig", popedom.AlarmVideoRecordConfig.ToString());
                command.Parameters.AddWithValue("@UserConfig", popedom.UserConfig.ToString());
                command.Parameters.AddWithValue("@AlarmConfig", popedom.AlarmConfig.ToString());
                command.Parameters.AddWithValue("@Decoder", popedom.Decoder.ToString());
                command.Parameters.AddWithValue("@SoftDecodeServer", popedom.SoftDecodeServer.ToString());
                command.Parameters.AddWithValue("@ExpandScreenManage", popedom.ExpandScreenManage.ToString());
                // @ID is bound for both statements, but only the UPDATE text refers to it.
                command.Parameters.AddWithValue("@ID", popedom.ID);
                conn.Open();
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Removes every row that belongs to the user, then the user row and its system folder.
        /// Child rows go before their parents: for example, each Cruise ID is read first so its
        /// CruiseItem rows can be deleted before the Cruise rows. Each statement runs on its own
        /// connection, so a failure part way stops the method with the earlier deletions already
        /// done. user.Popedom must not be null, because its ID is read near the end.
        /// </summary>
        public static void DeleteUser(User user)
        {
            SQLiteDataAdapter mySDA = null;
            DataTable myData = null;
            string queryString = string.Empty;

            // The user ID is an int, so formatting it into the SQL text produces only digits.
            queryString = string.Format("DELETE FROM Option WHERE UserID = {0}", user.ID);
            SQLiteCommand myCommand;
            using (SQLiteConnection mySqlConnect = new SQLiteConnection(connectString))
            {
                myCommand = new SQLiteCommand(queryString, mySqlConnect);
                mySqlConnect.Open();
                myCommand.ExecuteNonQuery();
            } 
            queryString = string.Format("DELETE FROM Period WHERE UserID = {0}", user.ID);
            using (SQLiteConnection mySqlConnect = new SQLiteConnection(connectString))
            {
                myCommand = new SQLiteCommand(queryString, mySqlConnect);
                mySqlConnect.Open();
                myCommand.ExecuteNonQuery();
            }

            queryString = string.Format("DELETE FROM ScheduleTemplate WHERE UserID = {0}", user.ID);
            using (SQLiteConnection mySqlConnect = new SQLiteConnection(connectString))
            {
                myCommand = new SQLiteCommand(queryString, mySqlConnect);
                mySqlConnect.Open();
                myCommand.ExecuteNonQuery();
            }
            // The Cruise rows are read before they are deleted because their IDs are the only link
            // to CruiseItem rows.
            queryString = string.Format("SELECT * FROM Cruise WHERE UserID = {0}", user.ID);
            mySDA = new SQLiteDataAdapter(queryString, connectString);
            myData = new DataTable();
            mySDA.Fill(myData);


            foreach (DataRow row in myData.Rows)
            {
                int id = int.Parse(row["ID"].ToString());

                queryString = string.Format("DELETE FROM CruiseItem WHERE CruiseID = {0}", id);
                using (SQLiteConnection mySqlConnect = new SQLiteConnection(connectString))
                {
                    myCommand = new SQLiteCommand(queryString, mySqlConnect);
                    mySqlConnect.Open();
                    myCommand.ExecuteNonQuery();
                } 
            }

            queryString = string.Format("DELETE FROM Cruise WHERE UserID = {0}", user.ID);
            using (SQLiteConnection mySqlConnect = new SQLiteConnection(connectString))
            {
                myCommand = new SQLiteCommand(queryString, mySqlConnect);
                mySqlConnect.Open();
                myCommand.ExecuteNonQuery();
            }

            // ClearAlarm runs before any AlarmInput, AlarmOutput, AlarmRule, Channel or Alarm rows
            // of the user are deleted here.
            ClearAlarm(user);

            // For each alarm input, this loop removes its map marker, its alarms, its linkage
            // rules and its arming program before the inputs themselves are deleted.
            queryString = string.Format("SELECT * FROM AlarmInput WHERE UserID = {0}", user.ID);
            mySDA = new SQLiteDataAdapter(queryString, connectString);
            myData = new DataTable();
            mySDA.Fill(myData);
            foreach (DataRow row in myData.Rows)
            {
                int id = int.Parse(row["ID"].ToString());
                // MapItem rows refer to several kinds of object through one ItemID column, so the
                // MapItemType code has to match as well; without it an alarm input ID would also
                // remove a channel or map marker that happens to share the number.
                queryString = string.Format("DELETE FROM MapItem WHERE ItemID = {0} AND MapItemTypeID = {1}", id, (int)MapItemType.AlarmInput);
                using (SQLiteConnection mySqlConnect = new SQLiteConnection(connectString))
                {
                    myCommand = new SQLiteCommand(queryString, mySqlConnect);
                    mySqlConnect.Open();
                    myCommand.ExecuteNonQuery();
                } 

                queryString = string.Format("DELETE FROM Alarm WHERE AlarmInputID = {0}", id);
                using (SQLiteConnection mySqlConnect = new SQLiteConnection(connectString))
                {
                    myCommand = new SQLiteCommand(queryString, mySqlConnect);
                    mySqlConnect.Open();
                    myCommand.ExecuteNonQuery();
                } 

                queryString = string.Format("DELETE FROM LinkageAlarmRule WHERE AlarmAlarmInputID = {0}", id);
                using (SQLiteConnection mySqlConnect = new SQLiteConnection(connectString))
                {
                    myCommand = new SQLiteCommand(queryString, mySqlConnect);
                    mySqlConnect.Open();
                    myCommand.ExecuteNonQuery();
                } 

                queryString = string.Format("DELETE FROM ArmingProgram WHERE AlarmInputID = {0}", id);
                using (SQLiteConnection mySqlConnect = new SQLiteConnection(connectString))
                {
                    myCommand = new SQLiteCommand(queryString, mySqlConnect);
                    mySqlConnect.Open();
                    myCommand.ExecuteNonQuery();
                } 
            }
            queryString = string.Format("DELETE FROM AlarmInput WHERE UserID = {0}", user.ID);
            using (SQLiteConnection mySqlConnect = new SQLiteConnection(connectString))
            {
                myCommand = new SQLiteCommand(queryString, mySqlConnect);
                mySqlConnect.Open();
                myCommand.ExecuteNonQuery();
            }

            queryString = string.Format("DELETE FROM AlarmOutput WHERE UserID = {0}", user.ID);
            using (SQLiteConnection mySqlConnect = new SQLiteConnection(connectString))
            {
                myCommand = new SQLiteCommand(queryString, mySqlConnect);
                mySqlConnect.Open();
                myCommand.ExecuteNonQuery();
            }



            // AlarmRule IDs are collected first so their AlarmTypeAlarmRule rows can be removed
            // before the rules.
            queryString = string.Format("SELECT * FROM AlarmRule WHERE UserID = {0}", user.ID);
            mySDA = new SQLiteDataAdapter(queryString, connectString);
            myData = new DataTable();
            mySDA.Fill(myData);
            foreach (DataRow row in myData.Rows)
            {
                int id = int.Parse(row["ID"].ToString());

                queryString = string.Format("DELETE FROM AlarmTypeAlarmRule WHERE AlarmRuleID = {0}", id);
                using (SQLiteConnection mySqlConnect = new SQLiteConnection(connectString))
                {
                    myCommand = new SQLiteCommand(queryString, mySqlConnect);
                    mySqlConnect.Open();
                    myCommand.ExecuteNonQuery();
                } 
            }
            queryString = string.Format("DELETE FROM AlarmRule WHERE UserID = {0}", user.ID);
            using (SQLiteConnection mySqlConnect = new SQLiteConnection(connectString))
            {
                myCommand = new SQLiteCommand(queryString, mySqlConnect);
                mySqlConnect.Open();
                myCommand.ExecuteNonQuery();
            }

            // Each channel's map marker, alarms, linkage rules, patrol items, arming program and
            // video program are removed before the Channel rows go.
            queryString = string.Format("SELECT * FROM Channel WHERE UserID = {0}", user.ID);
            mySDA = new SQLiteDataAdapter(queryString, connectString);
            myData = new DataTable();
            mySDA.Fill(myData);
            foreach (DataRow row in myData.Rows)
            {
                int id = int.Parse(row["ID"].ToString());

                queryString = string.Format("DELETE FROM MapItem WHERE ItemID = {0} AND MapItemTypeID = {1}", id, (int)MapItemType.Channel);
                using (SQLiteConnection mySqlConnect = new SQLiteConnection(connectString))
                {
                    myCommand = new SQLiteCommand(queryString, mySqlConnect);
                    mySqlConnect.Open();
                    myCommand.ExecuteNonQuery();
                } 

                queryString = string.Format("DELETE FROM Alarm WHERE ChannelID = {0}", id);
                using (SQLiteConnection mySqlConnect = new SQLiteConnection(connectString))
                {
                    myCommand = new SQLiteCommand(queryString, mySqlConnect);
                    mySqlConnect.Open();
                    myCommand.ExecuteNonQuery();
                }

                // A channel can appear on either side of a linkage rule, as the alarm source or as
                // the linked channel, so both columns are matched with the same ID.
                queryString = string.Format("DELETE FROM LinkageAlarmRule WHERE AlarmChannelID = {0} OR LinkageChannelID = {1}", id, id);
                using (SQLiteConnection mySqlConnect = new SQLiteConnection(connectString))
                {
                    myCommand = new SQLiteCommand(queryString, mySqlConnect);
                    mySqlConnect.Open();
                    myCommand.ExecuteNonQuery();
                } 

                // SurveillanceItem rows are removed here by channel and again below by
                // surveillance task, so an item is removed if it refers to either one.
                queryString = string.Format("DELETE FROM SurveillanceItem WHERE ChannelID = {0}", id);
                using (SQLiteConnection mySqlConnect = new SQLiteConnection(connectString))
                {
                    myCommand = new SQLiteCommand(queryString, mySqlConnect);
                    mySqlConnect.Open();
                    myCommand.ExecuteNonQuery();
                }

                queryString = string.Format("DELETE FROM ArmingProgram WHERE ChannelID = {0}", id);
                using (SQLiteConnection mySqlConnect = new SQLiteConnection(connectString))
                {
                    myCommand = new SQLiteCommand(queryString, mySqlConnect);
                    mySqlConnect.Open();
                    myCommand.ExecuteNonQuery();
                }

                queryString = string.Format("DELETE FROM VideoProgram WHERE ChannelID = {0}", id);
                using (SQLiteConnection mySqlConnect = new SQLiteConnection(connectString))
                {
                    myCommand = new SQLiteCommand(queryString, mySqlConnect);
                    mySqlConnect.Open();
                    myCommand.ExecuteNonQuery();
                }
            }
            queryString = string.Format("DELETE FROM Channel WHERE UserID = {0}", user.ID);
            using (SQLiteConnection mySqlConnect = new SQLiteConnection(connectString))
            {
                myCommand = new SQLiteCommand(queryString, mySqlConnect);
                mySqlConnect.Open();
                myCommand.ExecuteNonQuery();
            }

            // Map IDs are read so each map's own marker in MapItem can be removed with the Map
            // type code.
            queryString = string.Format("SELECT * FROM Map WHERE UserID = {0}", user.ID);
            mySDA = new SQLiteDataAdapter(queryString, connectString);
            myData = new DataTable();
            mySDA.Fill(myData);
            foreach (DataRow row in myData.Rows)
            {
                int id = int.Parse(row["ID"].ToString());
                queryString = string.Format("DELETE FROM MapItem WHERE ItemID = {0} AND MapItemTypeID = {1}", id, (int)MapItemType.Map);
                using (SQLiteConnection mySqlConnect = new SQLiteConnection(connectString))
                {
                    myCommand = new SQLiteCommand(queryString, mySqlConnect);
                    mySqlConnect.Open();
                    myCommand.ExecuteNonQuery();
                } 
            }
            queryString = string.Format("DELETE FROM Map WHERE UserID = {0}", user.ID);
            using (SQLiteConnection mySqlConnect = new SQLiteConnection(connectString))
            {
                myCommand = new SQLiteCommand(queryString, mySqlConnect);
                mySqlConnect.Open();
                myCommand.ExecuteNonQuery();
            } 


            // Logs carry the login name, not the user ID, so they are matched by it. A parameter
            // keeps quotes in the name from breaking the SQL. A null name becomes an empty string,
            // so only logs with an empty user name are removed in that case.
            queryString = "DELETE FROM Log WHERE UserName = @UserName";
            using (SQLiteConnection mySqlConnect = new SQLiteConnection(connectString))
            {
                myCommand = new SQLiteCommand(queryString, mySqlConnect);
                myCommand.Parameters.AddWithValue("@UserName", user.LoginName ?? string.Empty);
                mySqlConnect.Open();
                myCommand.ExecuteNonQuery();
            } 


            // Surveillance task IDs are read to remove their items before the tasks.
            queryString = string.Format("SELECT * FROM SurveillanceTask WHERE UserID = {0}", user.ID);
            mySDA = new SQLiteDataAdapter(queryString, connectString);
            myData = new DataTable();
            mySDA.Fill(myData);
            foreach (DataRow row in myData.Rows)
            {
                int id = int.Parse(row["ID"].ToString());

                queryString = string.Format("DELETE FROM SurveillanceItem WHERE SurveillanceTaskId = {0}", id);
                using (SQLiteConnection mySqlConnect = new SQLiteConnection(connectString))
                {
                    myCommand = new SQLiteCommand(queryString, mySqlConnect);
                    mySqlConnect.Open();
                    myCommand.ExecuteNonQuery();
                } 
            }
            queryString = string.Format("DELETE FROM SurveillanceTask WHERE UserID = {0}", user.ID);
            using (SQLiteConnection mySqlConnect = new SQLiteConnection(connectString))
            {
                myCommand = new SQLiteCommand(queryString, mySqlConnect);
                mySqlConnect.Open();
                myCommand.ExecuteNonQuery();
            }

            // Schedule IDs are read to remove their task items before the schedules.
            queryString = string.Format("SELECT * FROM SurveillanceSchedule WHERE UserID = {0}", user.ID);
            mySDA = new SQLiteDataAdapter(queryString, connectString);
            myData = new DataTable();
            mySDA.Fill(myData);
            foreach (DataRow row in myData.Rows)
            {
                int id = int.Parse(row["ID"].ToString());

                queryString = string.Format("DELETE FROM SurveillanceTaskItem WHERE SurveillanceScheduleId = {0}", id);
                using (SQLiteConnection mySqlConnect = new SQLiteConnection(connectString))
                {
                    myCommand = new SQLiteCommand(queryString, mySqlConnect);
                    mySqlConnect.Open();
                    myCommand.ExecuteNonQuery();
                } 
            }
            queryString = string.Format("DELETE FROM SurveillanceSchedule WHERE UserID = {0}", user.ID);
            using (SQLiteConnection mySqlConnect = new SQLiteConnection(connectString))
            {
                myCommand = new SQLiteCommand(queryString, mySqlConnect);
                mySqlConnect.Open();
                myCommand.ExecuteNonQuery();
            }

            // Removes the user's alarms that are still left after the deletions by alarm input and
            // by channel.
            queryString = string.Format("DELETE FROM Alarm WHERE UserID = {0}", user.ID);
            using (SQLiteConnection mySqlConnect = new SQLiteConnection(connectString))
            {
                myCommand = new SQLiteCommand(queryString, mySqlConnect);
                mySqlConnect.Open();
                myCommand.ExecuteNonQuery();
            } 


            // Reads user.Popedom.ID, so this step throws a NullReferenceException when the user
            // has no Popedom, after all the deletions above have already run.
            queryString = string.Format("DELETE FROM Popedom WHERE ID = {0}", user.Popedom.ID);
            using (SQLiteConnection mySqlConnect = new SQLiteConnection(connectString))
            {
                myCommand = new SQLiteCommand(queryString, mySqlConnect);
                mySqlConnect.Open();
                myCommand.ExecuteNonQuery();
            }

            queryString = string.Format("DELETE FROM Device WHERE UserID = {0}", user.ID);
            using (SQLiteConnection mySqlConnect = new SQLiteConnection(connectString))
            {
                myCommand = new SQLiteCommand(queryString, mySqlConnect);
                mySqlConnect.Open();
                myCommand.ExecuteNonQuery();
            }

            // The User row goes after all the rows that carry its ID.
            queryString = string.Format("DELETE FROM User WHERE ID = {0}", user.ID);
            using (SQLiteConnection mySqlConnect = new SQLiteConnection(connectString))
            {
                myCommand = new SQLiteCommand(queryString, mySqlConnect);
                mySqlConnect.Open();
                myCommand.ExecuteNonQuery();
            }
            // Directory.Delete with the recursive flag removes the folder together with any files
            // and subfolders it still holds.
            if (Directory.Exists(user.SystemDirectory))
            {
                Directory.Delete(user.SystemDirectory, true);
            }
        }
        #endregion
        #region 本地日志
        /// <summary>
        /// Returns the logs whose StartTime falls on the given calendar day, sorted by user name,
        /// or null when the Log table is empty. When the table has rows but none on that day, the
        /// result is an empty collection instead of null.
        /// </summary>
        public static ObservableCollection<Log> GetLogs(DateTime date)
        {
            string queryString = string.Empty;
            DataTable dt = new DataTable();
            SQLiteDataAdapter sda = null;
            ObservableCollection<Log> logs = null;

            // Every row is loaded and the day is filtered in memory below, because StartTime is
            // stored as text written by DateTime.ToString.
            queryString = "SELECT * FROM Log ORDER BY UserName";
            sda = new SQLiteDataAdapter(queryString, connectString);
            sda.Fill(dt);
            // This check is the only place the collection is created, which is why an empty table
            // yields null.
            if (dt.Rows.Count != 0)
            {
                logs = new ObservableCollection<Log>();
                foreach (DataRow dr in dt.Rows)
                {
                    int id = int.Parse(dr["ID"].ToString());
                    int logType = int.Parse(dr["LogTypeID"].ToString());
                    string userName = dr["UserName"].ToString();
                    // DateTime.Parse uses the current culture, so the stored text has to parse
                    // under the culture that is active when the logs are read; text that does not
                    // parse throws.
                    DateTime startTime = DateTime.Parse(dr["StartTime"].ToString());
                    DateTime endTime = DateTime.Parse(dr["EndTime"].ToString());
                    string detail = dr["Detail"].ToString();
                    // Codes 1 to 19 map to named types in the switch below; any other code, or a
                    // code of 0, leaves the log as LogType.None.
                    LogType type = LogType.None;
                    switch (logType)
                    {
                        case 1:
                            type = LogType.DeviceConfig;
                            break;
                        case 2:
                            type = LogType.ModifyChannelName;
                            break;
                        case 3:
                            type = LogType.StartSurveillanceTaskSchedule;
                            break;
                        case 4:
                            type = LogType.StopSurveillanceTaskSchedule;
                            break;
                        case 5:
                            type = LogType.DeviceLogin;
                            break;
                        case 6:
                            type = LogType.RestartDevice;
                            break;
                        case 7:
                            type = LogType.DeviceOffLine;
                            break;
                        case 8:
                            type = LogType.DeviceLogout;
                            break;
                        case 9:
                            type = LogType.StartRecordVideoSchedule;
                            break;
                        case 10:
                            type = LogType.StopRecordVideoSchedule;
                            break;
                        case 11:
                            type = LogType.UserLogin;
                            break;
                        case 12:
                            type = LogType.UserLogout;
                            break;
                        case 13:
                            type = LogType.ModifyConfiguration;
                            break;
                        case 14:
                            type = LogType.ModifyPassword;
                            break;
                        case 15:
                            type = LogType.DynamicDetection;
                            break;
                        case 16:
                            type = LogType.VideoLoss;
                            break;
                        case 17:
                            type = LogType.VideoShading;
                            break;
                        case 18:
                            type = LogType.OutsideAlarm;
                            break;
                        case 19:
                            type = LogType.OtherAlarm;
                            break;
                    }
                    // Only year, month and day are compared, so the time of day is ignored; a log
                    // that starts at 23:59 of the given day is kept, and one that starts at 00:00
                    // of the next day is not.
                    if (startTime.Year == date.Year && startTime.Month == date.Month && startTime.Day == date.Day)
                    {
                        Log log = new Log(id, type, userName, startTime, endTime, detail);
                        // No is a running number over the kept logs only, in user-name order: if
                        // the first and third rows match the day, they get 1 and 2.
                        log.No = logs.Count + 1;
                        logs.Add(log);
                    }
                }
            }
            return logs;
        }
        /// <summary>
        /// Stores one log row; the ID column is left to the database, and the log object's ID is
        /// not read or set.
        /// </summary>
        public static void AddLog(Log log)
        {
            string comStr = string.Empty;
            // The enum value is stored as its int, which GetLogs maps back through its switch; a
            // type missing from that switch reads back as None.
            int logTypeId = (int)log.Type;
            comStr = @"INSERT INTO Log 
                (LogTypeID, UserName, StartTime, EndTime, Detail)
                VALUES 
                (@LogTypeID, @UserName, @StartTime, @EndTime, @Detail)";
            using (SQLiteConnection mySqlConnect = new SQLiteConnection(connectString))
            {
                SQLiteCommand myCommand = new SQLiteCommand(comStr, mySqlConnect);
                myCommand.Parameters.AddWithValue("@LogTypeID", logTypeId);
                // A null user name or detail is stored as an empty string, so DeleteUser's match
                // on the login name and the ToString calls in GetLogs see text.
                myCommand.Parameters.AddWithValue("@UserName", log.UserName ?? string.Empty);
                // The times are written as culture-dependent text, which GetLogs parses back with
                // DateTime.Parse under the culture active at read time.
                myCommand.Parameters.AddWithValue("@StartTime", log.StartTime.ToString());
                myCommand.Parameters.AddWithValue("@EndTime", log.EndTime.ToString());
                myCommand.Parameters.AddWithValue("@Detail", log.Detail ?? string.Empty);
                mySqlConnect.Open();
                myCommand.ExecuteNonQuery();
            } 
        }
        #endregion
        #region 巡视任务时间表管理
        /// <summary>
        /// Builds the user's patrol schedules and gives each one its task items, resolved against
        /// the tasks passed in. An empty table gives an empty collection, not null.
        /// </summary>
        public static ObservableCollection<SurveillanceSchedule> GetSurveillanceSchedules(User user, ObservableCollection<SurveillanceTask> tasks)
        {
            string queryString = string.Empty;
            DataTable dt = new DataTable();
            SQLiteDataAdapter sda = null;
            ObservableCollection<SurveillanceSchedule> schedules = new ObservableCollection<SurveillanceSchedule>();

            // The user ID is an int, so only digits are formatted into the SQL text.
            queryString = string.Format("SELECT * FROM SurveillanceSchedule WHERE UserID = {0}", user.ID);
            sda = new SQLiteDataAdapter(queryString, connectString);
            sda.Fill(dt);
            if (dt.Rows.Count != 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    int id = int.Parse(dr["ID"].ToString());
                    string name = dr["Name"].ToString();
                    int runningTypeId = int.Parse(dr["ScheduleRunningTypeID"].ToString());
                    // StartTime is also the fallback: any ScheduleRunningTypeID other than 1 or 2
                    // leaves it in place.
                    ScheduleRunningType runningType = ScheduleRunningType.StartTime;
                    switch (runningTypeId)
                    {
                        case 1:
                            runningType = ScheduleRunningType.StartTime;
                            break;
                        case 2:
                            runningType = ScheduleRunningType.RunningTime;
                            break;
                    }
                    SurveillanceSchedule schedule = new SurveillanceSchedule(id, name, runningType); 
                    // The items are attached after construction because GetSurveillanceTaskItems
                    // takes the schedule object itself along with the caller's task list.
                    schedule.SurveillanceTaskItems = GetSurveillanceTaskItems(tasks, schedule);
                    schedules.Add(schedule);
                }
            }
            return schedules;
        }
        #endregion
    }
}
