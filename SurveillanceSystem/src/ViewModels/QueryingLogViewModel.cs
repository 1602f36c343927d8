/*
 * Backs a log query window. It loads the local log entries for one calendar day from SQLite on a
 * BackgroundWorker and replaces Logs with the result when the query finishes. The constructor sets
 * QueryDate to today and runs a first query at once; after that, QueryLogCommand re-runs the query
 * with whatever date is bound. Each query replaces the whole Logs collection instead of filling
 * the existing one, and if two queries overlap, the one that finishes last decides what is shown.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using SurveillanceSystem.Commands;
using SurveillanceSystem.Helper;
using SurveillanceSystem.Models;

namespace SurveillanceSystem.ViewModels
{
    /// <summary>
    /// 日志查询窗口的视图模型：按日期查询本地日志
    /// </summary>
    public class QueryingLogViewModel : ViewModelBase
    {
        #region 私有字段
        /// <summary>
        /// 当前的配色方案
        /// </summary>
        private ApplicationColorPlan currColorPlan;

        /// <summary>
        /// 查询的日期
        /// </summary>
        private DateTime queryDate;

        /// <summary>
        /// 查询到的日志
        /// </summary>
        private ObservableCollection<Log> logs;
        #endregion

        #region 公共属性
        /// <summary>
        /// 当前的配色方案
        /// </summary>
        public ApplicationColorPlan CurrColorPlan
        {
            get { return currColorPlan; }
            set
            {
                currColorPlan = value;
                OnPropertyChanged("CurrColorPlan");
            }
        }

        /// <summary>
        /// 查询的日期
        /// </summary>
        public DateTime QueryDate
        {
            get { return queryDate; }
            set
            {
                queryDate = value;
                OnPropertyChanged("QueryDate");
            }
        }

        /// <summary>
        /// 查询到的日志
        /// </summary>
        public ObservableCollection<Log> Logs
        {
            get { return logs; }
            set
            {
                logs = value;
                OnPropertyChanged("Logs");
            }
        }
        #endregion

        #region 命令
        /// <summary>
        /// 查询日志命令
        /// </summary>
        private ICommand queryLogCommand;
        public ICommand QueryLogCommand
        {
            get
            {
                if (queryLogCommand == null)
                {
                    queryLogCommand = new DelegateCommand(QueryLog);
                }
                return queryLogCommand;
            }
        }
        #endregion

        #region 构造器
        /// <summary>
        /// 构造器，打开时查询当天的日志
        /// </summary>
        public QueryingLogViewModel()
        {
            // The color plan is read for the user stored as LastLoginName in the app config.
            string userName = (string)AppConfigHelper.GetValue("LastLoginName", typeof(string));
            User user = SQLiteDatabaseHelper.GetUser(userName);
            CurrColorPlan = new ApplicationColorPlan((int)user.FaceStyleNo);

            // DateTime.Today is midnight of the current day, so only the date part matters to the
            // query.
            QueryDate = DateTime.Today;
            // An empty collection gives the list something to bind to until the first query
            // returns.
            Logs = new ObservableCollection<Log>();
            // Called last, after QueryDate is set, because the worker gets the date as its
            // argument.
            QueryLog();
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// 查询所选日期的日志
        /// </summary>
        private void QueryLog()
        {
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += GetLogsBackgroundWorker_DoWork;
            bw.RunWorkerCompleted += GetLogsBackgroundWorker_RunWorkerCompleted;
            // DateTime is a value type, so the worker gets its own copy of the date, and changing
            // QueryDate afterwards does not affect a query that is already running.
            bw.RunWorkerAsync(QueryDate);
        }
        #endregion

        #region BackgroundWorker
        private void GetLogsBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            DateTime date = (DateTime)e.Argument;
            // This runs on a thread-pool thread and touches only SQLite and the event args, not
            // any bound property.
            e.Result = SQLiteDatabaseHelper.GetLogs(date);
        }

        private void GetLogsBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The completed event is raised on the thread that started the worker, here the UI
            // thread, so Logs can be set directly.
            ObservableCollection<Log> result = e.Result as ObservableCollection<Log>;
            // GetLogs gives null when the Log table is empty; the list is then shown empty.
            if (result == null)
            {
                result = new ObservableCollection<Log>();
            }
            // Replacing the collection raises PropertyChanged("Logs"), which rebinds the list to
            // the new entries.
            Logs = result;
        }
        #endregion
    }
}
