/*
 * Drives a dialog that adds one device by network ID and password. AddDevice validates both
 * fields, rejects an ID already used as an existing device's name and asks for confirmation. It
 * then runs a BackgroundWorker whose DoWork connects through SdkHelper, stores the device, loads
 * its channels and closes the dialog on success. The completion handler adds the device to the
 * shared Devices collection or reports the failure. SelectedDevice, LoginUser and IsConnecting are
 * shared across the command methods and both worker handlers, and element 0 of the command
 * parameter list must be the dialog window.
 */
using System;
using System.Net.NetworkInformation;
using System.Windows;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using SurveillanceSystem.Models;
using SurveillanceSystem.Types;
using SurveillanceSystem.Commands;
using SurveillanceSystem.Helper;
namespace SurveillanceSystem.ViewModels
{
    class SimplyAddDeviceViewMode:ViewModelBase
    {
        #region [ Fields ]
        /// <summary>
        /// Public, and replaced on every confirmed add, so only the most recent worker is
        /// referenced here.
        /// </summary>
        public BackgroundWorker addDeviceBakcgroundWorker;
        public Window window;
        /// <summary>
        /// Holds the caller's collection itself rather than a copy, so devices added here also
        /// appear in the caller's list.
        /// </summary>
        private ObservableCollection<Device> devices;
        private Device selectedDevice;
        private Boolean isConnecting;
        private ApplicationColorPlan currColorPlan;
        #region [ Commands ]
        private ICommand addDeviceCommand;
        private ICommand cancelCommand;
        #endregion
        #endregion

        #region [ Properties ]
        //设备
        public ObservableCollection<Device> Devices
        {
            get { return devices; }
            set
            {
                devices = value;
                OnPropertyChanged("Devices"); ;
            }
        }
        //选择要添加的设备
        public Device SelectedDevice
        {
            get { return selectedDevice; }
            set
            {
                selectedDevice = value;
                OnPropertyChanged("SelectedDevice");
            }
        }
        //是否正在连接中
        public Boolean IsConnecting
        {
            get
            {
                return isConnecting;
            }
            set
            {
                isConnecting = value;
                OnPropertyChanged("IsConnecting");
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

        //登陆的用户
        public User LoginUser
        {
            get;
            set;
        }

        

        public ICommand AddDeviceCommand
        {
            get
            {
                if (addDeviceCommand == null)
                    addDeviceCommand = new DelegateCommand<List<object>>(AddDevice);
                return addDeviceCommand;
            }
        }
        public ICommand CancelCommand
        {
            get
            {
                if (cancelCommand == null)
                    cancelCommand = new DelegateCommand<List<object>>(Cancel);
                return cancelCommand;
            }
        }
        #endregion
        public SimplyAddDeviceViewMode(User loginUser, ObservableCollection<Device> devices)
        {
            LoginUser = loginUser;
            Devices = devices;
            // A new Device for the logged-in user, filled in by the dialog. Its Name is
            // overwritten with the network ID when the device is added.
            SelectedDevice = new Device(LoginUser);
            SelectedDevice.SetLoginDNS = string.Empty;
            SelectedDevice.DNSPassword = string.Empty;
            SelectedDevice.Name = string.Empty;
            SelectedDevice.LoginStyle = LoginStyle.NAT_THROW;
            CurrColorPlan = new ApplicationColorPlan(0);
            ////默认登录的设备帐号： admin
            SelectedDevice.UserName = "admin";
            ////默认登录的设备密码： admin
            SelectedDevice.Password = "admin";
            ////根据是否扫描生成线程，显示登录设备面板还是扫描设备面板
            IsConnecting = false;
        }
        //添加NVR设备
        private void AddDevice(List<object> parameters)
        {
            //NetWorkID
            if (String.IsNullOrEmpty(SelectedDevice.SetLoginDNS))
            {
                // Both inputs are required. A missing one shows a localized resource message and
                // returns before any state changes.
                String tip = (string)System.Windows.Application.Current.FindResource("String_NetWorkIDIsNotNull");
                MessageBox.Show(tip);
                return;
            }
            //密码
            if (String.IsNullOrEmpty(SelectedDevice.DNSPassword))
            {
                String tip = (string)System.Windows.Application.Current.FindResource("String_NetWorkPasswordIsNotNull");
                MessageBox.Show(tip);
                return;
            }

            // Name takes the network ID, which is why the duplicate check below compares the ID
            // with each existing device's Name.
            SelectedDevice.Name = SelectedDevice.SetLoginDNS;
            LoginUser.DnsLoginName = SelectedDevice.SetLoginDNS;
            LoginUser.DnsLoginPassword = SelectedDevice.DNSPassword;
            //判断NetWorkID是否已经被占用
            foreach (var ec in Devices)
            {
                // Ordinal, case-sensitive comparison: an existing name ABC123 blocks ABC123 but
                // not abc123.
                if (SelectedDevice.SetLoginDNS == ec.Name)
                {
                    MessageBox.Show((string)System.Windows.Application.Current.FindResource("String_TheNetWorkIDHasBeenOccupiedPeriod"), (string)System.Windows.Application.Current.FindResource("String_TheMessageInfos"), MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
            }
            //选择是否登录此设备
            if (MessageBox.Show((string)System.Windows.Application.Current.FindResource("String_SureToAddTheDeviceQuestionMark"), (string)System.Windows.Application.Current.FindResource("String_Tips"), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                ////页面由添加状态跳转到Loading状态
                IsConnecting = true;
                // A fresh worker is made for each confirmed add, and the parameter list reaches
                // DoWork as e.Argument.
                addDeviceBakcgroundWorker = new BackgroundWorker();
                ////是否可以中断异步操作
                addDeviceBakcgroundWorker.WorkerSupportsCancellation = true;
                ////工作：添加设备
                addDeviceBakcgroundWorker.DoWork += new DoWorkEventHandler(AddDeviceBackgroundWorker_DoWork);
                ////完成添加作业
                addDeviceBakcgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(AddDeviceBackgroundWorker_RunWorkerCompleted);
                ////工作线程异步开始
                addDeviceBakcgroundWorker.RunWorkerAsync(parameters);

            }
            else
            {
                // Declining leaves the dialog open in its input state.
                IsConnecting = false;
            }
        }

        /// <summary>
        /// 取消添加NVR设备
        /// </summary>
        /// <param name="parameters"></param>
        private void Cancel(List<object> parameters)
        {
            IsConnecting = false;
            // Expects the dialog window as the first parameter.
            window = parameters[0] as Window;
            window.Close();
        }

        
        /// <summary>
        ///开始添加NVR设备
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddDeviceBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a worker thread; list[0] is the dialog window passed from the command.
            List<object> list = e.Argument as List<object>;
            Window mywindow = list[0] as Window;
            ////point to current working object
            BackgroundWorker worker = sender as BackgroundWorker;
            // Cancellation is checked only once, before connecting. A cancel requested later does
            // not stop the connection attempt.
            if (worker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }
            // Set again from the worker thread; it is already true from AddDevice.
            IsConnecting = true;
            Boolean isLoginSuccess = false;
            // Returns only after SdkHelper reports whether the device login succeeded.
            isLoginSuccess = SdkHelper.ConnectDevice(LoginUser, SelectedDevice);
            if (isLoginSuccess == true)
            {
                // On success the device is saved, its channels are loaded and the window is
                // closed, in that order, before the result is set.
                Nat_SQLiteDatabaseHelper.AddDevice(SelectedDevice);
                SelectedDevice.GetAllChannels(SelectedDevice);
                // The window belongs to the UI thread, so Close is marshalled through the
                // dispatcher, and Invoke waits until it has run.
                Application.Current.Dispatcher.Invoke(new Action(delegate() { mywindow.Close(); }));
            }
            // Boxed bool, read by the completion handler.
            e.Result = isLoginSuccess;
        }
        /// <summary>
        /// 添加NVR设备结束
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddDeviceBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            // The result is read only when DoWork finished normally. A cancelled or failed run
            // counts as a failed login.
            Boolean isLoginSuccess = e.Error == null && !e.Cancelled && (Boolean)e.Result;
            // BackgroundWorker raises this handler through the context that started it, normally
            // the UI thread for a command. That lets the bound IsConnecting and Devices be changed
            // directly.
            IsConnecting = false;
            if (isLoginSuccess == true)
            {
                Devices.Add(SelectedDevice);
            }
            else if (isLoginSuccess == false)
            {
                // No failure message is shown when the device is marked offline.
                if (SelectedDevice.IsDeviceOffLine == false)
                {
                    String message = SelectedDevice.Name + (string)System.Windows.Application.Current.FindResource("String_ConnectionFailedPeriod");
                    MessageBox.Show(message);
                }
            }
        }
    }
}
