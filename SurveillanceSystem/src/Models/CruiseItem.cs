namespace SurveillanceSystem.Models
{
    /// <summary>
    /// One step of a patrol route: a preset point and how long to stay on it.
    /// </summary>
    public class CruiseItem : ModelBase
    {
        #region Properties

        /// <summary>
        /// 所属巡航
        /// </summary>
        public Cruise Parent { get; set; }

        /// <summary>
        /// 巡航点ID
        /// </summary>
        public int ID { get; set; }

        private int presetPoint;
        /// <summary>
        /// 预置点
        /// </summary>
        public int PresetPoint
        {
            get { return presetPoint; }
            set
            {
                presetPoint = value;
                OnPropertyChanged("PresetPoint");
            }
        }

        private int duration;
        /// <summary>
        /// 停留时间
        /// </summary>
        public int Duration
        {
            get { return duration; }
            set
            {
                duration = value;
                OnPropertyChanged("Duration");
            }
        }

        private int index;
        /// <summary>
        /// 序号，从1开始
        /// </summary>
        public int Index
        {
            get { return index; }
            set
            {
                index = value;
                OnPropertyChanged("Index");
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="parent">所属巡航</param>
        /// <param name="id">巡航点ID</param>
        /// <param name="presetPoint">预置点</param>
        /// <param name="duration">停留时间</param>
        /// <param name="index">序号</param>
        public CruiseItem(Cruise parent, int id, int presetPoint, int duration, int index)
        {
            Parent = parent;
            ID = id;
            PresetPoint = presetPoint;
            Duration = duration;
            Index = index;
        }

        #endregion
    }
}
