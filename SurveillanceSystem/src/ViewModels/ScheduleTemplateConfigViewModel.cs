/*
 * Backs a window for managing schedule templates, each holding six start and end time periods,
 * saved in a SQLite store through SQLiteDatabaseHelper. The State property drives a two-press
 * flow: the first Add or Update press enters an edit mode, the second validates the selected
 * template and hands the database write to a BackgroundWorker, and Cancel leaves the edit mode.
 * tempScheduleTemplate holds what Cancel restores. The list is loaded by a background worker that
 * the constructor starts, and SelectedScheduleTemplate is the object that every command reads and
 * writes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows;
using SurveillanceSystem.Helper;
using SurveillanceSystem.Commands;
using SurveillanceSystem.Models;
using SurveillanceSystem.Types;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace SurveillanceSystem.ViewModels
{
    public class ScheduleTemplateConfigViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds what Cancel restores: in Add mode the selection that the new blank template
        /// replaced, in Update mode a copy taken before editing began; it is set back to null
        /// whenever an edit ends.
        /// </summary>
        private ScheduleTemplate tempScheduleTemplate;

        public User LoginUser { get; set; }

        private AddUpdateNormalState state;
        /// <summary>
        /// Normal, Add or Update; AddScheduleTemplate, UpdateScheduleTemplate and Cancel branch on
        /// it, so the same button does different work depending on the current mode.
        /// </summary>
        public AddUpdateNormalState State
        {
            get
            {
                return state;
            }
            set
            {
                state = value;
                this.OnPropertyChanged("State");
            }
        }

        private ObservableCollection<ScheduleTemplate> scheduleTemplates;
        public ObservableCollection<ScheduleTemplate> ScheduleTemplates
        {
            get
            {
                return scheduleTemplates;
            }
            set
            {
                scheduleTemplates = value;
                this.OnPropertyChanged("ScheduleTemplates");
            }
        }

        /// <summary>
        /// The template bound to the editor; during Add it is a new object not yet in the list, and
        /// the worker handlers read this property when they run, not when they were started.
        /// </summary>
        private ScheduleTemplate selectedScheduleTemplate;
        public ScheduleTemplate SelectedScheduleTemplate
        {
            get
            {
                return selectedScheduleTemplate;
            }
            set
            {
                selectedScheduleTemplate = value;
                this.OnPropertyChanged("SelectedScheduleTemplate");
            }
        }

        /// <summary>
        /// Colour scheme for the window, built in the constructor from the face style number of the
        /// last-logged-in user.
        /// </summary>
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

        #region ICommand

        private ICommand okCommand;
        /// <summary>
        /// The command parameter is a list whose first item must be the window to close.
        /// </summary>
        public ICommand OKCommand
        {
            get
            {
                if (okCommand == null)
                    okCommand = new DelegateCommand<List<object>>(OK);
                return okCommand;
            }
        }

        private ICommand addScheduleTemplateCommand;
        public ICommand AddScheduleTemplateCommand
        {
            get
            {
                if (addScheduleTemplateCommand == null)
                    addScheduleTemplateCommand = new DelegateCommand(AddScheduleTemplate);
                return addScheduleTemplateCommand;
            }
        }

        private ICommand updateScheduleTemplateCommand;
        public ICommand UpdateScheduleTemplateCommand
        {
            get
            {
                if (updateScheduleTemplateCommand == null)
                    updateScheduleTemplateCommand = new DelegateCommand(UpdateScheduleTemplate);
                return updateScheduleTemplateCommand;
            }
        }

        private ICommand deleteScheduleTemplateCommand;
        public ICommand DeleteScheduleTemplateCommand
        {
            get
            {
                if (deleteScheduleTemplateCommand == null)
                    deleteScheduleTemplateCommand = new DelegateCommand(DeleteScheduleTemplate);
                return deleteScheduleTemplateCommand;
            }
        }

        private ICommand cancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                if (cancelCommand == null)
                    cancelCommand = new DelegateCommand(Cancel);
                return cancelCommand;
            }
        }

        #endregion

        /// <summary>
        /// The colour plan comes from the user whose name is stored as LastLoginName in the app
        /// config and looked up in the database, not from loginUser.
        /// </summary>
        public ScheduleTemplateConfigViewModel(User loginUser)
        {
            string lastLoginName = (string)AppConfigHelper.GetValue("LastLoginName", typeof(string));
            User u = SQLiteDatabaseHelper.GetUser(lastLoginName);
            CurrColorPlan = new ApplicationColorPlan((int)u.FaceStyleNo);

            // LoginUser must be set before the worker starts, because
            // GetScheduleTemplatesBW_DoWork reads it to load that user's templates.
            this.LoginUser = loginUser;

            this.State = AddUpdateNormalState.Normal;

            // Loading runs off the UI thread, so ScheduleTemplates stays null until
            // GetScheduleTemplatesBW_DoWork assigns it.
            BackgroundWorker GetScheduleTemplatesBW = new BackgroundWorker();
            GetScheduleTemplatesBW.DoWork += new DoWorkEventHandler(GetScheduleTemplatesBW_DoWork);
            GetScheduleTemplatesBW.RunWorkerAsync();
        }

        private void OK(List<object> parameters)
        {
            // Only the first item is used, and it is cast with as, so the caller must put the
            // window at index 0.
            Window win = parameters[0] as Window;

            win.Close();
        }

        private void AddScheduleTemplate()
        {
            // First press: switch to Add and put a new template, tied to the login user's ID, in
            // the editor, keeping the old selection for Cancel.
            if (this.State == AddUpdateNormalState.Normal)
            {
                this.State = AddUpdateNormalState.Add;

                this.tempScheduleTemplate = this.SelectedScheduleTemplate;
                this.SelectedScheduleTemplate = new ScheduleTemplate(this.LoginUser.ID);
            }
            else if (this.State == AddUpdateNormalState.Add)
            {
                // Second press: the new template needs a non-empty name, a name no listed template
                // already has, and periods whose start is not after their end; the first failure
                // shows a localized message and leaves the mode at Add so the user can correct it.
                if (this.SelectedScheduleTemplate.Name == string.Empty)
                {
                    string msg = (string)Application.Current.FindResource("String_NameCannotBeEmptyPeriod");
                    MessageBox.Show(msg);

                    return;
                }

                // Names are compared with ==, which is exact and case-sensitive, so a name that
                // differs only in letter case passes.
                foreach (ScheduleTemplate t in this.ScheduleTemplates)
                {
                    if (t.Name == this.SelectedScheduleTemplate.Name)
                    {
                        string msg = (string)Application.Current.FindResource("String_TheNameHasBeenOccupiedPeriod");
                        MessageBox.Show(msg);

                        return;
                    }
                }

                // Each period is compared as minutes since midnight: 08:30 to 17:00 gives 510 and
                // 1020 and passes, while 17:00 to 08:30 fails; equal start and end pass, so a
                // period crossing midnight cannot be entered.
                if (this.SelectedScheduleTemplate.Period1.StartHour * 60 + this.SelectedScheduleTemplate.Period1.StartMinute > this.SelectedScheduleTemplate.Period1.EndHour * 60 + this.SelectedScheduleTemplate.Period1.EndMinute
                      || this.SelectedScheduleTemplate.Period2.StartHour * 60 + this.SelectedScheduleTemplate.Period2.StartMinute > this.SelectedScheduleTemplate.Period2.EndHour * 60 + this.SelectedScheduleTemplate.Period2.EndMinute
                      || this.SelectedScheduleTemplate.Period3.StartHour * 60 + this.SelectedScheduleTemplate.Period3.StartMinute > this.SelectedScheduleTemplate.Period3.EndHour * 60 + this.SelectedScheduleTemplate.Period3.EndMinute
                      || this.SelectedScheduleTemplate.Period4.StartHour * 60 + this.SelectedScheduleTemplate.Period4.StartMinute > this.SelectedScheduleTemplate.Period4.EndHour * 60 + this.SelectedScheduleTemplate.Period4.EndMinute
                      || this.SelectedScheduleTemplate.Period5.StartHour * 60 + this.SelectedScheduleTemplate.Period5.StartMinute > this.SelectedScheduleTemplate.Period5.EndHour * 60 + this.SelectedScheduleTemplate.Period5.EndMinute
                      || this.SelectedScheduleTemplate.Period6.StartHour * 60 + this.SelectedScheduleTemplate.Period6.StartMinute > this.SelectedScheduleTemplate.Period6.EndHour * 60 + this.SelectedScheduleTemplate.Period6.EndMinute)
                {
                    string msg = (string)Application.Current.FindResource("String_EndTimeCanNotLessThanStartTimePeriod");
                    MessageBox.Show(msg);
                    return;
                }

                // The database insert runs on a worker; the template joins the list and the mode
                // returns to Normal only in the completion handler.
                BackgroundWorker AddScheduleTemplateBW = new BackgroundWorker();
                AddScheduleTemplateBW.DoWork += new DoWorkEventHandler(AddScheduleTemplateBW_DoWork);
                AddScheduleTemplateBW.RunWorkerCompleted += new RunWorkerCompletedEventHandler(AddScheduleTemplateBW_RunWorkerCompleted);
                AddScheduleTemplateBW.RunWorkerAsync();
            }
        }

        private void UpdateScheduleTemplate()
        {
            // First press: the two built-in templates, recognized by their localized names, are
            // refused before any copy is taken.
            if (this.State == AddUpdateNormalState.Normal)
            {
                if (this.SelectedScheduleTemplate.Name == (string)Application.Current.FindResource("String_EmptyTemplate")
                    || this.SelectedScheduleTemplate.Name == (string)Application.Current.FindResource("String_AllDayTemplate"))
                {
                    string msg = (string)Application.Current.FindResource("String_CanNotUpdateTheScheduleTemplatePeriod");
                    MessageBox.Show(msg);

                    return;
                }

                // A copy is kept before editing starts, and Cancel puts that copy back in the list
                // in place of the edited object and selects it.
                this.tempScheduleTemplate = new ScheduleTemplate(this.SelectedScheduleTemplate);

                this.State = AddUpdateNormalState.Update;


            }
            else if (this.State == AddUpdateNormalState.Update)
            {
                // Second press runs the same checks as Add, except that the uniqueness test skips
                // the template with the same ID, so keeping its own name is allowed.
                if (this.SelectedScheduleTemplate.Name == string.Empty)
                {
                    string msg = (string)Application.Current.FindResource("String_NameCannotBeEmptyPeriod");
                    MessageBox.Show(msg);

                    return;
                }

                foreach (ScheduleTemplate t in this.ScheduleTemplates)
                {
                    if (t.ID != this.SelectedScheduleTemplate.ID && t.Name == this.SelectedScheduleTemplate.Name)
                    {
                        string msg = (string)Application.Current.FindResource("String_TheNameHasBeenOccupiedPeriod");
                        MessageBox.Show(msg);

                        return;
                    }
                }

                if (this.SelectedScheduleTemplate.Period1.StartHour * 60 + this.SelectedScheduleTemplate.Period1.StartMinute > this.SelectedScheduleTemplate.Period1.EndHour * 60 + this.SelectedScheduleTemplate.Period1.EndMinute
                      || this.SelectedScheduleTemplate.Period2.StartHour * 60 + this.SelectedScheduleTemplate.Period2.StartMinute > this.SelectedScheduleTemplate.Period2.EndHour * 60 + this.SelectedScheduleTemplate.Period2.EndMinute
                      || this.SelectedScheduleTemplate.Period3.StartHour * 60 + this.SelectedScheduleTemplate.Period3.StartMinute > this.SelectedScheduleTemplate.Period3.EndHour * 60 + this.SelectedScheduleTemplate.Period3.EndMinute
                      || this.SelectedScheduleTemplate.Period4.StartHour * 60 + this.SelectedScheduleTemplate.Period4.StartMinute > this.SelectedScheduleTemplate.Period4.EndHour * 60 + this.SelectedScheduleTemplate.Period4.EndMinute
                      || this.SelectedScheduleTemplate.Period5.StartHour * 60 + this.SelectedScheduleTemplate.Period5.StartMinute > this.SelectedScheduleTemplate.Period5.EndHour * 60 + this.SelectedScheduleTemplate.Period5.EndMinute
                      || this.SelectedScheduleTemplate.Period6.StartHour * 60 + this.SelectedScheduleTemplate.Period6.StartMinute > this.SelectedScheduleTemplate.Period6.EndHour * 60 + this.SelectedScheduleTemplate.Period6.EndMinute)
                {
                    string msg = (string)Application.Current.FindResource("String_EndTimeCanNotLessThanStartTimePeriod");
                    MessageBox.Show(msg);
                    return;
                }

                // No completion handler is attached: UpdateScheduleTemplateBW_DoWork clears the
                // copy and resets the mode itself, and the edited object is already in the list,
                // so nothing is added.
                BackgroundWorker UpdateScheduleTemplateBW = new BackgroundWorker();
                UpdateScheduleTemplateBW.DoWork += new DoWorkEventHandler(UpdateScheduleTemplateBW_DoWork);
                UpdateScheduleTemplateBW.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Works in any mode; only the two built-in templates are refused. The row is deleted from
        /// the database first, and the list and selection change afterwards in the completion
        /// handler.
        /// </summary>
        private void DeleteScheduleTemplate()
        {
            if (this.SelectedScheduleTemplate.Name == (string)Application.Current.FindResource("String_EmptyTemplate")
                || this.SelectedScheduleTemplate.Name == (string)Application.Current.FindResource("String_AllDayTemplate"))
            {
                string msg = (string)Application.Current.FindResource("String_CanNotDeleteTheScheduleTemplatePeriod");
                MessageBox.Show(msg);

                return;
            }

            BackgroundWorker DeleteScheduleTemplateBW = new BackgroundWorker();
            DeleteScheduleTemplateBW.DoWork += new DoWorkEventHandler(DeleteScheduleTemplateBW_DoWork);
            DeleteScheduleTemplateBW.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DeleteScheduleTemplateBW_RunWorkerCompleted);
            DeleteScheduleTemplateBW.RunWorkerAsync();
        }

        private void Cancel()
        {
            // Leaving Add: the blank template is dropped and the previous selection returns; the
            // new object was never added to the list.
            if (this.State == AddUpdateNormalState.Add)
            {
                this.SelectedScheduleTemplate = this.tempScheduleTemplate;
                this.tempScheduleTemplate = null;

                this.State = AddUpdateNormalState.Normal;
            }
            else if (this.State == AddUpdateNormalState.Update)
            {
                // Leaving Update: the edited object is bound to the editor and holds the changes,
                // so it is swapped in the list for the copy taken before editing; when it is not
                // found, index is -1 and only the selection changes.
                int index = this.ScheduleTemplates.IndexOf(this.SelectedScheduleTemplate);
                if (index >= 0)
                    this.ScheduleTemplates[index] = this.tempScheduleTemplate;
                this.SelectedScheduleTemplate = this.tempScheduleTemplate;
                this.tempScheduleTemplate = null;

                this.State = AddUpdateNormalState.Normal;
            }
        }

        /// <summary>
        /// Runs on the worker thread; assigns the user's templates and selects the first one, or
        /// null when the user has none.
        /// </summary>
        private void GetScheduleTemplatesBW_DoWork(object sender, DoWorkEventArgs e)
        {
            ScheduleTemplates = SQLiteDatabaseHelper.GetScheduleTemplates(this.LoginUser);

            if(ScheduleTemplates.Count > 0)
                SelectedScheduleTemplate = ScheduleTemplates[0];
            else
                SelectedScheduleTemplate = null;
    
        }

        private void AddScheduleTemplateBW_DoWork(object sender, DoWorkEventArgs e)
        {
            // Writes the current selection; the same object is added to the list once the worker
            // completes.
            SQLiteDatabaseHelper.AddScheduleTemplate(this.SelectedScheduleTemplate);
        }

        /// <summary>
        /// BackgroundWorker raises this on the thread that started it, here the UI thread that ran
        /// the command, so the observable collection can be changed from it.
        /// </summary>
        void AddScheduleTemplateBW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.ScheduleTemplates.Add(this.SelectedScheduleTemplate);
            this.tempScheduleTemplate = null;

            this.State = AddUpdateNormalState.Normal;
        }

        private void UpdateScheduleTemplateBW_DoWork(object sender, DoWorkEventArgs e)
        {
            // Saves the edited template and leaves Update mode; the State change notification is
            // raised from the worker thread.
            SQLiteDatabaseHelper.UpdateScheduleTemplate(this.SelectedScheduleTemplate);

            this.tempScheduleTemplate = null;

            this.State = AddUpdateNormalState.Normal;
        }

        private void DeleteScheduleTemplateBW_DoWork(object sender, DoWorkEventArgs e)
        {
            // Deletes the current selection from the database; the list is not touched until
            // completion.
            SQLiteDatabaseHelper.DeleteScheduleTemplate(this.SelectedScheduleTemplate);
        }

        private void DeleteScheduleTemplateBW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Removes the deleted template from the list and then selects the first remaining
            // template.
            this.ScheduleTemplates.Remove(this.SelectedScheduleTemplate);

            this.SelectedScheduleTemplate = this.ScheduleTemplates[0];
        }
    }
}
