/*
 * Models a map image as a map item that holds other map items; its size comes from the image file
 * and its scale starts at 1.0. Name and Path can be saved with Backup and restored with Rollback,
 * so changes to them can be undone. Backup must be called first, or Rollback sets both to null.
 * Width, Height and the other values are not part of the backup.
 */
using System;
using System.Windows;
using System.Collections.ObjectModel;
using SurveillanceSystem.Helper;
using SurveillanceSystem.Types;
using System.IO;
using System.Windows.Media.Imaging;

namespace SurveillanceSystem.Models
{
    public class Map : MapItem
    {
        #region Fields
        /// <summary>
        /// These hold copies of Name and Path taken by Backup and stay null until Backup runs.
        /// </summary>
        private string nameBackup;
        private string pathBackup;
        #endregion

        #region Properties
        /// <summary>
        /// 地图ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 用户ID
        /// </summary>
        public int UserID { get; set; }

        /// <summary>
        /// 下级连接
        /// </summary>
        public Map Child { get; set; }

        private double width;
        /// <summary>
        /// 宽度
        /// </summary>
        public double Width
        {
            get { return width; }
            set
            {
                width = value;
                OnPropertyChanged("Width");
            }
        }

        private double height;
        /// <summary>
        /// 高度
        /// </summary>
        public double Height
        {
            get { return height; }
            set
            {
                height = value;
                OnPropertyChanged("Height");
            }
        }

        private double scale;
        /// <summary>
        /// 地图的缩放比例
        /// </summary>
        public double Scale
        {
            get { return scale; }
            set
            {
                scale = value;
                OnPropertyChanged("Scale");
            }
        }
        
        private string name;
        /// <summary>
        /// 名称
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

        private string path;
        /// <summary>
        /// 路径
        /// </summary>
        public string Path
        {
            get { return path; }
            set
            {
                path = value;
                OnPropertyChanged("Path");
            }
        }

        private ObservableCollection<MapItem> mapItems;
        /// <summary>
        /// 地图标志的列表
        /// </summary>
        public ObservableCollection<MapItem> MapItems
        {
            get { return mapItems; }
            set
            {
                mapItems = value;
                OnPropertyChanged("MapItems");
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="path"></param>
        public Map(int id, int userID, string name, string path)
            : base(userID, -1, null, id, Types.MapItemType.Map, false, new Point(0,0))
        {
            // The base call marks this as a Map-type item with map item ID -1, no parent map and
            // position (0, 0) outside any map, and it reuses id as the item ID.
            ID = id;
            UserID = userID;
            Name = name;
            Path = path;
            // MapItems starts empty rather than null, so items can be added straight away.
            MapItems = new ObservableCollection<MapItem>();

            Scale = 1.0;
            Child = null;

            // Width and Height come from the image's pixel size only when the file exists;
            // otherwise they keep their default of 0. For example, a 1920 by 1080 image gives
            // Width 1920 and Height 1080.
            if (File.Exists(Path))
            {
                BitmapImage bi = new BitmapImage(new Uri(Path, UriKind.Absolute));
                Width = bi.PixelWidth;
                Height = bi.PixelHeight;
            }
        }
        #endregion

        #region Methods
        public void Backup()
        {
            nameBackup = Name;
            pathBackup = Path;
        }

        /// <summary>
        /// Restoring goes through the setters, so it raises change notifications for Name and Path.
        /// </summary>
        public void Rollback()
        {
            Name = nameBackup;
            Path = pathBackup;
        }
        #endregion
    }
}
