using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;

using System.Text.RegularExpressions;                   //正则表达式命名空间

using SurveillanceSystem.Types;                         //引用类型命名空间
using SurveillanceSystem.Models;                        //引用数据结构命名空间

namespace SurveillanceSystem.Helper
{
    /// <summary>
    /// 此类用来完成  跟MIS SDk相关代码封装
    /// </summary>
    static class SdkHelper
    {
        #region 字段区域

        /// <summary>
        /// 是否设置设备地址
        /// </summary>
        static bool IsSetServer = false;

        #endregion

        #region 方法区域

        #region 判断类
        /// <summary>
        /// 检查IP转换方法
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        static bool IsValidIP(string ip)
        {
            // The pattern is not anchored, so extra text around a dotted quad still matches. Each
            // part must then parse as an int, or int.Parse throws.
            if (Regex.IsMatch(ip, @"[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}"))
            {
                string[] ipSplitArray = ip.Split('.');
                // Four parts are required by the digit check below. A six-part string passes this
                // length test, but only its first four parts are range-checked.
                if (ipSplitArray.Length == 4 || ipSplitArray.Length == 6)
                {
                    // Each of the first four parts must be below 256.
                    if (int.Parse(ipSplitArray[0]) < 256 && int.Parse(ipSplitArray[1]) < 256 & int.Parse(ipSplitArray[2]) < 256 & int.Parse(ipSplitArray[3]) < 256)
                    {
                        return true;
                    }
                    return false;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// 获取连接字符串的类型
        /// </summary>
        /// <param name="strCon"></param>
        /// <returns></returns>
        static int GetConnectStringType(string strCon)
        {
            // -1 means empty, 0 an IP address, 1 a www domain ending in com, com.cn, net or cn,
            // and 2 anything else.
            int type = 0;
            if (strCon == string.Empty)
            {
                return -1;
            }
            string sRegex1 = @"(http://|)www\.(\w*)\.(com|com.cn|net|cn)$";
            if (IsValidIP(strCon))              // 如果是一个ip格式的地址
            {
                type = 0;
            }
            else if (Regex.IsMatch(strCon, sRegex1))                   //如果是一个域名
            {
                type = 1;
            }
            else             //如果是二级域名
            {
                type = 2;
            }
            return type;
        }

        /// <summary>
        /// 判断是否正确IP地址
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public static bool IsCorrenctIP(string ip)
        {
            //正则匹配IP地址的规则
            string pattern = @"(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])";
            // The pattern is not anchored, so any string that contains a valid dotted quad passes.
            if (Regex.IsMatch(ip, pattern))
            {
                return true;
            }
            return false;
        }
        #endregion

        #region SDK相关方法
        /// <summary>
        /// 初始化SDK
        /// </summary>
        /// <param name="dhLostConnectionDelegate">大華設備離綫事件委托</param>
        /// <returns></returns>
        public static bool InitSdk(DHSdkFunction.fDisConnect dhLostConnectionDelegate)
        {
            bool ret = false;

            // Each result overwrites ret, so only the DH initialisation result is returned.
            ret = TaldarenSdkFunction.CMSNET_DVR_Init();

            ret = HKSdkFunction.NET_DVR_Init();
            if (ret)
            {
                // Audio mode is set only after a successful init.
                HKSdkFunction.NET_DVR_SetAudioMode(2);
            }

            // The callback is kept by the SDK. The caller must keep the delegate alive for the
            // life of the SDK, or the garbage collector may collect it.
            ret = DHSdkFunction.CLIENT_Init(dhLostConnectionDelegate, 0);
            if (ret)
            {
                // The DH connect timeout is set to 5000 ms after a successful init.
                DHSdkFunction.CLIENT_SetConnectTime(5000, 0);
            }

            return ret;
        }

        /// <summary>
        /// 释放SDK资源
        /// </summary>
        /// <returns></returns>
        public static bool DeInitSdk()
        {
            // Only the HK cleanup result is returned. The DH cleanup result is ignored.
            bool ret = TaldarenSdkFunction.CMSNET_DVR_Cleanup();

            ret = HKSdkFunction.NET_DVR_Cleanup();

            DHSdkFunction.CLIENT_Cleanup();

            return ret;
        }

        #endregion

        #region 设备类方法

        /// <summary>
        /// 设置NAT服務器地址
        /// </summary>
        /// <param name="strServerName"></param>
        static void SetNatServer(string strServerName)
        {
            TaldarenSdkFunction.CMSNET_DVR_SetDomainServer(strServerName);
            IsSetServer = true;
        }

        /// <summary>
        /// 连接设备
        /// </summary>
        /// <param name="device">设备</param>
        /// <returns></returns>
        public static int taldarenLoginDeviceForTiming(Device device)
        {
            int handle = -1;
            try
            {
                if (device.Manufacturers == Manufacturers.TALDAREN)
                {
                    TaldarenSdkFunction.TaldarenNetDvrDeviceInfo deviceInfo = new TaldarenSdkFunction.TaldarenNetDvrDeviceInfo();
                    if (device.LoginStyle == LoginStyle.NORMAL)        //IP连接方式
                    {
                        int deviceVersion = TaldarenSdkFunction.CMSNET_DVR_GetDVRVersion(device.IP, (int)device.Port);                 //判断设备版本,如果是NVR则使用扩展登录接口

                        if (deviceVersion < 0)
                        {
                            return -1;
                        }
                        // The version returned picks the login call: 2 selects the user-name
                        // login, 1 the level login by role, and 0 the plain login. A negative
                        // version means the device was not reached.
                        if (deviceVersion == 2)         //NVR
                        {
                            handle = TaldarenSdkFunction.CMSNET_DVR_LoginByUserName(device.IP, (int)device.Port, device.UserName, device.Password, out deviceInfo);
                        }
                        else if (deviceVersion == 1)    //DVS
                        {
                            int nRetLevel = -1;

                            // The level login takes a role level, not a user name. Only these
                            // Chinese or English role names are recognised. Any other name leaves
                            // the level at -1.
                            if (device.UserName == "管理员" || device.UserName == "Admin")
                            {
                                nRetLevel = (int)DvsLevel.DVS_LEVEL_ADMIN;
                            }
                            else if (device.UserName == "操作员1" || device.UserName == "Operator1")
                            {
                                nRetLevel = (int)DvsLevel.DVS_LEVEL_OPERATOR1;
                            }
                            else if (device.UserName == "操作员2" || device.UserName == "Operator2")
                            {
                                nRetLevel = (int)DvsLevel.DVS_LEVEL_OPERATOR2;
                            }
                            else if (device.UserName == "操作员3" || device.UserName == "Operator3")
                            {
                                nRetLevel = (int)DvsLevel.DVS_LEVEL_OPERATOR3;
                            }
                            else if (device.UserName == "操作员4" || device.UserName == "Operator4")
                            {
                                nRetLevel = (int)DvsLevel.DVS_LEVEL_OPERATOR4;
                            }
                            else if (device.UserName == "操作员5" || device.UserName == "Operator5")
                            {
                                nRetLevel = (int)DvsLevel.DVS_LEVEL_OPERATOR5;
                            }
                            else if (device.UserName == "操作员6" || device.UserName == "Operator6")
                            {
                                nRetLevel = (int)DvsLevel.DVS_LEVEL_OPERATOR6;
                            }
                            else if (device.UserName == "操作员7" || device.UserName == "Operator7")
                            {
                                nRetLevel = (int)DvsLevel.DVS_LEVEL_OPERATOR7;
                            }

                            handle = TaldarenSdkFunction.CMSNET_DVR_LoginEx(device.IP, (int)device.Port, nRetLevel, device.Password, out deviceInfo);
                        }
                        else if (deviceVersion == 0)    //DVR
                        {
                            handle = TaldarenSdkFunction.CMSNET_DVR_Login(device.IP, (int)device.Port, device.UserName, device.Password, out deviceInfo);
                        }
                    }
                    else     //域名DNS登录方式
                    {
                        // The simplified operation mode comes from the application config. In that
                        // mode a bare server name is expanded to a www address.
                        if (!(bool)AppConfigHelper.GetValue("SetSimplyOperateMode", typeof(bool)))  //如果不是简化登录，设置Svr地址和端口                
                        {
                            string sRegex1 = @"(http://|)www\.(\w*)\.(com|com.cn|net|cn)$";
                            string svrAddress = string.Empty;

                            if (!Regex.IsMatch(device.SetServerAddr, sRegex1))
                            {
                                svrAddress = device.SetServerAddr;
                            }
                            else
                            {
                                svrAddress = device.SetServerAddr;
                            }

                            SetNatServer(svrAddress);
                            handle = TaldarenSdkFunction.CMSNET_DVR_LoginByDNS(device.SetLoginDNS, device.DNSPassword, device.DNSPort, device.Port, device.UserName, device.Password, out deviceInfo);
                        }
                        else      //如果是简化登录，则设置统一服务器地址和端口  一键连接
                        {
                            string sRegex1 = @"(http://|)www\.(\w*)\.(com|com.cn|net|cn)$";
                            string svrAddress = string.Empty;

                            if (!Regex.IsMatch(device.SetServerAddr, sRegex1))              //自动添加 www和.com
                            {
                                svrAddress = @"www." + device.SetServerAddr + @".com";
                            }
                            else
                            {
                                svrAddress = device.SetServerAddr;
                            }

                            SetNatServer(svrAddress);
                            handle = TaldarenSdkFunction.CMSNET_DVR_LoginByDNS(device.SetLoginDNS, device.DNSPassword, device.DNSPort, device.Port, device.UserName, device.Password, out deviceInfo);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception becomes -5, which callers can tell apart from the -1 login
                // failure.
                return -5;
            }
            return handle;
        }


        /// <summary>
        /// 手动连接设备
        /// </summary>
        /// <param name="loginUser">缓存的用户</param>
        /// <param name="device">设备</param>
        /// <returns></returns>
        public static bool ConnectDevice(User loginUser, Device device)
        {
            try
            {
                // The offline flag is cleared first. It is set again only when DNS login reports
                // -2.
                device.IsDeviceOffLine = false;

                if (device.Manufacturers == Manufacturers.TALDAREN)
                {
                    device.IsLoginningDevice = true;                //正在登录设备

                    TaldarenSdkFunction.TaldarenNetDvrDeviceInfo deviceInfo = new TaldarenSdkFunction.TaldarenNetDvrDeviceInfo();
                    int ret = -1;
                    if (device.LoginStyle == LoginStyle.NORMAL)        //IP连接方式
                    {
                        int deviceVersion = TaldarenSdkFunction.CMSNET_DVR_GetDVRVersion(device.IP, (int)device.Port);                 //判断设备版本,如果是NVR则使用扩展登录接口

                        if (deviceVersion < 0)
                        {
                            return false;
                        }
                        if (deviceVersion == 2)         //NVR
                        {
                            ret = TaldarenSdkFunction.CMSNET_DVR_LoginByUserName(device.IP, (int)device.Port, device.UserName, device.Password, out deviceInfo);
                        }
                        else if (deviceVersion == 1)    //DVS
                        {
                            int nRetLevel = -1;

                            if (device.UserName == "管理员" || device.UserName == "Admin")
                            {
                                nRetLevel = (int)DvsLevel.DVS_LEVEL_ADMIN;
                            }
                            else if (device.UserName == "操作员1" || device.UserName == "Operator1")
                            {
                                nRetLevel = (int)DvsLevel.DVS_LEVEL_OPERATOR1;
                            }
                            else if (device.UserName == "操作员2" || device.UserName == "Operator2")
                            {
                                nRetLevel = (int)DvsLevel.DVS_LEVEL_OPERATOR2;
                            }
                            else if (device.UserName == "操作员3" || device.UserName == "Operator3")
                            {
                                nRetLevel = (int)DvsLevel.DVS_LEVEL_OPERATOR3;
                            }
                            else if (device.UserName == "操作员4" || device.UserName == "Operator4")
                            {
                                nRetLevel = (int)DvsLevel.DVS_LEVEL_OPERATOR4;
                            }
                            else if (device.UserName == "操作员5" || device.UserName == "Operator5")
                            {
                                nRetLevel = (int)DvsLevel.DVS_LEVEL_OPERATOR5;
                            }
                            else if (device.UserName == "操作员6" || device.UserName == "Operator6")
                            {
                                nRetLevel = (int)DvsLevel.DVS_LEVEL_OPERATOR6;
                            }
                            else if (device.UserName == "操作员7" || device.UserName == "Operator7")
                            {
                                nRetLevel = (int)DvsLevel.DVS_LEVEL_OPERATOR7;
                            }

                            ret = TaldarenSdkFunction.CMSNET_DVR_LoginEx(device.IP, (int)device.Port, nRetLevel, device.Password, out deviceInfo);
                        }
                        else if (deviceVersion == 0)    //DVR
                        {
                            ret = TaldarenSdkFunction.CMSNET_DVR_Login(device.IP, (int)device.Port, device.UserName, device.Password, out deviceInfo);
                        }
                    }
                    else     //域名DNS登录方式
                    {
                        if (!(bool)AppConfigHelper.GetValue("SetSimplyOperateMode", typeof(bool)))  //如果不是简化登录，设置Svr地址和端口                
                        {
                            string sRegex1 = @"(http://|)www\.(\w*)\.(com|com.cn|net|cn)$";

                            string svrAddress = string.Empty;

                            if (!Regex.IsMatch(device.SetServerAddr, sRegex1))           //自动添加 www和.com
                            {
                                if (!IsCorrenctIP(device.SetServerAddr))
                                {
                                    svrAddress = @"www." + device.SetServerAddr + @".com";
                                }
                                else
                                {
                                    svrAddress = device.SetServerAddr;
                                }
                            }
                            else
                            {
                                svrAddress = device.SetServerAddr;
                            }

                            SetNatServer(svrAddress);
                            ret = TaldarenSdkFunction.CMSNET_DVR_LoginByDNS(device.SetLoginDNS, device.DNSPassword, device.DNSPort, device.Port, device.UserName, device.Password, out deviceInfo);
                            // A result of -2 means the device is offline. The user is told and no
                            // login is recorded.
                            if (ret == -2)
                            {
                                device.IsDeviceOffLine = true;

                                string Info = device.Name + (string)Application.Current.FindResource("String_DeviceOffLine");

                                MessageBox.Show(Info);
                                return false;
                            }
                        }
                        else      //如果是简化登录，则设置统一服务器地址和端口                        
                        {
                            string sRegex1 = @"(http://|)www\.(\w*)\.(com|com.cn|net|cn)$";

                            string svrAddress = string.Empty;
                            if (!Regex.IsMatch(device.SetServerAddr, sRegex1))              //自动添加 www和.com
                            {
                                if (!IsCorrenctIP(device.SetServerAddr))
                                {
                                    svrAddress = @"www." + device.SetServerAddr + @".com";
                                }
                                else
                                {
                                    svrAddress = device.SetServerAddr;
                                }
                            }
                            else
                            {
                                svrAddress = device.SetServerAddr;
                            }

                            SetNatServer(svrAddress);
                            // In simplified mode, the DNS login uses the signed-in user's
                            // credentials rather than those stored on the device.
                            ret = TaldarenSdkFunction.CMSNET_DVR_LoginByDNS(loginUser.DnsLoginName, loginUser.DnsLoginPassword, device.DNSPort, device.Port, device.UserName, device.Password, out deviceInfo);

                            if (ret == -2)
                            {
                                device.IsDeviceOffLine = true;

                                string Info = device.Name + (string)Application.Current.FindResource("String_DeviceOffLine");

                                MessageBox.Show(Info);
                                return false;
                            }
                        }
                    }

                    // The TALDAREN SDK returns a non-negative handle on success.
                    if (ret >= 0)
                    {
                        string macAddress = string.Empty;

                        byte[] macArray = new byte[6];

                        TaldarenSdkFunction.CMSNET_DVR_GetMac(ret, macArray);

                        for (int i = 0; i < 6; i++)
                        {
                            int iTempt = macArray[i];

                            // No padding is applied, so a byte of 0x0A becomes "a" and a byte of
                            // 0x00 becomes "0". The stored MAC must keep this format, or the
                            // comparison below sees a changed device.
                            var tempt = iTempt.ToString("x");           //16进制格式

                            macAddress += tempt;
                        }

                        // The first successful login records the MAC. A different MAC later means
                        // different hardware at this address. In that case channels and alarm
                        // ports are dropped and the device row is deleted and added again.
                        if (device.Mac == string.Empty)
                        {
                            device.Mac = macAddress;
                            SQLiteDatabaseHelper.UpdateDevice(device);
                        }
                        else if (device.Mac != macAddress)
                        {
                            // The collections are cleared before AddDevice so that the old
                            // hardware's channels and alarm ports are not written back.
                            device.Channels = null;
                            device.AlarmInputs = null;
                            device.AlarmOutputs = null;

                            device.Mac = macAddress;
                            SQLiteDatabaseHelper.DeleteDevice(device);
                            SQLiteDatabaseHelper.AddDevice(device);
                        }

                        string logContent = string.Format("[{0}]", device.Name);
                        Log log = new Log(-1, LogType.DeviceLogin, loginUser.LoginName, DateTime.Now, DateTime.Now, logContent);
                        SQLiteDatabaseHelper.AddLog(log);

                        device.IsConnected = true;
                        device.IsLoginningDevice = false;               //设备登录完毕
                        device.Handle = ret;

                        device.AlarmInputNumber = deviceInfo.byAlarmInPortNum;
                        device.AlarmOutputNumber = deviceInfo.byAlarmOutPortNum;
                        device.ChannelNumber = deviceInfo.byChanNum;

                        device.HDiskNumber = deviceInfo.byDiskNum;

                        // The state arrays are sized by channel count before the SDK fills them.
                        device.RecChanState = new byte[device.ChannelNumber];
                        TaldarenSdkFunction.CMSNET_DVR_GetChanRecStatus(ret, device.RecChanState, device.ChannelNumber);

                        device.AlarmChanState = new byte[device.ChannelNumber];
                        TaldarenSdkFunction.CMSNET_DVR_GetChanAlarmStatus(ret, device.AlarmChanState, device.ChannelNumber);

                        return true;
                    }
                    return false;
                }
                else if (device.Manufacturers == Manufacturers.HIKVISION)                  //海康
                {
                    HKSdkFunction.NET_DVR_DEVICEINFO_V30 deviceInfo = new HKSdkFunction.NET_DVR_DEVICEINFO_V30();
                    int ret = HKSdkFunction.NET_DVR_Login_V30(device.IP, (ushort)device.Port, device.UserName, device.Password, out deviceInfo);

                    // This SDK returns -1 on failure.
                    if (ret == -1)
                    {
                        return false;
                    }

                    #region MAC
                    string macAddress = GetMacAddress(device.IP);

                    // Same MAC rule as the TALDAREN branch. When the MAC changes, the device row is
                    // recreated without channels or alarm ports.
                    if (device.Mac == string.Empty)
                    {
                        device.Mac = macAddress;
                        SQLiteDatabaseHelper.UpdateDevice(device);
                    }
                    else if (device.Mac != macAddress)
                    {
                        device.Channels = null;
                        device.AlarmInputs = null;
                        device.AlarmOutputs = null;

                        device.Mac = macAddress;
                        SQLiteDatabaseHelper.DeleteDevice(device);
                        SQLiteDatabaseHelper.AddDevice(device);
                    }
                    #endregion

                    string logContent = string.Format("[{0}]", device.Name);
                    Log log = new Log(-1, LogType.DeviceLogin, loginUser.LoginName, DateTime.Now, DateTime.Now, logContent);
                    SQLiteDatabaseHelper.AddLog(log);

                    device.IsConnected = true;
                    device.Handle = ret;

                    device.AlarmInputNumber = deviceInfo.byAlarmInPortNum;
                    device.AlarmOutputNumber = deviceInfo.byAlarmOutPortNum;
                    device.ChannelNumber = deviceInfo.byChanNum;

                    // Alarm listening starts only after IsConnected is set, because
                    // StartHKAlarmMonitor checks that flag.
                    StartHKAlarmMonitor(device);
                }
                else        //大华
                {
                    DHSdkFunction.NET_DEVICEINFO deviceInfo = new DHSdkFunction.NET_DEVICEINFO();
                    int nError = 0;
                    int ret = DHSdkFunction.CLIENT_Login(device.IP, (ushort)device.Port, device.UserName, device.Password, out deviceInfo, out nError);

                    // This SDK returns 0 on failure.
                    if (ret == 0)       //登录失败
                    {
                        return false;
                    }

                    string macAddress = GetMacAddress(device.IP);

                    // Same MAC rule as the other vendors.
                    if (device.Mac == string.Empty)
                    {
                        device.Mac = macAddress;
                        SQLiteDatabaseHelper.UpdateDevice(device);
                    }
                    else if (device.Mac != macAddress)
                    {
                        device.Channels = null;
                        device.AlarmInputs = null;
                        device.AlarmOutputs = null;

                        device.Mac = macAddress;
                        SQLiteDatabaseHelper.DeleteDevice(device);
                        SQLiteDatabaseHelper.AddDevice(device);
                    }

                    string logContent = string.Format("[{0}]", device.Name);
                    Log log = new Log(-1, LogType.DeviceLogin, loginUser.LoginName, DateTime.Now, DateTime.Now, logContent);
                    SQLiteDatabaseHelper.AddLog(log);

                    device.IsConnected = true;
                    device.Handle = ret;

                    device.AlarmInputNumber = deviceInfo.byAlarmInPortNum;
                    device.AlarmOutputNumber = deviceInfo.byAlarmOutPortNum;
                    device.ChannelNumber = deviceInfo.byChanNum;

                    // Alarm listening starts after IsConnected is set, which StartDHAlarmMonitor
                    // requires.
                    StartDHAlarmMonitor(device);
                }
            }
            catch (Exception ex)
            {
                // Exceptions go on to the caller, so IsLoginningDevice may remain true.
                throw ex;
            }

            return true;
        }

        /// <summary>
        /// 断开连接
        /// </summary>
        /// <param name="loginUser">缓存的用户</param>
        /// <param name="device"></param>
        public static bool DisconnectDevice(User loginUser, Device device)
        {
            bool ret = false;

            #region 停止正在播放视频

            if (device.Channels != null)
            {
                foreach (Channel currentChannel in device.Channels)
                {
                    if (currentChannel.IsPlaying && currentChannel.PlayingInfos != null)
                    {
                        for (int i = currentChannel.PlayingInfos.Count; i > 0; i--)
                        {
                            // Always index 0, because a successful StopPlayChannel removes that
                            // entry from PlayingInfos. The loop count is fixed at the start, so a
                            // failed stop does not make it run forever.
                            StopPlayChannel(currentChannel.PlayingInfos[0], currentChannel);
                        }
                    }
                }
            }

            #endregion

            if (device.Manufacturers == Manufacturers.TALDAREN)
            {
                device.IsLoginningDevice = false;               //设备登录完毕
                // With a handle of -1 no logout is attempted. ret stays false and the device keeps
                // its connected state.
                if (device.Handle != -1)
                {
                    ret = TaldarenSdkFunction.CMSNET_DVR_Logout(device.Handle);
                }
            }
            else if (device.Manufacturers == Manufacturers.HIKVISION)
            {
                if (device.ListenHandle != -1)
                {
                    // The alarm channel is closed before logout, because it belongs to the login
                    // session.
                    StopHKAlarmMonitor(device.ListenHandle);
                }
                ret = HKSdkFunction.NET_DVR_Logout(device.Handle);
            }
            else
            {
                StopDHAlarmMonitor(device.Handle);
                ret = DHSdkFunction.CLIENT_Logout(device.Handle);
            }

            if (ret)
            {
                string logContent = string.Format("[{0}]", device.Name);
                Log log = new Log(-1, LogType.DeviceLogout, loginUser.LoginName, DateTime.Now, DateTime.Now, logContent);
                SQLiteDatabaseHelper.AddLog(log);

                // The handle is reset so that later calls do not reuse a logged-out session.
                device.Handle = -1;
                device.IsConnected = false;

                return true;
            }
            return false;
        }

        /// <summary>
        /// 设备掉线
        /// </summary>
        /// <param name="loginUser">缓存的用户</param>
        /// <param name="device"></param>
        public static bool OfflineDevice(User loginUser, Device device)
        {
            bool ret = false;

            #region 停止正在播放视频

            if (device.Channels != null)
            {
                foreach (Channel currentChannel in device.Channels)
                {
                    if (currentChannel.IsPlaying && currentChannel.PlayingInfos != null)
                    {
                        for (int i = currentChannel.PlayingInfos.Count; i > 0; i--)
                        {
                            // Same pattern as the disconnect path: each successful stop removes
                            // entry 0, and the count is fixed before the loop starts.
                            StopPlayChannel(currentChannel.PlayingInfos[0], currentChannel);
                        }
                    }
                }
            }

            #endregion

            if (device.Manufacturers == Manufacturers.TALDAREN)
            {
                if (device.Handle != -1)
                {
                    ret = TaldarenSdkFunction.CMSNET_DVR_Logout(device.Handle);
                }
            }
            else if (device.Manufacturers == Manufacturers.HIKVISION)
            {
                if (device.ListenHandle != -1)
                {
                    StopHKAlarmMonitor(device.ListenHandle);
                }
                ret = HKSdkFunction.NET_DVR_Logout(device.Handle);
            }
            else
            {
                StopDHAlarmMonitor(device.Handle);
                ret = DHSdkFunction.CLIENT_Logout(device.Handle);
            }


            if (ret)
            {
                //将设备的句柄赋值为-1，否则会抛内存保护异常

                string logContent = string.Format("[{0}]", device.Name);
                Log log = new Log(-1, LogType.DeviceOffLine, loginUser.LoginName, DateTime.Now, DateTime.Now, logContent);
                SQLiteDatabaseHelper.AddLog(log);
                // The handle is reset to -1 before the device is marked disconnected.
                device.Handle = -1;

                device.IsConnected = false;
                // IsLostConnection is cleared so that the offline state is not handled again.
                device.IsLostConnection = false;
                return true;
            }
            return false;
        }
        #endregion

        #region 实景类方法

        /// <summary>
        /// 实况视频
        /// </summary>
        /// <param name="hwnd">窗口句柄</param>
        /// <param name="channel">通道</param>
        /// <returns></returns>
        public static bool PlayChannel(IntPtr hwnd, Channel channel)
        {
            PlayingInfo pi = channel.GetChannelPlayInfo(hwnd);

            int ret = -1;
            if (channel.Parent.Manufacturers == Manufacturers.TALDAREN)
            {
                TaldarenSdkFunction.TaldarenNetDvrClientInfo clientInfo = new TaldarenSdkFunction.TaldarenNetDvrClientInfo();
                clientInfo.lChannel = channel.No;
                clientInfo.lLinkMode = (uint)channel.CodeStreamType;
                clientInfo.hPlayWnd = hwnd;

                ret = TaldarenSdkFunction.CMSNET_DVR_RealPlay(channel.Parent.Handle, ref clientInfo);
            }
            else if (channel.Parent.Manufacturers == Manufacturers.HIKVISION)
            {
                int previewBlock = 0;
                int linkMode = (int)channel.CodeStreamType;
                // Link mode 2 is sent to this SDK as 1.
                if (linkMode == 2)
                {
                    linkMode = 1;
                }

                HKSdkFunction.NET_DVR_CLIENTINFO clientInfo = new HKSdkFunction.NET_DVR_CLIENTINFO();
                clientInfo.lChannel = channel.No;
                clientInfo.lLinkMode = linkMode;
                clientInfo.hPlayWnd = hwnd;

                ret = HKSdkFunction.NET_DVR_RealPlay_V30(channel.Parent.Handle, ref clientInfo, null, ref previewBlock, false);
            }
            else
            {
                DHSdkFunction.RealPlayType playStream = DHSdkFunction.RealPlayType.DH_RType_RealPlay;
                if (channel.CodeStreamType == CodeStreamType.SecondaryCIF)
                {
                    playStream = DHSdkFunction.RealPlayType.DH_RType_RealPlay_1;
                }
                else if (channel.CodeStreamType == CodeStreamType.SecondaryQCIF)
                {
                    playStream = DHSdkFunction.RealPlayType.DH_RType_RealPlay_2;
                }

                // Channel numbers for this vendor are zero-based, so one is subtracted from No.
                ret = DHSdkFunction.CLIENT_RealPlayEx(channel.Parent.Handle, channel.No - 1, hwnd, playStream);

                // This SDK returns 0 on failure. It is mapped to -1 so that the shared check ret
                // >= 0 below works for all vendors.
                if (ret == 0)
                {
                    ret = -1;
                }
            }

            if (ret >= 0)
            {
                // A new PlayingInfo replaces any entry found for this window, and each successful
                // play adds one more entry to PlayingInfos.
                pi = new PlayingInfo();
                pi.Hwnd = hwnd;
                pi.Handle = ret;
                pi.DeviceName = channel.Parent.Name;
                pi.CodeStream = channel.CodeStreamType;
                pi.Manufacturers = channel.Parent.Manufacturers;
                pi.CorrespondingChannel = channel;

                TimerCallback tcb = new TimerCallback(GetKbps);
                // The first tick runs at once, then every 1000 ms on a thread-pool thread, to
                // refresh Tip. It is disposed in StopPlayChannel.
                pi.MyTimer = new Timer(tcb, pi, 0, 1000);

                channel.PlayingInfos.Add(pi);
                channel.IsPlaying = true;

                return true;
            }

            return false;
        }

        /// <summary>
        /// 实况视频
        /// </summary>
        /// <param name="hwnd">窗口句柄</param>
        /// <param name="channel">通道</param>
        /// <param name="codeStreamType">码流类型</param>
        /// <returns></returns>
        public static bool PlayChannel(IntPtr hwnd, Channel channel, CodeStreamType codeStreamType)
        {
            PlayingInfo pi = channel.GetChannelPlayInfo(hwnd);

            int ret = -1;
            if (channel.Parent.Manufacturers == Manufacturers.TALDAREN)
            {
                TaldarenSdkFunction.TaldarenNetDvrClientInfo clientInfo = new TaldarenSdkFunction.TaldarenNetDvrClientInfo();
                clientInfo.lChannel = channel.No;
                clientInfo.lLinkMode = (uint)codeStreamType;
                clientInfo.hPlayWnd = hwnd;

                ret = TaldarenSdkFunction.CMSNET_DVR_RealPlay(channel.Parent.Handle, ref clientInfo);
            }
            else if (channel.Parent.Manufacturers == Manufacturers.HIKVISION)
            {
                int previewBlock = 0;
                int linkMode = (int)codeStreamType;
                if (linkMode == 2)
                {
                    linkMode = 1;
                }

                HKSdkFunction.NET_DVR_CLIENTINFO clientInfo = new HKSdkFunction.NET_DVR_CLIENTINFO();
                clientInfo.lChannel = channel.No;
                clientInfo.lLinkMode = linkMode;
                clientInfo.hPlayWnd = hwnd;

                ret = HKSdkFunction.NET_DVR_RealPlay_V30(channel.Parent.Handle, ref clientInfo, null, ref previewBlock, false);
            }
            else
            {
                DHSdkFunction.RealPlayType playStream = DHSdkFunction.RealPlayType.DH_RType_RealPlay_0;
                if (codeStreamType == CodeStreamType.SecondaryCIF)
                {
                    playStream = DHSdkFunction.RealPlayType.DH_RType_RealPlay_1;
                }
                else if (codeStreamType == CodeStreamType.SecondaryQCIF)
                {
                    playStream = DHSdkFunction.RealPlayType.DH_RType_RealPlay_2;
                }

                ret = DHSdkFunction.CLIENT_RealPlayEx(channel.Parent.Handle, channel.No - 1, hwnd, playStream);

                if (ret == 0)
                {
                    ret = -1;
                }
            }

            if (ret >= 0)
            {
                pi = new PlayingInfo();
                pi.Hwnd = hwnd;
                pi.Handle = ret;
                pi.DeviceName = channel.Parent.Name;
                pi.CodeStream = channel.CodeStreamType;
                pi.Manufacturers = channel.Parent.Manufacturers;
                pi.CorrespondingChannel = channel;

                TimerCallback tcb = new TimerCallback(GetKbps);
                pi.MyTimer = new Timer(tcb, pi, 0, 1000);

                channel.PlayingInfos.Add(pi);
                channel.IsPlaying = true;

                return true;
            }

            return false;
        }

        /// <summary>
        /// 停止播放通道
        /// </summary>
        /// <param name="pi">正在播放通道信息</param>
        /// <param name="channel">通道</param>
        /// <returns></returns>
        public static bool StopPlayChannel(PlayingInfo pi, Channel channel)
        {
            bool ret = false;
            if (pi != null)
            {
                // Sound, recording and zoom are stopped before the stream, because they use the
                // same handle.
                if (pi.IsSoundOpen)
                {
                    CloseRealTimePlayingSound(pi, channel);
                }

                if (pi.IsVideoRecording)
                {
                    StopRealtmePlayingVideoRecording(pi, channel);
                }

                if (pi.IsMagnifying)
                {
                    StopMagnify(pi);
                }

                if (pi.Manufacturers == Manufacturers.TALDAREN)
                {
                    ret = TaldarenSdkFunction.CMSNET_DVR_StopRealPlay(pi.Handle);
                }
                else if (pi.Manufacturers == Manufacturers.HIKVISION)
                {
                    ret = HKSdkFunction.NET_DVR_StopRealPlay(pi.Handle);
                }
                else
                {
                    ret = DHSdkFunction.CLIENT_StopRealPlayEx(pi.Handle);
                }

                // On failure the entry stays in PlayingInfos and its timer keeps running.
                if (ret)
                {
                    pi.Tip = string.Empty;

                    pi.MyTimer.Dispose();

                    channel.PlayingInfos.Remove(pi);
                    if (channel.PlayingInfos.Count == 0)
                    {
                        channel.IsPlaying = false;
                    }

                    return true;
                }

                return false;
            }
            return true;
        }

        /// <summary>
        /// 打开实况声音
        /// </summary>
        /// <param name="pi">正在播放通道信息</param>
        /// <param name="channel">通道</param>
        /// <returns></returns>
        public static bool OpenRealTimePlayingSound(PlayingInfo pi, Channel channel)
        {
            bool ret = false;
            if (pi != null && !pi.IsSoundOpen)
            {
                if (pi.Manufacturers == Manufacturers.TALDAREN)
                {
                    ret = TaldarenSdkFunction.CMSNET_DVR_OpenSoundShare(pi.Handle);
                }
                else if (pi.Manufacturers == Manufacturers.HIKVISION)
                {
                    ret = HKSdkFunction.NET_DVR_OpenSoundShare(pi.Handle);
                }
                else
                {
                    ret = DHSdkFunction.CLIENT_OpenSound(pi.Handle);
                }

                if (ret)
                {
                    pi.IsSoundOpen = true;
                    return true;
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// 关闭实况声音
        /// </summary>
        /// <param name="pi">正在播放通道</param>
        /// <param name="channel">通道</param>
        /// <returns></returns>
        public static bool CloseRealTimePlayingSound(PlayingInfo pi, Channel channel)
        {
            bool ret = false;
            if (pi != null && pi.IsSoundOpen)
            {
                if (pi.Manufacturers == Manufacturers.TALDAREN)
                {
                    ret = TaldarenSdkFunction.CMSNET_DVR_CloseSoundShare(pi.Handle);
                }
                else if (pi.Manufacturers == Manufacturers.HIKVISION)
                {
                    ret = HKSdkFunction.NET_DVR_CloseSoundShare(pi.Handle);
                }
                else
                {
                    // This SDK's close call takes no handle.
                    ret = DHSdkFunction.CLIENT_CloseSound();
                }

                if (ret)
                {
                    pi.IsSoundOpen = false;
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// 实况视频截图
        /// </summary>
        /// <param name="pi">正在播放通道</param>
        /// <param name="channel">通道</param>
        /// <returns></returns>
        public static bool RealtimePlayingScreenshot(PlayingInfo pi, Channel channel)
        {
            bool ret = false;
            if (pi != null)
            {
                #region 获取图片路径

                User user = SQLiteDatabaseHelper.GetUser(channel.UserID);

                string path = user.MyOption.PictureSavedPath;

                path += @"\Normal";
                if (!System.IO.Directory.Exists(path))
                {
                    System.IO.Directory.CreateDirectory(path);
                }

                // The name DeviceID_ChannelNo_time.bmp matches the picture pattern in
                // QueryLocalFile, which finds it under \Normal.
                string fileName = string.Format("{0}_{1}_{2}.bmp", channel.Parent.ID, channel.No, DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss"));

                path += "\\" + fileName;
                #endregion

                if (pi.Manufacturers == Manufacturers.TALDAREN)
                {
                    ret = TaldarenSdkFunction.CMSNET_DVR_CapturePicture(pi.Handle, path);
                }
                else if (pi.Manufacturers == Manufacturers.HIKVISION)
                {
                    ret = HKSdkFunction.NET_DVR_CapturePicture(pi.Handle, path);
                }
                else
                {
                    ret = DHSdkFunction.CLIENT_CapturePicture(pi.Handle, path);
                }

                if (ret)
                {
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// 开始实况录像
        /// 用于手动录像
        /// </summary>
        /// <param name="pi">正在播放通道</param>
        /// <param name="channel">通道</param>
        /// <returns></returns>
        public static bool StartRealtmePlayingVideoRecording(PlayingInfo pi, Channel channel)
        {
            bool ret = false;
            if (pi != null && !pi.IsVideoRecording)
            {
                // Recording is written under the working directory's Temp folder first. It is
                // moved into the user's video folder only on stop.
                string path = System.Environment.CurrentDirectory + @"\Temp";
                if (!System.IO.Directory.Exists(path))
                {
                    System.IO.Directory.CreateDirectory(path);
                }

                string fileName = string.Format("{0}_{1}_{2}.mpg", channel.Parent.ID, channel.No, DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss"));

                path += "\\" + fileName;

                if (pi.Manufacturers == Manufacturers.TALDAREN)
                {
                    ret = TaldarenSdkFunction.CMSNET_DVR_SaveRealData(pi.Handle, path);
                }
                else if (pi.Manufacturers == Manufacturers.HIKVISION)
                {
                    ret = HKSdkFunction.NET_DVR_SaveRealData(pi.Handle, path);
                }
                else
                {
                    ret = DHSdkFunction.CLIENT_SaveRealData(pi.Handle, path);
                }

                if (ret)
                {
                    pi.IsVideoRecording = true;
                    pi.VideoRecordOfRecordingVideoPath = path;
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// 停止实况录像
        /// 用于手动录像
        /// </summary>
        /// <param name="pi">正在播放通道</param>
        /// <param name="channel">通道</param>
        /// <returns></returns>
        public static bool StopRealtmePlayingVideoRecording(PlayingInfo pi, Channel channel)
        {
            bool ret = false;
            if (pi != null && pi.IsVideoRecording)
            {
                if (pi.Manufacturers == Manufacturers.TALDAREN)
                {
                    ret = TaldarenSdkFunction.CMSNET_DVR_StopSaveRealData(pi.Handle);
                }
                else if (pi.Manufacturers == Manufacturers.HIKVISION)
                {
                    ret = HKSdkFunction.NET_DVR_StopSaveRealData(pi.Handle);
                }
                else
                {
                    ret = DHSdkFunction.CLIENT_StopSaveRealData(pi.Handle);
                }

                if (ret)
                {
                    // The stop time is appended to the temporary name, so "ID_No_start.mpg"
                    // becomes "ID_No_start_end.mpg". This matches the video pattern in
                    // QueryLocalFile.
                    string modPath = pi.VideoRecordOfRecordingVideoPath.Remove(pi.VideoRecordOfRecordingVideoPath.LastIndexOf('.')) + "_" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".mpg";
                    string fileName = modPath.Substring(modPath.LastIndexOf(@"\") + 1);

                    User user = SQLiteDatabaseHelper.GetUser(channel.UserID);
                    string location = user.MyOption.VideoSavedPath;


                    modPath = location + @"\LocalVideo";
                    if (!System.IO.Directory.Exists(modPath))
                    {
                        System.IO.Directory.CreateDirectory(modPath);
                    }

                    #region 根据录像类型移动到新位置

                    modPath += @"\Normal";
                    if (!System.IO.Directory.Exists(modPath))
                    {
                        System.IO.Directory.CreateDirectory(modPath);
                    }
                    #endregion

                    modPath += "\\" + fileName;

                    // If the SDK wrote no file, nothing is moved, but recording is still marked as
                    // stopped.
                    if (System.IO.File.Exists(pi.VideoRecordOfRecordingVideoPath))
                    {
                        System.IO.File.Move(pi.VideoRecordOfRecordingVideoPath, modPath);
                    }

                    pi.IsVideoRecording = false;
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// 开始实况录像
        /// 用于联动录像
        /// </summary>
        /// <param name="pi">正在播放通道</param>
        /// <param name="channel">通道</param>
        /// <param name="alarm">报警</param>
        /// <returns></returns>
        public static bool StartRealtmePlayingVideoRecordingByAlarm(PlayingInfo pi, Channel channel, Alarm alarm)
        {
            bool ret = false;
            if (pi != null && !pi.IsVideoRecording)
            {
                string path = System.Environment.CurrentDirectory + @"\Temp";
                if (!System.IO.Directory.Exists(path))
                {
                    System.IO.Directory.CreateDirectory(path);
                }

                // These values are written into the file name that QueryLinkageVideo parses. The
                // field order and the channel-type codes must stay in step with that method.
                int alarmDeviceID = 0;
                int alarmChannelOrInputNo = 0;
                int channelType = 0;                    //0为没有报警通道，1为通道，2为开关量输入

                if (alarm.MyAlarmChannel != null)
                {
                    alarmDeviceID = alarm.MyAlarmChannel.Parent.ID;
                    alarmChannelOrInputNo = alarm.MyAlarmChannel.No;
                    channelType = 1;
                }
                else
                {
                    // When the alarm has no channel, MyAlarmInput must be set.
                    alarmDeviceID = alarm.MyAlarmInput.Parent.ID;
                    alarmChannelOrInputNo = alarm.MyAlarmInput.No;
                    channelType = 2;
                }

                string fileName = string.Format("{0}_{1}_{2}_{3}_{4}_{5}_{6}.mpg", (int)alarm.MyAlarmType, alarmDeviceID, channelType, alarmChannelOrInputNo,
                    channel.Parent.ID, channel.No, DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss"));

                path += "\\" + fileName;

                if (pi.Manufacturers == Manufacturers.TALDAREN)
                {
                    ret = TaldarenSdkFunction.CMSNET_DVR_SaveRealData(pi.Handle, path);
                }
                else if (pi.Manufacturers == Manufacturers.HIKVISION)
                {
                    ret = HKSdkFunction.NET_DVR_SaveRealData(pi.Handle, path);
                }
                else
                {
                    ret = DHSdkFunction.CLIENT_SaveRealData(pi.Handle, path);
                }

                if (ret)
                {
                    pi.IsVideoRecording = true;
                    pi.VideoRecordOfRecordingVideoPath = path;
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// 停止实况录像
        /// 用于联动录像
        /// </summary>
        /// <param name="pi">正在播放通道</param>
        /// <param name="channel">通道</param>
        /// <param name="alarm">报警</param>
        /// <returns></returns>
        public static bool StopRealtmePlayingVideoRecordingByAlarm(PlayingInfo pi, Channel channel, Alarm alarm)
        {
            bool ret = false;
            if (pi != null && pi.IsVideoRecording)
            {
                if (pi.Manufacturers == Manufacturers.TALDAREN)
                {
                    ret = TaldarenSdkFunction.CMSNET_DVR_StopSaveRealData(pi.Handle);
                }
                else if (pi.Manufacturers == Manufacturers.HIKVISION)
                {
                    ret = HKSdkFunction.NET_DVR_StopSaveRealData(pi.Handle);
                }
                else
                {
                    ret = DHSdkFunction.CLIENT_StopSaveRealData(pi.Handle);
                }

                if (ret)
                {
                    // The end time is appended before moving the file, giving the eight-field name
                    // that QueryLinkageVideo expects.
                    string modPath = pi.VideoRecordOfRecordingVideoPath.Remove(pi.VideoRecordOfRecordingVideoPath.LastIndexOf('.')) + "_" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".mpg";
                    string fileName = modPath.Substring(modPath.LastIndexOf(@"\") + 1);

                    User user = SQLiteDatabaseHelper.GetUser(channel.UserID);
                    string location = user.MyOption.VideoSavedPath;

                    modPath = location + @"\LinkageVideo";
                    if (!System.IO.Directory.Exists(modPath))
                    {
                        System.IO.Directory.CreateDirectory(modPath);
                    }

                    modPath += "\\" + fileName;

                    if (System.IO.File.Exists(pi.VideoRecordOfRecordingVideoPath))
                    {
                        System.IO.File.Move(pi.VideoRecordOfRecordingVideoPath, modPath);
                    }

                    pi.IsVideoRecording = false;
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取播放窗口视频分辨率
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <returns></returns>
        public static bool GetResolution(PlayingInfo pi)
        {
            if (pi != null)
            {
                int width = 0;
                int height = 0;

                bool ret = false;
                // Only TALDAREN resolves a resolution here. The other vendors always get false.
                if (pi.Manufacturers == Manufacturers.TALDAREN)
                {
                    ret = TaldarenSdkFunction.CMSNET_DVR_GetVideoResolution(pi.Handle, out width, out height);
                }

                if (ret)
                {
                    pi.WidthOfResolution = width;
                    pi.HeightOfResolution = height;
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// 获取播放缓冲视频分辨率
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <returns></returns>
        public static bool GetLocalResolution(PlayingInfo pi)
        {
            if (pi != null)
            {
                int width = 0;
                int height = 0;

                bool ret = false;
                if (pi.Manufacturers == Manufacturers.TALDAREN)
                {
                    ret = TaldarenSdkFunction.PlayM4_GetVideoResolution(pi.Handle, out width, out height);
                }

                if (ret)
                {
                    pi.WidthOfResolution = width;
                    pi.HeightOfResolution = height;
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// 局部放大
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <returns></returns>
        public static bool Magnify(PlayingInfo pi)
        {
            if (pi != null)
            {
                if (pi.Manufacturers == Manufacturers.TALDAREN)
                {
                    TaldarenSdkFunction.TALDARENRectangle re = new TaldarenSdkFunction.TALDARENRectangle();
                    // The rectangle is converted from X/Y/Bottom/Right to up/left/down/right
                    // edges.
                    re.up = pi.MagnifyRectangle.Y;
                    re.left = pi.MagnifyRectangle.X;
                    re.down = pi.MagnifyRectangle.Bottom;
                    re.right = pi.MagnifyRectangle.Right;

                    bool ret = TaldarenSdkFunction.CMSNET_DVR_VideoZoomin(pi.Handle, ref re, true);
                    return ret;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// 停止局部放大
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <returns></returns>
        public static bool StopMagnify(PlayingInfo pi)
        {
            if (pi != null)
            {
                if (pi.Manufacturers == Manufacturers.TALDAREN)
                {
                    TaldarenSdkFunction.TALDARENRectangle re = new TaldarenSdkFunction.TALDARENRectangle();

                    bool ret = TaldarenSdkFunction.CMSNET_DVR_VideoZoomin(pi.Handle, ref re, false);

                    if (ret)
                    {
                        pi.IsMagnifying = false;
                        return true;
                    }
                    return false;
                }
                else if (pi.Manufacturers == Manufacturers.HIKVISION)
                {
                    // This vendor has no zoom call here. Only the flag is cleared.
                    pi.IsMagnifying = false;
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// 缓冲局部放大
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <returns></returns>
        public static bool LocalMagnify(PlayingInfo pi)
        {
            if (pi != null)
            {
                if (pi.Manufacturers == Manufacturers.TALDAREN)
                {
                    TaldarenSdkFunction.TALDARENRectangle re = new TaldarenSdkFunction.TALDARENRectangle();
                    re.up = pi.MagnifyRectangle.Y;
                    re.left = pi.MagnifyRectangle.X;
                    re.down = pi.MagnifyRectangle.Bottom;
                    re.right = pi.MagnifyRectangle.Right;

                    bool ret = TaldarenSdkFunction.PlayM4_VideoZoomin(pi.Handle, ref re, true);
                    return ret;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// 停止缓冲局部放大
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <returns></returns>
        public static bool StopLocalMagnify(PlayingInfo pi)
        {
            if (pi != null)
            {
                if (pi.Manufacturers == Manufacturers.TALDAREN)
                {
                    TaldarenSdkFunction.TALDARENRectangle re = new TaldarenSdkFunction.TALDARENRectangle();

                    bool ret = TaldarenSdkFunction.PlayM4_VideoZoomin(pi.Handle, ref re, false);

                    if (ret)
                    {
                        pi.IsMagnifying = false;
                        return true;
                    }
                    return false;
                }
                return false;
            }
            return false;
        }
        #endregion

        #region 录像回放类方法

        /// <summary>
        /// 查询视频文件
        /// </summary>
        /// <param name="user">用户</param>
        /// <param name="device">设备</param>
        /// <param name="channel">哪个通道</param>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="videoRecordType">录像类型</param>
        /// <returns></returns>
        public static ObservableCollection<VideoRecord> QueryVideoRecordAsFile(User user, Device device, Channel channel, DateTime startTime, DateTime endTime, VideoRecordType videoRecordType)
        {
            ObservableCollection<VideoRecord> vRecords = new ObservableCollection<VideoRecord>();
            if (device.Manufacturers == Manufacturers.TALDAREN)
            {
                TaldarenSdkFunction.CMSNET_DVR_TIME stStartTime = new TaldarenSdkFunction.CMSNET_DVR_TIME(startTime.Year, startTime.Month, startTime.Day, startTime.Hour, startTime.Minute, startTime.Second);
                TaldarenSdkFunction.CMSNET_DVR_TIME stStopTime = new TaldarenSdkFunction.CMSNET_DVR_TIME(endTime.Year, endTime.Month, endTime.Day, endTime.Hour, endTime.Minute, endTime.Second);

                int type = 0;
                // For All, the normal (type 0) and alarm (type 1) searches run one after the
                // other, and the results are numbered in a single sequence.
                if (videoRecordType == VideoRecordType.All)
                {
                    type = 0;
                    int handle = TaldarenSdkFunction.CMSNET_DVR_FindFile(device.Handle, channel.No, type, ref stStartTime, ref stStopTime);
                    if (handle != -1)
                    {
                        bool isOver = false;
                        do
                        {
                            TaldarenSdkFunction.CMSNET_DVR_FIND_DATA fileData = new TaldarenSdkFunction.CMSNET_DVR_FIND_DATA();
                            int flag = TaldarenSdkFunction.CMSNET_DVR_FindNextFile(handle, out fileData);
                            // -1 and 1001 end the search. Every other value is taken as a file.
                            if (flag == -1 || flag == 1001)
                            {
                                isOver = true;
                            }
                            else
                            {
                                DateTime start = new DateTime(fileData.struStartTime.dwYear, fileData.struStartTime.dwMonth, fileData.struStartTime.dwDay, fileData.struStartTime.dwHour, fileData.struStartTime.dwMinute, fileData.struStartTime.dwSecond);
                                DateTime stop = new DateTime(fileData.struStopTime.dwYear, fileData.struStopTime.dwMonth, fileData.struStopTime.dwDay, fileData.struStopTime.dwHour, fileData.struStopTime.dwMinute, fileData.struStopTime.dwSecond);
                                // The device's size is multiplied by 1000 to match the byte-scale
                                // sizes from the other vendors.
                                int fileSize = fileData.dwFileSize * 1000;
                                string name = fileData.sFileName;
                                bool state = false;

                                VideoRecord vr = new VideoRecord(vRecords.Count + 1, start, stop, fileSize, name, VideoRecordType.Normal, device, state, null, channel, user);
                                vr.IsLocal = false;

                                vRecords.Add(vr);
                            }
                        }
                        while (!isOver);
                    }
                    TaldarenSdkFunction.CMSNET_DVR_FindClose(handle);

                    type = 1;
                    handle = TaldarenSdkFunction.CMSNET_DVR_FindFile(device.Handle, channel.No, type, ref stStartTime, ref stStopTime);
                    if (handle != -1)
                    {
                        bool isOver = false;
                        do
                        {
                            TaldarenSdkFunction.CMSNET_DVR_FIND_DATA fileData = new TaldarenSdkFunction.CMSNET_DVR_FIND_DATA();
                            int flag = TaldarenSdkFunction.CMSNET_DVR_FindNextFile(handle, out fileData);
                            if (flag == -1 || flag == 1001)
                            {
                                isOver = true;
                            }
                            else
                            {
                                DateTime start = new DateTime(fileData.struStartTime.dwYear, fileData.struStartTime.dwMonth, fileData.struStartTime.dwDay, fileData.struStartTime.dwHour, fileData.struStartTime.dwMinute, fileData.struStartTime.dwSecond);
                                DateTime stop = new DateTime(fileData.struStopTime.dwYear, fileData.struStopTime.dwMonth, fileData.struStopTime.dwDay, fileData.struStopTime.dwHour, fileData.struStopTime.dwMinute, fileData.struStopTime.dwSecond);
                                int fileSize = fileData.dwFileSize * 1000;
                                string name = fileData.sFileName;
                                bool state = false;

                                VideoRecord vr = new VideoRecord(vRecords.Count + 1, start, stop, fileSize, name, VideoRecordType.Alarm, device, state, null, channel, user);
                                vr.IsLocal = false;

                                vRecords.Add(vr);
                            }
                        }
                        while (!isOver);
                    }
                    TaldarenSdkFunction.CMSNET_DVR_FindClose(handle);
                }
                else
                {
                    // Any other requested type leaves the search type at 0.
                    if (videoRecordType == VideoRecordType.Normal)
                    {
                        type = 0;
                    }
                    else if (videoRecordType == VideoRecordType.Alarm)
                    {
                        type = 1;
                    }

                    int handle = TaldarenSdkFunction.CMSNET_DVR_FindFile(device.Handle, channel.No, type, ref stStartTime, ref stStopTime);
                    if (handle != -1)
                    {
                        bool isOver = false;
                        do
                        {
                            TaldarenSdkFunction.CMSNET_DVR_FIND_DATA fileData = new TaldarenSdkFunction.CMSNET_DVR_FIND_DATA();
                            int flag = TaldarenSdkFunction.CMSNET_DVR_FindNextFile(handle, out fileData);
                            if (flag == -1 || flag == 1001)
                            {
                                isOver = true;
                            }
                            else
                            {
                                DateTime start = new DateTime(fileData.struStartTime.dwYear, fileData.struStartTime.dwMonth, fileData.struStartTime.dwDay, fileData.struStartTime.dwHour, fileData.struStartTime.dwMinute, fileData.struStartTime.dwSecond);
                                DateTime stop = new DateTime(fileData.struStopTime.dwYear, fileData.struStopTime.dwMonth, fileData.struStopTime.dwDay, fileData.struStopTime.dwHour, fileData.struStopTime.dwMinute, fileData.struStopTime.dwSecond);
                                int fileSize = fileData.dwFileSize * 1000;
                                string name = fileData.sFileName;
                                bool state = false;

                                VideoRecord vr = new VideoRecord(vRecords.Count + 1, start, stop, fileSize, name, videoRecordType, device, state, null, channel, user);
                                vr.IsLocal = false;

                                vRecords.Add(vr);
                            }
                        }
                        while (!isOver);
                    }
                    TaldarenSdkFunction.CMSNET_DVR_FindClose(handle);
                }
            }
            else if (device.Manufacturers == Manufacturers.HIKVISION)
            {
                HKSdkFunction.NET_DVR_TIME stStartTime = new HKSdkFunction.NET_DVR_TIME(startTime.Year, startTime.Month, startTime.Day, startTime.Hour, startTime.Minute, startTime.Second);
                HKSdkFunction.NET_DVR_TIME stStopTime = new HKSdkFunction.NET_DVR_TIME(endTime.Year, endTime.Month, endTime.Day, endTime.Hour, endTime.Minute, endTime.Second);

                HKSdkFunction.NET_DVR_FILECOND findCondition = new HKSdkFunction.NET_DVR_FILECOND();
                findCondition.lChannel = channel.No;
                // 0xFF is passed for the lock filter and, in the All branch, for the file type.
                findCondition.dwIsLocked = 0xFF;
                findCondition.dwUseCardNo = 0;
                findCondition.struStartTime = stStartTime;
                findCondition.struStopTime = stStopTime;

                if (videoRecordType == VideoRecordType.All)
                {
                    findCondition.dwFileType = 0xFF;

                    int handle = HKSdkFunction.NET_DVR_FindFile_V30(device.Handle, ref findCondition);
                    if (handle != -1)
                    {
                        bool isOver = false;

                        do
                        {
                            HKSdkFunction.NET_DVR_FINDDATA_V30 fileData = new HKSdkFunction.NET_DVR_FINDDATA_V30();
                            int flag = HKSdkFunction.NET_DVR_FindNextFile_V30(handle, out fileData);

                            // -1, 1001, 1003 and 1004 end the search. 1002 produces no record but
                            // the loop keeps polling.
                            if (flag == -1 || flag == 1001 || flag == 1003 || flag == 1004)
                            {
                                isOver = true;
                            }
                            else if (flag != 1002)
                            {
                                DateTime start = new DateTime(fileData.struStartTime.dwYear, fileData.struStartTime.dwMonth, fileData.struStartTime.dwDay, fileData.struStartTime.dwHour, fileData.struStartTime.dwMinute, fileData.struStartTime.dwSecond);
                                DateTime stop = new DateTime(fileData.struStopTime.dwYear, fileData.struStopTime.dwMonth, fileData.struStopTime.dwDay, fileData.struStopTime.dwHour, fileData.struStopTime.dwMinute, fileData.struStopTime.dwSecond);
                                int fileSize = (int)fileData.dwFileSize;
                                string name = Encoding.Default.GetString(fileData.sFileName);
                                bool state = false;

                                VideoRecordType videoRdType = VideoRecordType.None;
                                // File types 0, 5 and 6 count as Normal. Every other type counts
                                // as Alarm.
                                if (fileData.byFileType == 0 || fileData.byFileType == 5 || fileData.byFileType == 6)
                                {
                                    videoRdType = VideoRecordType.Normal;
                                }
                                else
                                {
                                    videoRdType = VideoRecordType.Alarm;
                                }

                                VideoRecord vr = new VideoRecord(vRecords.Count + 1, start, stop, fileSize, name, videoRdType, device, state, null, channel, user);
                                vr.IsLocal = false;

                                vRecords.Add(vr);
                            }
                        }
                        while (!isOver);
                    }
                    HKSdkFunction.NET_DVR_FindClose_V30(handle);
                }
                else if (videoRecordType == VideoRecordType.Normal)
                {
                    #region 卡片录像 定时录像 全天录像 手动录像

                    findCondition.dwFileType = 0;
                    int handle = HKSdkFunction.NET_DVR_FindFile_V30(device.Handle, ref findCondition);
                    if (handle != -1)
                    {
                        bool isOver = false;

                        do
                        {
                            HKSdkFunction.NET_DVR_FINDDATA_V30 fileData = new HKSdkFunction.NET_DVR_FINDDATA_V30();
                            int flag = HKSdkFunction.NET_DVR_FindNextFile_V30(handle, out fileData);

                            if (flag == -1 || flag == 1001 || flag == 1003 || flag == 1004)
                            {
                                isOver = true;
                            }
                            else if (flag != 1002)
                            {
                                DateTime start = new DateTime(fileData.struStartTime.dwYear, fileData.struStartTime.dwMonth, fileData.struStartTime.dwDay, fileData.struStartTime.dwHour, fileData.struStartTime.dwMinute, fileData.struStartTime.dwSecond);
                                DateTime stop = new DateTime(fileData.struStopTime.dwYear, fileData.struStopTime.dwMonth, fileData.struStopTime.dwDay, fileData.struStopTime.dwHour, fileData.struStopTime.dwMinute, fileData.struStopTime.dwSecond);
                                int fileSize = fileData.dwFileSize;
                                string name = Encoding.Default.GetString(fileData.sFileName);
                                bool state = false;

                                VideoRecordType videoRdType = VideoRecordType.None;
                                if (fileData.byFileType == 0 || fileData.byFileType == 5 || fileData.byFileType == 6)
                                {
                                    videoRdType = VideoRecordType.Normal;
                                }
                                else
                                {
                                    videoRdType = VideoRecordType.Alarm;
                                }

                                VideoRecord vr = new VideoRecord(vRecords.Count + 1, start, stop, fileSize, name, videoRdType, device, state, null, channel, user);
                                vr.IsLocal = false;

                                vRecords.Add(vr);
                            }
                        }
                        while (!isOver);
                    }
                    HKSdkFunction.NET_DVR_FindClose_V30(handle);
                    #endregion

                    #region 移动侦测录像

                    findCondition.dwFileType = 5;
                    handle = HKSdkFunction.NET_DVR_FindFile_V30(device.Handle, ref findCondition);
                    if (handle != -1)
                    {
                        bool isOver = false;

                        do
                        {
                            HKSdkFunction.NET_DVR_FINDDATA_V30 fileData = new HKSdkFunction.NET_DVR_FINDDATA_V30();
                            int flag = HKSdkFunction.NET_DVR_FindNextFile_V30(handle, out fileData);

                            if (flag == -1 || flag == 1001 || flag == 1003 || flag == 1004)
                            {
                                isOver = true;
                            }
                            else if (flag != 1002)
                            {
                                DateTime start = new DateTime(fileData.struStartTime.dwYear, fileData.struStartTime.dwMonth, fileData.struStartTime.dwDay, fileData.struStartTime.dwHour, fileData.struStartTime.dwMinute, fileData.struStartTime.dwSecond);
                                DateTime stop = new DateTime(fileData.struStopTime.dwYear, fileData.struStopTime.dwMonth, fileData.struStopTime.dwDay, fileData.struStopTime.dwHour, fileData.struStopTime.dwMinute, fileData.struStopTime.dwSecond);
                                int fileSize = fileData.dwFileSize;
                                string name = Encoding.Default.GetString(fileData.sFileName);
                                bool state = false;

                                VideoRecordType videoRdType = VideoRecordType.None;
                                if (fileData.byFileType == 0 || fileData.byFileType == 5 || fileData.byFileType == 6)
                                {
                                    videoRdType = VideoRecordType.Normal;
                                }
                                else
                                {
                                    videoRdType = VideoRecordType.Alarm;
                                }

                                VideoRecord vr = new VideoRecord(vRecords.Count + 1, start, stop, fileSize, name, videoRdType, device, state, null, channel, user);
                                vr.IsLocal = false;

                                vRecords.Add(vr);
                            }
                        }
                        while (!isOver);
                    }
                    HKSdkFunction.NET_DVR_FindClose_V30(handle);
                    #endregion

                    #region 卡号录像

                    findCondition.dwFileType = 6;
                    handle = HKSdkFunction.NET_DVR_FindFile_V30(device.Handle, ref findCondition);
                    if (handle != -1)
                    {
                        bool isOver = false;

                        do
                        {
                            HKSdkFunction.NET_DVR_FINDDATA_V30 fileData = new HKSdkFunction.NET_DVR_FINDDATA_V30();
                            int flag = HKSdkFunction.NET_DVR_FindNextFile_V30(handle, out fileData);

                            if (flag == -1 || flag == 1001 || flag == 1003 || flag == 1004)
                            {
                                isOver = true;
                            }
                            else if (flag != 1002)
                            {
                                DateTime start = new DateTime(fileData.struStartTime.dwYear, fileData.struStartTime.dwMonth, fileData.struStartTime.dwDay, fileData.struStartTime.dwHour, fileData.struStartTime.dwMinute, fileData.struStartTime.dwSecond);
                                DateTime stop = new DateTime(fileData.struStopTime.dwYear, fileData.struStopTime.dwMonth, fileData.struStopTime.dwDay, fileData.struStopTime.dwHour, fileData.struStopTime.dwMinute, fileData.struStopTime.dwSecond);
                                int fileSize = fileData.dwFileSize;
                                string name = Encoding.Default.GetString(fileData.sFileName);
                                bool state = false;

                                VideoRecordType videoRdType = VideoRecordType.None;
                                if (fileData.byFileType == 0 || fileData.byFileType == 5 || fileData.byFileType == 6)
                                {
                                    videoRdType = VideoRecordType.Normal;
                                }
                                else
                                {
                                    videoRdType = VideoRecordType.Alarm;
                                }

                                VideoRecord vr = new VideoRecord(vRecords.Count + 1, start, stop, fileSize, name, videoRdType, device, state, null, channel, user);
                                vr.IsLocal = false;

                                vRecords.Add(vr);
                            }
                        }
                        while (!isOver);
                    }
                    HKSdkFunction.NET_DVR_FindClose_V30(handle);
                    #endregion

                    #region 报警上传录像

                    findCondition.dwFileType = 7;
                    handle = HKSdkFunction.NET_DVR_FindFile_V30(device.Handle, ref findCondition);
                    if (handle != -1)
                    {
                        bool isOver = false;

                        do
                        {
                            HKSdkFunction.NET_DVR_FINDDATA_V30 fileData = new HKSdkFunction.NET_DVR_FINDDATA_V30();
                            int flag = HKSdkFunction.NET_DVR_FindNextFile_V30(handle, out fileData);

                            if (flag == -1 || flag == 1001 || flag == 1003 || flag == 1004)
                            {
                                isOver = true;
                            }
                            else if (flag != 1002)
                            {
                                DateTime start = new DateTime(fileData.struStartTime.dwYear, fileData.struStartTime.dwMonth, fileData.struStartTime.dwDay, fileData.struStartTime.dwHour, fileData.struStartTime.dwMinute, fileData.struStartTime.dwSecond);
                                DateTime stop = new DateTime(fileData.struStopTime.dwYear, fileData.struStopTime.dwMonth, fileData.struStopTime.dwDay, fileData.struStopTime.dwHour, fileData.struStopTime.dwMinute, fileData.struStopTime.dwSecond);
                                int fileSize = fileData.dwFileSize;
                                string name = Encoding.Default.GetString(fileData.sFileName);
                                bool state = false;

                                VideoRecordType videoRdType = VideoRecordType.None;
                                if (fileData.byFileType == 0 || fileData.byFileType == 5 || fileData.byFileType == 6)
                                {
                                    videoRdType = VideoRecordType.Normal;
                                }
                                else
                                {
                                    videoRdType = VideoRecordType.Alarm;
                                }

                                VideoRecord vr = new VideoRecord(vRecords.Count + 1, start, stop, fileSize, name, videoRdType, device, state, null, channel, user);
                                vr.IsLocal = false;

                                vRecords.Add(vr);
                            }
                        }
                        while (!isOver);
                    }
                    HKSdkFunction.NET_DVR_FindClose_V30(handle);
                    #endregion
                }
                else
                {
                    findCondition.dwFileType = 3;
                    int handle = HKSdkFunction.NET_DVR_FindFile_V30(device.Handle, ref findCondition);
                    if (handle != -1)
                    {
                        bool isOver = false;

                        do
                        {
                            HKSdkFunction.NET_DVR_FINDDATA_V30 fileData = new HKSdkFunction.NET_DVR_FINDDATA_V30();
                            int flag = HKSdkFunction.NET_DVR_FindNextFile_V30(handle, out fileData);

                            if (flag == -1 || flag == 1001 || flag == 1003 || flag == 1004)
                            {
                                isOver = true;
                            }
                            else if (flag != 1002)
                            {
                                DateTime start = new DateTime(fileData.struStartTime.dwYear, fileData.struStartTime.dwMonth, fileData.struStartTime.dwDay, fileData.struStartTime.dwHour, fileData.struStartTime.dwMinute, fileData.struStartTime.dwSecond);
                                DateTime stop = new DateTime(fileData.struStopTime.dwYear, fileData.struStopTime.dwMonth, fileData.struStopTime.dwDay, fileData.struStopTime.dwHour, fileData.struStopTime.dwMinute, fileData.struStopTime.dwSecond);
                                int fileSize = fileData.dwFileSize;
                                string name = Encoding.Default.GetString(fileData.sFileName);
                                bool state = false;

                                VideoRecordType videoRdType = VideoRecordType.None;
                                if (fileData.byFileType == 0 || fileData.byFileType == 5 || fileData.byFileType == 6)
                                {
                                    videoRdType = VideoRecordType.Normal;
                                }
                                else
                                {
                                    videoRdType = VideoRecordType.Alarm;
                                }

                                VideoRecord vr = new VideoRecord(vRecords.Count + 1, start, stop, fileSize, name, videoRdType, device, state, null, channel, user);
                                vr.IsLocal = false;

                                vRecords.Add(vr);
                            }
                        }
                        while (!isOver);
                    }
                    HKSdkFunction.NET_DVR_FindClose_V30(handle);
                }
            }
            else
            {
                DHSdkFunction.NET_TIME stStartTime = new DHSdkFunction.NET_TIME(startTime);
                DHSdkFunction.NET_TIME stStopTime = new DHSdkFunction.NET_TIME(endTime);

                #region 普通录像
                if (videoRecordType == VideoRecordType.All || videoRecordType == VideoRecordType.Normal)
                {
                    // Channel numbers for this vendor are zero-based. The last argument is a 5000
                    // ms wait.
                    int result = DHSdkFunction.CLIENT_FindFile(device.Handle, channel.No - 1, 0, null, ref stStartTime, ref stStopTime, false, 5000);
                    if (result != 0)
                    {
                        bool isOver = false;

                        do
                        {
                            DHSdkFunction.NET_RECORDFILE_INFO fileData = new DHSdkFunction.NET_RECORDFILE_INFO();

                            int flag = DHSdkFunction.CLIENT_FindNextFile(result, out fileData);

                            if (flag == 0 || flag == -1)
                            {
                                isOver = true;
                            }
                            else
                            {
                                // With a Normal query, only files of type 0 are kept. With All,
                                // every file is kept.
                                if (videoRecordType != VideoRecordType.Normal || fileData.nRecordFileType == 0)
                                {
                                    DateTime start = new DateTime(fileData.starttime.dwYear, fileData.starttime.dwMonth, fileData.starttime.dwDay, fileData.starttime.dwHour, fileData.starttime.dwMinute, fileData.starttime.dwSecond);
                                    DateTime stop = new DateTime(fileData.endtime.dwYear, fileData.endtime.dwMonth, fileData.endtime.dwDay, fileData.endtime.dwHour, fileData.endtime.dwMinute, fileData.endtime.dwSecond);
                                    int fileSize = (int)fileData.size;
                                    string name = Convert.ToString(fileData.filename);
                                    bool state = false;

                                    VideoRecordType videoRdType = VideoRecordType.None;
                                    if (fileData.nRecordFileType == 0)
                                    {
                                        videoRdType = VideoRecordType.Normal;
                                    }
                                    else if (fileData.nRecordFileType == 1 || fileData.nRecordFileType == 2)
                                    {
                                        videoRdType = VideoRecordType.Alarm;
                                    }

                                    VideoRecord vr = new VideoRecord(vRecords.Count + 1, start, stop, fileSize, name, videoRdType, device, state, null, channel, user);
                                    vr.IsLocal = false;
                                    // The raw file info is kept so that playback and download by
                                    // record file can pass it back to the SDK.
                                    vr.MyObject = fileData;

                                    vRecords.Add(vr);
                                }
                            }
                        }
                        while (!isOver);
                    }
                }
                #endregion
                #region 报警录像
                else if (videoRecordType == VideoRecordType.Alarm)
                {
                    int result = DHSdkFunction.CLIENT_FindFile(device.Handle, channel.No - 1, 3, null, ref stStartTime, ref stStopTime, false, 5000);
                    if (result != 0)
                    {
                        bool isOver = false;

                        do
                        {
                            DHSdkFunction.NET_RECORDFILE_INFO fileData = new DHSdkFunction.NET_RECORDFILE_INFO();

                            int flag = DHSdkFunction.CLIENT_FindNextFile(result, out fileData);

                            if (flag == 0 || flag == -1)
                            {
                                isOver = true;
                            }
                            else
                            {
                                DateTime start = new DateTime(fileData.starttime.dwYear, fileData.starttime.dwMonth, fileData.starttime.dwDay, fileData.starttime.dwHour, fileData.starttime.dwMinute, fileData.starttime.dwSecond);
                                DateTime stop = new DateTime(fileData.endtime.dwYear, fileData.endtime.dwMonth, fileData.endtime.dwDay, fileData.endtime.dwHour, fileData.endtime.dwMinute, fileData.endtime.dwSecond);
                                int fileSize = (int)fileData.size;
                                string name = Convert.ToString(fileData.filename);
                                bool state = false;

                                VideoRecordType videoRdType = VideoRecordType.None;
                                if (fileData.nRecordFileType == 0)
                                {
                                    videoRdType = VideoRecordType.Normal;
                                }
                                else if (fileData.nRecordFileType == 1 || fileData.nRecordFileType == 2)
                                {
                                    videoRdType = VideoRecordType.Alarm;
                                }

                                VideoRecord vr = new VideoRecord(vRecords.Count + 1, start, stop, fileSize, name, videoRdType, device, state, null, channel, user);
                                vr.IsLocal = false;
                                vr.MyObject = fileData;

                                vRecords.Add(vr);
                            }
                        }
                        while (!isOver);
                    }
                }
                #endregion
            }

            return vRecords;
        }

        /// <summary>
        /// 按照时间远程查询视频
        /// </summary>
        /// <param name="user">用户</param>
        /// <param name="device">设备</param>
        /// <param name="channels">搜索设备的通道列表</param>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <returns></returns>
        public static ObservableCollection<VideoRecord> QueryVideoRecordAsTime(User user, Device device, ObservableCollection<Channel> channels, DateTime startTime, DateTime endTime)
        {
            ObservableCollection<VideoRecord> vRecords = new ObservableCollection<VideoRecord>();
            ObservableCollection<Channel> channelsForFileExist = new ObservableCollection<Channel>();

            if (device.Manufacturers == Manufacturers.TALDAREN)
            {
                TaldarenSdkFunction.CMSNET_DVR_TIME stStartTime = new TaldarenSdkFunction.CMSNET_DVR_TIME(startTime.Year, startTime.Month, startTime.Day, startTime.Hour, startTime.Minute, startTime.Second);
                TaldarenSdkFunction.CMSNET_DVR_TIME stStopTime = new TaldarenSdkFunction.CMSNET_DVR_TIME(endTime.Year, endTime.Month, endTime.Day, endTime.Hour, endTime.Minute, endTime.Second);

                int type = 2;
                foreach (Channel currentChannel in channels)
                {
                    int handle = TaldarenSdkFunction.CMSNET_DVR_FindFile(device.Handle, currentChannel.No, type, ref stStartTime, ref stStopTime);
                    if (handle != -1)
                    {
                        TaldarenSdkFunction.CMSNET_DVR_FIND_DATA fileData = new TaldarenSdkFunction.CMSNET_DVR_FIND_DATA();
                        int flag = TaldarenSdkFunction.CMSNET_DVR_FindNextFile(handle, out fileData);
                        // For this vendor, a channel counts as having footage as soon as one file
                        // is found.
                        if (flag != -1 && flag != 1001)
                        {
                            channelsForFileExist.Add(currentChannel);
                        }
                    }
                }
            }
            else if (device.Manufacturers == Manufacturers.HIKVISION)
            {
                HKSdkFunction.NET_DVR_TIME stStartTime = new HKSdkFunction.NET_DVR_TIME(startTime.Year, startTime.Month, startTime.Day, startTime.Hour, startTime.Minute, startTime.Second);
                HKSdkFunction.NET_DVR_TIME stStopTime = new HKSdkFunction.NET_DVR_TIME(endTime.Year, endTime.Month, endTime.Day, endTime.Hour, endTime.Minute, endTime.Second);

                HKSdkFunction.NET_DVR_FILECOND findCondition = new HKSdkFunction.NET_DVR_FILECOND();
                findCondition.dwFileType = 0xFF;
                findCondition.dwIsLocked = 0xFF;
                findCondition.dwUseCardNo = 0;
                findCondition.struStartTime = stStartTime;
                findCondition.struStopTime = stStopTime;

                foreach (Channel currentChannel in channels)
                {
                    findCondition.lChannel = currentChannel.No;
                    int handle = HKSdkFunction.NET_DVR_FindFile_V30(device.Handle, ref findCondition);
                    if (handle != -1)
                    {
                        bool isOver = false;

                        do
                        {
                            HKSdkFunction.NET_DVR_FINDDATA_V30 fileData = new HKSdkFunction.NET_DVR_FINDDATA_V30();
                            int flag = HKSdkFunction.NET_DVR_FindNextFile_V30(handle, out fileData);

                            if (flag == -1 || flag == 1001 || flag == 1003 || flag == 1004)
                            {
                                isOver = true;
                            }
                            else if (flag != 1002)
                            {
                                // The search stops at the first real file, because only the
                                // presence of footage matters here.
                                isOver = true;

                                channelsForFileExist.Add(currentChannel);
                            }
                        }
                        while (!isOver);
                    }
                }
            }
            else
            {
                DHSdkFunction.NET_TIME stStartTime = new DHSdkFunction.NET_TIME(startTime);
                DHSdkFunction.NET_TIME stStopTime = new DHSdkFunction.NET_TIME(endTime);

                foreach (Channel currentChannel in channels)
                {
                    bool ret = false;

                    // The bool output reports whether any recording exists in the range.
                    DHSdkFunction.CLIENT_QueryRecordTime(device.Handle, currentChannel.No - 1, 0, ref stStartTime, ref stStopTime, null, out ret, 5000);
                    if (ret)
                    {
                        channelsForFileExist.Add(currentChannel);
                    }
                }
            }

            if (channelsForFileExist.Count != 0)
            {
                DateTime start = new DateTime(startTime.Year, startTime.Month, startTime.Day, startTime.Hour, startTime.Minute, startTime.Second);
                DateTime stop = new DateTime(endTime.Year, endTime.Month, endTime.Day, endTime.Hour, endTime.Minute, endTime.Second);
                int fileSize = -1;
                string name = string.Empty;
                bool state = true;


                //加入到记录中
                VideoRecord vr = null;
                // With one channel, the record carries that channel. With several, it carries the
                // subset of channels that have footage. A single queried channel is used even
                // though it was confirmed to have footage.
                if (channels.Count == 1)
                {
                    vr = new VideoRecord(vRecords.Count + 1, start, stop, fileSize, name, VideoRecordType.All, device, state, null, channels[0], user);
                    vr.IsChecked = true;
                }
                else
                {
                    vr = new VideoRecord(vRecords.Count + 1, start, stop, fileSize, name, VideoRecordType.All, device, state, channelsForFileExist, null, user);
                    vr.IsChecked = true;
                }

                vRecords.Add(vr);
            }

            return vRecords;
        }
        #endregion

        #region 本地文件查询方法

        /// <summary>
        /// 查询缓存的文件
        /// </summary>
        /// <param name="user">用户</param>
        /// <param name="device">设备</param>
        /// <param name="channel">哪个通道</param>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="videoRecordType">录像类型</param>
        /// <returns></returns>
        public static ObservableCollection<LocalFile> QueryLocalFile(User user, Device device, Channel channel, DateTime startTime, DateTime endTime, VideoRecordType videoRecordType, LocalFileType localFileType)
        {
            ObservableCollection<LocalFile> localFiles = new ObservableCollection<LocalFile>();

            string path = string.Empty;
            if (localFileType == LocalFileType.VideoRecord)
            {
                path = user.MyOption.VideoSavedPath;
                path += @"\LocalVideo";

                if (!System.IO.Directory.Exists(path))
                {
                    System.IO.Directory.CreateDirectory(path);
                }
            }
            else if (localFileType == LocalFileType.Picture)
            {
                path = user.MyOption.PictureSavedPath;

                if (!System.IO.Directory.Exists(path))
                {
                    System.IO.Directory.CreateDirectory(path);
                }
            }

            if (videoRecordType == VideoRecordType.Alarm)
            {
                path += @"\Alarm";
                if (!System.IO.Directory.Exists(path))
                {
                    System.IO.Directory.CreateDirectory(path);
                }

                string[] localFilesArray = System.IO.Directory.GetFiles(path, "*", System.IO.SearchOption.AllDirectories);

                for (int i = 0; i < localFilesArray.Length; i++)
                {
                    string regularExpression = string.Empty;
                    if (localFileType == LocalFileType.VideoRecord)
                    {
                        regularExpression = @"[0-9]*_[0-9]*_[0-9]*-[0-9]*-[0-9]*-[0-9]*-[0-9]*-[0-9]*_[0-9]*-[0-9]*-[0-9]*-[0-9]*-[0-9]*-[0-9]*.mpg";
                    }
                    else if (localFileType == LocalFileType.Picture)
                    {
                        regularExpression = @"[0-9]*_[0-9]*_[0-9]*-[0-9]*-[0-9]*-[0-9]*-[0-9]*-[0-9]*.bmp";
                    }

                    Regex rg = new Regex(regularExpression);
                    // The pattern is not anchored and is matched against the full path. A later
                    // step takes only the part after the last backslash.
                    if (rg.IsMatch(localFilesArray[i]))
                    {
                        // The name is split on '_' as DeviceID_ChannelNo_start_end, with times
                        // written as yyyy-MM-dd-HH-mm-ss. An unparsable field throws, which ends
                        // the whole query.
                        string fileName = localFilesArray[i].Substring(localFilesArray[i].LastIndexOf(@"\") + 1);
                        fileName = fileName.Remove(fileName.LastIndexOf("."));
                        string[] temp = fileName.Split('_');



                        int deviceID = int.Parse(temp[0]);
                        int channelNo = int.Parse(temp[1]);

                        string[] stime = temp[2].Split('-');
                        int year1 = int.Parse(stime[0]);
                        int month1 = int.Parse(stime[1]);
                        int day1 = int.Parse(stime[2]);
                        int hour1 = int.Parse(stime[3]);
                        int minute1 = int.Parse(stime[4]);
                        int second1 = int.Parse(stime[5]);

                        DateTime fileStartTime = new DateTime(year1, month1, day1, hour1, minute1, second1);

                        if (localFileType == LocalFileType.VideoRecord)
                        {
                            string[] etime = temp[3].Split('-');
                            year1 = int.Parse(etime[0]);
                            month1 = int.Parse(etime[1]);
                            day1 = int.Parse(etime[2]);
                            hour1 = int.Parse(etime[3]);
                            minute1 = int.Parse(etime[4]);
                            second1 = int.Parse(etime[5]);
                        }

                        // Pictures carry only one timestamp, so for them the end time equals the
                        // start time.
                        DateTime fileEndTime = new DateTime(year1, month1, day1, hour1, minute1, second1);

                        // This is an overlap test, and a file that merely touches the search
                        // bounds at one end is included. The device ID and channel number are
                        // taken from the first two fields of the file name.
                        if (deviceID == device.ID && channelNo == channel.No && (!(startTime > fileEndTime) && !(endTime < fileStartTime)))
                        {
                            int num = localFiles.Count + 1;
                            // Size is reported in thousands of bytes.
                            int size = (int)new System.IO.FileInfo(localFilesArray[i]).Length / 1000;
                            LocalFile lf = new LocalFile(num, fileStartTime, fileEndTime, size, localFilesArray[i], videoRecordType, localFileType);

                            localFiles.Add(lf);
                        }
                    }
                }
            }
            else if (videoRecordType == VideoRecordType.Normal)
            {
                path += @"\Normal";
                if (!System.IO.Directory.Exists(path))
                {
                    System.IO.Directory.CreateDirectory(path);
                }

                string[] localFilesArray = System.IO.Directory.GetFiles(path, "*", System.IO.SearchOption.AllDirectories);

                for (int i = 0; i < localFilesArray.Length; i++)
                {
                    string regularExpression = string.Empty;
                    if (localFileType == LocalFileType.VideoRecord)
                    {
                        regularExpression = @"[0-9]*_[0-9]*_[0-9]*-[0-9]*-[0-9]*-[0-9]*-[0-9]*-[0-9]*_[0-9]*-[0-9]*-[0-9]*-[0-9]*-[0-9]*-[0-9]*.mpg";
                    }
                    else if (localFileType == LocalFileType.Picture)
                    {
                        regularExpression = @"[0-9]*_[0-9]*_[0-9]*-[0-9]*-[0-9]*-[0-9]*-[0-9]*-[0-9]*.bmp";
                    }

                    Regex rg = new Regex(regularExpression);
                    if (rg.IsMatch(localFilesArray[i]))
                    {
                        string fileName = localFilesArray[i].Substring(localFilesArray[i].LastIndexOf(@"\") + 1);
                        fileName = fileName.Remove(fileName.LastIndexOf("."));
                        string[] temp = fileName.Split('_');

                        int deviceID = int.Parse(temp[0]);
                        int channelNo = int.Parse(temp[1]);

                        string[] stime = temp[2].Split('-');
                        int year1 = int.Parse(stime[0]);
                        int month1 = int.Parse(stime[1]);
                        int day1 = int.Parse(stime[2]);
                        int hour1 = int.Parse(stime[3]);
                        int minute1 = int.Parse(stime[4]);
                        int second1 = int.Parse(stime[5]);

                        DateTime fileStartTime = new DateTime(year1, month1, day1, hour1, minute1, second1);

                        if (localFileType == LocalFileType.VideoRecord)
                        {
                            string[] etime = temp[3].Split('-');
                            year1 = int.Parse(etime[0]);
                            month1 = int.Parse(etime[1]);
                            day1 = int.Parse(etime[2]);
                            hour1 = int.Parse(etime[3]);
                            minute1 = int.Parse(etime[4]);
                            second1 = int.Parse(etime[5]);
                        }

                        DateTime fileEndTime = new DateTime(year1, month1, day1, hour1, minute1, second1);

                        if (deviceID == device.ID && channelNo == channel.No && (!(startTime > fileEndTime) && !(endTime < fileStartTime)))
                        {
                            int num = localFiles.Count + 1;
                            int size = (int)new System.IO.FileInfo(localFilesArray[i]).Length / 1000;
                            LocalFile lf = new LocalFile(num, fileStartTime, fileEndTime, size, localFilesArray[i], videoRecordType, localFileType);

                            localFiles.Add(lf);
                        }
                    }
                }
            }
            else if (videoRecordType == VideoRecordType.All)
            {
                path += @"\Normal";
                if (!System.IO.Directory.Exists(path))
                {
                    System.IO.Directory.CreateDirectory(path);
                }

                string[] localFilesArray = System.IO.Directory.GetFiles(path, "*", System.IO.SearchOption.AllDirectories);

                for (int i = 0; i < localFilesArray.Length; i++)
                {
                    string regularExpression = string.Empty;
                    if (localFileType == LocalFileType.VideoRecord)
                    {
                        regularExpression = @"[0-9]*_[0-9]*_[0-9]*-[0-9]*-[0-9]*-[0-9]*-[0-9]*-[0-9]*_[0-9]*-[0-9]*-[0-9]*-[0-9]*-[0-9]*-[0-9]*.mpg";
                    }
                    else if (localFileType == LocalFileType.Picture)
                    {
                        regularExpression = @"[0-9]*_[0-9]*_[0-9]*-[0-9]*-[0-9]*-[0-9]*-[0-9]*-[0-9]*.bmp";
                    }

                    Regex rg = new Regex(regularExpression);
                    if (rg.IsMatch(localFilesArray[i]))
                    {
                        string fileName = localFilesArray[i].Substring(localFilesArray[i].LastIndexOf(@"\") + 1);
                        fileName = fileName.Remove(fileName.LastIndexOf("."));
                        string[] temp = fileName.Split('_');

                        int deviceID = int.Parse(temp[0]);
                        int channelNo = int.Parse(temp[1]);

                        string[] stime = temp[2].Split('-');
                        int year1 = int.Parse(stime[0]);
                        int month1 = int.Parse(stime[1]);
                        int day1 = int.Parse(stime[2]);
                        int hour1 = int.Parse(stime[3]);
                        int minute1 = int.Parse(stime[4]);
                        int second1 = int.Parse(stime[5]);

                        DateTime fileStartTime = new DateTime(year1, month1, day1, hour1, minute1, second1);

                        if (localFileType == LocalFileType.VideoRecord)
                        {
                            string[] etime = temp[3].Split('-');
                            year1 = int.Parse(etime[0]);
                            month1 = int.Parse(etime[1]);
                            day1 = int.Parse(etime[2]);
                            hour1 = int.Parse(etime[3]);
                            minute1 = int.Parse(etime[4]);
                            second1 = int.Parse(etime[5]);
                        }

                        DateTime fileEndTime = new DateTime(year1, month1, day1, hour1, minute1, second1);

                        if (deviceID == device.ID && channelNo == channel.No && (!(startTime > fileEndTime) && !(endTime < fileStartTime)))
                        {
                            int num = localFiles.Count + 1;
                            int size = (int)new System.IO.FileInfo(localFilesArray[i]).Length / 1000;
                            // Files from the Normal folder are tagged Normal even when the query
                            // asked for All. Alarm folders are not searched in this case.
                            LocalFile lf = new LocalFile(num, fileStartTime, fileEndTime, size, localFilesArray[i], VideoRecordType.Normal, localFileType);

                            localFiles.Add(lf);
                        }
                    }
                }
            }
            return localFiles;
        }

        /// <summary>
        /// 查询缓存的报警视频
        /// </summary>
        /// <param name="user">用户</param>
        /// <param name="alarmDevice">哪个设备发生报警</param>
        /// <param name="alarmChannel">哪个通道发生报警</param>
        /// <param name="alarmInput">闹钟开关量输入</param>
        /// <param name="linkageDevice">联动设备</param>
        /// <param name="linkageChannel">联动通道</param>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="alarmTypes">报警类型</param>
        /// <returns></returns>
        public static ObservableCollection<LocalFile> QueryLinkageVideo(User user, Device alarmDevice, Channel alarmChannel, AlarmInput alarmInput, Device linkageDevice, Channel linkageChannel, DateTime startTime, DateTime endTime, List<AlarmType> alarmTypes)
        {
            ObservableCollection<LocalFile> localFiles = new ObservableCollection<LocalFile>();

            string path = string.Empty;

            path = user.MyOption.VideoSavedPath;
            path += @"\LinkageVideo";
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }

            string[] localFilesArray = System.IO.Directory.GetFiles(path, "*", System.IO.SearchOption.AllDirectories);

            for (int i = 0; i < localFilesArray.Length; i++)
            {
                // Linkage file names have eight '_' fields: alarm type, alarm device ID, channel
                // type, channel or input number, linkage device ID, linkage channel number, start
                // time and end time.
                string regularExpression = @"[0-9]*_[0-9]*_[0-9]*_[0-9]*_[0-9]*_[0-9]*_[0-9]*-[0-9]*-[0-9]*-[0-9]*-[0-9]*-[0-9]*_[0-9]*-[0-9]*-[0-9]*-[0-9]*-[0-9]*-[0-9]*.mpg";

                Regex rg = new Regex(regularExpression);
                if (rg.IsMatch(localFilesArray[i]))
                {
                    string fileName = localFilesArray[i].Substring(localFilesArray[i].LastIndexOf(@"\") + 1);
                    fileName = fileName.Remove(fileName.LastIndexOf("."));
                    string[] temp = fileName.Split('_');


                    #region 视频名

                    int alarmType = int.Parse(temp[0]);                                                      //报警类型
                    int alarmDeviceID = int.Parse(temp[1]);                                                  //报警设备ID
                    int channelType = int.Parse(temp[2]);                                                    //0表示无报警通道 1表示报警通道 2表示开关量报警输入
                    int alarmChannelOrInputNo = int.Parse(temp[3]);                                         //报警通道或输入序号
                    int linkageDeviceID = int.Parse(temp[4]);                                                 //联动设备ID
                    int linkageChannelNo = int.Parse(temp[5]);                                               //联动通道序号

                    string[] stime = temp[6].Split('-');
                    int year1 = int.Parse(stime[0]);
                    int month1 = int.Parse(stime[1]);
                    int day1 = int.Parse(stime[2]);
                    int hour1 = int.Parse(stime[3]);
                    int minute1 = int.Parse(stime[4]);
                    int second1 = int.Parse(stime[5]);

                    DateTime fileStartTime = new DateTime(year1, month1, day1, hour1, minute1, second1);
                    string[] etime = temp[7].Split('-');
                    year1 = int.Parse(etime[0]);
                    month1 = int.Parse(etime[1]);
                    day1 = int.Parse(etime[2]);
                    hour1 = int.Parse(etime[3]);
                    minute1 = int.Parse(etime[4]);
                    second1 = int.Parse(etime[5]);


                    DateTime fileEndTime = new DateTime(year1, month1, day1, hour1, minute1, second1);
                    int size = (int)new System.IO.FileInfo(localFilesArray[i]).Length / 1000;
                    int num = localFiles.Count + 1;
                    LocalFile lf = new LocalFile(num, fileStartTime, fileEndTime, size, localFilesArray[i], VideoRecordType.None, LocalFileType.VideoRecord);
                    // Alarm type numbers follow the cast written at recording start. Numbers
                    // outside 1–4 leave MyAlarmType at its default, so such files match only if
                    // that default is in alarmTypes.
                    switch (alarmType)
                    {
                        case 1: lf.MyAlarmType = AlarmType.DynamicDetection; break;
                        case 2: lf.MyAlarmType = AlarmType.VideoLoss; break;
                        case 3: lf.MyAlarmType = AlarmType.VideoShading; break;
                        case 4: lf.MyAlarmType = AlarmType.OutsideAlarm; break;
                        default: break;
                    }

                    lf.AlarmDeviceID = alarmDeviceID;
                    lf.ChannelType = channelType;
                    lf.AlarmChannelNo = alarmChannelOrInputNo;

                    lf.LinkageDeviceID = linkageDeviceID;
                    lf.LinkageChannelNo = linkageChannelNo;
                    #endregion

                    #region 依次筛选

                    int cType = 0;
                    int cNo = 0;



                    // The channel type follows the file-name encoding: 1 for a channel, 2 for an
                    // alarm input and 0 for neither. An alarm channel takes precedence over an
                    // alarm input.
                    if (alarmChannel != null)
                    {
                        cType = 1;
                        cNo = alarmChannel.No;
                    }
                    else if (alarmInput != null)
                    {
                        cType = 2;
                        cNo = alarmInput.No;
                    }

                    // A file must match one of the requested alarm types and overlap the time
                    // range. Each further filter narrows the set. A linkage device given without
                    // an alarm device matches none of the branches, so no files are returned.
                    if (alarmDevice == null && linkageDevice == null)           //没有制定联动和报警设备
                    {
                        foreach (AlarmType currentAlarmType in alarmTypes)
                        {
                            if (currentAlarmType == lf.MyAlarmType && !(startTime > fileEndTime) && !(endTime < fileStartTime))
                            {
                                localFiles.Add(lf);
                                break;
                            }
                        }
                    }
                    else if (alarmDevice != null && linkageDevice == null)      //指定了报警设备
                    {
                        foreach (AlarmType currentAlarmType in alarmTypes)
                        {
                            if (currentAlarmType == lf.MyAlarmType && lf.AlarmDeviceID == alarmDevice.ID && lf.ChannelType == cType && lf.AlarmChannelNo == cNo && !(startTime > fileEndTime) && !(endTime < fileStartTime))
                            {
                                localFiles.Add(lf);
                                break;
                            }
                        }
                    }
                    else if (alarmDevice != null && linkageDevice != null)      //指定了联动设备
                    {
                        foreach (AlarmType currentAlarmType in alarmTypes)
                        {
                            // linkageChannel must be non-null whenever linkageDevice is given.
                            if (currentAlarmType == lf.MyAlarmType && lf.AlarmDeviceID == alarmDevice.ID && lf.ChannelType == cType && lf.AlarmChannelNo == cNo && lf.LinkageDeviceID == linkageDevice.ID && lf.LinkageChannelNo == linkageChannel.No && !(startTime > fileEndTime) && !(endTime < fileStartTime))
                            {
                                localFiles.Add(lf);
                                break;
                            }
                        }
                    }
                    #endregion
                }
            }
            return localFiles;
        }

        #endregion

        #region 数据与录像时段回放类方法

        /// <summary>
        /// 按文件回放视频录像
        /// </summary>
        /// <param name="videoRecord">录像</param>
        /// <param name="hwnd">窗口句柄</param>
        /// <returns></returns>
        public static bool PlayVideoRecordAsFile(VideoRecord videoRecord, IntPtr hwnd)
        {
            #region 远程录像文件
            if (!videoRecord.IsLocal)
            {
                int handle = videoRecord.Device.Handle;
                string name = videoRecord.Name;
                int lHandle = -1;

                if (videoRecord.Device.Manufacturers == Manufacturers.TALDAREN)
                {
                    lHandle = TaldarenSdkFunction.CMSNET_DVR_PlayBackByName(handle, name, hwnd);
                }
                else if (videoRecord.Device.Manufacturers == Manufacturers.HIKVISION)
                {
                    lHandle = HKSdkFunction.NET_DVR_PlayBackByName(handle, name, hwnd);

                    int outValue = -1;
                    // Playback for this vendor starts only after an explicit PLAYSTART control. If
                    // that control fails, the handle is treated as a failed start.
                    int inValue = -1;
                    byte[] arrInBuffer = new byte[8];
                    byte[] arrOutBuffer = new byte[8];

                    bool ret = HKSdkFunction.NET_DVR_PlayBackControl_V40(lHandle, (int)HKSdkFunction.RemotePlayBackValue.NET_DVR_PLAYSTART, arrInBuffer, inValue, arrOutBuffer, out outValue);
                    if (!ret)
                    {
                        lHandle = -1;
                    }
                }
                else
                {
                    // MyObject must hold the file info that QueryVideoRecordAsFile stored for this
                    // vendor, or this cast throws.
                    DHSdkFunction.NET_RECORDFILE_INFO file = (DHSdkFunction.NET_RECORDFILE_INFO)videoRecord.MyObject;

                    lHandle = DHSdkFunction.CLIENT_PlayBackByRecordFile(handle, ref file, hwnd, null, 0);

                    // This SDK returns 0 on failure. It is normalised to -1 for the shared check
                    // below.
                    if (lHandle == 0)       //为-1才是失败
                    {
                        lHandle = -1;
                    }
                }

                if (lHandle == -1)              //播放失败
                {
                    return false;
                }

                videoRecord.Pi = new PlayingInfo();
                videoRecord.Pi.IsVideoRecordPlayingInfo = true;
                videoRecord.Pi.Hwnd = hwnd;
                videoRecord.Pi.Handle = lHandle;
                videoRecord.Pi.IsPause = false;
                videoRecord.Pi.Tip = "X 1";
                videoRecord.Pi.Manufacturers = videoRecord.Device.Manufacturers;
                return true;
            }
            #endregion
            #region 本地录像文件
            else
            {
                int handle = -1;
                // The call is made with -1 before the window handle's value is used as the player
                // port number.
                bool ret = DHSdkFunction.PLAY_ReleasePort(handle);

                // The window handle's value doubles as the local player port. StopPlayVideoRecord
                // later uses it as Pi.Handle.
                handle = hwnd.ToInt32();
                ret = TaldarenSdkFunction.PlayM4_OpenFile(handle, videoRecord.Name);
                if (ret)
                {
                    videoRecord.TotalSeconds = TaldarenSdkFunction.PlayM4_GetFileTime(handle);

                    ret = TaldarenSdkFunction.PlayM4_Play(handle, hwnd);
                    if (ret)
                    {
                        videoRecord.Pi = new PlayingInfo();
                        videoRecord.Pi.Handle = handle;
                        videoRecord.Pi.Hwnd = hwnd;
                        videoRecord.Pi.IsPause = false;
                        videoRecord.Pi.IsVideoRecordPlayingInfo = true;
                        videoRecord.Pi.Tip = "X 1";
                        // Local files are always played through the TALDAREN player, so the stop, pause
                        // and seek branches take their TALDAREN paths.
                        videoRecord.Pi.Manufacturers = Manufacturers.TALDAREN;
                        return true;
                    }

                    return false;
                }
                return false;
            }
            #endregion
        }

        /// <summary>
        /// 按时间回放视频录像
        /// </summary>
        /// <param name="videoRecord">视频录像</param>
        /// <param name="hwnd">窗口句柄</param>
        /// <returns></returns>
        public static bool PlayVideoRecordAsTime(VideoRecord videoRecord, IntPtr hwnd)
        {
            int handle = videoRecord.Device.Handle;
            int channelNo = videoRecord.CorrespondingChannel.No;
            int lHandle = -1;

            if (videoRecord.Device.Manufacturers == Manufacturers.TALDAREN)
            {
                TaldarenSdkFunction.CMSNET_DVR_TIME time1 = new TaldarenSdkFunction.CMSNET_DVR_TIME(videoRecord.StartTime.Year, videoRecord.StartTime.Month, videoRecord.StartTime.Day, videoRecord.StartTime.Hour, videoRecord.StartTime.Minute, videoRecord.StartTime.Second);
                TaldarenSdkFunction.CMSNET_DVR_TIME time2 = new TaldarenSdkFunction.CMSNET_DVR_TIME(videoRecord.EndTime.Year, videoRecord.EndTime.Month, videoRecord.EndTime.Day, videoRecord.EndTime.Hour, videoRecord.EndTime.Minute, videoRecord.EndTime.Second);

                lHandle = TaldarenSdkFunction.CMSNET_DVR_PlayBackByTime(handle, channelNo, ref time1, ref time2, hwnd);
            }
            else if (videoRecord.Device.Manufacturers == Manufacturers.HIKVISION)
            {
                HKSdkFunction.NET_DVR_TIME time1 = new HKSdkFunction.NET_DVR_TIME(videoRecord.StartTime.Year, videoRecord.StartTime.Month, videoRecord.StartTime.Day, videoRecord.StartTime.Hour, videoRecord.StartTime.Minute, videoRecord.StartTime.Second);
                HKSdkFunction.NET_DVR_TIME time2 = new HKSdkFunction.NET_DVR_TIME(videoRecord.EndTime.Year, videoRecord.EndTime.Month, videoRecord.EndTime.Day, videoRecord.EndTime.Hour, videoRecord.EndTime.Minute, videoRecord.EndTime.Second);

                lHandle = HKSdkFunction.NET_DVR_PlayBackByTime(handle, channelNo, ref time1, ref time2, hwnd);

                int outValue = -1;
                int inValue = -1;
                byte[] arrInBuffer = new byte[8];
                byte[] arrOutBuffer = new byte[8];

                // Same explicit PLAYSTART as in playback by file. If it fails, the playback counts
                // as not started.
                bool testRet = HKSdkFunction.NET_DVR_PlayBackControl_V40(lHandle, (int)HKSdkFunction.RemotePlayBackValue.NET_DVR_PLAYSTART, arrInBuffer, inValue, arrOutBuffer, out outValue);
                if (!testRet)
                {
                    lHandle = -1;
                }
            }
            else
            {
                DHSdkFunction.NET_TIME time1 = new DHSdkFunction.NET_TIME(videoRecord.StartTime);
                DHSdkFunction.NET_TIME time2 = new DHSdkFunction.NET_TIME(videoRecord.EndTime);

                lHandle = DHSdkFunction.CLIENT_PlayBackByTime(handle, channelNo - 1, ref time1, ref time2, hwnd, null, 0);

                if (lHandle == 0)       //为-1才是失败
                {
                    lHandle = -1;
                }
            }

            if (lHandle == -1)              //播放失败
            {
                return false;
            }

            videoRecord.Pi = new PlayingInfo();
            videoRecord.Pi.IsVideoRecordPlayingInfo = true;
            videoRecord.Pi.Hwnd = hwnd;
            videoRecord.Pi.Handle = lHandle;
            videoRecord.Pi.IsPause = false;
            videoRecord.Pi.Manufacturers = videoRecord.Device.Manufacturers;
            return true;
        }

        /// <summary>
        /// 停止播放视频录像
        /// </summary>
        /// <param name="videoRecord">视频录像</param>
        /// <returns></returns>
        public static bool StopPlayVideoRecord(VideoRecord videoRecord)
        {
            if (videoRecord.Pi != null)
            {
                if (videoRecord.Pi.IsSoundOpen)
                {
                    ClosePlayingVideoRecordSound(videoRecord);
                }

                if (videoRecord.Pi.IsVideoRecording)
                {
                    StopPlayingVideoRecordVideoRecording(videoRecord);
                }

                if (videoRecord.Pi.IsMagnifying)
                {
                    if (!videoRecord.IsLocal)
                    {
                        StopMagnify(videoRecord.Pi);
                    }
                    else
                    {
                        StopLocalMagnify(videoRecord.Pi);
                    }
                }


                bool ret = false;
                if (!videoRecord.IsLocal)
                {
                    if (videoRecord.Pi.Manufacturers == Manufacturers.TALDAREN)
                    {
                        ret = TaldarenSdkFunction.CMSNET_DVR_StopPlayBack(videoRecord.Pi.Handle);
                    }
                    else if (videoRecord.Pi.Manufacturers == Manufacturers.HIKVISION)
                    {
                        ret = HKSdkFunction.NET_DVR_StopPlayBack(videoRecord.Pi.Handle);
                    }
                    else
                    {
                        ret = DHSdkFunction.CLIENT_StopPlayBack(videoRecord.Pi.Handle);
                    }
                }
                else
                {
                    if (videoRecord.Pi.Manufacturers == Manufacturers.TALDAREN)
                    {
                        ret = TaldarenSdkFunction.PlayM4_Stop(videoRecord.Pi.Handle);

                        // The file is closed only after the stop succeeds. For HK and DH the port
                        // is also freed after that.
                        if (ret)
                        {
                            ret = TaldarenSdkFunction.PlayM4_CloseFile(videoRecord.Pi.Handle);           //停止播放成功后关闭文件
                        }
                    }
                    else if (videoRecord.Pi.Manufacturers == Manufacturers.HIKVISION)
                    {
                        ret = HKSdkFunction.PlayM4_Stop(videoRecord.Pi.Handle);

                        if (ret)
                        {
                            ret = HKSdkFunction.PlayM4_CloseFile(videoRecord.Pi.Handle);

                            if (ret)
                            {
                                ret = HKSdkFunction.PlayM4_FreePort(videoRecord.Pi.Handle);
                            }
                        }
                    }
                    else
                    {
                        ret = DHSdkFunction.PLAY_Stop(videoRecord.Pi.Handle);

                        if (ret)
                        {
                            ret = DHSdkFunction.PLAY_CloseFile(videoRecord.Pi.Handle);

                            if (ret)
                            {
                                ret = DHSdkFunction.PLAY_ReleasePort(videoRecord.Pi.Handle);
                            }
                        }
                    }
                }

                // Pi is cleared only when every stop step succeeded. Otherwise the record still
                // counts as playing.
                if (ret)
                {
                    videoRecord.Pi = null;

                    videoRecord.PlayedSeconds = 0;
                    return true;
                }

                return false;
            }
            return false;
        }

        /// <summary>
        /// 继续回放视频录像
        /// </summary>
        /// <param name="playingVideoRecord">正在播放视频录像</param>
        /// <returns></returns>
        public static bool ContinuePlayVideoRecord(VideoRecord playingVideoRecord)
        {
            int handle = playingVideoRecord.Pi.Handle;
            int nType = 1;
            int inValue = 0;
            int outValue = 0;

            bool ret = false;
            if (!playingVideoRecord.IsLocal)
            {
                if (playingVideoRecord.Pi.Manufacturers == Manufacturers.TALDAREN)
                {
                    ret = TaldarenSdkFunction.CMSNET_DVR_PlayBackControl(handle, nType, inValue, out outValue);
                }
                else if (playingVideoRecord.Pi.Manufacturers == Manufacturers.HIKVISION)
                {
                    byte[] arrInBuffer = new byte[8];
                    byte[] arrOutBuffer = new byte[8];

                    // Resuming sends a restart followed by normal speed. Only the second result is
                    // kept.
                    ret = HKSdkFunction.NET_DVR_PlayBackControl_V40(handle, (int)HKSdkFunction.RemotePlayBackValue.NET_DVR_PLAYRESTART, arrInBuffer, inValue, arrOutBuffer, out outValue);

                    ret = HKSdkFunction.NET_DVR_PlayBackControl_V40(handle, (int)HKSdkFunction.RemotePlayBackValue.NET_DVR_PLAYNORMAL, arrInBuffer, inValue, arrOutBuffer, out outValue);

                }
                else
                {
                    // Resuming un-pauses and then returns to normal speed. Only the second result
                    // is kept.
                    ret = DHSdkFunction.CLIENT_PausePlayBack(handle, false);
                    ret = DHSdkFunction.CLIENT_NormalPlayBack(handle);
                }
            }
            else
            {
                if (playingVideoRecord.Pi.Manufacturers == Manufacturers.TALDAREN)
                {
                    ret = TaldarenSdkFunction.PlayM4_Pause(handle, 0);
                }
                else if (playingVideoRecord.Pi.Manufacturers == Manufacturers.HIKVISION)
                {
                    ret = HKSdkFunction.PlayM4_Pause(handle, 0);
                    if (ret)
                    {
                        if (playingVideoRecord.Pi.PlaySpeed < 1)                //如果之前的播放速度为慢放
                        {
                            // Each call to FastForwardVideoRecord moves one rung up the ladder
                            // until the speed is back to 1. This keeps the player and PlaySpeed in
                            // step after a pause. A failed call ends the loop.
                            while (playingVideoRecord.Pi.PlaySpeed < 1)
                            {
                                if (!FastForwardVideoRecord(playingVideoRecord))
                                {
                                    break;
                                }
                            }
                        }
                        else if (playingVideoRecord.Pi.PlaySpeed > 1)           //如果之前为快放
                        {
                            // Each call to SlowForwardVideoRecord moves one rung down the ladder
                            // until the speed is back to 1. A failed call ends the loop.
                            while (playingVideoRecord.Pi.PlaySpeed > 1)
                            {
                                if (!SlowForwardVideoRecord(playingVideoRecord))
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    ret = DHSdkFunction.PLAY_Pause(handle, 0);
                    if (ret)
                    {
                        if (playingVideoRecord.Pi.PlaySpeed < 1)                //如果之前的播放速度为慢放
                        {
                            // Same rung-by-rung return to normal speed as the HIKVISION local
                            // branch above.
                            while (playingVideoRecord.Pi.PlaySpeed < 1)
                            {
                                if (!FastForwardVideoRecord(playingVideoRecord))
                                {
                                    break;
                                }
                            }
                        }
                        else if (playingVideoRecord.Pi.PlaySpeed > 1)           //如果之前为快放
                        {
                            // Same rung-by-rung return to normal speed as the HIKVISION local
                            // branch above.
                            while (playingVideoRecord.Pi.PlaySpeed > 1)
                            {
                                if (!SlowForwardVideoRecord(playingVideoRecord))
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            if (ret)
            {
                playingVideoRecord.Pi.IsPause = false;
                // PlaySpeed and Tip are reset to normal speed whenever resuming succeeds, whatever
                // the speed was before.
                playingVideoRecord.Pi.PlaySpeed = 1;
                playingVideoRecord.Pi.Tip = "X 1";
                return true;
            }
            return false;
        }

        /// <summary>
        /// 暂停回放视频
        /// </summary>
        /// <param name="playingVideoRecord">正在播放视频录像</param>
        /// <returns></returns>
        public static bool PauseVideoRecord(VideoRecord playingVideoRecord)
        {
            int handle = playingVideoRecord.Pi.Handle;
            int nType = 3;
            int inValue = 0;
            int outValue = 0;

            bool ret = false;
            if (!playingVideoRecord.IsLocal)
            {
                if (playingVideoRecord.Pi.Manufacturers == Manufacturers.TALDAREN)
                {
                    ret = TaldarenSdkFunction.CMSNET_DVR_PlayBackControl(handle, nType, inValue, out outValue);
                }
                else if (playingVideoRecord.Pi.Manufacturers == Manufacturers.HIKVISION)
                {
                    byte[] arrInBuffer = new byte[8];
                    byte[] arrOutBuffer = new byte[8];

                    ret = HKSdkFunction.NET_DVR_PlayBackControl_V40(handle, (int)HKSdkFunction.RemotePlayBackValue.NET_DVR_PLAYPAUSE, arrInBuffer, inValue, arrOutBuffer, out outValue);
                }
                else
                {
                    ret = DHSdkFunction.CLIENT_PausePlayBack(handle, true);
                }
            }
            else
            {
                if (playingVideoRecord.Pi.Manufacturers == Manufacturers.TALDAREN)
                {
                    ret = TaldarenSdkFunction.PlayM4_Pause(handle, 1);
                }
                else if (playingVideoRecord.Pi.Manufacturers == Manufacturers.HIKVISION)
                {
                    ret = HKSdkFunction.PlayM4_Pause(handle, 1);
                }
                else
                {
                    ret = DHSdkFunction.PLAY_Pause(handle, 1);
                }
            }

            if (ret)
            {
                playingVideoRecord.Pi.IsPause = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 视频录像快放
        /// </summary>
        /// <param name="playingVideoRecord">正在播放视频</param>
        /// <returns></returns>
        public static bool FastForwardVideoRecord(VideoRecord playingVideoRecord)
        {
            // Speed 8 is the top of the ladder. At that speed no SDK call is made and false is
            // returned.
            if (playingVideoRecord.Pi.PlaySpeed != 8)               //最大快放只精确到8倍
            {
                int handle = playingVideoRecord.Pi.Handle;
                int nType = 5;
                int inValue = 0;
                int outValue = 0;

                bool ret = false;
                if (!playingVideoRecord.IsLocal)
                {
                    if (playingVideoRecord.Pi.Manufacturers == Manufacturers.TALDAREN)
                    {
                        ret = TaldarenSdkFunction.CMSNET_DVR_PlayBackControl(handle, nType, inValue, out outValue);
                    }
                    else if (playingVideoRecord.Pi.Manufacturers == Manufacturers.HIKVISION)
                    {
                        byte[] arrInBuffer = new byte[8];
                        byte[] arrOutBuffer = new byte[8];

                        ret = HKSdkFunction.NET_DVR_PlayBackControl_V40(handle, (int)HKSdkFunction.RemotePlayBackValue.NET_DVR_PLAYFAST, arrInBuffer, inValue, arrOutBuffer, out outValue);
                    }
                    else
                    {
                        ret = DHSdkFunction.CLIENT_FastPlayBack(handle);
                    }
                }
                else
                {

                    if (playingVideoRecord.Pi.Manufacturers == Manufacturers.TALDAREN)
                    {
                        ret = TaldarenSdkFunction.PlayM4_Fast(handle);
                    }
                    else if (playingVideoRecord.Pi.Manufacturers == Manufacturers.HIKVISION)
                    {
                        ret = HKSdkFunction.PlayM4_Fast(handle);
                    }
                    else
                    {
                        ret = DHSdkFunction.PLAY_Fast(handle);
                    }
                }

                if (ret)
                {
                    #region 修改当前视频录像播放速度和层级
                    // The speed is scaled by 1000 so the switch can use whole numbers. For
                    // example, 0.5 × 1000 = 500 moves to speed 1 ("X 1"), and 4 × 1000 = 4000
                    // moves to speed 8. Any speed not listed keeps its value even though the SDK
                    // call succeeded.
                    switch ((int)(playingVideoRecord.Pi.PlaySpeed * 1000))
                    {
                        case 125: playingVideoRecord.Pi.PlaySpeed = 0.25; playingVideoRecord.Pi.Tip = "X 1/4"; break;
                        case 250: playingVideoRecord.Pi.PlaySpeed = 0.5; playingVideoRecord.Pi.Tip = "X 1/2"; break;
                        case 500: playingVideoRecord.Pi.PlaySpeed = 1; playingVideoRecord.Pi.Tip = "X 1"; break;
                        case 1000: playingVideoRecord.Pi.PlaySpeed = 2; playingVideoRecord.Pi.Tip = "X 2"; break;
                        case 2000: playingVideoRecord.Pi.PlaySpeed = 4; playingVideoRecord.Pi.Tip = "X 4"; break;
                        case 4000: playingVideoRecord.Pi.PlaySpeed = 8; playingVideoRecord.Pi.Tip = "X 8"; break;
                        default: break;
                    }
                    #endregion
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// 视频录像慢放
        /// </summary>
        /// <param name="playingVideoRecord">正在播放视频</param>
        /// <returns></returns>
        public static bool SlowForwardVideoRecord(VideoRecord playingVideoRecord)
        {
            // Speed 0.125 is the bottom of the ladder. At that speed no SDK call is made and false
            // is returned.
            if (playingVideoRecord.Pi.PlaySpeed != 0.125)
            {
                int handle = playingVideoRecord.Pi.Handle;
                int nType = 6;
                int inValue = 0;
                int outValue = 0;

                bool ret = false;
                if (!playingVideoRecord.IsLocal)
                {
                    if (playingVideoRecord.Pi.Manufacturers == Manufacturers.TALDAREN)
                    {
                        ret = TaldarenSdkFunction.CMSNET_DVR_PlayBackControl(handle, nType, inValue, out outValue);
                    }
                    else if (playingVideoRecord.Pi.Manufacturers == Manufacturers.HIKVISION)
                    {
                        byte[] arrInBuffer = new byte[8];
                        byte[] arrOutBuffer = new byte[8];

                        ret = HKSdkFunction.NET_DVR_PlayBackControl_V40(handle, (int)HKSdkFunction.RemotePlayBackValue.NET_DVR_PLAYSLOW, arrInBuffer, inValue, arrOutBuffer, out outValue);
                    }
                    else
                    {
                        ret = DHSdkFunction.CLIENT_SlowPlayBack(handle);
                    }
                }
                else
                {
                    if (playingVideoRecord.Pi.Manufacturers == Manufacturers.TALDAREN)
                    {
                        ret = TaldarenSdkFunction.PlayM4_Slow(handle);
                    }
                    else if (playingVideoRecord.Pi.Manufacturers == Manufacturers.HIKVISION)
                    {
                        ret = HKSdkFunction.PlayM4_Slow(handle);
                    }
                    else
                    {
                        ret = DHSdkFunction.PLAY_Slow(handle);
                    }
                }

                if (ret)
                {
                    #region 修改当前视频录像播放速度和层级
                    // Slowing down steps through the same ladder in reverse. For example, 1 × 1000
                    // = 1000 moves to 0.5 ("X 1/2"), and 0.25 × 1000 = 250 moves to the floor of
                    // 0.125.
                    switch ((int)(playingVideoRecord.Pi.PlaySpeed * 1000))
                    {
                        case 250: playingVideoRecord.Pi.PlaySpeed = 0.125; playingVideoRecord.Pi.Tip = "X 1/8"; break;
                        case 500: playingVideoRecord.Pi.PlaySpeed = 0.25; playingVideoRecord.Pi.Tip = "X 1/4"; break;
                        case 1000: playingVideoRecord.Pi.PlaySpeed = 0.5; playingVideoRecord.Pi.Tip = "X 1/2"; break;
                        case 2000: playingVideoRecord.Pi.PlaySpeed = 1; playingVideoRecord.Pi.Tip = "X 1"; break;
                        case 4000: playingVideoRecord.Pi.PlaySpeed = 2; playingVideoRecord.Pi.Tip = "X 2"; break;
                        case 8000: playingVideoRecord.Pi.PlaySpeed = 4; playingVideoRecord.Pi.Tip = "X 4"; break;
                        default: break;
                    }
                    #endregion
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// 打开视频录像声音
        /// </summary>
        /// <param name="playingVideoRecord">正在播放视频录像</param>
        /// <returns></returns>
        public static bool OpenPlayingVideoRecordSound(VideoRecord playingVideoRecord)
        {
            if (playingVideoRecord != null && playingVideoRecord.Pi != null)
            {
                bool ret = false;
                if (!playingVideoRecord.IsLocal)
                {
                    if (playingVideoRecord.Pi.Manufacturers == Manufacturers.TALDAREN)
                    {
                        ret = TaldarenSdkFunction.CMSNET_DVR_OpenSoundShare(playingVideoRecord.Pi.Handle);
                    }
                    else if (playingVideoRecord.Pi.Manufacturers == Manufacturers.HIKVISION)
                    {
                        int inValue = -1;
                        int outValue = -1;
                        byte[] arrInBuffer = new byte[8];
                        byte[] arrOutBuffer = new byte[8];

                        ret = HKSdkFunction.NET_DVR_PlayBackControl_V40(playingVideoRecord.Pi.Handle, (int)HKSdkFunction.RemotePlayBackValue.NET_DVR_PLAYSTARTAUDIO, arrInBuffer, inValue, arrOutBuffer, out outValue);
                    }
                    else
                    {
                        ret = DHSdkFunction.CLIENT_OpenSound(playingVideoRecord.Pi.Handle);
                    }
                }
                else
                {
                    if (playingVideoRecord.Pi.Manufacturers == Manufacturers.TALDAREN)
                    {
                        ret = TaldarenSdkFunction.PlayM4_PlaySoundShare(playingVideoRecord.Pi.Handle);
                    }
                    else if (playingVideoRecord.Pi.Manufacturers == Manufacturers.HIKVISION)
                    {
                        ret = HKSdkFunction.PlayM4_PlaySoundShare(playingVideoRecord.Pi.Handle);
                    }
                    else
                    {
                        ret = DHSdkFunction.PLAY_PlaySoundShare(playingVideoRecord.Pi.Handle);
                    }
                }

                if (ret)
                {
                    playingVideoRecord.Pi.IsSoundOpen = true;
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// 关闭视频录像声音
        /// </summary>
        /// <param name="playingVideoRecord">正在播放视频录像</param>
        /// <returns></returns>
        public static bool ClosePlayingVideoRecordSound(VideoRecord playingVideoRecord)
        {
            if (playingVideoRecord != null && playingVideoRecord.Pi != null)
            {
                bool ret = false;
                if (!playingVideoRecord.IsLocal)
                {
                    if (playingVideoRecord.Pi.Manufacturers == Manufacturers.TALDAREN)
                    {
                        ret = TaldarenSdkFunction.CMSNET_DVR_CloseSoundShare(playingVideoRecord.Pi.Handle);
                    }
                    else if (playingVideoRecord.Pi.Manufacturers == Manufacturers.HIKVISION)
                    {
                        int inValue = -1;
                        int outValue = -1;
                        byte[] arrInBuffer = new byte[8];
                        byte[] arrOutBuffer = new byte[8];

                        ret = HKSdkFunction.NET_DVR_PlayBackControl_V40(playingVideoRecord.Pi.Handle, (int)HKSdkFunction.RemotePlayBackValue.NET_DVR_PLAYSTOPAUDIO, arrInBuffer, inValue, arrOutBuffer, out outValue);
                    }
                    else
                    {
                        ret = DHSdkFunction.CLIENT_CloseSound();
                    }
                }
                else
                {
                    if (playingVideoRecord.Pi.Manufacturers == Manufacturers.TALDAREN)
                    {
                        ret = TaldarenSdkFunction.PlayM4_StopSoundShare(playingVideoRecord.Pi.Handle);
                    }
                    else if (playingVideoRecord.Pi.Manufacturers == Manufacturers.HIKVISION)
                    {
                        ret = HKSdkFunction.PlayM4_StopSoundShare(playingVideoRecord.Pi.Handle);
                    }
                    else
                    {
                        ret = DHSdkFunction.PLAY_StopSoundShare(playingVideoRecord.Pi.Handle);
                    }
                }

                if (ret)
                {
                    playingVideoRecord.Pi.IsSoundOpen = false;
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// 正在播放视频录像截图
        /// </summary>
        /// <param name="playingVideoRecord">正在播放视频录像</param>
        /// <returns></returns>
        public static bool PlayingVideoRecordScreenshot(VideoRecord playingVideoRecord)
        {
            if (playingVideoRecord != null && playingVideoRecord.Pi != null)
            {
                #region 获取图片路径
                string path = playingVideoRecord.MyUser.MyOption.PictureSavedPath;

                // The user's picture path read just above is replaced, so playback screenshots
                // always go under the working directory's Picture folder.
                path = System.Environment.CurrentDirectory + @"\Picture";
                if (!System.IO.Directory.Exists(path))
                {
                    System.IO.Directory.CreateDirectory(path);
                }

                if (playingVideoRecord.Type == VideoRecordType.Normal)
                {
                    path += @"\Normal";
                    if (!System.IO.Directory.Exists(path))
                    {
                        System.IO.Directory.CreateDirectory(path);
                    }
                }
                else if (playingVideoRecord.Type == VideoRecordType.Alarm)
                {
                    path += @"\Alarm";
                    if (!System.IO.Directory.Exists(path))
                    {
                        System.IO.Directory.CreateDirectory(path);
                    }
                }
                else if (playingVideoRecord.Type == VideoRecordType.All)
                {
                    path += @"\Normal";
                    if (!System.IO.Directory.Exists(path))
                    {
                        System.IO.Directory.CreateDirectory(path);
                    }
                }

                string fileName = string.Empty;

                if (!playingVideoRecord.IsLocal)
                {
                    fileName = string.Format("{0}_{1}_{2}.bmp", playingVideoRecord.CorrespondingChannel.Parent.ID, playingVideoRecord.CorrespondingChannel.No, DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss"));
                }
                else
                {
                    fileName = playingVideoRecord.Name.Substring(playingVideoRecord.Name.LastIndexOf(@"\") + 1);
                    // A local file named ID_No_start_end loses its last two '_' fields, leaving
                    // ID_No, and the current time is then appended. The name must contain at least
                    // two '_' characters.
                    fileName = fileName.Remove(fileName.LastIndexOf('_'));
                    fileName = fileName.Remove(fileName.LastIndexOf('_'));
                    fileName += "_" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".bmp";
                }

                path += @"\" + fileName;
                #endregion

                bool ret = false;
                if (!playingVideoRecord.IsLocal)
                {
                    if (playingVideoRecord.Pi.Manufacturers == Manufacturers.TALDAREN)
                    {
                        ret = TaldarenSdkFunction.CMSNET_DVR_CapturePicture(playingVideoRecord.Pi.Handle, path);
                    }
                    else if (playingVideoRecord.Pi.Manufacturers == Manufacturers.HIKVISION)
                    {
                        ret = HKSdkFunction.NET_DVR_PlayBackCaptureFile(playingVideoRecord.Pi.Handle, path);
                    }
                    else
                    {
                        ret = DHSdkFunction.CLIENT_CapturePicture(playingVideoRecord.Pi.Handle, path);
                    }
                }
                else
                {
                    if (playingVideoRecord.Pi.Manufacturers == Manufacturers.TALDAREN)
                    {
                        ret = TaldarenSdkFunction.PlayM4_GetCapture(playingVideoRecord.Pi.Handle, path);
                    }
                    else if (playingVideoRecord.Pi.Manufacturers == Manufacturers.HIKVISION)
                    {
                        byte[] info = new byte[1024 * 768];
                        int size = -1;
                        ret = HKSdkFunction.PlayM4_GetBMP(playingVideoRecord.Pi.Handle, info, info.Length, out size);
                        // The full 1024×768-byte buffer is written whatever size the call reports,
                        // and it is written even if the call failed.
                        System.IO.File.WriteAllBytes(path, info);
                    }
                    else
                    {
                        byte[] info = new byte[1024 * 768];
                        int size = -1;
                        ret = DHSdkFunction.PLAY_GetPicBMP(playingVideoRecord.Pi.Handle, info, info.Length, out size);
                        System.IO.File.WriteAllBytes(path, info);
                    }
                }

                if (ret)
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// 开始视频录像回放录制
        /// </summary>
        /// <param name="playingVideoRecord">正在播放视频录像</param>
        /// <returns></returns>
        public static bool StartPlayingVideoRecordVideoRecording(VideoRecord playingVideoRecord)
        {
            if (playingVideoRecord != null && playingVideoRecord.Pi != null)
            {
                string path = System.Environment.CurrentDirectory + @"\Temp";
                if (!System.IO.Directory.Exists(path))
                {
                    System.IO.Directory.CreateDirectory(path);
                }

                string fileName = string.Empty;
                if (!playingVideoRecord.IsLocal)
                {
                    fileName = string.Format("{0}_{1}_{2}.mpg", playingVideoRecord.CorrespondingChannel.Parent.ID, playingVideoRecord.CorrespondingChannel.No, DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss"));
                }
                else
                {
                    fileName = playingVideoRecord.Name.Substring(playingVideoRecord.Name.LastIndexOf(@"\") + 1);
                    // Same trimming as for screenshots: ID_No_start_end becomes ID_No plus the
                    // current time.
                    fileName = fileName.Remove(fileName.LastIndexOf('_'));
                    fileName = fileName.Remove(fileName.LastIndexOf('_'));
                    fileName += "_" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".mpg";
                }

                path += @"\" + fileName;

                bool ret = false;
                if (!playingVideoRecord.IsLocal)
                {
                    if (playingVideoRecord.Pi.Manufacturers == Manufacturers.TALDAREN)
                    {
                        ret = TaldarenSdkFunction.CMSNET_DVR_PlayBackSaveData(playingVideoRecord.Pi.Handle, path);
                    }
                    else if (playingVideoRecord.Pi.Manufacturers == Manufacturers.HIKVISION)
                    {
                        ret = HKSdkFunction.NET_DVR_PlayBackSaveData(playingVideoRecord.Pi.Handle, path);
                    }
                    else
                    {
                        // Saving remote playback is not done for this vendor, so recording never
                        // starts.
                        ret = false;
                    }
                }
                else
                {
                    if (playingVideoRecord.Pi.Manufacturers == Manufacturers.TALDAREN)
                    {
                        ret = TaldarenSdkFunction.PlayM4_SaveData(playingVideoRecord.Pi.Handle, path);
                    }
                    else if (playingVideoRecord.Pi.Manufacturers == Manufacturers.HIKVISION)
                    {
                        // Saving local playback is not done for this vendor.
                        ret = false;
                    }
                    else
                    {
                        ret = false;
                    }
                }

                if (ret)
                {
                    playingVideoRecord.Pi.IsVideoRecording = true;
                    playingVideoRecord.Pi.VideoRecordOfRecordingVideoPath = path;          //方便完成录制时改名
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// 结束视频录像回放录制
        /// </summary>
        /// <param name="playingVideoRecord">正在播放视频录像</param>
        /// <returns></returns>
        public static bool StopPlayingVideoRecordVideoRecording(VideoRecord playingVideoRecord)
        {
            if (playingVideoRecord != null && playingVideoRecord.Pi != null)
            {
                bool ret = false;
                if (!playingVideoRecord.IsLocal)
                {
                    if (playingVideoRecord.Pi.Manufacturers == Manufacturers.TALDAREN)
                    {
                        ret = TaldarenSdkFunction.CMSNET_DVR_StopPlayBackSave(playingVideoRecord.Pi.Handle);
                    }
                    else if (playingVideoRecord.Pi.Manufacturers == Manufacturers.HIKVISION)
                    {
                        ret = HKSdkFunction.NET_DVR_StopPlayBackSave(playingVideoRecord.Pi.Handle);
                    }
                    else
                    {
                        ret = false;
                    }
                }
                else
                {
                    if (playingVideoRecord.Pi.Manufacturers == Manufacturers.TALDAREN)
                    {
                        ret = TaldarenSdkFunction.PlayM4_StopSaveData(playingVideoRecord.Pi.Handle);
                    }
                    else if (playingVideoRecord.Pi.Manufacturers == Manufacturers.HIKVISION)
                    {
                        ret = false;
                    }
                    else
                    {
                        ret = false;
                    }
                }

                if (ret)
                {
                    // The stop time is appended, giving "ID_No_start_end.mpg", before the file is
                    // filed by record type.
                    string modPath = playingVideoRecord.Pi.VideoRecordOfRecordingVideoPath.Remove(playingVideoRecord.Pi.VideoRecordOfRecordingVideoPath.LastIndexOf('.')) + "_" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".mpg";
                    string fileName = modPath.Substring(modPath.LastIndexOf(@"\") + 1);

                    string location = playingVideoRecord.MyUser.MyOption.VideoSavedPath;

                    modPath = location + @"\LocalVideo";
                    if (!System.IO.Directory.Exists(modPath))
                    {
                        System.IO.Directory.CreateDirectory(modPath);
                    }

                    #region 根据录像类型移动到新位置

                    if (playingVideoRecord.Type == VideoRecordType.Normal)
                    {
                        modPath += @"\Normal";
                        if (!System.IO.Directory.Exists(modPath))
                        {
                            System.IO.Directory.CreateDirectory(modPath);
                        }
                    }
                    else if (playingVideoRecord.Type == VideoRecordType.Alarm)
                    {
                        modPath += @"\Alarm";
                        if (!System.IO.Directory.Exists(modPath))
                        {
                            System.IO.Directory.CreateDirectory(modPath);
                        }
                    }
                    else if (playingVideoRecord.Type == VideoRecordType.All)
                    {
                        modPath += @"\Normal";
                        if (!System.IO.Directory.Exists(modPath))
                        {
                            System.IO.Directory.CreateDirectory(modPath);
                        }
                    }
                    else
                    {
                        modPath += @"\Normal";
                        if (!System.IO.Directory.Exists(modPath))
                        {
                            System.IO.Directory.CreateDirectory(modPath);
                        }
                    }
                    #endregion

                    modPath += "\\" + fileName;

                    if (System.IO.File.Exists(playingVideoRecord.Pi.VideoRecordOfRecordingVideoPath))
                    {
                        System.IO.File.Move(playingVideoRecord.Pi.VideoRecordOfRecordingVideoPath, modPath);
                    }

                    playingVideoRecord.Pi.IsVideoRecording = false;
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// 获取播放视频录像进度
        /// </summary>
        /// <param name="playingVideoRecord">正在播放视频录像</param>
        /// <returns></returns>
        public static int GetPlayingVideoRecordProgress(VideoRecord playingVideoRecord)
        {
            int handle = playingVideoRecord.Pi.Handle;
            int nType = 13;
            int inValue = 0;
            int outValue = 0;

            if (!playingVideoRecord.IsLocal)
            {
                if (playingVideoRecord.Pi.Manufacturers == Manufacturers.TALDAREN)
                {
                    bool ret = TaldarenSdkFunction.CMSNET_DVR_PlayBackControl(handle, nType, inValue, out outValue);
                    if (!ret)
                    {
                        return -1;
                    }
                }
                else if (playingVideoRecord.Pi.Manufacturers == Manufacturers.HIKVISION)
                {
                    inValue = -1;
                    outValue = -1;
                    byte[] arrInBuffer = new byte[8];
                    byte[] arrOutBuffer = new byte[8];

                    bool ret = HKSdkFunction.NET_DVR_PlayBackControl_V40(handle, 13, arrInBuffer, inValue, arrOutBuffer, out outValue);
                    // The position is read from the first 4 bytes of the output buffer. It
                    // replaces the outValue returned by the call.
                    outValue = BitConverter.ToInt32(arrOutBuffer, 0);

                    if (!ret)
                    {
                        return -1;
                    }
                }
                else
                {
                    // This vendor gets no position query. Progress is derived from the seconds
                    // kept on the record. For example, 45 of 90 seconds gives 50.
                    outValue = Convert.ToInt32((playingVideoRecord.PlayedSeconds / playingVideoRecord.TotalSeconds) * 100);
                }
            }
            else
            {
                if (playingVideoRecord.Pi.Manufacturers == Manufacturers.TALDAREN)
                {
                    outValue = TaldarenSdkFunction.PlayM4_GetPlayPos(handle);
                }
                else if (playingVideoRecord.Pi.Manufacturers == Manufacturers.HIKVISION)
                {
                    float numF = HKSdkFunction.PlayM4_GetPlayPos(handle);
                    // The player returns a fraction from 0 to 1, which is turned into a percent.
                    // For example, 0.37 gives 37.
                    outValue = (int)(numF * 100);
                }
                else
                {
                    double playedSeconds = DHSdkFunction.PLAY_GetPlayedTime(handle);
                    double proportion = playedSeconds / playingVideoRecord.TotalSeconds;
                    // The percent is computed from played seconds over TotalSeconds. For example,
                    // 60 of 240 seconds gives 25.
                    outValue = (int)(proportion * 100);
                }
            }
            return outValue;
        }

        /// <summary>
        /// 设置正在播放视频录像进度
        /// </summary>
        /// <param name="playingVideoRecord">正在播放视频录像</param>
        /// <returns></returns>
        public static bool SetPlayingVideoRecordProgress(VideoRecord playingVideoRecord)
        {
            int handle = playingVideoRecord.Pi.Handle;
            int nType = 12;
            // Progress percent comes from played over total seconds. For example, 30 of 120
            // seconds gives 25.
            int inValue = (int)((playingVideoRecord.PlayedSeconds / playingVideoRecord.TotalSeconds) * 100);
            int outValue = 0;

            bool ret = false;
            if (!playingVideoRecord.IsLocal)
            {
                if (playingVideoRecord.Pi.Manufacturers == Manufacturers.TALDAREN)
                {
                    ret = TaldarenSdkFunction.CMSNET_DVR_PlayBackControl(handle, nType, inValue, out outValue);
                }
                else if (playingVideoRecord.Pi.Manufacturers == Manufacturers.HIKVISION)
                {
                    byte[] arrOutBuffer = new byte[8];

                    byte[] arrInBuffer = BitConverter.GetBytes(inValue);

                    // The percentage is passed to the device as the 4 raw bytes of an int.
                    ret = HKSdkFunction.NET_DVR_PlayBackControl_V40(handle, 12, arrInBuffer, arrInBuffer.Length, arrOutBuffer, out outValue);//拖动条
                }
                else
                {
                    // The seek position is the percentage applied to the record's Size. For
                    // example, 40% of a Size of 5000 gives 2000.
                    uint currentPosition = (uint)(inValue / 100.0 * playingVideoRecord.Size);
                    ret = DHSdkFunction.CLIENT_SeekPlayBack(handle, uint.MaxValue, currentPosition);
                }
            }
            else
            {
                if (playingVideoRecord.Pi.Manufacturers == Manufacturers.TALDAREN)
                {
                    ret = TaldarenSdkFunction.PlayM4_SetPlayPos(handle, inValue);
                }
                else if (playingVideoRecord.Pi.Manufacturers == Manufacturers.HIKVISION)
                {
                    // The player takes a fraction from 0 to 1 rather than a percent. For example,
                    // 25 becomes 0.25.
                    float num = inValue / 100.0F;
                    ret = HKSdkFunction.PlayM4_SetPlayPos(handle, num);
                }
                else
                {
                    float num = inValue / 100.0F;
                    ret = DHSdkFunction.PLAY_SetPlayPos(handle, num);
                }
            }

            if (ret)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region 数据管理类方法

        /// <summary>
        /// 删除本地文件
        /// </summary>
        /// <param name="deleteLocalFiles">要删除的本地文件</param>
        public static void DeleteLocalFiles(ObservableCollection<LocalFile> deleteLocalFiles)
        {
            foreach (LocalFile lf in deleteLocalFiles)
            {
                try
                {
                    // Files that are playing are not deleted. The user is told instead.
                    if (lf.Pi == null)
                    {
                        System.IO.File.Delete(lf.Path);

                        // Path is cleared on deleted entries so callers can tell which files are
                        // gone.
                        deleteLocalFiles[deleteLocalFiles.IndexOf(lf)].Path = string.Empty;
                    }
                    else
                    {
                        string Info = (string)Application.Current.FindResource("String_TheFileIsBeingPlayedColon") + lf.Path;
                        MessageBox.Show(Info);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure is reported with the same "being played" message as a file that
                    // is in use.
                    string Info = (string)Application.Current.FindResource("String_TheFileIsBeingPlayedColon") + lf.Path;

                    MessageBox.Show(Info);
                }
            }
        }

        /// <summary>
        /// 开始下载视频录像
        /// </summary>
        /// <param name="videoRecord">录像</param>
        /// <returns></returns>
        public static bool DownloadVideoRecord(VideoRecord videoRecord)
        {
            string path = string.Empty;
            path = System.Environment.CurrentDirectory + @"\Temp";
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }

            // This name must match the one rebuilt in StopDownloadVideoRecord. The cached file is
            // found again only by that name.
            string fileName = string.Format("{0}_{1}_{2}_{3}.mpg", videoRecord.Device.ID, videoRecord.CorrespondingChannel.No, videoRecord.StartTime.ToString("yyyy-MM-dd-HH-mm-ss"), videoRecord.EndTime.ToString("yyyy-MM-dd-HH-mm-ss"));
            path += @"\" + fileName;

            if (!videoRecord.IsQueryAsTime)
            {
                int lDownloadHandle = -1;
                if (videoRecord.Device.Manufacturers == Manufacturers.TALDAREN)
                {
                    lDownloadHandle = TaldarenSdkFunction.CMSNET_DVR_GetFileByName(videoRecord.Device.Handle, videoRecord.Name, path);
                }
                else if (videoRecord.Device.Manufacturers == Manufacturers.HIKVISION)
                {
                    lDownloadHandle = HKSdkFunction.NET_DVR_GetFileByName(videoRecord.Device.Handle, videoRecord.Name, path);
                    // For this vendor the download starts only after a PLAYSTART control is sent
                    // on the download handle.
                    if (lDownloadHandle != -1)
                    {
                        int inValue = 0;
                        int outValue = -1;
                        HKSdkFunction.NET_DVR_PlayBackControl(lDownloadHandle, (int)HKSdkFunction.RemotePlayBackValue.NET_DVR_PLAYSTART, inValue, out outValue);
                    }
                }
                else
                {
                    DHSdkFunction.NET_RECORDFILE_INFO file = (DHSdkFunction.NET_RECORDFILE_INFO)videoRecord.MyObject;
                    lDownloadHandle = DHSdkFunction.CLIENT_DownloadByRecordFile(videoRecord.Device.Handle, ref file, path, null, 0);

                    // This SDK returns 0 on failure. It is mapped to -1 so that the shared check
                    // below handles all three vendors.
                    if (lDownloadHandle == 0)       //为-1才是失败
                    {
                        lDownloadHandle = -1;
                    }
                }


                if (lDownloadHandle == -1)
                {
                    return false;
                }

                videoRecord.DownloadHandle = lDownloadHandle;
                return true;
            }
            else
            {
                int lDownloadHandle = -1;
                if (videoRecord.Device.Manufacturers == Manufacturers.TALDAREN)
                {
                    TaldarenSdkFunction.CMSNET_DVR_TIME pStartTime = new TaldarenSdkFunction.CMSNET_DVR_TIME(videoRecord.StartTime.Year, videoRecord.StartTime.Month, videoRecord.StartTime.Day, videoRecord.StartTime.Hour, videoRecord.StartTime.Minute, videoRecord.StartTime.Second);
                    TaldarenSdkFunction.CMSNET_DVR_TIME pStopTime = new TaldarenSdkFunction.CMSNET_DVR_TIME(videoRecord.EndTime.Year, videoRecord.EndTime.Month, videoRecord.EndTime.Day, videoRecord.EndTime.Hour, videoRecord.EndTime.Minute, videoRecord.EndTime.Second);

                    lDownloadHandle = TaldarenSdkFunction.CMSNET_DVR_GetFileByTime(videoRecord.Device.Handle, videoRecord.CorrespondingChannel.No, ref pStartTime, ref pStopTime, path);
                }
                else if (videoRecord.Device.Manufacturers == Manufacturers.HIKVISION)
                {
                    HKSdkFunction.NET_DVR_TIME pStartTime = new HKSdkFunction.NET_DVR_TIME(videoRecord.StartTime.Year, videoRecord.StartTime.Month, videoRecord.StartTime.Day, videoRecord.StartTime.Hour, videoRecord.StartTime.Minute, videoRecord.StartTime.Second);
                    HKSdkFunction.NET_DVR_TIME pStopTime = new HKSdkFunction.NET_DVR_TIME(videoRecord.EndTime.Year, videoRecord.EndTime.Month, videoRecord.EndTime.Day, videoRecord.EndTime.Hour, videoRecord.EndTime.Minute, videoRecord.EndTime.Second);
                    lDownloadHandle = HKSdkFunction.NET_DVR_GetFileByTime(videoRecord.Device.Handle, videoRecord.CorrespondingChannel.No, ref pStartTime, ref pStopTime, path);

                    // As with download by name, the transfer starts only after PLAYSTART is sent.
                    if (lDownloadHandle != -1)
                    {
                        int inValue = 0;
                        int outValue = -1;
                        HKSdkFunction.NET_DVR_PlayBackControl(lDownloadHandle, (int)HKSdkFunction.RemotePlayBackValue.NET_DVR_PLAYSTART, inValue, out outValue);
                    }
                }
                else
                {
                    DHSdkFunction.NET_TIME pStartTime = new DHSdkFunction.NET_TIME(videoRecord.StartTime);
                    DHSdkFunction.NET_TIME pStopTime = new DHSdkFunction.NET_TIME(videoRecord.EndTime);

                    // Channel numbers for this vendor are zero-based, so one is subtracted from
                    // No.
                    lDownloadHandle = DHSdkFunction.CLIENT_DownloadByTime(videoRecord.Device.Handle, videoRecord.CorrespondingChannel.No - 1, 0, ref pStartTime, ref pStopTime, path, null, 0);

                    if (lDownloadHandle == 0)       //为-1才是失败
                    {
                        lDownloadHandle = -1;
                    }
                }

                if (lDownloadHandle == -1)
                {
                    return false;
                }

                videoRecord.DownloadHandle = lDownloadHandle;
                videoRecord.DownloadProgress = 0;

                return true;
            }
        }

        /// <summary>
        /// 停止下载视频文件
        /// </summary>
        /// <param name="videoRecord">视频录像</param>
        /// <returns></returns>
        public static bool StopDownloadVideoRecord(VideoRecord videoRecord)
        {
            bool ret = false;

            if (videoRecord.Device.Manufacturers == Manufacturers.TALDAREN)
            {
                ret = TaldarenSdkFunction.CMSNET_DVR_StopGetFile(videoRecord.DownloadHandle);
            }
            else if (videoRecord.Device.Manufacturers == Manufacturers.HIKVISION)
            {
                ret = HKSdkFunction.NET_DVR_StopGetFile(videoRecord.DownloadHandle);
            }
            else
            {
                ret = DHSdkFunction.CLIENT_StopDownload(videoRecord.DownloadHandle);
            }

            if (ret)
            {
                string fileName = string.Empty;
                string cacheFile = string.Empty;

                cacheFile = System.Environment.CurrentDirectory + @"\Temp";

                string location = videoRecord.MyUser.MyOption.VideoSavedPath;
                fileName = location + @"\LocalVideo";
                if (!System.IO.Directory.Exists(fileName))
                {
                    System.IO.Directory.CreateDirectory(fileName);
                }

                if (videoRecord.Type == VideoRecordType.Normal)
                {
                    fileName += @"\Normal";
                    if (!System.IO.Directory.Exists(fileName))
                    {
                        System.IO.Directory.CreateDirectory(fileName);
                    }
                }
                else if (videoRecord.Type == VideoRecordType.Alarm)
                {
                    fileName += @"\Alarm";
                    if (!System.IO.Directory.Exists(fileName))
                    {
                        System.IO.Directory.CreateDirectory(fileName);
                    }
                }
                else
                {
                    fileName += @"\Normal";
                    if (!System.IO.Directory.Exists(fileName))
                    {
                        System.IO.Directory.CreateDirectory(fileName);
                    }
                }

                // This is the same name as in DownloadVideoRecord, so the cached file in Temp can
                // be found again.
                string tempt = string.Format("{0}_{1}_{2}_{3}.mpg", videoRecord.Device.ID, videoRecord.CorrespondingChannel.No, videoRecord.StartTime.ToString("yyyy-MM-dd-HH-mm-ss"), videoRecord.EndTime.ToString("yyyy-MM-dd-HH-mm-ss"));

                fileName += @"\" + tempt;
                cacheFile += @"\" + tempt;

                // File.Move throws when the target exists, so any earlier download with the same
                // name is deleted first.
                if (System.IO.File.Exists(cacheFile))
                {
                    if (System.IO.File.Exists(fileName))
                    {
                        System.IO.File.Delete(fileName);
                    }

                    System.IO.File.Move(cacheFile, fileName);
                }

                videoRecord.DownloadHandle = -1;
                videoRecord.DownloadProgress = -1;
            }
            return ret;
        }

        /// <summary>
        /// 获取下载视频录像文件进度
        /// </summary>
        /// <param name="videoRecord">视频录像</param>
        /// <returns></returns>
        public static bool GetDownloadingVideoRecordProgress(VideoRecord videoRecord)
        {
            int pos1 = -1;
            if (videoRecord.Device.Manufacturers == Manufacturers.TALDAREN)
            {
                pos1 = TaldarenSdkFunction.CMSNET_DVR_GetDownloadPos(videoRecord.DownloadHandle);
            }
            else if (videoRecord.Device.Manufacturers == Manufacturers.HIKVISION)
            {
                pos1 = HKSdkFunction.NET_DVR_GetDownloadPos(videoRecord.DownloadHandle);
                // A position of 200 from this SDK is mapped to -1, so the caller gets false for
                // it.
                if (pos1 == 200)
                {
                    pos1 = -1;
                }
            }
            else
            {
                int total = 0;
                int receive = 0;

                DHSdkFunction.CLIENT_GetDownloadPos(videoRecord.DownloadHandle, out total, out receive);

                // Percent is computed from bytes received over the total. For example, 512 of 2048
                // gives 25. If total is 0, the division yields a non-finite value before the int
                // cast.
                pos1 = (int)((receive / (double)total) * 100);
            }

            // -1 is the common failure value for all three vendors. On failure DownloadProgress is
            // left as it was.
            if (pos1 == -1)
            {
                return false;
            }

            videoRecord.DownloadProgress = pos1;
            return true;
        }
        #endregion

        #region 云台类方法

        #region 通用方法

        /// <summary>
        /// 自动轨迹
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <param name="speed">速度</param>
        public static void StartAutoPan(PlayingInfo pi, int speed)
        {
            bool ret = false;
            if (pi.Manufacturers == Manufacturers.TALDAREN)
            {
                ret = TaldarenSdkFunction.CMSNET_DVR_PTZControl(pi.Handle, 25, 0);
            }
            else if (pi.Manufacturers == Manufacturers.HIKVISION)
            {
                ret = HKSdkFunction.NET_DVR_PTZControlWithSpeed(pi.Handle, 29, 0, speed);
            }
            else
            {
                // Only the lowest byte of speed is sent, as BitConverter gives bytes in the
                // machine's byte order. A speed above 255 wraps; for example, 300 gives 44.
                byte speedValue = BitConverter.GetBytes(speed)[0];


                ret = DHSdkFunction.CLIENT_DHPTZControl(pi.CorrespondingChannel.Parent.Handle, pi.CorrespondingChannel.No - 1, 43, 0, speedValue, 0, false);
            }

            if (ret)
            {
                pi.CorrespondingChannel.IsPTZAutoPan = true;
            }
        }

        /// <summary>
        /// 停止自动轨迹
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <param name="speed">速度</param>
        public static void StopAutoPan(PlayingInfo pi, int speed)
        {
            bool ret = false;
            if (pi.Manufacturers == Manufacturers.TALDAREN)
            {
                ret = TaldarenSdkFunction.CMSNET_DVR_PTZControl(pi.Handle, 25, 1);
            }
            else if (pi.Manufacturers == Manufacturers.HIKVISION)
            {
                ret = HKSdkFunction.NET_DVR_PTZControlWithSpeed(pi.Handle, 29, 1, speed);
            }
            else
            {
                byte speedValue = BitConverter.GetBytes(speed)[0];

                ret = DHSdkFunction.CLIENT_DHPTZControl(pi.CorrespondingChannel.Parent.Handle, pi.CorrespondingChannel.No - 1, 44, 0, speedValue, 0, false);
            }

            if (ret)
            {
                pi.CorrespondingChannel.IsPTZAutoPan = false;
            }
        }

        /// <summary>
        /// 开始向上移动
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <param name="speed">速度</param>
        public static void StartUpPTZ(PlayingInfo pi, int speed)
        {
            if (pi.Manufacturers == Manufacturers.TALDAREN)
            {
                TaldarenSdkFunction.CMSNET_DVR_PTZControl(pi.Handle, 21, 0);
            }
            else if (pi.Manufacturers == Manufacturers.HIKVISION)
            {
                HKSdkFunction.NET_DVR_PTZControlWithSpeed(pi.Handle, (int)HikPTZCommand.TILT_UP, 0, speed);
            }
            else
            {
                byte speedValue = BitConverter.GetBytes(speed)[0];

                DHSdkFunction.CLIENT_DHPTZControl(pi.CorrespondingChannel.Parent.Handle, pi.CorrespondingChannel.No - 1, 0, 0, speedValue, 0, false);
            }
        }

        /// <summary>
        /// 停止向上移动
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <param name="speed">速度</param>
        public static void StopUpPTZ(PlayingInfo pi, int speed)
        {
            if (pi.Manufacturers == Manufacturers.TALDAREN)
            {
                TaldarenSdkFunction.CMSNET_DVR_PTZControl(pi.Handle, 21, 1);
            }
            else if (pi.Manufacturers == Manufacturers.HIKVISION)
            {
                HKSdkFunction.NET_DVR_PTZControlWithSpeed(pi.Handle, (int)HikPTZCommand.TILT_UP, 1, speed);
            }
            else
            {
                byte speedValue = BitConverter.GetBytes(speed)[0];

                DHSdkFunction.CLIENT_DHPTZControl(pi.CorrespondingChannel.Parent.Handle, pi.CorrespondingChannel.No - 1, 0, 0, speedValue, 0, true);
            }
        }

        /// <summary>
        /// 开始向下移动
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <param name="speed">速度</param>
        public static void StartDownPTZ(PlayingInfo pi, int speed)
        {
            if (pi.Manufacturers == Manufacturers.TALDAREN)
            {
                TaldarenSdkFunction.CMSNET_DVR_PTZControl(pi.Handle, 22, 0);
            }
            else if (pi.Manufacturers == Manufacturers.HIKVISION)
            {
                HKSdkFunction.NET_DVR_PTZControlWithSpeed(pi.Handle, (int)HikPTZCommand.TILT_DOWN, 0, speed);
            }
            else
            {
                byte speedValue = BitConverter.GetBytes(speed)[0];

                DHSdkFunction.CLIENT_DHPTZControl(pi.CorrespondingChannel.Parent.Handle, pi.CorrespondingChannel.No - 1, 1, 0, speedValue, 0, false);
            }
        }

        /// <summary>
        /// 停止向下移动
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <param name="speed">速度</param>
        public static void StopDownPTZ(PlayingInfo pi, int speed)
        {
            if (pi.Manufacturers == Manufacturers.TALDAREN)
            {
                TaldarenSdkFunction.CMSNET_DVR_PTZControl(pi.Handle, 22, 1);
            }
            else if (pi.Manufacturers == Manufacturers.HIKVISION)
            {
                HKSdkFunction.NET_DVR_PTZControlWithSpeed(pi.Handle, (int)HikPTZCommand.TILT_DOWN, 1, speed);
            }
            else
            {
                byte speedValue = BitConverter.GetBytes(speed)[0];

                DHSdkFunction.CLIENT_DHPTZControl(pi.CorrespondingChannel.Parent.Handle, pi.CorrespondingChannel.No - 1, 1, 0, speedValue, 0, true);
            }
        }

        /// <summary>
        /// 开始向左移动
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <param name="speed">速度</param>
        public static void StartLeftPTZ(PlayingInfo pi, int speed)
        {
            if (pi.Manufacturers == Manufacturers.TALDAREN)
            {
                TaldarenSdkFunction.CMSNET_DVR_PTZControl(pi.Handle, 23, 0);
            }
            else if (pi.Manufacturers == Manufacturers.HIKVISION)
            {
                HKSdkFunction.NET_DVR_PTZControlWithSpeed(pi.Handle, (int)HikPTZCommand.PAN_LEFT, 0, speed);
            }
            else
            {
                byte speedValue = BitConverter.GetBytes(speed)[0];

                DHSdkFunction.CLIENT_DHPTZControl(pi.CorrespondingChannel.Parent.Handle, pi.CorrespondingChannel.No - 1, 2, 0, speedValue, 0, false);
            }
        }

        /// <summary>
        /// 停止向左移动
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <param name="speed">速度</param>
        public static void StopLeftPTZ(PlayingInfo pi, int speed)
        {
            if (pi.Manufacturers == Manufacturers.TALDAREN)
            {
                TaldarenSdkFunction.CMSNET_DVR_PTZControl(pi.Handle, 23, 1);
            }
            else if (pi.Manufacturers == Manufacturers.HIKVISION)
            {
                HKSdkFunction.NET_DVR_PTZControlWithSpeed(pi.Handle, (int)HikPTZCommand.PAN_LEFT, 1, speed);
            }
            else
            {
                byte speedValue = BitConverter.GetBytes(speed)[0];

                DHSdkFunction.CLIENT_DHPTZControl(pi.CorrespondingChannel.Parent.Handle, pi.CorrespondingChannel.No - 1, 2, 0, speedValue, 0, true);
            }
        }

        /// <summary>
        /// 开始向右移动
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <param name="speed">速度</param>
        public static void StartRightPTZ(PlayingInfo pi, int speed)
        {
            if (pi.Manufacturers == Manufacturers.TALDAREN)
            {
                TaldarenSdkFunction.CMSNET_DVR_PTZControl(pi.Handle, 24, 0);
            }
            else if (pi.Manufacturers == Manufacturers.HIKVISION)
            {
                HKSdkFunction.NET_DVR_PTZControlWithSpeed(pi.Handle, (int)HikPTZCommand.PAN_RIGHT, 0, speed);
            }
            else
            {
                byte speedValue = BitConverter.GetBytes(speed)[0];

                DHSdkFunction.CLIENT_DHPTZControl(pi.CorrespondingChannel.Parent.Handle, pi.CorrespondingChannel.No - 1, 3, 0, speedValue, 0, false);
            }
        }

        /// <summary>
        /// 停止向右移动
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <param name="speed">速度</param>
        public static void StopRightPTZ(PlayingInfo pi, int speed)
        {
            if (pi.Manufacturers == Manufacturers.TALDAREN)
            {
                TaldarenSdkFunction.CMSNET_DVR_PTZControl(pi.Handle, 24, 1);
            }
            else if (pi.Manufacturers == Manufacturers.HIKVISION)
            {
                HKSdkFunction.NET_DVR_PTZControlWithSpeed(pi.Handle, (int)HikPTZCommand.PAN_RIGHT, 1, speed);
            }
            else
            {
                byte speedValue = BitConverter.GetBytes(speed)[0];

                DHSdkFunction.CLIENT_DHPTZControl(pi.CorrespondingChannel.Parent.Handle, pi.CorrespondingChannel.No - 1, 3, 0, speedValue, 0, true);
            }
        }


        /// <summary>
        /// 开始向左上角移动
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <param name="speed">速度</param>
        public static void StartLeftUpPTZ(PlayingInfo pi, int speed)
        {
            // TALDAREN has no diagonal moves, so these calls do nothing for TALDAREN.
            if (pi.Manufacturers == Manufacturers.TALDAREN)      //CMS没有左上角
            {

            }
            else if (pi.Manufacturers == Manufacturers.HIKVISION)
            {
                HKSdkFunction.NET_DVR_PTZControlWithSpeed(pi.Handle, (int)HikPTZCommand.UP_LEFT, 0, speed);
            }
            else
            {
                // Diagonal moves send the same byte as both the horizontal and the vertical speed.
                byte hSpeed = BitConverter.GetBytes(speed)[0];
                byte vSpeed = hSpeed;

                DHSdkFunction.CLIENT_DHPTZControl(pi.CorrespondingChannel.Parent.Handle, pi.CorrespondingChannel.No - 1, 32, hSpeed, vSpeed, 0, false);
            }
        }

        /// <summary>
        /// 停止向左上角移动
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <param name="speed">速度</param>
        public static void StopLeftUpPTZ(PlayingInfo pi, int speed)
        {
            if (pi.Manufacturers == Manufacturers.TALDAREN)
            {

            }
            else if (pi.Manufacturers == Manufacturers.HIKVISION)
            {
                HKSdkFunction.NET_DVR_PTZControlWithSpeed(pi.Handle, (int)HikPTZCommand.UP_LEFT, 1, speed);
            }
            else
            {
                byte hSpeed = BitConverter.GetBytes(speed)[0];
                byte vSpeed = hSpeed;

                DHSdkFunction.CLIENT_DHPTZControl(pi.CorrespondingChannel.Parent.Handle, pi.CorrespondingChannel.No - 1, 32, hSpeed, vSpeed, 0, true);
            }
        }

        /// <summary>
        /// 开始向右上角移动
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <param name="speed">速度</param>
        public static void StartRightUpPTZ(PlayingInfo pi, int speed)
        {
            if (pi.Manufacturers == Manufacturers.TALDAREN)
            {

            }
            else if (pi.Manufacturers == Manufacturers.HIKVISION)
            {
                HKSdkFunction.NET_DVR_PTZControlWithSpeed(pi.Handle, (int)HikPTZCommand.UP_RIGHT, 0, speed);
            }
            else
            {
                byte hSpeed = BitConverter.GetBytes(speed)[0];
                byte vSpeed = hSpeed;

                DHSdkFunction.CLIENT_DHPTZControl(pi.CorrespondingChannel.Parent.Handle, pi.CorrespondingChannel.No - 1, 33, hSpeed, vSpeed, 0, false);
            }
        }

        /// <summary>
        /// 停止向右上角移动
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <param name="speed">速度</param>
        public static void StopRightUpPTZ(PlayingInfo pi, int speed)
        {
            if (pi.Manufacturers == Manufacturers.TALDAREN)
            {

            }
            else if (pi.Manufacturers == Manufacturers.HIKVISION)
            {
                HKSdkFunction.NET_DVR_PTZControlWithSpeed(pi.Handle, (int)HikPTZCommand.UP_RIGHT, 1, speed);
            }
            else
            {
                byte hSpeed = BitConverter.GetBytes(speed)[0];
                byte vSpeed = hSpeed;

                DHSdkFunction.CLIENT_DHPTZControl(pi.CorrespondingChannel.Parent.Handle, pi.CorrespondingChannel.No - 1, 33, hSpeed, vSpeed, 0, true);
            }
        }

        /// <summary>
        /// 开始向左下角移动
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <param name="speed">速度</param>
        public static void StartLeftDownPTZ(PlayingInfo pi, int speed)
        {
            if (pi.Manufacturers == Manufacturers.TALDAREN)
            {

            }
            else if (pi.Manufacturers == Manufacturers.HIKVISION)
            {
                HKSdkFunction.NET_DVR_PTZControlWithSpeed(pi.Handle, (int)HikPTZCommand.DOWN_LEFT, 0, speed);
            }
            else
            {
                byte hSpeed = BitConverter.GetBytes(speed)[0];
                byte vSpeed = hSpeed;

                DHSdkFunction.CLIENT_DHPTZControl(pi.CorrespondingChannel.Parent.Handle, pi.CorrespondingChannel.No - 1, 34, hSpeed, vSpeed, 0, false);
            }
        }

        /// <summary>
        /// 停止向左下角移动
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <param name="speed">速度</param>
        public static void StopLeftDownPTZ(PlayingInfo pi, int speed)
        {
            if (pi.Manufacturers == Manufacturers.TALDAREN)
            {

            }
            else if (pi.Manufacturers == Manufacturers.HIKVISION)
            {
                HKSdkFunction.NET_DVR_PTZControlWithSpeed(pi.Handle, (int)HikPTZCommand.DOWN_LEFT, 1, speed);
            }
            else
            {
                byte hSpeed = BitConverter.GetBytes(speed)[0];
                byte vSpeed = hSpeed;

                DHSdkFunction.CLIENT_DHPTZControl(pi.CorrespondingChannel.Parent.Handle, pi.CorrespondingChannel.No - 1, 34, hSpeed, vSpeed, 0, true);
            }
        }

        /// <summary>
        /// 开始向右下角移动
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <param name="speed">速度</param>
        public static void StartRightDownPTZ(PlayingInfo pi, int speed)
        {
            if (pi.Manufacturers == Manufacturers.TALDAREN)
            {

            }
            else if (pi.Manufacturers == Manufacturers.HIKVISION)
            {
                HKSdkFunction.NET_DVR_PTZControlWithSpeed(pi.Handle, (int)HikPTZCommand.DOWN_RIGHT, 0, speed);
            }
            else
            {
                byte hSpeed = BitConverter.GetBytes(speed)[0];
                byte vSpeed = hSpeed;

                DHSdkFunction.CLIENT_DHPTZControl(pi.CorrespondingChannel.Parent.Handle, pi.CorrespondingChannel.No - 1, 35, hSpeed, vSpeed, 0, false);
            }
        }

        /// <summary>
        /// 停止向右下角移动
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <param name="speed">速度</param>
        public static void StopRightDownPTZ(PlayingInfo pi, int speed)
        {
            if (pi.Manufacturers == Manufacturers.TALDAREN)
            {

            }
            else if (pi.Manufacturers == Manufacturers.HIKVISION)
            {
                HKSdkFunction.NET_DVR_PTZControlWithSpeed(pi.Handle, (int)HikPTZCommand.DOWN_RIGHT, 1, speed);
            }
            else
            {
                byte hSpeed = BitConverter.GetBytes(speed)[0];
                byte vSpeed = hSpeed;

                DHSdkFunction.CLIENT_DHPTZControl(pi.CorrespondingChannel.Parent.Handle, pi.CorrespondingChannel.No - 1, 35, hSpeed, vSpeed, 0, true);
            }
        }

        /// <summary>
        /// 开始向上移动
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <param name="speed">速度</param>
        public static void StartUpPTZMultiple(PlayingInfo pi, int speed)
        {
            if (pi.Manufacturers == Manufacturers.TALDAREN)
            {
                TaldarenSdkFunction.CMSNET_DVR_PTZControl(pi.Handle, 11, 0);
            }
            else if (pi.Manufacturers == Manufacturers.HIKVISION)
            {
                HKSdkFunction.NET_DVR_PTZControlWithSpeed(pi.Handle, 11, 0, speed);
            }
            else
            {
                byte speedValue = BitConverter.GetBytes(speed)[0];

                DHSdkFunction.CLIENT_DHPTZControl(pi.CorrespondingChannel.Parent.Handle, pi.CorrespondingChannel.No - 1, 4, 0, speedValue, 0, false);
            }
        }

        /// <summary>
        /// 停止向上移动
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <param name="speed">速度</param>
        public static void StopUpPTZMultiple(PlayingInfo pi, int speed)
        {
            if (pi.Manufacturers == Manufacturers.TALDAREN)
            {
                TaldarenSdkFunction.CMSNET_DVR_PTZControl(pi.Handle, 11, 1);
            }
            else if (pi.Manufacturers == Manufacturers.HIKVISION)
            {
                HKSdkFunction.NET_DVR_PTZControlWithSpeed(pi.Handle, 11, 1, speed);
            }
            else
            {
                byte speedValue = BitConverter.GetBytes(speed)[0];

                DHSdkFunction.CLIENT_DHPTZControl(pi.CorrespondingChannel.Parent.Handle, pi.CorrespondingChannel.No - 1, 4, 0, speedValue, 0, true);
            }
        }

        /// <summary>
        /// 开始向下移动
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <param name="speed">速度</param>
        public static void StartDownPTZMultiple(PlayingInfo pi, int speed)
        {
            if (pi.Manufacturers == Manufacturers.TALDAREN)
            {
                TaldarenSdkFunction.CMSNET_DVR_PTZControl(pi.Handle, 12, 0);
            }
            else if (pi.Manufacturers == Manufacturers.HIKVISION)
            {
                HKSdkFunction.NET_DVR_PTZControlWithSpeed(pi.Handle, 12, 0, speed);
            }
            else
            {
                byte speedValue = BitConverter.GetBytes(speed)[0];

                DHSdkFunction.CLIENT_DHPTZControl(pi.CorrespondingChannel.Parent.Handle, pi.CorrespondingChannel.No - 1, 5, 0, speedValue, 0, false);
            }
        }

        /// <summary>
        /// 停止向下移动
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <param name="speed">速度</param>
        public static void StopDownPTZMultiple(PlayingInfo pi, int speed)
        {
            if (pi.Manufacturers == Manufacturers.TALDAREN)
            {
                TaldarenSdkFunction.CMSNET_DVR_PTZControl(pi.Handle, 12, 1);
            }
            else if (pi.Manufacturers == Manufacturers.HIKVISION)
            {
                HKSdkFunction.NET_DVR_PTZControlWithSpeed(pi.Handle, 12, 1, speed);
            }
            else
            {
                byte speedValue = BitConverter.GetBytes(speed)[0];

                DHSdkFunction.CLIENT_DHPTZControl(pi.CorrespondingChannel.Parent.Handle, pi.CorrespondingChannel.No - 1, 5, 0, speedValue, 0, true);
            }
        }

        /// <summary>
        /// 开始焦点向上收缩
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <param name="speed">速度</param>
        public static void StartUpPTZFocus(PlayingInfo pi, int speed)
        {
            if (pi.Manufacturers == Manufacturers.TALDAREN)
            {
                TaldarenSdkFunction.CMSNET_DVR_PTZControl(pi.Handle, 13, 0);
            }
            else if (pi.Manufacturers == Manufacturers.HIKVISION)
            {
                HKSdkFunction.NET_DVR_PTZControlWithSpeed(pi.Handle, 13, 0, speed);
            }
            else
            {
                byte speedValue = BitConverter.GetBytes(speed)[0];

                DHSdkFunction.CLIENT_DHPTZControl(pi.CorrespondingChannel.Parent.Handle, pi.CorrespondingChannel.No - 1, 6, 0, speedValue, 0, false);
            }
        }

        /// <summary>
        /// 停止焦点向上收缩
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <param name="speed">速度</param>
        public static void StopUpPTZFocus(PlayingInfo pi, int speed)
        {
            if (pi.Manufacturers == Manufacturers.TALDAREN)
            {
                TaldarenSdkFunction.CMSNET_DVR_PTZControl(pi.Handle, 13, 1);
            }
            else if (pi.Manufacturers == Manufacturers.HIKVISION)
            {
                HKSdkFunction.NET_DVR_PTZControlWithSpeed(pi.Handle, 13, 1, speed);
            }
            else
            {
                byte speedValue = BitConverter.GetBytes(speed)[0];

                DHSdkFunction.CLIENT_DHPTZControl(pi.CorrespondingChannel.Parent.Handle, pi.CorrespondingChannel.No - 1, 6, 0, speedValue, 0, true);
            }
        }

        /// <summary>
        /// 开始焦点向下收缩
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <param name="speed">速度</param>
        public static void StartDownPTZFocus(PlayingInfo pi, int speed)
        {
            if (pi.Manufacturers == Manufacturers.TALDAREN)
            {
                TaldarenSdkFunction.CMSNET_DVR_PTZControl(pi.Handle, 14, 0);
            }
            else if (pi.Manufacturers == Manufacturers.HIKVISION)
            {
                HKSdkFunction.NET_DVR_PTZControlWithSpeed(pi.Handle, 14, 0, speed);
            }
            else
            {
                byte speedValue = BitConverter.GetBytes(speed)[0];

                DHSdkFunction.CLIENT_DHPTZControl(pi.CorrespondingChannel.Parent.Handle, pi.CorrespondingChannel.No - 1, 7, 0, speedValue, 0, false);
            }
        }

        /// <summary>
        /// 停止焦点向下收缩
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <param name="speed">速度</param>
        public static void StopDownPTZFocus(PlayingInfo pi, int speed)
        {
            if (pi.Manufacturers == Manufacturers.TALDAREN)
            {
                TaldarenSdkFunction.CMSNET_DVR_PTZControl(pi.Handle, 14, 1);
            }
            else if (pi.Manufacturers == Manufacturers.HIKVISION)
            {
                HKSdkFunction.NET_DVR_PTZControlWithSpeed(pi.Handle, 14, 1, speed);
            }
            else
            {
                byte speedValue = BitConverter.GetBytes(speed)[0];

                DHSdkFunction.CLIENT_DHPTZControl(pi.CorrespondingChannel.Parent.Handle, pi.CorrespondingChannel.No - 1, 7, 0, speedValue, 0, true);
            }
        }

        /// <summary>
        /// 开始光圈变小
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <param name="speed">速度</param>
        public static void StartUpPTZAperture(PlayingInfo pi, int speed)
        {
            if (pi.Manufacturers == Manufacturers.TALDAREN)
            {
                TaldarenSdkFunction.CMSNET_DVR_PTZControl(pi.Handle, 15, 0);
            }
            else if (pi.Manufacturers == Manufacturers.HIKVISION)
            {
                HKSdkFunction.NET_DVR_PTZControlWithSpeed(pi.Handle, 15, 0, speed);
            }
            else
            {
                byte speedValue = BitConverter.GetBytes(speed)[0];

                DHSdkFunction.CLIENT_DHPTZControl(pi.CorrespondingChannel.Parent.Handle, pi.CorrespondingChannel.No - 1, 8, 0, speedValue, 0, false);
            }
        }

        /// <summary>
        /// 停止光圈变小
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <param name="speed">速度</param>
        public static void StopUpPTZAperture(PlayingInfo pi, int speed)
        {
            if (pi.Manufacturers == Manufacturers.TALDAREN)
            {
                TaldarenSdkFunction.CMSNET_DVR_PTZControl(pi.Handle, 15, 1);
            }
            else if (pi.Manufacturers == Manufacturers.HIKVISION)
            {
                HKSdkFunction.NET_DVR_PTZControlWithSpeed(pi.Handle, 15, 1, speed);
            }
            else
            {
                byte speedValue = BitConverter.GetBytes(speed)[0];

                DHSdkFunction.CLIENT_DHPTZControl(pi.CorrespondingChannel.Parent.Handle, pi.CorrespondingChannel.No - 1, 8, 0, speedValue, 0, true);
            }
        }

        /// <summary>
        /// 开始光圈变大
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <param name="speed">速度</param>
        public static void StartDownPTZAperture(PlayingInfo pi, int speed)
        {
            if (pi.Manufacturers == Manufacturers.TALDAREN)
            {
                TaldarenSdkFunction.CMSNET_DVR_PTZControl(pi.Handle, 16, 0);
            }
            else if (pi.Manufacturers == Manufacturers.HIKVISION)
            {
                HKSdkFunction.NET_DVR_PTZControlWithSpeed(pi.Handle, 16, 0, speed);
            }
            else
            {
                byte speedValue = BitConverter.GetBytes(speed)[0];

                DHSdkFunction.CLIENT_DHPTZControl(pi.CorrespondingChannel.Parent.Handle, pi.CorrespondingChannel.No - 1, 9, 0, speedValue, 0, false);
            }
        }

        /// <summary>
        /// 停止光圈变大
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <param name="speed">速度</param>
        public static void StopDownPTZAperture(PlayingInfo pi, int speed)
        {
            if (pi.Manufacturers == Manufacturers.TALDAREN)
            {
                TaldarenSdkFunction.CMSNET_DVR_PTZControl(pi.Handle, 16, 1);
            }
            else if (pi.Manufacturers == Manufacturers.HIKVISION)
            {
                HKSdkFunction.NET_DVR_PTZControlWithSpeed(pi.Handle, 16, 1, speed);
            }
            else
            {
                byte speedValue = BitConverter.GetBytes(speed)[0];

                DHSdkFunction.CLIENT_DHPTZControl(pi.CorrespondingChannel.Parent.Handle, pi.CorrespondingChannel.No - 1, 9, 0, speedValue, 0, true);
            }
        }

        /// <summary>
        /// 设置预置点
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <param name="presetPoint">预置点</param>
        public static void SetPresetPoint(PlayingInfo pi, int presetPoint)
        {
            if (pi.Manufacturers == Manufacturers.TALDAREN)
            {
                TaldarenSdkFunction.CMSNET_DVR_PTZPreset(pi.Handle, 8, presetPoint);
            }
            else if (pi.Manufacturers == Manufacturers.HIKVISION)
            {
                HKSdkFunction.NET_DVR_PTZPreset(pi.Handle, (int)HikPTZCommand.SET_PRESET, presetPoint);
            }
            else
            {
                // Only the lowest byte of the preset number is sent, so preset numbers above 255
                // wrap.
                byte value = BitConverter.GetBytes(presetPoint)[0];

                DHSdkFunction.CLIENT_DHPTZControl(pi.CorrespondingChannel.Parent.Handle, pi.CorrespondingChannel.No - 1, 11, 0, value, 0, false);
            }
        }


        /// <summary>
        /// 运行预置点
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <param name="presetPoint">预置点</param>
        public static void GetPresetPoint(PlayingInfo pi, int presetPoint)
        {
            if (pi.Manufacturers == Manufacturers.TALDAREN)
            {
                TaldarenSdkFunction.CMSNET_DVR_PTZPreset(pi.Handle, 39, presetPoint);
            }
            else if (pi.Manufacturers == Manufacturers.HIKVISION)
            {
                HKSdkFunction.NET_DVR_PTZPreset(pi.Handle, (int)HikPTZCommand.GOTO_PRESET, presetPoint);
            }
            else
            {
                byte value = BitConverter.GetBytes(presetPoint)[0];

                DHSdkFunction.CLIENT_DHPTZControl(pi.CorrespondingChannel.Parent.Handle, pi.CorrespondingChannel.No - 1, 10, 0, value, 0, false);
            }
        }

        #endregion

        #endregion

        #region 报警监听类方法

        /// <summary>
        /// 开启CMS报警上传
        /// </summary>
        /// <param name="taldarenAlarmDelegate"></param>
        /// <returns></returns>
        public static bool StartTALDARENAlarmMonitor(TaldarenSdkFunction.GetAlarmInfoCallBack taldarenAlarmDelegate)
        {
            // The result of setting the callback decides the return value. If it fails, listening
            // stays started.
            bool ret = TaldarenSdkFunction.CMSNET_DVR_StartListen("", -1);

            if (ret)            //如果成功了，设置回调函数
            {
                ret = TaldarenSdkFunction.CMSNET_DVR_SetDVRMessageCallBack(taldarenAlarmDelegate, -1);
                return ret;
            }
            return false;
        }

        /// <summary>
        /// 开启HK报警上传
        /// </summary>
        /// <param name="device"></param>
        public static void StartHKAlarmMonitor(Device device)
        {
            if (device.IsConnected)
            {
                int ret = HKSdkFunction.NET_DVR_SetupAlarmChan_V30(device.Handle);

                // A value of -1 means listening did not start. DisconnectDevice and OfflineDevice
                // check for it before closing.
                device.ListenHandle = ret;
            }
        }

        /// <summary>
        /// 开启DH报警上传
        /// </summary>
        /// <param name="device"></param>
        public static void StartDHAlarmMonitor(Device device)
        {
            if (device.IsConnected)
            {
                DHSdkFunction.CLIENT_StartListenEx(device.Handle);
            }
        }




        /// <summary>
        /// 停止CMS报警上传
        /// </summary>
        /// <returns></returns>
        public static bool StopTALDARENAlarmMonitor()
        {
            bool ret = TaldarenSdkFunction.CMSNET_DVR_StopListen();
            return ret;
        }

        /// <summary>
        /// 停止HK报警上传
        /// </summary>
        /// <param name="handle"></param>
        /// <returns></returns>
        public static bool StopHKAlarmMonitor(int handle)
        {
            bool ret = HKSdkFunction.NET_DVR_CloseAlarmChan_V30(handle);
            return ret;
        }

        /// <summary>
        /// 停止DH报警上传
        /// </summary>
        /// <param name="handle"></param>
        /// <returns></returns>
        public static bool StopDHAlarmMonitor(int handle)
        {
            bool ret = DHSdkFunction.CLIENT_StopListen(handle);
            return ret;
        }

        #endregion

        #region 定时器回调方法

        /// <summary>
        /// 获取实时视频码流
        /// </summary>
        /// <param name="parameter"></param>
        public static void GetKbps(object parameter)
        {
            PlayingInfo pi = parameter as PlayingInfo;

            int kbpsRe = 0;
            int kbpsIm = 0;

            // ret starts true, so HIKVISION still gets a Tip, without a bit rate.
            bool ret = true;
            if (pi.Manufacturers == Manufacturers.TALDAREN)
            {
                ret = TaldarenSdkFunction.CMSNET_DVR_GetNetDataKBps(pi.Handle, out kbpsRe, out kbpsIm);
            }
            else if (pi.Manufacturers == Manufacturers.DAHUA)
            {
                kbpsIm = DHSdkFunction.CLIENT_GetStatiscFlux(pi.CorrespondingChannel.Parent.Handle, pi.Handle);
                // The flux value is divided by 100 before it is shown as Kbps.
                kbpsIm = kbpsIm / 100;
            }

            if (ret)
            {
                //码流类型
                string codeStream = string.Empty;

                if (pi.CodeStream == CodeStreamType.Main)
                {
                    codeStream = (string)Application.Current.FindResource("String_MainStream");
                }
                else if (pi.CodeStream == CodeStreamType.SecondaryCIF)
                {
                    codeStream = (string)Application.Current.FindResource("String_SecondStreamCIF");
                }
                else
                {
                    codeStream = (string)Application.Current.FindResource("String_SecondStreamQCIF");
                }

                //更新界面
                if (pi.Manufacturers == Manufacturers.TALDAREN)
                {
                    pi.Tip = string.Format("{0}: {1} Kbps {2}", pi.DeviceName, kbpsRe, codeStream);
                }
                else if (pi.Manufacturers == Manufacturers.HIKVISION)
                {
                    pi.Tip = string.Format("{0}: {1}", pi.DeviceName, codeStream);
                }
                else
                {
                    pi.Tip = string.Format("{0}: {1} Kbps {2}", pi.DeviceName, kbpsIm, codeStream);
                }
            }
        }
        #endregion

        #region 其他方法

        #region 录像类

        /// <summary>
        /// 开始对讲
        /// </summary>
        /// <param name="device">设备</param>
        public static void StartTalkback(Device device)
        {
            int ret = -1;

            if (device.Manufacturers == Manufacturers.TALDAREN)
            {
                ret = TaldarenSdkFunction.CMSNET_DVR_StartVoiceCom(device.Handle, null, -1);
            }
            else if (device.Manufacturers == Manufacturers.HIKVISION)
            {
                ret = HKSdkFunction.NET_DVR_StartVoiceCom_V30(device.Handle, 1, false, null, IntPtr.Zero);
            }
            else
            {
                ret = DHSdkFunction.CLIENT_StartTalkEx(device.Handle, null, 0);

                if (ret == 0)       //为-1才是失败
                {
                    ret = -1;
                }
            }

            // Each SDK is normalised so that -1 alone marks failure. For DH, 0 is mapped to -1
            // above.
            if (ret != -1)
            {
                device.IsTalkback = true;
                device.TalkHandle = ret;
            }
        }


        /// <summary>
        /// 停止对讲
        /// </summary>
        /// <param name="device">設備</param>
        public static void StopTalkback(Device device)
        {
            bool ret = false;

            if (device.Manufacturers == Manufacturers.TALDAREN)
            {
                ret = TaldarenSdkFunction.CMSNET_DVR_StopVoiceCom(device.TalkHandle);
            }
            else if (device.Manufacturers == Manufacturers.HIKVISION)
            {
                // Every vendor stops talkback by the talk handle saved at start.
                ret = HKSdkFunction.NET_DVR_StopVoiceCom(device.TalkHandle);
            }
            else
            {
                ret = DHSdkFunction.CLIENT_StopTalkEx(device.TalkHandle);
            }

            if (ret)
            {
                device.IsTalkback = false;
                device.TalkHandle = -1;
            }
        }

        /// <summary>
        /// 设备对时
        /// </summary>
        /// <param name="device">设备</param>
        public static void TimingDevice(Device device)
        {
            if (device.Manufacturers == Manufacturers.TALDAREN)
            {
                DateTime ct = DateTime.Now;
                TaldarenSdkFunction.CMSNET_DVR_TIME time1 = new TaldarenSdkFunction.CMSNET_DVR_TIME(ct.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);

                TaldarenSdkFunction.CMSNET_DVR_SetDvrTime(device.Handle, ref time1);
            }
            else if (device.Manufacturers == Manufacturers.DAHUA)
            {
                DHSdkFunction.NET_TIME time1 = new DHSdkFunction.NET_TIME(DateTime.Now);

                DHSdkFunction.CLIENT_SetupDeviceTime(device.Handle, ref time1);
            }
        }

        /// <summary>
        /// 重新启动设备
        /// </summary>
        /// <param name="loginUser">缓存的用户</param>
        /// <param name="device"></param>
        public static bool ReStartDevice(User loginUser, Device device)
        {
            bool ret = false;

            #region 停止正在播放视频

            if (device.Channels != null)
            {
                foreach (Channel currentChannel in device.Channels)
                {
                    if (currentChannel.IsPlaying && currentChannel.PlayingInfos != null)
                    {
                        for (int i = currentChannel.PlayingInfos.Count; i > 0; i--)
                        {
                            // StopPlayChannel removes the stopped entry from PlayingInfos when it
                            // succeeds, so index 0 always holds the next entry. The count is read
                            // once before the loop, so the loop makes exactly that many attempts
                            // even if a stop fails.
                            StopPlayChannel(currentChannel.PlayingInfos[0], currentChannel);
                        }
                    }
                }
            }

            #endregion

            if (device.Manufacturers == Manufacturers.TALDAREN)
            {
                ret = TaldarenSdkFunction.CMSNET_DVR_RebootDVR(device.Handle);
            }
            else if (device.Manufacturers == Manufacturers.HIKVISION)
            {
                ret = HKSdkFunction.NET_DVR_RebootDVR(device.Handle);
            }
            else
            {
                ret = DHSdkFunction.CLIENT_ControlDevice(device.Handle, DHSdkFunction.CtrlType.DH_CTRL_REBOOT, null, 5000);
            }

            if (ret)
            {
                string logContent = string.Format("[{0}]", device.Name);
                Log log = new Log(-1, LogType.RestartDevice, loginUser.LoginName, DateTime.Now, DateTime.Now, logContent);
                SQLiteDatabaseHelper.AddLog(log);

                // A rebooted device drops its session, so the handle is cleared and the device
                // must log in again.
                device.Handle = -1;
                device.IsConnected = false;

                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取视频效果
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <returns></returns>
        public static bool GetVideoEffect(PlayingInfo pi)
        {
            int brightness = 0;
            int contrast = 0;
            int hue = 0;
            int saturation = 0;

            bool ret = false;
            if (pi.Manufacturers == Manufacturers.TALDAREN)
            {
                ret = TaldarenSdkFunction.CMSNET_DVR_GetDecVideoEffect(pi.Handle, out brightness, out contrast, out saturation, out hue);
            }
            else if (pi.Manufacturers == Manufacturers.HIKVISION)
            {
                ret = HKSdkFunction.NET_DVR_ClientGetVideoEffect(pi.Handle, out brightness, out contrast, out saturation, out hue);

                if (ret)        //如果成功，则转成百分制
                {
                    // Values are multiplied by 10 to become a percent. For example, 7 gives 70.
                    brightness *= 10;
                    contrast *= 10;
                    hue *= 10;
                    saturation *= 10;
                }
            }
            else         //大华
            {
                ret = DHSdkFunction.CLIENT_ClientGetVideoEffect(pi.Handle, out brightness, out contrast, out hue, out saturation);

                if (ret)        //溢出了255，所以继续进行数值转换
                {
                    // The values are rescaled from 0–255 to a percent. For example, 128 gives 50,
                    // and the int cast truncates.
                    brightness = (int)((brightness / 255.0) * 100);
                    contrast = (int)((contrast / 255.0) * 100);
                    hue = (int)((hue / 255.0) * 100); ;
                    saturation = (int)((saturation / 255.0) * 100);
                }
            }

            if (ret)
            {
                pi.Brightness = brightness;
                pi.Contrast = contrast;
                pi.Hue = hue;
                pi.Saturation = saturation;

                return true;
            }
            return false;
        }

        /// <summary>
        /// 设置视频效果
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <returns></returns>
        public static bool SetVideoEffect(PlayingInfo pi)
        {
            int brightness = 0;
            int contrast = 0;
            int hue = 0;
            int saturation = 0;

            bool ret = false;
            if (pi.Manufacturers == Manufacturers.TALDAREN)
            {
                ret = TaldarenSdkFunction.CMSNET_DVR_SetDecVideoEffect(pi.Handle, pi.Brightness, pi.Contrast, pi.Saturation, pi.Hue);
            }
            else if (pi.Manufacturers == Manufacturers.HIKVISION)                   //11,12参数都是 1-10，所以百分制之后要除以10
            {
                // The percent is divided by 10 with integer division. For example, 75 gives 7, so
                // percent detail below 10 is dropped.
                brightness = pi.Brightness / 10;
                contrast = pi.Contrast / 10;
                hue = pi.Hue / 10;
                saturation = pi.Saturation / 10;

                ret = HKSdkFunction.NET_DVR_ClientSetVideoEffect(pi.Handle, brightness, contrast, saturation, hue);
            }
            else                   //大华溢出
            {
                // The percent is scaled back to 0–255. For example, 50 gives 127.
                brightness = (int)((pi.Brightness / 100.0) * 255);
                contrast = (int)((pi.Contrast / 100.0) * 255);
                hue = (int)((pi.Hue / 100.0) * 255);
                saturation = (int)((pi.Saturation / 100.0) * 255);

                ret = DHSdkFunction.CLIENT_ClientSetVideoEffect(pi.Handle, brightness, contrast, hue, saturation);
            }

            return ret;
        }

        /// <summary>
        /// 获取声音
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <returns></returns>
        public static bool GetVolume(PlayingInfo pi)
        {
            int volume = 0;

            bool ret = false;
            if (pi.Manufacturers == Manufacturers.TALDAREN)
            {
                ret = TaldarenSdkFunction.CMSNET_DVR_GetVolume(pi.Handle, out volume);
            }

            if (ret)
            {
                pi.Volume = volume;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 设置声音
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <returns></returns>
        public static bool SetVolume(PlayingInfo pi)
        {
            bool ret = false;
            if (pi.Manufacturers == Manufacturers.TALDAREN)
            {
                ret = TaldarenSdkFunction.CMSNET_DVR_SetVolume(pi.Handle, pi.Volume);
            }
            else if (pi.Manufacturers == Manufacturers.HIKVISION)
            {
                // The percent volume is scaled to the 0–65535 ushort range. For example, 50 gives
                // 32767.
                ushort vol = (ushort)((pi.Volume / 100.00) * 65535);

                ret = HKSdkFunction.NET_DVR_Volume(pi.Handle, vol);
            }
            else
            {
                ret = DHSdkFunction.CLIENT_SetVolume(pi.Handle, pi.Volume);
            }

            return ret;
        }
        #endregion

        #region 监听方法

        /// <summary>
        /// 判断设备是否断线
        /// </summary>
        /// <param name="device">设备</param>
        /// <returns></returns>
        public static bool IsLostConnection(Device device)
        {
            if (device.Manufacturers == Manufacturers.TALDAREN)
            {
                TaldarenSdkFunction.CMSNET_DVR_WORKSTATE state = new TaldarenSdkFunction.CMSNET_DVR_WORKSTATE();

                bool ret = TaldarenSdkFunction.CMSNET_DVR_GetDVRWorkState(device.Handle, out state);

                if (ret)
                {
                    // A work state of 0 means the device is not lost. Any other state, or a failed
                    // query, is handled by the branches below.
                    if (state.dwDeviceState == 0)
                    {
                        return false;
                    }
                    return true;
                }
                return false;
            }
            else if (device.Manufacturers == Manufacturers.HIKVISION)
            {
                HKSdkFunction.NET_DVR_WORKSTATE state = new HKSdkFunction.NET_DVR_WORKSTATE();

                bool ret = HKSdkFunction.NET_DVR_GetDVRWorkState(device.Handle, out state);

                // For this vendor, the device counts as lost exactly when the work-state query
                // fails.
                return !(ret);
            }
            // DH is never reported as lost here. Its disconnections come through the callback
            // passed to InitSdk.
            return false;
        }
        #endregion

        #region 高级设置
        /// <summary>
        /// 设置实时性和流畅性
        /// </summary>
        /// <param name="pi">正在播放视频</param>
        /// <param name="type">类型</param>
        /// <returns></returns>
        public static bool SetRealTimeAndSmoothLevel(PlayingInfo pi, RealTimeAndSmoothType type)
        {
            bool ret = false;
            if (pi.Manufacturers == Manufacturers.TALDAREN)
            {
                ret = TaldarenSdkFunction.CMSNET_DVR_SetVideoBalance(pi.Handle, (int)type);
            }
            else if (pi.Manufacturers == Manufacturers.DAHUA)
            {
                ret = DHSdkFunction.CLIENT_AdjustFluency(pi.Handle, (int)type);
            }

            if (ret)
            {
                pi.MyRealTimeAndSmoothType = type;
            }

            return ret;
        }
        #endregion

        #region MAC  
        /// <summary>
        /// 获取设备MAC地址
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public static string GetMacAddress(string ip)
        {
            System.Net.IPAddress[] iparray = System.Net.Dns.GetHostAddresses(ip);
            if (iparray.Length > 0)
            {
                System.Net.IPAddress dest = iparray[0];
                byte[] mac = new byte[6];
                int mac_len = mac.Length;

                byte[] destArray = dest.GetAddressBytes();
                // The address bytes are packed into one int for SendARP. BitConverter.ToInt32
                // reads only the first 4 bytes, so this needs an IPv4 address, and it throws if
                // fewer than 4 bytes are present.
                int destInt = BitConverter.ToInt32(destArray, 0);             //sendarp调用的参数是int所以转换一下

                TaldarenSdkFunction.SendARP(destInt, 0, mac, ref mac_len);
                // The MAC is formatted as hyphen-separated upper-case hex pairs. This differs from
                // the TALDAREN branch of ConnectDevice, which joins lower-case hex with no separators
                // and no zero padding.
                string macAddress = BitConverter.ToString(mac, 0, mac_len);
                return macAddress;
            }
            return string.Empty;
        }
        #endregion

        #region 结构体转换

        /// <summary>
        /// 二进制数组转结构体
        /// </summary>
        /// <param name="bytes">二进制数组</param>
        /// <param name="strcutType">结构体类型</param>
        /// <returns></returns>
        public static object BytesToStruct(byte[] bytes, Type strcutType)
        {
            // bytes must hold at least the struct's size, or Marshal.Copy throws. The unmanaged
            // buffer is freed in every case.
            int size = Marshal.SizeOf(strcutType);
            IntPtr buffer = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.Copy(bytes, 0, buffer, size);

                return Marshal.PtrToStructure(buffer, strcutType);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }
        #endregion

        #region 转换AVI文件

        /// <summary>
        /// 开始转换文件为AVI
        /// </summary>
        /// <param name="lf"></param>
        /// <returns></returns>
        public static bool StartTransAVI(LocalFile lf)
        {
            int handle = TaldarenSdkFunction.PlayM4_StartAviConvert(lf.Path, lf.NewFilePath);

            if (handle == -1)
            {
                return false;
            }

            lf.TransAviHandle = handle;
            return true;
        }

        /// <summary>
        /// 获得转换文件为AVI的进度
        /// </summary>
        /// <param name="lf"></param>
        /// <returns></returns>
        public static void GetTransAviPercent(LocalFile lf)
        {
            lf.TransPercent = TaldarenSdkFunction.PlayM4_GetAviConvertPos(lf.TransAviHandle);
        }

        /// <summary>
        /// 停止转换文件为AVI
        /// </summary>
        /// <param name="lf">正在转换的本地文件</param>
        public static void StopTransAvi(LocalFile lf)
        {
            TaldarenSdkFunction.PlayM4_StopAviConvert(lf.TransAviHandle);
        }
        #endregion

        #region 应用程序界面设置类方法
        /// <summary>
        /// 切换界面全屏显示
        /// </summary>
        /// <param name="IsFullScreen"></param>
        public static void SwitchApplicationFullScreen(bool IsFullScreen)
        {
            // The taskbar window is hidden with command 0 and shown again with command 1.
            int handle = (int)TaldarenSdkFunction.FindWindow("Shell_TrayWnd", "");
            if (IsFullScreen)
            {
                TaldarenSdkFunction.ShowWindow((IntPtr)handle, 0);
            }
            else
            {
                TaldarenSdkFunction.ShowWindow((IntPtr)handle, 1);
            }
        }
        #endregion

        #endregion
        #endregion

    }
}
