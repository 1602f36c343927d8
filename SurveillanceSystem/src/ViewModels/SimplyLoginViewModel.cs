/*
 * A login view model that switches between two modes chosen by SelectedStateIndex and recorded in
 * the config keys SetSimplyOperateMode and bIsMultiIDLoginStyle. Index 1 checks a typed user name
 * and password against the SQLite user store. Index 0 uses fixed credentials against the Nat store
 * and carries the network ID and password into the User given to MainView. Many setters write
 * straight through to config, so loading a value also writes it back. Login validates the fields
 * for the current mode and runs the lookup on a BackgroundWorker; DoWork and the completed handler
 * each re-read SetSimplyOperateMode to pick their branch, and the window and found User travel as
 * elements 0 and 1 of a List<object>.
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
    /// Bindable properties store their value and raise OnPropertyChanged on every set; several also
    /// persist the value to config first.
    /// </summary>
    internal class SimplyLoginViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds the MainView from the latest successful login so that Exit and Closing can close
        /// it; it stays null until then, and each new login replaces the reference.
        /// </summary>
        SurveillanceSystem.Views.MainView mainView;
        private string setNatServer;
        /// <summary>
        /// Every SetNat* setter writes its value under a SetSimply* config key before notifying.
        /// Reading these keys in the constructor or in SelectedStateIndex therefore writes the same
        /// value straight back.
        /// </summary>
        public string SetNatServer
        {
            get
            {
                return setNatServer;
            }

            set
            {
                setNatServer = value;
                AppConfigHelper.SetValue("SetSimplyServerAddress", SetNatServer);
                OnPropertyChanged("SetNatServer");
            }
        }

        private string setNatServerPort;
        public string SetNatServerPort
        {
            get
            {
                return setNatServerPort;
            }

            set
            {
                setNatServerPort = value;
                AppConfigHelper.SetValue("SetSimplyServerPort", SetNatServerPort);
                OnPropertyChanged("SetNatServerPort");
            }
        }

        private string setNatDvrPort;
        public string SetNatDvrPort
        {
            get
            {
                return setNatDvrPort;
            }

            set
            {
                setNatDvrPort = value;
                AppConfigHelper.SetValue("SetSimplyDvrPort", SetNatDvrPort);
                OnPropertyChanged("SetNatDvrPort");
            }
        }

        private string setNatUserName;
        public string SetNatUserName
        {
            get
            {
                return setNatUserName;
            }

            set
            {
                setNatUserName = value;
                AppConfigHelper.SetValue("SetSimplyUserName", SetNatUserName);
                OnPropertyChanged("SetNatUserName");
            }
        }

        private string setNatUserPassword;
        public string SetNatUserPassword
        {
            get
            {
                return setNatUserPassword;
            }

            set
            {
                setNatUserPassword = value;
                AppConfigHelper.SetValue("SetSimplyUserPassword", SetNatUserPassword);
                OnPropertyChanged("SetNatUserPassword");
            }
        }

        private string setRepeatNatUserPassword;
        public string SetRepeatNatUserPassword
        {
            get
            {
                return setRepeatNatUserPassword;
            }

            set
            {
                setRepeatNatUserPassword = value;
                AppConfigHelper.SetValue("SetSimplyRepeatPassword", SetRepeatNatUserPassword);
                OnPropertyChanged("SetRepeatNatUserPassword");
            }
        }

        /// <summary>
        /// Reset to false by the constructor and on every change of SelectedStateIndex, so
        /// switching modes always collapses the parameter panel.
        /// </summary>
        private bool isExpandedParaConfigWindow;
        public bool IsExpandedParaConfigWindow
        {
            get
            {
                return isExpandedParaConfigWindow;
            }
            set
            {
                isExpandedParaConfigWindow = value;
                OnPropertyChanged("IsExpandedParaConfigWindow");
            }
        }

        private int selectedStateIndex;
        /// <summary>
        /// Choosing a mode collapses the panel and reloads every field for that mode. An index
        /// other than 0 or 1 only stores the value and collapses the panel. The change notification
        /// is raised last, after all mode fields are set.
        /// </summary>
        public int SelectedStateIndex
        {
            get
            {
                return selectedStateIndex;
            }
            set
            {
                selectedStateIndex = value;
                IsExpandedParaConfigWindow = false;
                if (SelectedStateIndex == 0)
                {
                    //简单模式下：用户名密码设为默认的
                    LoginName = "admin";
                    Password = "admin";
                    CurrColorPlan = new ApplicationColorPlan(0);
                    IsButtonEnable = true;

                    // The save flag is loaded before the network ID and password because their
                    // setters persist to TempID and TempPassword only while the flag is true. When
                    // the flag is true, the stored values are read and written back unchanged;
                    // when it is false, the fields are blanked and the stored values are left
                    // alone.
                    IsSavePasswordNat = (bool)AppConfigHelper.GetValue("SetIsSaveSimplyLoginIDAndPassworsd", typeof(bool));
                    if (IsSavePasswordNat)
                    {
                        DnsLoginName = (string)AppConfigHelper.GetValue("TempID", typeof(string));
                        DnsLoginPassword = (string)AppConfigHelper.GetValue("TempPassword", typeof(string));
                    }
                    else
                    {
                        DnsLoginName = string.Empty;
                        DnsLoginPassword = string.Empty;
                    }
                    SetNatServer = (string)AppConfigHelper.GetValue("SetSimplyServerAddress", typeof(string));
                    SetNatServerPort = (string)AppConfigHelper.GetValue("SetSimplyServerPort", typeof(string));
                    SetNatDvrPort = (string)AppConfigHelper.GetValue("SetSimplyDvrPort", typeof(string));
                    SetNatUserName = (string)AppConfigHelper.GetValue("SetSimplyUserName", typeof(string));
                    SetNatUserPassword = (string)AppConfigHelper.GetValue("SetSimplyUserPassword", typeof(string));
                    SetRepeatNatUserPassword = (string)AppConfigHelper.GetValue("SetSimplyRepeatPassword", typeof(string));

                    // The two mode keys are always written as a pair with opposite values. Login
                    // and both worker handlers read SetSimplyOperateMode, while the constructor
                    // reads bIsMultiIDLoginStyle to choose the starting index.
                    AppConfigHelper.SetValue("SetSimplyOperateMode", true.ToString());
                    AppConfigHelper.SetValue("bIsMultiIDLoginStyle", false.ToString());
                }
                else if (SelectedStateIndex == 1)
                {
                    //专业模式下：用户名密码为上次登录的用户名密码
                    LoginName = (string)AppConfigHelper.GetValue("LastLoginName", typeof(string));
                    // If the last user is not found, CurrColorPlan keeps its earlier value. At
                    // startup that value is plan 0, because the constructor sets it before
                    // assigning the index.
                    User user = SQLiteDatabaseHelper.GetUser(LoginName);
                    if (user != null)
                    {
                        CurrColorPlan = new ApplicationColorPlan((int)user.FaceStyleNo);
                    }

                    // The IsSavePassword setter writes this value back to the same config key it
                    // was read from.
                    IsSavePassword = (bool)AppConfigHelper.GetValue("IsSavePassword", typeof(bool));
                    if (IsSavePassword)
                    {
                        user = SQLiteDatabaseHelper.GetUser(LoginName);
                        Password = user != null ? user.Password : string.Empty;
                    }
                    else
                    {
                        Password = string.Empty;
                    }

                    AppConfigHelper.SetValue("SetSimplyOperateMode", false.ToString());
                    AppConfigHelper.SetValue("bIsMultiIDLoginStyle", true.ToString());
                }
                OnPropertyChanged("SelectedStateIndex");
            }
        }
        /// <summary>
        /// Assigned from the worker thread in the index 0 branch of DoWork, so its change
        /// notification is raised from that thread.
        /// </summary>
        private User user;
        public User User
        {
            get
            {
                return user;
            }

            set
            {
                user = value;
                OnPropertyChanged("User");
            }
        }
        /// <summary>
        /// Persists to TempID only if IsSavePasswordNat is already true when the value is set;
        /// otherwise only the field changes.
        /// </summary>
        private string dnsLoginName;
        public string DnsLoginName
        {
            get
            {
                return dnsLoginName;
            }

            set
            {
                dnsLoginName = value;
                if (IsSavePasswordNat)
                {
                    AppConfigHelper.SetValue("TempID", DnsLoginName);
                }
                OnPropertyChanged("DnsLoginName");
            }
        }
        /// <summary>
        /// Same rule as DnsLoginName, using the TempPassword key.
        /// </summary>
        private string dnsLoginPassword;
        public string DnsLoginPassword
        {
            get
            {
                return dnsLoginPassword;
            }

            set
            {
                dnsLoginPassword = value;
                if (IsSavePasswordNat)
                {
                    AppConfigHelper.SetValue("TempPassword", DnsLoginPassword);
                }
                OnPropertyChanged("DnsLoginPassword");
            }
        }

        private bool isStartConnecting;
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

        /// <summary>
        /// Every set writes config, including toggles from the view; the completed handler writes
        /// the same key again after a successful login.
        /// </summary>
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
                AppConfigHelper.SetValue("IsSavePassword", IsSavePassword.ToString());
                OnPropertyChanged("IsSavePassword");
            }
        }
        /// <summary>
        /// Persisted under the key that the constructor, SelectedStateIndex and the simple branch
        /// of Login read back, so the names must stay identical.
        /// </summary>
        private bool isSavePasswordNat;
        public bool IsSavePasswordNat
        {
            get
            {
                return isSavePasswordNat;
            }

            set
            {
                isSavePasswordNat = value;
                AppConfigHelper.SetValue("SetIsSaveSimplyLoginIDAndPassworsd", IsSavePasswordNat.ToString());
                OnPropertyChanged("IsSavePasswordNat");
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
        /// Commands are created on their first get and cached; each takes a List&lt;object&gt;
        /// parameter.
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

        /// <summary>
        /// Writes IsCloseMainWindowByLogin and a provisional simple-mode flag, loads the NAT fields
        /// and fixed credentials, and finally sets SelectedStateIndex from bIsMultiIDLoginStyle.
        /// For example, if bIsMultiIDLoginStyle is true, index 1 runs and rewrites
        /// SetSimplyOperateMode to false, overriding the provisional true written here.
        /// </summary>
        public SimplyLoginViewModel()
        {
            IsExpandedParaConfigWindow = false;
            AppConfigHelper.SetValue("IsCloseMainWindowByLogin", true.ToString());
            AppConfigHelper.SetValue("SetSimplyOperateMode", true.ToString());

            SetNatServer = (string)AppConfigHelper.GetValue("SetSimplyServerAddress", typeof(string));
            SetNatServerPort = (string)AppConfigHelper.GetValue("SetSimplyServerPort", typeof(string));
            SetNatDvrPort = (string)AppConfigHelper.GetValue("SetSimplyDvrPort", typeof(string));

            SetNatUserName = (string)AppConfigHelper.GetValue("SetSimplyUserName", typeof(string));
            SetNatUserPassword = (string)AppConfigHelper.GetValue("SetSimplyUserPassword", typeof(string));
            SetRepeatNatUserPassword = (string)AppConfigHelper.GetValue("SetSimplyRepeatPassword", typeof(string));



            // For index 1 these defaults are replaced by the last login name and the saved
            // password when SelectedStateIndex is assigned below.
            LoginName = "admin";
            Password = "admin";

            CurrColorPlan = new ApplicationColorPlan(0);
            IsButtonEnable = true;


            // The flag must be loaded before the two Dns setters run, for the same persistence
            // reason as in SelectedStateIndex.
            IsSavePasswordNat = (bool)AppConfigHelper.GetValue("SetIsSaveSimplyLoginIDAndPassworsd", typeof(bool));
            if (IsSavePasswordNat)
            {
                DnsLoginName = (string)(AppConfigHelper.GetValue("TempID", typeof(string)));
                DnsLoginPassword = (string)(AppConfigHelper.GetValue("TempPassword", typeof(string)));
            }
            else
            {
                DnsLoginName = string.Empty;
                DnsLoginPassword = string.Empty;
            }

            // 根据配置文件信息，进入登录界面时，是哪种登录模式
            if ((bool)AppConfigHelper.GetValue("bIsMultiIDLoginStyle", typeof(bool)))
            {
                //专业模式
                SelectedStateIndex = 1;
            }
            else
            {
                //简单模式
                SelectedStateIndex = 0;
            }
        }

        /// <summary>
        /// The branch is chosen by the SetSimplyOperateMode config value, not by
        /// SelectedStateIndex; the two stay in step because the index setter writes that key.
        /// </summary>
        private void Login(List<object> parameters)
        {
            Window loginView = parameters[0] as Window;
            //点击登录按钮时，判断是简单模式还是专业模式
            if (!(bool)SurveillanceSystem.Helper.AppConfigHelper.GetValue("SetSimplyOperateMode", typeof(bool)))
            {
                // Both flags are reset before validation, so a failed check leaves the button
                // enabled and the connecting flag false.
                IsButtonEnable = true;
                IsStartConnecting = false;
                //专业模式下：判断用户名密码有无为空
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

                // The list holds only the window; the worker appends the User, which the completed
                // handler reads at index 1.
                List<object> tempParameters = new List<object>();
                tempParameters.Add(loginView);
                IsButtonEnable = false;
                BackgroundWorker loginBackgroundWorker = new BackgroundWorker();
                loginBackgroundWorker.DoWork += new DoWorkEventHandler(LoginBackgroundWorker_DoWork);
                loginBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(LoginBackgroundWorker_RunWorkerCompleted);
                loginBackgroundWorker.RunWorkerAsync(tempParameters);
            }
            else
            {
                //简单模式下：判断用户名密码有无为空
                IsButtonEnable = true;
                // Simple mode checks the network ID and password instead of the user name and
                // password, and shows its own messages when they are empty.
                if (DnsLoginName == string.Empty)
                {
                    string msg = (string)Application.Current.FindResource("String_NetWorkIDIsNotNull");
                    MessageBox.Show(msg);
                    return;
                }

                if (DnsLoginPassword == string.Empty)
                {
                    string msg = (string)Application.Current.FindResource("String_NetWorkPasswordIsNotNull");
                    MessageBox.Show(msg);
                    return;
                }

                // The fixed name and password are set here so that DoWork looks up that name in
                // the Nat store and the completed handler compares Password with that record.
                LoginName = "admin";
                Password = "admin";

                // The save flag is re-read from config. When it is on, the typed ID and password
                // are saved explicitly, in addition to what their setters may already have stored.
                IsSavePasswordNat = (bool)SurveillanceSystem.Helper.AppConfigHelper.GetValue("SetIsSaveSimplyLoginIDAndPassworsd", typeof(bool));
                if (IsSavePasswordNat)
                {
                    SurveillanceSystem.Helper.AppConfigHelper.SetValue("TempID", DnsLoginName);
                    SurveillanceSystem.Helper.AppConfigHelper.SetValue("TempPassword", DnsLoginPassword);
                }

                List<object> tempParameters = new List<object>();
                tempParameters.Add(loginView);
                // The button stays disabled until the completed handler runs, which re-enables it
                // in either mode.
                IsButtonEnable = false;
                BackgroundWorker loginBackgroundWorker = new BackgroundWorker();
                loginBackgroundWorker.DoWork += new DoWorkEventHandler(LoginBackgroundWorker_DoWork);
                loginBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(LoginBackgroundWorker_RunWorkerCompleted);
                loginBackgroundWorker.RunWorkerAsync(tempParameters);
            }
        }
        
        /// <summary>
        /// Marks IsCloseMainWindowByLogin as true, closes the stored main window if there is one,
        /// and then closes the login window passed at index 0.
        /// </summary>
        private void Exit(List<object> parameters)
        {
            Window loginView = parameters[0] as Window;
            //解除锁定标识
            AppConfigHelper.SetValue("IsCloseMainWindowByLogin", true.ToString());
            if (mainView != null)
            {
                mainView.Close();
            }
            loginView.Close();
        }
        /// <summary>
        /// 系统关闭事件
        /// </summary>
        public void Closing()
        {
            // Only the stored main window is closed here; the login window itself is left to the
            // caller that raised the close.
            if (mainView != null)
            {
                mainView.Close();
            }
        }
        /// <summary>
        /// Expects [KeyEventArgs, Window]; on Enter it sends just the window through LoginCommand
        /// so that Login gets the same list shape as from the button.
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
        private void LoginBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The mode is read again on the worker thread; if SelectedStateIndex changed it since
            // Login ran, this branch can differ from the one Login validated.
            if (!(bool)SurveillanceSystem.Helper.AppConfigHelper.GetValue("SetSimplyOperateMode", typeof(bool)))
            {
                User user = SQLiteDatabaseHelper.GetUser(LoginName);
                List<object> parameters = e.Argument as List<object>;
                parameters.Add(user);
                e.Result = parameters;
            }
            else
            {
                // If the Nat lookup yields null, the next line throws; BackgroundWorker records
                // that in e.Error, and reading e.Result in the completed handler then rethrows it.
                User = Nat_SQLiteDatabaseHelper.GetUser(LoginName);
                User.IsStartConnecting = true;

                List<object> parameters = e.Argument as List<object>;
                // The network ID and password are copied onto the user so that MainView receives
                // them together with the account.
                User.DnsLoginName = DnsLoginName;
                User.DnsLoginPassword = DnsLoginPassword;
                parameters.Add(User);
                e.Result = parameters;
            }
        }

        private void LoginBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // The professional branch follows the same steps as the plain login view model,
                // except that the new MainView is kept in the mainView field.
                if (!(bool)SurveillanceSystem.Helper.AppConfigHelper.GetValue("SetSimplyOperateMode", typeof(bool)))
                {
                    IsButtonEnable = true;
                    List<object> parameters = e.Result as List<object>;
                    User user = parameters[1] as User;
                    if (user != null)
                    {
                        bool isPasswordEqual = Password.Equals(user.Password);
                        if (isPasswordEqual)
                        {
                            // LastLoginName and IsSavePassword are saved only on a successful
                            // professional login; index 1 of SelectedStateIndex reads them back.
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
                            // Kept in mainView so that Exit and Closing can close this window
                            // later; a previous reference is overwritten without being closed.
                            mainView = new MainView(user, loginView);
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
                        LoginName = string.Empty;

                        string msg = (string)Application.Current.FindResource("String_TheUserDoesNotExistPeriod");
                        MessageBox.Show(msg);
                    }
                }
                else
                {
                    // The simple branch writes no LastLoginName, logs to the Nat store and does
                    // not set the view model's IsStartConnecting.
                    IsButtonEnable = true;
                    List<object> parameters = e.Result as List<object>;
                    User user = parameters[1] as User;
                    if (user != null)
                    {
                        // Password here is the fixed value set in Login, compared ordinally with
                        // the password of the record from the Nat store.
                        bool isPasswordEqual = Password.Equals(user.Password);
                        if (isPasswordEqual)
                        {
                            //日志
                            string info1 = string.Empty;
                            Log log = new Log(-1, LogType.UserLogin, user.LoginName, DateTime.Now, DateTime.Now, info1);
                            SurveillanceSystem.Helper.Nat_SQLiteDatabaseHelper.AddLog(log);
                            //密码清除
                            user.Password = string.Empty;
                            user.NewPassword = string.Empty;
                            user.PasswordRepeat = string.Empty;
                            Password = string.Empty;

                            Window loginView = parameters[0] as Window;
                            // This flag was already set in DoWork; it is set again just before the
                            // user is handed to MainView.
                            user.IsStartConnecting = true;
                            mainView = new MainView(user, loginView);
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
                        // Clearing the name does not block the next simple login, because Login
                        // sets the fixed name again before each lookup.
                        LoginName = string.Empty;
                        string msg = (string)Application.Current.FindResource("String_TheUserDoesNotExistPeriod");
                        MessageBox.Show(msg);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
    }
}
