/*
 * Holds one DVR's time-sync row: whether it is selected for timing, its number, name and IP, and
 * text fields for the login, timing, time, type and reboot outcome. Only IsDvrTiming and DvrNo
 * call OnPropertyChanged. The other setters only assign, so a bound view sees later changes to
 * those values only when it reads them again.
 */
namespace SurveillanceSystem.Models
{
    public class DvrTiming:ModelBase//DVR校时
    {
        private bool isDvrTiming;//是否校时
        private string dvrNo;//DVR编号
        private string dvrName;//DVR名称
        private string dvrIp;//DVR ip
        private string dvrLoginOk;//登录成功
        private string dvrTimingOk;//校时成功
        private string dvrTimingTime;//校时时间
        private string dvrTimingType;//定时
        private string dvrReboot;//设备重启

        public bool IsDvrTiming
        {
            get { return isDvrTiming; }
            set { isDvrTiming = value;
            OnPropertyChanged("IsDvrTiming");
            }
        }

        public string DvrNo
        {
            get { return dvrNo; }
            set { dvrNo = value;
            OnPropertyChanged("DvrNo");
            }
        }

        public string DvrName
        {
            get { return dvrName; }
            set { dvrName = value; }
        }

        public string DvrIp
        {
            get { return dvrIp; }
            set { dvrIp = value; }
        }

        public string DvrLoginOk
        {
            get { return dvrLoginOk; }
            set { dvrLoginOk = value; }
        }

        public string DvrTimingOk
        {
            get { return dvrTimingOk; }
            set { dvrTimingOk = value; }
        }

        public string DvrTimingTime
        {
            get { return dvrTimingTime; }
            set { dvrTimingTime = value; }
        }

        public string DvrTimingType
        {
            get { return dvrTimingType; }
            set { dvrTimingType = value; }
        }

        public string DvrReboot
        {
            get { return dvrReboot; }
            set { dvrReboot = value; }
        }

        /// <summary>
        /// Fills the row with fixed literal values. DvrTimingTime and DvrReboot are never assigned
        /// here and stay null.
        /// </summary>
        public DvrTiming()
        {         
          IsDvrTiming = false;         
          DvrIp = "192.168.1.218";
          DvrName = "218";
          DvrNo = "01";
          DvrTimingOk = "校时成功";
          DvrLoginOk = "注册成功";
          DvrTimingType = "手动校时";         
        }

    }
}
