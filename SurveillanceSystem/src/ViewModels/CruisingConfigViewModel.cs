/*
 * Backs a dialog that edits the items of one cruise. Edits go to TempCruise, built from the passed
 * cruise, while SourceCruise holds the original. OK checks each item's duration; a background
 * worker then replaces the cruise's stored items in the SQLite database and assigns the edited
 * item list to SourceCruise. Cancel just closes the window. Commands are created lazily on first
 * access, and OK and Cancel expect a parameter list whose first element is the dialog window.
 */
using SurveillanceSystem.Models;
using System.Collections.ObjectModel;
using SurveillanceSystem.Commands;
using System.Collections.Generic;
using System.Windows;
using System.ComponentModel;
using SurveillanceSystem.Helper;
using System.Windows.Input;

namespace SurveillanceSystem.ViewModels
{
    public class CruisingConfigViewModel : ViewModelBase
    {
        private Cruise sourceCruise;
        private Cruise tempCruise;

        private ApplicationColorPlan currColorPlan;
        private CruiseItem selectedCruiseItem;

        private ICommand addCruiseItemCommand;
        private ICommand okCommand;
        private ICommand cancelCommand;
        private ICommand clearCommand;
        private ICommand deleteCruiseItemCommand;

        public ObservableCollection<int> PresetPoints { get; set; }

        public Cruise SourceCruise
        {
            get { return sourceCruise; }
            set
            {
                sourceCruise = value;
                base.OnPropertyChanged("SourceCruise");
            }
        }

        public Cruise TempCruise
        {
            get { return tempCruise; }
            set
            {
                tempCruise = value;
                OnPropertyChanged("TempCruise");
            }
        }

        public ApplicationColorPlan CurrColorPlan
        {
            get { return currColorPlan; }
            set
            {
                currColorPlan = value;
                OnPropertyChanged("CurrColorPlan");
            }
        }

        public CruiseItem SelectedCruiseItem
        {
            get { return selectedCruiseItem; }
            set
            {
                selectedCruiseItem = value;
                OnPropertyChanged("SelectedCruiseItem");
            }
        }

        public ICommand AddCruiseItemCommand
        {
            get
            {
                if (addCruiseItemCommand == null)
                {
                    addCruiseItemCommand = new DelegateCommand(this.AddCruiseItem);
                }

                return addCruiseItemCommand;
            }
        }

        public ICommand OKCommand
        {
            get
            {
                if (okCommand == null)
                {
                    okCommand = new DelegateCommand<List<object>>(this.OK);
                }

                return okCommand;
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                if (cancelCommand == null)
                {
                    cancelCommand = new DelegateCommand<List<object>>(this.Cancel);
                }

                return cancelCommand;
            }
        }

        public ICommand ClearCommand
        {
            get
            {
                if (clearCommand == null)
                {
                    clearCommand = new DelegateCommand(this.Clear);
                }
                return clearCommand;
            }
        }

        public ICommand DeleteCruiseItemCommand
        {
            get
            {
                if(deleteCruiseItemCommand == null)
                {
                    deleteCruiseItemCommand = new DelegateCommand(this.DeleteCruiseItem);
                }
                return deleteCruiseItemCommand;
            }
        }

        #region constructor
        /// <summary>
        /// Reads the last login name from app settings, loads that user and builds the colour plan
        /// from their face style number, so a user must exist for that name.
        /// </summary>
        public CruisingConfigViewModel(Cruise selectedCruise)
        {
            //0. init commond color plan
            string lastLoginName = (string)AppConfigHelper.GetValue("LastLoginName", typeof(string));
            User currentUser = SQLiteDatabaseHelper.GetUser(lastLoginName);

            CurrColorPlan = new ApplicationColorPlan((int)currentUser.FaceStyleNo);

            //1. Initialize
            SelectedCruiseItem = null;
            SourceCruise = selectedCruise;
            TempCruise = new Cruise(selectedCruise);

            PresetPoints = new ObservableCollection<int>();

            // Preset points offered for selection run from 1 to 128 inclusive.
            for (int i = 1; i <= 128; i++)
            {
                PresetPoints.Add(i);
            }
        }
        #endregion

        private void AddCruiseItem()
        {
            // The last argument is the current item count plus one, so with three items the new
            // one gets 4, continuing the one-based numbering that DeleteCruiseItem relies on.
            TempCruise.CruiseItems.Add(new CruiseItem(SourceCruise, -1, 1, 5, TempCruise.CruiseItems.Count + 1));
        }

        private void OK(List<object> parameters)
        {
            //1. Validate intervaltime of cruise items
            Window window = parameters[0] as Window;

            // Any item with a duration below 5 stops the save with a message and leaves the window
            // open; a duration of exactly 5 passes.
            foreach (CruiseItem item in TempCruise.CruiseItems)
            {
                if (item.Duration < 5)
                {
                    MessageBox.Show((string)Application.Current.FindResource("String_DurationShouldBeGreaterThanFivePeriod"));
                    return;
                }
            }

            //2. BackgroundWorker to save cruise items
            BackgroundWorker backgroundWorker = new BackgroundWorker();

            backgroundWorker.DoWork += new DoWorkEventHandler(OKBackgroundWorker_DoWork);
            backgroundWorker.RunWorkerCompleted += (s, args) => ShowWorkerError(args);

            // The window is closed right after the worker starts, without waiting for the save;
            // any error from the worker is passed to ShowWorkerError when it completes.
            backgroundWorker.RunWorkerAsync();

            //close screen
            window.Close();
        }

        private void OKBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            //save data to database
            SQLiteDatabaseHelper.DeleteCruiseItems(SourceCruise);
            SQLiteDatabaseHelper.AddCruiseItems(TempCruise);

            //update the source cruisites
            SourceCruise.CruiseItems = TempCruise.CruiseItems;
        }

        private void Cancel(List<object> parameters)
        {
            // Closes without touching the database or assigning SourceCruise's items.
            Window window = parameters[0] as Window;
            window.Close();
        }

        private void Clear()
        {
            // Clears only TempCruise's items; nothing is stored until OK.
            TempCruise.CruiseItems.Clear();
        }

        private void DeleteCruiseItem()
        {
            if (this.SelectedCruiseItem != null)
            {
                // Indexes are one-based and expected to equal list position plus one. The loop
                // renumbers from the selected item onward to one lower: deleting index 2 from four
                // items sets the items at positions 1, 2 and 3 to 1, 2, 3, and after the removal
                // the remaining items read 1, 2, 3.
                for (int i = SelectedCruiseItem.Index - 1; i < TempCruise.CruiseItems.Count; i++)
                {
                    TempCruise.CruiseItems[i].Index = i;
                }

                TempCruise.CruiseItems.Remove(SelectedCruiseItem);
            }
        }
    }
}
