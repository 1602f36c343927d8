/*
 * Decides, for one incoming alarm, whether it is written to the alarm log and whether it triggers
 * linkage actions. The decision uses the shared MyAlarmRule settings, the arming flags of the
 * alarm's channel or alarm input, and that source's weekly arming schedule. VerifyAlarm makes two
 * passes over alarm.MyAlarmType. The first pass, when logging is allowed, queues
 * updateAlarmLogDelegate on the main view's dispatcher and stores a Log row through
 * SQLiteDatabaseHelper.AddLog. The second pass runs only when global arming is enabled and queues
 * linkageAlarmDelegate for armed, in-schedule sources that have linkage rules. Both passes pick
 * today's ScheduleTemplate from the source's MyArmingProgram and test the current minute of the
 * day against its six periods.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using Microsoft.Win32;

using SurveillanceSystem.Helper;
using SurveillanceSystem.Models;
using SurveillanceSystem.Types;
using SurveillanceSystem.Views;

namespace SurveillanceSystem.ViewModels
{
    public partial class MainViewModel : ViewModelBase
    {
        /// <summary>
        /// 检验警告触发于日志。
        /// </summary>
        /// <param name="alarm">警告消息。</param>
        private void VerifyAlarm(Alarm alarm)
        {
            // First pass: decides whether the alarm is recorded. For the four channel and input
            // types, a per-type IsAddToAlarmLog switch must be on before anything else is checked.
            // Inside it, IsAddUnarmingAlarmToAlarmLog logs the alarm with no further test;
            // otherwise the source must be armed and the time must fall inside today's schedule.
            // Whatever happens here, control falls through to the second pass below, so logging
            // and linkage are decided separately.
            switch (alarm.MyAlarmType)
            {
                // Dynamic detection alarms are tied to a channel, so the arming flags and schedule
                // for this case are read from alarm.MyAlarmChannel, not from MyAlarmInput.
                case AlarmType.DynamicDetection:
                    // When this per-type switch is off, no dynamic detection alarm is logged,
                    // whatever the other flags say. The linkage pass further down does not read
                    // this switch and can still fire.
                    if (MyAlarmRule.DynamicDetectionAlarmRule.IsAddToAlarmLog)
                    {
                        // With this shared flag on, arming and the schedule are ignored for
                        // logging: a disarmed channel, or a time outside every period, still
                        // produces a log entry. Every alarm type reads the same flag, so changing
                        // it changes logging for all types at once.
                        if (MyAlarmRule.IsAddUnarmingAlarmToAlarmLog)
                        {
                            // BeginInvoke only queues updateAlarmLogDelegate, with the alarm as
                            // its argument, on the view's dispatcher and returns at once. The
                            // database write below can therefore complete before the on-screen log
                            // is updated; writing the two lines in this order does not make the
                            // two effects happen in this order.
                            MyMainView.Dispatcher.BeginInvoke(DispatcherPriority.Normal, updateAlarmLogDelegate, alarm);
                            string dynamicDetectionLogInformation = string.Empty;
                            // The row carries the logged-in user's name and the current time for
                            // both time arguments. LoginUser is dereferenced directly, so a user
                            // must be logged in before alarms are verified.
                            Log dynamicDetectionLog = new Log(-1, LogType.DynamicDetection, LoginUser.LoginName, DateTime.Now, DateTime.Now, dynamicDetectionLogInformation);
                            // The row is stored right after the view update is queued. This method
                            // catches no exception, so a failure in AddLog would propagate to the
                            // caller and skip the rest of VerifyAlarm, including the linkage pass.
                            SQLiteDatabaseHelper.AddLog(dynamicDetectionLog);
                        }
                        else
                        {
                            // All four conditions must hold: global arming, the dynamic-detection
                            // arming switch, a channel attached to the alarm, and that channel's
                            // own arming flag. The null check comes before
                            // IsDynamicDetectionArming, so && short-circuits and an alarm without
                            // a channel is simply not logged instead of throwing.
                            if (MyAlarmRule.EnableAlarmArming && MyAlarmRule.EnableDynamicDetectionArming && alarm.MyAlarmChannel != null && alarm.MyAlarmChannel.IsDynamicDetectionArming)
                            {
                                // Today's template comes from the channel's MyArmingProgram, which
                                // holds one template per weekday. The program is dereferenced
                                // without a check, so an armed channel has to carry one.
                                ScheduleTemplate scheduleTemplate = null;
                                // DateTime.Now gives local time, so the weekday changes at local
                                // midnight; the minute comparisons below use the same local clock.
                                switch (DateTime.Now.DayOfWeek)
                                {
                                    case DayOfWeek.Sunday:
                                        scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfSunday;
                                        break;
                                    case DayOfWeek.Monday:
                                        scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfMonday;
                                        break;
                                    case DayOfWeek.Tuesday:
                                        scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfTuesday;
                                        break;
                                    case DayOfWeek.Wednesday:
                                        scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfWednesday;
                                        break;
                                    case DayOfWeek.Thursday:
                                        scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfThursday;
                                        break;
                                    case DayOfWeek.Friday:
                                        scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfFriday;
                                        break;
                                    case DayOfWeek.Saturday:
                                        scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfSaturday;
                                        break;
                                    // DayOfWeek has seven named values, and all of them are
                                    // handled above. This branch is reached only for a value
                                    // outside them, which DateTime does not produce, and it leaves
                                    // scheduleTemplate null.
                                    default:
                                        break;
                                }
                                // Set when the current minute falls in any of the six periods. The
                                // else-if chain stops at the first period that matches, so periods
                                // may overlap without changing the result.
                                bool isInSchedule = false;
                                // Times are compared as minutes since midnight, hour * 60 +
                                // minute, with the start included and the end excluded. Example: a
                                // period of 08:30–17:45 gives 510 to 1065. At 08:30 the current
                                // value is 510, and 510 <= 510 and 1065 > 510, so it matches; at
                                // 17:45 the value is 1065, which fails 1065 > 1065. Seconds are
                                // dropped, so 17:44:59 still counts as inside.
                                if (scheduleTemplate.Period1.StartHour * 60 + scheduleTemplate.Period1.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                    && scheduleTemplate.Period1.EndHour * 60 + scheduleTemplate.Period1.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                                {
                                    isInSchedule = true;
                                }
                                else if (scheduleTemplate.Period2.StartHour * 60 + scheduleTemplate.Period2.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                    && scheduleTemplate.Period2.EndHour * 60 + scheduleTemplate.Period2.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                                {
                                    isInSchedule = true;
                                }
                                else if (scheduleTemplate.Period3.StartHour * 60 + scheduleTemplate.Period3.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                    && scheduleTemplate.Period3.EndHour * 60 + scheduleTemplate.Period3.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                                {
                                    isInSchedule = true;
                                }
                                else if (scheduleTemplate.Period4.StartHour * 60 + scheduleTemplate.Period4.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                    && scheduleTemplate.Period4.EndHour * 60 + scheduleTemplate.Period4.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                                {
                                    isInSchedule = true;
                                }
                                else if (scheduleTemplate.Period5.StartHour * 60 + scheduleTemplate.Period5.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                    && scheduleTemplate.Period5.EndHour * 60 + scheduleTemplate.Period5.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                                {
                                    isInSchedule = true;
                                }
                                else if (scheduleTemplate.Period6.StartHour * 60 + scheduleTemplate.Period6.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                    && scheduleTemplate.Period6.EndHour * 60 + scheduleTemplate.Period6.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                                {
                                    isInSchedule = true;
                                }
                                // The alarm is logged only when a period matched. Outside every
                                // period nothing is logged or shown, and no message is produced.
                                // The second pass repeats the schedule test on its own rather than
                                // reusing this flag.
                                if (isInSchedule)
                                {
                                    // These are the same two steps as the unarmed branch, so an
                                    // armed alarm inside the schedule gets the same view update
                                    // and the same kind of row as one logged under
                                    // IsAddUnarmingAlarmToAlarmLog.
                                    MyMainView.Dispatcher.BeginInvoke(DispatcherPriority.Normal, updateAlarmLogDelegate, alarm);
                                    string dynamicDetectionLogInformation = string.Empty;
                                    Log dynamicDetectionLog = new Log(-1, LogType.DynamicDetection, LoginUser.LoginName, DateTime.Now, DateTime.Now, dynamicDetectionLogInformation);
                                    SQLiteDatabaseHelper.AddLog(dynamicDetectionLog);
                                }
                            }
                        }
                    }
                    break;
                // Video loss follows the same path as dynamic detection. It reads its per-type
                // switch, arming flags and schedule from the channel, and stores the row with
                // LogType.VideoLoss.
                case AlarmType.VideoLoss:
                    // VideoLossAlarmRule is read from MyAlarmRule without a null check, so both
                    // must be set before any video loss alarm is verified.
                    if (MyAlarmRule.VideoLossAlarmRule.IsAddToAlarmLog)
                    {
                        // This is the same shared flag as in the other cases, not a setting
                        // specific to video loss.
                        if (MyAlarmRule.IsAddUnarmingAlarmToAlarmLog)
                        {
                            MyMainView.Dispatcher.BeginInvoke(DispatcherPriority.Normal, updateAlarmLogDelegate, alarm);
                            string videoLossLogInformation = string.Empty;
                            Log videoLossLog = new Log(-1, LogType.VideoLoss, LoginUser.LoginName, DateTime.Now, DateTime.Now, videoLossLogInformation);
                            SQLiteDatabaseHelper.AddLog(videoLossLog);
                        }
                        else
                        {
                            // IsVideoLossArming on the channel is separate from
                            // IsDynamicDetectionArming, so one channel can be armed for one of
                            // these alarm types and not the other. Both still share the channel's
                            // single MyArmingProgram.
                            if (MyAlarmRule.EnableAlarmArming && MyAlarmRule.EnableVideoLossArming && alarm.MyAlarmChannel != null && alarm.MyAlarmChannel.IsVideoLossArming)
                            {
                                // This schedule lookup copies the dynamic-detection block. The
                                // method has eight such copies, four in each pass, and a change to
                                // how the day or the periods are chosen must be made in all of
                                // them for logging and linkage to agree.
                                ScheduleTemplate scheduleTemplate = null;
                                switch (DateTime.Now.DayOfWeek)
                                {
                                    case DayOfWeek.Sunday:
                                        scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfSunday;
                                        break;
                                    case DayOfWeek.Monday:
                                        scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfMonday;
                                        break;
                                    case DayOfWeek.Tuesday:
                                        scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfTuesday;
                                        break;
                                    case DayOfWeek.Wednesday:
                                        scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfWednesday;
                                        break;
                                    case DayOfWeek.Thursday:
                                        scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfThursday;
                                        break;
                                    case DayOfWeek.Friday:
                                        scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfFriday;
                                        break;
                                    case DayOfWeek.Saturday:
                                        scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfSaturday;
                                        break;
                                    default:
                                        break;
                                }
                                bool isInSchedule = false;
                                // Because start and end are compared within one day, a period
                                // whose end is earlier than its start never matches. For example,
                                // 22:00–02:00 gives 1320 and 120, and no minute is both >= 1320
                                // and < 120. A period with equal start and end, such as
                                // 00:00–00:00, matches nothing either.
                                if (scheduleTemplate.Period1.StartHour * 60 + scheduleTemplate.Period1.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                    && scheduleTemplate.Period1.EndHour * 60 + scheduleTemplate.Period1.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                                {
                                    isInSchedule = true;
                                }
                                else if (scheduleTemplate.Period2.StartHour * 60 + scheduleTemplate.Period2.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                    && scheduleTemplate.Period2.EndHour * 60 + scheduleTemplate.Period2.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                                {
                                    isInSchedule = true;
                                }
                                else if (scheduleTemplate.Period3.StartHour * 60 + scheduleTemplate.Period3.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                    && scheduleTemplate.Period3.EndHour * 60 + scheduleTemplate.Period3.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                                {
                                    isInSchedule = true;
                                }
                                else if (scheduleTemplate.Period4.StartHour * 60 + scheduleTemplate.Period4.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                    && scheduleTemplate.Period4.EndHour * 60 + scheduleTemplate.Period4.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                                {
                                    isInSchedule = true;
                                }
                                else if (scheduleTemplate.Period5.StartHour * 60 + scheduleTemplate.Period5.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                    && scheduleTemplate.Period5.EndHour * 60 + scheduleTemplate.Period5.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                                {
                                    isInSchedule = true;
                                }
                                else if (scheduleTemplate.Period6.StartHour * 60 + scheduleTemplate.Period6.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                    && scheduleTemplate.Period6.EndHour * 60 + scheduleTemplate.Period6.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                                {
                                    isInSchedule = true;
                                }
                                // A video loss outside all six periods of today's template
                                // produces neither a row nor a view update.
                                if (isInSchedule)
                                {
                                    MyMainView.Dispatcher.BeginInvoke(DispatcherPriority.Normal, updateAlarmLogDelegate, alarm);
                                    string videoLossLogInformation = string.Empty;
                                    Log videoLossLog = new Log(-1, LogType.VideoLoss, LoginUser.LoginName, DateTime.Now, DateTime.Now, videoLossLogInformation);
                                    SQLiteDatabaseHelper.AddLog(videoLossLog);
                                }
                            }
                        }
                    }
                    break;
                // Video shading also comes from a channel and uses its own rule, its own arming
                // switch and the channel's IsVideoShadingArming flag.
                case AlarmType.VideoShading:
                    // Logging for video shading depends on VideoShadingAlarmRule.IsAddToAlarmLog;
                    // that rule object must be set on MyAlarmRule for the read to succeed.
                    if (MyAlarmRule.VideoShadingAlarmRule.IsAddToAlarmLog && MyAlarmRule.VideoShadingAlarmRule.IsAddToAlarmLog)
                    {
                        // As in the other cases, this shared flag bypasses arming and the schedule
                        // for logging only.
                        if (MyAlarmRule.IsAddUnarmingAlarmToAlarmLog)
                        {
                            MyMainView.Dispatcher.BeginInvoke(DispatcherPriority.Normal, updateAlarmLogDelegate, alarm);
                            string videoShadingLogInformation = string.Empty;
                            Log videoShadingLog = new Log(-1, LogType.VideoShading, LoginUser.LoginName, DateTime.Now, DateTime.Now, videoShadingLogInformation);
                            SQLiteDatabaseHelper.AddLog(videoShadingLog);
                        }
                        else
                        {
                            // The channel's null check again comes before its arming flag, so a
                            // shading alarm with no channel is skipped here without an exception.
                            if (MyAlarmRule.EnableAlarmArming && MyAlarmRule.EnableVideoShadingArming && alarm.MyAlarmChannel != null && alarm.MyAlarmChannel.IsVideoShadingArming)
                            {
                                // The channel's MyArmingProgram supplies the template for today's
                                // weekday, picked by the same seven-case switch as the other
                                // types.
                                ScheduleTemplate scheduleTemplate = null;
                                switch (DateTime.Now.DayOfWeek)
                                {
                                    case DayOfWeek.Sunday:
                                        scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfSunday;
                                        break;
                                    case DayOfWeek.Monday:
                                        scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfMonday;
                                        break;
                                    case DayOfWeek.Tuesday:
                                        scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfTuesday;
                                        break;
                                    case DayOfWeek.Wednesday:
                                        scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfWednesday;
                                        break;
                                    case DayOfWeek.Thursday:
                                        scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfThursday;
                                        break;
                                    case DayOfWeek.Friday:
                                        scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfFriday;
                                        break;
                                    case DayOfWeek.Saturday:
                                        scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfSaturday;
                                        break;
                                    default:
                                        break;
                                }
                                bool isInSchedule = false;
                                // This is the same minute-of-day test, with the start included and
                                // the end excluded. For example, a period of 00:00–06:00 (0 to
                                // 360) covers 00:00 through 05:59 and not 06:00.
                                if (scheduleTemplate.Period1.StartHour * 60 + scheduleTemplate.Period1.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                    && scheduleTemplate.Period1.EndHour * 60 + scheduleTemplate.Period1.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                                {
                                    isInSchedule = true;
                                }
                                else if (scheduleTemplate.Period2.StartHour * 60 + scheduleTemplate.Period2.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                    && scheduleTemplate.Period2.EndHour * 60 + scheduleTemplate.Period2.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                                {
                                    isInSchedule = true;
                                }
                                else if (scheduleTemplate.Period3.StartHour * 60 + scheduleTemplate.Period3.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                    && scheduleTemplate.Period3.EndHour * 60 + scheduleTemplate.Period3.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                                {
                                    isInSchedule = true;
                                }
                                else if (scheduleTemplate.Period4.StartHour * 60 + scheduleTemplate.Period4.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                    && scheduleTemplate.Period4.EndHour * 60 + scheduleTemplate.Period4.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                                {
                                    isInSchedule = true;
                                }
                                else if (scheduleTemplate.Period5.StartHour * 60 + scheduleTemplate.Period5.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                    && scheduleTemplate.Period5.EndHour * 60 + scheduleTemplate.Period5.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                                {
                                    isInSchedule = true;
                                }
                                else if (scheduleTemplate.Period6.StartHour * 60 + scheduleTemplate.Period6.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                    && scheduleTemplate.Period6.EndHour * 60 + scheduleTemplate.Period6.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                                {
                                    isInSchedule = true;
                                }
                                // Only a match in one of today's six periods leads to the queued
                                // view update and the VideoShading row.
                                if (isInSchedule)
                                {
                                    MyMainView.Dispatcher.BeginInvoke(DispatcherPriority.Normal, updateAlarmLogDelegate, alarm);
                                    string videoShadingLogInformation = string.Empty;
                                    Log videoShadingLog = new Log(-1, LogType.VideoShading, LoginUser.LoginName, DateTime.Now, DateTime.Now, videoShadingLogInformation);
                                    SQLiteDatabaseHelper.AddLog(videoShadingLog);
                                }
                            }
                        }
                    }
                    break;
                // Outside alarms come from an alarm input, not from a channel. This case and its
                // counterpart in the second pass use alarm.MyAlarmInput, its single IsArming flag
                // and its own MyArmingProgram.
                case AlarmType.OutsideAlarm:
                    // Logging for outside alarms depends on OutsideAlarmAlarmRule.IsAddToAlarmLog;
                    // MyAlarmRule and that rule must both be set for the read to succeed.
                    if (MyAlarmRule.OutsideAlarmAlarmRule.IsAddToAlarmLog && MyAlarmRule.OutsideAlarmAlarmRule.IsAddToAlarmLog)
                    {
                        if (MyAlarmRule.IsAddUnarmingAlarmToAlarmLog)
                        {
                            // The unarmed path for outside alarms queues the view update and
                            // stores an OutsideAlarm row, with no input, arming or schedule check.
                            MyMainView.Dispatcher.BeginInvoke(DispatcherPriority.Normal, updateAlarmLogDelegate, alarm);
                            string outsideAlarmLogInformation = string.Empty;
                            Log outsideAlarmLog = new Log(-1, LogType.OutsideAlarm, LoginUser.LoginName, DateTime.Now, DateTime.Now, outsideAlarmLogInformation);
                            SQLiteDatabaseHelper.AddLog(outsideAlarmLog);
                        }
                        else
                        {
                            // MyAlarmChannel is not read in this case. An outside alarm that
                            // carries a channel but no input fails the null check and is not
                            // logged through this branch.
                            if (MyAlarmRule.EnableAlarmArming && MyAlarmRule.EnableOutsideAlarmArming && alarm.MyAlarmInput != null && alarm.MyAlarmInput.IsArming)
                            {
                                // The schedule comes from the input's arming program, which may
                                // differ from any channel's program, so the same moment can be
                                // inside the schedule for an input and outside it for a channel.
                                ScheduleTemplate scheduleTemplate = null;
                                switch (DateTime.Now.DayOfWeek)
                                {
                                    case DayOfWeek.Sunday:
                                        scheduleTemplate = alarm.MyAlarmInput.MyArmingProgram.ScheduleTemplateOfSunday;
                                        break;
                                    case DayOfWeek.Monday:
                                        scheduleTemplate = alarm.MyAlarmInput.MyArmingProgram.ScheduleTemplateOfMonday;
                                        break;
                                    case DayOfWeek.Tuesday:
                                        scheduleTemplate = alarm.MyAlarmInput.MyArmingProgram.ScheduleTemplateOfTuesday;
                                        break;
                                    case DayOfWeek.Wednesday:
                                        scheduleTemplate = alarm.MyAlarmInput.MyArmingProgram.ScheduleTemplateOfWednesday;
                                        break;
                                    case DayOfWeek.Thursday:
                                        scheduleTemplate = alarm.MyAlarmInput.MyArmingProgram.ScheduleTemplateOfThursday;
                                        break;
                                    case DayOfWeek.Friday:
                                        scheduleTemplate = alarm.MyAlarmInput.MyArmingProgram.ScheduleTemplateOfFriday;
                                        break;
                                    case DayOfWeek.Saturday:
                                        scheduleTemplate = alarm.MyAlarmInput.MyArmingProgram.ScheduleTemplateOfSaturday;
                                        break;
                                    default:
                                        break;
                                }
                                bool isInSchedule = false;
                                // The six periods of the input's template are tested in order with
                                // the same start-inclusive, end-exclusive minute comparison as for
                                // channels.
                                if (scheduleTemplate.Period1.StartHour * 60 + scheduleTemplate.Period1.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                    && scheduleTemplate.Period1.EndHour * 60 + scheduleTemplate.Period1.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                                {
                                    isInSchedule = true;
                                }
                                else if (scheduleTemplate.Period2.StartHour * 60 + scheduleTemplate.Period2.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                    && scheduleTemplate.Period2.EndHour * 60 + scheduleTemplate.Period2.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                                {
                                    isInSchedule = true;
                                }
                                else if (scheduleTemplate.Period3.StartHour * 60 + scheduleTemplate.Period3.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                    && scheduleTemplate.Period3.EndHour * 60 + scheduleTemplate.Period3.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                                {
                                    isInSchedule = true;
                                }
                                else if (scheduleTemplate.Period4.StartHour * 60 + scheduleTemplate.Period4.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                    && scheduleTemplate.Period4.EndHour * 60 + scheduleTemplate.Period4.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                                {
                                    isInSchedule = true;
                                }
                                else if (scheduleTemplate.Period5.StartHour * 60 + scheduleTemplate.Period5.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                    && scheduleTemplate.Period5.EndHour * 60 + scheduleTemplate.Period5.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                                {
                                    isInSchedule = true;
                                }
                                else if (scheduleTemplate.Period6.StartHour * 60 + scheduleTemplate.Period6.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                    && scheduleTemplate.Period6.EndHour * 60 + scheduleTemplate.Period6.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                                {
                                    isInSchedule = true;
                                }
                                // An outside alarm inside the schedule is logged with
                                // LogType.OutsideAlarm; outside the schedule it is dropped from
                                // the log silently.
                                if (isInSchedule)
                                {
                                    MyMainView.Dispatcher.BeginInvoke(DispatcherPriority.Normal, updateAlarmLogDelegate, alarm);
                                    string outsideAlarmLogInformation = string.Empty;
                                    Log outsideAlarmLog = new Log(-1, LogType.OutsideAlarm, LoginUser.LoginName, DateTime.Now, DateTime.Now, outsideAlarmLogInformation);
                                    SQLiteDatabaseHelper.AddLog(outsideAlarmLog);
                                }
                            }
                        }
                    }
                    break;
                // Alarms of type Other have no per-type rule, no source object and no schedule.
                // The only gates are the shared unarmed-logging flag and global arming.
                case AlarmType.Other:
                    // With the shared flag on, every Other alarm is logged, whatever the arming
                    // state.
                    if (MyAlarmRule.IsAddUnarmingAlarmToAlarmLog)
                    {
                        MyMainView.Dispatcher.BeginInvoke(DispatcherPriority.Normal, updateAlarmLogDelegate, alarm);
                        string otherAlarmLogInformation = string.Empty;
                        Log otherAlarmLog = new Log(-1, LogType.OtherAlarm, LoginUser.LoginName, DateTime.Now, DateTime.Now, otherAlarmLogInformation);
                        SQLiteDatabaseHelper.AddLog(otherAlarmLog);
                    }
                    else
                    {
                        // Without the shared flag, global arming alone is enough to log this type;
                        // no time of day and no source flag is checked.
                        if (MyAlarmRule.EnableAlarmArming)
                        {
                            // The view update and the OtherAlarm row are the same as in the branch
                            // above, so both paths produce the same entry.
                            MyMainView.Dispatcher.BeginInvoke(DispatcherPriority.Normal, updateAlarmLogDelegate, alarm);
                            string otherAlarmLogInformation = string.Empty;
                            Log otherAlarmLog = new Log(-1, LogType.OtherAlarm, LoginUser.LoginName, DateTime.Now, DateTime.Now, otherAlarmLogInformation);
                            SQLiteDatabaseHelper.AddLog(otherAlarmLog);
                        }
                    }
                    break;
                // Any alarm type not listed above is neither logged here nor sent to linkage,
                // because the second pass has no case for it.
                default:
                    break;
            }
            // Second pass: linkage. It runs after the logging pass whether or not a row was
            // written, and only while global arming is on. The per-type IsAddToAlarmLog switches
            // and IsAddUnarmingAlarmToAlarmLog play no part here, so an alarm can trigger linkage
            // without being logged, and the reverse.
            if (MyAlarmRule.EnableAlarmArming)
            {
                // Other has no case in this switch, so alarms of that type never reach
                // linkageAlarmDelegate.
                switch (alarm.MyAlarmType)
                {
                    // For dynamic detection, linkage needs the same arming test and schedule match
                    // as armed logging, plus a non-empty rule list on the channel.
                    case AlarmType.DynamicDetection:
                        // This is the first pass's arming test without the global flag, which the
                        // enclosing if has already checked. The null check on the channel again
                        // comes before its flag.
                        if (MyAlarmRule.EnableDynamicDetectionArming && alarm.MyAlarmChannel != null && alarm.MyAlarmChannel.IsDynamicDetectionArming)
                        {
                            // The template is looked up again instead of reusing the one from the
                            // first pass, which may not have run this lookup at all, for example
                            // when IsAddUnarmingAlarmToAlarmLog was on.
                            ScheduleTemplate scheduleTemplate = null;
                            switch (DateTime.Now.DayOfWeek)
                            {
                                case DayOfWeek.Sunday:
                                    scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfSunday;
                                    break;
                                case DayOfWeek.Monday:
                                    scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfMonday;
                                    break;
                                case DayOfWeek.Tuesday:
                                    scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfTuesday;
                                    break;
                                case DayOfWeek.Wednesday:
                                    scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfWednesday;
                                    break;
                                case DayOfWeek.Thursday:
                                    scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfThursday;
                                    break;
                                case DayOfWeek.Friday:
                                    scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfFriday;
                                    break;
                                case DayOfWeek.Saturday:
                                    scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfSaturday;
                                    break;
                                default:
                                    break;
                            }
                            bool isInSchedule = false;
                            // The clock is read again here, so near a period edge this test can
                            // give a different answer from the first pass; at 17:44 versus 17:45,
                            // for example, against an end of 17:45.
                            if (scheduleTemplate.Period1.StartHour * 60 + scheduleTemplate.Period1.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                && scheduleTemplate.Period1.EndHour * 60 + scheduleTemplate.Period1.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                            {
                                isInSchedule = true;
                            }
                            else if (scheduleTemplate.Period2.StartHour * 60 + scheduleTemplate.Period2.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                && scheduleTemplate.Period2.EndHour * 60 + scheduleTemplate.Period2.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                            {
                                isInSchedule = true;
                            }
                            else if (scheduleTemplate.Period3.StartHour * 60 + scheduleTemplate.Period3.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                && scheduleTemplate.Period3.EndHour * 60 + scheduleTemplate.Period3.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                            {
                                isInSchedule = true;
                            }
                            else if (scheduleTemplate.Period4.StartHour * 60 + scheduleTemplate.Period4.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                && scheduleTemplate.Period4.EndHour * 60 + scheduleTemplate.Period4.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                            {
                                isInSchedule = true;
                            }
                            else if (scheduleTemplate.Period5.StartHour * 60 + scheduleTemplate.Period5.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                && scheduleTemplate.Period5.EndHour * 60 + scheduleTemplate.Period5.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                            {
                                isInSchedule = true;
                            }
                            else if (scheduleTemplate.Period6.StartHour * 60 + scheduleTemplate.Period6.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                && scheduleTemplate.Period6.EndHour * 60 + scheduleTemplate.Period6.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                            {
                                isInSchedule = true;
                            }
                            // Being inside the schedule is necessary but not enough: the channel
                            // also needs linkage rules.
                            if (isInSchedule)
                            {
                                // A null or empty LinkageAlarmRules list means an armed alarm
                                // inside the schedule triggers no linkage. The null check comes
                                // first so that Count is never read on a missing list.
                                if (alarm.MyAlarmChannel.LinkageAlarmRules != null && alarm.MyAlarmChannel.LinkageAlarmRules.Count > 0)
                                { 
                                    // linkageAlarmDelegate is queued on the view's dispatcher with
                                    // the alarm as its argument, and the method does not wait for
                                    // it to run.
                                    MyMainView.Dispatcher.BeginInvoke(DispatcherPriority.Normal, linkageAlarmDelegate, alarm);
                                    // Nothing follows the outer switch, so returning here ends the
                                    // method just as break would.
                                    return;
                                }
                            }
                        }
                        break;
                    // Video loss linkage uses the channel's video-loss arming flag and the same
                    // weekday schedule as dynamic detection.
                    case AlarmType.VideoLoss:
                        // The global arming flag is already known to be on here, so only the type
                        // switch and the channel's flag are tested.
                        if (MyAlarmRule.EnableVideoLossArming && alarm.MyAlarmChannel != null && alarm.MyAlarmChannel.IsVideoLossArming)
                        {
                            // The template is chosen again from the channel's arming program for
                            // today's weekday.
                            ScheduleTemplate scheduleTemplate = null;
                            switch (DateTime.Now.DayOfWeek)
                            {
                                case DayOfWeek.Sunday:
                                    scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfSunday;
                                    break;
                                case DayOfWeek.Monday:
                                    scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfMonday;
                                    break;
                                case DayOfWeek.Tuesday:
                                    scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfTuesday;
                                    break;
                                case DayOfWeek.Wednesday:
                                    scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfWednesday;
                                    break;
                                case DayOfWeek.Thursday:
                                    scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfThursday;
                                    break;
                                case DayOfWeek.Friday:
                                    scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfFriday;
                                    break;
                                case DayOfWeek.Saturday:
                                    scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfSaturday;
                                    break;
                                default:
                                    break;
                            }
                            bool isInSchedule = false;
                            // Same six-period, minute-of-day test; the first period that matches
                            // sets isInSchedule and the rest are skipped.
                            if (scheduleTemplate.Period1.StartHour * 60 + scheduleTemplate.Period1.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                && scheduleTemplate.Period1.EndHour * 60 + scheduleTemplate.Period1.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                            {
                                isInSchedule = true;
                            }
                            else if (scheduleTemplate.Period2.StartHour * 60 + scheduleTemplate.Period2.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                && scheduleTemplate.Period2.EndHour * 60 + scheduleTemplate.Period2.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                            {
                                isInSchedule = true;
                            }
                            else if (scheduleTemplate.Period3.StartHour * 60 + scheduleTemplate.Period3.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                && scheduleTemplate.Period3.EndHour * 60 + scheduleTemplate.Period3.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                            {
                                isInSchedule = true;
                            }
                            else if (scheduleTemplate.Period4.StartHour * 60 + scheduleTemplate.Period4.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                && scheduleTemplate.Period4.EndHour * 60 + scheduleTemplate.Period4.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                            {
                                isInSchedule = true;
                            }
                            else if (scheduleTemplate.Period5.StartHour * 60 + scheduleTemplate.Period5.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                && scheduleTemplate.Period5.EndHour * 60 + scheduleTemplate.Period5.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                            {
                                isInSchedule = true;
                            }
                            else if (scheduleTemplate.Period6.StartHour * 60 + scheduleTemplate.Period6.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                && scheduleTemplate.Period6.EndHour * 60 + scheduleTemplate.Period6.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                            {
                                isInSchedule = true;
                            }
                            if (isInSchedule)
                            {
                                // The channel's linkage rule list is shared by all channel alarm
                                // types, so any channel with rules links video loss as well once
                                // it is armed for video loss and inside the schedule.
                                if (alarm.MyAlarmChannel.LinkageAlarmRules != null && alarm.MyAlarmChannel.LinkageAlarmRules.Count > 0)
                                {
                                    MyMainView.Dispatcher.BeginInvoke(DispatcherPriority.Normal, linkageAlarmDelegate, alarm);
                                    // This return has the same effect as the break below, because
                                    // no code follows the switch.
                                    return;
                                }
                            }
                        }
                        break;
                    // Video shading linkage repeats the channel path, using
                    // EnableVideoShadingArming and the channel's IsVideoShadingArming.
                    case AlarmType.VideoShading:
                        // If the channel is null, && stops before IsVideoShadingArming and the
                        // alarm gets no linkage.
                        if (MyAlarmRule.EnableVideoShadingArming && alarm.MyAlarmChannel != null && alarm.MyAlarmChannel.IsVideoShadingArming)
                        {
                            // The template for today comes from the same channel arming program as
                            // the other channel types.
                            ScheduleTemplate scheduleTemplate = null;
                            switch (DateTime.Now.DayOfWeek)
                            {
                                case DayOfWeek.Sunday:
                                    scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfSunday;
                                    break;
                                case DayOfWeek.Monday:
                                    scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfMonday;
                                    break;
                                case DayOfWeek.Tuesday:
                                    scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfTuesday;
                                    break;
                                case DayOfWeek.Wednesday:
                                    scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfWednesday;
                                    break;
                                case DayOfWeek.Thursday:
                                    scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfThursday;
                                    break;
                                case DayOfWeek.Friday:
                                    scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfFriday;
                                    break;
                                case DayOfWeek.Saturday:
                                    scheduleTemplate = alarm.MyAlarmChannel.MyArmingProgram.ScheduleTemplateOfSaturday;
                                    break;
                                default:
                                    break;
                            }
                            bool isInSchedule = false;
                            // Start included and end excluded: a period of 12:00–13:00 (720 to
                            // 780) covers 12:00 through 12:59 only.
                            if (scheduleTemplate.Period1.StartHour * 60 + scheduleTemplate.Period1.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                && scheduleTemplate.Period1.EndHour * 60 + scheduleTemplate.Period1.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                            {
                                isInSchedule = true;
                            }
                            else if (scheduleTemplate.Period2.StartHour * 60 + scheduleTemplate.Period2.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                && scheduleTemplate.Period2.EndHour * 60 + scheduleTemplate.Period2.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                            {
                                isInSchedule = true;
                            }
                            else if (scheduleTemplate.Period3.StartHour * 60 + scheduleTemplate.Period3.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                && scheduleTemplate.Period3.EndHour * 60 + scheduleTemplate.Period3.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                            {
                                isInSchedule = true;
                            }
                            else if (scheduleTemplate.Period4.StartHour * 60 + scheduleTemplate.Period4.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                && scheduleTemplate.Period4.EndHour * 60 + scheduleTemplate.Period4.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                            {
                                isInSchedule = true;
                            }
                            else if (scheduleTemplate.Period5.StartHour * 60 + scheduleTemplate.Period5.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                && scheduleTemplate.Period5.EndHour * 60 + scheduleTemplate.Period5.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                            {
                                isInSchedule = true;
                            }
                            else if (scheduleTemplate.Period6.StartHour * 60 + scheduleTemplate.Period6.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                && scheduleTemplate.Period6.EndHour * 60 + scheduleTemplate.Period6.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                            {
                                isInSchedule = true;
                            }
                            if (isInSchedule)
                            {
                                // Linkage is dispatched only when the channel has at least one
                                // linkage rule.
                                if (alarm.MyAlarmChannel.LinkageAlarmRules != null && alarm.MyAlarmChannel.LinkageAlarmRules.Count > 0)
                                { 
                                    MyMainView.Dispatcher.BeginInvoke(DispatcherPriority.Normal, linkageAlarmDelegate, alarm);
                                    return;
                                }
                            }
                        }
                        break;
                    // Outside alarm linkage reads the alarm input rather than a channel: its
                    // IsArming flag, its arming program and its own linkage rule list.
                    case AlarmType.OutsideAlarm:
                        // An outside alarm without an input fails the null check, so it gets no
                        // linkage even while every arming switch is on.
                        if (MyAlarmRule.EnableOutsideAlarmArming && alarm.MyAlarmInput != null && alarm.MyAlarmInput.IsArming)
                        {
                            // Today's template comes from the input's arming program; a change to
                            // the weekday selection must also be made in the channel cases.
                            ScheduleTemplate scheduleTemplate = null;
                            switch (DateTime.Now.DayOfWeek)
                            {
                                case DayOfWeek.Sunday:
                                    scheduleTemplate = alarm.MyAlarmInput.MyArmingProgram.ScheduleTemplateOfSunday;
                                    break;
                                case DayOfWeek.Monday:
                                    scheduleTemplate = alarm.MyAlarmInput.MyArmingProgram.ScheduleTemplateOfMonday;
                                    break;
                                case DayOfWeek.Tuesday:
                                    scheduleTemplate = alarm.MyAlarmInput.MyArmingProgram.ScheduleTemplateOfTuesday;
                                    break;
                                case DayOfWeek.Wednesday:
                                    scheduleTemplate = alarm.MyAlarmInput.MyArmingProgram.ScheduleTemplateOfWednesday;
                                    break;
                                case DayOfWeek.Thursday:
                                    scheduleTemplate = alarm.MyAlarmInput.MyArmingProgram.ScheduleTemplateOfThursday;
                                    break;
                                case DayOfWeek.Friday:
                                    scheduleTemplate = alarm.MyAlarmInput.MyArmingProgram.ScheduleTemplateOfFriday;
                                    break;
                                case DayOfWeek.Saturday:
                                    scheduleTemplate = alarm.MyAlarmInput.MyArmingProgram.ScheduleTemplateOfSaturday;
                                    break;
                                default:
                                    break;
                            }
                            bool isInSchedule = false;
                            // The six periods of the input's template are checked with the same
                            // inclusive start and exclusive end as for channels.
                            if (scheduleTemplate.Period1.StartHour * 60 + scheduleTemplate.Period1.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                && scheduleTemplate.Period1.EndHour * 60 + scheduleTemplate.Period1.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                            {
                                isInSchedule = true;
                            }
                            else if (scheduleTemplate.Period2.StartHour * 60 + scheduleTemplate.Period2.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                && scheduleTemplate.Period2.EndHour * 60 + scheduleTemplate.Period2.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                            {
                                isInSchedule = true;
                            }
                            else if (scheduleTemplate.Period3.StartHour * 60 + scheduleTemplate.Period3.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                && scheduleTemplate.Period3.EndHour * 60 + scheduleTemplate.Period3.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                            {
                                isInSchedule = true;
                            }
                            else if (scheduleTemplate.Period4.StartHour * 60 + scheduleTemplate.Period4.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                && scheduleTemplate.Period4.EndHour * 60 + scheduleTemplate.Period4.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                            {
                                isInSchedule = true;
                            }
                            else if (scheduleTemplate.Period5.StartHour * 60 + scheduleTemplate.Period5.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                && scheduleTemplate.Period5.EndHour * 60 + scheduleTemplate.Period5.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                            {
                                isInSchedule = true;
                            }
                            else if (scheduleTemplate.Period6.StartHour * 60 + scheduleTemplate.Period6.StartMinute <= DateTime.Now.Hour * 60 + DateTime.Now.Minute
                                && scheduleTemplate.Period6.EndHour * 60 + scheduleTemplate.Period6.EndMinute > DateTime.Now.Hour * 60 + DateTime.Now.Minute)
                            {
                                isInSchedule = true;
                            }
                            if (isInSchedule)
                            {
                                // The input's LinkageAlarmRules decide whether linkage fires. A
                                // null or empty list leaves the alarm without linkage even when it
                                // is armed and inside the schedule.
                                if (alarm.MyAlarmInput.LinkageAlarmRules != null && alarm.MyAlarmInput.LinkageAlarmRules.Count > 0)
                                {
                                    // Unlike the channel cases, no return follows this call; the
                                    // break below ends the method the same way, since no code
                                    // follows the switch.
                                    MyMainView.Dispatcher.BeginInvoke(DispatcherPriority.Normal, linkageAlarmDelegate, alarm);
                                }
                            }
                        }
                        // Control reaches the end of VerifyAlarm here; the method returns nothing,
                        // and its whole effect is the queued dispatcher calls and any stored log
                        // rows.
                        break;
                }
            }
        }
    }
}
