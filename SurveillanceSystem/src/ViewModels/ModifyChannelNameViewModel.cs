/*
 * Backs a dialog that renames one channel. The constructor takes its color plan from the user
 * stored as LastLoginName in the application config, not from the user passed in. OkCommand
 * ignores an empty name and closes the window when the name is unchanged. Otherwise it runs a
 * BackgroundWorker that logs the rename, stores the new name and then closes the window. Both
 * commands expect the dialog Window as the first item of their parameter list.
 */
namespace SurveillanceSystem.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Input;
    using SurveillanceSystem.Commands;
    using SurveillanceSystem.Helper;
    using SurveillanceSystem.Models;
    using SurveillanceSystem.Types;

    /// <summary>
    /// Data context of ModifyChannelNameWindow.xaml 
    /// </summary>
    public class ModifyChannelNameViewModel : ViewModelBase
    {
        //需要修改名称的频道
        public Channel MyChannel { get; set; }

        //新名称
        public string NewName { get; set; }

        //登录的用户
        public User LoginUser { get; set; }

        //当前颜色方案
        private ApplicationColorPlan currColorPlan;

        //当前颜色方案属性
        public ApplicationColorPlan CurrColorPlan
        {
            get { return currColorPlan; }
            set
            {
                currColorPlan = value;
                this.OnPropertyChanged("CurrColorPlan");
            }
        }

        /// <summary>
        /// 确认
        /// </summary>
        /// <param name="parameters"></param>
        private void Ok(List<object> parameters)
        {
            // Null or empty text leaves the dialog open with nothing written; a name made only of
            // spaces passes this check.
            if (!string.IsNullOrEmpty(this.NewName))
            {
                //得到窗体
                Window currWindow = parameters[0] as Window;

                //与原名称相同，直接关闭窗体
                if (this.NewName == this.MyChannel.Name)
                {
                    // An unchanged name closes the dialog with no log entry and no database
                    // update.
                    currWindow.Close();
                    return;
                }

                //修改名称
                var modifyChannelNameBackgroundWorker = new BackgroundWorker();
                modifyChannelNameBackgroundWorker.DoWork += new DoWorkEventHandler(ModifyChannelNameBackgroundWorker_DoWork);
                modifyChannelNameBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(ModifyChannelNameBackgroundWorker_RunWorkerCompleted);
                // The window is passed as the worker argument and comes back as its result.
                // BackgroundWorker raises RunWorkerCompleted on the starting thread's
                // synchronization context, so the close happens on the UI thread.
                modifyChannelNameBackgroundWorker.RunWorkerAsync(currWindow);

            }
        }

        //确认命令
        private ICommand okCommand;
        public ICommand OkCommand
        {
            get
            {
                if (okCommand == null)
                {
                    // The command is created on first read and then reused for every binding.
                    okCommand = new DelegateCommand<List<object>>(Ok);
                }
                return okCommand;
            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="parameters"></param>
        private void Cancel(List<object> parameters)
        {
            //得到窗体
            Window currWindow = parameters[0] as Window;
            currWindow.Close();
        }

        //取消命令
        private ICommand cancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                if (cancelCommand == null)
                {
                    cancelCommand = new DelegateCommand<List<object>>(Cancel);
                }
                return cancelCommand;
            }
        }

        //构造函数
        public ModifyChannelNameViewModel(User user, Channel channel)
        {
            // The color plan follows the user found through the config key and the SQLite user
            // table; FaceStyleNo is cast to int to choose the plan.
            string lastUserName = (string)AppConfigHelper.GetValue("LastLoginName", typeof(string));
            var editUser = SQLiteDatabaseHelper.GetUser(lastUserName);
            this.CurrColorPlan = new ApplicationColorPlan((int)editUser.FaceStyleNo);
            this.LoginUser = user;
            this.MyChannel = channel;
        }


        private void ModifyChannelNameBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            //写日志
            string message = string.Format("[{0}]: {1} -> {2}", MyChannel.Parent.Name, MyChannel.Name, NewName);
            // The log is written before the rename, so the message holds both names. For example,
            // parent Lobby, old name Ch01 and new name Door give [Lobby]: Ch01 -> Door. Both times
            // come from DateTime.Now.
            Log log = new Log(-1, LogType.ModifyChannelName, LoginUser.LoginName, DateTime.Now, DateTime.Now, message);
            SQLiteDatabaseHelper.AddLog(log);

            MyChannel.Name = NewName;
            // The in-memory channel is renamed first so that UpdateChannel stores the new name.
            SQLiteDatabaseHelper.UpdateChannel(MyChannel);

            e.Result = e.Argument;
        }

        private void ModifyChannelNameBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Window currWindow = e.Result as Window;         
            // The dialog stays open until the log entry and the channel update have finished.
            currWindow.Close();
        }
    }
}
