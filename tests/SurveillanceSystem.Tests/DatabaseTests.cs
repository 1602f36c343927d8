/*
 * Tests the two SQLite helper classes against temporary database files. The constructor saves both
 * static connectString fields and points them at a new temp folder. It then builds Database.db and
 * DatabaseTmp.db there with CreateDatabase. Dispose restores the saved strings and deletes the
 * folder. Because connectString is static, every helper call in a test reaches these files and not
 * the program's own. TemplateNames reads ScheduleTemplate directly, so the tests can check what
 * the helpers wrote without going through them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.IO;
using SurveillanceSystem.Helper;
using SurveillanceSystem.Models;
using SurveillanceSystem.Types;
using Xunit;

namespace SurveillanceSystem.Tests
{
    /// <summary>
    /// Each test gets its own Database.db and DatabaseTmp.db, created from the schema as the
    /// program's start creates them.
    /// </summary>
    public class DatabaseTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own folder.
        /// </summary>
        private readonly string folder;
        /// <summary>
        /// Kept so Dispose can put the helpers back as they were.
        /// </summary>
        private readonly string savedConnectString;
        private readonly string savedNatConnectString;

        public DatabaseTests()
        {
            // The "N" format gives 32 hex digits with no dashes, so each folder name is unique.
            folder = Path.Combine(Path.GetTempPath(), "DatabaseTests-" + Guid.NewGuid().ToString("N"));
            savedConnectString = SQLiteDatabaseHelper.connectString;
            savedNatConnectString = Nat_SQLiteDatabaseHelper.connectString;
            SQLiteDatabaseHelper.connectString = "Data Source=" + Path.Combine(folder, "Database.db");
            Nat_SQLiteDatabaseHelper.connectString = "Data Source=" + Path.Combine(folder, "DatabaseTmp.db");
            // Both files come from the same CreateDatabase call and differ only in their connect
            // string.
            SQLiteDatabaseHelper.CreateDatabase(SQLiteDatabaseHelper.connectString);
            SQLiteDatabaseHelper.CreateDatabase(Nat_SQLiteDatabaseHelper.connectString);
        }

        public void Dispose()
        {
            SQLiteDatabaseHelper.connectString = savedConnectString;
            Nat_SQLiteDatabaseHelper.connectString = savedNatConnectString;
            // The recursive delete removes the database files and any user folders a test created
            // under this folder.
            Directory.Delete(folder, true);
        }

        private static List<string> TemplateNames(int userID)
        {
            List<string> names = new List<string>();
            using (SQLiteConnection conn = new SQLiteConnection(SQLiteDatabaseHelper.connectString))
            {
                // Ordering by ID returns names in insertion order, so a list of names can be
                // compared exactly.
                SQLiteCommand command = new SQLiteCommand("SELECT Name FROM ScheduleTemplate WHERE UserID = @UserID ORDER BY ID", conn);
                command.Parameters.AddWithValue("@UserID", userID);
                conn.Open();
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        names.Add(reader.GetString(0));
                    }
                }
            }
            return names;
        }

        [Fact]
        public void LoginFindsTheAdminInBothFilesUnderOneIDWithItsPasswordAndRights()
        {
            // The created schema already holds an admin in each file, as the assertions below
            // require.
            User user = SQLiteDatabaseHelper.GetUser("admin");
            User natUser = Nat_SQLiteDatabaseHelper.GetUser("admin");

            Assert.Equal("admin", user.Password);
            Assert.Equal("admin", natUser.Password);
            // The two files must agree on the admin's ID, since the login can come from either.
            Assert.Equal(user.ID, natUser.ID);
            Assert.True(user.Popedom.RecordVideoConfig && user.Popedom.AlarmConfig && user.Popedom.DeviceConfig);
            Assert.True(natUser.Popedom.UserConfig);
            // The simple login's user must carry the Option the main window saves in Database.db.
            Assert.Equal(user.MyOption.ID, natUser.MyOption.ID);
            // An unknown login name yields null, not an exception.
            Assert.Null(SQLiteDatabaseHelper.GetUser("nobody"));
        }

        [Fact]
        public void AddedUpdatedAndDeletedUserTakesItsTemplatesAndLogsAlong()
        {
            User user = new User();
            user.LoginName = "operator";
            user.Password = "secret";
            user.Popedom.MapConfig = true;
            SQLiteDatabaseHelper.AddUser(user);

            User stored = SQLiteDatabaseHelper.GetUser("operator");
            // AddUser writes the new row's ID back into the object it was given; this assertion
            // relies on that.
            Assert.Equal(user.ID, stored.ID);
            Assert.Equal("secret", stored.Password);
            Assert.True(stored.Popedom.MapConfig);
            Assert.False(stored.Popedom.UserConfig);
            // Adding a user also creates two schedule templates for them, in this order.
            Assert.Equal(new List<string> { "EmptyTemplate", "AllDayTemplate" }, TemplateNames(user.ID));

            // The user manager edits a copy, which does not carry the face style.
            SQLiteDatabaseHelper.UpdateUserFaceStyle(stored.MyOption, (int)FaceStyleEnum.SELECT_FACESTYLE_YELLOW);
            User edited = new User(stored);
            edited.LoginName = "supervisor";
            edited.Popedom.UserConfig = true;
            // UpdateUser takes the edited copy and the stored original. The old name must
            // disappear, and the face style must survive even though the copy lacks it.
            SQLiteDatabaseHelper.UpdateUser(edited, stored);

            Assert.Null(SQLiteDatabaseHelper.GetUser("operator"));
            User updated = SQLiteDatabaseHelper.GetUser("supervisor");
            Assert.True(updated.Popedom.UserConfig);
            Assert.Equal(FaceStyleEnum.SELECT_FACESTYLE_YELLOW, updated.FaceStyleNo);

            // Logs are built with ID -1 before insert; one belongs to the user about to be
            // deleted, and one to admin.
            SQLiteDatabaseHelper.AddLog(new Log(-1, LogType.UserLogin, "supervisor", DateTime.Now, DateTime.Now, string.Empty));
            SQLiteDatabaseHelper.AddLog(new Log(-1, LogType.UserLogin, "admin", DateTime.Now, DateTime.Now, string.Empty));
            // The user's folder still holds a file of theirs.
            updated.SystemDirectory = Path.Combine(folder, "supervisor");
            Directory.CreateDirectory(updated.SystemDirectory);
            File.WriteAllText(Path.Combine(updated.SystemDirectory, "picture.bmp"), string.Empty);
            // Deleting must remove the non-empty user folder and the user's templates and logs,
            // and leave admin's log.
            SQLiteDatabaseHelper.DeleteUser(updated);

            Assert.Null(SQLiteDatabaseHelper.GetUser("supervisor"));
            Assert.False(Directory.Exists(updated.SystemDirectory));
            Assert.Empty(TemplateNames(user.ID));
            ObservableCollection<Log> logs = SQLiteDatabaseHelper.GetLogs(DateTime.Now);
            Assert.Equal("admin", Assert.Single(logs).UserName);
        }

        [Fact]
        public void LoginLogIsReadBackOnItsDay()
        {
            DateTime loginTime = DateTime.Now;
            SQLiteDatabaseHelper.AddLog(new Log(-1, LogType.UserLogin, "admin", loginTime, loginTime, string.Empty));

            Log log = Assert.Single(SQLiteDatabaseHelper.GetLogs(loginTime));
            Assert.Equal(LogType.UserLogin, log.Type);
            Assert.Equal("admin", log.UserName);
            // GetLogs returns only the given day's entries, so the next day is empty.
            Assert.Empty(SQLiteDatabaseHelper.GetLogs(loginTime.AddDays(1)));
        }

        [Fact]
        public void CruiseStepsAreSavedAndReadBack()
        {
            User user = SQLiteDatabaseHelper.GetUser("admin");
            Cruise cruise = SQLiteDatabaseHelper.GetCruises(user)[0];
            // A route made at the first login has no steps yet; the cruise dialog edits a copy.
            Assert.Empty(new Cruise(cruise).CruiseItems);
            // Both new steps use ID -1 and point back at this route.
            cruise.CruiseItems = new ObservableCollection<CruiseItem>
            {
                new CruiseItem(cruise, -1, 3, 10, 1),
                new CruiseItem(cruise, -1, 5, 20, 2)
            };
            // The stored steps are replaced by deleting the route's steps and then adding the
            // in-memory list.
            SQLiteDatabaseHelper.DeleteCruiseItems(cruise);
            SQLiteDatabaseHelper.AddCruiseItems(cruise);

            ObservableCollection<Cruise> cruises = SQLiteDatabaseHelper.GetCruises(user);
            // Admin has eight routes, and saving steps must not add or reorder any of them.
            Assert.Equal(8, cruises.Count);
            Assert.Equal(cruise.ID, cruises[0].ID);
            // Steps come back in the order they were added, with their preset points and
            // durations.
            Assert.Equal(new[] { 3, 5 }, new[] { cruises[0].CruiseItems[0].PresetPoint, cruises[0].CruiseItems[1].PresetPoint });
            Assert.Equal(new[] { 10, 20 }, new[] { cruises[0].CruiseItems[0].Duration, cruises[0].CruiseItems[1].Duration });
        }

        [Fact]
        public void DatabaseIsCreatedOnlyWhereTheFileIsMissing()
        {
            // This folder does not exist yet, so CreateDatabase has to create it along with the
            // file.
            string connectString = "Data Source=" + Path.Combine(folder, "TALDAREN", "Database.db");
            SQLiteDatabaseHelper.CreateDatabase(connectString);
            SQLiteDatabaseHelper.connectString = connectString;
            User user = new User();
            user.LoginName = "operator";
            SQLiteDatabaseHelper.AddUser(user);

            // A second call on an existing file must keep its data, so the user added above is
            // still found.
            SQLiteDatabaseHelper.CreateDatabase(connectString);

            Assert.NotNull(SQLiteDatabaseHelper.GetUser("operator"));
            // The all-day template's first period must run to 24:00 for "now" to fall inside it.
            Period allDay;
            using (SQLiteConnection conn = new SQLiteConnection(connectString))
            {
                SQLiteCommand command = new SQLiteCommand("SELECT PeriodID1 FROM ScheduleTemplate WHERE Name = 'AllDayTemplate'", conn);
                conn.Open();
                // ExecuteScalar returns an object, so the stored period ID is converted before
                // GetPeriod reads it.
                allDay = SQLiteDatabaseHelper.GetPeriod(Convert.ToInt32(command.ExecuteScalar()));
            }
            Assert.Equal(new[] { 0, 0, 24, 0 }, new[] { allDay.StartHour, allDay.StartMinute, allDay.EndHour, allDay.EndMinute });
        }

        [Fact]
        public void InsertsReadBackTheIDOfTheirOwnRow()
        {
            Period first = new Period(1);
            SQLiteDatabaseHelper.AddPeriod(first);
            // Deleting the first row before the next insert checks that the new ID is greater than
            // the deleted one.
            SQLiteDatabaseHelper.DeletePeriod(first);
            Period second = new Period(1);
            second.EndHour = 8;
            SQLiteDatabaseHelper.AddPeriod(second);

            Assert.True(second.ID > first.ID);
            // Reading EndHour 8 through the returned ID shows it belongs to the row just inserted.
            Assert.Equal(8, SQLiteDatabaseHelper.GetPeriod(second.ID).EndHour);

            // Each class reads the IDs back from its own file.
            User user = SQLiteDatabaseHelper.GetUser("admin");
            // Reading Database.db first checks that the second class does not reuse IDs from it:
            // DatabaseTmp.db's routes must still read 1 to 8.
            SQLiteDatabaseHelper.GetCruises(user);
            ObservableCollection<Cruise> natCruises = Nat_SQLiteDatabaseHelper.GetCruises(user);
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, new[] { natCruises[0].ID, natCruises[1].ID, natCruises[2].ID,
                natCruises[3].ID, natCruises[4].ID, natCruises[5].ID, natCruises[6].ID, natCruises[7].ID });
        }
    }
}
