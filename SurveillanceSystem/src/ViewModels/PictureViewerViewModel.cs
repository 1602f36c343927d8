/*
 * View model for a picture viewer that steps through a fixed list of local files and can copy the
 * shown one to a chosen folder. The constructor loads the color plan of the last logged-in user,
 * shows the first file and sets the two navigation flags. LastPicture and NextPicture move
 * CurrentLocalFile by one position and update the flags. Setting CurrentLocalFile pushes its path
 * into CurrentLocalFilePath, which raises the change notification the view binds to. Backup copies
 * the file at CurrentLocalFilePath on a background worker.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using SurveillanceSystem.Commands;
using SurveillanceSystem.Helper;
using SurveillanceSystem.Models;
using Microsoft.Win32;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace SurveillanceSystem.ViewModels
{
    class PictureViewerViewModel : ViewModelBase
    {
        private ObservableCollection<LocalFile> localFiles;
        private ApplicationColorPlan currColorPlan;
        private String currentLocalFilePath;
        private LocalFile currentLocalFile;
        private bool isLeftButtonEnable;
        private bool isRightButtonEnable;

        public ObservableCollection<LocalFile> LocalFiles
        {
            get { return localFiles; }
            // Raises no change notification, so bindings and the button flags do not see a
            // collection swapped in after construction.
            set { localFiles = value; }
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

        public String CurrentLocalFilePath
        {
            get { return currentLocalFilePath; }
            set
            {
                currentLocalFilePath = value;
                this.OnPropertyChanged("CurrentLocalFilePath");
            }
        }

        public LocalFile CurrentLocalFile
        {
            get { return currentLocalFile; }
            set
            {
                currentLocalFile = value;
                // Raises no notification for itself; the view learns of the change through
                // CurrentLocalFilePath. Assigning null throws here when Path is read.
                CurrentLocalFilePath = currentLocalFile.Path;
            }
        }

        public bool IsLeftButtonEnable
        {
            get { return isLeftButtonEnable; }
            set
            {
                isLeftButtonEnable = value;
                this.OnPropertyChanged("IsLeftButtonEnable");
            }
        }

        public bool IsRightButtonEnable
        {
            get { return isRightButtonEnable; }
            set
            {
                isRightButtonEnable = value;
                this.OnPropertyChanged("IsRightButtonEnable");
            }
        }

        private ICommand lastPictureCommand = null;

        public ICommand LastPictureCommand
        {
            get
            {
                if (lastPictureCommand == null)
                {
                    lastPictureCommand = new DelegateCommand(LastPicture);
                }
                return lastPictureCommand;
            }
        }

        private ICommand nextPictureCommand = null;

        public ICommand NextPictureCommand
        {
            get
            {
                if (nextPictureCommand == null)
                {
                    nextPictureCommand = new DelegateCommand(NextPicture);
                }
                return nextPictureCommand;
            }
        }

        private ICommand backupCommand = null;
        public ICommand BackupCommand
        {
            get
            {
                if (backupCommand == null)
                {
                    backupCommand = new DelegateCommand(Backup);
                }
                return backupCommand;
            }
        }

        private ICommand okCommand = null;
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
        /// Precondition: localFiles holds at least one file, since LocalFiles[0] throws on an empty
        /// collection.
        /// </summary>
        public PictureViewerViewModel(ObservableCollection<LocalFile> localFiles)
        {

            // The color plan follows the face style of the user named by the LastLoginName
            // setting.
            String loginName = (String)AppConfigHelper.GetValue("LastLoginName", typeof(string));
            User user = SQLiteDatabaseHelper.GetUser(loginName);
            CurrColorPlan = new ApplicationColorPlan((int)user.FaceStyleNo);
            LocalFiles = localFiles;
            CurrentLocalFile = LocalFiles[0];
            CurrentLocalFilePath = CurrentLocalFile.Path;
            IsLeftButtonEnable = false;
            // The view starts at index 0, so left always starts disabled. With one file right is
            // disabled too; with two or more, right is enabled.
            if (LocalFiles.Count == 1)
            {
                IsRightButtonEnable = false;
            }
            else
            {
                IsRightButtonEnable = true;
            }

        }

        /// <summary>
        /// Example with three files at index 2: the guard passes and index 2 equals Count - 1, so
        /// right is enabled. The view moves to index 1 and left stays enabled. A second call moves
        /// to index 0 and disables left; at index 0 the guard makes the call do nothing.
        /// </summary>
        private void LastPicture()
        {
            if (LocalFiles.IndexOf(CurrentLocalFile) > 0)
            {
                if (LocalFiles.IndexOf(CurrentLocalFile) == LocalFiles.Count - 1)
                {
                    IsRightButtonEnable = true;
                }
                CurrentLocalFile = LocalFiles[LocalFiles.IndexOf(CurrentLocalFile) - 1];
                if (LocalFiles.IndexOf(CurrentLocalFile) == 0)
                {
                    IsLeftButtonEnable = false;
                }
            }
        }

        /// <summary>
        /// Mirror of LastPicture. Leaving index 0 enables left, reaching Count - 1 disables right,
        /// and at the last index the call does nothing.
        /// </summary>
        private void NextPicture()
        {
            if (LocalFiles.IndexOf(CurrentLocalFile) < LocalFiles.Count - 1)
            {
                if (LocalFiles.IndexOf(CurrentLocalFile) == 0)
                {
                    IsLeftButtonEnable = true;
                }
                CurrentLocalFile = LocalFiles[LocalFiles.IndexOf(CurrentLocalFile) + 1];
                if (LocalFiles.IndexOf(CurrentLocalFile) == LocalFiles.Count - 1)
                {
                    IsRightButtonEnable = false;
                }
            }
        }

        /// <summary>
        /// The copy runs on a worker thread. A failure there, such as File.Copy throwing because a
        /// file of that name already exists in the chosen folder, is not thrown here. It reaches
        /// the completion handler through args.
        /// </summary>
        private void Backup()
        {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            DialogResult result = folderBrowserDialog.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                BackgroundWorker backupBackgroundWorker = new BackgroundWorker();
                backupBackgroundWorker.DoWork += new DoWorkEventHandler(BackupBackgroundWorker_DoWork);
                backupBackgroundWorker.RunWorkerCompleted += (s, args) => ShowWorkerError(args);
                backupBackgroundWorker.RunWorkerAsync(folderBrowserDialog.SelectedPath);
            }
        }

        /// <summary>
        /// Expects the window to close as the first item of the command parameter list.
        /// </summary>
        private void Ok(List<object> parameters)
        {
            Window winPictureViewer = parameters[0] as Window;
            winPictureViewer.Close();
        }

        void BackupBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // CurrentLocalFilePath is read when the worker runs, not when Backup was called.
            String savePath = (String)e.Argument;
            // Keeps the text after the last backslash: C:\pics\a.jpg gives a.jpg. With no
            // backslash, LastIndexOf returns -1 and the whole path is kept.
            String fileName = CurrentLocalFilePath.Substring(CurrentLocalFilePath.LastIndexOf(@"\") + 1);
            savePath = savePath + "\\" + fileName;
            File.Copy(CurrentLocalFilePath, savePath);
        }
    }
}
