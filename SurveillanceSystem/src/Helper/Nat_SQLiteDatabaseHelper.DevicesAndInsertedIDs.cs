/*
 * Forwards user, device, channel and alarm-input access, plus inserted-ID queries, to
 * SQLiteDatabaseHelper's overloads that take a connection string. Every call passes this class's
 * connectString, so the shared helper code runs against the database it names. Each method adds
 * nothing beyond choosing that connection string and, for the ID queries, the table name.
 */
using SurveillanceSystem.Models;

namespace SurveillanceSystem.Helper
{
    /// <summary>
    /// The same reads and writes as SQLiteDatabaseHelper's, on DatabaseTmp.db.
    /// </summary>
    static partial class Nat_SQLiteDatabaseHelper
    {
        #region User
        /// <summary>
        /// The simple login's lookup: the user and its Popedom from DatabaseTmp.db, its Option
        /// from Database.db, where the main window keeps everything else under the same user ID.
        /// </summary>
        public static User GetUser(string loginName)
        {
            return SQLiteDatabaseHelper.GetUser(loginName, connectString);
        }
        #endregion

        #region Device
        /// <summary>
        /// Behaviour for an id with no row is whatever SQLiteDatabaseHelper.GetDevice does with it;
        /// this wrapper adds no check.
        /// </summary>
        private static Device GetDevice(int id)
        {
            return SQLiteDatabaseHelper.GetDevice(id, connectString);
        }

        public static void AddDevice(Device device)
        {
            // The row goes only to the database connectString names; a device wanted in both
            // databases has to be added through both helpers.
            SQLiteDatabaseHelper.AddDevice(device, connectString);
        }

        public static void DeleteDevice(Device device)
        {
            // Removes the device only from the database connectString names.
            SQLiteDatabaseHelper.DeleteDevice(device, connectString);
        }

        private static Channel GetChannel(int id)
        {
            return SQLiteDatabaseHelper.GetChannel(id, connectString);
        }

        private static AlarmInput GetAlarmInput(int id)
        {
            return SQLiteDatabaseHelper.GetAlarmInput(id, connectString);
        }
        #endregion

        #region Inserted IDs
        private static int GetInsertedSurveillanceScheduleID()
        {
            // Each of these wrappers differs only in the table name string handed to
            // GetInsertedID. The name has to match the table exactly, and a misspelling is not
            // caught by the compiler.
            return SQLiteDatabaseHelper.GetInsertedID("SurveillanceSchedule", connectString);
        }

        private static int GetInsertedSurveillanceTaskItemID()
        {
            return SQLiteDatabaseHelper.GetInsertedID("SurveillanceTaskItem", connectString);
        }

        private static int GetInsertedSurveillanceTaskID()
        {
            return SQLiteDatabaseHelper.GetInsertedID("SurveillanceTask", connectString);
        }

        private static int GetInsertedSurveillanceItemID()
        {
            return SQLiteDatabaseHelper.GetInsertedID("SurveillanceItem", connectString);
        }

        private static int GetInsertedLinkageAlarmRuleID()
        {
            return SQLiteDatabaseHelper.GetInsertedID("LinkageAlarmRule", connectString);
        }

        private static int GetInsertedAlarmRuleID()
        {
            return SQLiteDatabaseHelper.GetInsertedID("AlarmRule", connectString);
        }

        private static int GetInsertedAlarmTypeAlarmRuleID()
        {
            return SQLiteDatabaseHelper.GetInsertedID("AlarmTypeAlarmRule", connectString);
        }

        private static int GetInsertedAlarmID()
        {
            return SQLiteDatabaseHelper.GetInsertedID("Alarm", connectString);
        }

        private static int GetInsertedCruiseID()
        {
            return SQLiteDatabaseHelper.GetInsertedID("Cruise", connectString);
        }

        private static int GetInsertedCruiseItemID()
        {
            return SQLiteDatabaseHelper.GetInsertedID("CruiseItem", connectString);
        }

        private static int GetInsertedVideoProgramID()
        {
            return SQLiteDatabaseHelper.GetInsertedID("VideoProgram", connectString);
        }

        private static int GetInsertedMapItemID()
        {
            return SQLiteDatabaseHelper.GetInsertedID("MapItem", connectString);
        }

        private static int GetInsertedMapID()
        {
            return SQLiteDatabaseHelper.GetInsertedID("Map", connectString);
        }
        #endregion
    }
}
