/*
 * Backs a dialog where a channel's weekly program is set by giving each day of the week one
 * schedule template, and where the result is drawn as seven day rows. The view hands in seven
 * canvases; Draw builds one DrawingVisual per day and swaps it into the matching canvas. Each of a
 * template's six periods becomes a yellow bar placed by its fraction of the 1440 minutes in a day.
 * Database reads and writes go through SQLiteDatabaseHelper on BackgroundWorker threads, and each
 * Load command saves the selected channel's program right after changing it. OK saves the user's
 * options, writes a configuration log entry and closes the window.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using System.Windows;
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
    /// The view model draws straight into canvases owned by the view, so it must be built after
    /// those canvases exist and must only be used from the UI thread that owns them.
    /// </summary>
    public class VideoProgramConfigViewModel : ViewModelBase
    {
        /// <summary>
        /// One canvas per day, Sunday through Saturday; Draw clears each one and adds exactly one
        /// new visual to it on every redraw.
        /// </summary>
        private MyCanvas sundayCanvas;
        private MyCanvas mondayCanvas;
        private MyCanvas tuesdayCanvas;
        private MyCanvas wednesdayCanvas;
        private MyCanvas thursdayCanvas;
        private MyCanvas fridayCanvas;
        private MyCanvas saturdayCanvas;
        /// <summary>
        /// Device tree shown in the dialog; only read here when edited templates are reloaded, when
        /// every channel's program is fetched again.
        /// </summary>
        private ObservableCollection<Device> devices;
        /// <summary>
        /// Fixed list of choices filled once in the constructor with 15, 30, 45 and 60; nothing in
        /// this class reads it back.
        /// </summary>
        private ObservableCollection<int> packingTimes;
        /// <summary>
        /// Built from the face style number of the user named by the LastLoginName setting, not
        /// from the loginUser argument.
        /// </summary>
        private ApplicationColorPlan currColorPlan;
        /// <summary>
        /// Templates owned by LoginUser, loaded on a worker thread at start and again after the
        /// template editor closes.
        /// </summary>
        private ObservableCollection<ScheduleTemplate> scheduleTemplates;
        /// <summary>
        /// Channel whose weekly program is drawn and edited; it stays null until a Channel node is
        /// picked in the tree.
        /// </summary>
        private Channel selectedChannel;
        /// <summary>
        /// Template that the Load commands copy into one day, or into all seven; set to the first
        /// loaded template, or null when the user has none.
        /// </summary>
        private ScheduleTemplate selectedScheduleTemplate;

        /// <summary>
        /// Passed in by the caller and used for template queries, the editor dialog, the options
        /// save and the log entry.
        /// </summary>
        public User LoginUser { get; set; }
        /// <summary>
        /// One width and one height serve all seven day rows. They are first taken from the Sunday
        /// canvas once loading ends, and later from the grid's SizeChanged event. Example: a width
        /// of 720 gives 0.5 pixel per minute of the day.
        /// </summary>
        public double CanvasWidth { get; set; }
        public double CanvasHeight { get; set; }
        /// <summary>
        /// Each setter below stores the value and raises PropertyChanged with the property name, so
        /// bindings refresh when the whole collection or object is replaced.
        /// </summary>
        public ObservableCollection<Device> Devices
        {
            get { return devices; }
            set
            {
                devices = value;
                OnPropertyChanged("Devices");
            }
        }
        public ObservableCollection<int> PackingTimes
        {
            get { return packingTimes; }
            set
            {
                packingTimes = value;
                OnPropertyChanged("PackingTimes");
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
        public ObservableCollection<ScheduleTemplate> ScheduleTemplates
        {
            get { return scheduleTemplates; }
            set
            {
                scheduleTemplates = value;
                OnPropertyChanged("ScheduleTemplates");
            }
        }
        /// <summary>
        /// Setting this does not redraw; every caller that changes the channel calls Draw itself.
        /// </summary>
        public Channel SelectedChannel
        {
            get { return selectedChannel; }
            set
            {
                selectedChannel = value;
                OnPropertyChanged("SelectedChannel");
            }
        }
        /// <summary>
        /// Bound to the template picker; the Load commands read it at the moment they run.
        /// </summary>
        public ScheduleTemplate SelectedScheduleTemplate
        {
            get { return selectedScheduleTemplate; }
            set
            {
                selectedScheduleTemplate = value;
                OnPropertyChanged("SelectedScheduleTemplate");
            }
        }

        /// <summary>
        /// Bound to the tree's selection change; the parameter list must hold the
        /// RoutedPropertyChangedEventArgs&lt;object&gt; at index 0.
        /// </summary>
        private ICommand deviceTreeViewSelectedItemChangedCommand;
        public ICommand DeviceTreeViewSelectedItemChangedCommand
        {
            get
            {
                // Each command is created on the first get and cached, so bindings that read the
                // property again receive the same instance.
                if (deviceTreeViewSelectedItemChangedCommand == null)
                {
                    deviceTreeViewSelectedItemChangedCommand = new DelegateCommand<List<object>>(DeviceTreeViewSelectedItemChanged);
                }
                return deviceTreeViewSelectedItemChangedCommand;
            }
        }

        /// <summary>
        /// The seven day commands and the week command take no parameter; each works on
        /// SelectedChannel and SelectedScheduleTemplate.
        /// </summary>
        private ICommand loadTemplateToSundayCommand;
        public ICommand LoadTemplateToSundayCommand
        {
            get
            {
                if (loadTemplateToSundayCommand == null)
                {
                    loadTemplateToSundayCommand = new DelegateCommand(LoadTemplateToSunday);
                }
                return loadTemplateToSundayCommand;
            }
        }

        private ICommand loadTemplateToMondayCommand;
        public ICommand LoadTemplateToMondayCommand
        {
            get
            {
                if (loadTemplateToMondayCommand == null)
                {
                    loadTemplateToMondayCommand = new DelegateCommand(LoadTemplateToMonday);
                }
                return loadTemplateToMondayCommand;
            }
        }

        private ICommand loadTemplateToTuesdayCommand;
        public ICommand LoadTemplateToTuesdayCommand
        {
            get
            {
                if (loadTemplateToTuesdayCommand == null)
                {
                    loadTemplateToTuesdayCommand = new DelegateCommand(LoadTemplateToTuesday);
                }
                return loadTemplateToTuesdayCommand;
            }
        }

        private ICommand loadTemplateToWednesdayCommand;
        public ICommand LoadTemplateToWednesdayCommand
        {
            get
            {
                if (loadTemplateToWednesdayCommand == null)
                {
                    loadTemplateToWednesdayCommand = new DelegateCommand(LoadTemplateToWednesday);
                }
                return loadTemplateToWednesdayCommand;
            }
        }

        private ICommand loadTemplateToThursdayCommand;
        public ICommand LoadTemplateToThursdayCommand
        {
            get
            {
                if (loadTemplateToThursdayCommand == null)
                {
                    loadTemplateToThursdayCommand = new DelegateCommand(LoadTemplateToThursday);
                }
                return loadTemplateToThursdayCommand;
            }
        }

        private ICommand loadTemplateToFridayCommand;
        public ICommand LoadTemplateToFridayCommand
        {
            get
            {
                if (loadTemplateToFridayCommand == null)
                {
                    loadTemplateToFridayCommand = new DelegateCommand(LoadTemplateToFriday);
                }
                return loadTemplateToFridayCommand;
            }
        }

        private ICommand loadTemplateToSaturdayCommand;
        public ICommand LoadTemplateToSaturdayCommand
        {
            get
            {
                if (loadTemplateToSaturdayCommand == null)
                {
                    loadTemplateToSaturdayCommand = new DelegateCommand(LoadTemplateToSaturday);
                }
                return loadTemplateToSaturdayCommand;
            }
        }

        /// <summary>
        /// Copies one template into all seven days with a single save.
        /// </summary>
        private ICommand loadTemplateToWeekCommand;
        public ICommand LoadTemplateToWeekCommand
        {
            get
            {
                if (loadTemplateToWeekCommand == null)
                {
                    loadTemplateToWeekCommand = new DelegateCommand(LoadTemplateToWeek);
                }
                return loadTemplateToWeekCommand;
            }
        }

        /// <summary>
        /// Expects the dialog's Window at index 0 of the parameter list, so the command can close
        /// it.
        /// </summary>
        private ICommand okCommand;
        public ICommand OKCommand
        {
            get
            {
                if (okCommand == null)
                {
                    okCommand = new DelegateCommand<List<object>>(OK);
                }
                return okCommand;
            }
        }

        /// <summary>
        /// Expects the SizeChangedEventArgs at index 0; the new size becomes the drawing size for
        /// every day row.
        /// </summary>
        private ICommand gridSizeChangedCommand;
        public ICommand GridSizeChangedCommand
        {
            get
            {
                if (gridSizeChangedCommand == null)
                {
                    gridSizeChangedCommand = new DelegateCommand<List<object>>(GridSizeChanged);
                }
                return gridSizeChangedCommand;
            }
        }

        /// <summary>
        /// Opens the template editor and reloads templates and programs once it closes.
        /// </summary>
        private ICommand editScheduleTemplateCommand;
        public ICommand EditScheduleTemplateCommand
        {
            get
            {
                if (editScheduleTemplateCommand == null)
                {
                    editScheduleTemplateCommand = new DelegateCommand(EditScheduleTemplate);
                }
                return editScheduleTemplateCommand;
            }
        }

        /// <summary>
        /// The seven canvas arguments must be given in order Sunday through Saturday, because Draw
        /// fills them by position from index 0 to 6.
        /// </summary>
        public VideoProgramConfigViewModel(User loginUser, ObservableCollection<Device> devices, MyCanvas sundayCanvas1, MyCanvas mondayCanvas1,
            MyCanvas tuesdayCanvas1, MyCanvas wednesdayCanvas1, MyCanvas thursdayCanvas1, MyCanvas fridayCanvas1, MyCanvas saturdayCanvas1)
        {
            // The stored login name is cast to string, then used to fetch the user whose face
            // style sets the colors.
            string loginName =(string)AppConfigHelper.GetValue("LastLoginName", typeof(string));
            User user = SQLiteDatabaseHelper.GetUser(loginName);
            // FaceStyleNo is cast to int before the color plan is built from it.
            CurrColorPlan = new ApplicationColorPlan((int)user.FaceStyleNo);
            this.sundayCanvas = sundayCanvas1;
            this.mondayCanvas = mondayCanvas1;
            this.tuesdayCanvas = tuesdayCanvas1;
            this.wednesdayCanvas = wednesdayCanvas1;
            this.thursdayCanvas = thursdayCanvas1;
            this.fridayCanvas = fridayCanvas1;
            this.saturdayCanvas = saturdayCanvas1;
            this.Devices = devices;
            // The four values are added in ascending order, which is the order a bound list shows
            // them.
            this.PackingTimes = new ObservableCollection<int>();
            this.PackingTimes.Add(15);
            this.PackingTimes.Add(30);
            this.PackingTimes.Add(45);
            this.PackingTimes.Add(60);
            // With no channel, the first Draw produces rows that hold only the day label and hour
            // ticks.
            this.SelectedChannel = null;
            this.LoginUser = loginUser;
            // Runs last because the worker it starts reads LoginUser, which is assigned on the
            // line before.
            Initialize();
        }

        private void Initialize()
        {
            // DoWork loads templates off the UI thread. RunWorkerCompleted comes back to the
            // thread that started the worker, which is why it can read canvas sizes and draw.
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(InitializeBW_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(InitializeBW_RunWorkerCompleted);
            bw.RunWorkerAsync();
        }

        private void DeviceTreeViewSelectedItemChanged(List<object> parameters)
        {
            // The first parameter is cast with as, so a different argument type leaves e null.
            RoutedPropertyChangedEventArgs<object> e = parameters[0] as RoutedPropertyChangedEventArgs<object>;
            // Any node that is not a Channel, such as a device, gives null here, and the rows are
            // then drawn empty.
            this.SelectedChannel = e.NewValue as Channel;
            // Redraws at once so the rows match the newly picked channel.
            Draw();
        }

        private void LoadTemplateToSunday()
        {
            // The template is assigned before the worker starts, so the save writes the new value.
            // Draw runs at once on the UI thread and does not wait for the database write to
            // finish. With no channel selected nothing happens.
            if (SelectedChannel == null)
            {
                return;
            }
            // Only Sunday's slot changes; the other six days keep their templates.
            SelectedChannel.MyVideoProgram.ScheduleTemplateOfSunday = SelectedScheduleTemplate;
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(UpdateVideoProgramBW_DoWork);
            bw.RunWorkerAsync();
            Draw();
        }

        /// <summary>
        /// Same steps as Sunday, writing the Monday slot.
        /// </summary>
        private void LoadTemplateToMonday()
        {
            if (SelectedChannel == null)
            {
                return;
            }
            SelectedChannel.MyVideoProgram.ScheduleTemplateOfMonday = SelectedScheduleTemplate;
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(UpdateVideoProgramBW_DoWork);
            bw.RunWorkerAsync();
            Draw();
        }

        /// <summary>
        /// Same steps as Sunday, writing the Tuesday slot.
        /// </summary>
        private void LoadTemplateToTuesday()
        {
            if (SelectedChannel == null)
            {
                return;
            }
            SelectedChannel.MyVideoProgram.ScheduleTemplateOfTuesday = SelectedScheduleTemplate;
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(UpdateVideoProgramBW_DoWork);
            bw.RunWorkerAsync();
            Draw();
        }

        /// <summary>
        /// Same steps as Sunday, writing the Wednesday slot.
        /// </summary>
        private void LoadTemplateToWednesday()
        {
            if (SelectedChannel == null)
            {
                return;
            }
            SelectedChannel.MyVideoProgram.ScheduleTemplateOfWednesday = SelectedScheduleTemplate;
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(UpdateVideoProgramBW_DoWork);
            bw.RunWorkerAsync();
            Draw();
        }

        /// <summary>
        /// Same steps as Sunday, writing the Thursday slot.
        /// </summary>
        private void LoadTemplateToThursday()
        {
            if (SelectedChannel == null)
            {
                return;
            }
            SelectedChannel.MyVideoProgram.ScheduleTemplateOfThursday = SelectedScheduleTemplate;
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(UpdateVideoProgramBW_DoWork);
            bw.RunWorkerAsync();
            Draw();
        }

        /// <summary>
        /// Same steps as Sunday, writing the Friday slot.
        /// </summary>
        private void LoadTemplateToFriday()
        {
            if (SelectedChannel == null)
            {
                return;
            }
            SelectedChannel.MyVideoProgram.ScheduleTemplateOfFriday = SelectedScheduleTemplate;
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(UpdateVideoProgramBW_DoWork);
            bw.RunWorkerAsync();
            Draw();
        }

        /// <summary>
        /// Same steps as Sunday, writing the Saturday slot.
        /// </summary>
        private void LoadTemplateToSaturday()
        {
            if (SelectedChannel == null)
            {
                return;
            }
            SelectedChannel.MyVideoProgram.ScheduleTemplateOfSaturday = SelectedScheduleTemplate;
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(UpdateVideoProgramBW_DoWork);
            bw.RunWorkerAsync();
            Draw();
        }

        /// <summary>
        /// All seven slots receive the same SelectedScheduleTemplate value before any save starts.
        /// </summary>
        private void LoadTemplateToWeek()
        {
            if (SelectedChannel == null)
            {
                return;
            }
            SelectedChannel.MyVideoProgram.ScheduleTemplateOfSunday = SelectedScheduleTemplate;
            SelectedChannel.MyVideoProgram.ScheduleTemplateOfMonday = SelectedScheduleTemplate;
            SelectedChannel.MyVideoProgram.ScheduleTemplateOfTuesday = SelectedScheduleTemplate;
            SelectedChannel.MyVideoProgram.ScheduleTemplateOfWednesday = SelectedScheduleTemplate;
            SelectedChannel.MyVideoProgram.ScheduleTemplateOfThursday = SelectedScheduleTemplate;
            SelectedChannel.MyVideoProgram.ScheduleTemplateOfFriday = SelectedScheduleTemplate;
            SelectedChannel.MyVideoProgram.ScheduleTemplateOfSaturday = SelectedScheduleTemplate;
            // One UpdateVideoProgram call writes the whole program, so the seven assignments above
            // need only one worker.
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(UpdateVideoProgramBW_DoWork);
            bw.RunWorkerAsync();
            Draw();
        }

        /// <summary>
        /// Starts the options save, then closes the window without waiting for it; the save
        /// continues on the worker thread after the dialog is gone.
        /// </summary>
        private void OK(List<object> parameters)
        {
            // Cast with as; the close on the last line needs a Window here.
            Window wnd = parameters[0] as Window;
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(UpdateOptionBW_DoWork);
            bw.RunWorkerAsync();
            // Close runs right after RunWorkerAsync returns, so the window is gone before the
            // database write finishes.
            wnd.Close();
        }

        /// <summary>
        /// Takes the new grid size and redraws, so bars and ticks scale with the dialog.
        /// </summary>
        private void GridSizeChanged(List<object> parameters)
        {
            SizeChangedEventArgs e = parameters[0] as SizeChangedEventArgs;
            // Width and height come from NewSize, not from the canvases, so every day row is drawn
            // at the grid's size.
            CanvasWidth = e.NewSize.Width;
            CanvasHeight = e.NewSize.Height;
            Draw();
        }

        /// <summary>
        /// Builds seven visuals in a loop indexed 0 to 6, Sunday first. Each holds that day's
        /// period bars, the day name and eleven tick marks. After the loop, each visual replaces
        /// the old content of its day canvas.
        /// </summary>
        private void Draw()
        {
            // Filled in loop order, so items[0] is Sunday and items[6] is Saturday; the canvas
            // assignments at the end rely on this order.
            List<DrawingVisual> items = new List<DrawingVisual>();
            for (int i = 0; i < 7; i++)
            {
                DrawingVisual visual = new DrawingVisual();
                // Drawing is committed when the context is disposed at the end of the using block,
                // so the visual is only added to items after that point.
                using (DrawingContext context = visual.RenderOpen())
                {
                    string dayOfWeek = string.Empty;
                    // A default Rect has zero width, so any period left unset, for example with no
                    // channel selected, is skipped by the width checks below.
                    Rect rect1 = new Rect();
                    Rect rect2 = new Rect();
                    Rect rect3 = new Rect();
                    Rect rect4 = new Rect();
                    Rect rect5 = new Rect();
                    Rect rect6 = new Rect();
                    double startPoint;
                    double endPoint;
                    switch (i)
                    {
                        // Sunday: label from the String_Sunday resource; bars only when a channel
                        // is selected.
                        case 0:
                            dayOfWeek = (string)Application.Current.FindResource("String_Sunday");
                            if (SelectedChannel != null)
                            {
                                // Start and end become fractions of a day as (hour * 60 + minute)
                                // / 1440.0. Example: 08:30 gives 510 / 1440 ≈ 0.354, and 12:00
                                // gives 0.5. With a width of 720, the bar starts at x = 255 and is
                                // 105 wide.
                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfSunday.Period1.StartHour * 60) +SelectedChannel.MyVideoProgram.ScheduleTemplateOfSunday.Period1.StartMinute) / 1440.0;
                                endPoint =((SelectedChannel.MyVideoProgram.ScheduleTemplateOfSunday.Period1.EndHour * 60) +SelectedChannel.MyVideoProgram.ScheduleTemplateOfSunday.Period1.EndMinute) / 1440.0;
                                // Each bar spans the full row height from y = 0. Its width is the
                                // end x minus the start x, and the Rect constructor throws for a
                                // negative width, so each period's end must not come before its
                                // start.
                                rect1 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);

                                // Periods two to six repeat the same formula on Period2 through
                                // Period6 of the same day's template.
                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfSunday.Period2.StartHour * 60) +SelectedChannel.MyVideoProgram.ScheduleTemplateOfSunday.Period2.StartMinute) / 1440.0;
                                endPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfSunday.Period2.EndHour * 60) +SelectedChannel.MyVideoProgram.ScheduleTemplateOfSunday.Period2.EndMinute) / 1440.0;
                                rect2 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);

                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfSunday.Period3.StartHour * 60) +SelectedChannel.MyVideoProgram.ScheduleTemplateOfSunday.Period3.StartMinute) / 1440.0;
                                endPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfSunday.Period3.EndHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfSunday.Period3.EndMinute) / 1440.0;
                                rect3 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);

                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfSunday.Period4.StartHour * 60) +SelectedChannel.MyVideoProgram.ScheduleTemplateOfSunday.Period4.StartMinute) / 1440.0;
                                endPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfSunday.Period4.EndHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfSunday.Period4.EndMinute) / 1440.0;
                                rect4 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);

                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfSunday.Period5.StartHour * 60) +SelectedChannel.MyVideoProgram.ScheduleTemplateOfSunday.Period5.StartMinute) / 1440.0;
                                endPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfSunday.Period5.EndHour * 60) +SelectedChannel.MyVideoProgram.ScheduleTemplateOfSunday.Period5.EndMinute) / 1440.0;
                                rect5 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);

                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfSunday.Period6.StartHour * 60) +SelectedChannel.MyVideoProgram.ScheduleTemplateOfSunday.Period6.StartMinute) / 1440.0;
                                endPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfSunday.Period6.EndHour * 60) +SelectedChannel.MyVideoProgram.ScheduleTemplateOfSunday.Period6.EndMinute) / 1440.0;
                                rect6 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);
                            }

                            break;
                        // Monday uses the same six-period computation, read from
                        // ScheduleTemplateOfMonday.
                        case 1:
                            dayOfWeek = (string)Application.Current.FindResource("String_Monday");
                            if (SelectedChannel != null)
                            {
                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfMonday.Period1.StartHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfMonday.Period1.StartMinute) / 1440.0;
                                endPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfMonday.Period1.EndHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfMonday.Period1.EndMinute) / 1440.0;
                                rect1 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);

                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfMonday.Period2.StartHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfMonday.Period2.StartMinute) / 1440.0;
                                endPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfMonday.Period2.EndHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfMonday.Period2.EndMinute) / 1440.0;
                                rect2 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);

                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfMonday.Period3.StartHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfMonday.Period3.StartMinute) / 1440.0;
                                endPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfMonday.Period3.EndHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfMonday.Period3.EndMinute) / 1440.0;
                                rect3 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);

                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfMonday.Period4.StartHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfMonday.Period4.StartMinute) / 1440.0;
                                endPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfMonday.Period4.EndHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfMonday.Period4.EndMinute) / 1440.0;
                                rect4 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);

                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfMonday.Period5.StartHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfMonday.Period5.StartMinute) / 1440.0;
                                endPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfMonday.Period5.EndHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfMonday.Period5.EndMinute) / 1440.0;
                                rect5 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);

                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfMonday.Period6.StartHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfMonday.Period6.StartMinute) / 1440.0;
                                endPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfMonday.Period6.EndHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfMonday.Period6.EndMinute) / 1440.0;
                                rect6 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);
                            }
                            break;
                        // Tuesday uses the same computation, read from ScheduleTemplateOfTuesday.
                        case 2:
                            dayOfWeek = (string)Application.Current.FindResource("String_Tuesday");
                            if (SelectedChannel != null)
                            {
                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfTuesday.Period1.StartHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfTuesday.Period1.StartMinute) / 1440.0;
                                endPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfTuesday.Period1.EndHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfTuesday.Period1.EndMinute) / 1440.0;
                                rect1 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);

                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfTuesday.Period2.StartHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfTuesday.Period2.StartMinute) / 1440.0;
                                endPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfTuesday.Period2.EndHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfTuesday.Period2.EndMinute) / 1440.0;
                                rect2 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);

                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfTuesday.Period3.StartHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfTuesday.Period3.StartMinute) / 1440.0;
                                endPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfTuesday.Period3.EndHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfTuesday.Period3.EndMinute) / 1440.0;
                                rect3 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);

                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfTuesday.Period4.StartHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfTuesday.Period4.StartMinute) / 1440.0;
                                endPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfTuesday.Period4.EndHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfTuesday.Period4.EndMinute) / 1440.0;
                                rect4 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);

                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfTuesday.Period5.StartHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfTuesday.Period5.StartMinute) / 1440.0;
                                endPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfTuesday.Period5.EndHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfTuesday.Period5.EndMinute) / 1440.0;
                                rect5 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);

                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfTuesday.Period6.StartHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfTuesday.Period6.StartMinute) / 1440.0;
                                endPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfTuesday.Period6.EndHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfTuesday.Period6.EndMinute) / 1440.0;
                                rect6 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);
                            }
                            break;
                        // Wednesday uses the same computation, read from
                        // ScheduleTemplateOfWednesday.
                        case 3:
                            dayOfWeek = (string)Application.Current.FindResource("String_Wednesday");
                            if (SelectedChannel != null)
                            {
                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfWednesday.Period1.StartHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfWednesday.Period1.StartMinute) / 1440.0;
                                endPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfWednesday.Period1.EndHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfWednesday.Period1.EndMinute) / 1440.0;
                                rect1 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);

                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfWednesday.Period2.StartHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfWednesday.Period2.StartMinute) / 1440.0;
                                endPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfWednesday.Period2.EndHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfWednesday.Period2.EndMinute) / 1440.0;
                                rect2 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);

                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfWednesday.Period3.StartHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfWednesday.Period3.StartMinute) / 1440.0;
                                endPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfWednesday.Period3.EndHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfWednesday.Period3.EndMinute) / 1440.0;
                                rect3 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);

                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfWednesday.Period4.StartHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfWednesday.Period4.StartMinute) / 1440.0;
                                endPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfWednesday.Period4.EndHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfWednesday.Period4.EndMinute) / 1440.0;
                                rect4 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);

                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfWednesday.Period5.StartHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfWednesday.Period5.StartMinute) / 1440.0;
                                endPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfWednesday.Period5.EndHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfWednesday.Period5.EndMinute) / 1440.0;
                                rect5 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);

                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfWednesday.Period6.StartHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfWednesday.Period6.StartMinute) / 1440.0;
                                endPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfWednesday.Period6.EndHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfWednesday.Period6.EndMinute) / 1440.0;
                                rect6 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);
                            }
                            break;
                        // Thursday uses the same computation, read from
                        // ScheduleTemplateOfThursday.
                        case 4:
                            dayOfWeek = (string)Application.Current.FindResource("String_Thursday");
                            if (SelectedChannel != null)
                            {
                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfThursday.Period1.StartHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfThursday.Period1.StartMinute) / 1440.0;
                                endPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfThursday.Period1.EndHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfThursday.Period1.EndMinute) / 1440.0;
                                rect1 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);

                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfThursday.Period2.StartHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfThursday.Period2.StartMinute) / 1440.0;
                                endPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfThursday.Period2.EndHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfThursday.Period2.EndMinute) / 1440.0;
                                rect2 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);

                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfThursday.Period3.StartHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfThursday.Period3.StartMinute) / 1440.0;
                                endPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfThursday.Period3.EndHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfThursday.Period3.EndMinute) / 1440.0;
                                rect3 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);

                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfThursday.Period4.StartHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfThursday.Period4.StartMinute) / 1440.0;
                                endPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfThursday.Period4.EndHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfThursday.Period4.EndMinute) / 1440.0;
                                rect4 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);

                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfThursday.Period5.StartHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfThursday.Period5.StartMinute) / 1440.0;
                                endPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfThursday.Period5.EndHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfThursday.Period5.EndMinute) / 1440.0;
                                rect5 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);

                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfThursday.Period6.StartHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfThursday.Period6.StartMinute) / 1440.0;
                                endPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfThursday.Period6.EndHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfThursday.Period6.EndMinute) / 1440.0;
                                rect6 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);
                            }
                            break;
                        // Friday uses the same computation, read from ScheduleTemplateOfFriday.
                        case 5:
                            dayOfWeek = (string)Application.Current.FindResource("String_Friday");
                            if (SelectedChannel != null)
                            {
                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfFriday.Period1.StartHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfFriday.Period1.StartMinute) / 1440.0;
                                endPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfFriday.Period1.EndHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfFriday.Period1.EndMinute) / 1440.0;
                                rect1 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);

                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfFriday.Period2.StartHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfFriday.Period2.StartMinute) / 1440.0;
                                endPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfFriday.Period2.EndHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfFriday.Period2.EndMinute) / 1440.0;
                                rect2 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);

                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfFriday.Period3.StartHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfFriday.Period3.StartMinute) / 1440.0;
                                endPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfFriday.Period3.EndHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfFriday.Period3.EndMinute) / 1440.0;
                                rect3 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);

                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfFriday.Period4.StartHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfFriday.Period4.StartMinute) / 1440.0;
                                endPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfFriday.Period4.EndHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfFriday.Period4.EndMinute) / 1440.0;
                                rect4 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);

                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfFriday.Period5.StartHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfFriday.Period5.StartMinute) / 1440.0;
                                endPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfFriday.Period5.EndHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfFriday.Period5.EndMinute) / 1440.0;
                                rect5 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);

                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfFriday.Period6.StartHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfFriday.Period6.StartMinute) / 1440.0;
                                endPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfFriday.Period6.EndHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfFriday.Period6.EndMinute) / 1440.0;
                                rect6 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);
                            }
                            break;
                        // Saturday uses the same computation, read from
                        // ScheduleTemplateOfSaturday.
                        case 6:
                            dayOfWeek = (string)Application.Current.FindResource("String_Saturday");
                            if (SelectedChannel != null)
                            {
                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfSaturday.Period1.StartHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfSaturday.Period1.StartMinute) / 1440.0;
                                endPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfSaturday.Period1.EndHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfSaturday.Period1.EndMinute) / 1440.0;
                                rect1 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);

                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfSaturday.Period2.StartHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfSaturday.Period2.StartMinute) / 1440.0;
                                endPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfSaturday.Period2.EndHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfSaturday.Period2.EndMinute) / 1440.0;
                                rect2 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);

                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfSaturday.Period3.StartHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfSaturday.Period3.StartMinute) / 1440.0;
                                endPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfSaturday.Period3.EndHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfSaturday.Period3.EndMinute) / 1440.0;
                                rect3 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);

                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfSaturday.Period4.StartHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfSaturday.Period4.StartMinute) / 1440.0;
                                endPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfSaturday.Period4.EndHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfSaturday.Period4.EndMinute) / 1440.0;
                                rect4 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);

                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfSaturday.Period5.StartHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfSaturday.Period5.StartMinute) / 1440.0;
                                endPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfSaturday.Period5.EndHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfSaturday.Period5.EndMinute) / 1440.0;
                                rect5 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);

                                startPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfSaturday.Period6.StartHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfSaturday.Period6.StartMinute) / 1440.0;
                                endPoint = ((SelectedChannel.MyVideoProgram.ScheduleTemplateOfSaturday.Period6.EndHour * 60) + SelectedChannel.MyVideoProgram.ScheduleTemplateOfSaturday.Period6.EndMinute) / 1440.0;
                                rect6 = new Rect(startPoint * CanvasWidth, 0, (endPoint * CanvasWidth) - (startPoint * CanvasWidth), CanvasHeight);
                            }
                            break;
                    }
                    // A zero width marks a period that is unset or whose start equals its end, for
                    // example 00:00 to 00:00; such periods draw nothing.
                    if (rect1.Width != 0)
                    {
                        // Fill and one-pixel outline are both yellow, so overlapping periods merge
                        // into one bar with no visible border.
                        context.DrawRectangle(Brushes.Yellow, new Pen(Brushes.Yellow,1), rect1);
                    }
                    if (rect2.Width != 0)
                    {
                        context.DrawRectangle(Brushes.Yellow, new Pen(Brushes.Yellow, 1),	 rect2);
                    }
                    if (rect3.Width != 0)
                    {
                        context.DrawRectangle(Brushes.Yellow, new Pen(Brushes.Yellow, 1), rect3);
                    }
                    if (rect4.Width != 0)
                    {
                        context.DrawRectangle(Brushes.Yellow, new Pen(Brushes.Yellow, 1), rect4);
                    }
                    if (rect5.Width != 0)
                    {
                        context.DrawRectangle(Brushes.Yellow, new Pen(Brushes.Yellow, 1), rect5);
                    }
                    if (rect6.Width != 0)
                    {
                        context.DrawRectangle(Brushes.Yellow, new Pen(Brushes.Yellow, 1), rect6);
                    }
                    // The day name uses the current thread's culture at size 15. It is placed 20
                    // left and 10 up from the row center, so a width of 720 and a height of 40 put
                    // it at (340, 10).
                    context.DrawText(new FormattedText(dayOfWeek, Thread.CurrentThread.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Microsoft YaHei"), 15, Brushes.Black), new Point(CanvasWidth / 2 - 20, CanvasHeight / 2 - 10));
                    // Twelve equal parts across the row, each two hours of the day; a width of 720
                    // puts ticks at 60, 120, through 660.
                    double x = CanvasWidth / 12;
                    // j runs from 1 to 11, so no tick is drawn at the left or right edge. Each
                    // tick is 5 units tall from the top of the row.
                    for (int j = 1; j < 12; j++)
                    {
                        context.DrawLine(new Pen(Brushes.Black, 1), new Point(j * x, 0), new Point(j * x, 5));
                    }
                }
                items.Add(visual);
            }
            // Clearing before adding keeps one visual per canvas, so repeated redraws replace the
            // old drawing instead of stacking on it.
            this.sundayCanvas.ClearVisuals();
            this.sundayCanvas.AddVisual(items[0]);
            this.mondayCanvas.ClearVisuals();
            this.mondayCanvas.AddVisual(items[1]);
            this.tuesdayCanvas.ClearVisuals();
            this.tuesdayCanvas.AddVisual(items[2]);
            this.wednesdayCanvas.ClearVisuals();
            this.wednesdayCanvas.AddVisual(items[3]);
            this.thursdayCanvas.ClearVisuals();
            this.thursdayCanvas.AddVisual(items[4]);
            this.fridayCanvas.ClearVisuals();
            this.fridayCanvas.AddVisual(items[5]);
            this.saturdayCanvas.ClearVisuals();
            this.saturdayCanvas.AddVisual(items[6]);
        }

        /// <summary>
        /// ShowDialog blocks until the editor closes, so the reload below sees every template
        /// change made in it.
        /// </summary>
        private void EditScheduleTemplate()
        {
            ScheduleTemplateConfigView dlg = new ScheduleTemplateConfigView(LoginUser);
            dlg.ShowDialog();
            // The bound list empties at once; the worker then replaces the whole collection with a
            // freshly loaded one.
            this.ScheduleTemplates.Clear();
            // RunWorkerCompleted redraws once templates and programs have been fetched again.
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(UpdateDataBW_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(UpdateDataBW_RunWorkerCompleted);
            bw.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on the worker thread. It replaces the collection and picks the first template, or
        /// null when the user has none.
        /// </summary>
        private void InitializeBW_DoWork(object sender, DoWorkEventArgs e)
        {
            ScheduleTemplates = SQLiteDatabaseHelper.GetScheduleTemplates(LoginUser);
            // Count is read from the collection just loaded; the first entry becomes the default
            // choice for the Load commands.
            if (ScheduleTemplates.Count > 0)
            {
                SelectedScheduleTemplate = ScheduleTemplates[0];
            }
            else
            {
                SelectedScheduleTemplate = null;
            }
        }

        /// <summary>
        /// Runs after the load. It takes its size from the Sunday canvas, which by then has a
        /// laid-out ActualWidth and ActualHeight, and draws the first time.
        /// </summary>
        private void InitializeBW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // All seven rows use this one size until the grid reports a new one.
            CanvasWidth = sundayCanvas.ActualWidth;
            CanvasHeight = sundayCanvas.ActualHeight;
            Draw();
        }

        /// <summary>
        /// Same template load and selection rule as the initial load, followed by a pass over every
        /// channel of every device.
        /// </summary>
        private void UpdateDataBW_DoWork(object sender, DoWorkEventArgs e)
        {
            ScheduleTemplates = SQLiteDatabaseHelper.GetScheduleTemplates(LoginUser);
            if (ScheduleTemplates.Count > 0)
            {
                SelectedScheduleTemplate = ScheduleTemplates[0];
            }
            else
            {
                SelectedScheduleTemplate = null;
            }
            // Devices whose Channels is null are skipped; every channel of the other devices is
            // passed to GetVideoProgram one at a time.
            foreach (Device device in Devices)
            {
                if (device.Channels != null)
                {
                    foreach (Channel item in device.Channels)
                    {
                        // The returned value is not kept, so whatever this call loads has to
                        // arrive through the channel object passed in.
                        SQLiteDatabaseHelper.GetVideoProgram(item);
                    }
                }
            }
        }

        /// <summary>
        /// Redraws once the reload has finished, so the rows show the programs as they are after
        /// editing.
        /// </summary>
        private void UpdateDataBW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Draw();
        }

        /// <summary>
        /// SelectedChannel is read when the worker runs, not when it was started, so the program
        /// saved belongs to whatever channel is selected at that moment.
        /// </summary>
        private void UpdateVideoProgramBW_DoWork(object sender, DoWorkEventArgs e)
        {
            SQLiteDatabaseHelper.UpdateVideoProgram(SelectedChannel.MyVideoProgram);
        }

        /// <summary>
        /// Runs on a worker started by OK: it saves the options, then adds a log entry.
        /// </summary>
        private void UpdateOptionBW_DoWork(object sender, DoWorkEventArgs e)
        {
            // Writes LoginUser.MyOption; the second argument is passed as 0.
            SQLiteDatabaseHelper.UpdateOption(LoginUser.MyOption, 0);
            // The log text is the String_VideoProgramConfig resource, looked up from this worker
            // thread.
            string strLogContent = (string)Application.Current.FindResource("String_VideoProgramConfig");
            // Both time fields get DateTime.Now, read twice, and the entry is tagged
            // ModifyConfiguration with the user's login name.
            Log log = new Log(-1, LogType.ModifyConfiguration, LoginUser.LoginName, DateTime.Now, DateTime.Now, strLogContent);
            SQLiteDatabaseHelper.AddLog(log);
        }
    }
}
