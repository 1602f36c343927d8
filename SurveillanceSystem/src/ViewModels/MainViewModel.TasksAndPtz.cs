/*
 * Starts, stops, pauses and resumes surveillance tasks, and forwards pan-tilt button presses on
 * the selected play window to background workers. Starting a task first checks that every item's
 * device is connected. It then switches the play frame layout to match the task's window count and
 * logs the start. Finally it splits the items into runs of equal window number and starts one
 * worker per run. The methods share RunningSurveillanceTask, NextRunningSurveillanceTask,
 * IsCancelRunningSurveillanceTask and RunningSurveillanceSchedule. Each camera-control action has
 * a button-down method that starts it and a button-up method that stops it. Both take the selected
 * frame's Pi and run on a separate worker.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using SurveillanceSystem.Helper;
using SurveillanceSystem.Models;
using SurveillanceSystem.Types;

namespace SurveillanceSystem.ViewModels {
    public partial class MainViewModel : ViewModelBase {

        /// <summary>
        /// Expects parameters[0] to be the SurveillanceTask and parameters[1] the MainPlayViewModel
        /// that owns the play windows. Both are read with "as", so an argument of the wrong type
        /// becomes null and throws NullReferenceException on first use. A task with no items falls
        /// through every branch: no layout change, no log entry and no change to the running-task
        /// state.
        /// </summary>
        private void RunSurveillanceTask(List<Object> parameters) {
            SurveillanceTask surveillanceTask = parameters[0] as SurveillanceTask;
            MainPlayViewModel mpvm = parameters[1] as MainPlayViewModel;

            if (0 < surveillanceTask.SurveillanceItems.Count) {
                // All devices are checked before anything changes. The first disconnected device
                // shows a message built from two string resources with the device name between
                // them, then returns. Layout, log and running state are left untouched.
                foreach (SurveillanceItem si in surveillanceTask.SurveillanceItems) {
                    if (!si.MyDevice.IsConnected) {
                        string msg = (String)Application.Current.FindResource("String_DeviceColon") + si.MyDevice.Name + (String)Application.Current.FindResource("String_NotConnectedPeriod");
                        MessageBox.Show(msg);
                        return;
                    }
                }

                // Window counts map to layouts: 1→A, 4→B, 6→C, 7→D, 8→E, 9→F, 13→G, 16→H, 20→I,
                // 25→J, 36→K, 49→L, 64→M. Any other count matches no case and keeps the current
                // layout. Each case runs its command only when the layout differs, so a task
                // already matching the screen triggers no relayout.
                switch (surveillanceTask.WindowNumber) {
                    case 1:                        
                        if (mpvm.MainPlayFrameStyleType != Types.MainPlayFrameStyleType.A) {
                            // While a schedule is running, the style command is queued on the play
                            // frame's dispatcher with BeginInvoke. The call returns at once, so
                            // the layout change may finish after the workers below have started.
                            // Without a schedule the command runs synchronously, before any worker
                            // starts.
                            if (RunningSurveillanceSchedule != null) {
                                MainPlayFrame.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate { mpvm.ChangeStyleToACommand.Execute(null); }));
                            } else {
                                mpvm.ChangeStyleToACommand.Execute(null);
                            }
                        }
                        break;
                    // Same pattern as the one-window case: the command runs only when the style
                    // differs, queued on the dispatcher if a schedule is running, otherwise
                    // executed inline.
                    case 4:
                        if (mpvm.MainPlayFrameStyleType != Types.MainPlayFrameStyleType.B) {
                            if (RunningSurveillanceSchedule != null) {
                                MainPlayFrame.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate { mpvm.ChangeStyleToBCommand.Execute(null); }));
                            } else {
                                mpvm.ChangeStyleToBCommand.Execute(null);
                            }
                        }
                        break;
                    case 6:
                        if (mpvm.MainPlayFrameStyleType != Types.MainPlayFrameStyleType.C) {
                            if (RunningSurveillanceSchedule != null) {
                                MainPlayFrame.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate { mpvm.ChangeStyleToCCommand.Execute(null); }));
                            } else {
                                mpvm.ChangeStyleToCCommand.Execute(null);
                            }
                        }
                        break;
                    case 7:
                        if (mpvm.MainPlayFrameStyleType != Types.MainPlayFrameStyleType.D) {
                            if (RunningSurveillanceSchedule != null) {
                                MainPlayFrame.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate { mpvm.ChangeStyleToDCommand.Execute(null); }));
                            } else {
                                mpvm.ChangeStyleToDCommand.Execute(null);
                            }
                        }
                        break;
                    case 8:
                        if (mpvm.MainPlayFrameStyleType != Types.MainPlayFrameStyleType.E) {
                            if (RunningSurveillanceSchedule != null) {
                                MainPlayFrame.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate { mpvm.ChangeStyleToECommand.Execute(null); }));
                            } else {
                                mpvm.ChangeStyleToECommand.Execute(null);
                            }
                        }
                        break;
                    case 9:
                        if (mpvm.MainPlayFrameStyleType != Types.MainPlayFrameStyleType.F) {
                            if (RunningSurveillanceSchedule != null) {
                                MainPlayFrame.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate { mpvm.ChangeStyleToFCommand.Execute(null); }));
                            } else {
                                mpvm.ChangeStyleToFCommand.Execute(null);
                            }
                        }
                        break;
                    // Thirteen windows select style G. As in the other cases, nothing runs when G
                    // is already active.
                    case 13:
                        if (mpvm.MainPlayFrameStyleType != Types.MainPlayFrameStyleType.G) {
                            if (RunningSurveillanceSchedule != null) {
                                MainPlayFrame.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate { mpvm.ChangeStyleToGCommand.Execute(null); }));
                            } else {
                                mpvm.ChangeStyleToGCommand.Execute(null);
                            }
                        }
                        break;
                    case 16:
                        if (mpvm.MainPlayFrameStyleType != Types.MainPlayFrameStyleType.H) {
                            if (RunningSurveillanceSchedule != null) {
                                MainPlayFrame.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate { mpvm.ChangeStyleToHCommand.Execute(null); }));
                            } else {
                                mpvm.ChangeStyleToHCommand.Execute(null);
                            }
                        }
                        break;
                    case 20:
                        if (mpvm.MainPlayFrameStyleType != Types.MainPlayFrameStyleType.I) {
                            if (RunningSurveillanceSchedule != null) {
                                MainPlayFrame.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate { mpvm.ChangeStyleToICommand.Execute(null); }));
                            } else {
                                mpvm.ChangeStyleToICommand.Execute(null);
                            }
                        }
                        break;
                    case 25:
                        if (mpvm.MainPlayFrameStyleType != Types.MainPlayFrameStyleType.J) {
                            if (RunningSurveillanceSchedule != null) {
                                MainPlayFrame.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate { mpvm.ChangeStyleToJCommand.Execute(null); }));
                            } else {
                                mpvm.ChangeStyleToJCommand.Execute(null);
                            }
                        }
                        break;
                    // The largest counts (36, 49, 64) follow the same rule. A task with 64 windows
                    // while style M is showing leaves the layout as it is.
                    case 36:
                        if (mpvm.MainPlayFrameStyleType != Types.MainPlayFrameStyleType.K) {
                            if (RunningSurveillanceSchedule != null) {
                                MainPlayFrame.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate { mpvm.ChangeStyleToKCommand.Execute(null); }));
                            } else {
                                mpvm.ChangeStyleToKCommand.Execute(null);
                            }
                        }
                        break;
                    case 49:
                        if (mpvm.MainPlayFrameStyleType != Types.MainPlayFrameStyleType.L) {
                            if (RunningSurveillanceSchedule != null) {
                                MainPlayFrame.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate { mpvm.ChangeStyleToLCommand.Execute(null); }));
                            } else {
                                mpvm.ChangeStyleToLCommand.Execute(null);
                            }
                        }
                        break;
                    case 64:
                        if (mpvm.MainPlayFrameStyleType != Types.MainPlayFrameStyleType.M) {
                            if (RunningSurveillanceSchedule != null) {
                                MainPlayFrame.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate { mpvm.ChangeStyleToMCommand.Execute(null); }));
                            } else {
                                mpvm.ChangeStyleToMCommand.Execute(null);
                            }
                        }
                        break;
                }
                // The cancel flag is cleared first so a stale request cannot affect the outcome
                // below. If a task is already running, the flag is raised again and the new task
                // is parked in NextRunningSurveillanceTask. This method does not start the parked
                // task; the current task is only asked to stop.
                IsCancelRunningSurveillanceTask = false;
                if (RunningSurveillanceTask != null) {
                    IsCancelRunningSurveillanceTask = true;
                    NextRunningSurveillanceTask = surveillanceTask;
                } else {
                    // No task is running, so this one becomes the running task. Its items are
                    // started below.
                    RunningSurveillanceTask = surveillanceTask;
                    // The sentinel -1 differs from any real window number, so the first item
                    // always opens a new group. A null surveillanceItems at that point means there
                    // is no earlier group to flush.
                    int windowNo = -1;
                    ObservableCollection<SurveillanceItem> surveillanceItems = null;

                    String name = RunningSurveillanceTask.Name;
                    // One log entry per started task, with start and end times both set to now and
                    // the task name as its detail. Parked tasks are not logged here.
                    Log log = new Log(-1, LogType.StartSurveillanceTaskSchedule, LoginUser.LoginName, DateTime.Now, DateTime.Now, name);
                    SQLiteDatabaseHelper.AddLog(log);
                    // Items are grouped by consecutive equal WindowNo, and each group goes to its
                    // own BackgroundWorker. Window numbers 1,1,2,3,3 give groups [1,1], [2],
                    // [3,3]: three workers, and RunningSubTaskNumber rises by 3. Grouping follows
                    // list order only, so 1,2,1 yields three groups, two of them for window 1.
                    foreach (SurveillanceItem si in surveillanceTask.SurveillanceItems) {
                        if (windowNo != si.WindowNo) {
                            // A change of window number closes the previous group, which is
                            // launched before a fresh collection replaces it.
                            if (surveillanceItems != null) {
                                // Worker argument layout: [0] the group as a
                                // List<SurveillanceItem>, [1] the MainPlayViewModel.
                                // RunSurveillanceTaskBackgroundWorker_DoWork receives this list as
                                // its argument.
                                List<Object> obl = new List<Object>();
                                // The items are copied into a new List, so the worker holds its
                                // own list rather than the ObservableCollection that the next line
                                // replaces.
                                List<SurveillanceItem> sis = new List<SurveillanceItem>();
                                foreach (SurveillanceItem s in surveillanceItems) {
                                    sis.Add(s);
                                }
                                obl.Add(sis);
                                obl.Add(mpvm);

                                // Counts the groups launched for this task. It is incremented
                                // before RunWorkerAsync, once per worker, so it already includes a
                                // group whose worker has just been queued.
                                RunningSurveillanceTask.RunningSubTaskNumber += 1;
                                BackgroundWorker backgroundWorker = new BackgroundWorker();
                                backgroundWorker.DoWork += new DoWorkEventHandler(RunSurveillanceTaskBackgroundWorker_DoWork);
                                backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunSurveillanceTaskBackgroundWorker_RunWorkerCompleted);
                                backgroundWorker.RunWorkerAsync(obl);
                            }
                            surveillanceItems = new ObservableCollection<SurveillanceItem>();
                        }
                        // Rebinds the item's channel to the device's own channel object, using the
                        // 1-based No as a 0-based index: No 1 reads Channels[0]. A No of 0, or one
                        // above the channel count, throws before the item joins a group.
                        si.MyChannel = si.MyDevice.Channels[si.MyChannel.No - 1];
                        // Remembering the window number lets the next item decide whether it
                        // continues this group or starts a new one.
                        windowNo = si.WindowNo;
                        surveillanceItems.Add(si);
                        // The loop has no later window change to flush the final group, so the
                        // last item launches it here. A one-item task opens its group and launches
                        // it on the same pass, giving exactly one worker.
                        if (surveillanceTask.SurveillanceItems.IndexOf(si) == surveillanceTask.SurveillanceItems.Count - 1) {
                            // Same argument layout as the flush above: a copied item list followed
                            // by the MainPlayViewModel.
                            List<Object> obl = new List<Object>();
                            List<SurveillanceItem> sis = new List<SurveillanceItem>();
                            foreach (SurveillanceItem s in surveillanceItems) {
                                sis.Add(s);
                            }
                            obl.Add(sis);
                            obl.Add(mpvm);

                            // The final group is counted like every other. A task whose items all
                            // share one window number ends with RunningSubTaskNumber raised by
                            // exactly 1.
                            RunningSurveillanceTask.RunningSubTaskNumber += 1;
                            BackgroundWorker backgroundWorker = new BackgroundWorker();
                            backgroundWorker.DoWork += new DoWorkEventHandler(RunSurveillanceTaskBackgroundWorker_DoWork);
                            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunSurveillanceTaskBackgroundWorker_RunWorkerCompleted);
                            backgroundWorker.RunWorkerAsync(obl);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only raises the shared cancel flag; the parameters are ignored. RunningSurveillanceTask
        /// stays set and no worker is stopped here, so stopping depends on code that reads
        /// IsCancelRunningSurveillanceTask.
        /// </summary>
        private void StopRunSurveillanceTask(List<Object> parameters) {
            IsCancelRunningSurveillanceTask = true;
        }

        /// <summary>
        /// Sets IsPause on whichever of the running task and schedule exists. Each is checked
        /// separately, so a running schedule pauses even when no task is running, and both pause
        /// when both exist.
        /// </summary>
        private void PauseRunningSurveillanceTaskOrSchedule(List<Object> parameters) {
            if (RunningSurveillanceTask != null) {
                RunningSurveillanceTask.IsPause = true;
            }
            if (RunningSurveillanceSchedule != null) {
                RunningSurveillanceSchedule.IsPause = true;
            }
        }

        /// <summary>
        /// Clears IsPause on the running task and schedule, each only if present. It does not touch
        /// the cancel flag, so a task that was asked to stop stays stopped.
        /// </summary>
        private void ContinueRunningSurveillanceTaskOrSchedule(List<Object> parameters) {
            if (RunningSurveillanceTask != null) {
                RunningSurveillanceTask.IsPause = false;
            }
            if (RunningSurveillanceSchedule != null) {
                RunningSurveillanceSchedule.IsPause = false;
            }
        }

        /// <summary>
        /// Reads the PlayViewModel of the selected play frame and hands its Pi to a worker running
        /// AutoPanPTZBackgroundWorker_DoWork. No Pi means nothing happens. A DataContext that is
        /// not a MainPlayViewModel or PlayViewModel becomes null via "as" and throws on the next
        /// member access.
        /// </summary>
        private void AutoPan() {
            MainPlayViewModel mainPlayViewModel = MainPlayFrame.DataContext as MainPlayViewModel;
            PlayViewModel playViewModel = mainPlayViewModel.SelectedPlayFrame.DataContext as PlayViewModel;
            if (playViewModel.Pi != null) {
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += new DoWorkEventHandler(AutoPanPTZBackgroundWorker_DoWork);
                backgroundWorker.RunWorkerAsync(playViewModel.Pi);
            }
        }

        /// <summary>
        /// Button-down half of the up movement. The parameters are ignored, and the worker receives
        /// only the selected frame's Pi. The matching stop is sent by UpPTZMouseLeftButtonUp on its
        /// own worker, so start and stop each get a separate worker.
        /// </summary>
        private void UpPTZMouseLeftButtonDown(List<Object> parameters) {
            MainPlayViewModel mainPlayViewModel = MainPlayFrame.DataContext as MainPlayViewModel;
            PlayViewModel playViewModel = mainPlayViewModel.SelectedPlayFrame.DataContext as PlayViewModel;
            if (playViewModel.Pi != null) {
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += new DoWorkEventHandler(StartUpPTZBackgroundWorker_DoWork);
                backgroundWorker.RunWorkerAsync(playViewModel.Pi);
            }
        }

        /// <summary>
        /// Same lookup and null check as the up handler, but the worker runs
        /// StartDownPTZBackgroundWorker_DoWork. The selected frame is read at press time, so the
        /// action applies to whichever window was selected then.
        /// </summary>
        private void DownPTZMouseLeftButtonDown() {
            MainPlayViewModel mainPlayViewModel = MainPlayFrame.DataContext as MainPlayViewModel;
            PlayViewModel playViewModel = mainPlayViewModel.SelectedPlayFrame.DataContext as PlayViewModel;
            if (playViewModel.Pi != null) {
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += new DoWorkEventHandler(StartDownPTZBackgroundWorker_DoWork);
                backgroundWorker.RunWorkerAsync(playViewModel.Pi);
            }
        }

        /// <summary>
        /// Starts leftward movement for the selected frame's Pi; LeftPTZMouseLeftButtonUp starts
        /// the stop worker.
        /// </summary>
        private void LeftPTZMouseLeftButtonDown() {
            MainPlayViewModel mainPlayViewModel = MainPlayFrame.DataContext as MainPlayViewModel;
            PlayViewModel playViewModel = mainPlayViewModel.SelectedPlayFrame.DataContext as PlayViewModel;
            if (playViewModel.Pi != null) {
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += new DoWorkEventHandler(StartLeftPTZBackgroundWorker_DoWork);
                backgroundWorker.RunWorkerAsync(playViewModel.Pi);
            }
        }

        /// <summary>
        /// Starts rightward movement. Nothing is sent when the selected frame has no Pi.
        /// </summary>
        private void RightPTZMouseLeftButtonDown() {
            MainPlayViewModel mainPlayViewModel = MainPlayFrame.DataContext as MainPlayViewModel;
            PlayViewModel playViewModel = mainPlayViewModel.SelectedPlayFrame.DataContext as PlayViewModel;
            if (playViewModel.Pi != null) {
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += new DoWorkEventHandler(StartRightPTZBackgroundWorker_DoWork);
                backgroundWorker.RunWorkerAsync(playViewModel.Pi);
            }
        }

        /// <summary>
        /// Diagonal start, paired with LeftUpPTZMouseLeftButtonUp. Like the other start handlers,
        /// each press creates a fresh worker, so repeated presses queue repeated start calls.
        /// </summary>
        private void LeftUpPTZMouseLeftButtonDown() {
            MainPlayViewModel mainPlayViewModel = MainPlayFrame.DataContext as MainPlayViewModel;
            PlayViewModel playViewModel = mainPlayViewModel.SelectedPlayFrame.DataContext as PlayViewModel;
            if (playViewModel.Pi != null) {
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += new DoWorkEventHandler(StartLeftUpPTZBackgroundWorker_DoWork);
                backgroundWorker.RunWorkerAsync(playViewModel.Pi);
            }
        }

        /// <summary>
        /// Starts the right-up diagonal on a new worker with the selected frame's Pi.
        /// </summary>
        private void RightUpPTZMouseLeftButtonDown() {
            MainPlayViewModel mainPlayViewModel = MainPlayFrame.DataContext as MainPlayViewModel;
            PlayViewModel playViewModel = mainPlayViewModel.SelectedPlayFrame.DataContext as PlayViewModel;
            if (playViewModel.Pi != null) {
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += new DoWorkEventHandler(StartRightUpPTZBackgroundWorker_DoWork);
                backgroundWorker.RunWorkerAsync(playViewModel.Pi);
            }
        }

        /// <summary>
        /// Starts the left-down diagonal. The stop comes from LeftDownPTZMouseLeftButtonUp.
        /// </summary>
        private void LeftDownPTZMouseLeftButtonDown() {
            MainPlayViewModel mainPlayViewModel = MainPlayFrame.DataContext as MainPlayViewModel;
            PlayViewModel playViewModel = mainPlayViewModel.SelectedPlayFrame.DataContext as PlayViewModel;
            if (playViewModel.Pi != null) {
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += new DoWorkEventHandler(StartLeftDownPTZBackgroundWorker_DoWork);
                backgroundWorker.RunWorkerAsync(playViewModel.Pi);
            }
        }

        /// <summary>
        /// Starts the right-down diagonal, paired with RightDownPTZMouseLeftButtonUp.
        /// </summary>
        private void RightDownPTZMouseLeftButtonDown() {
            MainPlayViewModel mainPlayViewModel = MainPlayFrame.DataContext as MainPlayViewModel;
            PlayViewModel playViewModel = mainPlayViewModel.SelectedPlayFrame.DataContext as PlayViewModel;
            if (playViewModel.Pi != null) {
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += new DoWorkEventHandler(StartRightDownPTZBackgroundWorker_DoWork);
                backgroundWorker.RunWorkerAsync(playViewModel.Pi);
            }
        }

        /// <summary>
        /// Starts the "Multiple" up action through StartUpPTZMultipleBackgroundWorker_DoWork.
        /// UpPTZMultipleMouseLeftButtonUp sends the matching stop.
        /// </summary>
        private void UpPTZMultipleMouseLeftButtonDown() {
            MainPlayViewModel mainPlayViewModel = MainPlayFrame.DataContext as MainPlayViewModel;
            PlayViewModel playViewModel = mainPlayViewModel.SelectedPlayFrame.DataContext as PlayViewModel;
            if (playViewModel.Pi != null) {
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += new DoWorkEventHandler(StartUpPTZMultipleBackgroundWorker_DoWork);
                backgroundWorker.RunWorkerAsync(playViewModel.Pi);
            }
        }

        /// <summary>
        /// Down counterpart of the "Multiple" start, paired with DownPTZMultipleMouseLeftButtonUp.
        /// </summary>
        private void DownPTZMultipleMouseLeftButtonDown() {
            MainPlayViewModel mainPlayViewModel = MainPlayFrame.DataContext as MainPlayViewModel;
            PlayViewModel playViewModel = mainPlayViewModel.SelectedPlayFrame.DataContext as PlayViewModel;
            if (playViewModel.Pi != null) {
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += new DoWorkEventHandler(StartDownPTZMultipleBackgroundWorker_DoWork);
                backgroundWorker.RunWorkerAsync(playViewModel.Pi);
            }
        }

        /// <summary>
        /// Starts the up "Focus" action with the selected frame's Pi; UpPTZFocusMouseLeftButtonUp
        /// stops it.
        /// </summary>
        private void UpPTZFocusMouseLeftButtonDown() {
            MainPlayViewModel mainPlayViewModel = MainPlayFrame.DataContext as MainPlayViewModel;
            PlayViewModel playViewModel = mainPlayViewModel.SelectedPlayFrame.DataContext as PlayViewModel;
            if (playViewModel.Pi != null) {
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += new DoWorkEventHandler(StartUpPTZFocusBackgroundWorker_DoWork);
                backgroundWorker.RunWorkerAsync(playViewModel.Pi);
            }
        }

        /// <summary>
        /// Starts the down "Focus" action; DownPTZFocusMouseLeftButtonUp sends its stop.
        /// </summary>
        private void DownPTZFocusMouseLeftButtonDown() {
            MainPlayViewModel mainPlayViewModel = MainPlayFrame.DataContext as MainPlayViewModel;
            PlayViewModel playViewModel = mainPlayViewModel.SelectedPlayFrame.DataContext as PlayViewModel;
            if (playViewModel.Pi != null) {
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += new DoWorkEventHandler(StartDownPTZFocusBackgroundWorker_DoWork);
                backgroundWorker.RunWorkerAsync(playViewModel.Pi);
            }
        }

        /// <summary>
        /// Starts the up "Aperture" action on a new worker. Like every handler here, it does
        /// nothing if the selected frame has no Pi.
        /// </summary>
        private void UpPTZApertureMouseLeftButtonDown() {
            MainPlayViewModel mainPlayViewModel = MainPlayFrame.DataContext as MainPlayViewModel;
            PlayViewModel playViewModel = mainPlayViewModel.SelectedPlayFrame.DataContext as PlayViewModel;
            if (playViewModel.Pi != null) {
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += new DoWorkEventHandler(StartUpPTZApertureBackgroundWorker_DoWork);
                backgroundWorker.RunWorkerAsync(playViewModel.Pi);
            }
        }

        /// <summary>
        /// Starts the down "Aperture" action through StartDownPTZApertureBackgroundWorker_DoWork.
        /// </summary>
        private void DownPTZApertureMouseLeftButtonDown() {
            MainPlayViewModel mainPlayViewModel = MainPlayFrame.DataContext as MainPlayViewModel;
            PlayViewModel playViewModel = mainPlayViewModel.SelectedPlayFrame.DataContext as PlayViewModel;
            if (playViewModel.Pi != null) {
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += new DoWorkEventHandler(StartDownPTZApertureBackgroundWorker_DoWork);
                backgroundWorker.RunWorkerAsync(playViewModel.Pi);
            }
        }

        /// <summary>
        /// Button-up half of the up movement: a new worker runs the stop handler with the Pi of the
        /// frame selected now. If the selection changed while the button was held, the stop goes to
        /// the newly selected frame, not the one that started moving.
        /// </summary>
        private void UpPTZMouseLeftButtonUp() {
            MainPlayViewModel mainPlayViewModel = MainPlayFrame.DataContext as MainPlayViewModel;
            PlayViewModel playViewModel = mainPlayViewModel.SelectedPlayFrame.DataContext as PlayViewModel;
            if (playViewModel.Pi != null) {
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += new DoWorkEventHandler(StopUpPTZBackgroundWorker_DoWork);
                backgroundWorker.RunWorkerAsync(playViewModel.Pi);
            }
        }

        /// <summary>
        /// Sends the stop for downward movement on its own worker.
        /// </summary>
        private void DownPTZMouseLeftButtonUp() {
            MainPlayViewModel mainPlayViewModel = MainPlayFrame.DataContext as MainPlayViewModel;
            PlayViewModel playViewModel = mainPlayViewModel.SelectedPlayFrame.DataContext as PlayViewModel;
            if (playViewModel.Pi != null) {
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += new DoWorkEventHandler(StopDownPTZBackgroundWorker_DoWork);
                backgroundWorker.RunWorkerAsync(playViewModel.Pi);
            }
        }

        /// <summary>
        /// Stops leftward movement. Nothing is sent if the selected frame has no Pi.
        /// </summary>
        private void LeftPTZMouseLeftButtonUp() {
            MainPlayViewModel mainPlayViewModel = MainPlayFrame.DataContext as MainPlayViewModel;
            PlayViewModel playViewModel = mainPlayViewModel.SelectedPlayFrame.DataContext as PlayViewModel;
            if (playViewModel.Pi != null) {
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += new DoWorkEventHandler(StopLeftPTZBackgroundWorker_DoWork);
                backgroundWorker.RunWorkerAsync(playViewModel.Pi);
            }
        }

        /// <summary>
        /// Stops rightward movement for the currently selected frame's Pi.
        /// </summary>
        private void RightPTZMouseLeftButtonUp() {
            MainPlayViewModel mainPlayViewModel = MainPlayFrame.DataContext as MainPlayViewModel;
            PlayViewModel playViewModel = mainPlayViewModel.SelectedPlayFrame.DataContext as PlayViewModel;
            if (playViewModel.Pi != null) {
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += new DoWorkEventHandler(StopRightPTZBackgroundWorker_DoWork);
                backgroundWorker.RunWorkerAsync(playViewModel.Pi);
            }
        }

        /// <summary>
        /// Stops the left-up diagonal started by LeftUpPTZMouseLeftButtonDown.
        /// </summary>
        private void LeftUpPTZMouseLeftButtonUp() {
            MainPlayViewModel mainPlayViewModel = MainPlayFrame.DataContext as MainPlayViewModel;
            PlayViewModel playViewModel = mainPlayViewModel.SelectedPlayFrame.DataContext as PlayViewModel;
            if (playViewModel.Pi != null) {
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += new DoWorkEventHandler(StopLeftUpPTZBackgroundWorker_DoWork);
                backgroundWorker.RunWorkerAsync(playViewModel.Pi);
            }
        }

        /// <summary>
        /// Stops the right-up diagonal on a separate worker.
        /// </summary>
        private void RightUpPTZMouseLeftButtonUp() {
            MainPlayViewModel mainPlayViewModel = MainPlayFrame.DataContext as MainPlayViewModel;
            PlayViewModel playViewModel = mainPlayViewModel.SelectedPlayFrame.DataContext as PlayViewModel;
            if (playViewModel.Pi != null) {
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += new DoWorkEventHandler(StopRightUpPTZBackgroundWorker_DoWork);
                backgroundWorker.RunWorkerAsync(playViewModel.Pi);
            }
        }

        /// <summary>
        /// Stops the left-down diagonal for the selected frame.
        /// </summary>
        private void LeftDownPTZMouseLeftButtonUp() {
            MainPlayViewModel mainPlayViewModel = MainPlayFrame.DataContext as MainPlayViewModel;
            PlayViewModel playViewModel = mainPlayViewModel.SelectedPlayFrame.DataContext as PlayViewModel;
            if (playViewModel.Pi != null) {
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += new DoWorkEventHandler(StopLeftDownPTZBackgroundWorker_DoWork);
                backgroundWorker.RunWorkerAsync(playViewModel.Pi);
            }
        }

        /// <summary>
        /// Stops the right-down diagonal begun by RightDownPTZMouseLeftButtonDown.
        /// </summary>
        private void RightDownPTZMouseLeftButtonUp() {
            MainPlayViewModel mainPlayViewModel = MainPlayFrame.DataContext as MainPlayViewModel;
            PlayViewModel playViewModel = mainPlayViewModel.SelectedPlayFrame.DataContext as PlayViewModel;
            if (playViewModel.Pi != null) {
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += new DoWorkEventHandler(StopRightDownPTZBackgroundWorker_DoWork);
                backgroundWorker.RunWorkerAsync(playViewModel.Pi);
            }
        }

        /// <summary>
        /// Stops the up "Multiple" action with the same Pi lookup as its start.
        /// </summary>
        private void UpPTZMultipleMouseLeftButtonUp() {
            MainPlayViewModel mainPlayViewModel = MainPlayFrame.DataContext as MainPlayViewModel;
            PlayViewModel playViewModel = mainPlayViewModel.SelectedPlayFrame.DataContext as PlayViewModel;
            if (playViewModel.Pi != null) {
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += new DoWorkEventHandler(StopUpPTZMultipleBackgroundWorker_DoWork);
                backgroundWorker.RunWorkerAsync(playViewModel.Pi);
            }
        }

        /// <summary>
        /// Stops the down "Multiple" action on its own worker.
        /// </summary>
        private void DownPTZMultipleMouseLeftButtonUp() {
            MainPlayViewModel mainPlayViewModel = MainPlayFrame.DataContext as MainPlayViewModel;
            PlayViewModel playViewModel = mainPlayViewModel.SelectedPlayFrame.DataContext as PlayViewModel;
            if (playViewModel.Pi != null) {
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += new DoWorkEventHandler(StopDownPTZMultipleBackgroundWorker_DoWork);
                backgroundWorker.RunWorkerAsync(playViewModel.Pi);
            }
        }

        /// <summary>
        /// Stops the up "Focus" action started by UpPTZFocusMouseLeftButtonDown.
        /// </summary>
        private void UpPTZFocusMouseLeftButtonUp() {
            MainPlayViewModel mainPlayViewModel = MainPlayFrame.DataContext as MainPlayViewModel;
            PlayViewModel playViewModel = mainPlayViewModel.SelectedPlayFrame.DataContext as PlayViewModel;
            if (playViewModel.Pi != null) {
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += new DoWorkEventHandler(StopUpPTZFocusBackgroundWorker_DoWork);
                backgroundWorker.RunWorkerAsync(playViewModel.Pi);
            }
        }

        /// <summary>
        /// Stops the down "Focus" action, again using the Pi of whichever frame is selected at
        /// release time.
        /// </summary>
        private void DownPTZFocusMouseLeftButtonUp() {
            MainPlayViewModel mainPlayViewModel = MainPlayFrame.DataContext as MainPlayViewModel;
            PlayViewModel playViewModel = mainPlayViewModel.SelectedPlayFrame.DataContext as PlayViewModel;
            if (playViewModel.Pi != null) {
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += new DoWorkEventHandler(StopDownPTZFocusBackgroundWorker_DoWork);
                backgroundWorker.RunWorkerAsync(playViewModel.Pi);
            }
        }
    }
}
