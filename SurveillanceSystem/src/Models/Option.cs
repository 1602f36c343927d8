/*
 * Holds one user's application settings: the program packing time, the skin style, the auto-login
 * and auto-start flags, and the folders for saved pictures and recordings. Every property except
 * ID and UserID raises a change notification when set; the two IDs are plain auto-properties. One
 * constructor takes all values and the other fills in defaults.
 */
using System;
namespace SurveillanceSystem.Models
{
    public class Option : ModelBase
    {
        #region [ Fields ]
        private Int32 videoProgramPackingTime;
        private Int32 setFaceStyle;
        private Boolean isAutoLoginDevice;
        private Boolean isAutoStartVideoProgram;
        private String pictureSavedPath;
        private String videoSavedPath;
        #endregion

        #region [ Properties ]
        /// <summary>
        /// ID and UserID raise no change notification when assigned.
        /// </summary>
        public Int32 ID { get; set; }   // 系统配置编号

        public Int32 UserID { get; set; }   // 用户编号

        public Int32 VideoProgramPackingTime   // 视频节目轮播时间设置
        {
            get { return videoProgramPackingTime; }
            set { videoProgramPackingTime = value; OnPropertyChanged("VideoProgramPackingTime"); }
        }    

        public Int32 SetFaceStyle  // 系统皮肤模式selectFaceStyle
        {
            get { return setFaceStyle; }
            set { setFaceStyle = value; OnPropertyChanged("SetFaceStyle"); }
        } 


        public Boolean IsAutoLoginDevice  // 程序自动登录设备
        {
            get { return isAutoLoginDevice; }
            set { isAutoLoginDevice = value; OnPropertyChanged("IsAutoLoginDevice"); }
        }  

        public Boolean IsAutoStartVideoProgram // 程序开机自动启动视频节目
        {
            get { return isAutoStartVideoProgram; }
            set { isAutoStartVideoProgram = value; OnPropertyChanged("IsAutoStartVideoProgram"); }
        }  

        public String PictureSavedPath // 设置图片回放保存的路径
        {
            get { return pictureSavedPath; }
            set { pictureSavedPath = value; OnPropertyChanged("PictureSavedPath"); }
        } 

        public String VideoSavedPath   // 设置录像回放保存的路径
        {
            get { return videoSavedPath; }
            set { videoSavedPath = value; OnPropertyChanged("VideoSavedPath"); }
        } 
        #endregion

        /// <summary>
        /// The skin style comes last, as selectFaceStyle, and is stored in SetFaceStyle. Callers
        /// must pass it in that final position rather than next to the other integers.
        /// </summary>
        public Option(Int32 id, Int32 userID, Int32 videoProgramPackingTime, Boolean isAutoLoginDevice, Boolean isAutoStartVideoProgram, String pictureSavedPath, String videoSavedPath, Int32 selectFaceStyle):base()
        {
            this.ID = id;
            this.UserID = userID;
            this.VideoProgramPackingTime = videoProgramPackingTime;
            this.IsAutoLoginDevice = isAutoLoginDevice;
            this.IsAutoStartVideoProgram = isAutoStartVideoProgram;
            this.PictureSavedPath = pictureSavedPath;
            this.VideoSavedPath = videoSavedPath;
            this.SetFaceStyle = selectFaceStyle;
        }

        public Option() : base()
        {
            // Both IDs start at -1 and both paths start empty. The packing time starts at 15,
            // auto-login is on and auto-start is off.
            this.ID = -1;
            this.UserID = -1;
            this.VideoProgramPackingTime = 15;
            this.IsAutoLoginDevice = true;
            this.IsAutoStartVideoProgram = false;
            this.PictureSavedPath = String.Empty;
            this.VideoSavedPath = String.Empty;
            this.SetFaceStyle = 0;
        }
    }
}
