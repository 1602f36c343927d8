/*
 * Declares the native bindings for taldarenHcApi.dll's DVR client and PlayM4 playback functions,
 * the structs and enums those calls marshal, and the stdcall delegate types used as callbacks,
 * plus imports from iphlpapi.dll, user32.dll and cmsnetdll.dll. Nothing here holds state. Callers
 * pass the int handles returned by login, live view, search, playback, download, convert and voice
 * calls into the later calls that take them. No struct carries a StructLayout attribute, so C#
 * sequential layout applies, and field order, widths and SizeConst values fix the native memory
 * image. Callback buffers reach managed code as copies sized by a length parameter.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace SurveillanceSystem.Helper
{
    /// <summary>
    /// Static holder for the native entry points of taldarenHcApi.dll, plus a few Windows APIs. Every
    /// import sets SetLastError, so Marshal.GetLastWin32Error can be read right after a failing
    /// call. That read is only meaningful before any other interop call runs on the same thread.
    /// </summary>
    internal static class TaldarenSdkFunction
    {
        #region common
        /// <summary>
        /// A bool result comes back from a 4-byte native BOOL, so any nonzero value reads as true;
        /// the same holds for every bool return and bool parameter in this class.
        /// </summary>
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public extern static bool CMSNET_DVR_Init();
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public extern static bool CMSNET_DVR_Cleanup();
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public extern static bool CMSNET_DVR_SetConnectTime(int dwWaitTime, int dwTryTimes);
        /// <summary>
        /// Under CharSet.Ansi the IP, user name and password go out as null-terminated single-byte
        /// text, and a null string reaches native code as a null pointer. Because lpDeviceInfo is
        /// out, the marshaler builds the struct from native memory after the call, so its serial
        /// array is a fresh 48-byte array. The int result has the same type as the lUserID argument
        /// taken by Logout and the other per-device calls.
        /// </summary>
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int CMSNET_DVR_Login(string sDVRIP, Int32 wDVRPort, string sUserName, string sPassword, out TaldarenNetDvrDeviceInfo lpDeviceInfo);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_Logout(int lUserID);

        
        /// <summary>
        /// Sequential layout gives 48 serial bytes followed by six single bytes. That is 54 bytes
        /// with no padding, since no field is wider than a byte. Reordering or retyping any field
        /// shifts every later offset the native side reads.
        /// </summary>
        public struct TaldarenNetDvrDeviceInfo
        {
            /// <summary>
            /// The serial bytes are embedded inline and arrive raw, with no string conversion, so
            /// callers decode them themselves.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 48)]
            public byte[] sSerialNumber;
            public byte byAlarmInPortNum;           //DVR报警输入个数
            public byte byAlarmOutPortNum;          //DVR报警输出个数
            public byte byDiskNum;                  //DVR硬盘个数
            public byte byDVRType;									//DVR类型
            public byte byChanNum;                 //DVR通道个数
            public byte byStartChan;								  //起始通道号
        }

        /// <summary>
        /// The port goes as a full 32-bit int and the local IP as ANSI text.
        /// </summary>
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_StartListen(string sLocalIP, int wLocalPort);
        /// <summary>
        /// The delegate is turned into a native stdcall function pointer at this call. If the
        /// delegate is collected afterwards, native code calling that pointer crashes the process.
        /// </summary>
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_SetDVRMessageCallBack(GetAlarmInfoCallBack messageCallBack, int dwUser);
        /// <summary>
        /// Unlike SetDVRMessageCallBack, this takes no dwUser value, so any context has to come
        /// from the callback's arguments or from state the delegate captures.
        /// </summary>
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_SetDVRMessCallBack_NEW(MessageCallBack_NEW messageCallBack_NEW);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_StopListen();

        /// <summary>
        /// Values are explicit, so listing order has no effect: SUCCESS is 1000 and FIND_OVER is
        /// 1001.
        /// </summary>
        public enum TALDARENFindFileResult 
	    {
	        FIND_OVER = 1001,
	        SUCCESS = 1000,	       
	    }
        /// <summary>
        /// Numbering starts at zero, so default(TALDARENFindFileType) is COMMON.
        /// </summary>
        public enum TALDARENFindFileType
        {
            COMMON = 0,
            ALARM = 1,
            ALL = 2
        }

        /// <summary>
        /// Six 32-bit fields make 24 bytes, and the struct is blittable. A by-ref call therefore
        /// hands native code a pointer to the caller's own struct, and any writes land in it
        /// directly.
        /// </summary>
        public struct CMSNET_DVR_TIME
        {
            public int dwYear;		//年
            public int dwMonth;	//月
            public int dwDay;		//日
            public int dwHour;		//时
            public int dwMinute;	//分
            public int dwSecond;	//秒
            /// <summary>
            /// Arguments are stored as given, with no range checks or conversion. A DateTime's
            /// Month is already 1-based and passes straight through, and an hour of 14 with a
            /// minute of 5 becomes dwHour 14 and dwMinute 5.
            /// </summary>
            public CMSNET_DVR_TIME(int year, int month, int day, int hour, int minute, int second)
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
        /// Twelve raw bytes per entry, with no interpretation here. CMSNET_DVR_WORKSTATE embeds
        /// sixteen of these back to back.
        /// </summary>
        public struct CMSNET_DVR_DISKSTATE
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
            public byte[] datas;
        }
                /// <summary>
                /// Sequential layout gives 100 name bytes, two 24-byte times and a 4-byte size: 152
                /// bytes in total. 100 is already a multiple of 4, so no padding is inserted.
                /// </summary>
                public struct CMSNET_DVR_FIND_DATA
        {
            /// <summary>
            /// The name is inline. With the struct's default Ansi charset it takes 100 single-byte
            /// characters, and the marshaler reads the string up to the first null.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
            public string sFileName;
            public CMSNET_DVR_TIME struStartTime;
            public CMSNET_DVR_TIME struStopTime;
            public int dwFileSize;
        }
        /// <summary>
        /// Thirty-six raw bytes per entry, embedded sixteen times in CMSNET_DVR_WORKSTATE.
        /// </summary>
        public struct CMSNET_DVR_CHANNELSTATE
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 36)]
            public byte[] datas;
        }
        /// <summary>
        /// The layout totals 796 bytes: 4 + 16×12 + 16×36 + 16 + 4 + 4. Every byte field is
        /// byte-aligned, so dwLocalDisplay falls at offset 792 with no padding.
        /// </summary>
        public struct CMSNET_DVR_WORKSTATE
        {
            public int dwDeviceState;

            /// <summary>
            /// A ByValArray of structs lays the elements out back to back, and each element's own
            /// 12-byte array is also inline.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public CMSNET_DVR_DISKSTATE[] struHardDiskStatic;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public CMSNET_DVR_CHANNELSTATE[] struChanStatic;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] byAlarmInStatic;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] byAlarmOutStatic;
            public int dwLocalDisplay;
        }
        /// <summary>
        /// The only values are 11 to 16 and 21 to 24. Casting 17 or 20 yields an unnamed enum
        /// value, for which Enum.IsDefined returns false. Values go into dwPTZCommand after an int
        /// cast.
        /// </summary>
        public enum CMSPTZCommand
        {
            ZOOM_IN = 11,
            ZOOM_OUT = 12,
            FOCUS_IN = 13,
            FOCUS_OUT = 14,
            IRIS_ENLARGE = 15,
            IRIS_SHRINK = 16,
            TILT_UP = 21,
            TILT_DOWN = 22,
            PAN_LEFT = 23,
            PAN_RIGHT = 24
        }
        /// <summary>
        /// These two values go into dwPTZPresetCmd of CMSNET_DVR_PTZPreset after an int cast.
        /// </summary>
        public enum CMSPTZPresetCmd
        {
            SET_PRESETPOINT = 8,
            GET_PRESETPOINT = 39
        }
        /// <summary>
        /// The sequence skips 11: it runs 1 to 10, then 12 and 13. A cast of 11 produces an enum
        /// value with no name.
        /// </summary>
        public enum TALDARENPlayBackControlCode
        {
            START_PLAY = 1,
            STOP_PLAY = 2,
            PAUSE_PLAY = 3,
            RESUME_PLAY = 4,
            FAST_PLAY = 5,
            SLOW_PLAY = 6,
            NORMAL_PLAY = 7,
            FRAME_PLAY = 8,
            OPEN_SOUND = 9,
            CLOSE_SOUND = 10,
            SET_PROGRESS = 12,
            GET_PROGRESS = 13
        }
        /// <summary>
        /// Four 32-bit fields in left, up, right, down order make 16 bytes. The struct is
        /// blittable, so a by-ref pass lets native writes show up in the caller's struct.
        /// </summary>
        public struct TALDARENRectangle
        {
            public int left;
            public int up;
            public int right;
            public int down;
        }

        /// <summary>
        /// Because this nested type is named Point, every unqualified Point inside this class means
        /// this struct and not System.Drawing.Point, even though System.Drawing is imported. Its
        /// fields are C# int, so each one is 32 bits wide.
        /// </summary>
        public struct Point
        {
            public int x;
            public int y;
        }

        /// <summary>
        /// deviceIp is copied from native ANSI text into a managed string under the delegate's
        /// default Ansi charset. The bool result goes back to native code as a 4-byte BOOL.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate bool GetAlarmInfoCallBack(int alarmType, string deviceIp, int deviceID, int channelInfo, int paramter);

        /// <summary>
        /// SizeParamIndex is zero-based, so 3 points at dwBufLen, and pBuf becomes a new managed
        /// array of exactly dwBufLen bytes. Writing into that array does not change the native
        /// buffer.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate bool MessageCallBack_NEW(
                int lCommand,
                string sDVRIP,						//设备IP地址
                [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 3)]byte[] pBuf,
                int dwBufLen,                       //数据长度
                int dwLinkDVRPort);


        #endregion
        #region 实时预览
        /// <summary>
        /// lpClientInfo holds a string, so the struct is not blittable. The marshaler copies it
        /// into a native block and back after the call instead of pinning it.
        /// </summary>
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int CMSNET_DVR_RealPlay(int lUserID, ref TaldarenNetDvrClientInfo lpClientInfo);
        /// <summary>
        /// dwUser is only 32 bits wide, so it cannot carry a 64-bit pointer or a 64-bit GCHandle
        /// value.
        /// </summary>
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_SetRealDataCallBack(int lRealHandle, RealDataCallBack realDataCallBack, int dwUser);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_StopRealPlay(int lRealHandle);
        /// <summary>
        /// The four effect values go by value; ClientGetVideoEffect reads them back through out
        /// ints in the same order.
        /// </summary>
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_ClientSetVideoEffect(int lRealHandle, int dwBrightValue, int dwContrastValue, int dwSaturationValue, int dwHueValue);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_ClientGetVideoEffect(int lRealHandle, out int pBrightValue, out int pContrastValue, out int pSaturationValue, out int pHueValue);

        /// <summary>
        /// The path goes out as ANSI text, so characters outside the system code page cannot be
        /// passed as written.
        /// </summary>
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_CapturePicture(int lRealHandle, string sPicFileName);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_PlayBackCaptureFile(int lPlayHandle, string sFileName);

        /// <summary>
        /// Because of the IntPtr and the string pointer, the size depends on process bitness. It is
        /// 4+4+4+4 = 16 bytes in a 32-bit process and 4+4+8+8 = 24 in a 64-bit one.
        /// </summary>
        public struct TaldarenNetDvrClientInfo
        {
            public Int32 lChannel;
            public UInt32 lLinkMode;
            public IntPtr hPlayWnd;
            /// <summary>
            /// This field is marshaled as a pointer to ANSI text; null sends a null pointer.
            /// </summary>
            public string sMultiCastIP;
        }

        /// <summary>
        /// The marshaler copies dwDataSize bytes into pBuffer on each call. Like every callback
        /// here, the instance must stay referenced while registered.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void RealDataCallBack(int lRealHandle,
                        int dwUser,
                        [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 3)]byte[] pBuffer,
                        int dwDataSize,
                        int dwFlag);
        #endregion realplay
        #region PTZ控制
        /// <summary>
        /// dwPTZCommand takes a CMSPTZCommand value cast to int.
        /// </summary>
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_PTZControl(int lRealHandle, int dwPTZCommand, int dwStop);
        /// <summary>
        /// dwPTZPresetCmd takes a CMSPTZPresetCmd value cast to int.
        /// </summary>
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_PTZPreset(int lRealHandle, int dwPTZPresetCmd, int dwPresetIndex);
        #endregion
        #region 录像回放
        /// <summary>
        /// The TALDARENFindFileType values, cast to int, fit dwFileType. Both times are passed by ref as
        /// CMSNET_DVR_TIME.
        /// </summary>
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int CMSNET_DVR_FindFile(int lUserID, int lChannel, int dwFileType,ref CMSNET_DVR_TIME lpStartTime, ref CMSNET_DVR_TIME lpStopTime);
        /// <summary>
        /// The find data is an out parameter, so the marshaler creates a fresh struct on every
        /// call. The int result can be compared against TALDARENFindFileResult values cast to int.
        /// </summary>
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int CMSNET_DVR_FindNextFile(int lFindHandle, out CMSNET_DVR_FIND_DATA lpFindData);
        /// <summary>
        /// Takes the same int find handle that CMSNET_DVR_FindFile returns and
        /// CMSNET_DVR_FindNextFile reads.
        /// </summary>
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_FindClose(int lFindHandle);

        /// <summary>
        /// hWnd is an IntPtr, so a WinForms Control.Handle fits as it is. The file name goes as
        /// ANSI text.
        /// </summary>
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int CMSNET_DVR_PlayBackByName(int lUserID, string sPlayBackFileName, IntPtr hWnd);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_StopPlayBack(int lPlayHandle);
        /// <summary>
        /// Both times go by ref as blittable structs, so native code reads the caller's structs in
        /// place.
        /// </summary>
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int CMSNET_DVR_PlayBackByTime(int lUserID, int lChannel, ref CMSNET_DVR_TIME lpStartTime,ref CMSNET_DVR_TIME lpStopTime, IntPtr hWnd);
        /// <summary>
        /// dwControlCode takes the TALDARENPlayBackControlCode values cast to int. lpOutValue must be
        /// supplied even for codes that return nothing.
        /// </summary>
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_PlayBackControl(int lPlayHandle, int dwControlCode, int dwInValue, out int lpOutValue);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_PlayBackSaveData(int lPlayHandle, string sFileName);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_StopPlayBackSave(int lPlayHandle);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_SaveRealData(int lRealHandle, string sFileName);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_StopSaveRealData(int lRealHandle);
        /// <summary>
        /// The int result has the same type as the lFileHandle taken by StopGetFile and
        /// GetDownloadPos; the same holds for GetFileByTime.
        /// </summary>
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int CMSNET_DVR_GetFileByName(int lUserID, string sDVRFileName, string sSavedFileName);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_StopGetFile(int lFileHandle);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int CMSNET_DVR_GetDownloadPos(int lFileHandle);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int CMSNET_DVR_GetFileByTime(int lUserID, int lChannel, ref CMSNET_DVR_TIME lpStartTime,ref CMSNET_DVR_TIME lpStopTime, string sSavedFileName);
        #endregion
        #region 报警上传
        /// <summary>
        /// The user ID and the alarm handle are 32 bits wide, like every other handle here.
        /// </summary>
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int CMSNET_DVR_SetupAlarmChan(int lUserID);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_CloseAlarmChan(int lAlarmHandle);
        #endregion
        #region 语音对讲
        /// <summary>
        /// The delegate is converted to a function pointer here. The returned int has the type
        /// StopVoiceCom takes as lVoiceComHandle, and the callback receives the same kind of value.
        /// </summary>
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int CMSNET_DVR_StartVoiceCom(int lUserID, VoiceDataCallBack voiceDataCallBack, int dwUser);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_StopVoiceCom(int lVoiceComHandle);

        /// <summary>
        /// pRecvDataBuffer arrives as a managed copy of dwBufSize bytes. Keep the delegate
        /// referenced for as long as voice talk runs.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void VoiceDataCallBack(int lVoiceComHandle,
                    [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)]byte[] pRecvDataBuffer,
                    int dwBufSize,
                    byte byAudioFlag,
                    int dwUser);
        #endregion
        #region 配置
        /// <summary>
        /// lpDeviceInfo is passed by ref. The managed TaldarenNetDvrDeviceCfg the caller holds is
        /// updated by this call.
        /// </summary>
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_GetDVRConfig(int lUserID, int dwCommand, int lChannel, ref TaldarenNetDvrDeviceCfg lpDeviceInfo, int dwDeviceInfoSize, ref int lpBytesReturned);

        /// <summary>
        /// Sequential layout totals 132 bytes: 4 + 32 + 4 + 4 + 48 + 6×4 + 13 single bytes + 3
        /// reserved. Marshal.SizeOf(typeof(TaldarenNetDvrDeviceCfg)) gives this figure for
        /// dwDeviceInfoSize.
        /// </summary>
        public struct TaldarenNetDvrDeviceCfg
        {
            public int dwSize;
            /// <summary>
            /// The struct goes by ref into GetDVRConfig, so every ByValArray field, this one
            /// included, must hold exactly its SizeConst length before the call. The marshaler
            /// throws an ArgumentException for an array of any other length.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] sDVRName;
            public int dwDVRID;
            public int dwRecycleRecord;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 48)]
            public byte[] sSerialNumber;
            public int dwSoftwareVersion;
            public int dwSoftwareBuildDate;
            public int dwDSPSoftwareVersion;
            public int dwDSPSoftwareBuildDate;
            public int dwPanelVersion;
            public int dwHardwareVersion;
            public byte byAlarmInPortNum;
            public byte byAlarmOutPortNum;
            public byte byRS232Num;
            public byte byRS485Num;
            public byte byNetworkPortNum;
            public byte byDiskCtrlNum;
            public byte byDiskNum;
            public byte byDVRType;
            public byte byChanNum;
            public byte byStartChan;
            public byte byDecordChans;
            public byte byVGANum;
            public byte byUSBNum;
            /// <summary>
            /// These three bytes bring the run of single-byte fields to 16. That keeps the total
            /// size a multiple of 4.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public byte[] reservedData;
        }
        #endregion
        #region 播放库
        /// <summary>
        /// The PlayM4 calls are imported from taldarenHcApi.dll like the CMSNET calls, not from a
        /// separate player DLL.
        /// </summary>
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool PlayM4_OpenFile(int nPort, string sFileName);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool PlayM4_CloseFile(int nPort);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool PlayM4_Play(int nPort, IntPtr hWnd);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool PlayM4_Stop(int nPort);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool PlayM4_Pause(int nPort, int nPause);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool PlayM4_Fast(int nPort);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool PlayM4_Slow(int nPort);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool PlayM4_OneByOne(int nPort);
        /// <summary>
        /// fRelativePos is passed by value as a 32-bit float.
        /// </summary>
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool PlayM4_SetPlayPos(int nPort, float fRelativePos);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int PlayM4_GetPlayPos(int nPort);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int PlayM4_GetFileTime(int nPort);
        /// <summary>
        /// The capture path goes out as ANSI text.
        /// </summary>
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool PlayM4_GetCapture(int nPort, string szFileName);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool PlayM4_PlaySoundShare(int nPort);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool PlayM4_StopSoundShare(int nPort);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int PlayM4_GetVolume(int nPort);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool PlayM4_SetVolume(int nPort, int volume);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool PlayM4_SaveData(int nPort, string sFileName);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool PlayM4_StopSaveData(int nPort);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool PlayM4_GetVideoResolution(int nPort, out int lpdwWidth, out int lpdwHeight);
        /// <summary>
        /// pRectZoomin is blittable and passed by ref, so native code works on the caller's struct
        /// in place. bIsZoomin goes as a 4-byte BOOL, 1 for true.
        /// </summary>
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool PlayM4_VideoZoomin(int nPort, ref TALDARENRectangle pRectZoomin, bool bIsZoomin);
        /// <summary>
        /// pt and pColor are arrays of blittable elements, so each is pinned and sent as a pointer
        /// to its first element with no length attached. iCount is the only count the native side
        /// receives.
        /// </summary>
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool PlayM4_TextOutOpen(int nPort, Point[] pt, string szText, int[] pColor, int iCount);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool PlayM4_TextOutClose(int nPort);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool PlayM4_SetOsd(int nPort, int dwOsd);
        #endregion

        #region windows sdk
        /// <summary>
        /// Here pt is a single Point passed by value, two 32-bit fields on the stack, unlike the
        /// array form taken by PlayM4_TextOutOpen.
        /// </summary>
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_TextOutOpen(int lRealHandle, Point pt, string szText, int[] pColor, int iCount);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_TextOutClose(int lRealHandle);
        /// <summary>
        /// The byte array is blittable, so it is pinned rather than copied, and values written by
        /// native code appear in it. Its length is the caller's to size.
        /// CMSNET_DVR_GetChanAlarmStatus and CMSNET_DVR_GetMac pass their buffers the same way.
        /// </summary>
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_GetChanRecStatus(int lUserID, byte[] pStatus, int nChanNum);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_GetChanAlarmStatus(int lUserID, byte[] pStatus, int nChanNum);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_OpenSoundShare(int lRealHandle);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_CloseSoundShare(int lRealHandle);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_GetVolume(int lRealHandle, out int lpVolume);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_SetVolume(int lRealHandle, int wVolume);
        /// <summary>
        /// The native function's return is declared void, so success cannot be read from the
        /// result.
        /// </summary>
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern void CMSNET_DVR_SetConfig(int handle);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_GetVideoResolution(int lPlayHandle, out int lpdwWidth, out int lpdwHeight);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_VideoZoomin(int lPlayHandle, ref TALDARENRectangle pRectZoomin,bool bIsZoomin);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_GetNetDataKBps(int lPlayHandle, out int lpdwCurrent, out int lpdwAverage);
        /// <summary>
        /// lpTime goes by ref as a blittable 24-byte struct, so native code reads the caller's
        /// struct directly.
        /// </summary>
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_SetDvrTime(int lUserID, ref CMSNET_DVR_TIME lpTime);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_RebootDVR(int lUserID);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_GetDecVideoEffect(int lPlayHandle, out int pBrightValue, out int pContrastValue, out int pSaturationValue, out int pHueValue);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_SetDecVideoEffect(int lPlayHandle, int dwBrightValue, int dwContrastValue, int dwSaturationValue, int dwHueValue);
        /// <summary>
        /// The int array is pinned and passed as a pointer to its first element, with no length
        /// sent.
        /// </summary>
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_SetConfigEx(int handle, int[] parameter);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_SetConfigCheckAuthorization(int lUserID, int[] pInternal, string pUserName);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int CMSNET_DVR_LoginEx(string sDVRIP, int wDVRPort, int sUserName, string sPassword, out TaldarenNetDvrDeviceInfo lpDeviceInfo);
        /// <summary>
        /// lpWorkState is out, so the marshaler allocates a 796-byte native block. It then builds
        /// every nested array of the managed struct from that block after the call.
        /// </summary>
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_GetDVRWorkState(int lUserID, out CMSNET_DVR_WORKSTATE lpWorkState);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int CMSNET_DVR_LoginByUserName(string sDVRIP, int wDVRPort, string sUserName, string sPassword, out  TaldarenNetDvrDeviceInfo lpDeviceInfo);
        /// <summary>
        /// No login handle is involved: only the address, as ANSI text, and the port are passed.
        /// </summary>
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int CMSNET_DVR_GetDVRVersion(string pDvrIp, int pPort);
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_SetVideoBalance(int lRealHandle, int dwLevel);
        #endregion windows sdk

        #region 获取mac地址
        /// <summary>
        /// This import has no SetLastError, and its int result is itself the Win32 status code,
        /// where zero means success. PhyAddrLen goes in as the buffer size and comes back as the
        /// number of bytes written, which is 6 for an Ethernet MAC. [Out] makes pMacAddr carry
        /// those bytes back to the caller.
        /// </summary>
        [DllImport("iphlpapi.dll")]
        public static extern int SendARP(Int32 DestIP, Int32 SrcIP, [Out] byte[] pMacAddr, ref Int32 PhyAddrLen);                        //API方法
        #endregion

        #region ///run sample

        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool CMSNET_DVR_GetMac(int lUserID, byte[] pMAC);


        /// <summary>
        /// The returned int has the type PlayM4_StopAviConvert and PlayM4_GetAviConvertPos take as
        /// lConvertHandle. Both file names go out as ANSI text.
        /// </summary>
        [DllImport("taldarenHcApi.dll",CharSet=CharSet.Ansi,SetLastError=true)]
        public static extern int PlayM4_StartAviConvert(string pFileName, string pAviFileName);

        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool PlayM4_StopAviConvert(int lConvertHandle);

        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int PlayM4_GetAviConvertPos(int lConvertHandle);

        /// <summary>
        /// The server string goes out as ANSI text, and the void return gives no success result.
        /// </summary>
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern void CMSNET_DVR_SetDomainServer(string pDomainServer);//设置服务器地址

        //通过域名服务登陆设备
        [DllImport("taldarenHcApi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int CMSNET_DVR_LoginByDNS(string sDNS, string sDNSPassword, Int32 wServerPort, Int32 wDVRPort, string sUserName, string sPassword, out TaldarenNetDvrDeviceInfo lpDeviceInfo);  //通过域名服务登陆

        /// <summary>
        /// Imported from cmsnetdll.dll, not taldarenHcApi.dll, so both DLLs must be loadable when this
        /// method is first called.
        /// </summary>
        [DllImport("cmsnetdll.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern void createConsole();

        /// <summary>
        /// DllImport's default charset is Ansi, so the runtime binds FindWindowA. Null for either
        /// string drops that criterion, and IntPtr.Zero comes back when no window matches.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr FindWindow(string className, string captionName);
        /// <summary>
        /// SetLastError is not set here, and the bool tells whether the window was visible before
        /// the call, not whether the call succeeded.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hwnd, uint nCmdShow);  //是否显示窗体

        #endregion ///run sample
    }
}
