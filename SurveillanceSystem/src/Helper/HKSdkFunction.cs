using System;
using System.Runtime.InteropServices;

namespace SurveillanceSystem.Helper
{
    /// <summary>
    /// P/Invoke declarations for the HCNetSDK network library and the PlayCtrl playback library.
    /// Handles returned here are plain ints, and -1 means failure. String arguments are marshaled
    /// in the system ANSI code page.
    /// </summary>
    static class HKSdkFunction
    {
        #region 初始化和登录
        /// <summary>
        /// SDK初始化
        /// </summary>
        [DllImport("HCNetSDK.dll")]
        public static extern bool NET_DVR_Init();
        /// <summary>
        /// SDK清理及释放
        /// </summary>
        [DllImport("HCNetSDK.dll")]
        public static extern bool NET_DVR_Cleanup();
        /// <summary>
        /// 设置语音对讲的声音模式，1为客户端模式，2为服务器模式
        /// </summary>
        [DllImport("HCNetSDK.dll")]
        public static extern bool NET_DVR_SetAudioMode(int dwMode);
        /// <summary>
        /// 登录设备，返回用户ID，-1表示失败
        /// </summary>
        [DllImport("HCNetSDK.dll")]
        public static extern int NET_DVR_Login_V30(string sDVRIP, ushort wDVRPort, string sUserName, string sPassword, out NET_DVR_DEVICEINFO_V30 lpDeviceInfo);
        /// <summary>
        /// 注销登录
        /// </summary>
        [DllImport("HCNetSDK.dll")]
        public static extern bool NET_DVR_Logout(int lUserID);
        /// <summary>
        /// 重启设备
        /// </summary>
        [DllImport("HCNetSDK.dll")]
        public static extern bool NET_DVR_RebootDVR(int lUserID);
        /// <summary>
        /// 获取设备工作状态
        /// </summary>
        [DllImport("HCNetSDK.dll")]
        public static extern bool NET_DVR_GetDVRWorkState(int lUserID, out NET_DVR_WORKSTATE lpWorkState);

        /// <summary>
        /// 设备参数
        /// </summary>
        public struct NET_DVR_DEVICEINFO_V30
        {
            /// <summary>
            /// The native side writes all 80 bytes of this struct, so the 48-byte serial number
            /// and the 24 reserved bytes at the end must keep their sizes.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 48)]
            public byte[] sSerialNumber;        //序列号
            public byte byAlarmInPortNum;       //报警输入个数
            public byte byAlarmOutPortNum;      //报警输出个数
            public byte byDiskNum;              //硬盘个数
            public byte byDVRType;              //设备类型
            public byte byChanNum;              //模拟通道个数
            public byte byStartChan;            //起始通道号
            public byte byAudioChanNum;         //语音通道数
            public byte byIPChanNum;            //IP通道个数
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)]
            public byte[] byRes1;               //保留
        }

        /// <summary>
        /// 硬盘状态
        /// </summary>
        public struct NET_DVR_DISKSTATE
        {
            public int dwVolume;                //硬盘容量
            public int dwFreeSpace;             //剩余空间
            public int dwHardDiskStatic;        //硬盘状态
        }
        /// <summary>
        /// 通道状态
        /// </summary>
        public struct NET_DVR_CHANNELSTATE
        {
            public byte byRecordStatic;         //是否在录像
            public byte bySignalStatic;         //信号状态
            public byte byHardwareStatic;       //硬件状态
            public byte reservedData;           //保留
            public int dwBitRate;               //实际码率
            public int dwLinkNum;               //客户端连接个数
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public int[] dwClientIP;            //客户端IP地址
        }
        /// <summary>
        /// 设备工作状态
        /// </summary>
        public struct NET_DVR_WORKSTATE
        {
            /// <summary>
            /// 16 disk entries of 12 bytes and 16 channel entries of 36 bytes lie inline, followed
            /// by 16 alarm-in and 4 alarm-out bytes.
            /// </summary>
            public int dwDeviceStatic;          //设备状态
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public NET_DVR_DISKSTATE[] struHardDiskStatic;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public NET_DVR_CHANNELSTATE[] struChanStatic;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] byAlarmInStatic;      //报警输入端口状态
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] byAlarmOutStatic;     //报警输出端口状态
            public int dwLocalDisplay;          //本地显示状态
        }
        #endregion

        #region 实时预览
        /// <summary>
        /// 实时预览，返回预览句柄，-1表示失败
        /// </summary>
        /// <remarks>pUser is handed back to fRealDataCallBack_V30, and bBlocked chooses a blocking connect.</remarks>
        [DllImport("HCNetSDK.dll")]
        public static extern int NET_DVR_RealPlay_V30(int lUserID, ref NET_DVR_CLIENTINFO lpClientInfo, RealDataCallBack_V30 fRealDataCallBack_V30, ref int pUser, bool bBlocked);
        /// <summary>
        /// 停止预览
        /// </summary>
        [DllImport("HCNetSDK.dll")]
        public static extern bool NET_DVR_StopRealPlay(int lRealHandle);
        /// <summary>
        /// 以共享方式播放声音
        /// </summary>
        [DllImport("HCNetSDK.dll")]
        public static extern bool NET_DVR_OpenSoundShare(int lRealHandle);
        /// <summary>
        /// 关闭共享方式的声音
        /// </summary>
        [DllImport("HCNetSDK.dll")]
        public static extern bool NET_DVR_CloseSoundShare(int lRealHandle);
        /// <summary>
        /// 调节预览音量，取值0到0xFFFF
        /// </summary>
        [DllImport("HCNetSDK.dll")]
        public static extern bool NET_DVR_Volume(int lRealHandle, ushort wVolume);
        /// <summary>
        /// 预览抓图，保存为BMP文件
        /// </summary>
        [DllImport("HCNetSDK.dll")]
        public static extern bool NET_DVR_CapturePicture(int lRealHandle, string sPicFileName);
        /// <summary>
        /// 保存预览数据
        /// </summary>
        [DllImport("HCNetSDK.dll")]
        public static extern bool NET_DVR_SaveRealData(int lRealHandle, string sFileName);
        /// <summary>
        /// 停止保存预览数据
        /// </summary>
        [DllImport("HCNetSDK.dll")]
        public static extern bool NET_DVR_StopSaveRealData(int lRealHandle);
        /// <summary>
        /// 获取预览图像参数，取值1到10
        /// </summary>
        [DllImport("HCNetSDK.dll")]
        public static extern bool NET_DVR_ClientGetVideoEffect(int lRealHandle, out int pBrightValue, out int pContrastValue, out int pSaturationValue, out int pHueValue);
        /// <summary>
        /// 设置预览图像参数，取值1到10
        /// </summary>
        [DllImport("HCNetSDK.dll")]
        public static extern bool NET_DVR_ClientSetVideoEffect(int lRealHandle, int dwBrightValue, int dwContrastValue, int dwSaturationValue, int dwHueValue);

        /// <summary>
        /// 预览参数
        /// </summary>
        public struct NET_DVR_CLIENTINFO
        {
            /// <summary>
            /// The struct is passed by ref and read by the native side. sMultiCastIP left null
            /// goes over as a null pointer.
            /// </summary>
            public int lChannel;                //通道号
            public int lLinkMode;               //连接方式
            public IntPtr hPlayWnd;             //播放窗口句柄
            public string sMultiCastIP;         //多播组地址
        }

        /// <summary>
        /// 预览数据回调
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void RealDataCallBack_V30(int lRealHandle, int dwDataType, IntPtr pBuffer, int dwBufSize, IntPtr pUser);
        #endregion

        #region 云台控制
        /// <summary>
        /// 带速度的云台控制，dwStop为0开始、1停止，速度取值1到7
        /// </summary>
        [DllImport("HCNetSDK.dll")]
        public static extern bool NET_DVR_PTZControlWithSpeed(int lRealHandle, int dwPTZCommand, int dwStop, int dwSpeed);
        /// <summary>
        /// 云台预置点操作
        /// </summary>
        [DllImport("HCNetSDK.dll")]
        public static extern bool NET_DVR_PTZPreset(int lRealHandle, int dwPTZPresetCmd, int dwPresetIndex);
        #endregion

        #region 录像查询、回放和下载
        /// <summary>
        /// 查找录像文件，返回查找句柄，-1表示失败
        /// </summary>
        [DllImport("HCNetSDK.dll")]
        public static extern int NET_DVR_FindFile_V30(int lUserID, ref NET_DVR_FILECOND pFindCond);
        /// <summary>
        /// 逐个获取查找到的文件，1000成功，1001未找到，1002正在查找，1003没有更多文件，1004查找异常
        /// </summary>
        [DllImport("HCNetSDK.dll")]
        public static extern int NET_DVR_FindNextFile_V30(int lFindHandle, out NET_DVR_FINDDATA_V30 lpFindData);
        /// <summary>
        /// 结束查找，释放资源
        /// </summary>
        [DllImport("HCNetSDK.dll")]
        public static extern bool NET_DVR_FindClose_V30(int lFindHandle);
        /// <summary>
        /// 按文件名回放，返回回放句柄，-1表示失败
        /// </summary>
        [DllImport("HCNetSDK.dll")]
        public static extern int NET_DVR_PlayBackByName(int lUserID, string sPlayBackFileName, IntPtr hWnd);
        /// <summary>
        /// 按时间回放，返回回放句柄，-1表示失败
        /// </summary>
        [DllImport("HCNetSDK.dll")]
        public static extern int NET_DVR_PlayBackByTime(int lUserID, int lChannel, ref NET_DVR_TIME lpStartTime, ref NET_DVR_TIME lpStopTime, IntPtr hWnd);
        /// <summary>
        /// 控制回放状态，dwControlCode取RemotePlayBackValue
        /// </summary>
        [DllImport("HCNetSDK.dll")]
        public static extern bool NET_DVR_PlayBackControl(int lPlayHandle, int dwControlCode, int dwInValue, out int lpOutValue);
        /// <summary>
        /// 控制回放状态，输入输出数据放在缓冲区中
        /// </summary>
        [DllImport("HCNetSDK.dll")]
        public static extern bool NET_DVR_PlayBackControl_V40(int lPlayHandle, int dwControlCode, byte[] lpInBuffer, int dwInLen, byte[] lpOutBuffer, out int lpOutLen);
        /// <summary>
        /// 停止回放
        /// </summary>
        [DllImport("HCNetSDK.dll")]
        public static extern bool NET_DVR_StopPlayBack(int lPlayHandle);
        /// <summary>
        /// 回放抓图，保存为BMP文件
        /// </summary>
        [DllImport("HCNetSDK.dll")]
        public static extern bool NET_DVR_PlayBackCaptureFile(int lPlayHandle, string sFileName);
        /// <summary>
        /// 保存回放数据
        /// </summary>
        [DllImport("HCNetSDK.dll")]
        public static extern bool NET_DVR_PlayBackSaveData(int lPlayHandle, string sFileName);
        /// <summary>
        /// 停止保存回放数据
        /// </summary>
        [DllImport("HCNetSDK.dll")]
        public static extern bool NET_DVR_StopPlayBackSave(int lPlayHandle);
        /// <summary>
        /// 按文件名下载，返回下载句柄，-1表示失败
        /// </summary>
        [DllImport("HCNetSDK.dll")]
        public static extern int NET_DVR_GetFileByName(int lUserID, string sDVRFileName, string sSavedFileName);
        /// <summary>
        /// 按时间下载，返回下载句柄，-1表示失败
        /// </summary>
        [DllImport("HCNetSDK.dll")]
        public static extern int NET_DVR_GetFileByTime(int lUserID, int lChannel, ref NET_DVR_TIME lpStartTime, ref NET_DVR_TIME lpStopTime, string sSavedFileName);
        /// <summary>
        /// 停止下载
        /// </summary>
        [DllImport("HCNetSDK.dll")]
        public static extern bool NET_DVR_StopGetFile(int lFileHandle);
        /// <summary>
        /// 获取下载进度，0到100为百分比，200表示网络异常
        /// </summary>
        [DllImport("HCNetSDK.dll")]
        public static extern int NET_DVR_GetDownloadPos(int lFileHandle);

        /// <summary>
        /// 时间参数
        /// </summary>
        public struct NET_DVR_TIME
        {
            public int dwYear;      //年
            public int dwMonth;     //月
            public int dwDay;       //日
            public int dwHour;      //时
            public int dwMinute;    //分
            public int dwSecond;    //秒
            public NET_DVR_TIME(int year, int month, int day, int hour, int minute, int second)
            {
                dwYear = year;
                dwMonth = month;
                dwDay = day;
                dwHour = hour;
                dwMinute = minute;
                dwSecond = second;
            }
        }
        /// <summary>
        /// 录像文件查找条件
        /// </summary>
        public struct NET_DVR_FILECOND
        {
            /// <summary>
            /// dwFileType 0xFF means every type. dwIsLocked 0xFF means locked and unlocked files.
            /// sCardNumber is read only when dwUseCardNo is 1; left null it goes over as zeros.
            /// </summary>
            public int lChannel;                //通道号
            public int dwFileType;              //录像文件类型
            public int dwIsLocked;              //是否锁定
            public int dwUseCardNo;             //是否按卡号查找
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] sCardNumber;          //卡号
            public NET_DVR_TIME struStartTime;  //开始时间
            public NET_DVR_TIME struStopTime;   //结束时间
        }
        /// <summary>
        /// 查找到的录像文件信息
        /// </summary>
        public struct NET_DVR_FINDDATA_V30
        {
            /// <summary>
            /// sFileName is a fixed 100-byte field; the name ends at the first zero byte.
            /// byFileType 0 is timed, 5 command-triggered and 6 manual recording; the other values
            /// are motion or alarm recordings.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
            public byte[] sFileName;            //文件名
            public NET_DVR_TIME struStartTime;  //开始时间
            public NET_DVR_TIME struStopTime;   //结束时间
            public int dwFileSize;              //文件大小
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] sCardNum;             //卡号
            public byte byLocked;               //是否锁定
            public byte byFileType;             //文件类型
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public byte[] byRes;                //保留
        }

        /// <summary>
        /// 回放控制命令
        /// </summary>
        public enum RemotePlayBackValue
        {
            NET_DVR_PLAYSTART = 1,          //开始播放
            NET_DVR_PLAYPAUSE = 3,          //暂停播放
            NET_DVR_PLAYRESTART = 4,        //恢复播放
            NET_DVR_PLAYFAST = 5,           //快放
            NET_DVR_PLAYSLOW = 6,           //慢放
            NET_DVR_PLAYNORMAL = 7,         //正常速度
            NET_DVR_PLAYSTARTAUDIO = 9,     //打开声音
            NET_DVR_PLAYSTOPAUDIO = 10      //关闭声音
        }
        #endregion

        #region 报警上传
        /// <summary>
        /// 建立报警上传通道，返回布防句柄，-1表示失败
        /// </summary>
        [DllImport("HCNetSDK.dll")]
        public static extern int NET_DVR_SetupAlarmChan_V30(int lUserID);
        /// <summary>
        /// 撤销报警上传通道
        /// </summary>
        [DllImport("HCNetSDK.dll")]
        public static extern bool NET_DVR_CloseAlarmChan_V30(int lAlarmHandle);
        /// <summary>
        /// 设置报警消息回调函数
        /// </summary>
        /// <remarks>The SDK keeps the delegate, so the caller must hold a reference to it for as long as it is set.</remarks>
        [DllImport("HCNetSDK.dll")]
        public static extern bool NET_DVR_SetDVRMessageCallBack_V30(MSGCallBack fMessageCallBack, byte[] pUser);

        /// <summary>
        /// 报警消息回调，lCommand为HKSdkEquipment中的消息类型，pAlarmInfo在回调返回后失效
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void MSGCallBack(int lCommand, ref NET_DVR_ALARMER pAlarmer, IntPtr pAlarmInfo, int dwBufLen, byte[] pUser);

        /// <summary>
        /// 报警消息类型
        /// </summary>
        public static class HKSdkEquipment
        {
            public const int COMM_ALARM = 0x1100;           //报警信息，对应NET_DVR_ALARMINFO
            public const int COMM_ALARM_V30 = 0x4000;       //报警信息，对应NET_DVR_ALARMINFO_V30
        }

        /// <summary>
        /// 报警设备信息
        /// </summary>
        public struct NET_DVR_ALARMER
        {
            /// <summary>
            /// The by...Valid bytes tell which of the later fields hold data. sDeviceIP is a fixed
            /// 128-byte field, padded with zero bytes.
            /// </summary>
            public byte byUserIDValid;
            public byte bySerialValid;
            public byte byVersionValid;
            public byte byDeviceNameValid;
            public byte byMacAddrValid;
            public byte byLinkPortValid;
            public byte byDeviceIPValid;
            public byte bySocketIPValid;
            public int lUserID;                 //登录返回的用户ID
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 48)]
            public byte[] sSerialNumber;        //序列号
            public int dwDeviceVersion;         //版本信息
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] sDeviceName;          //设备名称
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[] byMacAddr;            //MAC地址
            public ushort wLinkPort;            //设备端口
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
            public byte[] sDeviceIP;            //设备IP地址
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
            public byte[] sSocketIP;            //报警主动上传时的socket IP地址
            public byte byIpProtocol;           //IP协议，0为IPv4，1为IPv6
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 11)]
            public byte[] byRes2;               //保留
        }
        /// <summary>
        /// COMM_ALARM报警信息
        /// </summary>
        public struct NET_DVR_ALARMINFO
        {
            /// <summary>
            /// dwAlarmType: 0 alarm input, 1 disk full, 2 video loss, 3 motion detection, 4 disk
            /// not formatted, 5 disk error, 6 video tampering, 7 standard mismatch, 8 illegal
            /// access. Each array holds one 4-byte flag per port, channel or disk, 1 meaning
            /// concerned.
            /// </summary>
            public int dwAlarmType;             //报警类型
            public int dwAlarmInputNumber;      //报警输入端口
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public int[] dwAlarmOutputStatus;   //触发的报警输出端口
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public int[] dwAlarmRelateChannel;  //触发的录像通道
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public int[] dwChannel;             //发生报警的通道
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public int[] dwDiskNumber;          //发生报警的硬盘
        }
        /// <summary>
        /// COMM_ALARM_V30报警信息
        /// </summary>
        public struct NET_DVR_ALARMINFO_V30
        {
            /// <summary>
            /// dwAlarmType uses the codes 0 to 8 of NET_DVR_ALARMINFO. Here each array holds
            /// one byte per port, channel or disk, for 96 alarm outputs, 64 channels and 33
            /// disks; the struct is 268 bytes with its padding.
            /// </summary>
            public int dwAlarmType;             //报警类型
            public int dwAlarmInputNumber;      //报警输入端口
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 96)]
            public byte[] byAlarmOutputNumber;  //触发的报警输出端口
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public byte[] byAlarmRelateChannel; //触发的录像通道
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public byte[] dwChannel;            //发生报警的通道
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
            public byte[] byDiskNumber;         //发生报警的硬盘
        }
        #endregion

        #region 语音对讲
        /// <summary>
        /// 开始语音对讲，返回对讲句柄，-1表示失败
        /// </summary>
        [DllImport("HCNetSDK.dll")]
        public static extern int NET_DVR_StartVoiceCom_V30(int lUserID, int dwVoiceChan, bool bNeedCBNoEncData, VoiceDataCallBack_V30 fVoiceDataCallBack, IntPtr pUser);
        /// <summary>
        /// 停止语音对讲
        /// </summary>
        [DllImport("HCNetSDK.dll")]
        public static extern bool NET_DVR_StopVoiceCom(int lVoiceComHandle);

        /// <summary>
        /// 语音数据回调
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void VoiceDataCallBack_V30(int lVoiceComHandle, IntPtr pRecvDataBuffer, int dwBufSize, byte byAudioFlag, IntPtr pUser);
        #endregion

        #region 播放库
        /// <summary>
        /// 停止播放
        /// </summary>
        [DllImport("PlayCtrl.dll")]
        public static extern bool PlayM4_Stop(int nPort);
        /// <summary>
        /// 关闭文件
        /// </summary>
        [DllImport("PlayCtrl.dll")]
        public static extern bool PlayM4_CloseFile(int nPort);
        /// <summary>
        /// 释放播放端口
        /// </summary>
        [DllImport("PlayCtrl.dll")]
        public static extern bool PlayM4_FreePort(int nPort);
        /// <summary>
        /// 暂停或恢复播放，nPause为1暂停、0恢复
        /// </summary>
        [DllImport("PlayCtrl.dll")]
        public static extern bool PlayM4_Pause(int nPort, int nPause);
        /// <summary>
        /// 快放
        /// </summary>
        [DllImport("PlayCtrl.dll")]
        public static extern bool PlayM4_Fast(int nPort);
        /// <summary>
        /// 慢放
        /// </summary>
        [DllImport("PlayCtrl.dll")]
        public static extern bool PlayM4_Slow(int nPort);
        /// <summary>
        /// 以共享方式播放声音
        /// </summary>
        [DllImport("PlayCtrl.dll")]
        public static extern bool PlayM4_PlaySoundShare(int nPort);
        /// <summary>
        /// 关闭共享方式的声音
        /// </summary>
        [DllImport("PlayCtrl.dll")]
        public static extern bool PlayM4_StopSoundShare(int nPort);
        /// <summary>
        /// 抓取BMP图像，pBmpSize返回图像的实际大小
        /// </summary>
        [DllImport("PlayCtrl.dll")]
        public static extern bool PlayM4_GetBMP(int nPort, byte[] pBitmap, int nBufSize, out int pBmpSize);
        /// <summary>
        /// 获取播放位置，取值0到1
        /// </summary>
        [DllImport("PlayCtrl.dll")]
        public static extern float PlayM4_GetPlayPos(int nPort);
        /// <summary>
        /// 设置播放位置，取值0到1
        /// </summary>
        [DllImport("PlayCtrl.dll")]
        public static extern bool PlayM4_SetPlayPos(int nPort, float fRelativePos);
        #endregion
    }
}
