using System;
using System.Runtime.InteropServices;
using SurveillanceSystem.Helper;
namespace SurveillanceSystem.Helper
{
    /// <summary>
    /// P/Invoke declarations for the dhnetsdk network library and the dhplay playback library.
    /// Handles returned here are plain ints, and callers treat zero as failure and pass nonzero
    /// values back to the matching stop or close call.
    /// </summary>
    static class DHSdkFunction
    {
        #region SDK接口
        ///初始化函数分三个部分
        /// <summary>
        /// SDK功能初始化
        /// </summary>
        /// <param name="cbDisConnect"></param>
        /// <param name="dwUser"></param>
        /// <returns>true 成功 false 失败</returns>
        [DllImport("dhnetsdk")]
        public static extern bool CLIENT_Init(fDisConnect cbDisConnect, int dwUser);
        /// <summary>
        /// SDK清理及释放函数
        /// </summary>
        [DllImport("dhnetsdk")]
        public static extern void CLIENT_Cleanup();
        /// <summary>
        ///  获取错误码
        /// </summary>
        /// <returns>0代表没有错误</returns>
        [DllImport("dhnetsdk")]
        public static extern int CLIENT_GetLastError();
        /// <summary>
        /// 设置登录超时时间和尝试次数，可选
        /// </summary>
        /// <param name="nWaitTime"></param>
        /// <param name="nTryTime"></param>
        [DllImport("dhnetsdk")]
        public static extern void CLIENT_SetConnectTime(int nWaitTime, int nTryTime);
        /// <summary>
        /// 登录函数
        /// </summary>
        /// <param name="pchDVRIP"></param>
        /// <param name="wDVRPort"></param>
        /// <param name="pchUserName"></param>
        /// <param name="pchPassword"></param>
        /// <param name="lpDeviceInfo"></param>
        /// <param name="error"></param>
        /// <returns></returns>
        [DllImport("dhnetsdk")]
        public static extern int CLIENT_Login(string pchDVRIP, ushort wDVRPort, string pchUserName, string pchPassword, out NET_DEVICEINFO lpDeviceInfo, out int error);
        /// <summary>
        /// 注销函数
        /// </summary>
        [DllImport("dhnetsdk")]
        public static extern bool CLIENT_Logout(int lLoginID);



        /// <summary>
        /// 设置获取报警消息回调函数
        /// </summary>
        [DllImport("dhnetsdk")]
        public static extern void CLIENT_SetDVRMessCallBack(fMessageCallBack cbMessage, int dwUser);
        /// <summary>
        /// 订阅报警请求
        /// </summary>
        [DllImport("dhnetsdk")]
        public static extern bool CLIENT_StartListen(int lLoginID);
        /// <summary>
        /// 订阅全部报警
        /// </summary>
        /// <param name="lLoginID"></param>
        [DllImport("dhnetsdk")]
        public static extern bool CLIENT_StartListenEx(int lLoginID);
        /// <summary>
        /// 停止订阅报警
        /// </summary>
        /// <param name="lLoginID"></param>
        /// <returns></returns>
        [DllImport("dhnetsdk")]
        public static extern bool CLIENT_StopListen(int lLoginID);


        /// <summary>
        /// 实时监视 
        /// </summary>
        /// <param name="lLoginID"></param>
        /// <param name="nChannelID"></param>
        /// <param name="hWnd"></param>
        /// <returns></returns>
        [DllImport("dhnetsdk")]
        public static extern int CLIENT_RealPlay(int lLoginID, int nChannelID, IntPtr hWnd);
        /// <summary>
        /// 实时监视
        /// </summary>
        /// <param name="lLoginID"></param>
        /// <param name="nChannelID"></param>
        /// <param name="hWnd"></param>
        /// <param name="rType"></param>
        /// <returns></returns>
        [DllImport("dhnetsdk")]
        public static extern int CLIENT_RealPlayEx(int lLoginID, int nChannelID, IntPtr hWnd, RealPlayType rType);
        /// <summary>
        /// 关闭监视
        /// </summary>
        /// <param name="lRealHandle"></param>
        /// <returns></returns>
        [DllImport("dhnetsdk")]
        public static extern bool CLIENT_StopRealPlayEx(int lRealHandle);

        //查询状态
        [DllImport("dhnetsdk")]
        public static extern bool CLIENT_QueryDevState(int lLoginID, int nType,byte[] pBuf, int nBufLen, out int pRetLen, int waittime = 1000);
        /// <summary>
        /// 开启声音
        /// </summary>
        /// <param name="hPlayHandle"></param>
        /// <returns></returns>
        [DllImport("dhnetsdk")]
        public static extern bool CLIENT_OpenSound(int hPlayHandle);
        /// <summary>
        /// 关闭声音
        /// </summary>
        /// <returns></returns>
        [DllImport("dhnetsdk")]
        public static extern bool CLIENT_CloseSound();
        /// <summary>
        /// 设置音量
        /// </summary>
        /// <param name="lPlayHandle"></param>
        /// <param name="nVolume"></param>
        /// <returns></returns>
        [DllImport("dhnetsdk")]
        public static extern bool CLIENT_SetVolume(int lPlayHandle, int nVolume);
        /// <summary>
        /// 抓图 JPEG 调用之前先 PLAY_GetFrame( );
        /// </summary>
        /// <param name="hPlayHandle"></param>
        /// <param name="pchPicFileName"></param>
        /// <returns></returns>
        [DllImport("dhnetsdk")]
        public static extern bool CLIENT_CapturePicture(int hPlayHandle, string pchPicFileName);

        /// <summary>
        /// 保存监视数据
        /// </summary>
        /// <param name="lRealHandle"></param>
        /// <param name="pchFileName"></param>
        /// <returns></returns>
        [DllImport("dhnetsdk")]
        public static extern bool CLIENT_SaveRealData(int lRealHandle, string pchFileName);
        /// <summary>
        /// 停止监视--保存监视数据
        /// </summary>
        /// <param name="lRealHandle"></param>
        /// <returns></returns>
        [DllImport("dhnetsdk")]
        public static extern bool CLIENT_StopSaveRealData(int lRealHandle);

        /// <summary>
        /// 录像信息结构体
        /// </summary>
        public struct NET_TIME
        {
            /// <summary>
            /// Field order and int width must match the native time struct exactly, because it is
            /// passed by ref. Reordering or narrowing a field shifts every later field.
            /// </summary>
            public int dwYear;
            public int dwMonth;
            public int dwDay;
            public int dwHour;
            public int dwMinute;
            public int dwSecond;

            /// <summary>
            /// Copies calendar fields only, with no time-zone conversion, so the device reads the
            /// value as given. For example, 2015-03-07 14:05:09 becomes year 2015, month 3, day 7,
            /// hour 14, minute 5, second 9. Milliseconds are dropped.
            /// </summary>
            public NET_TIME(DateTime time)
            {
                dwYear = time.Year;
                dwMonth = time.Month;
                dwDay = time.Day;
                dwHour = time.Hour;
                dwMinute = time.Minute;
                dwSecond = time.Second;
            }
        }

        /// <summary>
        /// 查询录像文件
        /// </summary>
        /// <param name="lLoginID"></param>
        /// <param name="nChannelID"></param>
        /// <param name="nRecordFileType"></param>
        /// <param name="cardid"></param>
        /// <param name="time_start"></param>
        /// <param name="time_end"></param>
        /// <param name="bTime"></param>
        /// <param name="waittime"></param>
        /// <returns></returns>
        [DllImport("dhnetsdk")]
        public static extern int CLIENT_FindFile(int lLoginID, int nChannelID, int nRecordFileType, string cardid, ref NET_TIME time_start, ref NET_TIME time_end, bool bTime, int waittime);
        /// <summary>
        /// 录像信息
        /// </summary>
        public struct NET_RECORDFILE_INFO
        {
            /// <summary>
            /// The layout must match the native record-file struct byte for byte, because instances
            /// are filled by CLIENT_FindNextFile and passed back by ref for playback and download.
            /// Keep the field order and sizes unchanged.
            /// </summary>
            public uint ch; //通道号
            /// <summary>
            /// Marshalled as a fixed 128-byte inline buffer. The name is a byte array that is not
            /// decoded here, so callers must trim at the first zero byte before turning it into
            /// text.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
            public byte[] filename;  //文件名
            public uint size;  //文件长度
            public NET_TIME starttime;  //开始时间
            public NET_TIME endtime;   //结束时间
            public uint driveno;  //磁盘盘符号
            public uint startcluster;  //起始簇号
            /// <summary>
            /// These four single bytes fill out the final 4-byte slot of the struct, so removing or
            /// widening any of them changes its size.
            /// </summary>
            public byte nRecordFileType; //录像文件类型
            public byte bImportantRecID;  //重要程度，0为普通，1为重要录像文件
            public byte bHint;            //从0开始下标的文件查询偏移值
            public byte bReserved;        //对齐字节
        }
        /// <summary>
        /// 按文件查询 由CLIENT_FindFile()函数调用通知文件信息，接收到文件信息后回调函数从lpFindData获取文件信息
        /// </summary>
        /// <param name="lFindHandle"></param>
        /// <param name="lpFindData"></param>
        /// <returns></returns>
        [DllImport("dhnetsdk")]
        public static extern int CLIENT_FindNextFile(int lFindHandle, out NET_RECORDFILE_INFO lpFindData);
        /// <summary>
        /// 查询结束，释放CLIENT_FindFile()分配的资源
        /// </summary>
        /// <param name="lFindHandle"></param>
        /// <returns></returns>
        [DllImport("dhnetsdk")]
        public static extern bool CLIENT_FindClose(int lFindHandle);
        /// <summary>
        /// 查询最早及最晚录像时间（精确到秒）
        /// </summary>
        /// <param name="lLoginID"></param>
        /// <param name="nChannelId"></param>
        /// <param name="nRecordFileType"></param>
        /// <param name="tmStart"></param>
        /// <param name="tmEnd"></param>
        /// <param name="pchCardid"></param>
        /// <param name="bResult"></param>
        /// <param name="waittime"></param>
        /// <returns></returns>
        [DllImport("dhnetsdk")]
        public static extern bool CLIENT_QueryRecordTime(int lLoginID, int nChannelId, int nRecordFileType, ref NET_TIME tmStart, ref NET_TIME tmEnd, string pchCardid, out bool bResult, int waittime);

        /// <summary>
        /// 回放进度回调函数原型
        /// </summary>
        /// <param name="lPlayHandle"></param>
        /// <param name="dwTotalSize"></param>
        /// <param name="dwDownLoadSize"></param>
        /// <param name="dwUser"></param>
        public delegate void fDownLoadPosCallBack(int lPlayHandle, int dwTotalSize, int dwDownLoadSize, int dwUser);

        /// <summary>
        /// 按文件回放(同时支持按时间)
        /// </summary>
        /// <param name="lLoginID"></param>
        /// <param name="lpRecordFile"></param>
        /// <param name="hWnd"></param>
        /// <param name="cbDownLoadPos"></param>
        /// <param name="dwUserData"></param>
        /// <returns></returns>
        [DllImport("dhnetsdk")]
        public static extern int CLIENT_PlayBackByRecordFile(int lLoginID, ref NET_RECORDFILE_INFO lpRecordFile, IntPtr hWnd, fDownLoadPosCallBack cbDownLoadPos, int dwUserData);
        /// <summary>
        /// 按时间回放
        /// </summary>
        /// <param name="lLoginID"></param>
        /// <param name="nChannelID"></param>
        /// <param name="lpStartTime"></param>
        /// <param name="lpStopTime"></param>
        /// <param name="hWnd"></param>
        /// <param name="cbDownLoadPos"></param>
        /// <param name="dwUserData"></param>
        /// <returns></returns>
        [DllImport("dhnetsdk")]
        public static extern int CLIENT_PlayBackByTime(int lLoginID, int nChannelID, ref NET_TIME lpStartTime, ref NET_TIME lpStopTime, IntPtr hWnd, fDownLoadPosCallBack cbDownLoadPos, int dwUserData);
        /// <summary>
        /// 停止回放
        /// </summary>
        /// <param name="lPlayHandle"></param>
        /// <returns></returns>
        [DllImport("dhnetsdk")]
        public static extern bool CLIENT_StopPlayBack(int lPlayHandle);
        /// <summary>
        /// 暂停回放/恢复回放  暂停/恢复录象回放（主要给回放前端调用）
        /// </summary>
        /// <param name="lPlayHandle"></param>
        /// <param name="bPause"></param>
        /// <returns></returns>
        [DllImport("dhnetsdk")]
        public static extern bool CLIENT_PausePlayBack(int lPlayHandle, bool bPause);
        /// <summary>
        /// 拖动回放
        /// </summary>
        /// <param name="lPlayHandle"></param>
        /// <param name="offsettime"></param>
        /// <param name="offsetbyte"></param>
        /// <remarks>offsettime与offsetbyte两个参数必取一个有效值。例如：offsettime=3600就是从片头（第一帧存储数据）开始算起，拖动1小时后开始回放数据；offsetbyte=1024就是从第一帧存储数据开始第1024个字节位置开始回放数据。</remarks>
        /// <returns></returns>
        [DllImport("dhnetsdk")]
        public static extern bool CLIENT_SeekPlayBack(int lPlayHandle, uint offsettime, uint offsetbyte);
        /// <summary>
        /// 快速放像
        /// </summary>
        /// <param name="lPlayHandle"></param>
        /// <returns></returns>
        [DllImport("dhnetsdk")]
        public static extern bool CLIENT_FastPlayBack(int lPlayHandle);
        /// <summary>
        /// 慢速放像
        /// </summary>
        /// <param name="lPlayHandle"></param>
        /// <returns></returns>
        [DllImport("dhnetsdk")]
        public static extern bool CLIENT_SlowPlayBack(int lPlayHandle);
        /// <summary>
        /// 正常放像
        /// </summary>
        /// <param name="lPlayHandle"></param>
        /// <returns></returns>
        [DllImport("dhnetsdk")]
        public static extern bool CLIENT_NormalPlayBack(int lPlayHandle);
        /// <summary>
        /// 按文件下载 配置项目 > 本地设置 > 录象文件属性 > 下载：XXXX 字节/次
        /// </summary>
        /// <param name="lLoginID"></param>
        /// <param name="lpRecordFile"></param>
        /// <param name="sSavedFileName"></param>
        /// <param name="cbDownLoadPos"></param>
        /// <param name="dwUserData"></param>
        /// <returns></returns>
        [DllImport("dhnetsdk")]
        public static extern int CLIENT_DownloadByRecordFile(int lLoginID,ref NET_RECORDFILE_INFO lpRecordFile, string sSavedFileName, fDownLoadPosCallBack cbDownLoadPos, int dwUserData);

        /// <summary>
        /// 按时间下载
        /// </summary>
        /// <param name="lLoginID"></param>
        /// <param name="nChannelId"></param>
        /// <param name="nRecordFileType"></param>
        /// <param name="tmStart"></param>
        /// <param name="tmEnd"></param>
        /// <param name="sSavedFileName"></param>
        /// <param name="cbTimeDownLoadPos"></param>
        /// <param name="dwUserData"></param>
        /// <returns></returns>
        [DllImport("dhnetsdk")]
        public static extern int CLIENT_DownloadByTime(int lLoginID, int nChannelId, int nRecordFileType, ref NET_TIME tmStart, ref NET_TIME tmEnd, string sSavedFileName, fDownLoadPosCallBack cbTimeDownLoadPos, int dwUserData);
        /// <summary>
        /// 停止下载
        /// </summary>
        /// <param name="lFileHandle"></param>
        /// <returns></returns>
        [DllImport("dhnetsdk")]
        public static extern bool CLIENT_StopDownload(int lFileHandle);
        /// <summary>
        /// 获取下载信息
        /// </summary>
        /// <param name="lFileHandle"></param>
        /// <param name="nTotalSize"></param>
        /// <param name="nDownLoadSize"></param>
        /// <returns></returns>
        [DllImport("dhnetsdk")]
        public static extern bool CLIENT_GetDownloadPos(int lFileHandle, out int nTotalSize, out int nDownLoadSize);
        /// <summary>
        /// 云台控制已废弃，建议使用CLIENT_DHPTZControlEx
        /// </summary>
        /// <param name="lLoginID"></param>
        /// <param name="nChannelID"></param>
        /// <param name="dwPTZCommand"></param>
        /// <param name="param1"></param>
        /// <param name="param2"></param>
        /// <param name="param3"></param>
        /// <param name="dwStop"></param>
        /// <returns></returns>
        [DllImport("dhnetsdk")]
        public static extern bool CLIENT_DHPTZControl(int lLoginID, int nChannelID, int dwPTZCommand, byte param1, byte param2, byte param3, bool dwStop);
        ////////////////////音频3代监视////////////////////

        //获取统计流量
        [DllImport("dhnetsdk")]
        public static extern int CLIENT_GetStatiscFlux(int lLoginID, int lPlayHandle);

        /// <summary>
        /// 语音数据回调
        /// </summary>
        /// <param name="lTalkHandle"></param>
        /// <param name="pDataBuf"></param>
        /// <param name="dwBufSize"></param>
        /// <param name="byAudioFlag"></param>
        /// <param name="dwUser"></param>
        public delegate void pfAudioDataCallBack(int lTalkHandle, IntPtr pDataBuf, int dwBufSize, byte byAudioFlag, int dwUser);
        ////////////////////音频4代监视////////////////////

        //开始对讲
        /// <summary>
        /// 开始对讲请求
        /// </summary>
        /// <param name="lLoginID"></param>
        /// <param name="pfcb"></param>
        /// <param name="dwUser"></param>
        /// <returns></returns>
        [DllImport("dhnetsdk")]
        public static extern int CLIENT_StartTalkEx(int lLoginID, pfAudioDataCallBack pfcb, int dwUser);

        /// <summary>
        /// 停止对讲请求
        /// </summary>
        /// <param name="lTalkHandle"></param>
        /// <returns></returns>
        [DllImport("dhnetsdk")]
        public static extern bool CLIENT_StopTalkEx(int lTalkHandle);

        ////////////////////系统功能////////////////////
        /// <summary>
        /// 时间
        /// </summary>
        /// <param name="lLoginID"></param>
        /// <param name="pDeviceTime"></param>
        /// <returns></returns>
        [DllImport("dhnetsdk")]
        public static extern bool CLIENT_SetupDeviceTime(int lLoginID, ref NET_TIME pDeviceTime);
        /// <summary>
        /// 控制类型
        /// </summary>
        public enum CtrlType
        {
            /////////////////控制设备启动////////////////////////
            DH_CTRL_REBOOT = 0,  //正常关闭软件，重新启动设备 
            /// <summary>
            /// Members after REBOOT take consecutive values starting at 1. Inserting a member here
            /// renumbers every later keyboard code that is sent to the device.
            /// </summary>
            DH_CTRL_SHUTDOWN,    //正常关闭软件，关闭设备
            DH_CTRL_DISK,        //根据磁盘号清空磁盘数据，用在CLIENT_ControlDevice中pParam为int型指针
            DH_KEYBOARD_POWER,  //模拟键盘电源键
            DH_KEYBOARD_ENTER,  //模拟键盘回车键
            DH_KEYBOARD_ESC,    //模拟键盘退出键
            DH_KEYBOARD_UP,     //模拟键盘上方向键
            DH_KEYBOARD_DOWN,   //模拟键盘下方向键
            DH_KEYBOARD_LEFT,   //模拟键盘左方向键
            DH_KEYBOARD_RIGHT,  //模拟键盘右方向键
            DH_KEYBOARD_BTN0,    //模拟键盘数字0键
            DH_KEYBOARD_BTN1,    //模拟键盘数字1键
            DH_KEYBOARD_BTN2,    //模拟键盘数字2键
            DH_KEYBOARD_BTN3,    //模拟键盘数字3键
            DH_KEYBOARD_BTN4,    //模拟键盘数字4键
            DH_KEYBOARD_BTN5,    //模拟键盘数字5键
            DH_KEYBOARD_BTN6,    //模拟键盘数字6键
            DH_KEYBOARD_BTN7,    //模拟键盘数字7键
            DH_KEYBOARD_BTN8,    //模拟键盘数字8键
            DH_KEYBOARD_BTN9,    //模拟键盘数字9键 
            DH_KEYBOARD_BTN10,   //模拟键盘数字10键
            DH_KEYBOARD_BTN11,   //模拟键盘数字11键 
            DH_KEYBOARD_BTN12,   //模拟键盘数字12键
            DH_KEYBOARD_BTN13,   //模拟键盘数字13键 
            DH_KEYBOARD_BTN14,   //模拟键盘数字14键
            DH_KEYBOARD_BTN15,   //模拟键盘数字15键 
            DH_KEYBOARD_BTN16,   //模拟键盘数字16键
            DH_KEYBOARD_SPLIT,  //模拟键盘分割键
            DH_KEYBOARD_ONE,  //只显示一个窗口模拟键盘键
            DH_KEYBOARD_NINE,  //显示多个窗口模拟键盘键
            DH_KEYBOARD_ADDR,  //模拟键盘地址键
            DH_KEYBOARD_INFO,  //模拟键盘信息键
            DH_KEYBOARD_REC, //模拟键盘录像键
            DH_KEYBOARD_FN1, //模拟键盘FN1键
            DH_KEYBOARD_FN2,  //模拟键盘FN2键
            DH_KEYBOARD_PLAY,  //模拟键盘播放键
            DH_KEYBOARD_STOP,  //模拟键盘停止键
            DH_KEYBOARD_SLOW,  //模拟键盘慢放键
            DH_KEYBOARD_FAST,  //模拟键盘快放键
            DH_KEYBOARD_PREW,  //模拟键盘上一个文件键
            DH_KEYBOARD_NEXT, //模拟键盘下一个文件键
            DH_KEYBOARD_JMPDOWN,  //模拟键盘下跳10个文件键
            DH_KEYBOARD_JMPUP,   //模拟键盘上跳10个文件键
            /// <summary>
            /// An explicit value restarts the numbering, so the members that follow are 101, 102
            /// and so on, up to the next explicit value.
            /// </summary>
            DH_TRIGGER_ALARM_IN = 100,       //触发设备输入通道的某个报警动作，用在CLIENT_ControlDevice中pParam为int型指针
            DH_TRIGGER_ALARM_OUT,      //触发设备输出通道的某个报警动作，用在CLIENT_ControlDevice中pParam为unsigned int型指针
            DH_CTRL_MATRIX,            //表示切换DVR视频输出,用在CLIENT_ControlDevice中pParam为unsigned int型指针， 0:表示VGA输出,1:TV1输出,其它无效
            DH_CTRL_SDCARD,            //修复SD卡
            DH_BURNING_START,       //开始刻录,不需要参数
            DH_BURNING_STOP,        //停止刻录,没有参数
            DH_BURNING_ADDPWD,       //在刻录数据尾部附加查看工具(操作系统是Windows)，没有参数
            DH_BURNING_ADDHEAD,    //设定刻录蓝光光碟的文件系统类型，1表示ISO9660，0表示UDF，用在CLIENT_ControlDevice中pParam为int型指针
            DH_BURNING_ADDSIGN,    //刻录数字签名到光盘上，用在CLIENT_ControlDevice中pParam为int型指针(0:不添加数字签名1：添加)
            DH_BURNING_ADDCURSTOMINFO,  //刻录自定义信息到光盘上，用在CLIENT_ControlDevice中pParam为CTRL_BURN_CUSTOM_INFO结构体
            DH_CTRL_RESTOREDEFAULT,  //恢复出厂设置
            DH_CTRL_CAPTURE_START,   //开始报警图片抓图，把抓图保存在对应的报警图片列表中，以后手动抓图和定时抓图忽略
            DH_CTRL_CLEARLOG,        //清空设备所有日志信息
            /// <summary>
            /// Restarts the numbering at 200. The members after it run consecutively from 201.
            /// </summary>
            DH_TRIGGER_ALARM_WIRELESS = 200, //触发设备无线输入通道的某个报警动作，用在CLIENT_ControlDevice中pParam为int型指针
            DH_MARK_IMPORTANT_RECORD,  //重要录像文件士兵锁定
            DH_CTRL_DISK_SUBAREA,       //磁盘重新分区，不需要参数
            DH_BURNING_ATTACH,         //刻录附加文件，CtrlType为DH_BURNING_ATTACH,pParam为char*类型，附加文件路径 
            DH_BURNING_PAUSE,          //暂停刻录
            DH_BURNING_CONTINUE,       //继续刻录
            DH_BURNING_POSTPONE,       //延期刻录
            DH_CTRL_OEMCTRL,           //功能控制,pParam为CTRL_OEM_CTRL_PARAM类型
            DH_BACKUP_START,           //开始备份,pParam为const char* 路径
            DH_BACKUP_STOP,            //停止备份,pParam还为NULL
            DH_VIHICLE_WIFI_ADD,    //车载WIFI为搭载设备增加账户	pParam为CTRL_VEHICLE_WIFI_ADD_PARAM指针
            DH_VIHICLE_WIFI_DEC,    //车载WIFI为搭载设备减少账户	pParam为CTRL_VEHICLE_WIFI_DEC_PARAM指针
            DH_BUZZER_START,           //设备蜂鸣器鸣叫，pParam,dwParamLen参数为空
            DH_BUZZER_STOP,            //设备蜂鸣器终止鸣叫，	pParam,dwParamLen参数为空
            DH_REJECT_USER,            //踢用户，pParam为CTRL_REJECT_USER_PARAM
            DH_SHIELD_USER,            //禁止用户登陆pParam为CTRL_REJECT_USER_PARAM
        }

        /// <summary>
        /// 控制设备
        /// </summary>
        /// <param name="lLoginID"></param>
        /// <param name="type"></param>
        /// <param name="param"></param>
        /// <param name="waittime"></param>
        /// <returns></returns>
        /// <remarks>注意二进制dword，sword，byte的选用；暂时不知道结构体，视频配色使用的二进制dword应该是以程序关闭为以参数保存的。</remarks>
        [DllImport("dhnetsdk")]
        public static extern bool CLIENT_ControlDevice(int lLoginID, CtrlType type, byte[] param, int waittime);
        /// <summary>
        /// 扩展云台控制类型
        /// </summary>
        public enum DH_EXTPTZ_ControlType
        {
            /// <summary>
            /// Extended PTZ codes start at 32 and then count upward, so the position of each member
            /// fixes the value sent to the camera.
            /// </summary>
            DH_EXTPTZ_LEFTTOP = 32,     //左上
            DH_EXTPTZ_RIGHTTOP,         //右上
            DH_EXTPTZ_LEFTDOWN,         //左下
            DH_EXTPTZ_RIGHTDOWN,        //右下
            DH_EXTPTZ_ADDTOLOOP,
            DH_EXTPTZ_DELFROMLOOP,
            DH_EXTPTZ_CLOSELOOP,
            DH_EXTPTZ_STARTPANCRUISE,
            DH_EXTPTZ_STOPPANCRUISE,
            DH_EXTPTZ_SETLEFTBORDER,
            DH_EXTPTZ_SETRIGHTBORDER,
            DH_EXTPTZ_STARTLINESCAN,
            DH_EXTPTZ_CLOSELINESCAN,
            DH_EXTPTZ_SETMODESTART,
            DH_EXTPTZ_SETMODESTOP,
            DH_EXTPTZ_RUNMODE,
            DH_EXTPTZ_STOPMODE,
            DH_EXTPTZ_DELETEMODE,
            DH_EXTPTZ_REVERSECOMM,
            DH_EXTPTZ_FASTGOTO,
            DH_EXTPTZ_AUXIOPEN,
            DH_EXTPTZ_AUXICLOSE,
            DH_EXTPTZ_OPENMENU,
            DH_EXTPTZ_CLOSEMENU,
            DH_EXTPTZ_MENUOK,
            DH_EXTPTZ_MENUCANCEL,
            DH_EXTPTZ_MENUUP,
            DH_EXTPTZ_MENUDOWN,
            DH_EXTPTZ_MENULEFT,
            DH_EXTPTZ_MENURIGHT,
            /// <summary>
            /// The value jumps to 64. ALARMHANDLE through RESETZERO take 64 to 68.
            /// </summary>
            DH_EXTPTZ_ALARMHANDLE = 64,
            DH_EXTPTZ_MATRIXSWITCH,
            DH_EXTPTZ_LIGHTCONTROL,
            DH_EXTPTZ_EXACTGOTO,
            DH_EXTPTZ_RESETZERO,
            /// <summary>
            /// The value jumps to 112 for the combined move-and-zoom codes, which then run
            /// consecutively.
            /// </summary>
            DH_EXTPTZ_UP_TELE = 112,
            DH_EXTPTZ_DOWN_TELE,
            DH_EXTPTZ_LEFT_TELE,
            DH_EXTPTZ_RIGHT_TELE,
            DH_EXTPTZ_LEFTUP_TELE,
            DH_EXTPTZ_LEFTDOWN_TELE,
            DH_EXTPTZ_TIGHTUP_TELE,
            DH_EXTPTZ_RIGHTDOWN_TELE,
            DH_EXTPTZ_UP_WIDE,
            DH_EXTPTZ_DOWN_WIDE,
            DH_EXTPTZ_LEFT_WIDE,
            DH_EXTPTZ_RIGHT_WIDE,
            DH_EXTPTZ_LEFTUP_WIDE,
            DH_EXTPTZ_LEFTDOWN_WIDE,
            DH_EXTPTZ_TIGHTUP_WIDE,
            DH_EXTPTZ_RIGHTDOWN_WIDE,
            DH_EXTPTZ_TOTAL,
        };
        /// <summary>
        /// 云台控制类型
        /// </summary>
        public enum DH_PTZ_ControlType
        {
            /// <summary>
            /// Basic PTZ codes start at 0 in this order. The declared order is the wire value, so
            /// do not reorder the members.
            /// </summary>
            DH_PTZ_UP_CONTROL,
            DH_PTZ_DOWN_CONTROL,
            DH_PTZ_LEFT_CONTROL,
            DH_PTZ_RIGHT_CONTROL,
            DH_PTZ_ZOOM_ADD_CONTROL,
            DH_PTZ_ZOOM_DEC_CONTROL,
            DH_PTZ_FOCUS_ADD_CONTROL,
            DH_PTZ_FOCUS_DEC_CONTROL,
            DH_PTZ_APERTURE_ADD_CONTROL,
            DH_PTZ_APERTURE_DEC_CONTROL,
            DH_PTZ_POINT_MOVE_CONTROL,
            DH_PTZ_POINT_SET_CONTROL,
            DH_PTZ_POINT_DEL_CONTROL,
            DH_PTZ_POINT_LOOP_CONTROL,
            DH_PTZ_LAMP_CONTROL,
        };

        /// <summary>
        /// Reads brightness, contrast, hue and saturation for a live-play handle through out
        /// parameters. The outputs are only meaningful when the call returns true.
        /// </summary>
        [DllImport("dhnetsdk")]
        public static extern bool CLIENT_ClientGetVideoEffect(int lPlayHandle, out int nBrightness, out int nContrast, out int nHue, out int nSaturation);

        /// <summary>
        /// The counterpart of CLIENT_ClientGetVideoEffect. It takes the same four values for the
        /// same play handle.
        /// </summary>
        [DllImport("dhnetsdk")]
        public static extern bool CLIENT_ClientSetVideoEffect(int lPlayHandle, int nBrightness, int nContrast, int nHue, int nSaturation);
        /// <summary>
        /// 实时监视速度调整
        /// </summary>
        /// <param name="lRealHandle"></param>
        /// <param name="nLevel"></param>
        /// <returns></returns>
        [DllImport("dhnetsdk")]
        public static extern bool CLIENT_AdjustFluency(int lRealHandle, int nLevel);
        #endregion

        //报警类型
        public enum AlarmType
        {
            /// <summary>
            /// These values are fixed command codes that are delivered in lCommand of
            /// fMessageCallBack. They are not sequential, and STATIC and PTZ_LOCATION come after
            /// DEVICE_REBOOT numerically but are listed before 8473.
            /// </summary>
            DH_ALARM_ALARM_EX                        =8449, //外部报警
            DH_MOTION_ALARM_EX                       =8450, //动测报警
            DH_VIDEOLOST_ALARM_EX                    =8451, //视频丢失报警
            DH_SHELTER_ALARM_EX                      =8452, //视频遮挡报警
            DH_SOUND_DETECT_ALARM_EX                 =8453, //音频检测报警
            DH_DISKFULL_ALARM_EX                     =8454, //存储满报警
            DH_DISKERROR_ALARM_EX                    =8455, //存储设备错误报警
            DH_ENCODER_ALARM_EX                      =8458, //编码器异常报警
            DH_URGENCY_ALARM_EX                      =8459, //紧急情况报警
            DH_WIRELESS_ALARM_EX                     =8460, //无线报警
            DH_NEW_SOUND_DETECT_ALARM_EX             =8461,//音频检测报警
            DH_ALARM_DECODER_ALARM_EX                =8462,//视频解码报警
            DH_DECODER_DECODE_ABILITY                =8463,//解码器解码能力数据
            DH_FDDI_DECODER_ABILITY                  =8464,//FDDI解码器解码能力数据
            DH_PANORAMA_SWITCH_ALARM_EX              =8465,//全景全量切换报警
            DH_LOSTFOCUS_ALARM_EX                    =8466,//视频散焦报警
            DH_OEMSTATE_EX                           =8467,//OEM状态
            DH_DSP_ALARM_EX                          =8468,//DSP报警
            DH_ATMPOS_BROKEN_EX                      =8469,//ATM/POS网络断
            DH_RECORD_CHANGED_EX                     =8470,//录像状态发生变化
            DH_CONFIG_CHANGED_EX                     =8471,//配置发生变化
            DH_DEVICE_REBOOT_EX                      =8472,//设备重启
            DH_STATIC_ALARM_EX                       =8482,//静态报警
            DH_PTZ_LOCATION_EX                       =8483,//红外报警
            DH_WINGDING_ALARM_EX                     =8473,//车载设备报警
            DH_TRAF_CONGESTION_ALARM_EX              =8474,//交通拥堵报警
            DH_TRAF_EXCEPTION_ALARM_EX               =8475,//交通流量突变报警
            DH_EQUIPMENT_FILL_ALARM_EX               =8476,//设备满报警
        }
        /// <summary>
        /// 监听成功后由此产生回调，由上面的函数CLIENT_StartListenEx或CLIENT_StartListen函数产生
        /// </summary>
        /// <param name="lCommand"></param>
        /// <param name="lLoginID"></param>
        /// <param name="pBuf"></param>
        /// <param name="dwBufLen"></param>
        /// <param name="pchDVRIP"></param>
        /// <param name="nDVRPort"></param>
        /// <param name="dwUser"></param>
        public delegate bool fMessageCallBack(int lCommand, int lLoginID, [In] IntPtr pBuf,
        int dwBufLen, [MarshalAs(UnmanagedType.LPStr)]string pchDVRIP, int nDVRPort, int dwUser);

        /// <summary>
        /// 断线回调原型
        /// </summary>
        public delegate void fDisConnect(int lLoginID, byte[] pchDVRIP, int nDVRPort, int dwUser);

        
        /// <summary>
        /// 登录设备信息
        /// </summary>
        public struct NET_DEVICEINFO
        {
            /// <summary>
            /// The size must stay 48 so that the counts that follow land at the correct offsets in
            /// the struct returned by CLIENT_Login.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 48)]
            public byte[] sSerialNumber;//序列号
            public byte byAlarmInPortNum; //DVR报警输入个数
            public byte byAlarmOutPortNum; //DVR报警输出个数
            public byte byDiskNum; //DVR硬盘个数
            public byte byDVRType; //DVR类型, 见枚举NET_DEVICE_TYPE
            public byte byChanNum; //DVR通道个数
        }
        //实时监视类型
        public enum RealPlayType
        {
            /// <summary>
            /// The first two values are explicit, and the rest continue from 2. For example,
            /// RealPlay_0 is 2 and Multiplay_12 is 12.
            /// </summary>
            DH_RType_RealPlay = 0,                   //实时监视
            DH_RType_Multiplay = 1,                  //多画面预览
            ////////////////////以下预览模式用于2004A及8000I-A///////////
            DH_RType_RealPlay_0,                     //实时监视-主码流
            DH_RType_RealPlay_1,                     //实时监视-从码流1
            DH_RType_RealPlay_2,                     //实时监视-从码流2
            DH_RType_RealPlay_3,                     //实时监视-从码流3
            DH_RType_Multiplay_1,                    //多画面预览－1画面
            DH_RType_Multiplay_4,                    //多画面预览－4画面
            DH_RType_Multiplay_8,                    //多画面预览－8画面
            DH_RType_Multiplay_9,                    //多画面预览－9画面
            DH_RType_Multiplay_16,                   //多画面预览－16画面
            DH_RType_Multiplay_6,                    //多画面预览－6画面
            DH_RType_Multiplay_12                    //多画面预览－12画面
        }

        //查询设备状态的类型
        public enum QueryDeviceStateType
        {
            /// <summary>
            /// Pass these values as nType to CLIENT_QueryDevState. The layout of the returned pBuf
            /// depends on the type chosen.
            /// </summary>
            DH_DEVSTATE_COMM_ALARM = 1,      //设备的报警状态
            DH_DEVSTATE_SHELTER_ALARM = 2,      //设备视频遮挡报警状态
            DH_DEVSTATE_RECORDING = 3,      //设备的录像状态
            DH_DEVSTATE_DISK = 4,      //设备的硬盘状态
            DH_DEVSTATE_RESOURCE = 5,      //资源状态
            DH_DEVSTATE_BITRATE = 6,      //通道码流大小
            DH_DEVSTATE_CONN = 7,      //设备连接状态
            DH_DEVSTATE_PROTOCAL_VER = 8,      //设备发送码流时的协议类型，网络视频服务器专用
            DH_DEVSTATE_TALK_ECTYPE = 9,      //设备音频编码格式,这是通过在CLIENT_StartTalkEx接口中输入
                                              //音频格式查询的结果
            DH_DEVSTATE_SD_CARD = 10,      //SD卡状态
            DH_DEVSTATE_BURNING_DEV = 11,      //刻录机状态
            DH_DEVSTATE_BURNING_PROGRESS = 12,      //刻录进度
            DH_DEVSTATE_PLATFORM = 13,      //获取平台类型
            DH_DEVSTATE_CAMERA = 14,      //获取前端摄像头类型
            DH_DEVSTATE_SOFTWARE = 15,      //获取软件版本信息
            DH_DEVSTATE_LANGUAGE = 16,      //语言类型
            DH_DEVSTATE_DSP = 17,      //DSP能力描述,能力级从高到底对应取值0、1、2
            DH_DEVSTATE_OEM = 18,      //远程设备OEM信息--OEM Version
            DH_DEVSTATE_NET = 19,      //远程设备网络连接状态--NetFunction
            DH_DEVSTATE_TYPE = 20,      //设备类型
            DH_DEVSTATE_SNAP = 21,      //获取通道抓图状态
            DH_DEVSTATE_RECORD_TIME = 22,      //录像状态具体到分钟
            DH_DEVSTATE_NET_RSSI = 23,      //远程设备无线网络的rssi值
            DH_DEVSTATE_BURNING_ATTACH = 24,  //查询刻录附加文件
            DH_DEVSTATE_BACKUP_DEV = 25,      //查询备份设备状态
            DH_DEVSTATE_BACKUP_DEV_INFO = 26, //查询备份设备某个分区的信息
            DH_DEVSTATE_BACKUP_FEEDBACK = 27, //查询设备备份进度反馈信息
            DH_DEVSTATE_ATM_QUERY_TRADE = 28, //ATM机状态
            DH_DEVSTATE_SIP = 29,             //SIP服务器状态
            DH_DEVSTATE_VICHILE_STATE = 30,   //车载状态
            DH_DEVSTATE_TEST_EMAIL = 31,      //测试邮件
            DH_DEVSTATE_SMART_HARD_DISK = 32, //SMART硬盘
            DH_DEVSTATE_TEST_SNAPPICTURE = 33,//测试抓图通道
            DH_DEVSTATE_STATIC_ALARM = 34,    //静态报警状态
            DH_DEVSTATE_SUBMODULE_INFO = 35  ,//子模块信息
            DH_DEVSTATE_DISKDAMAGE = 36       //查询损坏的硬盘列表
        }

        #region PLAY SDK接口
        #region 获取可用端口操作
        //----------------------------------------------------------
        /** 获取一个可用的播放端口
        * @param[out] plPort 返回一个可用播放端口值
        * @return TRUE表示成功，FALSE表示失败。
        */
        //----------------------------------------------------------
        [DllImport("dhplay")]
        public static extern bool PLAY_GetFreePort(out int plPort);
        //----------------------------------------------------------
        /** 释放一个播放端口
        * @param[in] lPort 播放端口号
        * @return TRUE表示成功，FALSE表示失败。
        */
        //----------------------------------------------------------
        [DllImport("dhplay")]
        public static extern bool PLAY_ReleasePort(int lPort);
        #endregion

        #region 本地回放控制
        //----------------------------------------------------------
        /** 打开录象文件，被回调的数据是Frame数据和音频数据
        * @param[in] nPort 播放端口号
        * @param[in] sFileName 录象文件名
        * @return TRUE表示成功，FALSE表示失败。
        */
        //----------------------------------------------------------
        [DllImport("dhplay")]
        public static extern bool PLAY_OpenFile(int nPort, string sFileName);
        //----------------------------------------------------------
        /** 开始播放
        * @param[in] nPort 播放端口号
        * @param[in] hWnd 播放窗口句柄，为NULL表示不显示图象，只有视频流在解码时有效
        * @return TRUE表示成功，FALSE表示失败。
        */
        //----------------------------------------------------------
        [DllImport("dhplay")]
        public static extern bool PLAY_Play(int nPort, IntPtr hWnd);
        //----------------------------------------------------------
        /** 停止播放
        * @param[in] nPort 播放端口号
        * @return TRUE表示成功，FALSE表示失败。
        */
        //----------------------------------------------------------
        [DllImport("dhplay")]
        public static extern bool PLAY_Stop(int nPort);

        /// <summary>
        /// Pairs with PLAY_OpenFile on the same port. It is called before PLAY_ReleasePort returns
        /// the port to the pool.
        /// </summary>
        [DllImport("dhplay")]
        public static extern bool PLAY_CloseFile(int nPort);
        //----------------------------------------------------------
        /** 暂停/恢复播放
        * @param[in] nPort 播放端口号
        * @param[in] nPause，非0表示暂停，0表示恢复播放
        * @return TRUE表示成功，FALSE表示失败。
        */
        //----------------------------------------------------------
        [DllImport("dhplay")]
        public static extern bool PLAY_Pause(int nPort, int nPause);
        //----------------------------------------------------------
        /** 快放
        * @param[in] nPort 播放端口号
        * @return TRUE表示成功，FALSE表示失败。
        */
        //----------------------------------------------------------
        [DllImport("dhplay")]
        public static extern bool PLAY_Fast(int nPort);
        //----------------------------------------------------------
        /** 慢放
        * @param[in] nPort 播放端口号
        * @return TRUE表示成功，FALSE表示失败。
        */
        //----------------------------------------------------------
        [DllImport("dhplay")]
        public static extern bool PLAY_Slow(int nPort);

        //----------------------------------------------------------
        /** 将该端口的声音共享到WINDOWS混音声音通道
        * @param[in] nPort 播放端口号
        * @return TRUE表示成功，FALSE表示失败。
        */
        //----------------------------------------------------------
        [DllImport("dhplay")]
        public static extern bool PLAY_PlaySoundShare(int nPort);
        //----------------------------------------------------------
        /** 停止共享端口的声音到WINDOWS混音声音通道
        * @param[in] nPort 播放端口号
        * @return TRUE表示成功，FALSE表示失败。
        */
        //----------------------------------------------------------
        [DllImport("dhplay")]
        public static extern bool PLAY_StopSoundShare(int nPort);


        //----------------------------------------------------------
        /** 获取当前已经播放的时间
        * @param[in] nPort 播放端口号
        * @return 返回已经播放的时间，单位是秒。-1表示失败，无播放文件。
        */
        //----------------------------------------------------------
        [DllImport("dhplay")]
        public static extern int PLAY_GetPlayedTime(int nPort);
        //----------------------------------------------------------
        /** 获取播放的图象 必须是本端口已经打开文件或者正在播放才行
        * @param[in] nPort 播放端口号
        * @param[in] pBmpBuf 保存返回的BMP数据的缓存
        * @param[in] dwBufSize 保存返回的BMP数据的缓存大小
        * @param[out] pBmpSize 返回的BMP的大小
        * @return TRUE表示成功，FALSE表示失败。
        */
        //----------------------------------------------------------
        [DllImport("dhplay")]
        public static extern bool PLAY_GetPicBMP(int nPort, byte[] pBmpBuf, int dwBufSize, out int pBmpSize);
        //----------------------------------------------------------
        /** 获取文件总的时间
        * @param[in] nPort 播放端口号
        * @return 返回录象文件的总时间，调用失败或无播放文件返回-1。
        */ 
        //----------------------------------------------------------
        [DllImport("dhplay")]
        public static extern int PLAY_GetFileTime(int nPort);
        //----------------------------------------------------------
        /** 按播放文件位置进行定位
        * @param[in] nPort 通道号
        * @param[in] pos 相对位置，取值0到1之间
        * @return 成功返回true，失败返回false。
        */ 
        //----------------------------------------------------------
        [DllImport("dhplay")]
        public static extern bool PLAY_SetPlayPos(int nPort, float fRelativePos);
        #endregion
        #endregion
    }
}
