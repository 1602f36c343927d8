/*
 * Backs the scheduled DVR time-sync settings dialog. The constructor loads the interval in days,
 * the hour/minute/second and three option flags from application config through AppConfigHelper,
 * and takes the colour plan from the last logged-in user's record. Bound properties hold the
 * user's edits until the save command runs. Save asks for confirmation, rejects empty fields,
 * works out the next sync date as now plus the interval, writes every key back and closes the
 * window. Close shuts the window without saving, and the log command opens the timing log in
 * Notepad.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using SurveillanceSystem.Helper;
using SurveillanceSystem.Commands;
using System.Diagnostics;
using SurveillanceSystem.Models;

namespace SurveillanceSystem.ViewModels
{
    public class DvrTimingParameterSetViewModel:ViewModelBase//定时校时
    {
        //间隔日期
        private string strselectInteralDay;
        /// <summary>
        /// Fixed choices 1, 7, 15 and 30, filled in the constructor. StrSelectInteralDay comes from
        /// config and is not checked against this list.
        /// </summary>
        public ObservableCollection<string> strSetInteralDays { get; set; }
        public string StrSelectInteralDay
        {
            get {return strselectInteralDay;}
            set 
            {
                strselectInteralDay = value;
                OnPropertyChanged("StrSelectInteralDay");
            }
        }

        //校时小时
        private string strTimingHour;
        public string StrTimingHour
        {
            get {
                return strTimingHour;
            }
            set {
                strTimingHour = value;
                OnPropertyChanged("StrTimingHour");
            }
        }

        //校时分钟
        private string strTimingMin;
        public string StrTimingMin
        {
            get {
                return strTimingMin;
            }
            set {
                strTimingMin = value;
                OnPropertyChanged("StrTimingMin");
            }
        }

        //校时秒钟
        private string strTimingSec;
        public string StrTimingSec
        {
            get {
                return strTimingSec;
            }
            set {
                strTimingSec = value;
                OnPropertyChanged("StrTimingSec");
            }
        }

        //设备校时
        bool isAutoDoDeviceTiming;
        public bool IsAutoDoDeviceTiming
        {
            get {
                return isAutoDoDeviceTiming;
            }
            set {
                isAutoDoDeviceTiming = value;
                OnPropertyChanged("IsAutoDoDeviceTiming");
            }
        }

        //显示校时日志
        bool isDisplayTimingLog;
        public bool IsDisplayTimingLog
        {
            get {
                return isDisplayTimingLog;
            }
            set {
                isDisplayTimingLog = value;
                OnPropertyChanged("IsDisplayTimingLog");
            }
        }

        //校时后重启设备
        bool isRebootDeviceAfterTiming;
        public bool IsRebootDeviceAfterTiming
        {
            get {
                return isRebootDeviceAfterTiming;
            }
            set {
                isRebootDeviceAfterTiming = value;
                OnPropertyChanged("IsRebootDeviceAfterTiming");
            }
        }

        //界面颜色方案
        private ApplicationColorPlan currColorPlan;
        public ApplicationColorPlan CurrColorPlan
        {
            get {
                return currColorPlan;
            }
            set {
                currColorPlan = value;
                this.OnPropertyChanged("CurrColorPlan");
            }
        }

        //关闭对话框
        private ICommand closeDvrTimingWindowCommand;
        public ICommand CloseDvrTimingWindowCommand
        {
            get
            {
                if (closeDvrTimingWindowCommand == null)
                {
                    // Created once on first read and reused after that. The command parameter must
                    // be a List<object> whose first element is the dialog Window.
                    closeDvrTimingWindowCommand = new DelegateCommand<List<Object>>(CloseDvrTimingWindow);
                }
                return closeDvrTimingWindowCommand;
            }
        }

        //打开校时日志
        private ICommand openDvrTimingLogCommand;
        public ICommand OpenDvrTimingLogCommand
        {
            get
            {
                if (openDvrTimingLogCommand == null)
                {
                    openDvrTimingLogCommand = new DelegateCommand(OpenDvrTimingLog);
                }
                return openDvrTimingLogCommand;
            }
        }

        //保存设置
        private ICommand saveDvrTimingParametersCommand;
        public ICommand SaveDvrTimingParametersCommand
        {
            get
            {
                if (saveDvrTimingParametersCommand == null)
                {
                    // Takes the same parameter shape as the close command: the dialog Window as
                    // element 0.
                    saveDvrTimingParametersCommand = new DelegateCommand<List<Object>>(SaveDvrTimingParameters);
                }
                return saveDvrTimingParametersCommand;
            }
        }
        private void SaveDvrTimingParameters(List<object> parameters)
        {
            // The first element must be the Window; the `as` cast gives null for anything else,
            // and the Close call at the end would then throw.
            Window win = parameters[0] as Window;
            // Answering No returns without writing config or closing the window.
            if (MessageBox.Show((string)System.Windows.Application.Current.FindResource("String_SureSaveTimingParameters"),
                (string)System.Windows.Application.Current.FindResource("String_TimingMsgCaption"), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                // This checks only that the fields are not empty. The interval is parsed as an int
                // below, and hour, minute and second are stored exactly as typed. On failure the
                // window stays open.
                if (StrSelectInteralDay.Length == 0 || StrTimingHour.Length == 0 || StrTimingMin.Length == 0 || StrTimingSec.Length == 0)
                {
                    MessageBox.Show((string)System.Windows.Application.Current.FindResource("String_DateTimeNotNull"),
                     (string)System.Windows.Application.Current.FindResource("String_TimingMsgCaption"));
                    return;
                }
                DateTime dt = DateTime.Now;
                // Days are turned into seconds. For example, "7" gives 7*24*3600 = 604800 s, so
                // saving on the 3rd stores the 10th. Only the year, month and day of setdt are
                // stored; the time of day comes from the hour, minute and second fields. int.Parse
                // throws if the interval is not numeric.
                DateTime setdt = dt.AddSeconds(int.Parse(StrSelectInteralDay) * 24*3600); 
                // The interval itself is also stored, so the constructor can reselect it when the
                // dialog reopens.
                AppConfigHelper.SetValue("DvrTimingInteral", StrSelectInteralDay);
                AppConfigHelper.SetValue("TimingYear", setdt.Year.ToString());
                AppConfigHelper.SetValue("TimingMonth", setdt.Month.ToString());
                AppConfigHelper.SetValue("TimingDay", setdt.Day.ToString());
                AppConfigHelper.SetValue("TimingHour", StrTimingHour);
                AppConfigHelper.SetValue("TimingMin", StrTimingMin);
                AppConfigHelper.SetValue("TimingSec", StrTimingSec);
                // Booleans are written with ToString, as "True" or "False".
                AppConfigHelper.SetValue("IsRebootDvr", IsRebootDeviceAfterTiming.ToString());
                AppConfigHelper.SetValue("IsAutoPerform", IsAutoDoDeviceTiming.ToString());
                AppConfigHelper.SetValue("IsDisplayTimingLog", IsDisplayTimingLog.ToString());
                // The window closes only after every key has been written.
                win.Close();
            }

        }
        private void OpenDvrTimingLog()
        {
            // The path is built from the process's current working directory, not the executable's
            // folder, so the file opened depends on where the process was started.
            Process.Start("notepad.exe ", System.Environment.CurrentDirectory + "\\TimingLog.txt");
        }

        /// <summary>
        /// Closes the window without writing any config; this takes the same List&lt;object&gt;
        /// parameter with the Window first.
        /// </summary>
        private void CloseDvrTimingWindow(List<object> parameters)
        {
            Window win = parameters[0] as Window;           
            win.Close();
        }

        public DvrTimingParameterSetViewModel()
        {
            // The name of the last user to log in, read from config, picks the user record whose
            // FaceStyleNo selects the colour plan.
            string userName = (string)AppConfigHelper.GetValue("LastLoginName", typeof(string));
            User user = SQLiteDatabaseHelper.GetUser(userName);
            this.CurrColorPlan = new ApplicationColorPlan((int)user.FaceStyleNo);//添加颜色方案
            // The four fixed interval choices are added before the selected interval is loaded
            // from config.
            strSetInteralDays = new ObservableCollection<string>();
            strSetInteralDays.Add("1");
            strSetInteralDays.Add("7");
            strSetInteralDays.Add("15");
            strSetInteralDays.Add("30");         
            // Saved strings are loaded as they are; nothing here checks that they are numeric.
            StrSelectInteralDay = (string)AppConfigHelper.GetValue("DvrTimingInteral", typeof(string));
            StrTimingHour = (string)AppConfigHelper.GetValue("TimingHour", typeof(string));
            StrTimingMin = (string)AppConfigHelper.GetValue("TimingMin", typeof(string));
            StrTimingSec = (string)AppConfigHelper.GetValue("TimingSec", typeof(string));
            // The unboxing casts need GetValue to return a boxed bool for typeof(bool); any other
            // object throws InvalidCastException.
            IsAutoDoDeviceTiming = (bool)AppConfigHelper.GetValue("IsAutoPerform", typeof(bool));
            IsDisplayTimingLog = (bool)AppConfigHelper.GetValue("IsDisplayTimingLog", typeof(bool));
            IsRebootDeviceAfterTiming = (bool)AppConfigHelper.GetValue("IsRebootDvr", typeof(bool));

        }
    }
}
