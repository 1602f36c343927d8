/*
 * Models a device's alarm input as an item that can be placed on a map, carrying its identifiers,
 * name, number, arming and output flags, linked alarm rules and an arming program. Each settable
 * property calls OnPropertyChanged on every assignment, even when the value is unchanged, so bound
 * views refresh. The constructor fills the MapItem base as an alarm-input item that is not on any
 * map.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace SurveillanceSystem.Models
{
    public class AlarmInput:MapItem
    {
        #region Properties
        private int id;
        /// <summary>
        /// ID
        /// </summary>
        public int ID
        {
            get { return id; }
            set
            {
                id = value;
                OnPropertyChanged("ID");
            }
        }

        private int userID;
        /// <summary>
        /// UserId
        /// </summary>
        public int UserID
        {
            get { return userID; }
            set
            {
                userID = value;
                OnPropertyChanged("UserID");
            }
        }

        private string name;
        /// <summary>
        /// 报警输入名称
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

        private int no;
        /// <summary>
        /// 报警输入编号
        /// </summary>
        public int No
        {
            get { return no; }
            set
            {
                no = value;
                OnPropertyChanged("No");
            }
        }

        /// <summary>
        /// The constructor leaves this null, so readers such as the linkage-rules converter must
        /// allow for a missing collection until one is assigned.
        /// </summary>
        private ObservableCollection<LinkageAlarmRule> linkageAlarmRules;
        /// <summary>
        /// 联动防范规则集合
        /// </summary>
        public ObservableCollection<LinkageAlarmRule> LinkageAlarmRules
        {
            get { return linkageAlarmRules; }
            set
            {
                linkageAlarmRules = value;
                OnPropertyChanged("LinkageAlarmRules");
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

        private bool enableAlarmInfoOutput;
        /// <summary>
        /// 是否使能报警输出
        /// </summary>
        public bool EnableAlarmInfoOutput
        {
            get { return enableAlarmInfoOutput; }
            set
            {
                enableAlarmInfoOutput = value;
                OnPropertyChanged("EnableAlarmInfoOutput");
            }
        }

        private String additionalInfo;

        public String AdditionalInfo
        {
            get { return additionalInfo; }
            set 
            { 
                additionalInfo = value;
                OnPropertyChanged("AdditionalInfo");
            }
        }       

        private ArmingProgram myArmingProgram;

        public ArmingProgram MyArmingProgram
        {
            get { return myArmingProgram; }
            set
            {
                myArmingProgram = value;
                OnPropertyChanged("MyArmingProgram");
            }
        }       

        /// <summary>
        /// This is a plain auto-property, so unlike the properties above it raises no change
        /// notification.
        /// </summary>
        public Device Parent { get; set; }
        #endregion

        #region Contructor

        /// <summary>
        /// The base call passes -1 as the map item ID and null as the parent map, reuses id as the
        /// item ID, and places the item at (0, 0) outside any map. Those base values change only
        /// through the inherited properties.
        /// </summary>
        public AlarmInput(Device parent, int id, int userID, String name, int no, bool isArming, bool enableAlarmInfoOutput, string additionalInfo)
            : base(userID, -1, null, id, Types.MapItemType.AlarmInput, false, new Point(0, 0))
        {
            Parent = parent;
            ID = id;
            UserID = userID;
            Name = name;
            No = no;
            IsArming = isArming;
            LinkageAlarmRules = null;
            EnableAlarmInfoOutput = enableAlarmInfoOutput;
            AdditionalInfo = additionalInfo;
            MyArmingProgram = null;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Lists and combo boxes that show the item without a template display its Name, and a null
        /// Name gives a null string.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
        #endregion
    }
}
