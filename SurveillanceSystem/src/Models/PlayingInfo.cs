/*
 * Holds the state of one playback window: its native handle, an integer handle, flags for sound,
 * recording, magnifying and pause, speed, resolution, image adjustments, code stream, and the
 * channel and user it belongs to. Only Tip, Brightness, Contrast, Hue, Saturation, Volume and
 * CodeStream raise change notifications; the other properties are plain storage. A default
 * constructor sets an idle state, and a copy constructor duplicates another instance property by
 * property.
 */
using System;
using System.Drawing;
using SurveillanceSystem.Models;
using SurveillanceSystem.Types;
using SurveillanceSystem.Commands;
using System.Threading;
namespace SurveillanceSystem.Models
{
    public class PlayingInfo : ModelBase
    {
        #region [ Fields ]
         /// <summary>
         /// Native window handle, IntPtr.Zero in a new instance.
         /// </summary>
         private IntPtr hwnd;
         private Int32 handle;
         private Boolean isSoundOpen;
         private Boolean isVideoRecording;
         private Boolean isMagnifying;
         private Boolean isVideoRecordPlayingInfo;
         private Boolean isPause;
         private String tip;
         /// <summary>
         /// Playback speed, 1.0 in a new instance.
         /// </summary>
         private Double playSpeed;
         private Int32 brightness;
         private Int32 contrast;
         private Int32 hue;
         private Int32 saturation;
         private Int32 volume;
         private CodeStreamType codeStream;
         #endregion

        #region [ Properties ]
         public User MyUser //播放窗体属于哪一个用户所有
         {
             get;
             set;
         }

         public IntPtr Hwnd
         {
             get { return hwnd; }
             set { hwnd = value; }
         }
         public Int32 Handle
         {
             get { return handle; }
             set { handle = value; }
         }
         public Boolean IsSoundOpen
         {
             get { return isSoundOpen; }
             set { isSoundOpen = value; }
         }

         public Boolean IsVideoRecording
         {
             get { return isVideoRecording; }
             set { isVideoRecording = value; }
         }
        public Boolean IsMagnifying
        {
            get { return isMagnifying; }
            set { isMagnifying = value; }
        }
         public Boolean IsVideoRecordPlayingInfo
         {
             get { return isVideoRecordPlayingInfo; }
             set { isVideoRecordPlayingInfo = value; }
         }
         public Boolean IsPause
         {
             get { return isPause; }
             set { isPause = value; }
         }
         public String Tip
         {
             get { return tip; }
             set 
             {
                 tip = value;
                 OnPropertyChanged("Tip");
             }
         }
        
         public String DeviceName
         {
             get;
             set;
         }
         public Double PlaySpeed
         {
             get { return playSpeed; }
             set { playSpeed = value; }
         }
         public Int32 WidthOfResolution
         {
             get;
             set;
         }
         public Int32 HeightOfResolution
         {
             get;
             set;
         }
         public String VideoRecordOfRecordingVideoPath
         {
             get;
             set;
         }
         /// <summary>
         /// Rectangle is a struct, so assigning it copies the value and the copy constructor does
         /// not share it with the source.
         /// </summary>
         public Rectangle MagnifyRectangle
         {
             get;
             set;
         }
         /// <summary>
         /// System.Threading timer. The default constructor leaves it null, and the copy
         /// constructor shares the same timer object with the source.
         /// </summary>
         public Timer MyTimer
         {
             get;
             set;
         }
         public Int32 Brightness
         {
             get { return brightness; }
             set { brightness = value; OnPropertyChanged("Brightness"); }
         }
         public Int32 Contrast
         {
             get { return contrast; }
             set { contrast = value; OnPropertyChanged("Contrast"); }
         }
         public Int32 Hue
         {
             get { return hue; }
             set { hue = value; OnPropertyChanged("Hue"); }
         }
         public Int32 Saturation
         {
             get { return saturation; }
             set { saturation = value; OnPropertyChanged("Saturation"); }
         }
         public Int32 Volume
         {
             get { return volume; }
             set { volume = value; OnPropertyChanged("Volume"); }
         }
         public CodeStreamType CodeStream
         {
             get { return codeStream; }
             set 
             {
                 codeStream = value;
                 OnPropertyChanged("CodeStream");
             }
         }
         public RealTimeAndSmoothType MyRealTimeAndSmoothType
         {
             get;
             set;
         }
         public Manufacturers Manufacturers
         {
             get;
             set;
         }
         public Channel CorrespondingChannel
         {
             get;
             set;
         }
        #endregion
        /// <summary>
        /// Brightness, Contrast, Hue, Saturation, Volume and MyTimer are not assigned here, so they
        /// keep their defaults of 0 or null.
        /// </summary>
        public PlayingInfo() : base()
        {
            Hwnd = System.IntPtr.Zero;
            Handle = -1;
            IsSoundOpen = false;
            IsVideoRecording = false;
            IsMagnifying = false;
            IsVideoRecordPlayingInfo = false;
            // A fresh instance starts paused, with Handle -1, speed 1.0 and the main code stream.
            IsPause = true;
            Tip = String.Empty;
            DeviceName = String.Empty;
            PlaySpeed = 1.0;
            VideoRecordOfRecordingVideoPath = String.Empty;
            WidthOfResolution = 0;
            HeightOfResolution = 0;
            MagnifyRectangle = new Rectangle();
            CodeStream = CodeStreamType.Main;
            MyRealTimeAndSmoothType = RealTimeAndSmoothType.Default;
            // Manufacturers is both the property name and its enum type; the right-hand side names
            // the enum.
            Manufacturers = Manufacturers.TALDAREN;
            CorrespondingChannel = null;
            MyUser = null;
        }
        /// <summary>
        /// The copy is shallow for reference types: MyTimer, CorrespondingChannel and MyUser refer
        /// to the same objects in both instances, while value-type fields are copied. A null
        /// argument throws NullReferenceException at its first read.
        /// </summary>
        public PlayingInfo(PlayingInfo pi) : base()
        {
            Hwnd = pi.Hwnd;
            Handle = pi.Handle;
            IsSoundOpen = pi.IsSoundOpen;
            IsVideoRecording = pi.IsVideoRecording;
            IsMagnifying = pi.IsMagnifying;
            IsVideoRecordPlayingInfo = pi.IsVideoRecordPlayingInfo;
            IsPause = pi.IsPause;
            Tip = pi.Tip;
            DeviceName = pi.DeviceName;
            PlaySpeed = pi.PlaySpeed;
            WidthOfResolution = pi.WidthOfResolution;
            HeightOfResolution = pi.HeightOfResolution;
            MagnifyRectangle = pi.MagnifyRectangle;
            MyTimer = pi.MyTimer;
            Brightness = pi.Brightness;
            Contrast = pi.Contrast;
            Hue = pi.Hue;
            Saturation = pi.Saturation;
            Volume = pi.Volume;
            CodeStream = pi.CodeStream;
            MyRealTimeAndSmoothType = pi.MyRealTimeAndSmoothType;
            Manufacturers = pi.Manufacturers;
            CorrespondingChannel = pi.CorrespondingChannel;
            MyUser = pi.MyUser;
        }
    }
}
