/*
 * Checks settings and in-memory models without a database. Settings go through AppConfigHelper:
 * one test writes a value and reads it back both typed and from the assembly's .config file, and
 * another checks that the shipped values are ones the startup code can parse. The rest build
 * LinkageAlarmRule and SurveillanceTaskItem copies and check that SurveillanceSchedule swaps and
 * removes items by identity. All tests share the real config file, so the test that writes to it
 * puts the old value back in a finally block.
 */
using System;
using System.Globalization;
using System.IO;
using SurveillanceSystem.Helper;
using SurveillanceSystem.Models;
using SurveillanceSystem.Types;
using Xunit;

namespace SurveillanceSystem.Tests
{
    public class CoreTests
    {
        [Fact]
        public void SettingSavedBySetValueIsReadBackTypedAndKeptInTheConfigFile()
        {
            // Read as a plain string so the exact stored text can be written back afterwards,
            // whatever it was.
            string original = (string)AppConfigHelper.GetValue("PollingInfoRefreshRate", typeof(string));
            try
            {
                AppConfigHelper.SetValue("PollingInfoRefreshRate", "7");

                // The stored text "7" only casts to int if GetValue converted it to the requested
                // type.
                Assert.Equal(7, (int)AppConfigHelper.GetValue("PollingInfoRefreshRate", typeof(int)));
                // The config file is the assembly's full path plus ".config". Reading it checks
                // that SetValue wrote to disk rather than only changing the in-memory value.
                string configFile = typeof(AppConfigHelper).Assembly.Location + ".config";
                Assert.Contains("key=\"PollingInfoRefreshRate\" value=\"7\"", File.ReadAllText(configFile));
            }
            finally
            {
                // This runs even when an assertion fails, so later tests and runs see the shipped
                // value again.
                AppConfigHelper.SetValue("PollingInfoRefreshRate", original);
            }
        }

        [Fact]
        public void ShippedSettingsAreValuesTheStartPathAccepts()
        {
            // App() builds the UI culture from Language before anything else runs.
            string language = (string)AppConfigHelper.GetValue("Language", typeof(string));
            // new CultureInfo throws on a name it does not know, and Name gives the normalized
            // form, so this checks both that the setting parses and that it is one of the three.
            Assert.Contains(new CultureInfo(language).Name, new[] { "zh-Hans", "en-US", "pt" });
            Assert.Equal("admin", (string)AppConfigHelper.GetValue("LastLoginName", typeof(string)));

            // IsStartDvrTimingTask parses the stored date on every timer tick.
            DateTime.Parse(AppConfigHelper.GetValue("TimingYear", typeof(int)) + "-"
                + AppConfigHelper.GetValue("TimingMonth", typeof(int)) + "-"
                + AppConfigHelper.GetValue("TimingDay", typeof(int)));
            // Enum.IsDefined passes only when the stored int matches a named member. A cast alone
            // would accept any number.
            Assert.True(Enum.IsDefined(typeof(NewDefinePollingAlarmType),
                (NewDefinePollingAlarmType)AppConfigHelper.GetValue("DefDispPollingAlarmOne", typeof(int))));
        }

        [Fact]
        public void LinkageRuleKeepsItsWindowWhenLoadedAndWhenCopiedForEditing()
        {
            // GetLinkageAlarmRules builds each stored rule with the value constructor.
            LinkageAlarmRule stored = new LinkageAlarmRule(3, 5, -1, AlarmType.VideoLoss, 2, 9, 7, -1, 20, BehaviorType.Record);
            // WindowNo is the seventh constructor argument.
            Assert.Equal(7, stored.WindowNo);

            // Update in the alarm config edits a copy of the selected rule.
            LinkageAlarmRule copy = new LinkageAlarmRule(stored);
            // The copy constructor must carry the behaviour and the window. Otherwise an edited
            // rule would lose them.
            Assert.Equal(BehaviorType.Record, copy.MyBehaviorType);
            Assert.Equal(7, copy.WindowNo);
        }

        [Fact]
        public void ScheduleReplacesTheEditedTaskItemInPlaceAndDeletesIt()
        {
            // Two items whose times are "10" and "20", in that order.
            SurveillanceSchedule schedule = new SurveillanceSchedule(1, "Tour", ScheduleRunningType.RunningTime);
            SurveillanceTaskItem first = new SurveillanceTaskItem(schedule, 1, new SurveillanceTask(), "10");
            SurveillanceTaskItem second = new SurveillanceTaskItem(schedule, 2, new SurveillanceTask(), "20");
            schedule.AddSurveillanceTask(first);
            schedule.AddSurveillanceTask(second);

            // TaskScheduleViewModel edits a copy and hands both to the schedule.
            SurveillanceTaskItem edited = new SurveillanceTaskItem(first);
            // The assertion below expects Time to read "15" after this change to Duration.
            edited.Duration = 15;
            schedule.UpdateSurveillanceTask(first, edited);

            // Assert.Same requires the edited object itself at index 0. A copy would fail, and so
            // would an item appended at the end.
            Assert.Same(edited, schedule.SurveillanceTaskItems[0]);
            Assert.Equal("15", schedule.SurveillanceTaskItems[0].Time);

            schedule.DeleteSurveillanceTask(edited);
            // Assert.Single also requires exactly one item left, and Assert.Same requires it to be
            // the untouched second item.
            Assert.Same(second, Assert.Single(schedule.SurveillanceTaskItems));
        }
    }
}
