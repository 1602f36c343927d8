/*
 * Holds one surveillance device as a bindable view model: connection settings, login style,
 * hardware counts, SDK handles and the channel and alarm lists shown in the UI. Setters raise
 * change notifications through the base class, and some setters cascade. Choosing a manufacturer
 * rewrites Port, choosing a login style reloads the label, server address and DNS port from app
 * configuration, and the login-progress flag drives the connecting and visibility flags.
 * GetAllChannels fills the channel and alarm lists lazily from the SQLite helper, creating and
 * storing numbered defaults when nothing is stored. Backup and Rollback snapshot and restore the
 * editable fields, and == decides equality by ID alone.
 */
#region Usings

using SurveillanceSystem.Helper;
using SurveillanceSystem.Types;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

#endregion
namespace SurveillanceSystem.Models
{
    /// <summary>
    /// 设备视图模型
    /// </summary>
    public class Device : ModelBase
    {
        #region Fields

        /// <summary>
        /// Snapshot taken by Backup and written back by Rollback. Only these seven values are kept,
        /// so login style, DNS settings, PasswordRepeat and Mac are not restored by Rollback.
        /// </summary>
        private Manufacturers manufacturersBackup;
        private string nameBackup;
        private string descriptionBackup;
        private string ipBackup;
        private int portBackup;
        private string userNameBackup;
        private string passwordBackup;

        #endregion

        //录像通道状态， 1:录像，0:不录像
        private byte[] recChanState;
        /// <summary>报警通道状态， 1:有报警，0:无报警</summary>
        private byte[] alarmChanState;
       
        #region Properties
        /// <summary>
        /// 设备所在窗口
        /// </summary>
        public Window MyLoginView_T { get; set; }
        /// <summary>
        /// Window reference stored as given; nothing in this class reads it.
        /// </summary>
        public Window MyMainView_T { get; set; }
        
        /// <summary>
        /// The setter stores the array reference as given and raises no change notification, so
        /// bindings are not told when the array is replaced.
        /// </summary>
        public byte[] RecChanState
        {
            get { return recChanState; }
            set
            {
                recChanState = value;
            }
        }
        
        /// <summary>
        /// Like RecChanState, replacing the array sends no notification.
        /// </summary>
        public byte[] AlarmChanState
        {
            get { return alarmChanState; }
            set
            {
                alarmChanState = value;
            }
        }

        /// <summary>
        /// Database key of the device, and the only value the == operator compares. The User
        /// constructor sets -1, so any two devices built that way compare equal until an ID is
        /// assigned.
        /// </summary>
        private int id;
        /// <summary>
        /// 设备ID
        /// </summary>
        public int ID
        {
            get { return this.id; }
            set
            {
                this.id = value;
            }
        }

        /// <summary>
        /// Passed to every SQLite lookup and to each default channel, alarm input and alarm output
        /// created in GetAllChannels.
        /// </summary>
        private int userID;
        /// <summary>
        /// 用户ID
        /// </summary>
        public int UserID
        {
            get { return this.userID; }
            set
            {
                this.userID = value;
            }
        }
        
        /// <summary>
        /// Setting a manufacturer also overwrites Port with that vendor's default (TALDAREN 3357,
        /// HIKVISION 8000, DAHUA 37777). Any other value leaves Port unchanged. Assign Port after
        /// Manufacturers when a custom port must survive.
        /// </summary>
        private Manufacturers manufacturers;
        /// <summary>厂家</summary>
        public Manufacturers Manufacturers
        {
            get { return manufacturers; }
            set
            {
                manufacturers = value;
                // Port is written through its property, so its notification goes out before the
                // Manufacturers notification at the end.
                if (this.manufacturers == Manufacturers.TALDAREN)
                {
                    //RITAI接口
                    Port = 3357;
                }
                else if (this.manufacturers == Manufacturers.HIKVISION)
                {
                    //HIK接口
                    Port = 8000;
                }
                else if (this.manufacturers == Manufacturers.DAHUA)
                {
                    //DAHUA接口
                    Port = 37777;
                }
                OnPropertyChanged("Manufacturers");
            }
        }

        /// <summary>
        /// Setting the style also reloads SetServerAddr and DNSPort from configuration, discarding
        /// what they held. In most cases it refreshes SLoginStyle too. Callers that need their own
        /// server address or port must assign them afterwards, as the first constructor does.
        /// </summary>
        private LoginStyle loginStyle;
        /// <summary>
        /// 登录方式
        /// </summary>
        public LoginStyle LoginStyle
        {
            get { return loginStyle; }
            set
            {
                this.loginStyle = value;
                // NORMAL path: the label becomes the normal-login resource string. Going through
                // SLoginStyle writes the loginStyle field back to NORMAL, which matches the value
                // just set.
                if (this.loginStyle == LoginStyle.NORMAL)
                {
                    //string:一般登录
                    SLoginStyle = (string)Application.Current.FindResource("String_Normal_Login");
                    //设置简单服务器地址
                    SetServerAddr = (string)AppConfigHelper.GetValue("SetSimplyServerAddress", typeof(string));
                    DNSPort = (int)AppConfigHelper.GetValue("SetSimplyServerPort", typeof(int));
                }
                else
                {
                    // Non-normal path. When SetSimplyOperateMode is false, the label becomes the
                    // NAT resource string. When it is true, the label is left as it was and only
                    // the server address and port are reloaded.
                    if (!(bool)AppConfigHelper.GetValue("SetSimplyOperateMode", typeof(bool)))
                    {
                        string resource = (string)Application.Current.FindResource("String_Nat_Login");
                        SLoginStyle = resource;
                        //设置简单服务器地址
                        SetServerAddr = (string)AppConfigHelper.GetValue("SetSimplyServerAddress", typeof(string));
                        DNSPort = (int)AppConfigHelper.GetValue("SetSimplyServerPort", typeof(int));
                    }
                    else
                    {
                        //官方新增DNS设置方式
                        SetServerAddr = (string)AppConfigHelper.GetValue("SetSimplyServerAddress", typeof(string));
                        DNSPort = (int)AppConfigHelper.GetValue("SetSimplyServerPort", typeof(int));
                    }
                }
                OnPropertyChanged("LoginStyle");
            }
        }

        private string sLoginStyle;
        /// <summary>
        /// 登录方式
        /// </summary>
        public string SLoginStyle
        {
            get
            {
                return sLoginStyle;
            }
            set
            {
                // Writes the loginStyle field directly rather than the LoginStyle property. This
                // avoids recursion with that setter and skips its config reload and its
                // notification. Only an exact match with the normal-login resource string gives
                // NORMAL. Any other text, including null or the NAT string, gives NAT_THROW.
                sLoginStyle = value;
                if (sLoginStyle == (string)Application.Current.FindResource("String_Normal_Login"))
                {
                    loginStyle = LoginStyle.NORMAL;
                }
                else
                {
                    loginStyle = LoginStyle.NAT_THROW;
                }
                OnPropertyChanged("SLoginStyle");
            }
        }

        private string setServerAddr;
        /// <summary>
        /// 登录服务器
        /// </summary>
        public string SetServerAddr
        {
            get 
            { 
                return this.setServerAddr; 
            }
            set
            {
                this.setServerAddr = value;
                OnPropertyChanged("SetServerAddr");
            }
        }

        private string setLoginDNS;
        /// <summary>
        /// DNS
        /// </summary>
        public string SetLoginDNS
        {
            get 
            { 
                return this.setLoginDNS; 
            }
            set 
            { 
                this.setLoginDNS = value;
                OnPropertyChanged("SetLoginDNS");
            }
        }

        /// <summary>
        /// Paired with SetServerAddr; overwritten from the SetSimplyServerPort configuration value
        /// whenever LoginStyle is assigned.
        /// </summary>
        private int DNSport;
        public int DNSPort
        {
            get
            {
                return this.DNSport;
            }
            set
            {
                this.DNSport = value;
                OnPropertyChanged("DNSPort");
            }
        }

        private string dNSPassword;
        public string DNSPassword
        {
            get
            {
                return this.dNSPassword;
            }
            set
            {
                this.dNSPassword = value;
                OnPropertyChanged("DNSPassword");
            }
        }

        /// <summary>
        /// Plain flag with notification; no code in this class sets or reads it.
        /// </summary>
        private bool isNatLoginStyle;
        public bool IsNatLoginStyle
        {
            get { return this.isNatLoginStyle; }
            set
            {
                this.isNatLoginStyle = value;
                OnPropertyChanged("IsNatLoginStyle");
            }
        }

        private string name;
        /// <summary>设备名称</summary>
        public string Name
        {
            // Also the text ToString returns for this device.
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        private string description;
        /// <summary>
        /// 设备描述
        /// </summary>
        public string Description
        {
            get 
            { 
                return this.description; 
            }
            set 
            { 
                this.description = value;
                OnPropertyChanged("Description");
            }
        }

        private string ip;
        /// <summary>
        /// 设备IP
        /// </summary>
        public string IP
        {
            get 
            { 
                return this.ip; 
            }
            set 
            { 
                this.ip = value;
                OnPropertyChanged("IP");
            }
        }

        /// <summary>
        /// Also written by the Manufacturers setter, so the final value depends on which of the two
        /// is assigned last.
        /// </summary>
        private int port;
        /// <summary>
        /// 设备端口
        /// </summary>
        public int Port
        {
            get 
            { 
                return this.port; 
            }
            set 
            { 
                this.port = value;
                OnPropertyChanged("Port");
            }
        }

        /// <summary>
        /// Stored without change notification; only the first constructor sets it from its
        /// argument.
        /// </summary>
        private bool isSetServer;
        /// <summary>
        /// 是否设置服务器
        /// </summary>
        public bool IsSetServer
        {
            get { return isSetServer; }
            set
            {
                isSetServer = value;
            }
        }

        private string userName;
        /// <summary>
        /// 设备用户名
        /// </summary>
        public string UserName
        {
            get 
            { 
                return this.userName; 
            }
            set 
            { 
                this.userName = value;
                OnPropertyChanged("UserName");
            }
        }

        /// <summary>
        /// Unlike UserName, this setter raises no change notification, so a bound view is not told
        /// when the password changes.
        /// </summary>
        private string password;
        /// <summary>
        /// 设备密码
        /// </summary>
        public string Password
        {
            get 
            { 
                return this.password; 
            }
            set 
            { 
                this.password = value;
            }
        }

        /// <summary>
        /// Confirmation copy. Both constructors initialise it equal to Password, and Backup and
        /// Rollback leave it untouched.
        /// </summary>
        private string passwordRepeat;
        /// <summary>
        /// 设备密码
        /// </summary>
        public string PasswordRepeat
        {
            get
            {
                return this.passwordRepeat;
            }
            set
            {
                this.passwordRepeat = value;
            }
        }

        /// <summary>
        /// Replacing the list also notifies both combined lists, since their getters derive from
        /// it. Adding or removing items inside Channels does not refresh the combined lists until a
        /// notification makes a binding read them again.
        /// </summary>
        private ObservableCollection<Channel> channels;
        /// <summary>
        /// 设备通道列表
        /// </summary>
        public ObservableCollection<Channel> Channels
        {
            get 
            {
                return this.channels; 
            }
            set 
            { 
                this.channels = value;
                OnPropertyChanged("Channels");

                //重载 ChannelsAndAlarmOutputs
                OnPropertyChanged("ChannelsAndAlarmOutputs");

                //重载 ChannelsAndAlarmInputs
                OnPropertyChanged("ChannelsAndAlarmInputs");
            }
        }

        /// <summary>
        /// Replacing it notifies ChannelsAndAlarmInputs so views re-read the merged list.
        /// </summary>
        private ObservableCollection<AlarmInput> alarmInputs;
        /// <summary>
        /// 设备报警输入列表
        /// </summary>
        public ObservableCollection<AlarmInput> AlarmInputs
        {
            get 
            { 
                return this.alarmInputs; 
            }
            set 
            { 
                this.alarmInputs = value;
                OnPropertyChanged("AlarmInputs");

                //重载 ChannelsAndAlarmInputs
                OnPropertyChanged("ChannelsAndAlarmInputs");
            }
        }

        private ObservableCollection<AlarmOutput> alarmOutputs;
        /// <summary>
        /// 设备报警输出列表
        /// </summary>
        public ObservableCollection<AlarmOutput> AlarmOutputs
        {
            get 
            { 
                return this.alarmOutputs; 
            }
            set 
            { 
                this.alarmOutputs = value;
                OnPropertyChanged("AlarmOutputs");
                //重载 ChannelsAndAlarmOutputs
                OnPropertyChanged("ChannelsAndAlarmOutputs");
            }
        }

        /// <summary>
        /// Derived list. Each read builds a new collection of all channels followed by all alarm
        /// inputs, or returns null if either source list is null. For 4 channels and 2 inputs it
        /// returns 6 items, with channels at positions 0 to 3. A value assigned through the setter
        /// is replaced by the next read.
        /// </summary>
        private ObservableCollection<object> channelsAndAlarmInputs;
        /// <summary>
        /// 通道-报警输入
        /// </summary>
        public ObservableCollection<object> ChannelsAndAlarmInputs
        {
            get
            {
                if (Channels != null && AlarmInputs != null)
                {
                    ObservableCollection<object> channelsAndAlarmInputs = new ObservableCollection<object>();
                    if (Channels != null)
                    {
                        foreach (Channel channel in Channels)
                        {
                            channelsAndAlarmInputs.Add(channel);
                        }
                    }
                    if (AlarmInputs != null)
                    {
                        foreach (AlarmInput alarmInput in AlarmInputs)
                        {
                            channelsAndAlarmInputs.Add(alarmInput);
                        }
                    }
                    this.channelsAndAlarmInputs = channelsAndAlarmInputs;
                }
                else
                {
                    this.channelsAndAlarmInputs = null;
                }
                return this.channelsAndAlarmInputs;
            }
            set
            {
                this.channelsAndAlarmInputs = value;
                OnPropertyChanged("ChannelsAndAlarmInputs");
            }
        }

        /// <summary>
        /// Same as ChannelsAndAlarmInputs but with alarm outputs after the channels; it is null
        /// while either list is null and rebuilt on every read.
        /// </summary>
        private ObservableCollection<object> channelsAndAlarmOutputs;
        /// <summary>
        /// 通道-报警输出
        /// </summary>
        public ObservableCollection<object> ChannelsAndAlarmOutputs
        {
            get
            {
                if (Channels != null && AlarmOutputs != null)
                {
                    ObservableCollection<object> channelsAndAlarmOutputs = new ObservableCollection<object>();
                    if (Channels != null)
                    {
                        foreach (Channel channel in Channels)
                        {
                            channelsAndAlarmOutputs.Add(channel);
                        }
                    }
                    if (AlarmOutputs != null)
                    {
                        foreach (AlarmOutput alarmOutput in AlarmOutputs)
                        {
                            channelsAndAlarmOutputs.Add(alarmOutput);
                        }
                    }
                    this.channelsAndAlarmOutputs = channelsAndAlarmOutputs;
                }
                else
                {
                    this.channelsAndAlarmOutputs = null;
                }
                return this.channelsAndAlarmOutputs;
            }
            set
            {
                this.channelsAndAlarmOutputs = value;
                OnPropertyChanged("ChannelsAndAlarmOutputs");
            }
        }

        /// <summary>
        /// The IsLoginningDevice setter reads this flag. Set IsConnected before changing
        /// IsLoginningDevice to get the intended connecting and visibility state.
        /// </summary>
        private bool isConnected;
        /// <summary>
        /// 设备是否已经连接
        /// </summary>
        public bool IsConnected
        {
            get
            {
                return this.isConnected;
            }
            set
            {
                this.isConnected = value;
                OnPropertyChanged("IsConnected");
            }
        }

        private bool isDeviceOffLine;
        /// <summary>
        /// 设备是否离线
        /// </summary>
        public bool IsDeviceOffLine
        {
            get
            {
                return this.isDeviceOffLine;
            }
            set
            {
                this.isDeviceOffLine = value;
                OnPropertyChanged("IsDeviceOffLine");
            }
        }

        /// <summary>
        /// Set true by the IsLoginningDevice setter whenever login is not in progress, and false
        /// while logging in without a connection.
        /// </summary>
        private bool isStartToConnecttingDevice;
        /// <summary>
        /// 设备开始连接
        /// </summary>
        public bool IsStartToConnecttingDevice
        {
            get
            {
                return this.isStartToConnecttingDevice;
            }
            set
            {
                this.isStartToConnecttingDevice = value;
                OnPropertyChanged("IsStartToConnecttingDevice");
            }
        }

        private bool isClickedLogoutCommand;
        /// <summary>
        /// 设备退出状态
        /// </summary>
        public bool IsClickedLogoutCommand
        {
            get
            {
                return this.isClickedLogoutCommand;
            }
            set
            {
                this.isClickedLogoutCommand = value;
                OnPropertyChanged("IsClickedLogoutCommand");
            }
        }

        private bool isVisibilityDevice;
        /// <summary>
        /// 设备节点可视
        /// </summary>
        public bool IsVisibilityDevice
        {
            get
            {
                return this.isVisibilityDevice;
            }
            set
            {
                this.isVisibilityDevice = value;
                OnPropertyChanged("IsVisibilityDevice");
            }
        }

        private bool isLoginningDevice;
        /// <summary>
        /// 设备正在登录
        /// </summary>
        public bool IsLoginningDevice
        {
            get
            {
                return this.isLoginningDevice;
            }
            set
            {
                // The value is stored first because the checks below read IsLoginningDevice.
                // Logging in while disconnected shows the node (connecting false, visible true).
                // Not logging in hides it (connecting true, visible false), whether connected or
                // not. Logging in while already connected changes neither flag.
                this.isLoginningDevice = value;
                //未连接视图显示状态
                if (IsLoginningDevice == true && this.IsConnected == false)
                {
                    //未连接-未连接中
                    this.IsStartToConnecttingDevice = false;
                    //可视化
                    this.IsVisibilityDevice = true;
                }
                //未连接视图不显示状态
                if (IsLoginningDevice == false && this.IsConnected == false)
                {
                    //已连接-未连接中
                    this.IsStartToConnecttingDevice = true;
                    //不可视化
                    this.IsVisibilityDevice = false;
                }
                //已连接视图不显示状态
                if (IsLoginningDevice == false && this.IsConnected == true)
                {
                    //已连接-未连接中
                    this.IsStartToConnecttingDevice = true;
                    //不可视化
                    this.IsVisibilityDevice = false;
                }
                // Raised after the dependent flags, each of which has already sent its own
                // notification.
                OnPropertyChanged("IsLoginningDevice");
            }
        }

        private bool isTalkback;
        /// <summary>
        /// 设备是否停止语音
        /// </summary>
        public bool IsTalkback
        {
            get
            {
                return this.isTalkback;
            }
            set
            {
                this.isTalkback = value;
                OnPropertyChanged("IsTalkback");
            }
        }

        /// <summary>
        /// These counts set how many default entries GetAllChannels creates when the database
        /// returns nothing. They raise no notifications, and HDiskNumber is not used in this class.
        /// </summary>
        private int alarmInputNumber;
        /// <summary>
        /// 报警输入数
        /// </summary>
        public int AlarmInputNumber
        {
            get 
            { 
                return this.alarmInputNumber; 
            }
            set 
            { 
                this.alarmInputNumber = value; 
            }
        }
        
        private int alarmOutputNumber;
        /// <summary>
        /// 报警输出数
        /// </summary>
        public int AlarmOutputNumber
        {
            get 
            { 
                return this.alarmOutputNumber; 
            }
            set 
            { 
                this.alarmOutputNumber = value; 
            }
        }

        private int channelNumber;
        /// <summary>
        /// 通道数
        /// </summary>
        public int ChannelNumber
        {
            get 
            { 
                return this.channelNumber; 
            }
            set 
            { 
                this.channelNumber = value; 
            }
        }

        private int hDiskNumber;
        /// <summary>
        /// 硬盘数
        /// </summary>
        public int HDiskNumber
        {
            get 
            { 
                return this.hDiskNumber; 
            }
            set 
            { 
                this.hDiskNumber = value; 
            }
        }

        /// <summary>
        /// Both constructors start this at -1, the same starting value as ListenHandle and
        /// TalkHandle.
        /// </summary>
        private int handle;
        /// <summary>
        /// 设备句柄(视频)
        /// </summary>
        public int Handle
        {
            get 
            { 
                return this.handle; 
            }
            set 
            { 
                this.handle = value; 
            }
        }

        private string mac;
        /// <summary>
        /// 设备MAC
        /// </summary>
        public string Mac
        {
            // Stored without notification and not part of Backup.
            get { return this.mac; }
            set { this.mac = value; }
        }

        /// <summary>
        /// Starts at -1 in both constructors, like Handle.
        /// </summary>
        private int listenHandle;
        /// <summary>
        /// 布防句柄
        /// </summary>
        public int ListenHandle
        {
            get { return this.listenHandle; }
            set { this.listenHandle = value; }
        }
    
        /// <summary>
        /// Starts at -1 in both constructors, like Handle.
        /// </summary>
        private int talkHandle;
        /// <summary>
        /// 语音句柄
        /// </summary>
        public int TalkHandle
        {
            get { return this.talkHandle; }
            set { this.talkHandle = value; }
        }

        /// <summary>
        /// Kept without notification, so views bound to it are not updated on change.
        /// </summary>
        private bool isLostConnection;
        /// <summary>
        /// 设备是否掉线
        /// </summary>
        public bool IsLostConnection
        {
            get { return this.isLostConnection; }
            set { this.isLostConnection = value; }
        }
        #endregion

        #region Initializes
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="manufacturers">厂家</param>
        /// <param name="name">设备名</param>
        /// <param name="description">设备描述</param>
        /// <param name="ip">设备IP地址</param>
        /// <param name="port">端口</param>
        /// <param name="userName">用户名</param>
        /// <param name="password">密码</param>
        /// <param name="mac">Mac地址</param>
        /// <param name="loginS">登录方式</param>
        /// <param name="serAddr">登录服务器</param>
        /// <param name="sDNS">DNS</param>
        /// <param name="dnsport">端口</param>
        /// <param name="sDNSPassword">DNS密码</param>
        /// <param name="issetServer">是否设置服务器</param>
        public Device(int id, int userID, Manufacturers manufacturers, string name, string description, string ip, int port, string userName, string password,
            string mac, string loginS, string serAddr, string sDNS, int dnsport, string sDNSPassword, bool issetServer)
        {
            this.ID = id;
            this.UserID = userID;
            this.Manufacturers = manufacturers;
            this.Name = name;
            this.Description = description;
            this.IP = ip;
            // Assigned after Manufacturers so this argument replaces the vendor default that the
            // Manufacturers setter just wrote.
            this.Port = port;
            this.UserName = userName;
            this.Password = password;
            this.PasswordRepeat = this.Password;

            this.IsConnected = false;
            this.IsTalkback = false;

            // Handles start at -1 here and for ListenHandle and TalkHandle below.
            this.Handle = -1;
            this.AlarmInputNumber = 0;
            this.AlarmOutputNumber = 0;
            this.ChannelNumber = 0;

            // Null lists make GetAllChannels load them later. Each null assignment still raises
            // notifications, and the combined getters return null while any list is null.
            this.Channels = null;
            this.AlarmInputs = null;
            this.AlarmOutputs = null;

            this.Mac = mac;

            this.ListenHandle = -1;
            this.TalkHandle = -1;

            this.IsLostConnection = false;

            // The field is written directly, bypassing the SLoginStyle setter, and the LoginStyle
            // setter below then decides the label. On a NORMAL match the label is reset to the
            // normal resource. Otherwise it becomes the NAT resource when SetSimplyOperateMode is
            // false, and the loginS text is kept when it is true.
            this.sLoginStyle = loginS;
            if (sLoginStyle == (string)Application.Current.FindResource("String_Normal_Login"))
            {
                this.LoginStyle = LoginStyle.NORMAL;
            }
            else
            {
                this.LoginStyle = LoginStyle.NAT_THROW;
            }
            // Assigned after LoginStyle because that setter loads the server address and DNS port
            // from configuration. These lines replace them with the stored values.
            this.SetServerAddr = serAddr;
            this.SetLoginDNS = sDNS;
            this.DNSPort = dnsport;
            this.DNSPassword = sDNSPassword;
            this.IsSetServer = issetServer;

            // The IsLoginningDevice setter on the next line, with IsConnected false, sets this
            // flag and IsVisibilityDevice the same way again (connecting true, visible false).
            this.IsStartToConnecttingDevice = true;
            this.IsLoginningDevice = false;
            this.IsVisibilityDevice = false;
            this.IsClickedLogoutCommand = false;
            this.IsDeviceOffLine = false;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public Device(User user)
        {
            // -1 for a device that has no database ID yet; see the == operator for the effect on
            // comparisons.
            this.ID = -1;
            this.UserID = user.ID;
            // TALDAREN makes the setter put Port at 3357, and Port is set to the same value again
            // below.
            this.Manufacturers = Manufacturers.TALDAREN;
            // This reads the server address and port from configuration. The address is cleared on
            // the next line, while DNSPort keeps the configured value.
            this.LoginStyle = LoginStyle.NORMAL;
            this.SetServerAddr = string.Empty;
            // The user's DNS login name serves as both the DNS name and the device name.
            this.SetLoginDNS = user.DnsLoginName;

            this.Name = user.DnsLoginName;
            this.Description = string.Empty;
            this.IP = string.Empty;
            this.Port = 3357;
            this.UserName = string.Empty;
            this.Password = string.Empty;
            this.PasswordRepeat = string.Empty;

            this.IsConnected = false;
            this.IsTalkback = false;

            this.Handle = -1;
            this.AlarmInputNumber = 0;
            this.AlarmOutputNumber = 0;
            this.ChannelNumber = 0;

            this.Channels = null;
            this.AlarmInputs = null;
            this.AlarmOutputs = null;

            this.Mac = string.Empty;

            this.ListenHandle = -1;
            this.TalkHandle = -1;

            // Unlike the other constructor, this one leaves IsStartToConnecttingDevice,
            // IsVisibilityDevice, IsLoginningDevice, IsClickedLogoutCommand, IsDeviceOffLine,
            // IsSetServer and DNSPassword unset, so they keep their defaults of false or null.
            this.IsLostConnection = false;
        }
        #endregion

        #region Methods
        /// <summary>
        /// 备份设备
        /// </summary>
        public void Backup()
        {
            // Captures the seven editable fields; call it before an edit so Rollback can restore
            // them. Rollback without an earlier Backup writes defaults: null strings, 0 for the
            // port and the enum's default manufacturer.
            manufacturersBackup = this.Manufacturers;
            nameBackup = this.Name;
            descriptionBackup = this.Description;
            ipBackup = this.IP;
            portBackup = this.Port;
            userNameBackup = this.UserName;
            passwordBackup = this.Password;
        }

        /// <summary>
        /// 备份还原
        /// </summary>
        public void Rollback()
        {
            // Manufacturers is restored first because its setter may overwrite Port. Port is
            // restored afterwards so the saved value wins.
            this.Manufacturers = manufacturersBackup;
            this.Name = nameBackup;
            this.Description = descriptionBackup;
            this.IP = ipBackup;
            this.Port = portBackup;
            this.UserName = userNameBackup;
            this.Password = passwordBackup;
        }

        /// <summary>
        /// 获取通道列表
        /// </summary>
        public void GetAllChannels(Device SelectedDevice)
        {
            //通道处理
            if (this.Channels == null)
            {
                // Each of the three lists is loaded only while it is null, so repeated calls keep
                // existing lists. The database result is used as returned, even when empty. Only a
                // null result creates ChannelNumber default channels, each saved with AddChannel
                // before it is added.
                ObservableCollection<Channel> chls = SQLiteDatabaseHelper.GetDeviceChannels(UserID, this);
                if (chls == null)
                {
                    chls = new ObservableCollection<Channel>();
                    for (int index = 0; index < this.ChannelNumber; index++)
                    {
                        //通道句柄
                        int m_lRealHandle = -1;
                        // Channel numbers are 1-based. With ChannelNumber 3 the loop makes
                        // channels 1, 2 and 3, each named with the String_Channel resource plus
                        // its number.
                        int chlNum = index + 1;
                        string chlName = (string)Application.Current.FindResource("String_Channel") + chlNum.ToString();
                        CodeStreamType csType;
                        // The stream type comes from the SelectedDevice argument's login style,
                        // not this device's. NAT_THROW gives SecondaryCIF, and any other style
                        // gives Main.
                        if (SelectedDevice.LoginStyle == LoginStyle.NAT_THROW)
                        {
                            csType = CodeStreamType.SecondaryCIF;
                        }
                        else
                        {
                            csType = CodeStreamType.Main;
                        }
                        bool isVisibility = true;
                        bool isOpen = true;
                        bool isOpenSound = true;
                        bool isRecord = false;
                        string recPath = string.Empty;
                        // Default channel: live handle -1, visible, open and sound on, not
                        // recording, empty record path.
                        Channel channel = new Channel(this, m_lRealHandle, UserID, chlNum, chlName, csType, isVisibility, isOpen, isOpenSound, isRecord, recPath);
                        SQLiteDatabaseHelper.AddChannel(channel);
                        chls.Add(channel);
                    }
                }
                //赋值
                this.Channels = chls;
            }
            //报警输入处理
            if (this.AlarmInputs == null)
            {
                // Alarm inputs follow the same pattern, sized by AlarmInputNumber. Each default
                // input gets number index + 1 and an empty name, and its resource-based name is
                // filled in before it is saved.
                ObservableCollection<AlarmInput> alarmIps = SQLiteDatabaseHelper.GetDeviceAlarmInputs(UserID, this);
                if (alarmIps == null)
                {
                    alarmIps = new ObservableCollection<AlarmInput>();
                    for (int index = 0; index < this.AlarmInputNumber; index++)
                    {
                        AlarmInput alarmInput = new AlarmInput(this, -1, UserID, string.Empty, index + 1, true, false, string.Empty);
                        alarmInput.Name = (string)Application.Current.FindResource("String_AlarmInput") + (index + 1).ToString();
                        SQLiteDatabaseHelper.AddAlarmInput(alarmInput);
                        alarmIps.Add(alarmInput);
                    }
                }
                //赋值
                this.AlarmInputs = alarmIps;
            }
            //报警输出处理
            if (this.AlarmOutputs == null)
            {
                // Alarm outputs repeat the pattern with AlarmOutputNumber. Their constructor takes
                // no number, so the position appears only in the name; the third output, for
                // example, ends in 3.
                ObservableCollection<AlarmOutput> alarmOps = SQLiteDatabaseHelper.GetDeviceAlarmOutputs(UserID, this);
                if (alarmOps == null)
                {
                    alarmOps = new ObservableCollection<AlarmOutput>();
                    for (int index = 0; index < this.AlarmOutputNumber; index++)
                    {
                        AlarmOutput alarmOutput = new AlarmOutput(this, -1, UserID, string.Empty, false);
                        alarmOutput.Name = (string)Application.Current.FindResource("String_AlarmOutput") + (index + 1).ToString();
                        SQLiteDatabaseHelper.AddAlarmOutput(alarmOutput);
                        alarmOps.Add(alarmOutput);
                    }
                }
                //赋值
                this.AlarmOutputs = alarmOps;
            }
        }

        /// <summary>
        /// 获取设备名
        /// </summary>
        public override string ToString()
        {
            // Returns Name as is, so lists that display a device through ToString show its name.
            return this.Name;
        }

        /// <summary>
        /// 设备对象重载的==运算符实现
        /// </summary>
        public static bool operator ==(Device device1, Device device2)
        {
            //如果两个对象都是null或者相等
            if (object.ReferenceEquals(device1, device2)) { return true; }

            //如果其中的一个对象为空引用
            if ((object)device1 == null || (object)device2 == null) { return false; }

            //赋给值比较
            return device1.ID == device2.ID;
        }

        /// <summary>
        /// 设备对象重载的!=运算符实现
        /// </summary>
        public static bool operator !=(Device device1, Device device2)
        {
            // Negates ==. That operator returns true for two nulls, false when only one is null,
            // and otherwise compares IDs. Distinct objects with the same ID, such as two new
            // devices both at -1, therefore count as equal.
            return !(device1 == device2);
        }
        #endregion
    }
}
