/*
 * Backs the login window: it holds the user name, password, save-password flag and colour plan as
 * bindable properties. Login checks that both fields are non-empty, looks the user up in the
 * SQLite store on a BackgroundWorker thread, and compares the password on the UI thread once the
 * worker completes. The window travels through the commands as element 0 of a List<object>, and
 * the worker appends the found User as element 1. On a match it saves the login name and
 * save-password flag to config, writes a login log entry, blanks the password fields and creates
 * MainView. When the simple-mode config flag is set, the constructor fills a fixed password and
 * starts the login at once.
 */
using System;
using System.Windows;
using System.Windows.Input;
using SurveillanceSystem.Commands;
using SurveillanceSystem.Models;
using SurveillanceSystem.Types;
using SurveillanceSystem.Views;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Sockets;
using SurveillanceSystem.Helper;

namespace SurveillanceSystem.ViewModels
{
    /// <summary>
    /// Each bindable property stores its value and then raises OnPropertyChanged with its own name,
    /// even when the value did not change.
    /// </summary>
    internal class LoginViewModel : ViewModelBase
    {
        /// <summary>
        /// 开始连接
        /// </summary>
        private bool isStartConnecting;
        /// <summary>
        /// Set to true only after a successful login in the completed handler; the constructor
        /// starts it at false.
        /// </summary>
        public bool IsStartConnecting
        {
            get
            {
                return isStartConnecting;
            }
            set
            {
                isStartConnecting = value;
                OnPropertyChanged("IsStartConnecting");
            }
        }

        private bool isButtonEnable;
        /// <summary>
        /// Set to false from the moment the worker starts until its completed handler runs, and
        /// back to true on every outcome of the handler.
        /// </summary>
        public bool IsButtonEnable
        {
            get
            {
                return isButtonEnable;
            }
            set
            {
                isButtonEnable = value;
                OnPropertyChanged("IsButtonEnable");
            }
        }

        private string loginName;
        public string LoginName
        {
            get
            {
                return loginName;
            }
            set
            {
                loginName = value;
                OnPropertyChanged("LoginName");
            }
        }

        private string password;
        public string Password
        {
            get
            {
                return password;
            }
            set
            {
                password = value;
                OnPropertyChanged("Password");
            }
        }

        private bool isSavePassword;
        public bool IsSavePassword
        {
            get
            {
                return isSavePassword;
            }
            set
            {
                isSavePassword = value;
                OnPropertyChanged("IsSavePassword");
            }
        }

        private ApplicationColorPlan currColorPlan;
        public ApplicationColorPlan CurrColorPlan
        {
            get
            {
                return currColorPlan;
            }
            set
            {
                currColorPlan = value;
                OnPropertyChanged("CurrColorPlan");
            }
        }

        /// <summary>
        /// Each command is created on its first get and then cached, so every binding shares one
        /// DelegateCommand; all three expect a List&lt;object&gt; parameter.
        /// </summary>
        private ICommand loginCommand;
        public ICommand LoginCommand
        {
            get
            {
                if (loginCommand == null)
                {
                    loginCommand = new DelegateCommand<List<object>>(Login);
                }
                return loginCommand;
            }
        }

        private ICommand exitCommand;
        public ICommand ExitCommand
        {
            get
            {
                if (exitCommand == null)
                {
                    exitCommand = new DelegateCommand<List<object>>(Exit);
                }
                return exitCommand;
            }
        }

        private ICommand keyDownCommand;
        public ICommand KeyDownCommand
        {
            get
            {
                if (keyDownCommand == null)
                {
                    keyDownCommand = new DelegateCommand<List<object>>(KeyDown);
                }
                return keyDownCommand;
            }
        }

        public LoginViewModel()
        {
            IsButtonEnable = true;
            IsStartConnecting = false;

            // The last login name from config drives both the colour plan and, when saving is on,
            // the prefilled password; if no such user exists, CurrColorPlan stays null.
            LoginName = (string)AppConfigHelper.GetValue("LastLoginName", typeof(string));
            User user = SQLiteDatabaseHelper.GetUser(LoginName);
            if (user != null)
            {
                CurrColorPlan = new ApplicationColorPlan((int)user.FaceStyleNo);
            }

            IsSavePassword = (bool)AppConfigHelper.GetValue("IsSavePassword", typeof(bool));
            if (IsSavePassword)
            {
                // Password is taken from the stored record only when the save flag is true; a
                // missing user gives string.Empty rather than null, which is what the checks in
                // Login compare against.
                user = SQLiteDatabaseHelper.GetUser(LoginName);
                Password = user != null ? user.Password : string.Empty;
            }
            else
            {
                Password = string.Empty;
            }

            // 如果进入登录界面时，是简单模式
            // 设置简单模式
            if ((bool)SurveillanceSystem.Helper.AppConfigHelper.GetValue("SetSimplyOperateMode", typeof(bool)))
            {
                // The password is forced to a fixed value, and Login runs with App.loginView as
                // the window, so the background lookup can start before the constructor returns.
                Password = "admin";

                List<object> tempParameters = new List<object>();
                tempParameters.Add(App.loginView);

                Login(tempParameters);
            }
        }

        /// <summary>
        /// The checks compare only against string.Empty, so a null LoginName or Password passes
        /// them; a parameter that is not a Window becomes null and is carried on to MainView.
        /// </summary>
        private void Login(List<object> parameters)
        {
            Window loginView = parameters[0] as Window;

            // 专业模式：判断用户名密码有无为空
            if (LoginName == string.Empty)
            {
                string msg = (string)Application.Current.FindResource("String_UserNameCannotBeEmptyPeriod");
                MessageBox.Show(msg);
                return;
            }

            if (Password == string.Empty)
            {
                string msg = (string)Application.Current.FindResource("String_PasswordCannotBeEmptyPeriod");
                MessageBox.Show(msg);
                return;
            }

            // A fresh list is built holding just the window because the worker appends the User to
            // it: index 0 is the window and index 1 is the user.
            List<object> tempParameters = new List<object>();
            tempParameters.Add(loginView);
            IsButtonEnable = false;
            // A new worker is made per login; DoWork runs off the UI thread, and
            // RunWorkerCompleted comes back on the thread that called RunWorkerAsync, which is
            // where MessageBox and MainView are used.
            BackgroundWorker loginBackgroundWorker = new BackgroundWorker();
            loginBackgroundWorker.DoWork += new DoWorkEventHandler(LoginBackgroundWorker_DoWork);
            loginBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(LoginBackgroundWorker_RunWorkerCompleted);
            loginBackgroundWorker.RunWorkerAsync(tempParameters);

        }

        private void Exit(List<object> parameters)
        {
            Window loginView = parameters[0] as Window;
            loginView.Close();
        }

        /// <summary>
        /// Expects [KeyEventArgs, Window]; on Enter it repacks only the window and goes through
        /// LoginCommand, so Login receives the same list shape as from the button.
        /// </summary>
        private void KeyDown(List<object> parameters)
        {
            KeyEventArgs e = parameters[0] as KeyEventArgs;
            if (e.Key == System.Windows.Input.Key.Enter || e.Key == System.Windows.Input.Key.Return)
            {
                Window loginView = parameters[1] as Window;
                List<object> tempParameters = new List<object>();
                tempParameters.Add(loginView);

                LoginCommand.Execute(tempParameters);
            }
        }

        #region 后台线程
        /// <summary>
        /// Only the lookup runs on the worker thread; it reads LoginName as it stands when the
        /// worker starts and adds the result, which may be null, to the list.
        /// </summary>
        private void LoginBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // 专业模式
            User user = SQLiteDatabaseHelper.GetUser(LoginName);
            List<object> parameters = e.Argument as List<object>;
            parameters.Add(user);
            e.Result = parameters;
        }

        /// <summary>
        /// If DoWork threw, reading e.Result here rethrows that error instead of returning the
        /// list.
        /// </summary>
        private void LoginBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //这个界面是提供给专业模式使用的
            IsButtonEnable = true;
            List<object> parameters = e.Result as List<object>;
            User user = parameters[1] as User;
            if (user != null)
            {
                // String.Equals is an ordinal, case-sensitive comparison of the typed password
                // with the stored one.
                bool isPasswordEqual = Password.Equals(user.Password);
                if (isPasswordEqual)
                {
                    // Both settings are written only on success; the constructor reads them back
                    // the next time the window opens.
                    AppConfigHelper.SetValue("LastLoginName", user.LoginName);
                    AppConfigHelper.SetValue("IsSavePassword", IsSavePassword.ToString());

                    //日志
                    string info1 = string.Empty;
                    Log log = new Log(-1, LogType.UserLogin, user.LoginName, DateTime.Now, DateTime.Now, info1);
                    SQLiteDatabaseHelper.AddLog(log);
                    //密码清除
                    user.Password = string.Empty;
                    user.NewPassword = string.Empty;
                    user.PasswordRepeat = string.Empty;
                    Password = string.Empty;

                    Window loginView = parameters[0] as Window;
                    // The MainView instance is not stored here; only its constructor receives the
                    // user and the login window.
                    MainView mainView = new MainView(user, loginView);
                    IsStartConnecting = true;
                }
                else
                {
                    //密码清除
                    user.Password = string.Empty;
                    user.NewPassword = string.Empty;
                    user.PasswordRepeat = string.Empty;

                    string msg = (string)Application.Current.FindResource("String_PasswordErrorPeriod");
                    MessageBox.Show(msg);
                    Password = string.Empty;
                    return;
                }
            }
            else
            {
                // An unknown user clears the name but keeps the typed password.
                LoginName = string.Empty;

                string msg = (string)Application.Current.FindResource("String_TheUserDoesNotExistPeriod");
                MessageBox.Show(msg);
            }

        }
        #endregion
    }
}
