/*
 * Drives a user-administration window: it loads the user list from SQLite in the background and
 * lets the view add, edit and delete users through a three-way mode held in State. AddUser and
 * UpdateUser are each invoked twice. The first call in Normal mode switches the mode and puts a
 * user into SelectedUser for the form. The second call validates that user, asks for confirmation
 * and saves it on a BackgroundWorker. Each worker makes its database call off the UI thread, and
 * its completion handler then updates Users, SelectedUser and State; Cancel leaves Add or Update
 * mode, and Ok logs and closes the window.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using SurveillanceSystem.Commands;
using SurveillanceSystem.Helper;
using SurveillanceSystem.Models;
using SurveillanceSystem.Types;
using SurveillanceSystem.Views;
using SurveillanceSystem.ViewModels;
using System;

namespace SurveillanceSystem.ViewModels
{  
    internal class UserManagerViewModel : ViewModelBase
    {           
        #region 属性... ...

        // normal add update
        private AddUpdateNormalState state;
        /// <summary>
        /// Mode read by every command except Ok; a command whose branch does not match the current
        /// mode does nothing, e.g. AddUser while in Update mode.
        /// </summary>
        public AddUpdateNormalState State
        {
            get { return state; }
            set
            {
                state = value;
                OnPropertyChanged("State");
            }
        }

        // current color
        private ApplicationColorPlan currColorPlan;
        /// <summary>
        /// Colour plan built in the constructor from the style number of the last logged-in user.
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

        // selected user
        private User selectedUser;
        /// <summary>
        /// Object the form edits: null in Normal mode with nothing picked, a fresh User in Add
        /// mode, and a new User built from the picked one in Update mode. The DoWork handlers read
        /// it from the worker thread.
        /// </summary>
        public User SelectedUser
        {
            get { return selectedUser; }
            set
            {
                selectedUser = value;
                OnPropertyChanged("SelectedUser");
            }
        }

        // users
        private ObservableCollection<User> users;
        /// <summary>
        /// Stays null from construction until the load worker completes and assigns its result.
        /// </summary>
        public ObservableCollection<User> Users
        {
            get { return users; }
            set
            {
                users = value;
                OnPropertyChanged("Users");
            }
        }

        // Temporary cache (for cancel use in case user update operator)
        private int tempUserIndex;

        #endregion

        #region Command... ...

        /// <summary>
        /// Each command is created on first read and then reused, so repeated reads by bindings get
        /// the same instance.
        /// </summary>
        private ICommand addUserCommand;
        public ICommand AddUserCommand
        {
            get
            {
                if (addUserCommand == null)
                {
                    addUserCommand = new DelegateCommand(AddUser);                    
                }
                return addUserCommand;
            }
        }
        
        private ICommand updateUserCommand;
        public ICommand UpdateUserCommand
        {
            get
            {
                if (updateUserCommand == null)
                {
                    updateUserCommand = new DelegateCommand(UpdateUser);
                }
                return updateUserCommand;
            }
        }

        private ICommand deleteUserCommand;
        public ICommand DeleteUserCommand
        {
            get
            {
                if (deleteUserCommand == null)
                {
                    deleteUserCommand = new DelegateCommand(DeleteUser);
                }
                return deleteUserCommand;
            }
        }

        private ICommand okCommand;
        public ICommand OkCommand
        {
            get
            {
                if (okCommand == null)
                {
                    // The view passes a list of objects; Ok expects its first element to be the
                    // window to close.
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
                    cancelCommand = new DelegateCommand(Cancel);
                }
                return cancelCommand;
            }
        }

        #endregion
        
        #region 初始化... ...

        /// <summary>
        /// Reads the last login name from the app config and looks that user up in SQLite to choose
        /// the colour plan. It then resets to Normal mode with no selection and a cached index of
        /// -1, and starts loading the user list; the constructor returns before the list arrives.
        /// </summary>
        public UserManagerViewModel()
        {
            // initialize configuration file
            string userName = AppConfigHelper.GetValue("LastLoginName", typeof(string)) as string;
            User user = SQLiteDatabaseHelper.GetUser(userName);
            CurrColorPlan = new ApplicationColorPlan((int)user.FaceStyleNo);

            // normal state
            State = AddUpdateNormalState.Normal;
            Users = null;           
            SelectedUser = null;           
            tempUserIndex = -1;
                   
            // get users
            BackgroundWorker bw = new BackgroundWorker();
            // DoWork runs off the UI thread, while RunWorkerCompleted is raised on the thread that
            // called RunWorkerAsync, so Users is assigned where bindings can observe it.
            bw.DoWork += GetUsersBackgroundWorker_DoWork;
            bw.RunWorkerCompleted += GetUsersBackgroundWorker_RunWorkerCompleted;
            bw.RunWorkerAsync();                       
        }

        #endregion

        #region 事件... ...

        /// <summary>
        /// A call in Add mode runs its checks in this order: reserved name, duplicate name, empty
        /// name, empty password, password mismatch. The first failure shows its message and
        /// returns, keeping Add mode and the typed data. Example: typing "admin" fails at the first
        /// check with the name-occupied message, even when no listed user has that name.
        /// </summary>
        private void AddUser()
        {      
            // normal state
            if (State == AddUpdateNormalState.Normal)
            {
                State = AddUpdateNormalState.Add;
         
                // new user
                SelectedUser = new User();                
                return;
            }          

            // add state
            if (State == AddUpdateNormalState.Add)
            {            
                // cant't be admin
                if (SelectedUser.LoginName == "admin")
                {
                    string errorInformation = System.Windows.Application.Current.FindResource("String_TheUserNameHasBeenOccupiedPeriod") as string;
                    MessageBox.Show(errorInformation);  
                    return;
                }                

                // if exited same user
                foreach (User user in Users)
                {
                    // String == is an ordinal, case-sensitive comparison, so "Bob" is not a
                    // duplicate of "bob".
                    if(user.LoginName == SelectedUser.LoginName)
                    {
                        string errorInformation = System.Windows.Application.Current.FindResource("String_TheUserNameHasBeenOccupiedPeriod") as string;
                        MessageBox.Show(errorInformation);  
                        return;
                    }
                }

                // can't be null
                if (SelectedUser.LoginName == string.Empty)
                {
                    string errorInformation = System.Windows.Application.Current.FindResource("String_IDCannotBeEmptyPeriod") as string;
                    MessageBox.Show(errorInformation);
                    return;
                }

                // can't be empty, login refuses an empty password
                if (SelectedUser.Password == string.Empty)
                {
                    string errorInformation = System.Windows.Application.Current.FindResource("String_PasswordCannotBeEmptyPeriod") as string;
                    MessageBox.Show(errorInformation);
                    return;
                }

                // if password not same as repeat
                if (SelectedUser.Password != SelectedUser.PasswordRepeat)
                {
                    string errorInformation = System.Windows.Application.Current.FindResource("String_PasswordInconsistent") as string;
                    MessageBox.Show(errorInformation);
                    return;
                }

                // Only Yes starts the save; No returns still in Add mode so the user can keep
                // editing.
                if (MessageBox.Show(System.Windows.Application.Current.FindResource("String_SureToAddUserQuestionMark") as string, System.Windows.Application.Current.FindResource("String_Tips") as string, MessageBoxButton.YesNo) == MessageBoxResult.Yes) 
                {
                    BackgroundWorker bw = new BackgroundWorker();
                    bw.DoWork += AddUserBackgroundWorker_DoWork;
                    bw.RunWorkerCompleted += AddUserBackgroundWorker_RunWorkerCompleted;
                    bw.RunWorkerAsync();
                }               
                
                return;
            }

        }

        private void UpdateUser()
        {
            // The index of the picked user in Users is stored first. SelectedUser then points at a
            // new User built from the picked one, so the form edits that object while
            // Users[tempUserIndex] still holds the listed user for the duplicate check, the
            // database call and Cancel.
            if (State == AddUpdateNormalState.Normal && SelectedUser != null)
            {
                State = AddUpdateNormalState.Update;
                // cache 
                tempUserIndex = Users.IndexOf(SelectedUser);
                SelectedUser = new User(SelectedUser);
                return;
            }
          
            if (State == AddUpdateNormalState.Update)
            {
                // cant't be admin
                if (SelectedUser.LoginName == "admin")
                {
                    string errorInformation = System.Windows.Application.Current.FindResource("String_TheUserNameHasBeenOccupiedPeriod") as string;
                    MessageBox.Show(errorInformation);
                    return;
                }

                // if exited same user
                foreach (User user in Users)
                {
                    // The reference test skips the entry being edited, so keeping its own name
                    // passes. Example: if Users[2] is "bob" and the name stays "bob", only
                    // Users[2] matches and the edit is allowed; changing it to the name of
                    // Users[0] is rejected.
                    if (user.LoginName == SelectedUser.LoginName && (object)user != (object)Users[(int)tempUserIndex])
                    {
                        string errorInformation = System.Windows.Application.Current.FindResource("String_TheUserNameHasBeenOccupiedPeriod") as string;
                        MessageBox.Show(errorInformation);
                        return;
                    }
                }

                // can't be null
                if (SelectedUser.LoginName == string.Empty)
                {
                    string errorInformation = System.Windows.Application.Current.FindResource("String_IDCannotBeEmptyPeriod") as string;
                    MessageBox.Show(errorInformation);
                    return;
                }

                // can't be empty, login refuses an empty password
                if (SelectedUser.Password == string.Empty)
                {
                    string errorInformation = System.Windows.Application.Current.FindResource("String_PasswordCannotBeEmptyPeriod") as string;
                    MessageBox.Show(errorInformation);
                    return;
                }

                // if password not same as repeat
                if (SelectedUser.Password != SelectedUser.PasswordRepeat)
                {
                    string errorInformation = System.Windows.Application.Current.FindResource("String_PasswordInconsistent") as string;
                    MessageBox.Show(errorInformation);
                    return;
                }

                // As with adding, No keeps Update mode and the edits, and Yes saves on a worker.
                if (MessageBox.Show(System.Windows.Application.Current.FindResource("String_SureToUpdateUserQuestionMark") as string, System.Windows.Application.Current.FindResource("String_Tips") as string, MessageBoxButton.YesNo) == MessageBoxResult.Yes) 
                {
                    BackgroundWorker bw = new BackgroundWorker();
                    bw.DoWork += UpdateUserBackgroundWorker_DoWork;
                    bw.RunWorkerCompleted += UpdateUserBackgroundWorker_RunWorkerCompleted;
                    bw.RunWorkerAsync();
                }          
            }
        }
        
        /// <summary>
        /// Works only in Normal mode with a selection and after a Yes; the database delete runs on
        /// a worker, and the list changes only in its completion handler.
        /// </summary>
        private void DeleteUser()
        {
            // normal state
            if (State == AddUpdateNormalState.Normal && SelectedUser != null)
            {
                if (MessageBox.Show(System.Windows.Application.Current.FindResource("String_SureToDeleteUserQuestionMark") as string, System.Windows.Application.Current.FindResource("String_Tips") as string, MessageBoxButton.YesNo) == MessageBoxResult.Yes) 
                {
                    BackgroundWorker bw = new BackgroundWorker();
                    bw.DoWork += DeleteUserBackgroundWorker_DoWork;
                    bw.RunWorkerCompleted += DeleteUserBackgroundWorker_RunWorkerCompleted;
                    bw.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// Writes a ModifyConfiguration log entry under the current login name, with start and end
        /// time both taken now, before closing the window passed as parameters[0].
        /// </summary>
        private void Ok(List<object> parameters)
        {
            Window window = parameters[0] as Window;       
            
            // log
            string loginName = AppConfigHelper.GetValue("LastLoginName", typeof(string)) as string;
            string operDetails = System.Windows.Application.Current.FindResource("String_UserManagement") as string;
            Log log = new Log(-1, LogType.ModifyConfiguration, loginName, DateTime.Now, DateTime.Now, operDetails);
            SQLiteDatabaseHelper.AddLog(log);

            window.Close();
        }        

        /// <summary>
        /// In Add mode the new User is discarded. In Update mode the listed object at tempUserIndex
        /// is put back, which drops the form edits. Both branches reset the cached index to -1; in
        /// Normal mode nothing happens.
        /// </summary>
        private void Cancel()
        {
           
            // if state is add
            if (State == AddUpdateNormalState.Add)
            {     
                // all data clear
                SelectedUser = null;  
                State = AddUpdateNormalState.Normal;                
                tempUserIndex = -1;  
                return;
            }
            else if (State == AddUpdateNormalState.Update)
            {
                // recover
                SelectedUser = Users[tempUserIndex];                
                State = AddUpdateNormalState.Normal;
                tempUserIndex = -1;

                return;
            }               
        }      

        #endregion

        #region BackgroundWorker... ...

        private void GetUsersBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            ObservableCollection<User> users = SQLiteDatabaseHelper.GetUsers();
            e.Result = users;
        }

        private void GetUsersBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The as-cast leaves Users null if the result is not an ObservableCollection<User>.
            ObservableCollection<User> users = e.Result as ObservableCollection<User>;
            Users = users;
        }

        private void AddUserBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Saves SelectedUser as it stands when the worker runs, and the completion handler
            // then adds that same object to Users.
            SQLiteDatabaseHelper.AddUser(SelectedUser);
        }

        private void AddUserBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // When ShowWorkerError returns true the handler stops here, so Users is unchanged and
            // Add mode stays with the form data.
            if (ShowWorkerError(e)) return;

            // add
            Users.Add(SelectedUser);

            // normal
            SelectedUser = null;
            State = AddUpdateNormalState.Normal;
        }
        
        private void DeleteUserBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
             // Deletes whatever SelectedUser holds when the worker runs.
             SQLiteDatabaseHelper.DeleteUser(SelectedUser);
          
        }

        private void DeleteUserBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // On a reported error the selection and list stay as they were; otherwise the same
            // object is removed from Users and the selection cleared.
            if (ShowWorkerError(e)) return;

            // delete
            Users.Remove(SelectedUser);
            
            // normal
            SelectedUser = null;
        }

        private void UpdateUserBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Passes both the edited object and the listed original, so the helper receives the
            // new values and the user they replace.
            SQLiteDatabaseHelper.UpdateUser(SelectedUser, Users[tempUserIndex]);
          
        }

        private void UpdateUserBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // On success the edited object takes the original's slot in Users, and SelectedUser is
            // reassigned to that same object from the slot. The mode returns to Normal, while
            // tempUserIndex is left as it is.
            if (ShowWorkerError(e)) return;

            // update
            Users[tempUserIndex] = SelectedUser;
            SelectedUser = Users[tempUserIndex];

            // normal
            State = AddUpdateNormalState.Normal;
        }
   
        #endregion
    }
}
