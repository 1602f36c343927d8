/*
 * Holds one alarm output of a device: two ids, a display name and whether the output is armed.
 * Changes to Name and IsArming are reported to bound views through ModelBase.
 */
using System;

namespace SurveillanceSystem.Models
{
    /// <summary>
    /// An alarm output of a device.
    /// </summary>
    public class AlarmOutput : ModelBase
    {
        #region Properties
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// UserId
        /// </summary>
        public int UserID { get; set; }

        private string name;
        /// <summary>
        /// 报警输出名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        private bool isArming;
        /// <summary>
        /// 是否启用布防
        /// </summary>
        public bool IsArming
        {
            get { return isArming; }
            set
            {
                isArming = value;
                OnPropertyChanged("IsArming");
            }
        }

        /// <summary>
        /// Has no change notification, unlike Name and IsArming, so a view bound to Parent is not
        /// refreshed when it is replaced.
        /// </summary>
        public Device Parent { get; set; }
        #endregion

        #region Contructor

        /// <summary>
        /// Name and IsArming are set through their properties, not their fields, so each setter
        /// raises PropertyChanged.
        /// </summary>
        public AlarmOutput(Device parent, int id, int userID, String name, bool isArming)
        {
            Parent = parent;
            ID = id;
            UserID = userID;
            Name = name;
            IsArming = isArming;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns the name, so a list showing the output displays its name, and a null Name gives
        /// null.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
        #endregion
    }
}
