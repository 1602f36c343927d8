/*
 * Backs a WPF alarm configuration dialog: it edits an AlarmRule, assigns schedule templates to the
 * weekly arming programs of channels and alarm inputs, and manages the linkage alarm rules of each
 * item. Two tree selections drive it: the first feeds the linkage add, update and delete flow, and
 * the second chooses whose week Draw paints on seven day canvases. Changes are written through
 * SQLiteDatabaseHelper on BackgroundWorkers, and their completion handlers then update in-memory
 * collections and state. A Normal/Add/Update state, plus a saved previous selection, governs the
 * linkage buttons, and OK or Cancel end the dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using SurveillanceSystem.Commands;
using SurveillanceSystem.Controls;
using SurveillanceSystem.Helper;
using SurveillanceSystem.Models;
using SurveillanceSystem.Types;
using SurveillanceSystem.Views;

namespace SurveillanceSystem.ViewModels
{
    /// <summary>
    /// Each command property below builds its DelegateCommand on first read and returns the cached
    /// one afterwards. Handlers bound as DelegateCommand&lt;List&lt;object&gt;&gt; read
    /// parameters[0] directly. The view must therefore pass a list whose first element is what the
    /// handler casts it to: event args, the window, the DataGrid cell, or the Channel or AlarmInput
    /// that owns the linkage rules.
    /// </summary>
    public class AlarmConfigViewModel : ViewModelBase
    {
        #region Data Members
        /// <summary>
        /// Holds the linkage rule that was selected when Add or Update began. Cancel and a finished
        /// Add put it back as the selection. A finished Update uses it to find the list slot that
        /// the edited rule replaces. It is cleared on each path that returns LinkageState to
        /// Normal.
        /// </summary>
        private LinkageAlarmRule tempLinkageAlarmRule;
        /// <summary>
        /// A separate AlarmRule built in the constructor from the rule passed in. Cancel swaps it
        /// back into MyAlarmRule, so bound edits made to MyAlarmRule are dropped from the view
        /// model when the dialog is cancelled.
        /// </summary>
        private AlarmRule tempAlarmRule;

        /// <summary>
        /// Drives the linkage buttons. Normal means no edit is open. Add and Update mean the first
        /// press of that button has prepared SelectedLinkageAlarmRule, and the next press of the
        /// same button validates and saves it. Delete acts only in Normal, and Cancel acts only in
        /// Add or Update.
        /// </summary>
        private AddUpdateNormalState linkageState;
        private ApplicationColorPlan currColorPlan;
        private ObservableCollection<Device> devices;
        private AlarmRule myAlarmRule;
        private LinkageAlarmRule selectedLinkageAlarmRule;
        private int selectedTabItemIndex;
        /// <summary>
        /// Raw selection from the first device tree; it may be any node type. The linkage
        /// completion handlers assign it to itself so its PropertyChanged fires and bound views
        /// re-read it.
        /// </summary>
        private object deviceTreeViewSelectedItem;
        /// <summary>
        /// Selection from the second device tree, kept as a Channel, an AlarmInput or null. The
        /// schedule loaders, the arming-program save worker and Draw all read their target from it.
        /// </summary>
        private object deviceTreeViewSelectedItem1;
        /// <summary>
        /// Seven canvases handed in by the view, one per weekday starting with Sunday. Draw clears
        /// each one and gives it a fresh visual on every redraw.
        /// </summary>
        private MyCanvas sundayCanvas;
        private MyCanvas mondayCanvas;
        private MyCanvas tuesdayCanvas;
        private MyCanvas wednesdayCanvas;
        private MyCanvas thursdayCanvas;
        private MyCanvas fridayCanvas;
        private MyCanvas saturdayCanvas;
        /// <summary>
        /// Filled by the initialization and refresh workers from the database for LoginUser; it
        /// stays null until the first load finishes.
        /// </summary>
        private ObservableCollection<ScheduleTemplate> scheduleTemplates;
        /// <summary>
        /// The template that the day and week loaders assign. Each reload resets it to the first
        /// template, or to null when the list is empty.
        /// </summary>
        private ScheduleTemplate selectedScheduleTemplate;

        private ICommand deviceTreeView1SelectedItemChangedCommand;
        private ICommand loadTemplateToSundayCommand;
        private ICommand loadTemplateToMondayCommand;
        private ICommand loadTemplateToTuesdayCommand;
        private ICommand loadTemplateToWednesdayCommand;
        private ICommand loadTemplateToThursdayCommand;
        private ICommand loadTemplateToFridayCommand;
        private ICommand loadTemplateToSaturdayCommand;
        private ICommand loadTemplateToWeekCommand;
        private ICommand okCommand;
        private ICommand gridSizeChangedCommand;
        private ICommand editScheduleTemplateCommand;
        private ICommand previewMouseLeftButtonDownOnCellCommand;
        private ICommand addLinkageAlarmRuleCommand;
        private ICommand updateLinkageAlarmRuleCommand;
        private ICommand deleteLinkageAlarmRuleCommand;
        private ICommand cancelLinkageAlarmRuleCommand;

        private ICommand cancelCommand;
        private ICommand browseDynamicDetectionVoiceFilePathCommand;
        private ICommand browseVideoLossVoiceFilePathCommand;
        private ICommand browseVideoShadingVoiceFilePathCommand;
        private ICommand browseOutsideAlarmVoiceFilePathCommand;
        private ICommand deviceTreeViewSelectedItemChangedCommand;
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the WindowNoCollection.
        /// </summary>
        public ObservableCollection<string> WindowNoCollection { get; set; }

        /// <summary>
        /// Gets or sets the PresetPointCollection.
        /// </summary>
        public ObservableCollection<string> PresetPointCollection { get; set; }

        /// <summary>
        /// Gets or sets the LinkageState.
        /// </summary>
        public AddUpdateNormalState LinkageState { get { return linkageState; } set { linkageState = value; OnPropertyChanged("LinkageState"); } }

        /// <summary>
        /// Gets or sets the CurrColorPlan.
        /// </summary>
        public ApplicationColorPlan CurrColorPlan { get { return currColorPlan; } set { currColorPlan = value; OnPropertyChanged("CurrColorPlan"); } }

        /// <summary>
        /// Gets or sets the Devices.
        /// </summary>
        public ObservableCollection<Device> Devices { get { return devices; } set { devices = value; OnPropertyChanged("Devices"); } }

        /// <summary>
        /// Gets or sets the MyAlarmRule.
        /// </summary>
        public AlarmRule MyAlarmRule { get { return myAlarmRule; } set { myAlarmRule = value; OnPropertyChanged("MyAlarmRule"); } }

        /// <summary>
        /// Gets or sets the SelectedLinkageAlarmRule.
        /// </summary>
        public LinkageAlarmRule SelectedLinkageAlarmRule { get { return selectedLinkageAlarmRule; } set { selectedLinkageAlarmRule = value; OnPropertyChanged("SelectedLinkageAlarmRule"); } }

        /// <summary>
        /// Gets or sets the SelectedTabItemIndex.
        /// </summary>
        public int SelectedTabItemIndex { get { return selectedTabItemIndex; } set { selectedTabItemIndex = value; OnPropertyChanged("SelectedTabItemIndex"); } }

        /// <summary>
        /// Gets or sets the DeviceTreeViewSelectedItem.
        /// </summary>
        public object DeviceTreeViewSelectedItem { get { return deviceTreeViewSelectedItem; } set { deviceTreeViewSelectedItem = value; OnPropertyChanged("DeviceTreeViewSelectedItem"); } }

        /// <summary>
        /// Gets or sets the DeviceTreeViewSelectedItem1.
        /// </summary>
        public object DeviceTreeViewSelectedItem1 { get { return deviceTreeViewSelectedItem1; } set { deviceTreeViewSelectedItem1 = value; OnPropertyChanged("DeviceTreeViewSelectedItem1"); } }

        /// <summary>
        /// Gets or sets the LoginUser.
        /// </summary>
        public User LoginUser { get; set; }

        /// <summary>
        /// Gets or sets the CanvasWidth.
        /// </summary>
        public double CanvasWidth { get; set; }

        /// <summary>
        /// Gets or sets the CanvasHeight.
        /// </summary>
        public double CanvasHeight { get; set; }

        /// <summary>
        /// Gets or sets the ScheduleTemplates.
        /// </summary>
        public ObservableCollection<ScheduleTemplate> ScheduleTemplates { get { return scheduleTemplates; } set { scheduleTemplates = value; OnPropertyChanged("ScheduleTemplates"); } }

        /// <summary>
        /// Gets or sets the SelectedScheduleTemplate.
        /// </summary>
        public ScheduleTemplate SelectedScheduleTemplate { get { return selectedScheduleTemplate; } set { selectedScheduleTemplate = value; OnPropertyChanged("SelectedScheduleTemplate"); } }

        /// <summary>
        /// Gets the DeviceTreeView1SelectedItemChangedCommand.
        /// </summary>
        public ICommand DeviceTreeView1SelectedItemChangedCommand { get { if (deviceTreeView1SelectedItemChangedCommand == null) { deviceTreeView1SelectedItemChangedCommand = new DelegateCommand<List<object>>(DeviceTreeView1SelectedItemChanged); } return deviceTreeView1SelectedItemChangedCommand; } }

        /// <summary>
        /// Gets the LoadTemplateToSundayCommand.
        /// </summary>
        public ICommand LoadTemplateToSundayCommand { get { if (loadTemplateToSundayCommand == null) { loadTemplateToSundayCommand = new DelegateCommand(LoadTemplateToSunday); } return loadTemplateToSundayCommand; } }

        /// <summary>
        /// Gets the LoadTemplateToMondayCommand.
        /// </summary>
        public ICommand LoadTemplateToMondayCommand { get { if (loadTemplateToMondayCommand == null) { loadTemplateToMondayCommand = new DelegateCommand(LoadTemplateToMonday); } return loadTemplateToMondayCommand; } }

        /// <summary>
        /// Gets the LoadTemplateToTuesdayCommand.
        /// </summary>
        public ICommand LoadTemplateToTuesdayCommand { get { if (loadTemplateToTuesdayCommand == null) { loadTemplateToTuesdayCommand = new DelegateCommand(LoadTemplateToTuesday); } return loadTemplateToTuesdayCommand; } }

        /// <summary>
        /// Gets the LoadTemplateToWednesdayCommand.
        /// </summary>
        public ICommand LoadTemplateToWednesdayCommand { get { if (loadTemplateToWednesdayCommand == null) { loadTemplateToWednesdayCommand = new DelegateCommand(LoadTemplateToWednesday); } return loadTemplateToWednesdayCommand; } }

        /// <summary>
        /// Gets the LoadTemplateToThursdayCommand.
        /// </summary>
        public ICommand LoadTemplateToThursdayCommand { get { if (loadTemplateToThursdayCommand == null) { loadTemplateToThursdayCommand = new DelegateCommand(LoadTemplateToThursday); } return loadTemplateToThursdayCommand; } }

        /// <summary>
        /// Gets the LoadTemplateToFridayCommand.
        /// </summary>
        public ICommand LoadTemplateToFridayCommand { get { if (loadTemplateToFridayCommand == null) { loadTemplateToFridayCommand = new DelegateCommand(LoadTemplateToFriday); } return loadTemplateToFridayCommand; } }

        /// <summary>
        /// Gets the LoadTemplateToSaturdayCommand.
        /// </summary>
        public ICommand LoadTemplateToSaturdayCommand { get { if (loadTemplateToSaturdayCommand == null) { loadTemplateToSaturdayCommand = new DelegateCommand(LoadTemplateToSaturday); } return loadTemplateToSaturdayCommand; } }

        /// <summary>
        /// Gets the LoadTemplateToWeekCommand.
        /// </summary>
        public ICommand LoadTemplateToWeekCommand { get { if (loadTemplateToWeekCommand == null) { loadTemplateToWeekCommand = new DelegateCommand(LoadTemplateToWeek); } return loadTemplateToWeekCommand; } }

        /// <summary>
        /// Gets the OKCommand.
        /// </summary>
        public ICommand OKCommand { get { if (okCommand == null) { okCommand = new DelegateCommand<List<object>>(OK); } return okCommand; } }

        /// <summary>
        /// Gets the GridSizeChangedCommand.
        /// </summary>
        public ICommand GridSizeChangedCommand { get { if (gridSizeChangedCommand == null) { gridSizeChangedCommand = new DelegateCommand<List<object>>(GridSizeChanged); } return gridSizeChangedCommand; } }

        /// <summary>
        /// Gets the EditScheduleTemplateCommand.
        /// </summary>
        public ICommand EditScheduleTemplateCommand { get { if (editScheduleTemplateCommand == null) { editScheduleTemplateCommand = new DelegateCommand(EditScheduleTemplate); } return editScheduleTemplateCommand; } }

        /// <summary>
        /// Gets the PreviewMouseLeftButtonDownOnCellCommand.
        /// </summary>
        public ICommand PreviewMouseLeftButtonDownOnCellCommand { get { if (previewMouseLeftButtonDownOnCellCommand == null) { previewMouseLeftButtonDownOnCellCommand = new DelegateCommand<List<object>>(PreviewMouseLeftButtonDownOnCell); } return previewMouseLeftButtonDownOnCellCommand; } }

        /// <summary>
        /// Gets the AddLinkageAlarmRuleCommand.
        /// </summary>
        public ICommand AddLinkageAlarmRuleCommand { get { if (addLinkageAlarmRuleCommand == null) { addLinkageAlarmRuleCommand = new DelegateCommand<List<object>>(AddLinkageAlarmRule); } return addLinkageAlarmRuleCommand; } }

        /// <summary>
        /// Gets the UpdateLinkageAlarmRuleCommand.
        /// </summary>
        public ICommand UpdateLinkageAlarmRuleCommand { get { if (updateLinkageAlarmRuleCommand == null) { updateLinkageAlarmRuleCommand = new DelegateCommand<List<object>>(UpdateLinkageAlarmRule); } return updateLinkageAlarmRuleCommand; } }

        /// <summary>
        /// Gets the DeleteLinkageAlarmRuleCommand.
        /// </summary>
        public ICommand DeleteLinkageAlarmRuleCommand { get { if (deleteLinkageAlarmRuleCommand == null) { deleteLinkageAlarmRuleCommand = new DelegateCommand<List<object>>(DeleteLinkageAlarmRule); } return deleteLinkageAlarmRuleCommand; } }

        /// <summary>
        /// Gets the CancelLinkageAlarmRuleCommand.
        /// </summary>
        public ICommand CancelLinkageAlarmRuleCommand { get { if (cancelLinkageAlarmRuleCommand == null) { cancelLinkageAlarmRuleCommand = new DelegateCommand(CancelLinkageAlarmRule); } return cancelLinkageAlarmRuleCommand; } }

        /// <summary>
        /// Gets the CancelCommand.
        /// </summary>
        public ICommand CancelCommand { get { if (cancelCommand == null) { cancelCommand = new DelegateCommand<List<object>>(Cancel); } return cancelCommand; } }

        /// <summary>
        /// Gets the BrowseDynamicDetectionVoiceFilePathCommand.
        /// </summary>
        public ICommand BrowseDynamicDetectionVoiceFilePathCommand { get { if (browseDynamicDetectionVoiceFilePathCommand == null) { browseDynamicDetectionVoiceFilePathCommand = new DelegateCommand(BrowseDynamicDetectionVoiceFilePath); } return browseDynamicDetectionVoiceFilePathCommand; } }

        /// <summary>
        /// Gets the BrowseVideoLossVoiceFilePathCommand.
        /// </summary>
        public ICommand BrowseVideoLossVoiceFilePathCommand { get { if (browseVideoLossVoiceFilePathCommand == null) { browseVideoLossVoiceFilePathCommand = new DelegateCommand(BrowseVideoLossVoiceFilePath); } return browseVideoLossVoiceFilePathCommand; } }

        /// <summary>
        /// Gets the BrowseVideoShadingVoiceFilePathCommand.
        /// </summary>
        public ICommand BrowseVideoShadingVoiceFilePathCommand { get { if (browseVideoShadingVoiceFilePathCommand == null) { browseVideoShadingVoiceFilePathCommand = new DelegateCommand(BrowseVideoShadingVoiceFilePath); } return browseVideoShadingVoiceFilePathCommand; } }

        /// <summary>
        /// Gets the BrowseOutsideAlarmVoiceFilePathCommand.
        /// </summary>
        public ICommand BrowseOutsideAlarmVoiceFilePathCommand { get { if (browseOutsideAlarmVoiceFilePathCommand == null) { browseOutsideAlarmVoiceFilePathCommand = new DelegateCommand(BrowseOutsideAlarmVoiceFilePath); } return browseOutsideAlarmVoiceFilePathCommand; } }

        /// <summary>
        /// Gets the DeviceTreeViewSelectedItemChangedCommand.
        /// </summary>
        public ICommand DeviceTreeViewSelectedItemChangedCommand { get { if (deviceTreeViewSelectedItemChangedCommand == null) { deviceTreeViewSelectedItemChangedCommand = new DelegateCommand<List<object>>(DeviceTreeViewSelectedItemChanged); } return deviceTreeViewSelectedItemChangedCommand; } }
        #endregion

        /// <summary>
        /// Initializes a new instance of the AlarmConfigViewModel class.
        /// </summary>
        public AlarmConfigViewModel(User loginUser, ObservableCollection<Device> devices, AlarmRule myAlarmRule, MyCanvas sundayCanvas1,
            MyCanvas mondayCanvas1, MyCanvas tuesdayCanvas1, MyCanvas wednesdayCanvas1, MyCanvas thursdayCanvas1, MyCanvas fridayCanvas1, MyCanvas saturdayCanvas1)
        {
            // The colour plan comes from the user stored under the LastLoginName config value and
            // looked up again in the database, not from the loginUser argument. GetUser has to
            // return a user here for FaceStyleNo to be read.
            string loginName = (string)AppConfigHelper.GetValue("LastLoginName", typeof(string));
            User user = SQLiteDatabaseHelper.GetUser(loginName);
            CurrColorPlan = new ApplicationColorPlan((int)user.FaceStyleNo);

            // Linkage editing starts closed, with no temporary rule held, so the first Add or
            // Update press opens an edit.
            LinkageState = AddUpdateNormalState.Normal;
            this.Devices = devices;
            this.MyAlarmRule = myAlarmRule;
            // Taken after MyAlarmRule is assigned so that Cancel can restore the rule the dialog
            // opened with.
            this.tempAlarmRule = new AlarmRule(MyAlarmRule);

            // Preset choices are the String_Null label followed by "1" through "128", 129 entries
            // in all. Preset n therefore sits at list index n, and index 0 is the null choice.
            this.PresetPointCollection = new ObservableCollection<string>();
            string str = (string)Application.Current.FindResource("String_Null");
            this.PresetPointCollection.Add(str);
            for (int i = 0; i < 128; i++)
            {
                this.PresetPointCollection.Add((i + 1).ToString());
            }

            // The linkage window list holds the two labels that LinkageWindowNoIntStringConverter
            // turns into -1 and 0, then the 64 play frames "1" through "64".
            this.WindowNoCollection = new ObservableCollection<string>();
            // By index, the Automatic label is 0, the String_Null label is 1 and window n sits at
            // n + 1, giving 66 entries in all.
            this.WindowNoCollection.Add((string)Application.Current.FindResource("String_Automatic"));
            this.WindowNoCollection.Add(str);
            for (int i = 0; i < 64; i++)
            {
                this.WindowNoCollection.Add((i + 1).ToString());
            }

            // Opens on the first tab with nothing chosen in either tree, so until an item is
            // picked Draw shows only day labels and rulers.
            this.SelectedTabItemIndex = 0;
            this.DeviceTreeViewSelectedItem = null;

            // The canvases are only stored here. Nothing is drawn until GridSizeChanged or a
            // second-tree selection change calls Draw.
            this.sundayCanvas = sundayCanvas1;
            this.mondayCanvas = mondayCanvas1;
            this.tuesdayCanvas = tuesdayCanvas1;
            this.wednesdayCanvas = wednesdayCanvas1;
            this.thursdayCanvas = thursdayCanvas1;
            this.fridayCanvas = fridayCanvas1;
            this.saturdayCanvas = saturdayCanvas1;

            this.DeviceTreeViewSelectedItem1 = null;
            // LoginUser must be assigned before Initialize, because the worker that Initialize
            // starts queries templates for this user.
            this.LoginUser = loginUser;

            // Returns at once; the schedule templates arrive later from a worker thread.
            Initialize();
        }

        #region Private Methods
        /// <summary>
        /// Loads schedule templates in the background with no completion handler, so nothing is
        /// redrawn when they arrive. The list and its first item reach the view only through the
        /// PropertyChanged notifications of ScheduleTemplates and SelectedScheduleTemplate.
        /// </summary>
        private void Initialize()
        {
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += InitializeBW_DoWork;
            bw.RunWorkerAsync();
        }

        /// <summary>
        /// Handles the second tree; parameters[0] must be its RoutedPropertyChangedEventArgs. A
        /// Channel is stored as is. Any other node goes through the AlarmInput cast, so a device or
        /// other node stores null and clears the schedule view. The redraw then shows the new
        /// item's week, or bare canvases.
        /// </summary>
        private void DeviceTreeView1SelectedItemChanged(List<object> parameters)
        {
            RoutedPropertyChangedEventArgs<object> e = parameters[0] as RoutedPropertyChangedEventArgs<object>;
            Channel c = e.NewValue as Channel;
            AlarmInput a = e.NewValue as AlarmInput;
            if (c != null)
            {
                this.DeviceTreeViewSelectedItem1 = c;
            }
            else
            {
                this.DeviceTreeViewSelectedItem1 = a;
            }

            Draw();
        }

        /// <summary>
        /// Assigns the selected template to Sunday of the current item's arming program, saves it
        /// in the background and redraws. With no Channel or AlarmInput selected in the second
        /// tree it does nothing.
        /// </summary>
        private void LoadTemplateToSunday()
        {
            Channel channel = DeviceTreeViewSelectedItem1 as Channel;
            AlarmInput alarmInput = DeviceTreeViewSelectedItem1 as AlarmInput;
            if (channel == null && alarmInput == null)
            {
                return;
            }
            if (channel != null)
            {
                channel.MyArmingProgram.ScheduleTemplateOfSunday = SelectedScheduleTemplate;
            }
            else
            {
                alarmInput.MyArmingProgram.ScheduleTemplateOfSunday = SelectedScheduleTemplate;
            }
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += UpdateArmingProgramBW_DoWork;
            bw.RunWorkerAsync();

            Draw();
        }

        /// <summary>
        /// Same steps as the Sunday loader, writing ScheduleTemplateOfMonday. The save runs on a
        /// worker while Draw runs at once on the calling thread from the in-memory program, so the
        /// canvas does not wait for the database.
        /// </summary>
        private void LoadTemplateToMonday()
        {
            Channel channel = DeviceTreeViewSelectedItem1 as Channel;
            AlarmInput alarmInput = DeviceTreeViewSelectedItem1 as AlarmInput;
            if (channel == null && alarmInput == null)
            {
                return;
            }
            if (channel != null)
            {
                channel.MyArmingProgram.ScheduleTemplateOfMonday = SelectedScheduleTemplate;
            }
            else
            {
                alarmInput.MyArmingProgram.ScheduleTemplateOfMonday = SelectedScheduleTemplate;
            }
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += UpdateArmingProgramBW_DoWork;
            bw.RunWorkerAsync();

            Draw();
        }

        /// <summary>
        /// Tuesday counterpart of the Sunday loader. The worker saves the item's whole
        /// MyArmingProgram through UpdateArmingProgram, not just the Tuesday field.
        /// </summary>
        private void LoadTemplateToTuesday()
        {
            Channel channel = DeviceTreeViewSelectedItem1 as Channel;
            AlarmInput alarmInput = DeviceTreeViewSelectedItem1 as AlarmInput;
            if (channel == null && alarmInput == null)
            {
                return;
            }
            if (channel != null)
            {
                channel.MyArmingProgram.ScheduleTemplateOfTuesday = SelectedScheduleTemplate;
            }
            else
            {
                alarmInput.MyArmingProgram.ScheduleTemplateOfTuesday = SelectedScheduleTemplate;
            }
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += UpdateArmingProgramBW_DoWork;
            bw.RunWorkerAsync();

            Draw();
        }

        /// <summary>
        /// Wednesday counterpart. With no Channel or AlarmInput in the second tree it returns
        /// before touching any template, starting a worker or redrawing.
        /// </summary>
        private void LoadTemplateToWednesday()
        {
            Channel channel = DeviceTreeViewSelectedItem1 as Channel;
            AlarmInput alarmInput = DeviceTreeViewSelectedItem1 as AlarmInput;
            if (channel == null && alarmInput == null)
            {
                return;
            }
            if (channel != null)
            {
                channel.MyArmingProgram.ScheduleTemplateOfWednesday = SelectedScheduleTemplate;
            }
            else
            {
                alarmInput.MyArmingProgram.ScheduleTemplateOfWednesday = SelectedScheduleTemplate;
            }
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += UpdateArmingProgramBW_DoWork;
            bw.RunWorkerAsync();

            Draw();
        }

        /// <summary>
        /// Thursday counterpart. DeviceTreeView1SelectedItemChanged stores only a Channel, an
        /// AlarmInput or null, so at most one of the two casts here succeeds.
        /// </summary>
        private void LoadTemplateToThursday()
        {
            Channel channel = DeviceTreeViewSelectedItem1 as Channel;
            AlarmInput alarmInput = DeviceTreeViewSelectedItem1 as AlarmInput;
            if (channel == null && alarmInput == null)
            {
                return;
            }
            if (channel != null)
            {
                channel.MyArmingProgram.ScheduleTemplateOfThursday = SelectedScheduleTemplate;
            }
            else
            {
                alarmInput.MyArmingProgram.ScheduleTemplateOfThursday = SelectedScheduleTemplate;
            }
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += UpdateArmingProgramBW_DoWork;
            bw.RunWorkerAsync();

            Draw();
        }

        /// <summary>
        /// Friday counterpart. The value assigned is the SelectedScheduleTemplate reference itself,
        /// so Draw reads the periods of the very template object chosen in the list.
        /// </summary>
        private void LoadTemplateToFriday()
        {
            Channel channel = DeviceTreeViewSelectedItem1 as Channel;
            AlarmInput alarmInput = DeviceTreeViewSelectedItem1 as AlarmInput;
            if (channel == null && alarmInput == null)
            {
                return;
            }
            if (channel != null)
            {
                channel.MyArmingProgram.ScheduleTemplateOfFriday = SelectedScheduleTemplate;
            }
            else
            {
                alarmInput.MyArmingProgram.ScheduleTemplateOfFriday = SelectedScheduleTemplate;
            }
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += UpdateArmingProgramBW_DoWork;
            bw.RunWorkerAsync();

            Draw();
        }

        /// <summary>
        /// Saturday counterpart, the last of the seven single-day loaders; they differ only in the
        /// day property they set.
        /// </summary>
        private void LoadTemplateToSaturday()
        {
            Channel channel = DeviceTreeViewSelectedItem1 as Channel;
            AlarmInput alarmInput = DeviceTreeViewSelectedItem1 as AlarmInput;
            if (channel == null && alarmInput == null)
            {
                return;
            }
            if (channel != null)
            {
                channel.MyArmingProgram.ScheduleTemplateOfSaturday = SelectedScheduleTemplate;
            }
            else
            {
                alarmInput.MyArmingProgram.ScheduleTemplateOfSaturday = SelectedScheduleTemplate;
            }
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += UpdateArmingProgramBW_DoWork;
            bw.RunWorkerAsync();

            Draw();
        }

        /// <summary>
        /// Assigns the same SelectedScheduleTemplate reference to all seven day properties, then
        /// saves once and redraws, so every canvas shows identical bands afterwards. It returns
        /// early under the same no-selection rule as the single-day loaders.
        /// </summary>
        private void LoadTemplateToWeek()
        {
            Channel channel = DeviceTreeViewSelectedItem1 as Channel;
            AlarmInput alarmInput = DeviceTreeViewSelectedItem1 as AlarmInput;
            if (channel == null && alarmInput == null)
            {
                return;
            }
            if (channel != null)
            {
                channel.MyArmingProgram.ScheduleTemplateOfSunday = SelectedScheduleTemplate;
                channel.MyArmingProgram.ScheduleTemplateOfMonday = SelectedScheduleTemplate;
                channel.MyArmingProgram.ScheduleTemplateOfTuesday = SelectedScheduleTemplate;
                channel.MyArmingProgram.ScheduleTemplateOfWednesday = SelectedScheduleTemplate;
                channel.MyArmingProgram.ScheduleTemplateOfThursday = SelectedScheduleTemplate;
                channel.MyArmingProgram.ScheduleTemplateOfFriday = SelectedScheduleTemplate;
                channel.MyArmingProgram.ScheduleTemplateOfSaturday = SelectedScheduleTemplate;
            }
            else
            {
                alarmInput.MyArmingProgram.ScheduleTemplateOfSunday = SelectedScheduleTemplate;
                alarmInput.MyArmingProgram.ScheduleTemplateOfMonday = SelectedScheduleTemplate;
                alarmInput.MyArmingProgram.ScheduleTemplateOfTuesday = SelectedScheduleTemplate;
                alarmInput.MyArmingProgram.ScheduleTemplateOfWednesday = SelectedScheduleTemplate;
                alarmInput.MyArmingProgram.ScheduleTemplateOfThursday = SelectedScheduleTemplate;
                alarmInput.MyArmingProgram.ScheduleTemplateOfFriday = SelectedScheduleTemplate;
                alarmInput.MyArmingProgram.ScheduleTemplateOfSaturday = SelectedScheduleTemplate;
            }

            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += UpdateArmingProgramBW_DoWork;
            bw.RunWorkerAsync();

            Draw();
        }

        /// <summary>
        /// parameters[0] must be the SizeChangedEventArgs of the element hosting the day canvases.
        /// Its new size becomes the width and height of all seven canvases, which share CanvasWidth
        /// and CanvasHeight. Until this runs both are 0, so every band has width 0 and none is
        /// drawn.
        /// </summary>
        private void GridSizeChanged(List<object> parameters)
        {
            SizeChangedEventArgs e = parameters[0] as SizeChangedEventArgs;
            this.CanvasWidth = e.NewSize.Width;
            this.CanvasHeight = e.NewSize.Height;

            Draw();
        }

        /// <summary>
        /// Builds one DrawingVisual per day, index 0 for Sunday through 6 for Saturday. Each holds
        /// the yellow bands for that day's Period1 to Period6, the localized day name and an hour
        /// ruler, and then goes into its canvas. The bands come from the arming program of the item
        /// in DeviceTreeViewSelectedItem1; with nothing selected, the six rects stay empty and only
        /// the text and ruler are drawn.
        /// </summary>
        private void Draw()
        {
            List<DrawingVisual> drawingVisuals = new List<DrawingVisual>();
            for (int i = 0; i < 7; i++)
            {
                DrawingVisual drawingVisual = new DrawingVisual();
                using (DrawingContext dc = drawingVisual.RenderOpen())
                {
                    string text = string.Empty;
                    // The six rects start as zero-width Rect values. Any day with no selected item
                    // therefore fails the Width != 0 tests below and draws no band.
                    Rect rect1 = new Rect();
                    Rect rect2 = new Rect();
                    Rect rect3 = new Rect();
                    Rect rect4 = new Rect();
                    Rect rect5 = new Rect();
                    Rect rect6 = new Rect();
                    double startPosition, endPosition;
                    switch (i)
                    {
                        case 0:
                            text = (string)Application.Current.FindResource("String_Sunday");
                            // Each case re-reads the selection under its own variable names
                            // because all cases share the switch block's scope. Only the day
                            // property read below differs between cases.
                            Channel channel = DeviceTreeViewSelectedItem1 as Channel;
                            AlarmInput alarmInput = DeviceTreeViewSelectedItem1 as AlarmInput;
                            if (channel != null || alarmInput != null)
                            {
                                ArmingProgram myArmingProgram = null;
                                if (channel != null)
                                {
                                    myArmingProgram = channel.MyArmingProgram;
                                }
                                else
                                {
                                    myArmingProgram = alarmInput.MyArmingProgram;
                                }

                                // A time maps to a fraction of the day as (hour * 60 + minute) /
                                // 1440, where 60.0 keeps the division floating-point. The band
                                // runs the full canvas height from the start fraction times
                                // CanvasWidth to the end fraction times CanvasWidth. Example:
                                // 08:30 to 17:00 on a 720-wide canvas gives 510 / 1440 * 720 = 255
                                // and 1020 / 1440 * 720 = 510, so the band starts at x 255 and is
                                // 255 wide. WPF's Rect throws on a negative width, so each
                                // period's end must not precede its start.
                                startPosition = (myArmingProgram.ScheduleTemplateOfSunday.Period1.StartHour * 60 + myArmingProgram.ScheduleTemplateOfSunday.Period1.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram.ScheduleTemplateOfSunday.Period1.EndHour * 60 + myArmingProgram.ScheduleTemplateOfSunday.Period1.EndMinute) / (24 * 60.0);
                                rect1 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                                startPosition = (myArmingProgram.ScheduleTemplateOfSunday.Period2.StartHour * 60 + myArmingProgram.ScheduleTemplateOfSunday.Period2.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram.ScheduleTemplateOfSunday.Period2.EndHour * 60 + myArmingProgram.ScheduleTemplateOfSunday.Period2.EndMinute) / (24 * 60.0);
                                rect2 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                                startPosition = (myArmingProgram.ScheduleTemplateOfSunday.Period3.StartHour * 60 + myArmingProgram.ScheduleTemplateOfSunday.Period3.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram.ScheduleTemplateOfSunday.Period3.EndHour * 60 + myArmingProgram.ScheduleTemplateOfSunday.Period3.EndMinute) / (24 * 60.0);
                                rect3 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                                startPosition = (myArmingProgram.ScheduleTemplateOfSunday.Period4.StartHour * 60 + myArmingProgram.ScheduleTemplateOfSunday.Period4.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram.ScheduleTemplateOfSunday.Period4.EndHour * 60 + myArmingProgram.ScheduleTemplateOfSunday.Period4.EndMinute) / (24 * 60.0);
                                rect4 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                                startPosition = (myArmingProgram.ScheduleTemplateOfSunday.Period5.StartHour * 60 + myArmingProgram.ScheduleTemplateOfSunday.Period5.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram.ScheduleTemplateOfSunday.Period5.EndHour * 60 + myArmingProgram.ScheduleTemplateOfSunday.Period5.EndMinute) / (24 * 60.0);
                                rect5 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                                startPosition = (myArmingProgram.ScheduleTemplateOfSunday.Period6.StartHour * 60 + myArmingProgram.ScheduleTemplateOfSunday.Period6.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram.ScheduleTemplateOfSunday.Period6.EndHour * 60 + myArmingProgram.ScheduleTemplateOfSunday.Period6.EndMinute) / (24 * 60.0);
                                rect6 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                            }
                            break;
                        case 1:
                            text = (string)Application.Current.FindResource("String_Monday");
                            Channel channel1 = DeviceTreeViewSelectedItem1 as Channel;
                            AlarmInput alarmInput1 = DeviceTreeViewSelectedItem1 as AlarmInput;
                            if (channel1 != null || alarmInput1 != null)
                            {
                                ArmingProgram myArmingProgram1 = null;
                                if (channel1 != null)
                                {
                                    myArmingProgram1 = channel1.MyArmingProgram;
                                }
                                else
                                {
                                    myArmingProgram1 = alarmInput1.MyArmingProgram;
                                }

                                // Monday uses the same mapping. Example at width 960: 00:00 to
                                // 06:00 gives start 0 and end 360 / 1440 = 0.25, so the band
                                // starts at x 0 and is 240 wide.
                                startPosition = (myArmingProgram1.ScheduleTemplateOfMonday.Period1.StartHour * 60 + myArmingProgram1.ScheduleTemplateOfMonday.Period1.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram1.ScheduleTemplateOfMonday.Period1.EndHour * 60 + myArmingProgram1.ScheduleTemplateOfMonday.Period1.EndMinute) / (24 * 60.0);
                                rect1 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                                startPosition = (myArmingProgram1.ScheduleTemplateOfMonday.Period2.StartHour * 60 + myArmingProgram1.ScheduleTemplateOfMonday.Period2.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram1.ScheduleTemplateOfMonday.Period2.EndHour * 60 + myArmingProgram1.ScheduleTemplateOfMonday.Period2.EndMinute) / (24 * 60.0);
                                rect2 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                                startPosition = (myArmingProgram1.ScheduleTemplateOfMonday.Period3.StartHour * 60 + myArmingProgram1.ScheduleTemplateOfMonday.Period3.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram1.ScheduleTemplateOfMonday.Period3.EndHour * 60 + myArmingProgram1.ScheduleTemplateOfMonday.Period3.EndMinute) / (24 * 60.0);
                                rect3 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                                startPosition = (myArmingProgram1.ScheduleTemplateOfMonday.Period4.StartHour * 60 + myArmingProgram1.ScheduleTemplateOfMonday.Period4.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram1.ScheduleTemplateOfMonday.Period4.EndHour * 60 + myArmingProgram1.ScheduleTemplateOfMonday.Period4.EndMinute) / (24 * 60.0);
                                rect4 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                                startPosition = (myArmingProgram1.ScheduleTemplateOfMonday.Period5.StartHour * 60 + myArmingProgram1.ScheduleTemplateOfMonday.Period5.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram1.ScheduleTemplateOfMonday.Period5.EndHour * 60 + myArmingProgram1.ScheduleTemplateOfMonday.Period5.EndMinute) / (24 * 60.0);
                                rect5 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                                startPosition = (myArmingProgram1.ScheduleTemplateOfMonday.Period6.StartHour * 60 + myArmingProgram1.ScheduleTemplateOfMonday.Period6.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram1.ScheduleTemplateOfMonday.Period6.EndHour * 60 + myArmingProgram1.ScheduleTemplateOfMonday.Period6.EndMinute) / (24 * 60.0);
                                rect6 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                            }
                            break;
                        case 2:
                            text = (string)Application.Current.FindResource("String_Tuesday");
                            Channel channel2 = DeviceTreeViewSelectedItem1 as Channel;
                            AlarmInput alarmInput2 = DeviceTreeViewSelectedItem1 as AlarmInput;
                            if (channel2 != null || alarmInput2 != null)
                            {
                                ArmingProgram myArmingProgram2 = null;
                                if (channel2 != null)
                                {
                                    myArmingProgram2 = channel2.MyArmingProgram;
                                }
                                else
                                {
                                    myArmingProgram2 = alarmInput2.MyArmingProgram;
                                }

                                // Tuesday, same mapping. Example at width 1440, one unit per
                                // minute: 22:15 to 23:45 gives start 1335 and end 1425, a band 90
                                // wide.
                                startPosition = (myArmingProgram2.ScheduleTemplateOfTuesday.Period1.StartHour * 60 + myArmingProgram2.ScheduleTemplateOfTuesday.Period1.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram2.ScheduleTemplateOfTuesday.Period1.EndHour * 60 + myArmingProgram2.ScheduleTemplateOfTuesday.Period1.EndMinute) / (24 * 60.0);
                                rect1 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                                startPosition = (myArmingProgram2.ScheduleTemplateOfTuesday.Period2.StartHour * 60 + myArmingProgram2.ScheduleTemplateOfTuesday.Period2.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram2.ScheduleTemplateOfTuesday.Period2.EndHour * 60 + myArmingProgram2.ScheduleTemplateOfTuesday.Period2.EndMinute) / (24 * 60.0);
                                rect2 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                                startPosition = (myArmingProgram2.ScheduleTemplateOfTuesday.Period3.StartHour * 60 + myArmingProgram2.ScheduleTemplateOfTuesday.Period3.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram2.ScheduleTemplateOfTuesday.Period3.EndHour * 60 + myArmingProgram2.ScheduleTemplateOfTuesday.Period3.EndMinute) / (24 * 60.0);
                                rect3 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                                startPosition = (myArmingProgram2.ScheduleTemplateOfTuesday.Period4.StartHour * 60 + myArmingProgram2.ScheduleTemplateOfTuesday.Period4.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram2.ScheduleTemplateOfTuesday.Period4.EndHour * 60 + myArmingProgram2.ScheduleTemplateOfTuesday.Period4.EndMinute) / (24 * 60.0);
                                rect4 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                                startPosition = (myArmingProgram2.ScheduleTemplateOfTuesday.Period5.StartHour * 60 + myArmingProgram2.ScheduleTemplateOfTuesday.Period5.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram2.ScheduleTemplateOfTuesday.Period5.EndHour * 60 + myArmingProgram2.ScheduleTemplateOfTuesday.Period5.EndMinute) / (24 * 60.0);
                                rect5 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                                startPosition = (myArmingProgram2.ScheduleTemplateOfTuesday.Period6.StartHour * 60 + myArmingProgram2.ScheduleTemplateOfTuesday.Period6.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram2.ScheduleTemplateOfTuesday.Period6.EndHour * 60 + myArmingProgram2.ScheduleTemplateOfTuesday.Period6.EndMinute) / (24 * 60.0);
                                rect6 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                            }
                            break;
                        case 3:
                            text = (string)Application.Current.FindResource("String_Wednesday");
                            Channel channel3 = DeviceTreeViewSelectedItem1 as Channel;
                            AlarmInput alarmInput3 = DeviceTreeViewSelectedItem1 as AlarmInput;
                            if (channel3 != null || alarmInput3 != null)
                            {
                                ArmingProgram myArmingProgram3 = null;
                                if (channel3 != null)
                                {
                                    myArmingProgram3 = channel3.MyArmingProgram;
                                }
                                else
                                {
                                    myArmingProgram3 = alarmInput3.MyArmingProgram;
                                }

                                // Wednesday, same mapping. A period left at 00:00 to 00:00 gives
                                // start and end 0, a zero-width Rect that the Width tests below
                                // leave undrawn.
                                startPosition = (myArmingProgram3.ScheduleTemplateOfWednesday.Period1.StartHour * 60 + myArmingProgram3.ScheduleTemplateOfWednesday.Period1.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram3.ScheduleTemplateOfWednesday.Period1.EndHour * 60 + myArmingProgram3.ScheduleTemplateOfWednesday.Period1.EndMinute) / (24 * 60.0);
                                rect1 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                                startPosition = (myArmingProgram3.ScheduleTemplateOfWednesday.Period2.StartHour * 60 + myArmingProgram3.ScheduleTemplateOfWednesday.Period2.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram3.ScheduleTemplateOfWednesday.Period2.EndHour * 60 + myArmingProgram3.ScheduleTemplateOfWednesday.Period2.EndMinute) / (24 * 60.0);
                                rect2 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                                startPosition = (myArmingProgram3.ScheduleTemplateOfWednesday.Period3.StartHour * 60 + myArmingProgram3.ScheduleTemplateOfWednesday.Period3.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram3.ScheduleTemplateOfWednesday.Period3.EndHour * 60 + myArmingProgram3.ScheduleTemplateOfWednesday.Period3.EndMinute) / (24 * 60.0);
                                rect3 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                                startPosition = (myArmingProgram3.ScheduleTemplateOfWednesday.Period4.StartHour * 60 + myArmingProgram3.ScheduleTemplateOfWednesday.Period4.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram3.ScheduleTemplateOfWednesday.Period4.EndHour * 60 + myArmingProgram3.ScheduleTemplateOfWednesday.Period4.EndMinute) / (24 * 60.0);
                                rect4 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                                startPosition = (myArmingProgram3.ScheduleTemplateOfWednesday.Period5.StartHour * 60 + myArmingProgram3.ScheduleTemplateOfWednesday.Period5.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram3.ScheduleTemplateOfWednesday.Period5.EndHour * 60 + myArmingProgram3.ScheduleTemplateOfWednesday.Period5.EndMinute) / (24 * 60.0);
                                rect5 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                                startPosition = (myArmingProgram3.ScheduleTemplateOfWednesday.Period6.StartHour * 60 + myArmingProgram3.ScheduleTemplateOfWednesday.Period6.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram3.ScheduleTemplateOfWednesday.Period6.EndHour * 60 + myArmingProgram3.ScheduleTemplateOfWednesday.Period6.EndMinute) / (24 * 60.0);
                                rect6 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                            }
                            break;
                        case 4:
                            text = (string)Application.Current.FindResource("String_Thursday");
                            Channel channel4 = DeviceTreeViewSelectedItem1 as Channel;
                            AlarmInput alarmInput4 = DeviceTreeViewSelectedItem1 as AlarmInput;
                            if (channel4 != null || alarmInput4 != null)
                            {
                                ArmingProgram myArmingProgram4 = null;
                                if (channel4 != null)
                                {
                                    myArmingProgram4 = channel4.MyArmingProgram;
                                }
                                else
                                {
                                    myArmingProgram4 = alarmInput4.MyArmingProgram;
                                }

                                // Thursday, same mapping. Example: 12:00 to 24:00 on a 500-wide
                                // canvas gives 0.5 and 1.0, a band from x 250 to the right edge.
                                startPosition = (myArmingProgram4.ScheduleTemplateOfThursday.Period1.StartHour * 60 + myArmingProgram4.ScheduleTemplateOfThursday.Period1.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram4.ScheduleTemplateOfThursday.Period1.EndHour * 60 + myArmingProgram4.ScheduleTemplateOfThursday.Period1.EndMinute) / (24 * 60.0);
                                rect1 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                                startPosition = (myArmingProgram4.ScheduleTemplateOfThursday.Period2.StartHour * 60 + myArmingProgram4.ScheduleTemplateOfThursday.Period2.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram4.ScheduleTemplateOfThursday.Period2.EndHour * 60 + myArmingProgram4.ScheduleTemplateOfThursday.Period2.EndMinute) / (24 * 60.0);
                                rect2 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                                startPosition = (myArmingProgram4.ScheduleTemplateOfThursday.Period3.StartHour * 60 + myArmingProgram4.ScheduleTemplateOfThursday.Period3.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram4.ScheduleTemplateOfThursday.Period3.EndHour * 60 + myArmingProgram4.ScheduleTemplateOfThursday.Period3.EndMinute) / (24 * 60.0);
                                rect3 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                                startPosition = (myArmingProgram4.ScheduleTemplateOfThursday.Period4.StartHour * 60 + myArmingProgram4.ScheduleTemplateOfThursday.Period4.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram4.ScheduleTemplateOfThursday.Period4.EndHour * 60 + myArmingProgram4.ScheduleTemplateOfThursday.Period4.EndMinute) / (24 * 60.0);
                                rect4 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                                startPosition = (myArmingProgram4.ScheduleTemplateOfThursday.Period5.StartHour * 60 + myArmingProgram4.ScheduleTemplateOfThursday.Period5.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram4.ScheduleTemplateOfThursday.Period5.EndHour * 60 + myArmingProgram4.ScheduleTemplateOfThursday.Period5.EndMinute) / (24 * 60.0);
                                rect5 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                                startPosition = (myArmingProgram4.ScheduleTemplateOfThursday.Period6.StartHour * 60 + myArmingProgram4.ScheduleTemplateOfThursday.Period6.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram4.ScheduleTemplateOfThursday.Period6.EndHour * 60 + myArmingProgram4.ScheduleTemplateOfThursday.Period6.EndMinute) / (24 * 60.0);
                                rect6 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                            }
                            break;
                        case 5:
                            text = (string)Application.Current.FindResource("String_Friday");
                            Channel channel5 = DeviceTreeViewSelectedItem1 as Channel;
                            AlarmInput alarmInput5 = DeviceTreeViewSelectedItem1 as AlarmInput;
                            if (channel5 != null || alarmInput5 != null)
                            {
                                ArmingProgram myArmingProgram5 = null;
                                if (channel5 != null)
                                {
                                    myArmingProgram5 = channel5.MyArmingProgram;
                                }
                                else
                                {
                                    myArmingProgram5 = alarmInput5.MyArmingProgram;
                                }

                                // Friday, same mapping. Periods are computed independently, so
                                // overlapping periods paint the same yellow over each other.
                                startPosition = (myArmingProgram5.ScheduleTemplateOfFriday.Period1.StartHour * 60 + myArmingProgram5.ScheduleTemplateOfFriday.Period1.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram5.ScheduleTemplateOfFriday.Period1.EndHour * 60 + myArmingProgram5.ScheduleTemplateOfFriday.Period1.EndMinute) / (24 * 60.0);
                                rect1 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                                startPosition = (myArmingProgram5.ScheduleTemplateOfFriday.Period2.StartHour * 60 + myArmingProgram5.ScheduleTemplateOfFriday.Period2.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram5.ScheduleTemplateOfFriday.Period2.EndHour * 60 + myArmingProgram5.ScheduleTemplateOfFriday.Period2.EndMinute) / (24 * 60.0);
                                rect2 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                                startPosition = (myArmingProgram5.ScheduleTemplateOfFriday.Period3.StartHour * 60 + myArmingProgram5.ScheduleTemplateOfFriday.Period3.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram5.ScheduleTemplateOfFriday.Period3.EndHour * 60 + myArmingProgram5.ScheduleTemplateOfFriday.Period3.EndMinute) / (24 * 60.0);
                                rect3 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                                startPosition = (myArmingProgram5.ScheduleTemplateOfFriday.Period4.StartHour * 60 + myArmingProgram5.ScheduleTemplateOfFriday.Period4.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram5.ScheduleTemplateOfFriday.Period4.EndHour * 60 + myArmingProgram5.ScheduleTemplateOfFriday.Period4.EndMinute) / (24 * 60.0);
                                rect4 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                                startPosition = (myArmingProgram5.ScheduleTemplateOfFriday.Period5.StartHour * 60 + myArmingProgram5.ScheduleTemplateOfFriday.Period5.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram5.ScheduleTemplateOfFriday.Period5.EndHour * 60 + myArmingProgram5.ScheduleTemplateOfFriday.Period5.EndMinute) / (24 * 60.0);
                                rect5 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                                startPosition = (myArmingProgram5.ScheduleTemplateOfFriday.Period6.StartHour * 60 + myArmingProgram5.ScheduleTemplateOfFriday.Period6.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram5.ScheduleTemplateOfFriday.Period6.EndHour * 60 + myArmingProgram5.ScheduleTemplateOfFriday.Period6.EndMinute) / (24 * 60.0);
                                rect6 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                            }
                            break;
                        case 6:
                            text = (string)Application.Current.FindResource("String_Saturday");
                            Channel channel6 = DeviceTreeViewSelectedItem1 as Channel;
                            AlarmInput alarmInput6 = DeviceTreeViewSelectedItem1 as AlarmInput;
                            if (channel6 != null || alarmInput6 != null)
                            {
                                ArmingProgram myArmingProgram6 = null;
                                if (channel6 != null)
                                {
                                    myArmingProgram6 = channel6.MyArmingProgram;
                                }
                                else
                                {
                                    myArmingProgram6 = alarmInput6.MyArmingProgram;
                                }

                                // Saturday, same mapping; index 6 becomes the visual for
                                // saturdayCanvas below.
                                startPosition = (myArmingProgram6.ScheduleTemplateOfSaturday.Period1.StartHour * 60 + myArmingProgram6.ScheduleTemplateOfSaturday.Period1.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram6.ScheduleTemplateOfSaturday.Period1.EndHour * 60 + myArmingProgram6.ScheduleTemplateOfSaturday.Period1.EndMinute) / (24 * 60.0);
                                rect1 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                                startPosition = (myArmingProgram6.ScheduleTemplateOfSaturday.Period2.StartHour * 60 + myArmingProgram6.ScheduleTemplateOfSaturday.Period2.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram6.ScheduleTemplateOfSaturday.Period2.EndHour * 60 + myArmingProgram6.ScheduleTemplateOfSaturday.Period2.EndMinute) / (24 * 60.0);
                                rect2 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                                startPosition = (myArmingProgram6.ScheduleTemplateOfSaturday.Period3.StartHour * 60 + myArmingProgram6.ScheduleTemplateOfSaturday.Period3.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram6.ScheduleTemplateOfSaturday.Period3.EndHour * 60 + myArmingProgram6.ScheduleTemplateOfSaturday.Period3.EndMinute) / (24 * 60.0);
                                rect3 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                                startPosition = (myArmingProgram6.ScheduleTemplateOfSaturday.Period4.StartHour * 60 + myArmingProgram6.ScheduleTemplateOfSaturday.Period4.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram6.ScheduleTemplateOfSaturday.Period4.EndHour * 60 + myArmingProgram6.ScheduleTemplateOfSaturday.Period4.EndMinute) / (24 * 60.0);
                                rect4 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                                startPosition = (myArmingProgram6.ScheduleTemplateOfSaturday.Period5.StartHour * 60 + myArmingProgram6.ScheduleTemplateOfSaturday.Period5.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram6.ScheduleTemplateOfSaturday.Period5.EndHour * 60 + myArmingProgram6.ScheduleTemplateOfSaturday.Period5.EndMinute) / (24 * 60.0);
                                rect5 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                                startPosition = (myArmingProgram6.ScheduleTemplateOfSaturday.Period6.StartHour * 60 + myArmingProgram6.ScheduleTemplateOfSaturday.Period6.StartMinute) / (24 * 60.0);
                                endPosition = (myArmingProgram6.ScheduleTemplateOfSaturday.Period6.EndHour * 60 + myArmingProgram6.ScheduleTemplateOfSaturday.Period6.EndMinute) / (24 * 60.0);
                                rect6 = new Rect(startPosition * CanvasWidth, 0, endPosition * CanvasWidth - startPosition * CanvasWidth, CanvasHeight);
                            }
                            break;
                        // Not reached, since i runs only from 0 to 6; text would stay empty and no
                        // band would be drawn.
                        default:
                            break;
                    }

                    // Only bands with a non-zero width are painted, each filled and outlined in
                    // yellow. The 1.0 pen is centred on the edge, so the outline extends half a
                    // unit past each side.
                    if (rect1.Width != 0)
                    {
                        dc.DrawRectangle(Brushes.Yellow, new Pen(Brushes.Yellow, 1.0), rect1);
                    }
                    if (rect2.Width != 0)
                    {
                        dc.DrawRectangle(Brushes.Yellow, new Pen(Brushes.Yellow, 1.0), rect2);
                    }
                    if (rect3.Width != 0)
                    {
                        dc.DrawRectangle(Brushes.Yellow, new Pen(Brushes.Yellow, 1.0), rect3);
                    }
                    if (rect4.Width != 0)
                    {
                        dc.DrawRectangle(Brushes.Yellow, new Pen(Brushes.Yellow, 1.0), rect4);
                    }
                    if (rect5.Width != 0)
                    {
                        dc.DrawRectangle(Brushes.Yellow, new Pen(Brushes.Yellow, 1.0), rect5);
                    }
                    if (rect6.Width != 0)
                    {
                        dc.DrawRectangle(Brushes.Yellow, new Pen(Brushes.Yellow, 1.0), rect6);
                    }

                    // The day name is drawn after the bands so it stays on top. It uses size 15
                    // and the current thread's culture, offset 20 left and 10 up from the canvas
                    // centre.
                    dc.DrawText(new FormattedText(text, System.Threading.Thread.CurrentThread.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Microsoft YaHei"), 15, Brushes.Black), new Point(CanvasWidth / 2 - 20, CanvasHeight / 2 - 10));

                    //Draw separate ruler
                    double separateInterval = CanvasWidth / (12.0);
                    // CanvasWidth / 12 gives the tick step. j from 1 to 11 draws the eleven inner
                    // ticks, each 5 high from the top edge, and leaves both ends unmarked. At
                    // width 720 the step is 60, one tick per two hours.
                    for (int j = 1; j < 12; j++)
                    {
                        dc.DrawLine(new Pen(Brushes.Black, 1.0), new Point(j * separateInterval, 0), new Point(j * separateInterval, 5));
                    }
                }

                // Visuals are collected in day order so that list index k matches the canvas it is
                // given below.
                drawingVisuals.Add(drawingVisual);
            }

            // Each canvas runs ClearVisuals before AddVisual, pairing canvas k with visual k from
            // Sunday to Saturday, so a redraw replaces what was shown.
            sundayCanvas.ClearVisuals();
            sundayCanvas.AddVisual(drawingVisuals[0]);
            mondayCanvas.ClearVisuals();
            mondayCanvas.AddVisual(drawingVisuals[1]);
            tuesdayCanvas.ClearVisuals();
            tuesdayCanvas.AddVisual(drawingVisuals[2]);
            wednesdayCanvas.ClearVisuals();
            wednesdayCanvas.AddVisual(drawingVisuals[3]);
            thursdayCanvas.ClearVisuals();
            thursdayCanvas.AddVisual(drawingVisuals[4]);
            fridayCanvas.ClearVisuals();
            fridayCanvas.AddVisual(drawingVisuals[5]);
            saturdayCanvas.ClearVisuals();
            saturdayCanvas.AddVisual(drawingVisuals[6]);
        }

        /// <summary>
        /// Opens the template editor modally; ShowDialog blocks until it closes, so the reload
        /// below sees whatever it saved. A worker then reloads the templates and the arming
        /// programs, and its completion handler redraws.
        /// </summary>
        private void EditScheduleTemplate()
        {
            ScheduleTemplateConfigView dialog1 = new ScheduleTemplateConfigView(LoginUser);
            dialog1.ShowDialog();

            // Empties the current bound collection at once. The worker later replaces
            // ScheduleTemplates with a new collection rather than refilling this one.
            ScheduleTemplates.Clear();
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += UpdateDataBW_DoWork;
            bw.RunWorkerCompleted += UpdateDataBW_RunWorkerCompleted;
            bw.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on a worker thread. The first template becomes the selection so the loaders have
        /// something to assign; an empty list leaves the selection null.
        /// </summary>
        private void InitializeBW_DoWork(object sender, DoWorkEventArgs e)
        {
            this.ScheduleTemplates = SQLiteDatabaseHelper.GetScheduleTemplates(LoginUser);
            if (ScheduleTemplates.Count > 0)
            {
                this.SelectedScheduleTemplate = ScheduleTemplates[0];
            }
            else
            {
                this.SelectedScheduleTemplate = null;
            }
        }

        /// <summary>
        /// Repeats the initial template reload, then passes the channels and alarm inputs of the
        /// devices in Devices to GetArmingProgram. This lets their in-memory programs pick up
        /// templates changed in the editor before the completion handler redraws.
        /// </summary>
        private void UpdateDataBW_DoWork(object sender, DoWorkEventArgs e)
        {
            this.ScheduleTemplates = SQLiteDatabaseHelper.GetScheduleTemplates(LoginUser);
            if (ScheduleTemplates.Count > 0)
            {
                this.SelectedScheduleTemplate = ScheduleTemplates[0];
            }
            else
            {
                this.SelectedScheduleTemplate = null;
            }

            foreach (Device device in Devices)
            {
                if (device.Channels != null)
                {
                    foreach (Channel channel in device.Channels)
                    {
                        SQLiteDatabaseHelper.GetArmingProgram(channel);
                    }

                    if (device.AlarmInputs != null)
                    {
                        foreach (AlarmInput alarmInput in device.AlarmInputs)
                        {
                            SQLiteDatabaseHelper.GetArmingProgram(alarmInput);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// BackgroundWorker raises RunWorkerCompleted through the synchronization context captured
        /// at RunWorkerAsync. When the reload is started from the UI thread, Draw runs there after
        /// the reload finishes.
        /// </summary>
        private void UpdateDataBW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Draw();
        }

        /// <summary>
        /// Saves the arming program of whatever DeviceTreeViewSelectedItem1 holds when the worker
        /// runs; the caller passes no argument. The loaders start it only after confirming that a
        /// Channel or AlarmInput is selected.
        /// </summary>
        private void UpdateArmingProgramBW_DoWork(object sender, DoWorkEventArgs e)
        {
            Channel channel = DeviceTreeViewSelectedItem1 as Channel;
            AlarmInput alarmInput = DeviceTreeViewSelectedItem1 as AlarmInput;
            if (channel != null)
            {
                SQLiteDatabaseHelper.UpdateArmingProgram(channel.MyArmingProgram);
            }
            else
            {
                SQLiteDatabaseHelper.UpdateArmingProgram(alarmInput.MyArmingProgram);
            }
        }

        /// <summary>
        /// Walks up the visual tree starting at element itself, so an element that already matches
        /// T is returned. Each step uses VisualTreeHelper.GetParent. The walk ends with null at the
        /// root, or at a parent that is not a UIElement. Example: from a DataGridCell, asking for
        /// DataGridRow passes over the intermediate elements and stops at the first row ancestor.
        /// </summary>
        private static T FindVisualParent<T>(UIElement element) where T : UIElement
        {
            UIElement parent = element;
            while (parent != null)
            {
                T correctlyTyped = parent as T;
                if (correctlyTyped != null)
                {
                    return correctlyTyped;
                }

                parent = VisualTreeHelper.GetParent(parent) as UIElement;
            }
            return null;
        }

        /// <summary>
        /// Focuses and selects the clicked cell during the preview of the mouse press.
        /// parameters[0] is taken as the event's original source. Anything that is not a
        /// DataGridCell, or a cell that is already editing or is read-only, is ignored.
        /// </summary>
        private void PreviewMouseLeftButtonDownOnCell(List<object> parameters)
        {
            object originalSource = parameters[0];
            DataGridCell dataGridCell = originalSource as DataGridCell;
            if (dataGridCell != null && !dataGridCell.IsEditing && !dataGridCell.IsReadOnly)
            {
                if (!dataGridCell.IsFocused)
                {
                    dataGridCell.Focus();
                }
                DataGrid dataGrid = FindVisualParent<DataGrid>(dataGridCell);
                if (dataGrid != null)
                {
                    // In cell-based selection units the cell itself is selected; with FullRow, the
                    // enclosing DataGridRow is selected instead. In both cases the flag is set
                    // only when it is not already set.
                    if (dataGrid.SelectionUnit != DataGridSelectionUnit.FullRow)
                    {
                        if (!dataGridCell.IsSelected)
                            dataGridCell.IsSelected = true;
                    }
                    else
                    {
                        DataGridRow row = FindVisualParent<DataGridRow>(dataGridCell);

                        if (row != null && !row.IsSelected)
                        {
                            row.IsSelected = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// First tree: stores NewValue unfiltered, whatever node type it is. The linkage commands
        /// receive their Channel or AlarmInput separately, as parameters[0].
        /// </summary>
        private void DeviceTreeViewSelectedItemChanged(List<object> parameters)
        {
            RoutedPropertyChangedEventArgs<object> e = parameters[0] as RoutedPropertyChangedEventArgs<object>;
            this.DeviceTreeViewSelectedItem = e.NewValue;
        }

        /// <summary>
        /// Two-press flow; Update state is ignored. In Normal it opens an Add: the new rule is tied
        /// to the selected Channel by AlarmChannelID, or to an AlarmInput by AlarmAlarmInputID. In
        /// Add it validates the edited rule, checks it for clashes with the item's other rules,
        /// asks for confirmation and saves on a worker.
        /// </summary>
        private void AddLinkageAlarmRule(List<object> parameters)
        {
            // parameters[0] is the tree item that owns the rule. It is also passed through the
            // worker and comes back as e.Result, which tells the completion handler which list to
            // append to.
            Channel channel = parameters[0] as Channel;
            AlarmInput alarmInput = parameters[0] as AlarmInput;
            if (LinkageState == AddUpdateNormalState.Normal)
            {
                LinkageState = AddUpdateNormalState.Add;
                // The current selection is parked before SelectedLinkageAlarmRule is replaced; in
                // the other order, the rule to restore on Cancel would be lost.
                tempLinkageAlarmRule = SelectedLinkageAlarmRule;
                SelectedLinkageAlarmRule = new LinkageAlarmRule();
                if (channel != null)
                {
                    SelectedLinkageAlarmRule.AlarmChannelID = channel.ID;
                }
                else if (alarmInput != null)
                {
                    SelectedLinkageAlarmRule.AlarmAlarmInputID = alarmInput.ID;
                    // A rule tied to an alarm input is created with MyAlarmType OutsideAlarm. A
                    // channel rule keeps whatever type a new LinkageAlarmRule starts with.
                    SelectedLinkageAlarmRule.MyAlarmType = AlarmType.OutsideAlarm;
                }
                else
                {
                    // Neither a Channel nor an AlarmInput was passed. The message is shown and the
                    // Add is undone: state, selection and the temporary rule return to what they
                    // were before the press.
                    string message = (string)Application.Current.FindResource("String_PleaseSelectAlarmChannelPeriod");
                    MessageBox.Show(message);
                    LinkageState = AddUpdateNormalState.Normal;
                    SelectedLinkageAlarmRule = tempLinkageAlarmRule;
                    tempLinkageAlarmRule = null;
                }
            }
            else if (LinkageState == AddUpdateNormalState.Add)
            {
                // Validation stops at the first failing check, in this order: device, channel,
                // duration. A value of -1 in LinkageDeviceID or LinkageChannelID shows the
                // select-device or select-channel message. Duration values -1 and -2 each pick
                // their own message before the range test. Example: Duration 4 fails the < 5 test
                // and 5 passes. The state stays Add, so the user can correct the rule and press
                // again.
                if (SelectedLinkageAlarmRule.LinkageDeviceID == -1)
                {
                    string message = (string)Application.Current.FindResource("String_PleaseSelectDevicePeriod");
                    MessageBox.Show(message);
                }
                else if (SelectedLinkageAlarmRule.LinkageChannelID == -1)
                {
                    string message = (string)Application.Current.FindResource("String_PleaseSelectChannelPeriod");
                    MessageBox.Show(message);
                }
                else if (SelectedLinkageAlarmRule.Duration == -1)
                {
                    string message = (string)Application.Current.FindResource("String_DurationCannotBeEmptyPeriod");
                    MessageBox.Show(message);
                }
                else if (SelectedLinkageAlarmRule.Duration == -2)
                {
                    string message = (string)Application.Current.FindResource("String_DurationShouldBeDigitalPeriod");
                    MessageBox.Show(message);
                }
                else if (SelectedLinkageAlarmRule.Duration < 5)
                {
                    string message = (string)Application.Current.FindResource("String_DurationShouldBeGreaterThanFivePeriod");
                    MessageBox.Show(message);
                }
                else
                {
                    // For Play rules, a clash is another rule of this item with a different ID,
                    // the same behaviour type and the same WindowNo. WindowNo -1 is exempt, so
                    // several Play rules may share it. Example: two rules with WindowNo 3 clash,
                    // while two with -1 do not. The first clash shows a message and returns,
                    // leaving the Add open.
                    if (SelectedLinkageAlarmRule.MyBehaviorType == BehaviorType.Play)
                    {
                        if (channel != null)
                        {
                            if (channel.LinkageAlarmRules != null)
                            {
                                foreach (LinkageAlarmRule linkageAlarmRule in channel.LinkageAlarmRules)
                                {
                                    if (linkageAlarmRule.ID != SelectedLinkageAlarmRule.ID
                                        && linkageAlarmRule.MyBehaviorType == SelectedLinkageAlarmRule.MyBehaviorType
                                        && linkageAlarmRule.WindowNo == SelectedLinkageAlarmRule.WindowNo
                                        && linkageAlarmRule.WindowNo != -1)
                                    {
                                        string message = (string)Application.Current.FindResource("String_TheWindowHasBeenOccupiedPeriod");
                                        MessageBox.Show(message);
                                        return;
                                    }
                                }
                            }
                        }
                        else if (alarmInput != null)
                        {
                            if (alarmInput.LinkageAlarmRules != null)
                            {
                                foreach (LinkageAlarmRule linkageAlarmRule in alarmInput.LinkageAlarmRules)
                                {
                                    if (linkageAlarmRule.ID != SelectedLinkageAlarmRule.ID
                                        && linkageAlarmRule.MyBehaviorType == SelectedLinkageAlarmRule.MyBehaviorType
                                        && linkageAlarmRule.WindowNo == SelectedLinkageAlarmRule.WindowNo
                                        && linkageAlarmRule.WindowNo != -1)
                                    {
                                        string message = (string)Application.Current.FindResource("String_TheWindowHasBeenOccupiedPeriod");
                                        MessageBox.Show(message);
                                        return;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // For other behaviour types, a clash is another rule with a different ID,
                        // the same behaviour type and the same LinkageChannelID, whatever the
                        // WindowNo. One item therefore cannot aim the same kind of behaviour at
                        // one linked channel twice.
                        if (channel != null)
                        {
                            if (channel.LinkageAlarmRules != null)
                            {
                                foreach (LinkageAlarmRule linkageAlarmRule in channel.LinkageAlarmRules)
                                {
                                    if (linkageAlarmRule.ID != SelectedLinkageAlarmRule.ID
                                        && linkageAlarmRule.MyBehaviorType == SelectedLinkageAlarmRule.MyBehaviorType
                                        && linkageAlarmRule.LinkageChannelID == SelectedLinkageAlarmRule.LinkageChannelID)
                                    {
                                        string message = (string)Application.Current.FindResource("String_PleaseDoNotDuplicateRecordingPeriod");
                                        MessageBox.Show(message);
                                        return;
                                    }
                                }
                            }
                        }
                        else if (alarmInput != null)
                        {
                            if (alarmInput.LinkageAlarmRules != null)
                            {
                                foreach (LinkageAlarmRule linkageAlarmRule in alarmInput.LinkageAlarmRules)
                                {
                                    if (linkageAlarmRule.ID != SelectedLinkageAlarmRule.ID
                                        && linkageAlarmRule.MyBehaviorType == SelectedLinkageAlarmRule.MyBehaviorType
                                        && linkageAlarmRule.LinkageChannelID == SelectedLinkageAlarmRule.LinkageChannelID)
                                    {
                                        string message = (string)Application.Current.FindResource("String_PleaseDoNotDuplicateRecordingPeriod");
                                        MessageBox.Show(message);
                                        return;
                                    }
                                }
                            }
                        }
                    }

                    // Only Yes starts the save. No leaves the Add open with the edited rule still
                    // selected.
                    if (MessageBox.Show((string)Application.Current.FindResource("String_SureToAddTheLinkageBehaviorQuestionMark"),
                        (string)Application.Current.FindResource("String_Tips"), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    {
                        BackgroundWorker bw = new BackgroundWorker();
                        bw.DoWork += AddLinkageAlarmRuleBackgroundWorker_DoWork;
                        bw.RunWorkerCompleted += AddLinkageAlarmRuleBackgroundWorker_RunWorkerCompleted;
                        bw.RunWorkerAsync(parameters[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Same two-press flow as Add; Add state is ignored. In Normal it parks the selected rule
        /// and selects a new LinkageAlarmRule built from it, so edits go to that object while the
        /// item's list still holds the original. In Update it runs the same validation and clash
        /// checks as Add; the ID test skips any rule that shares the edited rule's ID.
        /// </summary>
        private void UpdateLinkageAlarmRule(List<object> parameters)
        {
            Channel channel = parameters[0] as Channel;
            AlarmInput alarmInput = parameters[0] as AlarmInput;
            if (LinkageState == AddUpdateNormalState.Normal)
            {
                LinkageState = AddUpdateNormalState.Update;
                tempLinkageAlarmRule = SelectedLinkageAlarmRule;
                SelectedLinkageAlarmRule = new LinkageAlarmRule(tempLinkageAlarmRule);
            }
            else if (LinkageState == AddUpdateNormalState.Update)
            {
                // These checks mirror the Add branch one for one, including their order and the -1
                // and -2 Duration values. Both branches must change together for Add and Update to
                // accept the same rules.
                if (SelectedLinkageAlarmRule.LinkageDeviceID == -1)
                {
                    string message = (string)Application.Current.FindResource("String_PleaseSelectDevicePeriod");
                    MessageBox.Show(message);
                }
                else if (SelectedLinkageAlarmRule.LinkageChannelID == -1)
                {
                    string message = (string)Application.Current.FindResource("String_PleaseSelectChannelPeriod");
                    MessageBox.Show(message);
                }
                else if (SelectedLinkageAlarmRule.Duration == -1)
                {
                    string message = (string)Application.Current.FindResource("String_DurationCannotBeEmptyPeriod");
                    MessageBox.Show(message);
                }
                else if (SelectedLinkageAlarmRule.Duration == -2)
                {
                    string message = (string)Application.Current.FindResource("String_DurationShouldBeDigitalPeriod");
                    MessageBox.Show(message);
                }
                else if (SelectedLinkageAlarmRule.Duration < 5)
                {
                    string message = (string)Application.Current.FindResource("String_DurationShouldBeGreaterThanFivePeriod");
                    MessageBox.Show(message);
                }
                else
                {
                    if (SelectedLinkageAlarmRule.MyBehaviorType == BehaviorType.Play)
                    {
                        if (channel != null)
                        {
                            if (channel.LinkageAlarmRules != null)
                            {
                                foreach (LinkageAlarmRule linkageAlarmRule in channel.LinkageAlarmRules)
                                {
                                    if (linkageAlarmRule.ID != SelectedLinkageAlarmRule.ID
                                        && linkageAlarmRule.MyBehaviorType == SelectedLinkageAlarmRule.MyBehaviorType
                                        && linkageAlarmRule.WindowNo == SelectedLinkageAlarmRule.WindowNo
                                        && linkageAlarmRule.WindowNo != -1)
                                    {
                                        string message = (string)Application.Current.FindResource("String_TheWindowHasBeenOccupiedPeriod");
                                        MessageBox.Show(message);
                                        return;
                                    }
                                }
                            }
                        }
                        else if (alarmInput != null)
                        {
                            if (alarmInput.LinkageAlarmRules != null)
                            {
                                foreach (LinkageAlarmRule linkageAlarmRule in alarmInput.LinkageAlarmRules)
                                {
                                    if (linkageAlarmRule.ID != SelectedLinkageAlarmRule.ID
                                        && linkageAlarmRule.MyBehaviorType == SelectedLinkageAlarmRule.MyBehaviorType
                                        && linkageAlarmRule.WindowNo == SelectedLinkageAlarmRule.WindowNo
                                        && linkageAlarmRule.WindowNo != -1)
                                    {
                                        string message = (string)Application.Current.FindResource("String_TheWindowHasBeenOccupiedPeriod");
                                        MessageBox.Show(message);
                                        return;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (channel != null)
                        {
                            if (channel.LinkageAlarmRules != null)
                            {
                                foreach (LinkageAlarmRule linkageAlarmRule in channel.LinkageAlarmRules)
                                {
                                    if (linkageAlarmRule.ID != SelectedLinkageAlarmRule.ID
                                        && linkageAlarmRule.MyBehaviorType == SelectedLinkageAlarmRule.MyBehaviorType
                                        && linkageAlarmRule.LinkageChannelID == SelectedLinkageAlarmRule.LinkageChannelID)
                                    {
                                        string message = (string)Application.Current.FindResource("String_PleaseDoNotDuplicateRecordingPeriod");
                                        MessageBox.Show(message);
                                        return;
                                    }
                                }
                            }
                        }
                        else if (alarmInput != null)
                        {
                            if (alarmInput.LinkageAlarmRules != null)
                            {
                                foreach (LinkageAlarmRule linkageAlarmRule in alarmInput.LinkageAlarmRules)
                                {
                                    if (linkageAlarmRule.ID != SelectedLinkageAlarmRule.ID
                                        && linkageAlarmRule.MyBehaviorType == SelectedLinkageAlarmRule.MyBehaviorType
                                        && linkageAlarmRule.LinkageChannelID == SelectedLinkageAlarmRule.LinkageChannelID)
                                    {
                                        string message = (string)Application.Current.FindResource("String_PleaseDoNotDuplicateRecordingPeriod");
                                        MessageBox.Show(message);
                                        return;
                                    }
                                }
                            }
                        }
                    }

                    // On Yes the save passes parameters[0] through to the completion handler,
                    // which swaps the edited object into the item's list.
                    if (MessageBox.Show((string)Application.Current.FindResource("String_SureToUpdateTheLinkageBehaviorQuestionMark"),
                        (string)Application.Current.FindResource("String_Tips"), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    {
                        BackgroundWorker bw = new BackgroundWorker();
                        bw.DoWork += UpdateLinkageAlarmRuleBackgroundWorker_DoWork;
                        bw.RunWorkerCompleted += UpdateLinkageAlarmRuleBackgroundWorker_RunWorkerCompleted;
                        bw.RunWorkerAsync(parameters[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Acts only in Normal, so a rule cannot be deleted while an Add or Update is open. After
        /// confirmation the worker deletes SelectedLinkageAlarmRule, and the completion handler
        /// removes it from the list of the item passed as parameters[0].
        /// </summary>
        private void DeleteLinkageAlarmRule(List<object> parameters)
        {
            if (LinkageState == AddUpdateNormalState.Normal)
            {
                if (MessageBox.Show((string)Application.Current.FindResource("String_SureToDeleteTheLinkageBehaviorQuestionMark"),
                  (string)Application.Current.FindResource("String_Tips"), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    BackgroundWorker bw = new BackgroundWorker();
                    bw.DoWork += DeleteLinkageAlarmRuleBackgroundWorker_DoWork;
                    bw.RunWorkerCompleted += DeleteLinkageAlarmRuleBackgroundWorker_RunWorkerCompleted;
                    bw.RunWorkerAsync(parameters[0]);
                }
            }
        }

        /// <summary>
        /// Leaves Add or Update by restoring the rule that was selected before the edit and
        /// dropping the temporary one. In both states the database is written only after the
        /// confirmed second press, so nothing needs undoing there. In Normal it does nothing.
        /// </summary>
        private void CancelLinkageAlarmRule()
        {
            if (LinkageState == AddUpdateNormalState.Add)
            {
                LinkageState = AddUpdateNormalState.Normal;
                SelectedLinkageAlarmRule = tempLinkageAlarmRule;
                tempLinkageAlarmRule = null;
            }
            else if (LinkageState == AddUpdateNormalState.Update)
            {
                LinkageState = AddUpdateNormalState.Normal;
                SelectedLinkageAlarmRule = tempLinkageAlarmRule;
                tempLinkageAlarmRule = null;
            }
        }

        /// <summary>
        /// parameters[0] must be the dialog window. MaxAlarmLogNumber is checked like Duration: -1
        /// and -2 pick their own messages, then anything below 1 is refused, so 0 is refused and 1
        /// is accepted. On success the save starts on a worker and the window is hidden at once;
        /// the completion handler closes it once the writes finish.
        /// </summary>
        private void OK(List<object> parameters)
        {
            Window dialog = parameters[0] as Window;
            if (MyAlarmRule.MaxAlarmLogNumber == -1)
            {
                string message = (string)Application.Current.FindResource("String_TheMaximumNumberOfAlarmLogCannotBeEmptyPeriod");
                MessageBox.Show(message);
            }
            else if (MyAlarmRule.MaxAlarmLogNumber == -2)
            {
                string message = (string)Application.Current.FindResource("String_TheMaximumNumberOfAlarmLogCannotBeDigitalPeriod");
                MessageBox.Show(message);
            }
            else if (MyAlarmRule.MaxAlarmLogNumber < 1)
            {
                string message = (string)Application.Current.FindResource("String_TheMaximumNumberOfAlarmLogShouldNotBeLessThanOnePeriod");
                MessageBox.Show(message);
            }
            else
            {
                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += OKBackgroundWorker_DoWork;
                bw.RunWorkerCompleted += OKBackgroundWorker_RunWorkerCompleted;
                // The window travels as the worker argument and comes back as e.Result, which is
                // how the completion handler finds what to close.
                bw.RunWorkerAsync(parameters[0]);

                dialog.Hide();
            }
        }

        /// <summary>
        /// Puts the AlarmRule captured at construction back into MyAlarmRule and closes the window.
        /// Arming programs, linkage rules and voice file paths are saved by their own workers as
        /// they change, so they are not rolled back here.
        /// </summary>
        private void Cancel(List<object> parameters)
        {
            Window dialog = parameters[0] as Window;

            this.MyAlarmRule = tempAlarmRule;

            dialog.Close();
        }

        /// <summary>
        /// Picks a voice file for the dynamic detection rule. The dialog opens in an Audio folder
        /// under the process's current directory, creating it first if absent, and accepts a single
        /// existing file. RestoreDirectory puts the current directory back afterwards, which keeps
        /// the Audio path the same on the next browse. On OK the full path is stored and only that
        /// alarm-type rule is saved in the background; cancelling the file dialog changes nothing.
        /// </summary>
        private void BrowseDynamicDetectionVoiceFilePath()
        {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.InitialDirectory = Environment.CurrentDirectory + "\\Audio";
            if (!System.IO.Directory.Exists(openFileDialog.InitialDirectory))
            {
                System.IO.Directory.CreateDirectory(openFileDialog.InitialDirectory);
            }
            // Three filter entries with one extension each, so the user switches between mp3, wma
            // and wav rather than seeing all three at once. The first entry, mp3, is the one shown
            // initially.
            openFileDialog.Filter = "mp3 Files (*.mp3)|*.mp3" + "|" + "wma Files (*.wma)|*.wma" + "|" + "wav Files (*.wav)|*.wav";
            openFileDialog.CheckFileExists = true;
            openFileDialog.CheckPathExists = true;
            openFileDialog.Multiselect = false;
            openFileDialog.RestoreDirectory = true;
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                MyAlarmRule.DynamicDetectionAlarmRule.VoiceFilePath = openFileDialog.FileName;
                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += UpdateAlarmTypeAlarmRuleBW_DoWork;
                bw.RunWorkerAsync(MyAlarmRule.DynamicDetectionAlarmRule);
            }
        }

        /// <summary>
        /// Video loss counterpart of the dynamic detection browser; the only difference is the
        /// target rule, MyAlarmRule.VideoLossAlarmRule.
        /// </summary>
        private void BrowseVideoLossVoiceFilePath()
        {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.InitialDirectory = Environment.CurrentDirectory + "\\Audio";
            if (!System.IO.Directory.Exists(openFileDialog.InitialDirectory))
            {
                System.IO.Directory.CreateDirectory(openFileDialog.InitialDirectory);
            }
            openFileDialog.Filter = "mp3 Files (*.mp3)|*.mp3" + "|" + "wma Files (*.wma)|*.wma" + "|" + "wav Files (*.wav)|*.wav";
            openFileDialog.CheckFileExists = true;
            openFileDialog.CheckPathExists = true;
            openFileDialog.Multiselect = false;
            openFileDialog.RestoreDirectory = true;
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                MyAlarmRule.VideoLossAlarmRule.VoiceFilePath = openFileDialog.FileName;
                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += UpdateAlarmTypeAlarmRuleBW_DoWork;
                bw.RunWorkerAsync(MyAlarmRule.VideoLossAlarmRule);
            }
        }

        /// <summary>
        /// Video shading counterpart. The chosen path is saved to the database at once, before OK
        /// or Cancel is pressed on the main dialog.
        /// </summary>
        private void BrowseVideoShadingVoiceFilePath()
        {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.InitialDirectory = Environment.CurrentDirectory + "\\Audio";
            if (!System.IO.Directory.Exists(openFileDialog.InitialDirectory))
            {
                System.IO.Directory.CreateDirectory(openFileDialog.InitialDirectory);
            }
            openFileDialog.Filter = "mp3 Files (*.mp3)|*.mp3" + "|" + "wma Files (*.wma)|*.wma" + "|" + "wav Files (*.wav)|*.wav";
            openFileDialog.CheckFileExists = true;
            openFileDialog.CheckPathExists = true;
            openFileDialog.Multiselect = false;
            openFileDialog.RestoreDirectory = true;
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                MyAlarmRule.VideoShadingAlarmRule.VoiceFilePath = openFileDialog.FileName;
                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += UpdateAlarmTypeAlarmRuleBW_DoWork;
                bw.RunWorkerAsync(MyAlarmRule.VideoShadingAlarmRule);
            }
        }

        /// <summary>
        /// Outside alarm counterpart. The rule object itself is the worker argument, so the save
        /// writes that object even if MyAlarmRule is replaced before the worker runs.
        /// </summary>
        private void BrowseOutsideAlarmVoiceFilePath()
        {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.InitialDirectory = Environment.CurrentDirectory + "\\Audio";
            if (!System.IO.Directory.Exists(openFileDialog.InitialDirectory))
            {
                System.IO.Directory.CreateDirectory(openFileDialog.InitialDirectory);
            }
            openFileDialog.Filter = "mp3 Files (*.mp3)|*.mp3" + "|" + "wma Files (*.wma)|*.wma" + "|" + "wav Files (*.wav)|*.wav";
            openFileDialog.CheckFileExists = true;
            openFileDialog.CheckPathExists = true;
            openFileDialog.Multiselect = false;
            openFileDialog.RestoreDirectory = true;
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                MyAlarmRule.OutsideAlarmAlarmRule.VoiceFilePath = openFileDialog.FileName;
                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += UpdateAlarmTypeAlarmRuleBW_DoWork;
                bw.RunWorkerAsync(MyAlarmRule.OutsideAlarmAlarmRule);
            }
        }

        /// <summary>
        /// Inserts SelectedLinkageAlarmRule as it stands when the worker runs, and passes the tree
        /// item argument back as the result.
        /// </summary>
        private void AddLinkageAlarmRuleBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            SQLiteDatabaseHelper.AddLinkageAlarmRule(SelectedLinkageAlarmRule);

            e.Result = e.Argument;
        }

        /// <summary>
        /// Runs after the insert. The rule is appended to the owning item's list; a null list,
        /// which Delete leaves when it removes the last rule, is replaced by a new collection
        /// first. The state then returns to Normal, and the selection reverts to the rule chosen
        /// before Add began.
        /// </summary>
        private void AddLinkageAlarmRuleBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Channel channel = e.Result as Channel;
            AlarmInput alarmInput = e.Result as AlarmInput;
            if (channel != null)
            {
                if (channel.LinkageAlarmRules == null)
                {
                    channel.LinkageAlarmRules = new ObservableCollection<LinkageAlarmRule>();
                }

                channel.LinkageAlarmRules.Add(SelectedLinkageAlarmRule);
            }
            else if (alarmInput != null)
            {
                if (alarmInput.LinkageAlarmRules == null)
                {
                    alarmInput.LinkageAlarmRules = new ObservableCollection<LinkageAlarmRule>();
                }

                alarmInput.LinkageAlarmRules.Add(SelectedLinkageAlarmRule);
            }

            LinkageState = AddUpdateNormalState.Normal;
            // The self-assignment raises PropertyChanged for DeviceTreeViewSelectedItem, so
            // bindings on it re-read the item and its updated rule list.
            DeviceTreeViewSelectedItem = DeviceTreeViewSelectedItem;
            SelectedLinkageAlarmRule = tempLinkageAlarmRule;
            tempLinkageAlarmRule = null;
        }

        /// <summary>
        /// Same pattern as the add worker: the edited rule is written, and the tree item comes back
        /// as the result.
        /// </summary>
        private void UpdateLinkageAlarmRuleBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            SQLiteDatabaseHelper.UpdateLinkageAlarmRule(SelectedLinkageAlarmRule);

            e.Result = e.Argument;
        }

        /// <summary>
        /// Replaces the original rule object, found by reference through
        /// IndexOf(tempLinkageAlarmRule), with the edited one at the same position, so the list
        /// keeps its order. The edited rule stays selected, and assigning it to itself raises
        /// PropertyChanged so bound fields refresh.
        /// </summary>
        private void UpdateLinkageAlarmRuleBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Channel channel = e.Result as Channel;
            AlarmInput alarmInput = e.Result as AlarmInput;
            if (channel != null)
            {
                if (channel.LinkageAlarmRules != null)
                {
                    channel.LinkageAlarmRules[channel.LinkageAlarmRules.IndexOf(tempLinkageAlarmRule)] = SelectedLinkageAlarmRule;
                    tempLinkageAlarmRule = null;
                }
            }
            else if (alarmInput != null)
            {
                if (alarmInput.LinkageAlarmRules != null)
                {
                    alarmInput.LinkageAlarmRules[alarmInput.LinkageAlarmRules.IndexOf(tempLinkageAlarmRule)] = SelectedLinkageAlarmRule;
                    tempLinkageAlarmRule = null;
                }
            }

            // Returns to Normal and clears the temporary rule on every path, including when the
            // item's list was null and nothing was replaced.
            LinkageState = AddUpdateNormalState.Normal;
            DeviceTreeViewSelectedItem = DeviceTreeViewSelectedItem;
            tempLinkageAlarmRule = null;
            SelectedLinkageAlarmRule = SelectedLinkageAlarmRule;
        }

        /// <summary>
        /// Deletes SelectedLinkageAlarmRule as it stands when the worker runs, and passes the tree
        /// item back as the result.
        /// </summary>
        private void DeleteLinkageAlarmRuleBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            SQLiteDatabaseHelper.DeleteLinkageAlarmRule(SelectedLinkageAlarmRule);

            e.Result = e.Argument;
        }

        /// <summary>
        /// Removes the deleted rule from its item's list and sets the list to null once it is
        /// empty; the add handler copes with that null by creating a new list. The selection is
        /// then cleared, and the first tree's selection is re-announced so views refresh.
        /// </summary>
        private void DeleteLinkageAlarmRuleBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Channel channel = e.Result as Channel;
            AlarmInput alarmInput = e.Result as AlarmInput;
            if (channel != null)
            {
                if (channel.LinkageAlarmRules != null)
                {
                    channel.LinkageAlarmRules.Remove(SelectedLinkageAlarmRule);
                    if (channel.LinkageAlarmRules.Count == 0)
                    {
                        channel.LinkageAlarmRules = null;
                    }
                    SelectedLinkageAlarmRule = null;
                }
            }
            else if (alarmInput != null)
            {
                if (alarmInput.LinkageAlarmRules != null)
                {
                    alarmInput.LinkageAlarmRules.Remove(SelectedLinkageAlarmRule);
                    if (alarmInput.LinkageAlarmRules.Count == 0)
                    {
                        alarmInput.LinkageAlarmRules = null;
                    }
                    SelectedLinkageAlarmRule = null;
                }
            }

            DeviceTreeViewSelectedItem = DeviceTreeViewSelectedItem;
        }

        /// <summary>
        /// Writes MyAlarmRule, then the channels and alarm inputs of each device in Devices,
        /// skipping null lists. It runs on a worker while the dialog is hidden.
        /// </summary>
        private void OKBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            SQLiteDatabaseHelper.UpdateAlarmRule(MyAlarmRule);
            foreach (Device device in Devices)
            {
                if (device.Channels != null)
                {
                    foreach (Channel channel in device.Channels)
                    {
                        SQLiteDatabaseHelper.UpdateChannel(channel);
                    }
                }

                if (device.AlarmInputs != null)
                {
                    foreach (AlarmInput alarmInput in device.AlarmInputs)
                    {
                        SQLiteDatabaseHelper.UpdateAlarmInput(alarmInput);
                    }
                }
            }

            e.Result = e.Argument;
        }

        /// <summary>
        /// After the saves, a ModifyConfiguration log entry is added under the login name of the
        /// user whose ID is stored in MyAlarmRule.UserID, with the current time in both time
        /// fields. The hidden window is then closed. This handler runs on the completion context,
        /// not on the worker.
        /// </summary>
        private void OKBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Window dialog = e.Result as Window;

            User user = SQLiteDatabaseHelper.GetUser(this.MyAlarmRule.UserID);
            string description = (string)Application.Current.FindResource("String_AlarmConfig");
            Log log = new Log(-1, LogType.ModifyConfiguration, user.LoginName, DateTime.Now, DateTime.Now, description);
            SQLiteDatabaseHelper.AddLog(log);

            dialog.Close();
        }

        /// <summary>
        /// Saves the single alarm-type rule passed as the worker argument. The browse commands
        /// start it after storing a newly chosen voice file path.
        /// </summary>
        private void UpdateAlarmTypeAlarmRuleBW_DoWork(object sender, DoWorkEventArgs e)
        {
            AlarmTypeAlarmRule alarmTypeAlarmRule = e.Argument as AlarmTypeAlarmRule;
            SQLiteDatabaseHelper.UpdateAlarmTypeAlarmRule(alarmTypeAlarmRule);
        }
        #endregion
    }
}
