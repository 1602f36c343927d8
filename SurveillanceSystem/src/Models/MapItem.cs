/*
 * Base class for anything that can be placed on a map. It records the owner user, the database ID,
 * the ID of the item it stands for, its kind, the map it belongs to, whether it is shown on that
 * map and its position. Only IsInMap and Coordinate raise change notifications, so only they
 * refresh bound views when changed; the other properties are plain auto-properties.
 */
using System;
using System.Windows;

namespace SurveillanceSystem.Models
{
    public class MapItem : ModelBase
    {
        #region Properties
        /// <summary>
        /// 所属用户的ID
        /// </summary>
        public int MyUserID { get; set; }

        /// <summary>
        /// 在数据库中的ID
        /// </summary>
        public int MapItemID { get; set; }

        /// <summary>
        /// 通道ID
        /// </summary>
        public int ItemID { get; set; }

        /// <summary>
        /// 种类
        /// </summary>
        public Types.MapItemType Type { get; set; }

        /// <summary>
        /// 所属地图
        /// </summary>
        public Map ParentMap { get; set; }

        private bool isInMap;
        /// <summary>
        /// 是否在地图内
        /// </summary>
        public bool IsInMap
        {
            get { return isInMap; }
            set
            {
                isInMap = value;
                OnPropertyChanged("IsInMap");
            }
        }

        private Point coordinate;
        /// <summary>
        /// 坐标
        /// </summary>
        public Point Coordinate
        {
            get { return coordinate; }
            set
            {
                coordinate = value;
                OnPropertyChanged("Coordinate");
            }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="parentMap"></param>
        /// <param name="type"></param>
        /// <param name="isInMap"></param>
        /// <param name="coordinate"></param>
        public MapItem(int userID, int mapItemID, Map parentMap, int itemID, Types.MapItemType type, bool isInMap, Point coordinate)
        {
            // The constructor only stores its arguments. The AlarmInput and Map subclasses pass -1
            // for mapItemID and null for parentMap.
            MyUserID = userID;
            MapItemID = mapItemID;
            ParentMap = parentMap;
            ItemID = itemID;
            Type = type;
            IsInMap = isInMap;
            Coordinate = coordinate;
        }
        #endregion

    }
}
