/*
 * View model for a password-change window. Ok first checks on the UI thread that the new password
 * is non-empty and matches its repeat. A background worker then reads the stored user by login
 * name and compares the old password. If it matches, its completion handler copies the new
 * password into Password and starts a second worker that writes a log entry and updates the user
 * row; otherwise it clears the fields and shows an error. The window travels through the worker
 * arguments so it can be closed at the end, and Enter routes into the same Ok path.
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
    using SurveillanceSystem.Types;
    using SurveillanceSystem.Models;

    /// <summary>
    /// Data context of ModifyPasswordWindow.xaml
    /// </summary>
    public class ModifyPasswordViewModel : ViewModelBase
    {
        //当前颜色方案
        private ApplicationColorPlan currColorPlan;
        //登录的用户
        public User LoginUser { get; set; }
        //当前颜色方案属性
        public ApplicationColorPlan CurrColorPlan
        {
            get { return currColorPlan; }
            set
            {
                currColorPlan = value;
                // Raising the notification makes bound views re-read the color plan after it is
                // replaced.
                this.OnPropertyChanged("CurrColorPlan");
            }
        }

        private ICommand okCommand;

        //确认命令
        public ICommand OkCommand
        {
            get
            {
                if (okCommand == null)
                {
                    // Created on first access, then the same instance is returned; its parameter
                    // must be a List<object> with the window at index 0.
                    okCommand = new DelegateCommand<List<object>>(Ok);
                }
                return okCommand;
            }
        }

        private ICommand cancelCommand;

        //取消命令
        public ICommand CancelCommand
        {
            get
            {
                if (cancelCommand == null)
                {
                    // Expects the same list shape as OkCommand, with the window at index 0.
                    cancelCommand = new DelegateCommand<List<object>>(Cancel);
                }
                return cancelCommand;
            }
        }

        //按键处理
        private ICommand keyDownCommand;
        public ICommand KeyDownCommand
        {
            get
            {
                if (keyDownCommand == null)
                {
                    // Its list holds the KeyEventArgs at index 0 and the window at index 1.
                    keyDownCommand = new DelegateCommand<List<object>>(KeyDown);
                }
                return keyDownCommand;
            }
        }

        //构造函数
        public ModifyPasswordViewModel(User user)
        {
            // The color plan comes from the user named by the LastLoginName config value, not from
            // the user passed in.
            string lastUserName = (string)AppConfigHelper.GetValue("LastLoginName",typeof(string));
            var editUser = SQLiteDatabaseHelper.GetUser(lastUserName);
            this.CurrColorPlan = new ApplicationColorPlan((int)editUser.FaceStyleNo);
            // The passed user is the object that is validated, verified and written back by the
            // handlers below.
            this.LoginUser = user;
        }

        /// <summary>
        /// 确认
        /// </summary>
        /// <param name="parameters"></param>
        private void Ok(List<object> parameters)
        {
            //得到窗体
            Window currWindow = parameters[0] as Window;
           
            // The new password cannot be empty, since login refuses an empty password.
            if (string.IsNullOrEmpty(this.LoginUser.NewPassword))
            {
                // Resource lookup by key; the text is cast to string for the message box.
                string passwordCannotBeEmpty = (string)App.Current.FindResource("String_PasswordCannotBeEmptyPeriod");
                MessageBox.Show(passwordCannotBeEmpty);
                return;
            }

            //验证：两次输入的新密码是否相同
            if (this.LoginUser.NewPassword != this.LoginUser.PasswordRepeat)
            {
                // Ordinal inequality; since NewPassword is non-empty here, a null repeat also
                // fails.
                string passwordInconsistent = (string)App.Current.FindResource("String_PasswordInconsistent");
                MessageBox.Show(passwordInconsistent);
                return;
            }
           
            //验证：旧密码是否正确
            var arg = new List<object>();
            // The window sits at index 0; DoWork appends the verification bool at index 1, and the
            // completion handler reads both by position.
            arg.Add(currWindow);
            var verifyBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            verifyBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(VerifyBackgroundWorker_DoWork);
	        verifyBackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(VerifyBackgroundWorker_RunWorkerCompleted);
	        // The database read runs off the UI thread. The completion event is raised through the
	        // context captured here, which is the UI thread when Ok runs there, so MessageBox and
	        // Close can run in it.
	        verifyBackgroundWorker.RunWorkerAsync(arg);
        }

        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="parameters"></param>
        private void Cancel(List<object> parameters)
        {
            //得到窗体
            Window currWindow = parameters[0] as Window;

            //清空LoginUser中的密码和确认密码
            LoginUser.Password = string.Empty;
            LoginUser.NewPassword = string.Empty;
            LoginUser.PasswordRepeat = string.Empty;

            // The `as` cast yields null if index 0 is not a Window, and this call would then
            // throw.
            currWindow.Close();
        }

        /// <summary>
        /// 按键处理
        /// </summary>
        /// <param name="parameters"></param>
        private void KeyDown(List<object> parameters)
        {
            //得到按键类型
            KeyEventArgs keyEvent = parameters[0] as KeyEventArgs;
            // Any key other than Enter is ignored.
            if (keyEvent.Key == System.Windows.Input.Key.Enter)
            {
                //得到窗体
                Window currWindow = parameters[1] as Window;

                var argOk = new List<object>();
                argOk.Add(currWindow);
                // Goes through the same command as the button, so the same checks and worker chain
                // apply.
                this.OkCommand.Execute(argOk);
            }
        }

        /// <summary>
        /// 验证旧密码后台工作对象
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void VerifyBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            var arg = e.Argument as List<object>;
            //验证：旧密码是否正确
            var verifyUser = SQLiteDatabaseHelper.GetUser(this.LoginUser.LoginName);
            // Ordinal comparison of the typed old password with the stored one; a null
            // LoginUser.Password throws here.
            bool verify = this.LoginUser.Password.Equals(verifyUser.Password);
            // Mutates the argument list itself, so the result has the form [window, bool].
            arg.Add(verify);
            e.Result = arg;

        }

        private void VerifyBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //执行结果：结果中包含了需要使用到的窗体对象，密码是否正确
            var resultObj = e.Result as List<object>;
            Window currWindow = resultObj[0] as Window;
            // Reading e.Result rethrows if DoWork threw, so a database error surfaces here.
            bool isVerified = (bool)resultObj[1];

            //密码正确
            if (isVerified)
            {
                // Password now holds the new value, which is what the update below writes.
                this.LoginUser.Password = this.LoginUser.NewPassword;
                this.LoginUser.NewPassword = string.Empty;
                this.LoginUser.PasswordRepeat = string.Empty;

                //更新到数据库
                var modifyPasswordWorker = new BackgroundWorker();
                modifyPasswordWorker.DoWork += new DoWorkEventHandler(ModifyPasswordBackgroundWorker_DoWork);
                modifyPasswordWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(ModifyPasswordBackgroundWorker_RunWorkerCompleted);
                modifyPasswordWorker.RunWorkerAsync(currWindow);
            }
            else
            {
                // All three fields are cleared, so the user must retype everything after a wrong
                // old password.
                LoginUser.Password = string.Empty;
                LoginUser.NewPassword = string.Empty;
                LoginUser.PasswordRepeat = string.Empty;

                string oldPasswordErrorPeriod = (string)App.Current.FindResource("String_OldPasswordErrorPeriod");
                MessageBox.Show(oldPasswordErrorPeriod);
            }
        }

        private void ModifyPasswordBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            string message = string.Empty;
            // Log id -1 and an empty message; both timestamps are the current time.
            Log log = new Log(-1, LogType.ModifyPassword, LoginUser.LoginName, DateTime.Now, DateTime.Now, message);
            SQLiteDatabaseHelper.AddLog(log);
            // LoginUser is passed as both arguments.
            SQLiteDatabaseHelper.UpdateUser(LoginUser, LoginUser);

            // The window is forwarded unchanged so the completion handler can close it.
            e.Result = e.Argument;

        }

        private void ModifyPasswordBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Window currWindow = e.Result as Window;
            // Clears the in-memory passwords once the row has been written.
            LoginUser.Password = string.Empty;
            LoginUser.NewPassword = string.Empty;
            LoginUser.PasswordRepeat = string.Empty;

            //不再保存密码
            AppConfigHelper.SetValue("IsSavePassword", "False");

            // Closing happens only after a successful save path; a wrong old password leaves the
            // window open.
            currWindow.Close();
        }
    }
}
