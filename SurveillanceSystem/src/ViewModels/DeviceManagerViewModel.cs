/*
 * Drives the device manager window for the logged-in user with a three-way State: Normal, Add and
 * Update. Add and Update each take two presses: the first enters the state and the second
 * validates with CheckSelectedDevice and saves. Cancel, or closing the window, leaves Update by
 * restoring the backup taken on entry. Each save, update or delete runs its database call on a
 * BackgroundWorker. Then, on the UI thread, the completion handler changes the Devices collection
 * passed in by the caller and resets the selection or state.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SurveillanceSystem.Commands;
using SurveillanceSystem.Helper;
using SurveillanceSystem.Models;
using SurveillanceSystem.Types;
using SurveillanceSystem.ValidationRules;
using SurveillanceSystem.Views;

namespace SurveillanceSystem.ViewModels
{
    /// <summary>
    /// 设备管理窗口的视图模型：列出登录用户的设备，添加、修改、删除设备。
    /// 设备列表就是主窗口的设备树，所以修改直接反映到设备树上。
    /// </summary>
    public class DeviceManagerViewModel : ViewModelBase
    {
        #region 私有字段
        /// <summary>
        /// 当前的配色方案
        /// </summary>
        private ApplicationColorPlan currColorPlan;

        /// <summary>
        /// 设备列表
        /// </summary>
        private ObservableCollection<Device> devices;

        /// <summary>
        /// 选中的设备
        /// </summary>
        private Device selectedDevice;

        /// <summary>
        /// 添加、修改、正常状态
        /// </summary>
        private AddUpdateNormalState state;
        #endregion

        #region 公共属性
        /// <summary>
        /// 当前登录用户
        /// </summary>
        public User LoginUser { get; set; }

        /// <summary>
        /// 当前的配色方案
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

        /// <summary>
        /// 设备列表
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

        /// <summary>
        /// 选中的设备
        /// </summary>
        public Device SelectedDevice
        {
            get { return selectedDevice; }
            set
            {
                selectedDevice = value;
                OnPropertyChanged("SelectedDevice");
            }
        }

        /// <summary>
        /// 添加、修改、正常状态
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
        #endregion

        #region 命令
        /// <summary>
        /// Each command is built on its first read and reused after that, so every binding gets the
        /// same instance.
        /// </summary>
        private ICommand addDeviceCommand;
        public ICommand AddDeviceCommand
        {
            get
            {
                if (addDeviceCommand == null)
                {
                    addDeviceCommand = new DelegateCommand(AddDevice);
                }
                return addDeviceCommand;
            }
        }

        private ICommand updateDeviceCommand;
        public ICommand UpdateDeviceCommand
        {
            get
            {
                if (updateDeviceCommand == null)
                {
                    updateDeviceCommand = new DelegateCommand(UpdateDevice);
                }
                return updateDeviceCommand;
            }
        }

        private ICommand deleteDeviceCommand;
        public ICommand DeleteDeviceCommand
        {
            get
            {
                if (deleteDeviceCommand == null)
                {
                    deleteDeviceCommand = new DelegateCommand(DeleteDevice);
                }
                return deleteDeviceCommand;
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

        /// <summary>
        /// 窗口关闭命令
        /// </summary>
        private ICommand closingCommand;
        public ICommand ClosingCommand
        {
            get
            {
                if (closingCommand == null)
                {
                    // The window passes its arguments as a list of objects. Closing ignores them
                    // and looks only at State.
                    closingCommand = new DelegateCommand<List<object>>(Closing);
                }
                return closingCommand;
            }
        }
        #endregion

        #region 构造器
        /// <summary>
        /// 构造器
        /// </summary>
        /// <param name="loginUser">当前登录用户</param>
        /// <param name="devices">主窗口的设备列表</param>
        public DeviceManagerViewModel(User loginUser, ObservableCollection<Device> devices)
        {
            // The color plan comes from the face style of the user stored under LastLoginName in
            // the app settings, looked up in the database, not from the loginUser argument.
            string userName = (string)AppConfigHelper.GetValue("LastLoginName", typeof(string));
            User user = SQLiteDatabaseHelper.GetUser(userName);
            CurrColorPlan = new ApplicationColorPlan((int)user.FaceStyleNo);

            LoginUser = loginUser;
            // The caller's collection is kept, not a copy, so the adds and removes below change
            // the caller's list directly.
            Devices = devices;
            // Starts with nothing selected and in Normal, so the first press of Add or Update
            // enters its editing state.
            SelectedDevice = null;
            State = AddUpdateNormalState.Normal;
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// 正常状态下进入添加状态，添加状态下保存新设备
        /// </summary>
        private void AddDevice()
        {
            // First press, in Normal: creates a blank device and selects it for editing. Nothing
            // is saved yet.
            if (State == AddUpdateNormalState.Normal)
            {
                State = AddUpdateNormalState.Add;
                // The device is filled in before it is selected, since its passwords raise no
                // change and the password boxes read them only when SelectedDevice changes.
                Device device = new Device(LoginUser);
                device.Name = string.Empty;
                device.SetLoginDNS = string.Empty;
                device.DNSPassword = string.Empty;
                //默认登录的设备帐号和密码： admin
                device.UserName = "admin";
                device.Password = "admin";
                device.PasswordRepeat = "admin";
                SelectedDevice = device;
                return;
            }

            // Second press, in Add: the device is saved only if it passes every check and the user
            // answers Yes. On No, the window stays in Add with the device still selected.
            if (State == AddUpdateNormalState.Add && CheckSelectedDevice())
            {
                string toolTip = (string)Application.Current.FindResource("String_SureToAddTheDeviceQuestionMark");
                string title = (string)Application.Current.FindResource("String_Tips");
                if (MessageBox.Show(toolTip, title, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    // The insert runs off the UI thread. Its completion handler puts the device
                    // into Devices and returns to Normal.
                    BackgroundWorker bw = new BackgroundWorker();
                    bw.DoWork += AddDeviceBackgroundWorker_DoWork;
                    bw.RunWorkerCompleted += AddDeviceBackgroundWorker_RunWorkerCompleted;
                    bw.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// 正常状态下进入修改状态(先备份)，修改状态下保存
        /// </summary>
        private void UpdateDevice()
        {
            // A press in Normal with nothing selected does nothing.
            if (State == AddUpdateNormalState.Normal && SelectedDevice != null)
            {
                State = AddUpdateNormalState.Update;
                // The device is edited in place, since it is the one in the device tree; Cancel
                // restores the backup.
                SelectedDevice.Backup();
                return;
            }

            // Unlike adding, saving an update asks for no confirmation.
            if (State == AddUpdateNormalState.Update && CheckSelectedDevice())
            {
                // The device is already in Devices, so the completion handler only has to return
                // State to Normal.
                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += UpdateDeviceBackgroundWorker_DoWork;
                bw.RunWorkerCompleted += UpdateDeviceBackgroundWorker_RunWorkerCompleted;
                bw.RunWorkerAsync();
            }
        }

        private void DeleteDevice()
        {
            // Deleting works only in Normal, so a device that is being added or edited cannot be
            // deleted.
            if (State == AddUpdateNormalState.Normal && SelectedDevice != null)
            {
                string toolTip = (string)Application.Current.FindResource("String_SureToDeleteQuestionMark");
                string title = (string)Application.Current.FindResource("String_Tips");
                if (MessageBox.Show(toolTip, title, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    // A connected device is logged out first, as the device tree's delete item
                    // does, through the main window's logout.
                    if (SelectedDevice.IsConnected)
                    {
                        // For each open MainView, runs its connect-or-disconnect command once,
                        // passing the device inside a one-item list.
                        foreach (Window mainView in Application.Current.Windows)
                        {
                            if (mainView is MainView)
                            {
                                List<object> parameters = new List<object>();
                                parameters.Add(SelectedDevice);
                                (mainView.DataContext as MainViewModel).ConnectOrDisconnectDeviceTreeViewItemCommand.Execute(parameters);
                            }
                        }
                    }
                    // The database delete and the removal from Devices start only after the logout
                    // command has been called.
                    BackgroundWorker bw = new BackgroundWorker();
                    bw.DoWork += DeleteDeviceBackgroundWorker_DoWork;
                    bw.RunWorkerCompleted += DeleteDeviceBackgroundWorker_RunWorkerCompleted;
                    bw.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// 取消添加或修改：修改时还原备份
        /// </summary>
        private void Cancel()
        {
            // In Add, the new device was never put into Devices, so clearing the selection
            // discards it.
            if (State == AddUpdateNormalState.Add)
            {
                SelectedDevice = null;
            }
            else if (State == AddUpdateNormalState.Update)
            {
                // Rollback restores the values saved by Backup when Update was entered.
                SelectedDevice.Rollback();
                // The password raises no change of its own, so the bindings re-read the device.
                OnPropertyChanged("SelectedDevice");
            }
            // Every path ends in Normal. In Normal itself, Cancel changes nothing else.
            State = AddUpdateNormalState.Normal;
        }

        /// <summary>
        /// 修改中关闭窗口时还原备份，设备树不保留未保存的修改
        /// </summary>
        private void Closing(List<object> parameters)
        {
            // Only Update needs undoing, because that device is edited in place in the shared
            // list. A new device from Add was never added to it.
            if (State == AddUpdateNormalState.Update)
            {
                SelectedDevice.Rollback();
            }
        }

        /// <summary>
        /// 检查设备信息：名称不能为空，一般登录时IP必须正确，穿透登录时DNS及其密码不能为空，
        /// 用户名不能为空，两次输入的密码必须一致
        /// </summary>
        private bool CheckSelectedDevice()
        {
            // The rule is run here on the bound value, so the address that is saved is the one
            // that was checked.
            ValidationResult ipResult = new InputIsIPValidationRule().Validate(SelectedDevice.IP, CultureInfo.CurrentCulture);
            // A NORMAL login needs a valid IP. Any other login style skips the IP and instead
            // needs a DNS entry and its password.
            bool isNormalLogin = SelectedDevice.LoginStyle == LoginStyle.NORMAL;
            // The checks run in order and only the first failure is shown. For example, an empty
            // name with mismatched passwords reports only the name.
            string errorInformation = null;
            if (string.IsNullOrEmpty(SelectedDevice.Name))
            {
                errorInformation = (string)Application.Current.FindResource("String_NameCannotBeEmptyPeriod");
            }
            else if (isNormalLogin && !ipResult.IsValid)
            {
                // Shows the rule's own ErrorContent, not a string from the resources.
                errorInformation = ipResult.ErrorContent as string;
            }
            else if (!isNormalLogin && string.IsNullOrEmpty(SelectedDevice.SetLoginDNS))
            {
                errorInformation = (string)Application.Current.FindResource("String_NetWorkIDIsNotNull");
            }
            else if (!isNormalLogin && string.IsNullOrEmpty(SelectedDevice.DNSPassword))
            {
                errorInformation = (string)Application.Current.FindResource("String_NetWorkPasswordIsNotNull");
            }
            else if (string.IsNullOrEmpty(SelectedDevice.UserName))
            {
                errorInformation = (string)Application.Current.FindResource("String_UserNameCannotBeEmptyPeriod");
            }
            else if (SelectedDevice.Password != SelectedDevice.PasswordRepeat)
            {
                // A plain string comparison, so two nulls or two empty strings count as matching.
                errorInformation = (string)Application.Current.FindResource("String_PasswordInconsistent");
            }

            // Null means that every check passed.
            if (errorInformation != null)
            {
                MessageBox.Show(errorInformation);
                return false;
            }
            return true;
        }
        #endregion

        #region BackgroundWorker
        private void AddDeviceBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a worker thread and reads SelectedDevice at that moment, not a copy taken
            // when the user confirmed.
            SQLiteDatabaseHelper.AddDevice(SelectedDevice);
        }

        private void AddDeviceBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // 添加到设备树
            Devices.Add(SelectedDevice);
            // Cleared only after Devices.Add has used it, which empties the form before State
            // returns to Normal.
            SelectedDevice = null;
            State = AddUpdateNormalState.Normal;
        }

        private void UpdateDeviceBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Writes the device as it was edited in place; the backup taken on entering Update is
            // left as it is.
            SQLiteDatabaseHelper.UpdateDevice(SelectedDevice);
        }

        private void UpdateDeviceBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Only the state changes, because the device in Devices already holds the edits.
            State = AddUpdateNormalState.Normal;
        }

        private void DeleteDeviceBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Reads SelectedDevice on the worker thread, as the add and update workers do.
            SQLiteDatabaseHelper.DeleteDevice(SelectedDevice);
        }

        private void DeleteDeviceBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // 从设备树删除
            Devices.Remove(SelectedDevice);
            // Cleared after Remove has used it. If the device is not in Devices, Remove leaves the
            // list unchanged.
            SelectedDevice = null;
        }
        #endregion
    }
}
