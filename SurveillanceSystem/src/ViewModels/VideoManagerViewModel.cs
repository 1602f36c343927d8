/*
 * Runs the video manager window: querying, playing back and downloading recordings on devices
 * through SdkHelper, and querying, deleting and viewing local recordings and pictures, and
 * converting them to AVI. Each slow SDK call runs on its own BackgroundWorker. Arguments travel as
 * a List<object> in a fixed index order and come back through e.Result, so the completed handlers,
 * which run on the UI thread, update the bound collections. Playback is organized per play frame:
 * each PlayViewModel keeps a queue, PlayingVideoRecords, whose first entry is the one playing, and
 * the completed handler pops it and starts the next. PlayFrameVideoRecords mirrors which record is
 * live in each frame, and the view must set MPVM before any playback command runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using SurveillanceSystem.Commands;
using SurveillanceSystem.Controls;
using SurveillanceSystem.Helper;
using SurveillanceSystem.Models;
using SurveillanceSystem.Types;
using SurveillanceSystem.Views;

namespace SurveillanceSystem.ViewModels
{
    /// <summary>
    /// 录像管理窗口的ViewModel：查询、回放和下载设备上的录像，查询、删除、查看本地录像和图片，
    /// 并把本地录像转换为AVI
    /// </summary>
    internal class VideoManagerViewModel : ViewModelBase
    {
        #region Data Members
        /// <summary>
        /// 登录用户
        /// </summary>
        private User loginUser;
        private ApplicationColorPlan currColorPlan;
        private ObservableCollection<Device> devices;

        /// <summary>
        /// 窗口中播放框的ViewModel，由视图在加载XAML之后设置
        /// </summary>
        private MainPlayViewModel mpvm;
        /// <summary>
        /// Index into MPVM.PlayFrames. By-file records and local recordings are queued into this
        /// frame, and by-time playback starts from it.
        /// </summary>
        private int selectedPlayFrameIndex;

        /// <summary>
        /// 每个播放框正在播放的录像，按播放框在PlayFrames中的序号存放，没有播放时为null
        /// </summary>
        private ObservableCollection<VideoRecord> playFrameVideoRecords;

        private Device selectedDevice;
        private Channel selectedChannel;
        /// <summary>
        /// When IsQueryAsFile is true it takes precedence over IsQueryAsTime in the query worker.
        /// When both are false, the query returns an empty list.
        /// </summary>
        private bool isMultiChannel;
        private bool isQueryAsFile;
        private bool isQueryAsTime;
        private ObservableCollection<VideoRecordType> videoRecordTypes;
        private VideoRecordType selectedVideoRecordType;
        private DateTime startDate;
        private DateTime endDate;
        private ObservableCollection<VideoRecord> videoRecords;
        private DateTime downloadStartDate;
        private DateTime downloadEndDate;
        private ObservableCollection<VideoRecord> downloadVideoRecords;

        /// <summary>
        /// 最近一次下载的编号，每开始一个下载加1
        /// </summary>
        private int downloadNo;

        private Device selectedLocalDevice;
        private Channel selectedLocalChannel;
        private DateTime localStartDate;
        private DateTime localEndDate;
        private ObservableCollection<LocalFileType> localFileTypes;
        private LocalFileType selectedLocalFileType;
        private VideoRecordType selectedLocalVideoRecordType;
        private ObservableCollection<LocalFile> localFiles;
        private ObservableCollection<LocalFile> linkageVideos;
        /// <summary>
        /// Rows are indexed by LocalFile.TransAVINo, and nothing here removes rows, so those
        /// indexes stay valid.
        /// </summary>
        private ObservableCollection<LocalMpgFiles> transAviFiles;

        /// <summary>
        /// 停止转换AVI的标记，正在转换的文件和排队的文件都会停止
        /// </summary>
        private bool isStopTransAvi;

        /// <summary>
        /// Each command field is filled lazily by its property getter on first access and then
        /// reused.
        /// </summary>
        private ICommand queryVideoRecordCommand;
        private ICommand playVideoRecordCommand;
        private ICommand downloadVideoRecordCommand;
        private ICommand downloadVideoRecordAsTimeCommand;
        private ICommand stopDownloadVideoRecordCommand;
        private ICommand previewMouseLeftButtonDownOnCellCommand;
        private ICommand pauseOrContinuePlayVideoRecordCommand;
        private ICommand stopPlayVideoRecordCommand;
        private ICommand fastForwardVideoRecordCommand;
        private ICommand slowForwardVideoRecordCommand;
        private ICommand soundOperationCommand;
        private ICommand screenshotOperationCommand;
        private ICommand videoRecordOperationCommand;
        private ICommand setPlayingVideoRecordProgressCommand;
        private ICommand queryLocalFileCommand;
        private ICommand playLocalFileCommand;
        private ICommand deleteLocalFileCommand;
        private ICommand openPictureViewerCommand;
        private ICommand startTransAviCommand;
        private ICommand stopTransAviCommand;
        private ICommand windowClosingCommand;
        #endregion

        #region Public Properties
        /// <summary>
        /// 当前配色方案
        /// </summary>
        public ApplicationColorPlan CurrColorPlan { get { return currColorPlan; } set { currColorPlan = value; OnPropertyChanged("CurrColorPlan"); } }

        /// <summary>
        /// 主界面设备树中的设备
        /// </summary>
        public ObservableCollection<Device> Devices { get { return devices; } set { devices = value; OnPropertyChanged("Devices"); } }

        /// <summary>
        /// 窗口中播放框的ViewModel
        /// </summary>
        public MainPlayViewModel MPVM { get { return mpvm; } set { mpvm = value; } }

        /// <summary>
        /// 选中的播放框在PlayFrames中的序号，由MainPlayViewModel在选中播放框时设置
        /// </summary>
        public int SelectedPlayFrameIndex { get { return selectedPlayFrameIndex; } set { selectedPlayFrameIndex = value; OnPropertyChanged("SelectedPlayFrameIndex"); } }

        /// <summary>
        /// 每个播放框正在播放的录像，播放框下面的控制面板绑定它
        /// </summary>
        public ObservableCollection<VideoRecord> PlayFrameVideoRecords { get { return playFrameVideoRecords; } set { playFrameVideoRecords = value; OnPropertyChanged("PlayFrameVideoRecords"); } }

        /// <summary>
        /// 远程录像：选中的设备
        /// </summary>
        public Device SelectedDevice { get { return selectedDevice; } set { selectedDevice = value; OnPropertyChanged("SelectedDevice"); } }

        /// <summary>
        /// 远程录像：选中的通道
        /// </summary>
        public Channel SelectedChannel { get { return selectedChannel; } set { selectedChannel = value; OnPropertyChanged("SelectedChannel"); } }

        /// <summary>
        /// 远程录像：是否查询多个通道
        /// </summary>
        public bool IsMultiChannel { get { return isMultiChannel; } set { isMultiChannel = value; OnPropertyChanged("IsMultiChannel"); } }

        /// <summary>
        /// 远程录像：是否按文件查询
        /// </summary>
        public bool IsQueryAsFile { get { return isQueryAsFile; } set { isQueryAsFile = value; OnPropertyChanged("IsQueryAsFile"); } }

        /// <summary>
        /// 远程录像：是否按时间查询
        /// </summary>
        public bool IsQueryAsTime { get { return isQueryAsTime; } set { isQueryAsTime = value; OnPropertyChanged("IsQueryAsTime"); } }

        /// <summary>
        /// 可选的录像类型
        /// </summary>
        public ObservableCollection<VideoRecordType> VideoRecordTypes { get { return videoRecordTypes; } set { videoRecordTypes = value; OnPropertyChanged("VideoRecordTypes"); } }

        /// <summary>
        /// 远程录像：选中的录像类型
        /// </summary>
        public VideoRecordType SelectedVideoRecordType { get { return selectedVideoRecordType; } set { selectedVideoRecordType = value; OnPropertyChanged("SelectedVideoRecordType"); } }

        /// <summary>
        /// 远程录像：查询的开始日期
        /// </summary>
        public DateTime StartDate { get { return startDate; } set { startDate = value; OnPropertyChanged("StartDate"); } }

        /// <summary>
        /// 远程录像：查询的结束日期
        /// </summary>
        public DateTime EndDate { get { return endDate; } set { endDate = value; OnPropertyChanged("EndDate"); } }

        /// <summary>
        /// 远程录像：查询到的录像
        /// </summary>
        public ObservableCollection<VideoRecord> VideoRecords { get { return videoRecords; } set { videoRecords = value; OnPropertyChanged("VideoRecords"); } }

        /// <summary>
        /// 按时间下载的开始日期
        /// </summary>
        public DateTime DownloadStartDate { get { return downloadStartDate; } set { downloadStartDate = value; OnPropertyChanged("DownloadStartDate"); } }

        /// <summary>
        /// 按时间下载的结束日期
        /// </summary>
        public DateTime DownloadEndDate { get { return downloadEndDate; } set { downloadEndDate = value; OnPropertyChanged("DownloadEndDate"); } }

        /// <summary>
        /// 正在下载的录像
        /// </summary>
        public ObservableCollection<VideoRecord> DownloadVideoRecords { get { return downloadVideoRecords; } set { downloadVideoRecords = value; OnPropertyChanged("DownloadVideoRecords"); } }

        /// <summary>
        /// 本地录像：选中的设备
        /// </summary>
        public Device SelectedLocalDevice { get { return selectedLocalDevice; } set { selectedLocalDevice = value; OnPropertyChanged("SelectedLocalDevice"); } }

        /// <summary>
        /// 本地录像：选中的通道
        /// </summary>
        public Channel SelectedLocalChannel { get { return selectedLocalChannel; } set { selectedLocalChannel = value; OnPropertyChanged("SelectedLocalChannel"); } }

        /// <summary>
        /// 本地录像：查询的开始日期
        /// </summary>
        public DateTime LocalStartDate { get { return localStartDate; } set { localStartDate = value; OnPropertyChanged("LocalStartDate"); } }

        /// <summary>
        /// 本地录像：查询的结束日期
        /// </summary>
        public DateTime LocalEndDate { get { return localEndDate; } set { localEndDate = value; OnPropertyChanged("LocalEndDate"); } }

        /// <summary>
        /// 可选的本地文件类型
        /// </summary>
        public ObservableCollection<LocalFileType> LocalFileTypes { get { return localFileTypes; } set { localFileTypes = value; OnPropertyChanged("LocalFileTypes"); } }

        /// <summary>
        /// 本地录像：选中的文件类型
        /// </summary>
        public LocalFileType SelectedLocalFileType { get { return selectedLocalFileType; } set { selectedLocalFileType = value; OnPropertyChanged("SelectedLocalFileType"); } }

        /// <summary>
        /// 本地录像：选中的录像类型
        /// </summary>
        public VideoRecordType SelectedLocalVideoRecordType { get { return selectedLocalVideoRecordType; } set { selectedLocalVideoRecordType = value; OnPropertyChanged("SelectedLocalVideoRecordType"); } }

        /// <summary>
        /// 查询到的本地录像或图片
        /// </summary>
        public ObservableCollection<LocalFile> LocalFiles { get { return localFiles; } set { localFiles = value; OnPropertyChanged("LocalFiles"); } }

        /// <summary>
        /// 查询到的报警联动录像
        /// </summary>
        public ObservableCollection<LocalFile> LinkageVideos { get { return linkageVideos; } set { linkageVideos = value; OnPropertyChanged("LinkageVideos"); } }

        /// <summary>
        /// 转换AVI的文件及其进度
        /// </summary>
        public ObservableCollection<LocalMpgFiles> TransAviFiles { get { return transAviFiles; } set { transAviFiles = value; OnPropertyChanged("TransAviFiles"); } }
        #endregion

        #region Commands
        /// <summary>
        /// 查询远程录像：[0]开始时间的WindowsFormsHost，[1]结束时间的WindowsFormsHost，[2]多通道列表的SelectedItems
        /// </summary>
        public ICommand QueryVideoRecordCommand { get { if (queryVideoRecordCommand == null) { queryVideoRecordCommand = new DelegateCommand<List<object>>(QueryVideoRecord); } return queryVideoRecordCommand; } }

        /// <summary>
        /// 回放勾选的远程录像
        /// </summary>
        public ICommand PlayVideoRecordCommand { get { if (playVideoRecordCommand == null) { playVideoRecordCommand = new DelegateCommand(PlayVideoRecord); } return playVideoRecordCommand; } }

        /// <summary>
        /// 下载勾选的远程录像
        /// </summary>
        public ICommand DownloadVideoRecordCommand { get { if (downloadVideoRecordCommand == null) { downloadVideoRecordCommand = new DelegateCommand(DownloadVideoRecord); } return downloadVideoRecordCommand; } }

        /// <summary>
        /// 按时间下载选中通道的录像：[0]开始时间的WindowsFormsHost，[1]结束时间的WindowsFormsHost
        /// </summary>
        public ICommand DownloadVideoRecordAsTimeCommand { get { if (downloadVideoRecordAsTimeCommand == null) { downloadVideoRecordAsTimeCommand = new DelegateCommand<List<object>>(DownloadVideoRecordAsTime); } return downloadVideoRecordAsTimeCommand; } }

        /// <summary>
        /// 停止勾选了取消下载的下载
        /// </summary>
        public ICommand StopDownloadVideoRecordCommand { get { if (stopDownloadVideoRecordCommand == null) { stopDownloadVideoRecordCommand = new DelegateCommand(StopDownloadVideoRecord); } return stopDownloadVideoRecordCommand; } }

        /// <summary>
        /// 表格单元格的鼠标左键按下：[0]DataGridCell，[1]MouseButtonEventArgs
        /// </summary>
        public ICommand PreviewMouseLeftButtonDownOnCellCommand { get { if (previewMouseLeftButtonDownOnCellCommand == null) { previewMouseLeftButtonDownOnCellCommand = new DelegateCommand<List<object>>(PreviewMouseLeftButtonDownOnCell); } return previewMouseLeftButtonDownOnCellCommand; } }

        /// <summary>
        /// 暂停或继续播放：[0]播放框序号
        /// </summary>
        public ICommand PauseOrContinuePlayVideoRecordCommand { get { if (pauseOrContinuePlayVideoRecordCommand == null) { pauseOrContinuePlayVideoRecordCommand = new DelegateCommand<List<object>>(PauseOrContinuePlayVideoRecord); } return pauseOrContinuePlayVideoRecordCommand; } }

        /// <summary>
        /// 停止播放：[0]播放框序号
        /// </summary>
        public ICommand StopPlayVideoRecordCommand { get { if (stopPlayVideoRecordCommand == null) { stopPlayVideoRecordCommand = new DelegateCommand<List<object>>(StopPlayVideoRecord); } return stopPlayVideoRecordCommand; } }

        /// <summary>
        /// 快放：[0]播放框序号
        /// </summary>
        public ICommand FastForwardVideoRecordCommand { get { if (fastForwardVideoRecordCommand == null) { fastForwardVideoRecordCommand = new DelegateCommand<List<object>>(FastForwardVideoRecord); } return fastForwardVideoRecordCommand; } }

        /// <summary>
        /// 慢放：[0]播放框序号
        /// </summary>
        public ICommand SlowForwardVideoRecordCommand { get { if (slowForwardVideoRecordCommand == null) { slowForwardVideoRecordCommand = new DelegateCommand<List<object>>(SlowForwardVideoRecord); } return slowForwardVideoRecordCommand; } }

        /// <summary>
        /// 打开或关闭声音：[0]播放框序号
        /// </summary>
        public ICommand SoundOperationCommand { get { if (soundOperationCommand == null) { soundOperationCommand = new DelegateCommand<List<object>>(SoundOperation); } return soundOperationCommand; } }

        /// <summary>
        /// 截图：[0]播放框序号
        /// </summary>
        public ICommand ScreenshotOperationCommand { get { if (screenshotOperationCommand == null) { screenshotOperationCommand = new DelegateCommand<List<object>>(ScreenshotOperation); } return screenshotOperationCommand; } }

        /// <summary>
        /// 开始或停止录制：[0]播放框序号
        /// </summary>
        public ICommand VideoRecordOperationCommand { get { if (videoRecordOperationCommand == null) { videoRecordOperationCommand = new DelegateCommand<List<object>>(VideoRecordOperation); } return videoRecordOperationCommand; } }

        /// <summary>
        /// 拖动进度条后设置播放进度：[0]MouseButtonEventArgs，[1]播放框序号
        /// </summary>
        public ICommand SetPlayingVideoRecordProgressCommand { get { if (setPlayingVideoRecordProgressCommand == null) { setPlayingVideoRecordProgressCommand = new DelegateCommand<List<object>>(SetPlayingVideoRecordProgress); } return setPlayingVideoRecordProgressCommand; } }

        /// <summary>
        /// 查询本地文件：[0]开始时间的WindowsFormsHost，[1]结束时间的WindowsFormsHost
        /// </summary>
        public ICommand QueryLocalFileCommand { get { if (queryLocalFileCommand == null) { queryLocalFileCommand = new DelegateCommand<List<object>>(QueryLocalFile); } return queryLocalFileCommand; } }

        /// <summary>
        /// 回放勾选的本地录像
        /// </summary>
        public ICommand PlayLocalFileCommand { get { if (playLocalFileCommand == null) { playLocalFileCommand = new DelegateCommand(PlayLocalFile); } return playLocalFileCommand; } }

        /// <summary>
        /// 删除勾选的本地文件
        /// </summary>
        public ICommand DeleteLocalFileCommand { get { if (deleteLocalFileCommand == null) { deleteLocalFileCommand = new DelegateCommand(DeleteLocalFile); } return deleteLocalFileCommand; } }

        /// <summary>
        /// 用图片查看窗口打开勾选的图片
        /// </summary>
        public ICommand OpenPictureViewerCommand { get { if (openPictureViewerCommand == null) { openPictureViewerCommand = new DelegateCommand(OpenPictureViewer); } return openPictureViewerCommand; } }

        /// <summary>
        /// 把勾选的本地录像转换为AVI
        /// </summary>
        public ICommand StartTransAviCommand { get { if (startTransAviCommand == null) { startTransAviCommand = new DelegateCommand(StartTransAvi); } return startTransAviCommand; } }

        /// <summary>
        /// 停止转换AVI
        /// </summary>
        public ICommand StopTransAviCommand { get { if (stopTransAviCommand == null) { stopTransAviCommand = new DelegateCommand(StopTransAvi); } return stopTransAviCommand; } }

        /// <summary>
        /// 窗口关闭：[0]CancelEventArgs
        /// </summary>
        public ICommand WindowClosingCommand { get { if (windowClosingCommand == null) { windowClosingCommand = new DelegateCommand<List<object>>(WindowClosing); } return windowClosingCommand; } }
        #endregion

        #region Constructor
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="loginUser">登录用户</param>
        /// <param name="devices">主界面设备树中的设备</param>
        /// <param name="channel">从通道的回放菜单打开时为该通道，从主菜单打开时为null</param>
        public VideoManagerViewModel(User loginUser, ObservableCollection<Device> devices, Channel channel)
        {
            this.loginUser = loginUser;
            // Unlike the other windows, the color plan here comes straight from the passed-in
            // user's FaceStyleNo.
            CurrColorPlan = new ApplicationColorPlan((int)loginUser.FaceStyleNo);
            Devices = devices;
            // MPVM stays null until the view assigns it. Every method that reaches into play
            // frames (GetPlayViewModel, PlayVideoRecord, WindowClosing and the play worker
            // handlers) needs it set first.
            MPVM = null;
            // The first play frame starts as the selected one.
            SelectedPlayFrameIndex = 0;

            // MainPlayViewModel总是创建8 x 8个播放框，每个播放框占一个位置
            PlayFrameVideoRecords = new ObservableCollection<VideoRecord>();
            // A null slot means the frame is idle. The play worker's ProgressChanged and
            // RunWorkerCompleted handlers write into the slot at the frame's position, and
            // ControlPlayingVideoRecord reads it.
            for (int i = 0; i < 64; i++)
            {
                PlayFrameVideoRecords.Add(null);
            }

            // The order here is the order shown in the record type drop-down.
            VideoRecordTypes = new ObservableCollection<VideoRecordType>();
            VideoRecordTypes.Add(VideoRecordType.All);
            VideoRecordTypes.Add(VideoRecordType.Normal);
            VideoRecordTypes.Add(VideoRecordType.Alarm);

            LocalFileTypes = new ObservableCollection<LocalFileType>();
            LocalFileTypes.Add(LocalFileType.VideoRecord);
            LocalFileTypes.Add(LocalFileType.Picture);

            // 从通道的回放菜单打开时，两个页面都选中该通道
            if (channel != null)
            {
                // The channel's Parent is its device, so the device and channel selections on the
                // remote page and the local page start consistent.
                SelectedDevice = channel.Parent;
                SelectedChannel = channel;
                SelectedLocalDevice = channel.Parent;
                SelectedLocalChannel = channel;
            }

            IsMultiChannel = false;
            // Querying by file is the default mode.
            IsQueryAsFile = true;
            IsQueryAsTime = false;
            SelectedVideoRecordType = VideoRecordType.All;
            SelectedLocalFileType = LocalFileType.VideoRecord;
            SelectedLocalVideoRecordType = VideoRecordType.All;

            // 日期默认为今天，时间由视图中的时间控件给出
            StartDate = DateTime.Today;
            // Only the date part of these is used; GetDateTime takes the time of day from the
            // WinForms pickers.
            EndDate = DateTime.Today;
            DownloadStartDate = DateTime.Today;
            DownloadEndDate = DateTime.Today;
            LocalStartDate = DateTime.Today;
            LocalEndDate = DateTime.Today;

            VideoRecords = new ObservableCollection<VideoRecord>();
            DownloadVideoRecords = new ObservableCollection<VideoRecord>();
            // The first StartDownloadVideoRecord raises this to 1 before using it.
            downloadNo = 0;
            LocalFiles = new ObservableCollection<LocalFile>();
            LinkageVideos = new ObservableCollection<LocalFile>();
            TransAviFiles = new ObservableCollection<LocalMpgFiles>();
            // The stop flag starts cleared so the first conversion batch runs.
            isStopTransAvi = false;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// 把日期和WinForms时间控件的时间组合成查询用的时间
        /// </summary>
        /// <param name="date">日期</param>
        /// <param name="windowsFormsHost">承载DateTimePicker的WindowsFormsHost</param>
        private static DateTime GetDateTime(DateTime date, object windowsFormsHost)
        {
            // The parameter must be a WindowsFormsHost whose Child is a DateTimePicker, as the
            // command parameter lists in the view supply.
            System.Windows.Forms.DateTimePicker dateTimePicker = (windowsFormsHost as WindowsFormsHost).Child as System.Windows.Forms.DateTimePicker;
            // The result combines the date of the first value with the picker's time of day. For
            // example, a StartDate of some day at midnight and a picker showing 08:30:00 give that
            // day at 08:30:00. Any time part in the first value is dropped by .Date.
            return date.Date + dateTimePicker.Value.TimeOfDay;
        }

        /// <summary>
        /// 取得序号对应的播放框的ViewModel
        /// </summary>
        /// <param name="index">播放框在PlayFrames中的序号</param>
        private PlayViewModel GetPlayViewModel(int index)
        {
            // The index is a position in MPVM.PlayFrames, the same numbering used by
            // PlayFrameVideoRecords and SelectedPlayFrameIndex.
            return MPVM.PlayFrames[index].DataContext as PlayViewModel;
        }

        /// <summary>
        /// 把录像加入播放框的播放列表，播放框空闲时立即开始播放
        /// </summary>
        /// <param name="index">播放框序号</param>
        /// <param name="videoRecord">要播放的录像</param>
        private void AddVideoRecordToPlayFrame(int index, VideoRecord videoRecord)
        {
            PlayViewModel pvm = GetPlayViewModel(index);
            // A null queue marks an idle frame. The play worker's completed handler sets it back
            // to null once the queue runs empty.
            if (pvm.PlayingVideoRecords == null)
            {
                pvm.PlayingVideoRecords = new ObservableCollection<VideoRecord>();
                pvm.PlayingVideoRecords.Add(videoRecord);
                // A worker is started only when the queue is created here. When a queue already
                // exists, its running worker's completed handler picks up the new entry later.
                StartPlayVideoRecordBackgroundWorker(pvm);
            }
            else
            {
                // 正在播放的录像总在列表的第一个，新加的录像排在后面依次播放
                pvm.PlayingVideoRecords.Add(videoRecord);
            }
        }

        /// <summary>
        /// 开始播放播放列表中的第一个录像
        /// </summary>
        /// <param name="pvm">播放框的ViewModel</param>
        private void StartPlayVideoRecordBackgroundWorker(PlayViewModel pvm)
        {
            // Index 0 holds the view model and index 1 the head of the queue. DoWork hands this
            // same list on to ProgressChanged and RunWorkerCompleted.
            List<object> objs = new List<object>();
            objs.Add(pvm);
            objs.Add(pvm.PlayingVideoRecords[0]);

            BackgroundWorker bw = new BackgroundWorker();
            // Progress is reported only once, to tell the UI thread that the SDK has started
            // playing.
            bw.WorkerReportsProgress = true;
            bw.DoWork += PlayVideoRecordBackgroundWorker_DoWork;
            bw.ProgressChanged += PlayVideoRecordBackgroundWorker_ProgressChanged;
            bw.RunWorkerCompleted += PlayVideoRecordBackgroundWorker_RunWorkerCompleted;
            bw.RunWorkerAsync(objs);
        }

        /// <summary>
        /// 在后台对播放框正在播放的录像执行一个控制操作（暂停、继续、快放、慢放、设置进度）
        /// </summary>
        /// <param name="index">播放框序号</param>
        /// <param name="control">SdkHelper中的控制方法</param>
        private void ControlPlayingVideoRecord(int index, Func<VideoRecord, bool> control)
        {
            // The record is looked up by frame index, and an empty slot means nothing is playing
            // there, so the control request is dropped.
            VideoRecord vr = PlayFrameVideoRecords[index];
            if (vr != null)
            {
                List<object> objs = new List<object>();
                objs.Add(index);
                objs.Add(vr);
                // The SDK method travels as a delegate, so one pair of worker handlers serves
                // pause, continue, fast, slow and seek.
                objs.Add(control);

                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += ControlPlayingVideoRecordBackgroundWorker_DoWork;
                bw.RunWorkerCompleted += ControlPlayingVideoRecordBackgroundWorker_RunWorkerCompleted;
                bw.RunWorkerAsync(objs);
            }
        }

        /// <summary>
        /// 开始下载录像，并加入下载列表
        /// </summary>
        /// <param name="videoRecord">要下载的录像</param>
        private void StartDownloadVideoRecord(VideoRecord videoRecord)
        {
            // The counter is raised before it is assigned, so the first download is numbered 1,
            // the next 2, and so on.
            downloadNo += 1;
            videoRecord.DownloadNo = downloadNo;
            // The cancel tick box is cleared because the record may come from a list row that
            // still carries an old value.
            videoRecord.IsCancelDownloadChecked = false;
            // The row is added before the worker starts so it appears at once. The worker's
            // completed handler removes it again.
            DownloadVideoRecords.Add(videoRecord);

            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += DownloadVideoRecordBackgroundWorker_DoWork;
            bw.RunWorkerCompleted += DownloadVideoRecordBackgroundWorker_RunWorkerCompleted;
            // The record itself is the worker argument, and it comes back as e.Result so the
            // completed handler can remove it by reference.
            bw.RunWorkerAsync(videoRecord);
        }

        /// <summary>
        /// 本地录像和联动录像中勾选的某类文件
        /// </summary>
        /// <param name="localFileType">文件类型</param>
        private ObservableCollection<LocalFile> GetCheckedLocalFiles(LocalFileType localFileType)
        {
            ObservableCollection<LocalFile> checkedLocalFiles = new ObservableCollection<LocalFile>();
            // Checked files from the main result list come first, followed by checked linkage
            // recordings.
            foreach (LocalFile lf in LocalFiles)
            {
                if (lf.IsChecked && lf.Type == localFileType)
                {
                    checkedLocalFiles.Add(lf);
                }
            }
            foreach (LocalFile lf in LinkageVideos)
            {
                if (lf.IsChecked && lf.Type == localFileType)
                {
                    checkedLocalFiles.Add(lf);
                }
            }
            return checkedLocalFiles;
        }
        #endregion

        #region Command Methods
        /// <summary>
        /// 查询远程录像。多通道时查询列表中选中的通道，否则查询选中的通道；按卡号查询没有对应的SDK调用，查询结果为空
        /// </summary>
        private void QueryVideoRecord(List<object> parameters)
        {
            // This collects the channels to query: the multi-select list's items in multi-channel
            // mode, otherwise the single selected channel.
            ObservableCollection<Channel> channels = new ObservableCollection<Channel>();
            if (IsMultiChannel)
            {
                // parameters[2] is the multi-select list's SelectedItems, and every item in it
                // must be a Channel.
                foreach (Channel channel in parameters[2] as IList)
                {
                    channels.Add(channel);
                }
            }
            else if (SelectedChannel != null)
            {
                channels.Add(SelectedChannel);
            }

            // A device is required in both modes, even when channels came from the multi-select
            // list.
            if (SelectedDevice == null)
            {
                MessageBox.Show((string)Application.Current.FindResource("String_PleaseSelectDevicePeriod"));
                return;
            }
            if (channels.Count == 0)
            {
                MessageBox.Show((string)Application.Current.FindResource("String_PleaseSelectChannelPeriod"));
                return;
            }

            // The order must match the indexes read in the DoWork handler: 0 device, 1 channels, 2
            // start, 3 end, 4 by-file flag, 5 by-time flag, 6 record type.
            List<object> objs = new List<object>();
            objs.Add(SelectedDevice);
            objs.Add(channels);
            // The picker times are read here on the UI thread, before the worker starts, because
            // the pickers are WinForms controls.
            objs.Add(GetDateTime(StartDate, parameters[0]));
            objs.Add(GetDateTime(EndDate, parameters[1]));
            objs.Add(IsQueryAsFile);
            objs.Add(IsQueryAsTime);
            objs.Add(SelectedVideoRecordType);

            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += QueryVideoRecordBackgroundWorker_DoWork;
            bw.RunWorkerCompleted += QueryVideoRecordBackgroundWorker_RunWorkerCompleted;
            bw.RunWorkerAsync(objs);
        }

        /// <summary>
        /// 回放勾选的远程录像。按文件的录像依次在选中的播放框中播放；按时间的录像从选中的播放框起每个通道占一个播放框同时播放
        /// </summary>
        private void PlayVideoRecord()
        {
            // By-time records are spread over frames starting from the selected one, while by-file
            // records all share the selected frame.
            int asTimeIndex = SelectedPlayFrameIndex;
            foreach (VideoRecord vr in VideoRecords)
            {
                if (vr.IsChecked)
                {
                    // 播放的是副本，查询结果被清空或重新查询时不影响正在播放的录像
                    if (!vr.IsQueryAsTime)
                    {
                        // All checked by-file records join the selected frame's queue and play one
                        // after another there.
                        AddVideoRecordToPlayFrame(SelectedPlayFrameIndex, new VideoRecord(vr));
                    }
                    else
                    {
                        AddVideoRecordToPlayFrame(asTimeIndex, new VideoRecord(vr));
                        // The index wraps at the number of frames currently in MainGrid. For
                        // example, with frame 2 selected, 4 frames shown and 3 checked by-time
                        // records, they go to frames 2, 3 and 0.
                        asTimeIndex = (asTimeIndex + 1) % MPVM.MainGrid.Children.Count;
                    }
                }
            }
        }

        /// <summary>
        /// 下载勾选的远程录像
        /// </summary>
        private void DownloadVideoRecord()
        {
            foreach (VideoRecord vr in VideoRecords)
            {
                if (vr.IsChecked)
                {
                    // A copy is downloaded, so re-querying or changing the list row does not touch
                    // the download entry or its DownloadNo.
                    StartDownloadVideoRecord(new VideoRecord(vr));
                }
            }
        }

        /// <summary>
        /// 按时间下载选中通道的录像
        /// </summary>
        private void DownloadVideoRecordAsTime(List<object> parameters)
        {
            if (SelectedDevice == null)
            {
                MessageBox.Show((string)Application.Current.FindResource("String_PleaseSelectDevicePeriod"));
                return;
            }
            if (SelectedChannel == null)
            {
                MessageBox.Show((string)Application.Current.FindResource("String_PleaseSelectChannelPeriod"));
                return;
            }

            // Start and end come from the download-page dates combined with their own pair of
            // pickers.
            DateTime start = GetDateTime(DownloadStartDate, parameters[0]);
            DateTime end = GetDateTime(DownloadEndDate, parameters[1]);
            // The by-time download is built directly from the chosen range, SelectedDevice,
            // SelectedChannel and the login user, with no query needed first, and it then goes
            // through the same download path as checked records.
            VideoRecord vr = new VideoRecord(0, start, end, -1, string.Empty, VideoRecordType.All, SelectedDevice, true, null, SelectedChannel, loginUser);
            StartDownloadVideoRecord(vr);
        }

        /// <summary>
        /// 停止勾选了取消下载的下载，已下载的部分移到本地录像文件夹
        /// </summary>
        private void StopDownloadVideoRecord()
        {
            foreach (VideoRecord vr in DownloadVideoRecords)
            {
                // A DownloadHandle of -1 means the download has already ended, so only live,
                // ticked downloads are stopped.
                if (vr.IsCancelDownloadChecked && vr.DownloadHandle != -1)
                {
                    BackgroundWorker bw = new BackgroundWorker();
                    bw.DoWork += StopDownloadVideoRecordBackgroundWorker_DoWork;
                    // This worker has no completed handler. The download worker's loop notices the
                    // handle going back to -1, and its own completed handler removes the row.
                    bw.RunWorkerAsync(vr);
                }
            }
        }

        /// <summary>
        /// 双击选中播放框播放列表中的录像时，跳到该录像播放
        /// </summary>
        private void PreviewMouseLeftButtonDownOnCell(List<object> parameters)
        {
            DataGridCell dataGridCell = parameters[0] as DataGridCell;
            MouseButtonEventArgs e = parameters[1] as MouseButtonEventArgs;
            // The grid being clicked shows the selected frame's queue, so the match is searched in
            // that frame's PlayingVideoRecords.
            PlayViewModel pvm = GetPlayViewModel(SelectedPlayFrameIndex);

            // Only double clicks count, and only while the selected frame has a queue.
            if (e.ClickCount == 2 && pvm.PlayingVideoRecords != null)
            {
                VideoRecord vr = dataGridCell.DataContext as VideoRecord;
                for (int i = 0; i < pvm.PlayingVideoRecords.Count; i++)
                {
                    // 远程录像与它的副本相等；本地录像的MyObject是对应的本地文件
                    if ((vr != null && pvm.PlayingVideoRecords[i] == vr) || pvm.PlayingVideoRecords[i].MyObject == dataGridCell.DataContext)
                    {
                        // A jump takes three steps: the index of the target, the jump flag, and
                        // the cancel flag that ends the current progress loop within a second. The
                        // completed handler then trims the queue so the target is first.
                        // Double-clicking the entry that is playing (index 0) restarts it.
                        pvm.SelectedInPlayVideoRecordListIndex = i;
                        pvm.IsSelectedPlayVideoRecordList = true;
                        pvm.IsCancelGetProgressBackgroundWorker = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 暂停或继续播放
        /// </summary>
        private void PauseOrContinuePlayVideoRecord(List<object> parameters)
        {
            // Convert.ToInt32 accepts the frame index whether the view passes it as a number or as
            // a string.
            int index = Convert.ToInt32(parameters[0]);
            VideoRecord vr = PlayFrameVideoRecords[index];
            // A null Pi means the frame's record has not started or has already stopped, so there
            // is nothing to pause.
            if (vr != null && vr.Pi != null)
            {
                // The choice follows the player's current IsPause, so the same button toggles
                // between pause and continue.
                if (vr.Pi.IsPause)
                {
                    ControlPlayingVideoRecord(index, SdkHelper.ContinuePlayVideoRecord);
                }
                else
                {
                    ControlPlayingVideoRecord(index, SdkHelper.PauseVideoRecord);
                }
            }
        }

        /// <summary>
        /// 停止播放框的播放，播放列表中剩下的录像也不再播放
        /// </summary>
        private void StopPlayVideoRecord(List<object> parameters)
        {
            // Stopping is handed to the frame's own StopPlayCommand instead of going through
            // ControlPlayingVideoRecord.
            GetPlayViewModel(Convert.ToInt32(parameters[0])).StopPlayCommand.Execute(null);
        }

        /// <summary>
        /// 快放
        /// </summary>
        private void FastForwardVideoRecord(List<object> parameters)
        {
            // Fast and slow play go through the background control path, and the completed handler
            // refreshes the speed shown.
            ControlPlayingVideoRecord(Convert.ToInt32(parameters[0]), SdkHelper.FastForwardVideoRecord);
        }

        /// <summary>
        /// 慢放
        /// </summary>
        private void SlowForwardVideoRecord(List<object> parameters)
        {
            ControlPlayingVideoRecord(Convert.ToInt32(parameters[0]), SdkHelper.SlowForwardVideoRecord);
        }

        /// <summary>
        /// 打开或关闭声音，由播放框回放录像的分支完成
        /// </summary>
        private void SoundOperation(List<object> parameters)
        {
            // Sound, screenshot and recording are handed to the frame's own commands.
            GetPlayViewModel(Convert.ToInt32(parameters[0])).SoundOperationCommand.Execute(null);
        }

        /// <summary>
        /// 截图，由播放框回放录像的分支完成
        /// </summary>
        private void ScreenshotOperation(List<object> parameters)
        {
            GetPlayViewModel(Convert.ToInt32(parameters[0])).ScreenshotOperationCommand.Execute(null);
        }

        /// <summary>
        /// 开始或停止录制，由播放框回放录像的分支完成
        /// </summary>
        private void VideoRecordOperation(List<object> parameters)
        {
            GetPlayViewModel(Convert.ToInt32(parameters[0])).VideoRecordOperationCommand.Execute(null);
        }

        /// <summary>
        /// 进度条已把PlayedSeconds改为拖动到的位置，按它设置播放进度
        /// </summary>
        private void SetPlayingVideoRecordProgress(List<object> parameters)
        {
            // Here the frame index is at [1], because [0] holds the mouse event arguments.
            ControlPlayingVideoRecord(Convert.ToInt32(parameters[1]), SdkHelper.SetPlayingVideoRecordProgress);
        }

        /// <summary>
        /// 查询本地录像或图片；查询录像时同时查询该通道报警的联动录像
        /// </summary>
        private void QueryLocalFile(List<object> parameters)
        {
            // The local page has its own device and channel selections, separate from the remote
            // page.
            if (SelectedLocalDevice == null)
            {
                MessageBox.Show((string)Application.Current.FindResource("String_PleaseSelectDevicePeriod"));
                return;
            }
            if (SelectedLocalChannel == null)
            {
                MessageBox.Show((string)Application.Current.FindResource("String_PleaseSelectChannelPeriod"));
                return;
            }

            // The order must match the DoWork indexes: 0 device, 1 channel, 2 start, 3 end, 4
            // record type, 5 file type.
            List<object> objs = new List<object>();
            objs.Add(SelectedLocalDevice);
            objs.Add(SelectedLocalChannel);
            objs.Add(GetDateTime(LocalStartDate, parameters[0]));
            objs.Add(GetDateTime(LocalEndDate, parameters[1]));
            objs.Add(SelectedLocalVideoRecordType);
            objs.Add(SelectedLocalFileType);

            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += QueryLocalFileBackgroundWorker_DoWork;
            bw.RunWorkerCompleted += QueryLocalFileBackgroundWorker_RunWorkerCompleted;
            bw.RunWorkerAsync(objs);
        }

        /// <summary>
        /// 在选中的播放框中依次播放勾选的本地录像
        /// </summary>
        private void PlayLocalFile()
        {
            // Only checked video files are taken. Pictures in the same lists are ignored here.
            foreach (LocalFile lf in GetCheckedLocalFiles(LocalFileType.VideoRecord))
            {
                // A file whose Pi is set is already playing in some frame, so it is not queued
                // again while it is live.
                if (lf.Pi == null)
                {
                    // 本地录像的Name是文件路径，MyObject记下对应的本地文件
                    VideoRecord vr = new VideoRecord(lf.No, lf.StartTime, lf.EndTime, lf.Size, lf.Path, lf.CorrespondingVideoRecordType, null, false, null, null, loginUser);
                    // With IsLocal set, the play loop always reads progress from the SDK and never
                    // takes the branch that counts played seconds.
                    vr.IsLocal = true;
                    // Through MyObject, the play worker handlers can set and clear lf.Pi, and a
                    // double click on the local file's row can be matched to this queue entry.
                    vr.MyObject = lf;
                    // All checked local recordings go to the selected frame and play in list
                    // order.
                    AddVideoRecordToPlayFrame(SelectedPlayFrameIndex, vr);
                }
            }
        }

        /// <summary>
        /// 删除勾选的本地文件，正在转换AVI的文件不删除
        /// </summary>
        private void DeleteLocalFile()
        {
            ObservableCollection<LocalFile> deleteLocalFiles = new ObservableCollection<LocalFile>();
            foreach (LocalFile lf in GetCheckedLocalFiles(LocalFileType.VideoRecord))
            {
                // A TransAVINo of -1 means the file is not being converted, so files in a running
                // conversion are left out.
                if (lf.TransAVINo == -1)
                {
                    deleteLocalFiles.Add(lf);
                }
            }
            // Checked pictures are always included, since they are never converted.
            foreach (LocalFile lf in GetCheckedLocalFiles(LocalFileType.Picture))
            {
                deleteLocalFiles.Add(lf);
            }

            // When nothing qualifies, no confirmation is shown at all.
            if (deleteLocalFiles.Count > 0)
            {
                string toolTip = (string)Application.Current.FindResource("String_SureToDeleteQuestionMark");
                string title = (string)Application.Current.FindResource("String_Tips");
                if (MessageBox.Show(toolTip, title, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    SdkHelper.DeleteLocalFiles(deleteLocalFiles);

                    // 删除成功的文件Path被清空，从列表中移除
                    foreach (LocalFile lf in deleteLocalFiles)
                    {
                        // An empty Path is how SdkHelper.DeleteLocalFiles marks a file it removed,
                        // so files it failed to delete stay in the lists.
                        if (lf.Path == string.Empty)
                        {
                            LocalFiles.Remove(lf);
                            // The file is removed from both lists. ObservableCollection.Remove
                            // just returns false for the list that does not hold it.
                            LinkageVideos.Remove(lf);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 用图片查看窗口打开勾选的图片
        /// </summary>
        private void OpenPictureViewer()
        {
            ObservableCollection<LocalFile> pictures = GetCheckedLocalFiles(LocalFileType.Picture);
            if (pictures.Count > 0)
            {
                PictureViewerView pictureViewerView = new PictureViewerView(new PictureViewerViewModel(pictures));
                // ShowDialog is modal, so this command does not return until the picture viewer is
                // closed.
                pictureViewerView.ShowDialog();
            }
        }

        /// <summary>
        /// 把勾选的本地录像依次转换为同一文件夹下同名的AVI文件
        /// </summary>
        private void StartTransAvi()
        {
            ObservableCollection<LocalFile> transLocalFiles = new ObservableCollection<LocalFile>();
            foreach (LocalFile lf in GetCheckedLocalFiles(LocalFileType.VideoRecord))
            {
                if (lf.TransAVINo == -1)
                {
                    // The AVI goes next to the source with only the extension changed: for
                    // example, a file ending in rec\a.mpg becomes rec\a.avi.
                    lf.NewFilePath = System.IO.Path.ChangeExtension(lf.Path, ".avi");
                    // The display name is the text after the last backslash. When there is no
                    // backslash, LastIndexOf gives -1, and the +1 makes it the whole path.
                    lf.LfName = lf.Path.Substring(lf.Path.LastIndexOf(@"\") + 1);
                    lf.TransPercent = 0;
                    // TransAVINo是转换列表中的序号，不为-1时文件正在转换，不能删除
                    lf.TransAVINo = TransAviFiles.Count;
                    // The row's size is read from the file system now, on the UI thread, before
                    // the worker starts.
                    TransAviFiles.Add(new LocalMpgFiles((lf.TransAVINo + 1).ToString(), lf.LfName, 0, string.Empty, new System.IO.FileInfo(lf.Path).Length));
                    transLocalFiles.Add(lf);
                }
            }

            // The worker is started only if at least one file was newly queued. Files already
            // converting were skipped above.
            if (transLocalFiles.Count > 0)
            {
                // The flag is cleared before each new batch. It is a single field shared by every
                // running conversion worker.
                isStopTransAvi = false;
                BackgroundWorker bw = new BackgroundWorker();
                bw.WorkerReportsProgress = true;
                bw.DoWork += TransAviBackgroundWorker_DoWork;
                bw.ProgressChanged += TransAviBackgroundWorker_ProgressChanged;
                bw.RunWorkerCompleted += TransAviBackgroundWorker_RunWorkerCompleted;
                // The whole batch goes to one worker, which converts the files one after another.
                bw.RunWorkerAsync(transLocalFiles);
            }
        }

        /// <summary>
        /// 停止转换AVI
        /// </summary>
        private void StopTransAvi()
        {
            // The worker checks this flag between half-second polls and before each file. The
            // current file stops at its next check, and the files after it are not started.
            isStopTransAvi = true;
        }

        /// <summary>
        /// 窗口关闭时停止所有播放框的播放
        /// </summary>
        private void WindowClosing(List<object> parameters)
        {
            // Every frame that has a queue gets the absolute cancel flag. Its progress loop ends
            // within a second, and the completed handler clears the queue so nothing further
            // plays.
            foreach (PlayFrame pf in MPVM.PlayFrames)
            {
                PlayViewModel pvm = pf.DataContext as PlayViewModel;
                if (pvm.PlayingVideoRecords != null)
                {
                    pvm.IsAbsoluteCancelGetProgressBackgroundWorker = true;
                }
            }
        }
        #endregion

        #region Background Work
        /// <summary>
        /// 查询远程录像。按时间查询多个通道时，结果按有录像的通道拆成每个通道一条
        /// </summary>
        private void QueryVideoRecordBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The indexes follow the order built in QueryVideoRecord.
            List<object> objs = e.Argument as List<object>;
            Device device = objs[0] as Device;
            ObservableCollection<Channel> channels = objs[1] as ObservableCollection<Channel>;
            DateTime startTime = (DateTime)objs[2];
            DateTime endTime = (DateTime)objs[3];
            bool isQueryAsFile = (bool)objs[4];
            bool isQueryAsTime = (bool)objs[5];
            VideoRecordType videoRecordType = (VideoRecordType)objs[6];

            ObservableCollection<VideoRecord> result = new ObservableCollection<VideoRecord>();
            // By-file querying asks the SDK once per channel.
            if (isQueryAsFile)
            {
                foreach (Channel channel in channels)
                {
                    foreach (VideoRecord vr in SdkHelper.QueryVideoRecordAsFile(loginUser, device, channel, startTime, endTime, videoRecordType))
                    {
                        // 每个通道的查询结果都从1编号，合并后重新编号
                        vr.No = result.Count + 1;
                        result.Add(vr);
                    }
                }
            }
            else if (isQueryAsTime)
            {
                // By-time querying passes all channels to the SDK in a single call.
                foreach (VideoRecord vr in SdkHelper.QueryVideoRecordAsTime(loginUser, device, channels, startTime, endTime))
                {
                    // A record tied to one channel is kept as it is, including the No it came
                    // with.
                    if (vr.CorrespondingChannel != null)
                    {
                        result.Add(vr);
                    }
                    else
                    {
                        // A record covering several channels is split into one copy per channel,
                        // each numbered by its position in the result. For example, a record for
                        // two channels arriving at an empty result becomes No 1 and No 2.
                        foreach (Channel channel in vr.CorrespondingChannels)
                        {
                            VideoRecord channelVideoRecord = new VideoRecord(vr);
                            channelVideoRecord.No = result.Count + 1;
                            channelVideoRecord.CorrespondingChannel = channel;
                            result.Add(channelVideoRecord);
                        }
                    }
                }
            }
            // When both mode flags are false, the result stays empty.
            e.Result = result;
        }

        private void QueryVideoRecordBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The new list replaces the old one, so any earlier tick marks are dropped.
            VideoRecords = e.Result as ObservableCollection<VideoRecord>;
        }

        /// <summary>
        /// 播放一个录像，每秒更新一次已播放秒数，直到播放完或被停止、被跳过
        /// </summary>
        private void PlayVideoRecordBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> objs = e.Argument as List<object>;
            // The indexes follow the list built in StartPlayVideoRecordBackgroundWorker.
            PlayViewModel pvm = objs[0] as PlayViewModel;
            VideoRecord vr = objs[1] as VideoRecord;
            // e.Result is set first so the completed handler gets the frame and the record even if
            // the SDK fails to start playing.
            e.Result = objs;

            // The jump flag left over from a previous double click is cleared here. Without this,
            // the new record's loop would end at once.
            pvm.IsCancelGetProgressBackgroundWorker = false;
            bool ret = false;
            // The SDK call is chosen by the record's query mode, and the video is drawn into the
            // frame's window handle.
            if (vr.IsQueryAsTime)
            {
                ret = SdkHelper.PlayVideoRecordAsTime(vr, pvm.Hwnd);
            }
            else
            {
                ret = SdkHelper.PlayVideoRecordAsFile(vr, pvm.Hwnd);
            }

            // If playing fails to start, no progress is reported, so the frame never shows this
            // record. The completed handler still pops it and goes on to the next one.
            if (ret)
            {
                (sender as BackgroundWorker).ReportProgress(0, objs);

                // The loop ends at 100 percent, on the absolute cancel (window closing), or on the
                // jump cancel (double click in the list).
                int progress = 0;
                while (progress < 100 && !pvm.IsAbsoluteCancelGetProgressBackgroundWorker && !pvm.IsCancelGetProgressBackgroundWorker)
                {
                    // Progress is polled once a second.
                    System.Threading.Thread.Sleep(1000);
                    // 大华的远程回放没有进度查询，进度由已播放秒数推算，所以已播放秒数按播放速度累加
                    if (!vr.IsLocal && vr.Pi.Manufacturers == Manufacturers.DAHUA)
                    {
                        if (!vr.Pi.IsPause)
                        {
                            // Played seconds grow by the play speed once per second. At speed 2,
                            // for example, each tick adds 2 seconds, and a paused player adds
                            // nothing.
                            vr.PlayedSeconds += vr.Pi.PlaySpeed;
                        }
                        progress = SdkHelper.GetPlayingVideoRecordProgress(vr);
                    }
                    else
                    {
                        progress = SdkHelper.GetPlayingVideoRecordProgress(vr);
                        // -1 means the SDK gave no progress. PlayedSeconds keeps its last value,
                        // and the loop goes on because -1 is below 100.
                        if (progress != -1)
                        {
                            // For example, a record of 600 seconds at 25 percent shows 150 played
                            // seconds.
                            vr.PlayedSeconds = vr.TotalSeconds * progress / 100;
                        }
                    }
                }

                // Playback is stopped in every case after the loop, whether the record finished or
                // was cancelled.
                SdkHelper.StopPlayVideoRecord(vr);
            }
        }

        /// <summary>
        /// 录像开始播放后，播放框和控制面板显示它
        /// </summary>
        private void PlayVideoRecordBackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            List<object> objs = e.UserState as List<object>;
            PlayViewModel pvm = objs[0] as PlayViewModel;
            VideoRecord vr = objs[1] as VideoRecord;

            // This runs on the UI thread. Giving the frame the player info makes it show this
            // record.
            pvm.Pi = vr.Pi;
            LocalFile lf = vr.MyObject as LocalFile;
            if (lf != null)
            {
                // 正在播放的本地文件不能删除
                lf.Pi = vr.Pi;
            }
            // The slot is found by the frame's position in PlayFrames. The control panel binds to
            // it, and ControlPlayingVideoRecord reads it.
            PlayFrameVideoRecords[MPVM.PlayFrames.IndexOf(pvm.MyPlayFrame)] = vr;
        }

        /// <summary>
        /// 一个录像播放结束后，按停止、跳转或顺序决定播放列表中下一个播放的录像
        /// </summary>
        private void PlayVideoRecordBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            List<object> objs = e.Result as List<object>;
            PlayViewModel pvm = objs[0] as PlayViewModel;
            VideoRecord vr = objs[1] as VideoRecord;

            // The live state of the finished record is cleared before the next entry is chosen, so
            // the frame and its slot briefly show nothing.
            pvm.Pi = null;
            LocalFile lf = vr.MyObject as LocalFile;
            if (lf != null)
            {
                lf.Pi = null;
            }
            PlayFrameVideoRecords[MPVM.PlayFrames.IndexOf(pvm.MyPlayFrame)] = null;

            // An absolute cancel empties the whole queue, and the flag is cleared for the frame's
            // next use.
            if (pvm.IsAbsoluteCancelGetProgressBackgroundWorker)
            {
                pvm.PlayingVideoRecords.Clear();
                pvm.IsAbsoluteCancelGetProgressBackgroundWorker = false;
            }
            else if (pvm.IsSelectedPlayVideoRecordList)
            {
                // 移除选中录像之前的录像，选中的录像成为列表的第一个
                for (int i = 0; i < pvm.SelectedInPlayVideoRecordListIndex; i++)
                {
                    // The entries before the chosen one are removed. For example, with a queue of
                    // A, B, C, D and C double-clicked (index 2), A and B are removed and C plays
                    // next.
                    pvm.PlayingVideoRecords.RemoveAt(0);
                }
                pvm.IsSelectedPlayVideoRecordList = false;
                pvm.SelectedInPlayVideoRecordListIndex = -1;
            }
            else
            {
                // The normal case drops the finished head of the queue.
                pvm.PlayingVideoRecords.RemoveAt(0);
            }

            if (pvm.PlayingVideoRecords.Count > 0)
            {
                StartPlayVideoRecordBackgroundWorker(pvm);
            }
            else
            {
                // A null queue marks the frame as idle, so the next AddVideoRecordToPlayFrame
                // starts a fresh worker.
                pvm.PlayingVideoRecords = null;
            }
        }

        private void ControlPlayingVideoRecordBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> objs = e.Argument as List<object>;
            VideoRecord vr = objs[1] as VideoRecord;
            Func<VideoRecord, bool> control = objs[2] as Func<VideoRecord, bool>;
            e.Result = objs;

            // 播放可能已经结束
            if (vr.Pi != null)
            {
                // The SDK's bool result is ignored. The completed handler just shows whatever
                // state Pi now holds.
                control(vr);
            }
        }

        /// <summary>
        /// 刷新控制面板和播放框，显示新的暂停状态和播放速度
        /// </summary>
        private void ControlPlayingVideoRecordBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            List<object> objs = e.Result as List<object>;
            // Index 0 holds the frame number that ControlPlayingVideoRecord put there.
            int index = (int)objs[0];

            // Writing the slot back to itself raises a Replace change on the collection, so the
            // control panel bound to it re-reads the pause state and speed.
            PlayFrameVideoRecords[index] = PlayFrameVideoRecords[index];
            PlayViewModel pvm = GetPlayViewModel(index);
            pvm.Pi = pvm.Pi;
        }

        /// <summary>
        /// 下载录像，每秒获取一次进度，下载完成后停止下载，文件移到本地录像文件夹
        /// </summary>
        private void DownloadVideoRecordBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            VideoRecord vr = e.Argument as VideoRecord;
            e.Result = vr;

            // If starting the download fails, the worker ends at once and the completed handler
            // removes the row.
            if (SdkHelper.DownloadVideoRecord(vr))
            {
                // 用户停止下载或下载完成后，DownloadHandle恢复为-1
                while (vr.DownloadHandle != -1)
                {
                    System.Threading.Thread.Sleep(1000);
                    // The download is stopped only when the progress query succeeds and reports at
                    // least 100. Stopping it sets the handle back to -1 and ends the loop.
                    if (SdkHelper.GetDownloadingVideoRecordProgress(vr) && vr.DownloadProgress >= 100)
                    {
                        SdkHelper.StopDownloadVideoRecord(vr);
                    }
                }
            }
        }

        private void DownloadVideoRecordBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The row is removed by reference, the same object the worker received.
            DownloadVideoRecords.Remove(e.Result as VideoRecord);
        }

        private void StopDownloadVideoRecordBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs off the UI thread. Removing the row is left to the download worker's completed
            // handler.
            SdkHelper.StopDownloadVideoRecord(e.Argument as VideoRecord);
        }

        private void QueryLocalFileBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> objs = e.Argument as List<object>;
            Device device = objs[0] as Device;
            Channel channel = objs[1] as Channel;
            DateTime startTime = (DateTime)objs[2];
            DateTime endTime = (DateTime)objs[3];
            VideoRecordType videoRecordType = (VideoRecordType)objs[4];
            LocalFileType localFileType = (LocalFileType)objs[5];

            List<object> result = new List<object>();
            // result[0] holds the local files, and result[1] the linkage recordings, filled below.
            result.Add(SdkHelper.QueryLocalFile(loginUser, device, channel, startTime, endTime, videoRecordType, localFileType));

            if (localFileType == LocalFileType.VideoRecord)
            {
                // Linkage recordings are searched for these four alarm types on the chosen channel
                // over the same time range.
                List<AlarmType> alarmTypes = new List<AlarmType>();
                alarmTypes.Add(AlarmType.DynamicDetection);
                alarmTypes.Add(AlarmType.VideoLoss);
                alarmTypes.Add(AlarmType.VideoShading);
                alarmTypes.Add(AlarmType.OutsideAlarm);
                result.Add(SdkHelper.QueryLinkageVideo(loginUser, device, channel, null, null, null, startTime, endTime, alarmTypes));
            }
            else
            {
                // A picture query still puts an empty list at [1], so the linkage list is cleared
                // instead of keeping stale rows.
                result.Add(new ObservableCollection<LocalFile>());
            }
            e.Result = result;
        }

        private void QueryLocalFileBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            List<object> result = e.Result as List<object>;
            // Both lists are replaced, and any earlier tick marks go with them.
            LocalFiles = result[0] as ObservableCollection<LocalFile>;
            LinkageVideos = result[1] as ObservableCollection<LocalFile>;
        }

        /// <summary>
        /// 依次转换文件，每半秒获取一次进度，转换完成或被停止后停止转换
        /// </summary>
        private void TransAviBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            ObservableCollection<LocalFile> transLocalFiles = e.Argument as ObservableCollection<LocalFile>;
            e.Result = transLocalFiles;

            foreach (LocalFile lf in transLocalFiles)
            {
                // The stop flag is checked before each file, so once it is set the rest of the
                // batch is skipped. A file the SDK fails to start is also skipped, and the worker
                // goes on with the next.
                if (!isStopTransAvi && SdkHelper.StartTransAVI(lf))
                {
                    // A negative TransPercent ends the loop as well as reaching 100 or a stop
                    // request.
                    while (lf.TransPercent >= 0 && lf.TransPercent < 100 && !isStopTransAvi)
                    {
                        // Progress is polled every half second and reported to the UI thread with
                        // the file as state.
                        System.Threading.Thread.Sleep(500);
                        SdkHelper.GetTransAviPercent(lf);
                        (sender as BackgroundWorker).ReportProgress(lf.TransPercent, lf);
                    }
                    // Conversion is stopped after the loop in every case, whether it finished, was
                    // stopped, or gave a negative percent.
                    SdkHelper.StopTransAvi(lf);
                }
            }
        }

        private void TransAviBackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            LocalFile lf = e.UserState as LocalFile;
            // TransAVINo is the file's row in TransAviFiles, so the percent lands on that file's
            // row.
            TransAviFiles[lf.TransAVINo].TranFilesPercent = e.ProgressPercentage;
        }

        /// <summary>
        /// 转换结束的文件可以再删除和转换
        /// </summary>
        private void TransAviBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            foreach (LocalFile lf in e.Result as ObservableCollection<LocalFile>)
            {
                // Every file in the batch is released, including those skipped after a stop, so
                // they can be deleted or converted again.
                lf.TransAVINo = -1;
            }
        }
        #endregion
    }
}
