/*
 * Runs one video tile of the surveillance grid: it starts and stops live channel playback, toggles
 * sound, screenshots and recording, and handles zoom for both live channels and played-back video
 * records. Mouse and drag commands from the tile's WinForms panel and its WPF host arrive as
 * List<object> parameters. They are turned either into grid layout changes (swapping two tiles,
 * filling the grid with one tile) or into SdkHelper calls. Every SdkHelper call runs in a
 * BackgroundWorker DoWork handler. The matching RunWorkerCompleted handler then updates the bound
 * properties, so the view refreshes only after the call has finished. Tiles share one PlayFrames
 * list, and each tile's view model is reached through its DataContext, so one tile's handlers can
 * start playback in another tile.
 */
using SurveillanceSystem.Commands;
using SurveillanceSystem.Controls;
using SurveillanceSystem.Helper;
using SurveillanceSystem.Models;
using SurveillanceSystem.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SurveillanceSystem.ViewModels
{
    /// <summary>
    /// One instance exists per PlayFrame and is that frame's DataContext. The code that swaps
    /// tiles, fills the grid and starts playback on other tiles reads every other frame's
    /// DataContext as a PlayViewModel and uses it without a null check.
    /// </summary>
    public class PlayViewModel : ViewModelBase
    {
        #region Private varaibles
        // flag of mouse down
        private bool isMouseDown;

        // mouse down point, mouse up point in magnifying video
        private System.Drawing.Point mouseDownPoint;
        /// <summary>
        /// Holds the current mouse position while a zoom rectangle is dragged; MouseMove updates it
        /// on every move, not only on release.
        /// </summary>
        private System.Drawing.Point mouseUpPoint;

        // rectangle for drawing using winform
        private System.Drawing.Rectangle drawRectangle;

        // time for timering drawing using winform
        private System.Windows.Forms.Timer drawTimer;

        // graphics for drawing using winform
        private System.Drawing.Graphics graphics;

        // width, height of panel using winform
        private int widthOfPanel;
        /// <summary>
        /// Panel size taken at magnify mouse-down. MagnifyBackgroundWorker_DoWork uses it both to
        /// clamp the drawn rectangle and to scale panel pixels to video pixels.
        /// </summary>
        private int heightOfPanel;

        // flag of span
        private bool isSpan;

        // position in main play frame
        private int rowInMainPlayFrame;
        /// <summary>
        /// These four fields hold the tile's grid cell and spans. A double click saves them before
        /// the tile is stretched over the whole grid and reads them back to restore it. A tile swap
        /// in Drop also reads and writes them through the properties.
        /// </summary>
        private int columnInMainPlayFrame;
        private int rowSpanInMainPlayFrame;
        private int columnSpanInMainPlayFrame;

        // all play frame
        private List<PlayFrame> playFrames;

        // play frame
        private PlayFrame myPlayFrame;

        // handle of play frame
        private IntPtr hwnd;

        // channel which is playing
        private Channel playChannel;

        // playing information
        private PlayingInfo pi;

        // channel is cruising or not
        private bool isCruising;

        // channel is ptz auto pan or not
        private bool isPlayChannelPTZAutoPan;

        // play video record collection
        private ObservableCollection<VideoRecord> playingVideoRecords;

        // flag of whether cancel get progress
        private bool isAbsoluteCancelGetProgressBackgroundWorker;
        /// <summary>
        /// Nothing in this class reads either cancel flag. StopPlay only sets the absolute flag and
        /// the constructor clears both, so stopping record playback depends on whatever code polls
        /// them.
        /// </summary>
        private bool isCancelGetProgressBackgroundWorker;

        // flag of whether selected in play video record list
        private bool isSelectedPlayVideoRecordList;

        // the index of the play video record which is selected in play video record list
        private int selectedInPlayVideoRecordListIndex;
        #endregion



        #region Public properties
        /// <summary>
        /// flag of span
        /// </summary>
        public bool IsSpan
        {
            // IsSpan and the grid-position properties below are plain fields with no change
            // notification. Only PlayChannel, Pi, IsCruising and IsPlayChannelPTZAutoPan raise
            // PropertyChanged, so only those four refresh bindings.
            get { return isSpan; }

            set { isSpan = value; }
        }

        /// <summary>
        /// row in main play frame
        /// </summary>
        public int RowInMainPlayFrame
        {
            get { return rowInMainPlayFrame; }

            set { rowInMainPlayFrame = value; }
        }

        /// <summary>
        /// column in main play frame
        /// </summary>
        public int ColumnInMainPlayFrame
        {
            get { return columnInMainPlayFrame; }

            set { columnInMainPlayFrame = value; }
        }

        /// <summary>
        /// row span in main play frame
        /// </summary>
        public int RowSpanInMainPlayFrame
        {
            get { return rowSpanInMainPlayFrame; }

            set { rowSpanInMainPlayFrame = value; }
        }

        /// <summary>
        /// column span in main play frame
        /// </summary>
        public int ColumnSpanInMainPlayFrame
        {
            get { return columnSpanInMainPlayFrame; }

            set { columnSpanInMainPlayFrame = value; }
        }

        /// <summary>
        /// all play frame
        /// </summary>
        public List<PlayFrame> PlayFrames
        {
            // The list is never created here and must be assigned from outside before Drop with a
            // device, a tile swap or AutoPlayDeviceView runs, because each of them iterates or
            // edits it. Its order matches the tile order; a tile swap reorders it.
            get { return playFrames; }

            set { playFrames = value; }
        }

        /// <summary>
        /// play frame
        /// </summary>
        public PlayFrame MyPlayFrame
        {
            get { return myPlayFrame; }

            set { myPlayFrame = value; }
        }

        /// <summary>
        /// handle of play frame
        /// </summary>
        public IntPtr Hwnd
        {
            // Copied once from MyPlayFrame in the constructor. The playback code in this class
            // reads MyPlayFrame.Hwnd or playFrame.Hwnd directly rather than this copy.
            get { return hwnd; }

            set { hwnd = value; }
        }

        /// <summary>
        /// channel which is playing
        /// </summary>
        public Channel PlayChannel
        {
            get { return playChannel; }

            set
            {
                playChannel = value;
                // Notification always fires, even when the same channel is assigned again.
                OnPropertyChanged("PlayChannel");
            }
        }

        /// <summary>
        /// playing information
        /// </summary>
        public PlayingInfo Pi
        {
            get { return pi; }

            set
            {
                pi = value;
                // The setter always raises PropertyChanged, even for the same object. The handlers
                // below use the statement "Pi = Pi" for this reason: after an SDK call changes
                // fields inside the PlayingInfo, reassigning it makes bindings re-read those
                // fields.
                OnPropertyChanged("Pi");
            }
        }

        /// <summary>
        /// channel is cruising or not
        /// </summary>
        public bool IsCruising
        {
            get { return isCruising; }

            set
            {
                isCruising = value;
                // StopPlay, a channel replacement and the stop-play completion reset this to
                // false. Nothing in this class sets it to true.
                OnPropertyChanged("IsCruising");
            }
        }

        /// <summary>
        /// channel is ptz auto pan or not
        /// </summary>
        public bool IsPlayChannelPTZAutoPan
        {
            get { return isPlayChannelPTZAutoPan; }

            set
            {
                isPlayChannelPTZAutoPan = value;
                // Initialised to false in the constructor and not changed anywhere else in this
                // class.
                OnPropertyChanged("IsPlayChannelPTZAutoPan");
            }
        }

        /// <summary>
        /// play video record collection
        /// </summary>
        public ObservableCollection<VideoRecord> PlayingVideoRecords
        {
            get { return playingVideoRecords; }

            set { playingVideoRecords = value; }
        }

        /// <summary>
        /// flag of whether cancel get progress
        /// </summary>
        public bool IsAbsoluteCancelGetProgressBackgroundWorker
        {
            get { return isAbsoluteCancelGetProgressBackgroundWorker; }

            set { isAbsoluteCancelGetProgressBackgroundWorker = value; }
        }

        /// <summary>
        /// Carries no notification and is only initialised in this class.
        /// </summary>
        public bool IsCancelGetProgressBackgroundWorker
        {
            get { return isCancelGetProgressBackgroundWorker; }

            set { isCancelGetProgressBackgroundWorker = value; }
        }

        /// <summary>
        /// flag of whether selected in play video record list
        /// </summary>
        public bool IsSelectedPlayVideoRecordList
        {
            get { return isSelectedPlayVideoRecordList; }

            set { isSelectedPlayVideoRecordList = value; }
        }

        /// <summary>
        /// the index of the play video record which is selected in play video record list
        /// </summary>
        public int SelectedInPlayVideoRecordListIndex
        {
            get { return selectedInPlayVideoRecordListIndex; }

            // The constructor sets this to -1, meaning no record is selected.
            set { selectedInPlayVideoRecordListIndex = value; }
        }
        #endregion



        #region Commands
        /// <summary>
        /// Every command is created lazily on first access and then cached, so a binding always
        /// gets the same instance. All take a List&lt;object&gt;: Drop and DragEnter read a
        /// DragEventArgs at index 0; the mouse handlers read the WinForms Panel at index 0 and the
        /// MouseEventArgs at index 1; the playback operations ignore the list.
        /// </summary>
        private ICommand dropCommand = null;
        public ICommand DropCommand
        {
            get
            {
                if (dropCommand == null)
                {
                    dropCommand = new DelegateCommand<List<object>>(Drop);
                }
                return dropCommand;
            }
        }

        private ICommand dragEnterCommand = null;
        public ICommand DragEnterCommand
        {
            get
            {
                if (dragEnterCommand == null)
                {
                    dragEnterCommand = new DelegateCommand<List<object>>(DragEnter);
                }
                return dragEnterCommand;
            }
        }

        /// <summary>
        /// The mouse commands expect WinForms mouse events from the panel inside the frame's
        /// WindowsFormsHost, not WPF events.
        /// </summary>
        private ICommand mouseDownCommand = null;
        public ICommand MouseDownCommand
        {
            get
            {
                if (mouseDownCommand == null)
                {
                    mouseDownCommand = new DelegateCommand<List<object>>(MouseDown);
                }
                return mouseDownCommand;
            }
        }

        private ICommand mouseMoveCommand = null;
        public ICommand MouseMoveCommand
        {
            get
            {
                if (mouseMoveCommand == null)
                {
                    mouseMoveCommand = new DelegateCommand<List<object>>(MouseMove);
                }
                return mouseMoveCommand;
            }
        }

        private ICommand stopPlayCommand = null;
        public ICommand StopPlayCommand
        {
            get
            {
                if (stopPlayCommand == null)
                {
                    stopPlayCommand = new DelegateCommand<List<object>>(StopPlay);
                }
                return stopPlayCommand;
            }
        }

        private ICommand soundOperationCommand = null;
        public ICommand SoundOperationCommand
        {
            get
            {
                if (soundOperationCommand == null)
                {
                    soundOperationCommand = new DelegateCommand<List<object>>(SoundOperation);
                }
                return soundOperationCommand;
            }
        }

        private ICommand screenshotOperationCommand = null;
        public ICommand ScreenshotOperationCommand
        {
            get
            {
                if (screenshotOperationCommand == null)
                {
                    screenshotOperationCommand = new DelegateCommand<List<object>>(ScreenshotOperation);
                }
                return screenshotOperationCommand;
            }
        }

        private ICommand videoRecordOperationCommand = null;
        public ICommand VideoRecordOperationCommand
        {
            get
            {
                if (videoRecordOperationCommand == null)
                {
                    videoRecordOperationCommand = new DelegateCommand<List<object>>(VideoRecordOperation);
                }
                return videoRecordOperationCommand;
            }
        }

        private ICommand magnifyOperationCommand = null;
        public ICommand MagnifyOperationCommand
        {
            get
            {
                if (magnifyOperationCommand == null)
                {
                    magnifyOperationCommand = new DelegateCommand<List<object>>(MagnifyOperation);
                }
                return magnifyOperationCommand;
            }
        }

        private ICommand mouseUpCommand = null;
        public ICommand MouseUpCommand
        {
            get
            {
                if (mouseUpCommand == null)
                {
                    mouseUpCommand = new DelegateCommand<List<object>>(MouseUp);
                }
                return mouseUpCommand;
            }
        }
        #endregion



        #region Constructor
        /// <summary>
        /// MyPlayFrame must be assigned before Hwnd, because Hwnd is read from it. The draw timer
        /// is created here but is only given a Tick handler and started on a mouse-down while
        /// magnifying.
        /// </summary>
        public PlayViewModel(PlayFrame myPlayFrame)
        {
            // bind myPlayFrame
            MyPlayFrame = myPlayFrame;

            // the default value of play channel is null
            PlayChannel = null;

            // the default value of playing information is null
            Pi = null;

            // the default value of iscruising is false
            IsCruising = false;

            // the default value of play video record collection is null
            PlayingVideoRecords = null;

            // the default value of whether cancel get progress
            IsCancelGetProgressBackgroundWorker = false;
            IsAbsoluteCancelGetProgressBackgroundWorker = false;

            // the default value of whether selected in playvideorecord list
            IsSelectedPlayVideoRecordList = false;

            // the default value of the index of the play video record which is selected in play video record list
            SelectedInPlayVideoRecordListIndex = -1;

            // the default value of flag of mouse down is false
            isMouseDown = false;

            // timer for drawing
            drawTimer = new System.Windows.Forms.Timer();

            // bind hwnd
            Hwnd = MyPlayFrame.Hwnd;

            // the default value of flag of play channel pan is false
            IsPlayChannelPTZAutoPan = false;
        }
        #endregion


        #region Public methods

        /// <summary>
        /// Refresh the play frame
        /// </summary>
        public void RefreshPlayFrame()
        {
            // Repaints the hosted WinForms control. After playback stops, this redraws the panel
            // that the SDK was rendering into.
            System.Windows.Forms.Control control = this.MyPlayFrame.windowsFormsHost.Child;
            control.Refresh();
        }

        /// <summary>
        /// Auto play the selected device's video in the view
        /// </summary>
        /// <param name="parameters">parameters</param>
        public void AutoPlayDeviceView(List<object> parameters)
        {
            // Expected layout: index 0 the Device, index 1 a window that is closed, index 2 a
            // window that is shown afterwards. Missing entries throw; entries of the wrong type
            // become null.
            List<object> objs = parameters as List<object>;

            Device device = objs[0] as Device;
            Window parentWindow = objs[1] as Window;
            Window listWindow = objs[2] as Window;

            // Runs only when this tile is free: either no channel is assigned, or the channel
            // reports no play info for this tile's handle. Otherwise nothing happens, and both
            // windows stay as they are.
            if (device != null && (PlayChannel == null || PlayChannel.GetChannelPlayInfo(this.MyPlayFrame.Hwnd) == null))
            {
                // i counts channels handed out, not frames visited, so a busy frame is skipped
                // without using up a channel. Example with four frames, frame 1 busy and a
                // two-channel device: frame 0 gets channel 0, frame 1 is skipped, frame 2 gets
                // channel 1, and frame 3 gets nothing because i is already 2.
                int i = 0;
                foreach (PlayFrame playFrame in PlayFrames)
                {
                    if (i < device.ChannelNumber)
                    {
                        PlayViewModel playViewModel = playFrame.DataContext as PlayViewModel;

                        Channel channel = device.Channels[i];

                        // find the idle play frame which is not playing channel
                        if (playViewModel.PlayChannel == null)
                        {
                            List<object> objs2 = new List<object>();
                            objs2.Add(playFrame);
                            objs2.Add(channel);

                            BackgroundWorker backgroundWorker = new BackgroundWorker();
                            backgroundWorker.DoWork += new DoWorkEventHandler(PlayChannelBackgroundWorker_DoWork);
                            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(PlayChannelBackgroundWorker_RunWorkerCompleted);
                            backgroundWorker.RunWorkerAsync(objs2);

                            // Each frame gets its own worker. The target frame's PlayChannel is
                            // only set when that worker completes, so until then the frame still
                            // counts as idle.
                            i += 1;
                        }
                    }
                }

                // The windows are switched as soon as the workers are queued, before any playback
                // has actually started or failed.
                parentWindow.Close();
                listWindow.Show();
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// drop event
        /// </summary>
        /// <param name="parameters">parameters</param>
        private void Drop(List<object> parameters)
        {
            // The drag data is checked in order: Channel, then Device, then PlayFrame. The first
            // type present decides the action, so data carrying both a channel and a device is
            // treated as a channel.
            DragEventArgs e = parameters[0] as DragEventArgs;

            Device device = e.Data.GetData(typeof(Device)) as Device;
            Channel channel = e.Data.GetData(typeof(Channel)) as Channel;
            PlayFrame playFrame = e.Data.GetData(typeof(PlayFrame)) as PlayFrame;

            // The worker argument is always this tile paired with the dropped channel. Dropping
            // the channel that is already playing here does nothing, because the IDs match.
            if (channel != null)
            {
                List<object> objs = new List<object>();
                objs.Add(this.MyPlayFrame);
                objs.Add(channel);

                // there is no playing channel in the play frame
                if (PlayChannel == null)
                {
                    BackgroundWorker backgroundWorker = new BackgroundWorker();
                    backgroundWorker.DoWork += new DoWorkEventHandler(PlayChannelBackgroundWorker_DoWork);
                    backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(PlayChannelBackgroundWorker_RunWorkerCompleted);
                    backgroundWorker.RunWorkerAsync(objs);
                }
                // there is some playing channel in play frame
                else
                {
                    // cover playing channel
                    if (channel.ID != PlayChannel.ID)
                    {
                        // Replacing a channel is a two-step chain.
                        // CoverPlayChannelBackgroundWorker_DoWork stops the current channel, and
                        // only after a successful stop does its completion handler start the
                        // dropped channel.
                        BackgroundWorker backgroundWorker = new BackgroundWorker();
                        backgroundWorker.DoWork += new DoWorkEventHandler(CoverPlayChannelBackgroundWorker_DoWork);
                        backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(CoverPlayChannelBackgroundWorker_RunWorkerCompleted);
                        backgroundWorker.RunWorkerAsync(objs);
                    }
                }
            }
            else if (device != null)
            {
                // Same as AutoPlayDeviceView without the window handling. The device's channels go
                // into idle tiles in PlayFrames order, and they start only when the drop target
                // itself is free.
                if (PlayChannel == null || PlayChannel.GetChannelPlayInfo(this.MyPlayFrame.Hwnd) == null)
                {
                    int i = 0;
                    foreach (PlayFrame playFrame2 in PlayFrames)
                    {
                        if (i < device.ChannelNumber)
                        {
                            PlayViewModel playViewModel = playFrame2.DataContext as PlayViewModel;

                            Channel channel2 = device.Channels[i];

                            // find the idle play frame which is not playing channel
                            if (playViewModel.PlayChannel == null)
                            {
                                List<object> objs = new List<object>();
                                objs.Add(playFrame2);
                                objs.Add(channel2);

                                BackgroundWorker backgroundWorker = new BackgroundWorker();
                                backgroundWorker.DoWork += new DoWorkEventHandler(PlayChannelBackgroundWorker_DoWork);
                                backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(PlayChannelBackgroundWorker_RunWorkerCompleted);
                                backgroundWorker.RunWorkerAsync(objs);

                                i += 1;
                            }
                        }
                    }
                }
            }
            else if (playFrame != null)
            {
                // A tile dropped on itself is ignored. Otherwise the two tiles trade grid cells
                // and spans, and then trade places in PlayFrames.
                if (playFrame != this.MyPlayFrame)
                {
                    PlayViewModel playViewModel = playFrame.DataContext as PlayViewModel;
                    PlayViewModel myPlayViewModel = this.MyPlayFrame.DataContext as PlayViewModel;

                    // The dragged tile's position is copied into locals before any property is
                    // written. Without this, the second set of assignments would read values the
                    // first set had already overwritten.
                    int rowInMainPlayFrame = playViewModel.RowInMainPlayFrame;
                    int columnInMainPlayFrame = playViewModel.ColumnInMainPlayFrame;
                    int rowSpanInMainPlayFrame = playViewModel.RowSpanInMainPlayFrame;
                    int columnSpanInMainPlayFrame = playViewModel.ColumnSpanInMainPlayFrame;

                    int myInMainRowPlayFrame = myPlayViewModel.RowInMainPlayFrame;
                    int myInMainColumnPlayFrame = myPlayViewModel.ColumnInMainPlayFrame;
                    int myInMainRowSpanPlayFrame = myPlayViewModel.RowSpanInMainPlayFrame;
                    int myInMainColumnSpanPlayFrame = myPlayViewModel.ColumnSpanInMainPlayFrame;

                    // swap position in main play frame
                    playViewModel.RowInMainPlayFrame = myInMainRowPlayFrame;
                    playViewModel.ColumnInMainPlayFrame = myInMainColumnPlayFrame;
                    playViewModel.RowSpanInMainPlayFrame = myInMainRowSpanPlayFrame;
                    playViewModel.ColumnSpanInMainPlayFrame = myInMainColumnSpanPlayFrame;

                    myPlayViewModel.RowInMainPlayFrame = rowInMainPlayFrame;
                    myPlayViewModel.ColumnInMainPlayFrame = columnInMainPlayFrame;
                    myPlayViewModel.RowSpanInMainPlayFrame = rowSpanInMainPlayFrame;
                    myPlayViewModel.ColumnSpanInMainPlayFrame = columnSpanInMainPlayFrame;

                    // The view models' fields only record positions. These Grid attached-property
                    // calls are what actually move the two controls.
                    Grid.SetRow(playFrame, myInMainRowPlayFrame);
                    Grid.SetColumn(playFrame, myInMainColumnPlayFrame);
                    Grid.SetRowSpan(playFrame, myInMainRowSpanPlayFrame);
                    Grid.SetColumnSpan(playFrame, myInMainColumnSpanPlayFrame);

                    Grid.SetRow(this.MyPlayFrame, rowInMainPlayFrame);
                    Grid.SetColumn(this.MyPlayFrame, columnInMainPlayFrame);
                    Grid.SetRowSpan(this.MyPlayFrame, rowSpanInMainPlayFrame);
                    Grid.SetColumnSpan(this.MyPlayFrame, columnSpanInMainPlayFrame);

                    // swap position in play frames
                    int indexDragged = PlayFrames.IndexOf(playFrame);
                    // If either frame were missing from PlayFrames, IndexOf would return -1 and
                    // the inserts below would go wrong. The swap relies on both frames being in
                    // the list.
                    int indexDropped = PlayFrames.IndexOf(this.MyPlayFrame);

                    // remove the two SurveillanceSystem.Controls.PlayFrame
                    PlayFrames.Remove(playFrame);
                    PlayFrames.Remove(this.MyPlayFrame);

                    // readd the two SurveillanceSystem.Controls.PlayFrame
                    if (indexDragged > indexDropped)
                    {
                        // Both frames are removed first, and the lower index is filled first so
                        // that the higher index is still valid. Example: [A,B,C,D] with D dropped
                        // on B (dragged 3, dropped 1): removing gives [A,C], inserting D at 1
                        // gives [A,D,C], inserting B at 3 gives [A,D,C,B].
                        PlayFrames.Insert(indexDropped, playFrame);
                        PlayFrames.Insert(indexDragged, this.MyPlayFrame);
                    }
                    else if (indexDragged < indexDropped)
                    {
                        // Mirror case, where the dragged tile comes earlier in the list. This tile
                        // is inserted at the lower index first, then the dragged tile at the
                        // higher index, so each ends up at the other's old index.
                        PlayFrames.Insert(indexDragged, this.MyPlayFrame);
                        PlayFrames.Insert(indexDropped, playFrame);
                    }
                }
            }
        }

        /// <summary>
        /// dragenter event
        /// </summary>
        /// <param name="parameters">parameters</param>
        private void DragEnter(List<object> parameters)
        {
            DragEventArgs e = parameters[0] as DragEventArgs;

            // Only Device or Channel data is shown with the Copy effect. Any other drag data,
            // including a PlayFrame, is shown with None.
            if (e.Data.GetDataPresent(typeof(Device)) || e.Data.GetDataPresent(typeof(Channel)))
            {
                e.Effects = DragDropEffects.Copy;
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }
        }

        /// <summary>
        /// mousedown event
        /// </summary>
        /// <param name="parameters">parameters</param>
        private void MouseDown(List<object> parameters)
        {
            // sender must be the WinForms panel that the video draws into. Its size and window
            // handle are needed for the zoom rectangle.
            System.Windows.Forms.Panel sender = parameters[0] as System.Windows.Forms.Panel;
            System.Windows.Forms.MouseEventArgs e = parameters[1] as System.Windows.Forms.MouseEventArgs;

            // The tile's parent must be the main Grid. Its row and column counts set the span used
            // when one tile fills the grid, and its DataContext is read as the MainPlayViewModel.
            Grid grid = this.MyPlayFrame.Parent as Grid;

            // get row count and column count of main play frame
            int rowCount = grid.RowDefinitions.Count;
            int columnCount = grid.ColumnDefinitions.Count;

            // A single left click selects and drags the tile when zoom is off. When zoom is on,
            // the same click starts drawing the zoom rectangle instead.
            if (e.Clicks == 1 && e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // DragDrop.DoDragDrop blocks until the drop ends, and it passes the frame itself
                // as the data. That is how Drop on another tile receives a PlayFrame to swap with.
                if (Pi == null || !Pi.IsMagnifying)
                {
                    // get the main play view model
                    MainPlayViewModel mainPlayViewModel = grid.DataContext as MainPlayViewModel;

                    // select the play frame
                    mainPlayViewModel.SelectedPlayFrame = this.MyPlayFrame;

                    // drag and drop
                    DragDrop.DoDragDrop(this.MyPlayFrame, this.MyPlayFrame, DragDropEffects.Move);
                }
                else
                {
                    // Resetting the rectangle to empty means a press and release without movement
                    // leaves width 0, and MouseUp then starts no zoom.
                    drawRectangle = new System.Drawing.Rectangle();
                    widthOfPanel = sender.Width;
                    heightOfPanel = sender.Height;

                    isMouseDown = true;

                    mouseDownPoint = new System.Drawing.Point(e.X, e.Y);

                    // get graphics using winfrom
                    graphics = System.Drawing.Graphics.FromHwnd(sender.Handle);

                    // register function of time
                    drawTimer.Tick += new EventHandler(DrawTimer_Tick);

                    // set time, every 10 milliseconds
                    drawTimer.Interval = 10;
                    // Each such mouse-down adds another Tick subscription before the timer starts.
                    // The timer runs until MouseUp stops it.
                    drawTimer.Start();
                }
            }
            else if (e.Clicks == 2 && e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // hide or show other play frame
                foreach (PlayFrame playFrame in grid.Children)
                {
                    if (playFrame != this.MyPlayFrame)
                    {
                        if (!IsSpan)
                        {
                            playFrame.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            playFrame.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        // IsSpan is read here before it is flipped after the loop, so every tile
                        // in the loop sees the same state. When not spanned, this tile's cell is
                        // saved first, then it is moved to cell 0,0 and stretched over all rows
                        // and columns while the others collapse.
                        if (!IsSpan)
                        {
                            rowInMainPlayFrame = Grid.GetRow(MyPlayFrame);
                            columnInMainPlayFrame = Grid.GetColumn(MyPlayFrame);

                            rowSpanInMainPlayFrame = Grid.GetRowSpan(MyPlayFrame);
                            columnSpanInMainPlayFrame = Grid.GetColumnSpan(MyPlayFrame);

                            // set play frame fill the main play frame
                            Grid.SetRow(MyPlayFrame, 0);
                            Grid.SetColumn(MyPlayFrame, 0);
                            // A grid with no row or column definitions reports a count of 0. Spans
                            // are left unchanged then, because a span must be at least 1.
                            if (rowCount > 0)
                            {
                                Grid.SetRowSpan(MyPlayFrame, rowCount);
                            }
                            if (columnCount > 0)
                            {
                                Grid.SetColumnSpan(MyPlayFrame, columnCount);
                            }
                        }
                        else
                        {
                            // Restores the cell saved when the tile was stretched. A saved span of
                            // 0, as in a field never filled, is skipped rather than passed to
                            // SetRowSpan or SetColumnSpan.
                            Grid.SetRow(MyPlayFrame, rowInMainPlayFrame);
                            Grid.SetColumn(MyPlayFrame, columnInMainPlayFrame);

                            if (rowSpanInMainPlayFrame > 0)
                            {
                                Grid.SetRowSpan(MyPlayFrame, rowSpanInMainPlayFrame);
                            }

                            if (columnSpanInMainPlayFrame > 0)
                            {
                                Grid.SetColumnSpan(MyPlayFrame, columnSpanInMainPlayFrame);
                            }
                        }
                    }
                }

                if (!IsSpan)
                {
                    IsSpan = true;
                }
                else
                {
                    IsSpan = false;
                }
            }
            else if (e.Clicks == 1 && e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // A right click while zoom is on acts as the zoom toggle: MagnifyOperation sees
                // IsMagnifying true and stops zooming. A right click otherwise may show the
                // exit-full-screen menu.
                if (Pi != null && Pi.IsMagnifying)
                {
                    MagnifyOperation(null);
                }
                else
                {
                    MainView mainView = null;
                    // Walks up the visual tree from the grid to the nearest MainView. If the root
                    // is reached first, the click is ignored.
                    DependencyObject obj = VisualTreeHelper.GetParent(grid);

                    // find the MainView
                    while (mainView == null)
                    {
                        if (obj == null)
                        {
                            return;
                        }

                        mainView = obj as MainView;
                        obj = VisualTreeHelper.GetParent(obj);
                    }

                    // get MainView's data context
                    MainViewModel mainViewModel = mainView.DataContext as MainViewModel;

                    // The menu is built only when MainViewModel.OtherVisibility is Collapsed. It
                    // is rebuilt and reattached to the grid on every such right click, and opened
                    // at once.
                    if (mainViewModel.OtherVisibility == Visibility.Collapsed)
                    {
                        MainPlayViewModel mainPlayViewModel = grid.DataContext as MainPlayViewModel;

                        ContextMenu contextMenu = new ContextMenu();
                        contextMenu.Style = Application.Current.FindResource("ContextMenuStyle") as Style;

                        MenuItem exitFullScreenMenuItem = new MenuItem();
                        exitFullScreenMenuItem.Header = (string)Application.Current.FindResource("String_ExitFullScreen");
                        // The menu item runs MainPlayViewModel's full-screen command directly, so
                        // no click handler is needed here.
                        exitFullScreenMenuItem.Command = mainPlayViewModel.MainPlayFrameFullScreenCommand;

                        contextMenu.Items.Add(exitFullScreenMenuItem);

                        grid.ContextMenu = contextMenu;
                        grid.ContextMenu.IsOpen = true;
                    }
                }
            }
        }

        /// <summary>
        /// Runs the same MainPlayFrameFullScreenCommand as the context menu item, with a null
        /// parameter.
        /// </summary>
        private void ExitFullScreenMenuItem_Click(object sender, EventArgs e)
        {
            Grid grid = this.MyPlayFrame.Parent as Grid;

            MainPlayViewModel mainPlayViewModel = grid.DataContext as MainPlayViewModel;

            mainPlayViewModel.MainPlayFrameFullScreenCommand.Execute(null);
        }

        /// <summary>
        /// mousemove event
        /// </summary>
        /// <param name="parameters">parameters</param>
        private void MouseMove(List<object> parameters)
        {
            // Only the event args at index 1 are used. Movement matters only between a magnify
            // mouse-down and mouse-up, because isMouseDown is true only then.
            System.Windows.Forms.MouseEventArgs e = parameters[1] as System.Windows.Forms.MouseEventArgs;

            if (isMouseDown)
            {
                mouseUpPoint = new System.Drawing.Point(e.X, e.Y);

                System.Drawing.Point startPoint = new System.Drawing.Point();
                int width = 0;
                int height = 0;

                // The four branches turn the two corners into a top-left start plus a positive
                // size, whichever way the mouse was dragged. If the current point matches the
                // start point on either axis, no branch applies: the rectangle becomes 0,0 with
                // size 0, and MouseUp then skips the zoom.
                if (mouseDownPoint.X < mouseUpPoint.X && mouseDownPoint.Y < mouseUpPoint.Y)
                {
                    startPoint = new System.Drawing.Point(mouseDownPoint.X, mouseDownPoint.Y);
                    width = mouseUpPoint.X - mouseDownPoint.X;
                    height = mouseUpPoint.Y - mouseDownPoint.Y;
                }
                else if (mouseDownPoint.X < mouseUpPoint.X && mouseDownPoint.Y > mouseUpPoint.Y)
                {
                    startPoint = new System.Drawing.Point(mouseDownPoint.X, mouseUpPoint.Y);
                    width = mouseUpPoint.X - mouseDownPoint.X;
                    height = mouseDownPoint.Y - mouseUpPoint.Y;
                }
                else if (mouseDownPoint.X > mouseUpPoint.X && mouseDownPoint.Y > mouseUpPoint.Y)
                {
                    startPoint = new System.Drawing.Point(mouseUpPoint.X, mouseUpPoint.Y);
                    width = mouseDownPoint.X - mouseUpPoint.X;
                    height = mouseDownPoint.Y - mouseUpPoint.Y;
                }
                else if (mouseDownPoint.X > mouseUpPoint.X && mouseDownPoint.Y < mouseUpPoint.Y)
                {
                    // Dragged left and down. Example: pressed at (100,80), now at (40,120): start
                    // (40,80), width 60, height 40.
                    startPoint = new System.Drawing.Point(mouseUpPoint.X, mouseDownPoint.Y);
                    width = mouseDownPoint.X - mouseUpPoint.X;
                    height = mouseUpPoint.Y - mouseDownPoint.Y;
                }

                // The rectangle is in panel pixels. Because mouse moves can report points outside
                // the panel, it may extend past the panel edges; MagnifyBackgroundWorker_DoWork
                // clamps it later.
                drawRectangle = new System.Drawing.Rectangle(startPoint, new System.Drawing.Size(width, height));
            }
        }

        /// <summary>
        /// mouseup event
        /// </summary>
        /// <param name="parameters">parameters</param>
        private void MouseUp(List<object> parameters)
        {
            // The args at index 1 are read but not used. Release only matters while zooming, and
            // then it ends the drag and its drawing.
            System.Windows.Forms.MouseEventArgs e = parameters[1] as System.Windows.Forms.MouseEventArgs;

            if (Pi != null && Pi.IsMagnifying)
            {
                isMouseDown = false;
                drawTimer.Stop();

                // An empty rectangle, from a click without movement or movement along one axis
                // only, starts no SDK zoom call.
                if (drawRectangle.Width != 0 && drawRectangle.Height != 0)
                {
                    BackgroundWorker backgroundWorker = new BackgroundWorker();
                    backgroundWorker.DoWork += new DoWorkEventHandler(MagnifyBackgroundWorker_DoWork);
                    backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(MagnifyBackgroundWorker_RunWorkerCompleted);
                    backgroundWorker.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// drawtimer tick event
        /// </summary>
        /// <param name="sender">senders</param>
        /// <param name="e">EventArgs</param>
        private void DrawTimer_Tick(object sender, EventArgs e)
        {
            // Runs on the UI thread every 10 ms while the drag lasts and outlines the current
            // rectangle in yellow on the panel. It depends on the graphics object taken at
            // mouse-down.
            graphics.DrawRectangle(System.Drawing.Pens.Yellow, drawRectangle);
        }

        /// <summary>
        /// Stop play event
        /// </summary>
        /// <param name="parameters">parameters</param>
        private void StopPlay(List<object> parameters)
        {
            // Nothing happens without play info. Pi.IsVideoRecordPlayingInfo decides whether the
            // tile shows a live channel or a played-back record, and this check repeats in every
            // operation below.
            if (Pi != null)
            {
                // playing channel
                if (!Pi.IsVideoRecordPlayingInfo)
                {
                    // The live channel is stopped in the background. Its state is cleared only if
                    // the SDK reports success, so a failed stop leaves the tile as it was.
                    if (PlayChannel != null)
                    {
                        BackgroundWorker backgroundWorker = new BackgroundWorker();
                        backgroundWorker.DoWork += new DoWorkEventHandler(StopPlayChannelBackgroundWorker_DoWork);
                        backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(StopPlayChannelBackgroundWorker_RunWorkerCompleted);
                        backgroundWorker.RunWorkerAsync();
                    }
                }
                // play video record 
                else
                {
                    if (PlayingVideoRecords != null && PlayingVideoRecords.Count > 0)
                    {
                        // For record playback this only raises the cancel flag. It does not call
                        // the SDK or clear Pi here.
                        IsAbsoluteCancelGetProgressBackgroundWorker = true;
                    }
                }
            }
        }

        /// <summary>
        /// Sound operation event
        /// </summary>
        /// <param name="parameters">parameters</param>
        private void SoundOperation(List<object> parameters)
        {
            // Toggles sound. The DoWork handler chooses open or close from Pi.IsSoundOpen, so this
            // method needs no direction.
            if (Pi != null)
            {
                // playing channel
                if (!Pi.IsVideoRecordPlayingInfo)
                {
                    if (PlayChannel != null)
                    {
                        BackgroundWorker backgroundWorker = new BackgroundWorker();
                        backgroundWorker.DoWork += new DoWorkEventHandler(RealTimeSoundOperationBackgroundWorker_DoWork);
                        backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RealTimeSoundOperationBackgroundWorker_RunWorkerCompleted);
                        backgroundWorker.RunWorkerAsync();
                    }
                }
                // play video record 
                else
                {
                    // Record playback acts only on the first entry of PlayingVideoRecords.
                    if (PlayingVideoRecords != null && PlayingVideoRecords.Count > 0)
                    {
                        BackgroundWorker backgroundWorker = new BackgroundWorker();
                        backgroundWorker.DoWork += new DoWorkEventHandler(VideoRecordSoundOperationBackgroundWorker_DoWork);
                        backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(VideoRecordSoundOperationBackgroundWorker_RunWorkerCompleted);
                        backgroundWorker.RunWorkerAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Screenshot operation event
        /// </summary>
        /// <param name="parameters">parameters</param>
        private void ScreenshotOperation(List<object> parameters)
        {
            // Screenshots change no bound state, so these workers have no completion handler, and
            // the SDK result is not checked.
            if (Pi != null)
            {
                // playing channel
                if (!Pi.IsVideoRecordPlayingInfo)
                {
                    if (PlayChannel != null)
                    {
                        // The live screenshot passes the current Pi and channel to SdkHelper.
                        BackgroundWorker backgroundWorker = new BackgroundWorker();
                        backgroundWorker.DoWork += new DoWorkEventHandler(RealTimeScreenshotOperationBackgroundWorker_DoWork);
                        backgroundWorker.RunWorkerAsync();
                    }
                }
                // play video record 
                else
                {
                    if (PlayingVideoRecords != null && PlayingVideoRecords.Count > 0)
                    {
                        BackgroundWorker backgroundWorker = new BackgroundWorker();
                        backgroundWorker.DoWork += new DoWorkEventHandler(VideoRecordScreenshotOperationBackgroundWorker_DoWork);
                        backgroundWorker.RunWorkerAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Video record operation
        /// </summary>
        /// <param name="parameters">parameters</param>
        private void VideoRecordOperation(List<object> parameters)
        {
            // Starts or stops recording of what is being played. The direction comes from
            // Pi.IsVideoRecording in the DoWork handler.
            if (Pi != null)
            {
                // playing channel
                if (!Pi.IsVideoRecordPlayingInfo)
                {
                    if (PlayChannel != null)
                    {
                        BackgroundWorker backgroundWorker = new BackgroundWorker();
                        backgroundWorker.DoWork += new DoWorkEventHandler(RealTimeVideoRecordOperationBackgroundWorker_DoWork);
                        backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RealTimeVideoRecordOperationBackgroundWorker_RunWorkerCompleted);
                        backgroundWorker.RunWorkerAsync();
                    }
                }
                // play video record 
                else
                {
                    if (PlayingVideoRecords != null && PlayingVideoRecords.Count > 0)
                    {
                        BackgroundWorker backgroundWorker = new BackgroundWorker();
                        backgroundWorker.DoWork += new DoWorkEventHandler(VideoRecordVideoRecordOperationBackgroundWorker_DoWork);
                        backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(VideoRecordVideoRecordOperationBackgroundWorker_RunWorkerCompleted);
                        backgroundWorker.RunWorkerAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Magnify operation
        /// </summary>
        /// <param name="parameters">parameters</param>
        private void MagnifyOperation(List<object> parameters)
        {
            // Turning zoom on only sets the flag. The zoom area itself is chosen later by the
            // mouse-down, move and up sequence. Turning it off goes through the SDK in the
            // background.
            if (Pi != null)
            {
                if (!Pi.IsMagnifying)
                {
                    Pi.IsMagnifying = true;

                    // Reassigning Pi raises PropertyChanged, so bindings notice the IsMagnifying
                    // change made inside the same object.
                    Pi = Pi;
                }
                else
                {
                    // This file never sets IsMagnifying back to false.
                    // StopMagnifyBackgroundWorker_RunWorkerCompleted only re-notifies Pi.
                    BackgroundWorker backgroundWorker = new BackgroundWorker();
                    backgroundWorker.DoWork += new DoWorkEventHandler(StopMagnifyBackgroundWorker_DoWork);
                    backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(StopMagnifyBackgroundWorker_RunWorkerCompleted);
                    backgroundWorker.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// Play channel background work event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">eventargs</param>
        private void PlayChannelBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The argument is a two-element list: the target PlayFrame, then the Channel. It may
            // name a frame other than this one, as in device drops and auto-play.
            List<object> objs = e.Argument as List<object>;

            PlayFrame playFrame = objs[0] as PlayFrame;
            Channel channel = objs[1] as Channel;

            bool result = false;

            // Playback is bound to the target frame's window handle, not to this view model's
            // frame.
            result = SdkHelper.PlayChannel(playFrame.Hwnd, channel);

            // The argument list is passed on as the result only on success. A null result tells
            // the completion handler to leave the target tile idle.
            if (result == true)
            {
                e.Result = objs;
            }
            else
            {
                e.Result = null;
            }
        }

        /// <summary>
        /// play channel backgroud work completed event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">eventargs</param>
        private void PlayChannelBackgroundWorker_RunWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
        {
            // BackgroundWorker raises this event on the context where RunWorkerAsync was called,
            // so bound properties are set on the UI thread when started from it.
            if (e.Result != null)
            {
                List<object> objs = e.Result as List<object>;
                PlayFrame playFrame = objs[0] as PlayFrame;
                Channel channel = objs[1] as Channel;

                // State goes to the target frame's own view model, which can be a different tile
                // from the one that handled the drop.
                PlayViewModel playViewModel = playFrame.DataContext as PlayViewModel;

                playViewModel.PlayChannel = channel;
                // Play info is looked up from the channel by the frame's handle, so one channel
                // can hold separate info for different tiles.
                playViewModel.Pi = channel.GetChannelPlayInfo(playFrame.Hwnd);
            }
        }

        /// <summary>
        /// Cover play channel backgroud work event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">eventargs</param>
        private void CoverPlayChannelBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Stops the channel that is currently playing, using this tile's Pi and PlayChannel as
            // they were when the worker ran.
            bool result = false;
            result = SdkHelper.StopPlayChannel(this.Pi, this.PlayChannel);

            if (result == true)
            {
                // On success, the original tile-and-channel list is passed through unchanged,
                // ready to start the dropped channel.
                e.Result = e.Argument;
            }
            else
            {
                e.Result = null;
            }
        }

        /// <summary>
        /// Cover play channel backgroud work completed event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">eventargs</param>
        private void CoverPlayChannelBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A failed stop (null result) keeps the old channel and ignores the drop. On success,
            // the tile is cleared before the new channel starts, so it reads as idle while the new
            // worker runs.
            if (e.Result != null)
            {
                PlayChannel = null;
                Pi = null;
                IsCruising = false;

                // This is started from the completion handler, so the new channel is requested
                // only after the old one has stopped.
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += new DoWorkEventHandler(PlayChannelBackgroundWorker_DoWork);
                backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(PlayChannelBackgroundWorker_RunWorkerCompleted);
                backgroundWorker.RunWorkerAsync(e.Result);
            }
        }

        /// <summary>
        /// Stop play channel backgroud work event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">eventargs</param>
        private void StopPlayChannelBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The boolean SDK result is passed as-is for the completion handler to check.
            bool result = false;
            result = SdkHelper.StopPlayChannel(this.Pi, this.PlayChannel);

            e.Result = result;
        }

        /// <summary>
        /// Stop play channel backgroud work completed event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">eventargs</param>
        private void StopPlayChannelBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // On success, the channel, play info and cruise flag are cleared. On failure, nothing
            // changes and the tile still shows the channel.
            bool result = (bool)e.Result;

            if (result == true)
            {
                PlayChannel = null;
                Pi = null;
                IsCruising = false;

                // Repaints the panel after stopping so the WinForms host is redrawn.
                RefreshPlayFrame();
            }
        }

        /// <summary>
        /// Real time sound operation backgroud work event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">eventargs</param>
        private void RealTimeSoundOperationBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Reads Pi in the worker, which is why SoundOperation checks Pi for null before
            // starting it.
            bool result = false;

            // Open or close is chosen from the current sound state. The completion handler only
            // re-notifies Pi, so the new state must come from the PlayingInfo itself.
            if (!Pi.IsSoundOpen)
            {
                result = SdkHelper.OpenRealTimePlayingSound(this.Pi, this.PlayChannel);
            }
            else
            {
                result = SdkHelper.CloseRealTimePlayingSound(this.Pi, this.PlayChannel);
            }

            e.Result = result;
        }

        /// <summary>
        /// Real time sound operation backgroud work completed event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">eventargs</param>
        private void RealTimeSoundOperationBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The UI is refreshed only on success. A false result leaves bindings as they were.
            bool result = (bool)e.Result;

            if (result == true)
            {
                Pi = Pi;
            }
        }

        /// <summary>
        /// Real time screenshot operation backgroud work event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">eventargs</param>
        private void RealTimeScreenshotOperationBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The return value is ignored; no completion handler is attached.
            SdkHelper.RealtimePlayingScreenshot(this.Pi, this.PlayChannel);
        }

        /// <summary>
        /// Real time video record operation backgroud work event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">eventargs</param>
        private void RealTimeVideoRecordOperationBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Chooses start or stop from Pi.IsVideoRecording, following the same toggle pattern as
            // sound.
            bool result = false;

            if (!Pi.IsVideoRecording)
            {
                result = SdkHelper.StartRealtmePlayingVideoRecording(this.Pi, this.PlayChannel);
            }
            else
            {
                result = SdkHelper.StopRealtmePlayingVideoRecording(this.Pi, this.PlayChannel);
            }

            e.Result = result;
        }

        /// <summary>
        /// Real time video record operation backgroud work completed event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">eventargs</param>
        private void RealTimeVideoRecordOperationBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            bool result = (bool)e.Result;

            if (result == true)
            {
                // Re-notifies Pi so that bindings show the changed recording state.
                Pi = Pi;
            }
        }

        /// <summary>
        /// Video record sound operation backgroud work event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">eventargs</param>
        private void VideoRecordSoundOperationBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Record playback sound is toggled for PlayingVideoRecords[0] only. SoundOperation
            // ensured that the collection was not empty when the worker was queued.
            bool result = false;

            if (!Pi.IsSoundOpen)
            {
                result = SdkHelper.OpenPlayingVideoRecordSound(PlayingVideoRecords[0]);
            }
            else
            {
                result = SdkHelper.ClosePlayingVideoRecordSound(PlayingVideoRecords[0]);
            }

            e.Result = result;
        }

        /// <summary>
        /// Video record sound operation backgroud work completed event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">eventargs</param>
        private void VideoRecordSoundOperationBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            bool result = (bool)e.Result;

            if (result == true)
            {
                // Re-notifies Pi after a successful toggle of record playback sound.
                Pi = Pi;
            }
        }

        /// <summary>
        /// Video record screenshot operation backgroud work event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">eventargs</param>
        private void VideoRecordScreenshotOperationBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Takes a screenshot of the first playing record; the result is not checked.
            SdkHelper.PlayingVideoRecordScreenshot(this.PlayingVideoRecords[0]);
        }

        /// <summary>
        /// Video record video record operation backgroud work event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">eventargs</param>
        private void VideoRecordVideoRecordOperationBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Chooses whether to start or stop recording the first playing record from
            // Pi.IsVideoRecording.
            bool result = false;

            if (!Pi.IsVideoRecording)
            {
                result = SdkHelper.StartPlayingVideoRecordVideoRecording(PlayingVideoRecords[0]);
            }
            else
            {
                result = SdkHelper.StopPlayingVideoRecordVideoRecording(PlayingVideoRecords[0]);
            }

            e.Result = result;
        }

        /// <summary>
        /// Video record voideo recorde operation backgroud work completed event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">eventargs</param>
        private void VideoRecordVideoRecordOperationBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            bool result = (bool)e.Result;

            if (result == true)
            {
                // Re-notifies Pi after a successful start or stop of recording a played-back
                // record.
                Pi = Pi;
            }
        }

        /// <summary>
        /// Magnify background work event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">eventargs</param>
        private void MagnifyBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Three branches (live channel, remote record, local record) repeat one routine. Each
            // fetches the video resolution into Pi, clamps drawRectangle to the panel and scales
            // it to video pixels. Only the resolution and zoom calls differ.
            if (!Pi.IsVideoRecordPlayingInfo)
            {
                if (PlayChannel != null)
                {
                    // This fills Pi.WidthOfResolution and Pi.HeightOfResolution, which the scaling
                    // below needs.
                    SdkHelper.GetResolution(Pi);

                    // adjust width and height
                    if (drawRectangle.X < 0)
                    {
                        drawRectangle.X = 0;
                    }

                    if (drawRectangle.Y < 0)
                    {
                        drawRectangle.Y = 0;
                    }

                    // Clamping keeps the rectangle inside the panel. Example: panel width 400 with
                    // X 350 and width 100 gives width 50.
                    if (drawRectangle.X + drawRectangle.Width > widthOfPanel)
                    {
                        drawRectangle.Width = widthOfPanel - drawRectangle.X;
                    }

                    if (drawRectangle.Y + drawRectangle.Height > heightOfPanel)
                    {
                        drawRectangle.Height = heightOfPanel - drawRectangle.Y;
                    }

                    // mouse point to play pictrue point
                    int x = (int)((float)drawRectangle.X / (float)widthOfPanel * Pi.WidthOfResolution);
                    // Each coordinate is divided by the panel size and then multiplied by the
                    // resolution, and the cast truncates. Example: panel 400x300, video 1920x1080,
                    // rectangle (100,75,200,150) gives x 480, y 270, width 960, height 540.
                    int y = (int)((float)drawRectangle.Y / (float)heightOfPanel * Pi.HeightOfResolution);
                    int width = (int)((float)drawRectangle.Width / (float)widthOfPanel * Pi.WidthOfResolution);
                    int height = (int)((float)drawRectangle.Height / (float)heightOfPanel * Pi.HeightOfResolution);

                    // the rectangle of magnified
                    Pi.MagnifyRectangle = new System.Drawing.Rectangle(x, y, width, height);

                    // The SDK is handed the rectangle in video pixels through Pi.MagnifyRectangle.
                    SdkHelper.Magnify(Pi);
                }
            }
            else
            {
                // Records are zoomed through the first entry of PlayingVideoRecords. With no
                // records, nothing happens.
                if (PlayingVideoRecords != null && PlayingVideoRecords.Count > 0)
                {
                    // Remote records use the same SDK calls as live channels: GetResolution and
                    // Magnify.
                    if (!PlayingVideoRecords[0].IsLocal)
                    {
                        SdkHelper.GetResolution(Pi);

                        // adjust width and height
                        if (drawRectangle.X < 0)
                        {
                            drawRectangle.X = 0;
                        }

                        if (drawRectangle.Y < 0)
                        {
                            drawRectangle.Y = 0;
                        }

                        if (drawRectangle.X + drawRectangle.Width > widthOfPanel)
                        {
                            drawRectangle.Width = widthOfPanel - drawRectangle.X;
                        }

                        if (drawRectangle.Y + drawRectangle.Height > heightOfPanel)
                        {
                            drawRectangle.Height = heightOfPanel - drawRectangle.Y;
                        }

                        // mouse point to play pictrue point
                        int x = (int)((float)drawRectangle.X / (float)widthOfPanel * Pi.WidthOfResolution);
                        int y = (int)((float)drawRectangle.Y / (float)heightOfPanel * Pi.HeightOfResolution);
                        int width = (int)((float)drawRectangle.Width / (float)widthOfPanel * Pi.WidthOfResolution);
                        int height = (int)((float)drawRectangle.Height / (float)heightOfPanel * Pi.HeightOfResolution);

                        // the rectangle of magnified
                        Pi.MagnifyRectangle = new System.Drawing.Rectangle(x, y, width, height);

                        SdkHelper.Magnify(Pi);
                    }
                    else
                    {
                        // Local records get their resolution from GetLocalResolution and zoom
                        // through LocalMagnify.
                        SdkHelper.GetLocalResolution(Pi);

                        // adjust width and height
                        if (drawRectangle.X < 0)
                        {
                            drawRectangle.X = 0;
                        }

                        if (drawRectangle.Y < 0)
                        {
                            drawRectangle.Y = 0;
                        }

                        if (drawRectangle.X + drawRectangle.Width > widthOfPanel)
                        {
                            drawRectangle.Width = widthOfPanel - drawRectangle.X;
                        }

                        if (drawRectangle.Y + drawRectangle.Height > heightOfPanel)
                        {
                            drawRectangle.Height = heightOfPanel - drawRectangle.Y;
                        }

                        // mouse point to play pictrue point
                        int x = (int)((float)drawRectangle.X / (float)widthOfPanel * Pi.WidthOfResolution);
                        int y = (int)((float)drawRectangle.Y / (float)heightOfPanel * Pi.HeightOfResolution);
                        int width = (int)((float)drawRectangle.Width / (float)widthOfPanel * Pi.WidthOfResolution);
                        int height = (int)((float)drawRectangle.Height / (float)heightOfPanel * Pi.HeightOfResolution);

                        // the rectangle of magnified
                        Pi.MagnifyRectangle = new System.Drawing.Rectangle(x, y, width, height);

                        SdkHelper.LocalMagnify(Pi);
                    }
                }
            }
        }

        /// <summary>
        /// Magnify backgroud work completed event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">eventargs</param>
        private void MagnifyBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs even if DoWork did nothing. It only re-notifies Pi so bindings see
            // Pi.MagnifyRectangle and any other change.
            Pi = Pi;
        }

        /// <summary>
        /// Stop magnify backgroud work event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">eventargs</param>
        private void StopMagnifyBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The stop call follows the same three-way split as the zoom: StopMagnify for a live
            // channel or remote record, StopLocalMagnify for a local record.
            if (!Pi.IsVideoRecordPlayingInfo)
            {
                if (PlayChannel != null)
                {
                    SdkHelper.StopMagnify(this.Pi);
                }
            }
            else
            {
                if (PlayingVideoRecords != null && PlayingVideoRecords.Count > 0)
                {
                    // The IsLocal flag of the first record must match the one used when zoom
                    // started, so that the matching stop call is made.
                    if (!PlayingVideoRecords[0].IsLocal)
                    {
                        SdkHelper.StopMagnify(this.Pi);
                    }
                    else
                    {
                        SdkHelper.StopLocalMagnify(this.Pi);
                    }
                }
            }
        }

        /// <summary>
        /// Stop magnify backgroud work completed event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">eventargs</param>
        private void StopMagnifyBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Re-notifies Pi after the stop call. Any reset of IsMagnifying has to happen inside
            // the PlayingInfo, because this handler does not change it.
            Pi = Pi;
        }
        #endregion
    }
}
