using System.Collections.ObjectModel;

namespace SurveillanceSystem.Models
{
    /// <summary>
    /// A named patrol route owned by a user, holding an ordered list of items.
    /// </summary>
    public class Cruise
    {
        #region Properties

        /// <summary>
        /// 巡航ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 所属用户
        /// </summary>
        public User LoginUser { get; set; }
        /// <summary>
        /// 巡航名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 巡航序列
        /// </summary>
        public ObservableCollection<CruiseItem> CruiseItems { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        public Cruise(User loginUser, int id, string name)
        {
            LoginUser = loginUser;
            ID = id;
            Name = name;
            // CruiseItems starts null until a list is assigned; the copy constructor below
            // treats a missing list as empty.
            CruiseItems = null;
        }

        /// <summary>
        /// 拷贝构造函数
        /// </summary>
        /// <param name="cruise"></param>
        public Cruise(Cruise cruise)
        {
            // Copies the list but not the items; both cruises share the same CruiseItem objects.
            this.ID = cruise.ID; 
            this.LoginUser = cruise.LoginUser;
            this.Name = cruise.Name;
            this.CruiseItems = new ObservableCollection<CruiseItem>();
            foreach (CruiseItem ci in cruise.CruiseItems ?? new ObservableCollection<CruiseItem>())
            {
                CruiseItems.Add(ci);
            }
        }
        #endregion

        #region Methods

        public override string ToString()
        {
          return Name;
        }
        #endregion
    }
}
