/*
 * Backs a window for editing surveillance tasks, the per-channel items inside each task,
 * schedules, and the task entries inside each schedule. All four are loaded from SQLite when the
 * object is built. Each of the four editors uses the same two-press cycle, driven by its own state
 * property. The first Add or Update press stashes the current selection and puts a blank object or
 * a copy in its place. The second press validates, asks for confirmation and saves on a
 * BackgroundWorker, whose completion handler returns the state to Normal and merges the result
 * into the in-memory collections. Cancel restores the stashed selection, and Delete runs only from
 * Normal.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows;

using SurveillanceSystem.Commands;
using SurveillanceSystem.Types;
using SurveillanceSystem.Helper;
using SurveillanceSystem.Models;

namespace SurveillanceSystem.ViewModels
{
    /// <summary>
    /// Every public setter below raises OnPropertyChanged, inherited from ViewModelBase, with its
    /// own property name written as a string. Renaming a property therefore means changing that
    /// string as well, or bindings on it stop refreshing.
    /// </summary>
    public class TaskScheduleViewModel : ViewModelBase
    {
        /// <summary>
        /// Each of these four holds the object that was selected when an Add or Update began.
        /// Cancel puts it back, and Update completions pass it along with the saved copy. Each is
        /// set back to null once its edit ends by saving or cancelling.
        /// </summary>
        private SurveillanceTask tempTask;
        private SurveillanceItem tempSurveillanceItem;
        private SurveillanceSchedule tempSchedule;
        private SurveillanceTaskItem tempSurveillanceTaskItem;

        /// <summary>
        /// Mode of the task editor. Normal means browsing. Add or Update means SelectedTask is an
        /// unsaved blank task or copy and the next press of the same command will validate and
        /// save. The four editor states are independent, so a task edit and a schedule edit can be
        /// open at the same time.
        /// </summary>
        private AddUpdateNormalState taskState;
        /// <summary>
        /// Colour set built once in the constructor from a user's FaceStyleNo.
        /// </summary>
        private ApplicationColorPlan currColorPlan;
        private AddUpdateNormalState surveillanceItemState;
        private AddUpdateNormalState scheduleState;
        private AddUpdateNormalState surveillanceTaskItemState;
        /// <summary>
        /// Loaded once in the constructor. Afterwards it changes only through the completion
        /// handlers below, which add, replace or remove entries so that ObservableCollection raises
        /// its own change events.
        /// </summary>
        private ObservableCollection<SurveillanceTask> tasks;
        private SurveillanceTask selectedTask;
        private SurveillanceItem selectedSurveillanceItem;
        private ObservableCollection<SurveillanceSchedule> schedules;
        private SurveillanceSchedule selectedSchedule;
        private SurveillanceTaskItem selectedSurveillanceTaskItem;

        /// <summary>
        /// Used to load tasks and schedules, to save new tasks and schedules under this user, and
        /// as the login name in the log that Ok writes.
        /// </summary>
        public User LoginUser { get; set; }
        public ObservableCollection<Device> Devices { get; set; }

        /// <summary>
        /// Fixed choices filled once in the constructor and never changed afterwards.
        /// </summary>
        public ObservableCollection<int> WindowNumbers { get; set; }
        /// <summary>
        /// Choice list for preset points. Entry 0 is a localized empty label, followed by the
        /// numbers 1 to 128 as strings.
        /// </summary>
        public ObservableCollection<string> PresetPoints { get; set; }

        /// <summary>
        /// Setting this raises change notification, so bindings on it react when a command moves
        /// the task editor between Normal, Add and Update.
        /// </summary>
        public AddUpdateNormalState TaskState
        {
            get
            {
                return taskState;
            }
            set
            {
                taskState = value;
                OnPropertyChanged("TaskState");
            }
        }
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
        public AddUpdateNormalState SurveillanceItemState
        {
            get
            {
                return surveillanceItemState;
            }
            set
            {
                surveillanceItemState = value;
                OnPropertyChanged("SurveillanceItemState");
            }
        }
        public AddUpdateNormalState ScheduleState
        {
            get
            {
                return scheduleState;
            }
            set
            {
                scheduleState = value;
                OnPropertyChanged("ScheduleState");
            }
        }
        public AddUpdateNormalState SurveillanceTaskItemState
        {
            get
            {
                return surveillanceTaskItemState;
            }
            set
            {
                surveillanceTaskItemState = value;
                OnPropertyChanged("SurveillanceTaskItemState");
            }
        }
        /// <summary>
        /// Replacing the whole collection raises a change for Tasks. Later changes go through Add,
        /// Remove and the indexer on the same instance instead.
        /// </summary>
        public ObservableCollection<SurveillanceTask> Tasks
        {
            get
            {
                return tasks;
            }
            set
            {
                tasks = value;
                OnPropertyChanged("Tasks");
            }
        }
        /// <summary>
        /// Both the task DoWork handlers and their completion handlers read this property. The
        /// object being saved or deleted must therefore still be selected when the worker finishes.
        /// </summary>
        public SurveillanceTask SelectedTask
        {
            get
            {
                return selectedTask;
            }
            set
            {
                selectedTask = value;
                OnPropertyChanged("SelectedTask");
            }
        }
        /// <summary>
        /// During an item Add or Update this holds the unsaved new item or copy, and the item save
        /// handlers read it from the worker thread and again on completion.
        /// </summary>
        public SurveillanceItem SelectedSurveillanceItem
        {
            get
            {
                return selectedSurveillanceItem;
            }
            set
            {
                selectedSurveillanceItem = value;
                OnPropertyChanged("SelectedSurveillanceItem");
            }
        }
        public ObservableCollection<SurveillanceSchedule> Schedules
        {
            get
            {
                return schedules;
            }
            set
            {
                schedules = value;
                OnPropertyChanged("Schedules");
            }
        }
        /// <summary>
        /// During a schedule Add or Update this holds the unsaved schedule or copy. The task entry
        /// commands also read it as the schedule that owns the entry.
        /// </summary>
        public SurveillanceSchedule SelectedSchedule
        {
            get
            {
                return selectedSchedule;
            }
            set
            {
                selectedSchedule = value;
                OnPropertyChanged("SelectedSchedule");
            }
        }
        /// <summary>
        /// DateTimePickerValueChanged writes into this entry directly. While an entry is being
        /// added or updated, the picker therefore edits the unsaved object and not the stored one.
        /// </summary>
        public SurveillanceTaskItem SelectedSurveillanceTaskItem
        {
            get
            {
                return selectedSurveillanceTaskItem;
            }
            set
            {
                selectedSurveillanceTaskItem = value;
                OnPropertyChanged("SelectedSurveillanceTaskItem");
            }
        }

        private ICommand addScheduleCommand;
        /// <summary>
        /// Built on first read and cached in its field. Each command property therefore hands every
        /// caller the same instance, and the same pattern repeats for every command below.
        /// </summary>
        public ICommand AddScheduleCommand
        {
            get
            {
                if (addScheduleCommand == null)
                {
                    addScheduleCommand = new DelegateCommand(AddSchedule);
                }
                return addScheduleCommand;
            }
        }

        private ICommand updateScheduleCommand;
        public ICommand UpdateScheduleCommand
        {
            get
            {
                if (updateScheduleCommand == null)
                {
                    updateScheduleCommand = new DelegateCommand(UpdateSchedule);
                }
                return updateScheduleCommand;
            }
        }

        private ICommand deleteScheduleCommand;
        public ICommand DeleteScheduleCommand
        {
            get
            {
                if (deleteScheduleCommand == null)
                {
                    deleteScheduleCommand = new DelegateCommand(DeleteSchedule);
                }
                return deleteScheduleCommand;
            }
        }

        private ICommand cancelScheduleCommand;
        public ICommand CancelScheduleCommand
        {
            get
            {
                if (cancelScheduleCommand == null)
                {
                    cancelScheduleCommand = new DelegateCommand(CancelSchedule);
                }
                return cancelScheduleCommand;
            }
        }


        private ICommand addSurveillanceTaskItemCommand;
        public ICommand AddSurveillanceTaskItemCommand
        {
            get
            {
                if (addSurveillanceTaskItemCommand == null)
                {
                    addSurveillanceTaskItemCommand = new DelegateCommand(AddSurveillanceTaskItem);
                }
                return addSurveillanceTaskItemCommand;
            }
        }

        private ICommand updateSurveillanceTaskItemCommand;
        public ICommand UpdateSurveillanceTaskItemCommand
        {
            get
            {
                if (updateSurveillanceTaskItemCommand == null)
                {
                    updateSurveillanceTaskItemCommand = new DelegateCommand(UpdateSurveillanceTaskItem);
                }
                return updateSurveillanceTaskItemCommand;
            }
        }

        private ICommand deleteSurveillanceTaskItemCommand;
        public ICommand DeleteSurveillanceTaskItemCommand
        {
            get
            {
                if (deleteSurveillanceTaskItemCommand == null)
                {
                    deleteSurveillanceTaskItemCommand = new DelegateCommand(DeleteSurveillanceTaskItem);
                }
                return deleteSurveillanceTaskItemCommand;
            }
        }

        private ICommand cancelSurveillanceTaskItemCommand;
        public ICommand CancelSurveillanceTaskItemCommand
        {
            get
            {
                if (cancelSurveillanceTaskItemCommand == null)
                {
                    cancelSurveillanceTaskItemCommand = new DelegateCommand(CancelSurveillanceTaskItem);
                }
                return cancelSurveillanceTaskItemCommand;
            }
        }

        private ICommand addTaskCommand;
        public ICommand AddTaskCommand
        {
            get
            {
                if (addTaskCommand == null)
                {
                    addTaskCommand = new DelegateCommand(AddTask);
                }
                return addTaskCommand;
            }
        }

        private ICommand updateTaskCommand;
        public ICommand UpdateTaskCommand
        {
            get
            {
                if (updateTaskCommand == null)
                {
                    updateTaskCommand = new DelegateCommand(UpdateTask);
                }
                return updateTaskCommand;
            }
        }

        private ICommand deleteTaskCommand;
        public ICommand DeleteTaskCommand
        {
            get
            {
                if (deleteTaskCommand == null)
                {
                    deleteTaskCommand = new DelegateCommand(DeleteTask);
                }
                return deleteTaskCommand;
            }
        }

        private ICommand cancelTaskCommand;
        public ICommand CancelTaskCommand
        {
            get
            {
                if (cancelTaskCommand == null)
                {
                    cancelTaskCommand = new DelegateCommand(CancelTask);
                }
                return cancelTaskCommand;
            }
        }


        private ICommand addSurveillanceItemCommand;
        public ICommand AddSurveillanceItemCommand
        {
            get
            {
                if (addSurveillanceItemCommand == null)
                {
                    addSurveillanceItemCommand = new DelegateCommand(AddSurveillanceItem);
                }
                return addSurveillanceItemCommand;
            }
        }

        private ICommand updateSurveillanceItemCommand;
        public ICommand UpdateSurveillanceItemCommand
        {
            get
            {
                if (updateSurveillanceItemCommand == null)
                {
                    updateSurveillanceItemCommand = new DelegateCommand(UpdateSurveillanceItem);
                }
                return updateSurveillanceItemCommand;
            }
        }

        private ICommand deleteSurveillanceItemCommand;
        public ICommand DeleteSurveillanceItemCommand
        {
            get
            {
                if (deleteSurveillanceItemCommand == null)
                {
                    deleteSurveillanceItemCommand = new DelegateCommand(DeleteSurveillanceItem);
                }
                return deleteSurveillanceItemCommand;
            }
        }

        private ICommand cancelSurveillanceItemCommand;
        public ICommand CancelSurveillanceItemCommand
        {
            get
            {
                if (cancelSurveillanceItemCommand == null)
                {
                    cancelSurveillanceItemCommand = new DelegateCommand(CancelSurveillanceItem);
                }
                return cancelSurveillanceItemCommand;
            }
        }

        /// <summary>
        /// Generic DelegateCommand form: the view supplies a List&lt;object&gt;, and Ok reads its
        /// first element as the owning window.
        /// </summary>
        private ICommand okCommand;
        public ICommand OkCommand
        {
            get
            {
                if (okCommand == null)
                {
                    okCommand = new DelegateCommand<List<object>>(Ok);
                }
                return okCommand;
            }
        }

        /// <summary>
        /// The view passes the ComboBox or list SelectionChangedEventArgs as the first element of
        /// the parameter list.
        /// </summary>
        private ICommand deviceSelectionChangedCommand;
        public ICommand DeviceSelectionChangedCommand
        {
            get
            {
                if (deviceSelectionChangedCommand == null)
                {
                    deviceSelectionChangedCommand = new DelegateCommand<List<object>>(DeviceSelectionChanged);
                }
                return deviceSelectionChangedCommand;
            }
        }

        /// <summary>
        /// The parameter list must hold the WindowsFormsHost hosting the date picker first and the
        /// list's SelectionChangedEventArgs second, in that order.
        /// </summary>
        private ICommand taskListViewSelectionChangedCommand;
        public ICommand TaskListViewSelectionChangedCommand
        {
            get
            {
                if (taskListViewSelectionChangedCommand == null)
                {
                    taskListViewSelectionChangedCommand = new DelegateCommand<List<object>>(TaskListViewSelectionChanged);
                }
                return taskListViewSelectionChangedCommand;
            }
        }

        /// <summary>
        /// The parameter list must start with the WinForms DateTimePicker whose value changed.
        /// </summary>
        private ICommand dateTimePickerValueChangedCommand;
        public ICommand DateTimePickerValueChangedCommand
        {
            get
            {
                if (dateTimePickerValueChangedCommand == null)
                {
                    dateTimePickerValueChangedCommand = new DelegateCommand<List<object>>(DateTimePickerValueChanged);
                }
                return dateTimePickerValueChangedCommand;
            }
        }

        /// <summary>
        /// All loading here is synchronous on the calling thread, unlike the saves, which use
        /// BackgroundWorker. Tasks must be loaded before schedules because the schedule loader is
        /// given the task collection.
        /// </summary>
        public TaskScheduleViewModel(User loginUser, ObservableCollection<Device> devices)
        {
            // The colour plan comes from the user named by the LastLoginName config value, looked
            // up by its own query; the loginUser argument is not used for this.
            String lastLoginName = (String)AppConfigHelper.GetValue("LastLoginName", typeof(String));
            User user = SQLiteDatabaseHelper.GetUser(lastLoginName);

            CurrColorPlan = new ApplicationColorPlan((int)user.FaceStyleNo);

            LoginUser = loginUser;
            Devices = devices;

            // Schedules receive the same Tasks collection.
            // DeleteTaskBackgroundWorker_RunWorkerCompleted matches schedule entries to a task by
            // reference with ==, so it only finds entries whose SourceTask is the very object held
            // in Tasks.
            Tasks = SQLiteDatabaseHelper.GetSurveillanceTasks(LoginUser, Devices);
            Schedules = SQLiteDatabaseHelper.GetSurveillanceSchedules(LoginUser, Tasks);

            // All four editors start in browse mode, so the first Add or Update press on any of
            // them opens an edit rather than saving.
            TaskState = AddUpdateNormalState.Normal;
            SurveillanceItemState = AddUpdateNormalState.Normal;
            ScheduleState = AddUpdateNormalState.Normal;
            SurveillanceTaskItemState = AddUpdateNormalState.Normal;

            // Thirteen fixed values, added in ascending order.
            WindowNumbers = new ObservableCollection<int>();
            WindowNumbers.Add(1);
            WindowNumbers.Add(4);
            WindowNumbers.Add(6);
            WindowNumbers.Add(7);
            WindowNumbers.Add(8);
            WindowNumbers.Add(9);
            WindowNumbers.Add(13);
            WindowNumbers.Add(16);
            WindowNumbers.Add(20);
            WindowNumbers.Add(25);
            WindowNumbers.Add(36);
            WindowNumbers.Add(49);
            WindowNumbers.Add(64);

            PresetPoints = new ObservableCollection<string>();
            // The empty label is looked up as the String_Null resource, so it follows the
            // application's language resources.
            string stringNull = (String)System.Windows.Application.Current.FindResource("String_Null");
            PresetPoints.Add(stringNull);
            // Starting at 1 after the label gives 129 entries, so a number's list index equals its
            // value: index 5 holds "5", and index 0 holds the label.
            for (int i = 1; i <= 128; ++i)
            {
                PresetPoints.Add(i.ToString());
            }

            // The first task, and that task's first item if it has one, are preselected. With no
            // tasks, both selections are set to null.
            if (Tasks.Count > 0)
            {
                SelectedTask = Tasks[0];
                if (SelectedTask.SurveillanceItems.Count > 0)
                {
                    SelectedSurveillanceItem = SelectedTask.SurveillanceItems[0];
                }
            }
            else
            {
                SelectedTask = null;
                SelectedSurveillanceItem = null;
            }

            // Only the schedule is preselected here. SelectedSurveillanceTaskItem is assigned only
            // in the empty case, where it is set to null along with the schedule.
            if (Schedules.Count > 0)
            {
                SelectedSchedule = Schedules[0];
            }
            else
            {
                SelectedSchedule = null;
                SelectedSurveillanceTaskItem = null;
            }


        }

        /// <summary>
        /// Copies the picker's Value into the selected schedule entry's StartTime without any range
        /// check. When no entry is selected, the new value is dropped and nothing is stored.
        /// </summary>
        private void DateTimePickerValueChanged(List<object> parameters)
        {
            System.Windows.Forms.DateTimePicker dateTimePicker = parameters[0] as System.Windows.Forms.DateTimePicker;
            if (SelectedSurveillanceTaskItem != null)
            {
                SelectedSurveillanceTaskItem.StartTime = dateTimePicker.Value;
            }
        }
        private void TaskListViewSelectionChanged(List<object> parameters)
        {
            // The date picker is reached through the host's Child property rather than being
            // passed directly.
            System.Windows.Forms.Integration.WindowsFormsHost windowsFormHost = parameters[0] as System.Windows.Forms.Integration.WindowsFormsHost;
            System.Windows.Forms.DateTimePicker dateTimePicker = windowsFormHost.Child as System.Windows.Forms.DateTimePicker;
            
            System.Windows.Controls.SelectionChangedEventArgs changedArgs = parameters[1] as SelectionChangedEventArgs;
            // On a pure deselection AddedItems is empty, and the picker keeps whatever value it
            // showed before.
            if (changedArgs.AddedItems.Count > 0)
            {
                // Only the first newly selected item is used, even if the list reported several.
                SurveillanceTaskItem taskItem = changedArgs.AddedItems[0] as SurveillanceTaskItem;
                // default(DateTime) equals DateTime.MinValue. An entry whose StartTime was never
                // set therefore fails this strict comparison, and the picker keeps its previous
                // value instead of receiving that default.
                if (taskItem.StartTime < DateTime.MaxValue && taskItem.StartTime > DateTime.MinValue)
                {
                    dateTimePicker.Value = taskItem.StartTime;
                }
            }
        }

        /// <summary>
        /// Only warns: nothing here undoes the selection, so a disconnected device can still be
        /// chosen and saved in an item.
        /// </summary>
        private void DeviceSelectionChanged(List<object> parameters)
        {
            SelectionChangedEventArgs eventArgs = parameters[0] as SelectionChangedEventArgs;
            if (eventArgs.AddedItems.Count > 0)
            {
                // Only the first added item is checked. It is cast with as, so the warning depends
                // on the list holding Device objects.
                Device device = eventArgs.AddedItems[0] as Device;
                if (!device.IsConnected)
                {
                    // 提示：设备 未连接。
                    string str = device.Name + (String)System.Windows.Application.Current.FindResource("String_NotConnectedPeriod");
                    MessageBox.Show(str);
                }
            }
        }

        /// <summary>
        /// 添加任务
        /// </summary>
        private void AddTask()
        {
            // First press: open the Add mode. Any later press while in Add validates and saves.
            // Presses in Update mode do nothing.
            if (TaskState == AddUpdateNormalState.Normal)
            {
                TaskState = AddUpdateNormalState.Add;
                // The current task is stashed for Cancel. SelectedTask then points at the blank
                // task, so everything bound to SelectedTask now shows and edits the new object.
                tempTask = SelectedTask;
                SelectedTask = new SurveillanceTask();

            }
            else if (TaskState == AddUpdateNormalState.Add)
            {
                // A failed check returns with the state still Add. The user can fix the name and
                // press Add again without losing the other fields.
                if (SelectedTask.Name == String.Empty)
                {
                    // 提示：任务名称 不能为空。
                    String str = (String)System.Windows.Application.Current.FindResource("String_TaskNameCannotBeEmptyPeriod");
                    MessageBox.Show(str);
                    return;
                }

                // 提示：是否添加任务，并添加其明细？
                string question = (String)System.Windows.Application.Current.FindResource("String_SureToAddTaskQuestionMark");
                string caption = (String)System.Windows.Application.Current.FindResource("String_Tips");
                // Declining the prompt also leaves the state at Add, so the blank task stays in
                // the editor until another Add or a Cancel.
                if (MessageBox.Show(question, caption, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    // The database write runs on a pool thread. The completion handler is raised
                    // back on the thread that started the worker, which under WPF is the UI
                    // thread, so the collection changes made there stay on the UI thread.
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += new DoWorkEventHandler(AddTaskBackgroundWorker_DoWork);
                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(AddTaskBackgroundWorker_RunWorkerCompleted);
                    worker.RunWorkerAsync();
                }
            }
        }
        private void UpdateTask()
        {
            // Update edits a new SurveillanceTask built from the original. The object in Tasks is
            // left in place until the save completes, and Cancel only has to restore tempTask.
            if (TaskState == AddUpdateNormalState.Normal)
            {
                TaskState = AddUpdateNormalState.Update;
                tempTask = SelectedTask;
                SelectedTask = new SurveillanceTask(tempTask);

            }
            else if (TaskState == AddUpdateNormalState.Update)
            {
                // Same rule as Add: on failure the editor stays in Update mode with the copy still
                // selected.
                if (SelectedTask.Name == String.Empty)
                {
                    // 提示：任务名称 不能为空。
                    String str = (String)System.Windows.Application.Current.FindResource("String_TaskNameCannotBeEmptyPeriod");
                    MessageBox.Show(str);
                    return;
                }

                // 提示：是否更新任务及其明细？
                string question = (String)System.Windows.Application.Current.FindResource("String_SureToUpdateTaskQuestionMark");
                string caption = (String)System.Windows.Application.Current.FindResource("String_Tips");
                if (MessageBox.Show(question, caption, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += new DoWorkEventHandler(UpdateTaskBackgroundWorker_DoWork);
                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(UpdateTaskBackgroundWorker_RunWorkerCompleted);
                    worker.RunWorkerAsync();
                }
            }
        }
        private void DeleteTask()
        {
            // Delete runs only from Normal, so a task under Add or Update cannot be deleted; in
            // other states the command does nothing and shows no message.
            if (TaskState == AddUpdateNormalState.Normal)
            {
                // 提示：是否删除任务及其明细？
                string question = (String)System.Windows.Application.Current.FindResource("String_SureToDeleteTaskQuestionMark");
                string caption = (String)System.Windows.Application.Current.FindResource("String_Tips");
                if (MessageBox.Show(question, caption, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += new DoWorkEventHandler(DeleteTaskBackgroundWorker_DoWork);
                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DeleteTaskBackgroundWorker_RunWorkerCompleted);
                    worker.RunWorkerAsync();
                }
            }
        }
        private void CancelTask()
        {
            // In Normal mode there is nothing to undo, so Cancel is ignored. No database call is
            // made here; the blank object or copy is simply dropped.
            if (TaskState != AddUpdateNormalState.Normal)
            {
                TaskState = AddUpdateNormalState.Normal;
                // Restores the selection stashed by the first Add or Update press, which may be
                // null if nothing was selected then.
                SelectedTask = tempTask;
                tempTask = null;
            }
        }


        /// <summary>
        /// 添加任务明细
        /// </summary>
        private void AddSurveillanceItem()
        {
            // The new item is built with SelectedTask. During a task Add or Update, that is the
            // unsaved blank task or copy.
            if (SurveillanceItemState == AddUpdateNormalState.Normal)
            {
                SurveillanceItemState = AddUpdateNormalState.Add;
                tempSurveillanceItem = SelectedSurveillanceItem;
                SelectedSurveillanceItem = new SurveillanceItem(SelectedTask);
            }
            else if (SurveillanceItemState == AddUpdateNormalState.Add)
            {
                // The item's window must fit the task's layout, as in Update.
                if (SelectedSurveillanceItem.WindowNo > SelectedTask.WindowNumber)
                {
                    // 提示：窗口 不能为空。
                    String str = (String)System.Windows.Application.Current.FindResource("String_WindowCannotBeEmptyPeriod");
                    MessageBox.Show(str);
                    return;
                }
                // The sentinel checks come before the minimum check because -1 and -2 are both
                // below 5 and would otherwise get the generic "less than five" message instead of
                // their own.
                if (SelectedSurveillanceItem.Duration == -1)
                {
                    // 提示：运行时间 不能为空。
                    String str = (String)System.Windows.Application.Current.FindResource("String_DurationCannotBeEmptyPeriod");
                    MessageBox.Show(str);
                    return;
                }
                if (SelectedSurveillanceItem.Duration == -2)
                {
                    // 提示：运行时间 只能是数字。
                    String str = (String)System.Windows.Application.Current.FindResource("String_DurationShouldBeDigitalPeriod");
                    MessageBox.Show(str);
                    // Resets to 5, the smallest value that passes the next check, so pressing Add
                    // again clears the duration checks. For example, 3 would fail the minimum
                    // check while 5 does not.
                    SelectedSurveillanceItem.Duration = 5;
                    return;
                }
                else if (SelectedSurveillanceItem.Duration < 5)
                {
                    // 提示：运行时间 不能小于5秒。
                    String str = (String)System.Windows.Application.Current.FindResource("String_DurationShouldBeGreaterThanFivePeriod");
                    MessageBox.Show(str);
                    return;
                }
                // Device and channel are checked after duration, so the user fixes problems one
                // message at a time in this order: window, duration, device, channel.
                if (SelectedSurveillanceItem.MyDevice == null)
                {
                    // 提示：设备 不能为空。
                    String str = (String)System.Windows.Application.Current.FindResource("String_DeviceCannotBeEmptyPeriod");
                    MessageBox.Show(str);
                    return;
                }
                if (SelectedSurveillanceItem.MyChannel == null)
                {
                    // 提示：通道 不能为空。
                    String str = (String)System.Windows.Application.Current.FindResource("String_ChannelCannotBeEmptyPeriod");
                    MessageBox.Show(str);
                    return;
                }
                // A channel may be used by at most one item in a task, with channels compared by
                // ==. The new item is not in SurveillanceItems yet; it is added only on
                // completion.
                foreach (SurveillanceItem item in SelectedTask.SurveillanceItems)
                {
                    if (item != SelectedSurveillanceItem &&
                        item.MyChannel == SelectedSurveillanceItem.MyChannel)
                    {
                        // 提示：该通道已经被使用。
                        String str = (String)System.Windows.Application.Current.FindResource("String_TheChannelHasBeenUsed");
                        MessageBox.Show(str);
                        return;
                    }
                }
                // 提示：是否继续添加任务明细项？
                string question = (String)System.Windows.Application.Current.FindResource("String_SureToAddTaskItemQuestionMark");
                string caption = (String)System.Windows.Application.Current.FindResource("String_Tips");

                // OK on the prompt starts the save. Cancel on the prompt keeps the item in Add
                // mode for further edits.
                if (MessageBox.Show(question, caption, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += new DoWorkEventHandler(AddSurveillanceItemBackgroundWorker_DoWork);
                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(AddSurveillanceItemBackgroundWorker_RunWorkerCompleted);
                    worker.RunWorkerAsync();
                }
            }
        }
        private void UpdateSurveillanceItem()
        {
            if (SurveillanceItemState == AddUpdateNormalState.Normal)
            {
                // Edits a new SurveillanceItem built from the selected one. The original stays in
                // the task's list until the save completes.
                SurveillanceItemState = AddUpdateNormalState.Update;
                tempSurveillanceItem = SelectedSurveillanceItem;
                SelectedSurveillanceItem = new SurveillanceItem(tempSurveillanceItem);
            }
            else if (SurveillanceItemState == AddUpdateNormalState.Update)
            {
                // The item's window must fit the task's layout: window 9 in a 4-window task is
                // rejected.
                if (SelectedSurveillanceItem.WindowNo > SelectedTask.WindowNumber)
                {
                    // 提示：窗口 不能为空。
                    String str = (String)System.Windows.Application.Current.FindResource("String_WindowCannotBeEmptyPeriod");
                    MessageBox.Show(str);
                    return;
                }
                if (SelectedSurveillanceItem.Duration == -1)
                {
                    // 提示：运行时间 不能为空。
                    String str = (String)System.Windows.Application.Current.FindResource("String_DurationCannotBeEmptyPeriod");
                    MessageBox.Show(str);
                    return;
                }
                // Same sentinel order as in Add: -1 and -2 are caught before the minimum check.
                if (SelectedSurveillanceItem.Duration == -2)
                {
                    // 提示：运行时间 只能是数字。
                    String str = (String)System.Windows.Application.Current.FindResource("String_DurationShouldBeDigitalPeriod");
                    MessageBox.Show(str);
                    // Reset to the minimum of 5 so the next Update press passes the duration
                    // checks.
                    SelectedSurveillanceItem.Duration = 5;
                    return;
                }
                else if (SelectedSurveillanceItem.Duration < 5)
                {
                    // 提示：运行时间 不能小于5秒。
                    String str = (String)System.Windows.Application.Current.FindResource("String_DurationShouldBeGreaterThanFivePeriod");
                    MessageBox.Show(str);
                    return;
                }
                if (SelectedSurveillanceItem.MyDevice == null)
                {
                    // 提示：设备 不能为空。
                    String str = (String)System.Windows.Application.Current.FindResource("String_DeviceCannotBeEmptyPeriod");
                    MessageBox.Show(str);
                    return;
                }
                if (SelectedSurveillanceItem.MyChannel == null)
                {
                    // 提示：通道 不能为空。
                    String str = (String)System.Windows.Application.Current.FindResource("String_ChannelCannotBeEmptyPeriod");
                    MessageBox.Show(str);
                    return;
                }
                foreach (SurveillanceItem item in SelectedTask.SurveillanceItems)
                {
                    // Both the copy and its original are skipped. The original still sits in
                    // SurveillanceItems with its old channel, so without this exclusion an item
                    // whose channel was not changed would always clash with itself.
                    if (item != SelectedSurveillanceItem && item != tempSurveillanceItem &&
                        item.MyChannel == SelectedSurveillanceItem.MyChannel)
                    {
                        // 提示：该通道已经被使用。
                        String str = (String)System.Windows.Application.Current.FindResource("String_TheChannelHasBeenUsed");
                        MessageBox.Show(str);
                        return;
                    }
                }
                // 提示：是否更新任务明细项？
                string question = (String)System.Windows.Application.Current.FindResource("String_SureToUpdateTaskItemQuestionMark");
                string caption = (String)System.Windows.Application.Current.FindResource("String_Tips");

                if (MessageBox.Show(question, caption, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += new DoWorkEventHandler(UpdateSurveillanceItemBackgroundWorker_DoWork);
                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(UpdateSurveillanceItemBackgroundWorker_RunWorkerCompleted);
                    worker.RunWorkerAsync();
                }
            }
        }
        /// <summary>
        /// Deletes the currently selected item, and only from Normal mode, so an item being added
        /// or updated cannot be deleted.
        /// </summary>
        private void DeleteSurveillanceItem()
        {
            if (SurveillanceItemState == AddUpdateNormalState.Normal)
            {
                // 提示：是否删除任务明细项？
                string question = (String)System.Windows.Application.Current.FindResource("String_SureToDeleteTaskItemQuestionMark");
                string caption = (String)System.Windows.Application.Current.FindResource("String_Tips");

                if (MessageBox.Show(question, caption, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += new DoWorkEventHandler(DeleteSurveillanceItemBackgroundWorker_DoWork);
                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DeleteSurveillanceItemBackgroundWorker_RunWorkerCompleted);
                    worker.RunWorkerAsync();
                }
            }
        }
        private void CancelSurveillanceItem()
        {
            // Ignored in Normal mode. Otherwise it drops the unsaved item or copy and restores the
            // earlier selection.
            if (SurveillanceItemState != AddUpdateNormalState.Normal)
            {
                SurveillanceItemState = AddUpdateNormalState.Normal;
                SelectedSurveillanceItem = tempSurveillanceItem;
                tempSurveillanceItem = null;
            }
        }


        /// <summary>
        /// 添加计划
        /// </summary>
        private void AddSchedule()
        {
            // Same two-press cycle as AddTask, applied to schedules and driven by ScheduleState.
            if (ScheduleState == AddUpdateNormalState.Normal)
            {
                ScheduleState = AddUpdateNormalState.Add;
                tempSchedule = SelectedSchedule;
                SelectedSchedule = new SurveillanceSchedule();

            }
            else if (ScheduleState == AddUpdateNormalState.Add)
            {
                // A failed check keeps the Add mode and the blank schedule, so the name can be
                // entered and Add pressed again.
                if (SelectedSchedule.Name == String.Empty)
                {
                    // 提示：计划名称 不能为空。
                    String str = (String)System.Windows.Application.Current.FindResource("String_ScheduleNameCannotBeEmptyPeriod");
                    MessageBox.Show(str);
                    return;
                }

                // 提示：是否添加计划，并添加其明细？
                string question = (String)System.Windows.Application.Current.FindResource("String_SureToAddScheduleQuestionMark");
                string caption = (String)System.Windows.Application.Current.FindResource("String_Tips");

                // Declining the prompt leaves ScheduleState at Add with the blank schedule still
                // selected.
                if (MessageBox.Show(question, caption, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += new DoWorkEventHandler(AddScheduleBackgroundWorker_DoWork);
                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(AddScheduleBackgroundWorker_RunWorkerCompleted);
                    worker.RunWorkerAsync();
                }
            }
        }
        private void UpdateSchedule()
        {
            if (ScheduleState == AddUpdateNormalState.Normal)
            {
                // Edits a new SurveillanceSchedule built from the original; the object in
                // Schedules is not touched until the save completes.
                ScheduleState = AddUpdateNormalState.Update;
                tempSchedule = SelectedSchedule;
                SelectedSchedule = new SurveillanceSchedule(tempSchedule);

            }
            else if (ScheduleState == AddUpdateNormalState.Update)
            {
                if (SelectedSchedule.Name == String.Empty)
                {
                    // 提示：计划名称 不能为空。
                    String str = (String)System.Windows.Application.Current.FindResource("String_ScheduleNameCannotBeEmptyPeriod");
                    MessageBox.Show(str);
                    return;
                }

                // 提示：是否更新计划及其明细？
                string question = (String)System.Windows.Application.Current.FindResource("String_SureToUpdateScheduleQuestionMark");
                string caption = (String)System.Windows.Application.Current.FindResource("String_Tips");

                if (MessageBox.Show(question, caption, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += new DoWorkEventHandler(UpdateScheduleBackgroundWorker_DoWork);
                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(UpdateScheduleBackgroundWorker_RunWorkerCompleted);
                    worker.RunWorkerAsync();
                }
            }
        }
        private void DeleteSchedule()
        {
            // Only from Normal, so a schedule being added or updated cannot be deleted; other
            // states ignore the command silently.
            if (ScheduleState == AddUpdateNormalState.Normal)
            {
                // 提示：是否删除计划及其明细？
                string question = (String)System.Windows.Application.Current.FindResource("String_SureToDeleteScheduleQuestionMark");
                string caption = (String)System.Windows.Application.Current.FindResource("String_Tips");

                if (MessageBox.Show(question, caption, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += new DoWorkEventHandler(DeleteScheduleBackgroundWorker_DoWork);
                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DeleteScheduleBackgroundWorker_RunWorkerCompleted);
                    worker.RunWorkerAsync();
                }
            }
        }
        private void CancelSchedule()
        {
            // Restores the schedule stashed by the first Add or Update press and leaves the
            // Schedules collection unchanged.
            if (ScheduleState != AddUpdateNormalState.Normal)
            {
                ScheduleState = AddUpdateNormalState.Normal;
                SelectedSchedule = tempSchedule;
                tempSchedule = null;
            }
        }


        /// <summary>
        /// 添加计划任务
        /// </summary>
        private void AddSurveillanceTaskItem()
        {
            if (SurveillanceTaskItemState == AddUpdateNormalState.Normal)
            {
                // The state becomes Add even when no task exists. A fresh entry is only built when
                // Tasks has at least one task, and it defaults its SourceTask to the first task;
                // otherwise the earlier selection remains.
                SurveillanceTaskItemState = AddUpdateNormalState.Add;
                tempSurveillanceTaskItem = SelectedSurveillanceTaskItem;
                if (Tasks.Count > 0)
                {
                    SelectedSurveillanceTaskItem = new SurveillanceTaskItem(SelectedSchedule);
                    SelectedSurveillanceTaskItem.SourceTask = Tasks[0];
                }
            }
            else if (SurveillanceTaskItemState == AddUpdateNormalState.Add)
            {
                // An entry must name the task it runs; the user can change SourceTask from the
                // default before saving.
                if (SelectedSurveillanceTaskItem.SourceTask == null)
                {
                    // 提示：请选择任务。
                    String str = (String)System.Windows.Application.Current.FindResource("String_PleaseSelectTaskPeriod");
                    MessageBox.Show(str);
                    return;
                }
                // StartTime schedules compare only hour and minute. An entry at 08:30:15 therefore
                // clashes with one at 08:30:50, and equal times on different days clash too. Other
                // running types skip this time check and validate Duration instead.
                if (SelectedSchedule.RunningType == ScheduleRunningType.StartTime)
                {
                    foreach (SurveillanceTaskItem item in SelectedSchedule.SurveillanceTaskItems)
                    {
                        if (item.StartTime.Hour == SelectedSurveillanceTaskItem.StartTime.Hour &&
                            item.StartTime.Minute == SelectedSurveillanceTaskItem.StartTime.Minute)
                        {
                            // 提示：该时间已被占用。
                            String str = (String)System.Windows.Application.Current.FindResource("String_TheTimeHasBeenOccupiedPeriod");
                            MessageBox.Show(str);
                            return;
                        }
                    }
                }
                else
                {
                    // Same sentinel order as for items, but here the minimum is 1 rather than 5,
                    // which the message resource describes as one minute.
                    if (SelectedSurveillanceTaskItem.Duration == -1)
                    {
                        // 提示：运行时间 不能为空。
                        String str = (String)System.Windows.Application.Current.FindResource("String_RunningTimeCannotBeEmptyPeriod");
                        MessageBox.Show(str);
                        return;
                    }
                    if (SelectedSurveillanceTaskItem.Duration == -2)
                    {
                        // 提示：运行时间 只能是数字。
                        String str = (String)System.Windows.Application.Current.FindResource("String_RunningTimeShouldBeDigitalPeriod");
                        MessageBox.Show(str);
                        // Reset to 1, the smallest accepted value, so the next Add press passes
                        // the duration checks.
                        SelectedSurveillanceTaskItem.Duration = 1;
                        return;
                    }
                    else if (SelectedSurveillanceTaskItem.Duration < 1)
                    {
                        // 提示：运行时间 不能小于1分钟。
                        String str = (String)System.Windows.Application.Current.FindResource("String_RunningTimeShouldNotBeLessThanOnePeriod");
                        MessageBox.Show(str);
                        return;
                    }
                }
                // 提示：是否继续添加任务明细项？
                string question = (String)System.Windows.Application.Current.FindResource("String_SureToAddTaskQuestionMark");
                string caption = (String)System.Windows.Application.Current.FindResource("String_Tips");

                if (MessageBox.Show(question, caption, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += new DoWorkEventHandler(AddSurveillanceTaskItemBackgroundWorker_DoWork);
                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(AddSurveillanceTaskItemBackgroundWorker_RunWorkerCompleted);
                    worker.RunWorkerAsync();
                }
            }
        }
        private void UpdateSurveillanceTaskItem()
        {
            if (SurveillanceTaskItemState == AddUpdateNormalState.Normal)
            {
                // Edits a new SurveillanceTaskItem built from the selected entry, so the stored
                // entry is unchanged until the save completes.
                SurveillanceTaskItemState = AddUpdateNormalState.Update;
                tempSurveillanceTaskItem = SelectedSurveillanceTaskItem;
                SelectedSurveillanceTaskItem = new SurveillanceTaskItem(tempSurveillanceTaskItem);
            }
            else if (SurveillanceTaskItemState == AddUpdateNormalState.Update)
            {
                if (SelectedSurveillanceTaskItem.SourceTask == null)
                {
                    // 提示：请选择任务。
                    String str = (String)System.Windows.Application.Current.FindResource("String_PleaseSelectTaskPeriod");
                    MessageBox.Show(str);
                    return;
                }
                if (SelectedSchedule.RunningType == ScheduleRunningType.StartTime)
                {
                    foreach (SurveillanceTaskItem item in SelectedSchedule.SurveillanceTaskItems)
                    {
                        // The original entry is skipped because it is still in the list with its
                        // old time. The copy itself is not in the list, so keeping the time
                        // unchanged does not cause a clash.
                        if (item != tempSurveillanceTaskItem &&
                            item.StartTime.Hour == SelectedSurveillanceTaskItem.StartTime.Hour &&
                            item.StartTime.Minute == SelectedSurveillanceTaskItem.StartTime.Minute)
                        {
                            // 提示：该时间已被占用。
                            String str = (String)System.Windows.Application.Current.FindResource("String_TheTimeHasBeenOccupiedPeriod");
                            MessageBox.Show(str);
                            return;
                        }
                    }
                }
                else
                {
                    if (SelectedSurveillanceTaskItem.Duration == -1)
                    {
                        // 提示：运行时间 不能为空。
                        String str = (String)System.Windows.Application.Current.FindResource("String_RunningTimeCannotBeEmptyPeriod");
                        MessageBox.Show(str);
                        return;
                    }
                    // Same sentinel handling as in Add: a non-numeric marker resets Duration to 1
                    // and waits for another press.
                    if (SelectedSurveillanceTaskItem.Duration == -2)
                    {
                        // 提示：运行时间 只能是数字。
                        String str = (String)System.Windows.Application.Current.FindResource("String_RunningTimeShouldBeDigitalPeriod");
                        MessageBox.Show(str);
                        SelectedSurveillanceTaskItem.Duration = 1;
                        return;
                    }
                    else if (SelectedSurveillanceTaskItem.Duration < 1)
                    {
                        // 提示：运行时间 不能小于1分钟。
                        String str = (String)System.Windows.Application.Current.FindResource("String_RunningTimeShouldNotBeLessThanOnePeriod");
                        MessageBox.Show(str);
                        return;
                    }
                }
                // 提示：是否更新任务明细项？
                string question = (String)System.Windows.Application.Current.FindResource("String_SureToUpdateTaskQuestionMark");
                string caption = (String)System.Windows.Application.Current.FindResource("String_Tips");

                if (MessageBox.Show(question, caption, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += new DoWorkEventHandler(UpdateSurveillanceTaskItemBackgroundWorker_DoWork);
                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(UpdateSurveillanceTaskItemBackgroundWorker_RunWorkerCompleted);
                    worker.RunWorkerAsync();
                }
            }
        }
        private void DeleteSurveillanceTaskItem()
        {
            // Only from Normal; it deletes whatever entry is currently selected in
            // SelectedSurveillanceTaskItem.
            if (SurveillanceTaskItemState == AddUpdateNormalState.Normal)
            {
                // 提示：是否删除任务明细项？
                string question = (String)System.Windows.Application.Current.FindResource("String_SureToDeleteTaskQuestionMark");
                string caption = (String)System.Windows.Application.Current.FindResource("String_Tips");

                if (MessageBox.Show(question, caption, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += new DoWorkEventHandler(DeleteSurveillanceTaskItemBackgroundWorker_DoWork);
                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DeleteSurveillanceTaskItemBackgroundWorker_RunWorkerCompleted);
                    worker.RunWorkerAsync();
                }
            }
        }
        private void CancelSurveillanceTaskItem()
        {
            // Ignored in Normal mode. Otherwise it restores the stashed entry; in the no-task Add
            // case that entry is the same as the current one.
            if (SurveillanceTaskItemState != AddUpdateNormalState.Normal)
            {
                SurveillanceTaskItemState = AddUpdateNormalState.Normal;
                SelectedSurveillanceTaskItem = tempSurveillanceTaskItem;
                tempSurveillanceTaskItem = null;
            }
        }


        private void Ok(List<object> parameters)
        {
            // parameters[0] must be the owning Window; it is cast with as and then closed.
            Window window = parameters[0] as Window;

            // 记录日志
            string description = (String)Application.Current.FindResource("String_ScheduledTasksConfig");
            // The log is written synchronously before the window closes. DateTime.Now is read
            // twice for the two time fields, so they can differ by a few ticks. Any edit still in
            // Add or Update mode is not saved by OK.
            Log log = new Log(-1, LogType.ModifyConfiguration, LoginUser.LoginName, DateTime.Now, DateTime.Now, description);
            SQLiteDatabaseHelper.AddLog(log);

            window.Close();
        }

        private void AddTaskBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a pool thread and reads SelectedTask at that moment; the completion handler
            // reads it again to add the same object to Tasks.
            SQLiteDatabaseHelper.AddSurveillanceTask(LoginUser, SelectedTask);
        }
        private void AddTaskBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // When ShowWorkerError returns true, the handler stops here with TaskState still Add
            // and the blank task selected, so the user can retry or cancel.
            if (ShowWorkerError(e)) return;
            TaskState = AddUpdateNormalState.Normal;

            // Only now does the new task join Tasks, and SelectedTask stays on it. The item
            // selection is cleared so it does not keep showing an item from the task that was
            // selected before.
            Tasks.Add(SelectedTask);
            SelectedSurveillanceItem = null;
            tempTask = null;
        }

        private void UpdateTaskBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Saves the copy, not the original; the original object is still the one held in Tasks
            // at this point.
            SQLiteDatabaseHelper.UpdateSurveillanceTask(SelectedTask);
        }
        private void UpdateTaskBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // On failure the state stays Update, with the copy still selected and tempTask still
            // holding the original for Cancel.
            if (ShowWorkerError(e)) return;
            TaskState = AddUpdateNormalState.Normal;

            // Swaps the saved copy into the slot the original held: an original at index 2 makes
            // Tasks[2] the copy, and bindings see a Replace change. This must run before tempTask
            // is cleared.
            Tasks[Tasks.IndexOf(tempTask)] = SelectedTask;

            tempTask = null;
        }

        private void DeleteTaskBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Deletes whatever SelectedTask holds when the worker starts; the completion handler
            // removes that same object from memory.
            SQLiteDatabaseHelper.DeleteSurveillanceTask(SelectedTask);
        }

        private void DeleteTaskBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Schedule entries are cleaned up first, because the matching below needs SelectedTask
            // to still be the deleted task; that property is reassigned further down.
            if (ShowWorkerError(e)) return;
            // 同步对应计划的任务项
            foreach (SurveillanceSchedule schedule in Schedules)
            {
                // Matches are gathered first and removed afterwards. Removing from a collection
                // while a foreach is enumerating it throws InvalidOperationException.
                List<SurveillanceTaskItem> deletedItems = new List<SurveillanceTaskItem>();
                foreach (SurveillanceTaskItem taskItem in schedule.SurveillanceTaskItems)
                {
                    // Reference comparison. Only entries pointing at the exact task object that
                    // was deleted are removed from each schedule.
                    if (taskItem.SourceTask == SelectedTask)
                    {
                        deletedItems.Add(taskItem);
                    }
                }
                foreach (SurveillanceTaskItem deletedItem in deletedItems)
                {
                    schedule.SurveillanceTaskItems.Remove(deletedItem);
                }
                deletedItems.Clear();
            }
            // After removal, the selection falls back to the first remaining task and its first
            // item. If no task remains, both selections become null.
            Tasks.Remove(SelectedTask);
            if (Tasks.Count > 0)
            {
                SelectedTask = Tasks[0];
                if (SelectedTask.SurveillanceItems.Count > 0)
                {
                    SelectedSurveillanceItem = SelectedTask.SurveillanceItems[0];
                }
                else
                {
                    SelectedSurveillanceItem = null;
                }
            }
            else
            {
                SelectedTask = null;
                SelectedSurveillanceItem = null;
            }
        }

        private void AddSurveillanceItemBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Saves the new item, which is not yet part of SelectedTask.SurveillanceItems.
            SQLiteDatabaseHelper.AddSurveillanceItem(SelectedSurveillanceItem);
        }
        private void AddSurveillanceItemBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // On failure the item stays in Add mode and keeps its values, so the user can press
            // Add again or cancel.
            if (ShowWorkerError(e)) return;
            SurveillanceItemState = AddUpdateNormalState.Normal;

            // Adding the item to the task's list here makes it count in later channel-uniqueness
            // checks for that task.
            SelectedTask.AddSurveillanceItem(SelectedSurveillanceItem);
            tempSurveillanceItem = null;
        }

        private void UpdateSurveillanceItemBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Saves the copy; the original item is still the one in the task's list until the
            // completion handler runs.
            SQLiteDatabaseHelper.UpdateSurveillanceItem(SelectedSurveillanceItem);
        }
        private void UpdateSurveillanceItemBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // On failure the state stays Update, and tempSurveillanceItem still holds the original
            // for Cancel.
            if (ShowWorkerError(e)) return;
            SurveillanceItemState = AddUpdateNormalState.Normal;

            // The original and the saved copy are passed to the task before tempSurveillanceItem
            // is cleared; the reverse order would pass null as the original.
            SelectedTask.UpdateSurveillanceItem(tempSurveillanceItem, SelectedSurveillanceItem);
            tempSurveillanceItem = null;
        }

        private void DeleteSurveillanceItemBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Deletes whatever SelectedSurveillanceItem holds when the worker starts.
            SQLiteDatabaseHelper.DeleteSurveillanceItem(SelectedSurveillanceItem);
        }
        private void DeleteSurveillanceItemBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Delete starts only from Normal, so unlike add and update this handler has no state
            // to reset.
            if (ShowWorkerError(e)) return;
            SelectedTask.DeleteSurveillanceItem(SelectedSurveillanceItem);
            // The selection falls back to the task's first remaining item, or to null when the
            // task has no items left.
            if (SelectedTask.SurveillanceItems.Count > 0)
            {
                SelectedSurveillanceItem = SelectedTask.SurveillanceItems[0];
            }
            else
            {
                SelectedSurveillanceItem = null;
            }
        }

        private void AddScheduleBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // New schedules are saved under LoginUser, in the same way as new tasks.
            SQLiteDatabaseHelper.AddSurveillanceSchedule(LoginUser, SelectedSchedule);
        }
        private void AddScheduleBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // On failure ScheduleState stays Add and the blank schedule remains selected for
            // another try or a Cancel.
            if (ShowWorkerError(e)) return;
            ScheduleState = AddUpdateNormalState.Normal;

            // Only now does the new schedule join Schedules. The entry selection is cleared so it
            // does not show an entry from the previously selected schedule.
            Schedules.Add(SelectedSchedule);
            SelectedSurveillanceTaskItem = null;
            tempSchedule = null;
        }

        private void UpdateScheduleBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Saves the copy; the original schedule is still held in Schedules at this point.
            SQLiteDatabaseHelper.UpdateSurveillanceSchedule(SelectedSchedule);
        }
        private void UpdateScheduleBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (ShowWorkerError(e)) return;
            ScheduleState = AddUpdateNormalState.Normal;

            // Swaps the saved copy into the original's slot; an original at index 0 makes
            // Schedules[0] the copy. This must run before tempSchedule is cleared.
            Schedules[Schedules.IndexOf(tempSchedule)] = SelectedSchedule;

            tempSchedule = null;
        }

        private void DeleteScheduleBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Deletes whatever SelectedSchedule holds when the worker starts; Tasks is not touched
            // by schedule deletion.
            SQLiteDatabaseHelper.DeleteSurveillanceSchedule(SelectedSchedule);
        }

        private void DeleteScheduleBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (ShowWorkerError(e)) return;
            // When schedules remain, the first one is selected, along with its first entry if it
            // has any. If none remain, both selections become null.
            Schedules.Remove(SelectedSchedule);
            if (Schedules.Count > 0)
            {
                SelectedSchedule = Schedules[0];
                if (SelectedSchedule.SurveillanceTaskItems.Count > 0)
                {
                    SelectedSurveillanceTaskItem = SelectedSchedule.SurveillanceTaskItems[0];
                }
            }
            else
            {
                SelectedSchedule = null;
                SelectedSurveillanceTaskItem = null;

            }
        }

        private void AddSurveillanceTaskItemBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Saves the new entry; it joins SelectedSchedule's entries only after completion,
            // which is why the Add time check never meets it.
            SQLiteDatabaseHelper.AddSurveillanceTaskItem(SelectedSurveillanceTaskItem);
        }
        private void AddSurveillanceTaskItemBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // On failure the entry stays in Add mode, and its values remain in the editor.
            if (ShowWorkerError(e)) return;
            SurveillanceTaskItemState = AddUpdateNormalState.Normal;

            // Adding the entry here makes it count in later start-time clash checks for this
            // schedule.
            SelectedSchedule.AddSurveillanceTask(SelectedSurveillanceTaskItem);
            tempSurveillanceTaskItem = null;
        }

        private void UpdateSurveillanceTaskItemBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Saves the copy; the original entry stays in the schedule until completion.
            SQLiteDatabaseHelper.UpdateSurveillanceTaskItem(SelectedSurveillanceTaskItem);
        }
        private void UpdateSurveillanceTaskItemBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // On failure the state stays Update, and tempSurveillanceTaskItem still holds the
            // original for Cancel.
            if (ShowWorkerError(e)) return;
            SurveillanceTaskItemState = AddUpdateNormalState.Normal;

            // The original and the copy are handed to the schedule before tempSurveillanceTaskItem
            // is cleared; clearing it first would pass null as the original.
            SelectedSchedule.UpdateSurveillanceTask(tempSurveillanceTaskItem, SelectedSurveillanceTaskItem);
            tempSurveillanceTaskItem = null;
        }

        private void DeleteSurveillanceTaskItemBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Deletes whatever SelectedSurveillanceTaskItem holds when the worker starts.
            SQLiteDatabaseHelper.DeleteSurveillanceTaskItem(SelectedSurveillanceTaskItem);
        }
        private void DeleteSurveillanceTaskItemBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // No state reset is needed because entry deletion only starts from Normal.
            if (ShowWorkerError(e)) return;
            SelectedSchedule.DeleteSurveillanceTask(SelectedSurveillanceTaskItem);
            // The selection falls back to the schedule's first remaining entry, or to null when
            // the schedule is now empty.
            if (SelectedSchedule.SurveillanceTaskItems.Count > 0)
            {
                SelectedSurveillanceTaskItem = SelectedSchedule.SurveillanceTaskItems[0];
            }
            else
            {
                SelectedSurveillanceTaskItem = null;
            }
        }
    }
}
