/*
 * A view model for the lock window: the typed password is checked against the stored user on a
 * background worker, and on a match the main window is shown again and both the lock window and
 * the hidden unlock view are closed. The worker carries the lock window through its argument and
 * back in its result list. Closing without a match clears the typed password and shows the unlock
 * view again. isUnlocked is set only on a match and is what Closing reads.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using SurveillanceSystem.Commands;
using SurveillanceSystem.Helper;
using SurveillanceSystem.Models;
using SurveillanceSystem.Views;

namespace SurveillanceSystem.ViewModels
{
    /// <summary>
    /// 锁定窗口的视图模型：输入登录用户的密码解锁
    /// </summary>
    public class LockWindowViewModel : ViewModelBase
    {
        #region 私有字段
        /// <summary>
        /// 当前的配色方案
        /// </summary>
        private ApplicationColorPlan currColorPlan;

        /// <summary>
        /// 解锁视图(Minimized View)，打开本窗口前已被隐藏
        /// </summary>
        private Window unlockView;

        /// <summary>
        /// 是否已经解锁
        /// </summary>
        private bool isUnlocked;
        #endregion

        #region 公共属性
        /// <summary>
        /// 登录的用户
        /// </summary>
        public User LoginUser { get; set; }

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
        #endregion

        #region 命令
        /// <summary>
        /// 确定(解锁)命令
        /// </summary>
        private ICommand okCommand;
        public ICommand OkCommand
        {
            get
            {
                if (okCommand == null)
                {
                    // Created on first read and cached, so bindings always get the same command
                    // instance.
                    okCommand = new DelegateCommand<List<object>>(Ok);
                }
                return okCommand;
            }
        }

        /// <summary>
        /// 窗口关闭命令
        /// </summary>
        private ICommand closingCommand;
        public ICommand ClosingCommand
        {
            get
            {
                if (closingCommand == null)
                {
                    closingCommand = new DelegateCommand<List<object>>(Closing);
                }
                return closingCommand;
            }
        }
        #endregion

        #region 构造器
        /// <summary>
        /// 构造器
        /// </summary>
        /// <param name="loginUser">登录的用户</param>
        /// <param name="unlockView">解锁视图(Minimized View)</param>
        public LockWindowViewModel(User loginUser, Window unlockView)
        {
            // The colour plan comes from the user saved under the last login name in the app
            // config, looked up in the database, not from the loginUser argument.
            string userName = (string)AppConfigHelper.GetValue("LastLoginName", typeof(string));
            User user = SQLiteDatabaseHelper.GetUser(userName);
            CurrColorPlan = new ApplicationColorPlan((int)user.FaceStyleNo);

            LoginUser = loginUser;
            this.unlockView = unlockView;
            isUnlocked = false;
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// 校验密码：parameters[0]为锁定窗口，密码绑定在LoginUser.Password
        /// </summary>
        private void Ok(List<object> parameters)
        {
            // The lock window is handed to the worker so that the completed handler can close it.
            Window window = parameters[0] as Window;

            // 密码不能为空
            if (string.IsNullOrEmpty(LoginUser.Password))
            {
                string errorInformation = Application.Current.FindResource("String_PasswordCannotBeEmptyPeriod") as string;
                MessageBox.Show(errorInformation);
                return;
            }

            // LoginUser.Password holds only what was typed here, so the password is checked
            // against the stored user.
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += VerifyBackgroundWorker_DoWork;
            bw.RunWorkerCompleted += VerifyBackgroundWorker_RunWorkerCompleted;
            // The window goes in as the worker argument and comes back at index 0 of the result
            // list.
            bw.RunWorkerAsync(window);
        }

        /// <summary>
        /// 关闭锁定窗口：清除输入的密码，未解锁时重新显示解锁视图，仍保持锁定
        /// </summary>
        private void Closing(List<object> parameters)
        {
            // The typed password is wiped whether or not the window was unlocked.
            LoginUser.Password = string.Empty;
            if (!isUnlocked)
            {
                // The window was dismissed without a match, so the small locked view returns and
                // the main window stays hidden.
                unlockView.Show();
            }
        }
        #endregion

        #region BackgroundWorker
        /// <summary>
        /// 校验密码执行搞事情
        /// </summary>
        private void VerifyBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a worker thread and reads the password typed into the shared LoginUser,
            // comparing it with the one stored for the same login name.
            User user = SQLiteDatabaseHelper.GetUser(LoginUser.LoginName);
            List<object> lists = new List<object>();
            lists.Add(e.Argument);
            // Index 1 is the outcome, an exact, case-sensitive string comparison.
            lists.Add(LoginUser.Password.Equals(user.Password));
            e.Result = lists;
        }

        /// <summary>
        /// 校验密码完成搞事情
        /// </summary>
        private void VerifyBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Since Ok starts the worker from a command on the UI thread, this handler runs back
            // on that thread and may touch windows.
            List<object> lists = e.Result as List<object>;
            Window window = lists[0] as Window;
            bool verify = (bool)lists[1];
            // Cleared on either outcome, so a failed attempt leaves the box empty for the next
            // try.
            LoginUser.Password = string.Empty;

            if (verify)
            {
                // 解锁：显示主窗口，关闭锁定窗口和解锁视图
                isUnlocked = true;
                // Every open MainView is shown again, undoing the hide done when the window was
                // locked.
                foreach (Window mainView in Application.Current.Windows)
                {
                    if (mainView is MainView)
                    {
                        mainView.Show();
                    }
                }
                // isUnlocked is already true here, so Closing, when it runs for this window, does
                // not show the unlock view that the next line closes.
                window.Close();
                unlockView.Close();
            }
            else
            {
                // 密码错误：保持锁定
                string errorInformation = Application.Current.FindResource("String_PasswordErrorPeriod") as string;
                MessageBox.Show(errorInformation);
            }
        }
        #endregion
    }
}
