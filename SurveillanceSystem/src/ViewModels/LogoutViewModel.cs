/*
 * Backs a logout dialog that asks the logged-in user to confirm the logout with their password.
 * The OK, Enter-key and Cancel commands each get the dialog Window inside a list of command
 * parameters. OK rejects an empty password, then loads the stored user from the SQLite helper on a
 * BackgroundWorker and compares the two passwords. The completion handler either logs the logout,
 * sets IsMainWindowClose to true and closes the dialog, or shows an error and leaves it open.
 * Cancel and both verification outcomes clear the password fields on the shared LoginUser.
 */
using System.Windows;
using System.Windows.Input;
using SurveillanceSystem.Commands;
using SurveillanceSystem.Models;
using SurveillanceSystem.Types;
using System.Collections.Generic;
using System.ComponentModel;
using System;
using SurveillanceSystem.Helper;
using SurveillanceSystem.ViewModels;
namespace SurveillanceSystem.ViewModels
{
    public class LogoutViewModel : ViewModelBase
    {     
        // login user
        public User LoginUser { get; set; }

        // if close main window
        public bool IsMainWindowClose { get; set; }

        /// <summary>
        /// The setter raises change notification so that views bound to CurrColorPlan update when
        /// it is replaced.
        /// </summary>
        private ApplicationColorPlan currColorPlan;
        public ApplicationColorPlan CurrColorPlan
        {
            get { return currColorPlan; }
            set
            {
                currColorPlan = value;
                OnPropertyChanged("CurrColorPlan");
            }
        }     
  
        private ICommand okCommand;
        public ICommand OkCommand
        {
            get
            {
                if (okCommand == null)
                {
                    // Created on first access and reused after that; Ok expects the dialog Window
                    // at index 0 of the parameter list.
                    okCommand = new DelegateCommand<List<object>>(Ok);
                }
                return okCommand;
            }
        }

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

        private ICommand keyDownCommand;
        public ICommand KeyDownCommand
        {
            get
            {
                if (keyDownCommand == null)
                {
                    // KeyDown expects the key event args at index 0 and the Window at index 1.
                    keyDownCommand = new DelegateCommand<List<object>>(KeyDown);
                }
                return keyDownCommand;
            }
        }
        public LogoutViewModel(User loginUser, Window window)
        {
            LoginUser = loginUser;
            IsMainWindowClose = false;

            // initialize configuration file
            string userName = AppConfigHelper.GetValue("LastLoginName", typeof(string)) as string;
            // The color plan follows the user name saved under LastLoginName in the app config,
            // not the LoginUser passed in.
            User user = SQLiteDatabaseHelper.GetUser(userName);
            CurrColorPlan = new ApplicationColorPlan((int)user.FaceStyleNo);
        }

        private void Ok(List<object> parameters)
        {
            Window window = parameters[0] as Window;

            // if password is empty
            if (LoginUser.Password == string.Empty)
            {
                string errorInformation = System.Windows.Application.Current.FindResource("String_PasswordCannotBeEmptyPeriod") as string;
                MessageBox.Show(errorInformation);
                return;                
            }            
            
            // verify password
            List<object> lists = new List<object>();
            // The window goes through the worker as item 0 so the completion handler can close it;
            // DoWork appends the check result as item 1.
            lists.Add(window);
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += VerifyBackgroundWorker_DoWork;
            bw.RunWorkerCompleted += VerifyBackgroundWorker_RunWorkerCompleted;
            bw.RunWorkerAsync(lists);
        }       

        private void Cancel(List<object> parameters)
        {
            // if cancel then keep main window open
            Window window = parameters[0] as Window;
            // Leaving the flag false means the logout was not confirmed.
            IsMainWindowClose = false;

            // password status
            LoginUser.Password = string.Empty;
            LoginUser.NewPassword = string.Empty;
            LoginUser.PasswordRepeat = string.Empty;

            window.Close();         
        }


        // for responding to Enter key-down
        private void KeyDown(List<object> parameters)
        {
            KeyEventArgs e = parameters[0] as KeyEventArgs;
            // Only Return acts; the new list puts the window at index 0, which is the layout Ok
            // reads.
            if (e.Key == Key.Return)
            {
                Window window = parameters[1] as Window;
                List<object> lists = new List<object>();
                lists.Add(window);
                OkCommand.Execute(lists);
            }
        }

        #region BackgroundWorker... ...

        private void VerifyBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> lists = e.Argument as List<object>;
            // Runs on the worker thread, loads the stored record by LoginName and compares the
            // passwords with string.Equals, which is an exact ordinal match.
            User user = SQLiteDatabaseHelper.GetUser(LoginUser.LoginName);
            bool verify = LoginUser.Password.Equals(user.Password);
            lists.Add(verify);
            e.Result = lists; 
        }

        private void VerifyBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // This is the list that was passed in, now holding [window, verify].
            List<object> lists = e.Result as List<object>;
            Window window = lists[0] as Window;
            bool verify = (bool)lists[1];

            if (verify)
            {
                // log
                string operDetails = string.Empty;
                // Both timestamp arguments get the current time and the details are empty; the
                // entry is written before the dialog closes.
                Log log = new Log(-1, LogType.UserLogout, LoginUser.LoginName, DateTime.Now, DateTime.Now, operDetails);
                SQLiteDatabaseHelper.AddLog(log);

                // ok
                IsMainWindowClose = true;
                // Cleared on success so that the typed password is not left on the shared User
                // object.
                LoginUser.Password = string.Empty;
                LoginUser.NewPassword = string.Empty;
                LoginUser.PasswordRepeat = string.Empty;

                // close (logout)
                window.Close();
            }
            else
            {
                // Cleared on failure as well, so the user has to retype the password while the
                // dialog stays open.
                LoginUser.Password = string.Empty;
                LoginUser.NewPassword = string.Empty;
                LoginUser.PasswordRepeat = string.Empty;

                string errorInformation = System.Windows.Application.Current.FindResource("String_PasswordErrorPeriod") as string;
                MessageBox.Show(errorInformation);
            }
        }
      
        #endregion
    }
}
