using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using System.IO;
using SurveillanceSystem.Models;
using SurveillanceSystem.Types;

namespace SurveillanceSystem.Helper
{
    static partial class SQLiteDatabaseHelper
    {
        #region 数据库
        /// <summary>
        /// Creates the database file, and its folder, from the schema compiled into the program
        /// when the file is missing. The schema also holds the admin user and the rows its first
        /// login reads. An existing file is left as it is.
        /// </summary>
        public static void CreateDatabase(string connectionString)
        {
            string path = new SQLiteConnectionStringBuilder(connectionString).DataSource;
            if (!File.Exists(path))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                string sqlString = string.Empty;
                using (StreamReader reader = new StreamReader(typeof(SQLiteDatabaseHelper).Assembly.GetManifestResourceStream("Database.sql")))
                {
                    sqlString = reader.ReadToEnd();
                }
                using (SQLiteConnection conn = new SQLiteConnection(connectionString))
                {
                    SQLiteCommand command = new SQLiteCommand(sqlString, conn);
                    conn.Open();
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Reads the ID an insert has just given its row. The insert's connection is closed by
        /// then, so last_insert_rowid() no longer knows it; the highest ID is the new row's,
        /// because AUTOINCREMENT IDs only grow.
        /// </summary>
        internal static int GetInsertedID(string tableName, string connectionString)
        {
            string sqlString = "SELECT MAX(ID) FROM " + tableName;
            using (SQLiteConnection conn = new SQLiteConnection(connectionString))
            {
                SQLiteCommand command = new SQLiteCommand(sqlString, conn);
                conn.Open();
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }

        /// <summary>
        /// The row with this ID, or null when there is none.
        /// </summary>
        private static DataRow GetRow(string tableName, int id, string connectionString)
        {
            string sqlString = "SELECT * FROM " + tableName + " WHERE ID = @ID";
            SQLiteDataAdapter selectAdapter = new SQLiteDataAdapter(sqlString, connectionString);
            selectAdapter.SelectCommand.Parameters.AddWithValue("@ID", id);
            DataTable selectTable = new DataTable();
            selectAdapter.Fill(selectTable);
            if (selectTable.Rows.Count == 0)
            {
                return null;
            }
            return selectTable.Rows[0];
        }

        /// <summary>
        /// The user's rows of a table that hangs on a device: Channel, AlarmInput or AlarmOutput.
        /// </summary>
        private static DataTable GetDeviceRows(string tableName, int userID, Device device)
        {
            string sqlString = "SELECT * FROM " + tableName + " WHERE UserID = @UserID AND DeviceID = @DeviceID";
            SQLiteDataAdapter selectAdapter = new SQLiteDataAdapter(sqlString, connectString);
            selectAdapter.SelectCommand.Parameters.AddWithValue("@UserID", userID);
            selectAdapter.SelectCommand.Parameters.AddWithValue("@DeviceID", device.ID);
            DataTable selectTable = new DataTable();
            selectAdapter.Fill(selectTable);
            return selectTable;
        }

        private static int GetInsertedSurveillanceScheduleID()
        {
            return GetInsertedID("SurveillanceSchedule", connectString);
        }

        private static int GetInsertedSurveillanceTaskItemID()
        {
            return GetInsertedID("SurveillanceTaskItem", connectString);
        }

        private static int GetInsertedSurveillanceTaskID()
        {
            return GetInsertedID("SurveillanceTask", connectString);
        }

        private static int GetInsertedSurveillanceItemID()
        {
            return GetInsertedID("SurveillanceItem", connectString);
        }

        private static int GetInsertedLinkageAlarmRuleID()
        {
            return GetInsertedID("LinkageAlarmRule", connectString);
        }

        private static int GetInsertedAlarmRuleID()
        {
            return GetInsertedID("AlarmRule", connectString);
        }

        private static int GetInsertedAlarmTypeAlarmRuleID()
        {
            return GetInsertedID("AlarmTypeAlarmRule", connectString);
        }

        private static int GetInsertedAlarmID()
        {
            return GetInsertedID("Alarm", connectString);
        }

        private static int GetInsertedCruiseID()
        {
            return GetInsertedID("Cruise", connectString);
        }

        private static int GetInsertedCruiseItemID()
        {
            return GetInsertedID("CruiseItem", connectString);
        }

        private static int GetInsertedVideoProgramID()
        {
            return GetInsertedID("VideoProgram", connectString);
        }

        private static int GetInsertedMapItemID()
        {
            return GetInsertedID("MapItem", connectString);
        }

        private static int GetInsertedMapID()
        {
            return GetInsertedID("Map", connectString);
        }

        private static int GetInsertedArmingProgramID()
        {
            return GetInsertedID("ArmingProgram", connectString);
        }

        private static int GetInsertedScheduleTemplateID()
        {
            return GetInsertedID("ScheduleTemplate", connectString);
        }

        private static int GetInsertedPeriodID()
        {
            return GetInsertedID("Period", connectString);
        }

        private static int GetInsertedOptionID()
        {
            return GetInsertedID("Option", connectString);
        }
        #endregion

        #region 设备管理
        /// <summary>
        /// The user's devices, each with the channels, alarm inputs and alarm outputs stored for
        /// it, so that tasks and programs find them before the device is connected. Where none are
        /// stored the list stays null, and GetAllChannels creates them once the device is
        /// connected. An empty collection, never null, when the user has no devices.
        /// </summary>
        public static ObservableCollection<Device> GetDevices(User user)
        {
            string sqlString = "SELECT * FROM Device WHERE UserID = @UserID";
            SQLiteDataAdapter selectAdapter = new SQLiteDataAdapter(sqlString, connectString);
            selectAdapter.SelectCommand.Parameters.AddWithValue("@UserID", user.ID);
            DataTable selectTable = new DataTable();
            selectAdapter.Fill(selectTable);

            ObservableCollection<Device> devices = new ObservableCollection<Device>();
            foreach (DataRow row in selectTable.Rows)
            {
                Device device = GetDevice(row);
                device.Channels = GetDeviceChannels(user.ID, device);
                device.AlarmInputs = GetDeviceAlarmInputs(user.ID, device);
                device.AlarmOutputs = GetDeviceAlarmOutputs(user.ID, device);
                devices.Add(device);
            }
            return devices;
        }

        /// <summary>
        /// The device alone, without its channels; null when no device has this ID.
        /// </summary>
        public static Device GetDevice(int id)
        {
            return GetDevice(id, connectString);
        }

        internal static Device GetDevice(int id, string connectionString)
        {
            DataRow row = GetRow("Device", id, connectionString);
            if (row == null)
            {
                return null;
            }
            return GetDevice(row);
        }

        /// <summary>
        /// The login style is stored as the text the device shows for it, which the constructor
        /// compares with String_Normal_Login.
        /// </summary>
        private static Device GetDevice(DataRow row)
        {
            int id = int.Parse(row["ID"].ToString());
            int userID = int.Parse(row["UserID"].ToString());
            Manufacturers manufacturers = (Manufacturers)int.Parse(row["Manufacturers"].ToString());
            string name = row["Name"].ToString();
            string description = row["Description"].ToString();
            string ip = row["IP"].ToString();
            int port = int.Parse(row["Port"].ToString());
            string userName = row["UserName"].ToString();
            string password = row["Password"].ToString();
            string mac = row["Mac"].ToString();
            string loginStyle = row["LoginStyle"].ToString();
            string setServerAddr = row["SetServerAddr"].ToString();
            string setLoginDNS = row["SetLoginDNS"].ToString();
            int dnsPort = int.Parse(row["DNSPort"].ToString());
            string dnsPassword = row["DNSPassword"].ToString();
            bool isSetServer = Convert.ToBoolean(row["IsSetServer"].ToString());

            return new Device(id, userID, manufacturers, name, description, ip, port, userName, password,
                mac, loginStyle, setServerAddr, setLoginDNS, dnsPort, dnsPassword, isSetServer);
        }

        /// <summary>
        /// Stores the device row only and gives the device its new ID; channels and alarm ports
        /// are added by GetAllChannels once the device is connected.
        /// </summary>
        public static void AddDevice(Device device)
        {
            AddDevice(device, connectString);
        }

        internal static void AddDevice(Device device, string connectionString)
        {
            string sqlString = @"INSERT INTO Device
                (UserID, Manufacturers, Name, Description, IP, Port, UserName, Password, Mac, LoginStyle,
                SetServerAddr, SetLoginDNS, DNSPort, DNSPassword, IsSetServer)
                VALUES
                (@UserID, @Manufacturers, @Name, @Description, @IP, @Port, @UserName, @Password, @Mac, @LoginStyle,
                @SetServerAddr, @SetLoginDNS, @DNSPort, @DNSPassword, @IsSetServer)";
            ExecuteDeviceCommand(sqlString, device, connectionString);
            device.ID = GetInsertedID("Device", connectionString);
        }

        public static void UpdateDevice(Device device)
        {
            string sqlString = @"UPDATE Device SET
                UserID = @UserID, Manufacturers = @Manufacturers, Name = @Name, Description = @Description, IP = @IP,
                Port = @Port, UserName = @UserName, Password = @Password, Mac = @Mac, LoginStyle = @LoginStyle,
                SetServerAddr = @SetServerAddr, SetLoginDNS = @SetLoginDNS, DNSPort = @DNSPort, DNSPassword = @DNSPassword,
                IsSetServer = @IsSetServer
                WHERE ID = @ID";
            ExecuteDeviceCommand(sqlString, device, connectString);
        }

        private static void ExecuteDeviceCommand(string sqlString, Device device, string connectionString)
        {
            using (SQLiteConnection conn = new SQLiteConnection(connectionString))
            {
                SQLiteCommand command = new SQLiteCommand(sqlString, conn);
                command.Parameters.AddWithValue("@UserID", device.UserID);
                command.Parameters.AddWithValue("@Manufacturers", (int)device.Manufacturers);
                command.Parameters.AddWithValue("@Name", device.Name);
                command.Parameters.AddWithValue("@Description", device.Description);
                command.Parameters.AddWithValue("@IP", device.IP);
                command.Parameters.AddWithValue("@Port", device.Port);
                command.Parameters.AddWithValue("@UserName", device.UserName);
                command.Parameters.AddWithValue("@Password", device.Password);
                command.Parameters.AddWithValue("@Mac", device.Mac);
                command.Parameters.AddWithValue("@LoginStyle", device.SLoginStyle);
                command.Parameters.AddWithValue("@SetServerAddr", device.SetServerAddr);
                command.Parameters.AddWithValue("@SetLoginDNS", device.SetLoginDNS);
                command.Parameters.AddWithValue("@DNSPort", device.DNSPort);
                command.Parameters.AddWithValue("@DNSPassword", device.DNSPassword);
                command.Parameters.AddWithValue("@IsSetServer", device.IsSetServer.ToString());
                command.Parameters.AddWithValue("@ID", device.ID);
                conn.Open();
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Removes the device and what hangs on it, as DeleteUser does for a user: the map markers,
        /// alarms, linkage rules, patrol items and programs of its channels and alarm inputs, those
        /// channels, alarm inputs and alarm outputs, and the linkage rules that play on it. The
        /// rows found through the device's channels and alarm inputs go before those.
        /// </summary>
        public static void DeleteDevice(Device device)
        {
            DeleteDevice(device, connectString);
        }

        internal static void DeleteDevice(Device device, string connectionString)
        {
            string sqlString = @"
                DELETE FROM MapItem WHERE MapItemTypeID = @ChannelType AND ItemID IN (SELECT ID FROM Channel WHERE DeviceID = @DeviceID);
                DELETE FROM MapItem WHERE MapItemTypeID = @AlarmInputType AND ItemID IN (SELECT ID FROM AlarmInput WHERE DeviceID = @DeviceID);
                DELETE FROM LinkageAlarmRule WHERE LinkageDeviceID = @DeviceID
                    OR AlarmChannelID IN (SELECT ID FROM Channel WHERE DeviceID = @DeviceID)
                    OR AlarmAlarmInputID IN (SELECT ID FROM AlarmInput WHERE DeviceID = @DeviceID);
                DELETE FROM VideoProgram WHERE ChannelID IN (SELECT ID FROM Channel WHERE DeviceID = @DeviceID);
                DELETE FROM ArmingProgram WHERE ChannelID IN (SELECT ID FROM Channel WHERE DeviceID = @DeviceID)
                    OR AlarmInputID IN (SELECT ID FROM AlarmInput WHERE DeviceID = @DeviceID);
                DELETE FROM SurveillanceItem WHERE DeviceID = @DeviceID;
                DELETE FROM Alarm WHERE DeviceID = @DeviceID;
                DELETE FROM Channel WHERE DeviceID = @DeviceID;
                DELETE FROM AlarmInput WHERE DeviceID = @DeviceID;
                DELETE FROM AlarmOutput WHERE DeviceID = @DeviceID;
                DELETE FROM Device WHERE ID = @DeviceID";
            using (SQLiteConnection conn = new SQLiteConnection(connectionString))
            {
                SQLiteCommand command = new SQLiteCommand(sqlString, conn);
                command.Parameters.AddWithValue("@DeviceID", device.ID);
                command.Parameters.AddWithValue("@ChannelType", (int)MapItemType.Channel);
                command.Parameters.AddWithValue("@AlarmInputType", (int)MapItemType.AlarmInput);
                conn.Open();
                command.ExecuteNonQuery();
            }
        }
        #endregion

        #region 通道管理
        /// <summary>
        /// A channel on its own, for its name: its device is read with it, its programs and
        /// linkage rules are not. Null when no channel has this ID.
        /// </summary>
        public static Channel GetChannel(int id)
        {
            return GetChannel(id, connectString);
        }

        internal static Channel GetChannel(int id, string connectionString)
        {
            DataRow row = GetRow("Channel", id, connectionString);
            if (row == null)
            {
                return null;
            }
            return GetChannel(row, GetDevice(int.Parse(row["DeviceID"].ToString()), connectionString));
        }

        /// <summary>
        /// The code stream type is stored as its enum value.
        /// </summary>
        private static Channel GetChannel(DataRow row, Device parent)
        {
            int id = int.Parse(row["ID"].ToString());
            int userID = int.Parse(row["UserID"].ToString());
            int no = int.Parse(row["No"].ToString());
            string name = row["Name"].ToString();
            CodeStreamType codeStreamType = (CodeStreamType)int.Parse(row["CodeStreamTypeID"].ToString());
            bool isDynamicDetectionArming = Convert.ToBoolean(row["IsDynamicDetectionArming"].ToString());
            bool isVideoLossArming = Convert.ToBoolean(row["IsVideoLossArming"].ToString());
            bool isVideoShadingArming = Convert.ToBoolean(row["IsVideoShadingArming"].ToString());
            bool enableAlarmInfoOutput = Convert.ToBoolean(row["EnableAlarmInfoOutput"].ToString());
            string additionalInfo = row["AdditionalInfo"].ToString();

            return new Channel(parent, id, userID, no, name, codeStreamType, isDynamicDetectionArming, isVideoLossArming,
                isVideoShadingArming, enableAlarmInfoOutput, additionalInfo);
        }

        /// <summary>
        /// The device's channels with their video program, arming program and linkage rules, in
        /// the order they were added. Null, not an empty collection, when none are stored: the
        /// device then creates its default channels.
        /// </summary>
        public static ObservableCollection<Channel> GetDeviceChannels(int userID, Device device)
        {
            DataTable selectTable = GetDeviceRows("Channel", userID, device);
            if (selectTable.Rows.Count == 0)
            {
                return null;
            }
            ObservableCollection<Channel> channels = new ObservableCollection<Channel>();
            foreach (DataRow row in selectTable.Rows)
            {
                Channel channel = GetChannel(row, device);
                GetVideoProgram(channel);
                GetArmingProgram(channel);
                GetLinkageAlarmRules(channel);
                channels.Add(channel);
            }
            return channels;
        }

        /// <summary>
        /// Stores the channel under its device and gives it the video program and arming program
        /// that the config windows later only update: no recording (EmptyTemplate) and armed all
        /// day (AllDayTemplate) on every day. The channel gets its new ID, also as its map item ID.
        /// </summary>
        public static void AddChannel(Channel channel)
        {
            string sqlString = @"INSERT INTO Channel
                (UserID, DeviceID, No, Name, CodeStreamTypeID, IsDynamicDetectionArming, IsVideoLossArming,
                IsVideoShadingArming, EnableAlarmInfoOutput, AdditionalInfo)
                VALUES
                (@UserID, @DeviceID, @No, @Name, @CodeStreamTypeID, @IsDynamicDetectionArming, @IsVideoLossArming,
                @IsVideoShadingArming, @EnableAlarmInfoOutput, @AdditionalInfo)";
            ExecuteChannelCommand(sqlString, channel);
            channel.ID = GetInsertedID("Channel", connectString);
            channel.ItemID = channel.ID;

            ScheduleTemplate emptyTemplate = GetEmptyTemplate(channel.UserID);
            channel.MyVideoProgram = new VideoProgram(-1, channel.ID, emptyTemplate, emptyTemplate, emptyTemplate,
                emptyTemplate, emptyTemplate, emptyTemplate, emptyTemplate);
            AddVideoProgram(channel.MyVideoProgram);

            ScheduleTemplate allDayTemplate = GetAllDayTemplate(channel.UserID);
            channel.MyArmingProgram = new ArmingProgram(-1, channel.ID, -1, allDayTemplate, allDayTemplate, allDayTemplate,
                allDayTemplate, allDayTemplate, allDayTemplate, allDayTemplate);
            AddArmingProgram(channel.MyArmingProgram);
        }

        /// <summary>
        /// The channel stays on its device and keeps its number; the rest is written.
        /// </summary>
        public static void UpdateChannel(Channel channel)
        {
            string sqlString = @"UPDATE Channel SET
                Name = @Name, CodeStreamTypeID = @CodeStreamTypeID, IsDynamicDetectionArming = @IsDynamicDetectionArming,
                IsVideoLossArming = @IsVideoLossArming, IsVideoShadingArming = @IsVideoShadingArming,
                EnableAlarmInfoOutput = @EnableAlarmInfoOutput, AdditionalInfo = @AdditionalInfo
                WHERE ID = @ID";
            ExecuteChannelCommand(sqlString, channel);
        }

        private static void ExecuteChannelCommand(string sqlString, Channel channel)
        {
            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand(sqlString, conn);
                command.Parameters.AddWithValue("@UserID", channel.UserID);
                command.Parameters.AddWithValue("@DeviceID", channel.Parent.ID);
                command.Parameters.AddWithValue("@No", channel.No);
                command.Parameters.AddWithValue("@Name", channel.Name);
                command.Parameters.AddWithValue("@CodeStreamTypeID", (int)channel.CodeStreamType);
                command.Parameters.AddWithValue("@IsDynamicDetectionArming", channel.IsDynamicDetectionArming.ToString());
                command.Parameters.AddWithValue("@IsVideoLossArming", channel.IsVideoLossArming.ToString());
                command.Parameters.AddWithValue("@IsVideoShadingArming", channel.IsVideoShadingArming.ToString());
                command.Parameters.AddWithValue("@EnableAlarmInfoOutput", channel.EnableAlarmInfoOutput.ToString());
                command.Parameters.AddWithValue("@AdditionalInfo", channel.AdditionalInfo);
                command.Parameters.AddWithValue("@ID", channel.ID);
                conn.Open();
                command.ExecuteNonQuery();
            }
        }
        #endregion

        #region 报警输入输出管理
        /// <summary>
        /// An alarm input on its own, with its device; null when none has this ID.
        /// </summary>
        public static AlarmInput GetAlarmInput(int id)
        {
            return GetAlarmInput(id, connectString);
        }

        internal static AlarmInput GetAlarmInput(int id, string connectionString)
        {
            DataRow row = GetRow("AlarmInput", id, connectionString);
            if (row == null)
            {
                return null;
            }
            return GetAlarmInput(row, GetDevice(int.Parse(row["DeviceID"].ToString()), connectionString));
        }

        private static AlarmInput GetAlarmInput(DataRow row, Device parent)
        {
            int id = int.Parse(row["ID"].ToString());
            int userID = int.Parse(row["UserID"].ToString());
            string name = row["Name"].ToString();
            int no = int.Parse(row["No"].ToString());
            bool isArming = Convert.ToBoolean(row["IsArming"].ToString());
            bool enableAlarmInfoOutput = Convert.ToBoolean(row["EnableAlarmInfoOutput"].ToString());
            string additionalInfo = row["AdditionalInfo"].ToString();

            return new AlarmInput(parent, id, userID, name, no, isArming, enableAlarmInfoOutput, additionalInfo);
        }

        /// <summary>
        /// The device's alarm inputs with their arming program and linkage rules. Null when none
        /// are stored, like GetDeviceChannels.
        /// </summary>
        public static ObservableCollection<AlarmInput> GetDeviceAlarmInputs(int userID, Device device)
        {
            DataTable selectTable = GetDeviceRows("AlarmInput", userID, device);
            if (selectTable.Rows.Count == 0)
            {
                return null;
            }
            ObservableCollection<AlarmInput> alarmInputs = new ObservableCollection<AlarmInput>();
            foreach (DataRow row in selectTable.Rows)
            {
                AlarmInput alarmInput = GetAlarmInput(row, device);
                GetArmingProgram(alarmInput);
                GetLinkageAlarmRules(alarmInput);
                alarmInputs.Add(alarmInput);
            }
            return alarmInputs;
        }

        /// <summary>
        /// Stores the alarm input under its device with an arming program that is armed all day
        /// (AllDayTemplate) on every day. It gets its new ID, also as its map item ID.
        /// </summary>
        public static void AddAlarmInput(AlarmInput alarmInput)
        {
            string sqlString = @"INSERT INTO AlarmInput
                (UserID, DeviceID, Name, No, IsArming, EnableAlarmInfoOutput, AdditionalInfo)
                VALUES
                (@UserID, @DeviceID, @Name, @No, @IsArming, @EnableAlarmInfoOutput, @AdditionalInfo)";
            ExecuteAlarmInputCommand(sqlString, alarmInput);
            alarmInput.ID = GetInsertedID("AlarmInput", connectString);
            alarmInput.ItemID = alarmInput.ID;

            ScheduleTemplate allDayTemplate = GetAllDayTemplate(alarmInput.UserID);
            alarmInput.MyArmingProgram = new ArmingProgram(-1, -1, alarmInput.ID, allDayTemplate, allDayTemplate, allDayTemplate,
                allDayTemplate, allDayTemplate, allDayTemplate, allDayTemplate);
            AddArmingProgram(alarmInput.MyArmingProgram);
        }

        /// <summary>
        /// The alarm input stays on its device and keeps its number; the rest is written.
        /// </summary>
        public static void UpdateAlarmInput(AlarmInput alarmInput)
        {
            string sqlString = @"UPDATE AlarmInput SET
                Name = @Name, IsArming = @IsArming, EnableAlarmInfoOutput = @EnableAlarmInfoOutput, AdditionalInfo = @AdditionalInfo
                WHERE ID = @ID";
            ExecuteAlarmInputCommand(sqlString, alarmInput);
        }

        private static void ExecuteAlarmInputCommand(string sqlString, AlarmInput alarmInput)
        {
            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand(sqlString, conn);
                command.Parameters.AddWithValue("@UserID", alarmInput.UserID);
                command.Parameters.AddWithValue("@DeviceID", alarmInput.Parent.ID);
                command.Parameters.AddWithValue("@Name", alarmInput.Name);
                command.Parameters.AddWithValue("@No", alarmInput.No);
                command.Parameters.AddWithValue("@IsArming", alarmInput.IsArming.ToString());
                command.Parameters.AddWithValue("@EnableAlarmInfoOutput", alarmInput.EnableAlarmInfoOutput.ToString());
                command.Parameters.AddWithValue("@AdditionalInfo", alarmInput.AdditionalInfo);
                command.Parameters.AddWithValue("@ID", alarmInput.ID);
                conn.Open();
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The device's alarm outputs; null when none are stored, like GetDeviceChannels.
        /// </summary>
        public static ObservableCollection<AlarmOutput> GetDeviceAlarmOutputs(int userID, Device device)
        {
            DataTable selectTable = GetDeviceRows("AlarmOutput", userID, device);
            if (selectTable.Rows.Count == 0)
            {
                return null;
            }
            ObservableCollection<AlarmOutput> alarmOutputs = new ObservableCollection<AlarmOutput>();
            foreach (DataRow row in selectTable.Rows)
            {
                int id = int.Parse(row["ID"].ToString());
                string name = row["Name"].ToString();
                bool isArming = Convert.ToBoolean(row["IsArming"].ToString());
                alarmOutputs.Add(new AlarmOutput(device, id, userID, name, isArming));
            }
            return alarmOutputs;
        }

        public static void AddAlarmOutput(AlarmOutput alarmOutput)
        {
            string sqlString = @"INSERT INTO AlarmOutput
                (UserID, DeviceID, Name, IsArming)
                VALUES
                (@UserID, @DeviceID, @Name, @IsArming)";
            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand(sqlString, conn);
                command.Parameters.AddWithValue("@UserID", alarmOutput.UserID);
                command.Parameters.AddWithValue("@DeviceID", alarmOutput.Parent.ID);
                command.Parameters.AddWithValue("@Name", alarmOutput.Name);
                command.Parameters.AddWithValue("@IsArming", alarmOutput.IsArming.ToString());
                conn.Open();
                command.ExecuteNonQuery();
            }
            alarmOutput.ID = GetInsertedID("AlarmOutput", connectString);
        }
        #endregion
    }
}
