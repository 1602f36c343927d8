/*
 * Backs a map-configuration view in which maps, channels and alarm inputs are dragged onto a
 * Canvas, positioned, nested and deleted, with each change written to SQLite on a
 * BackgroundWorker. InitializeData loads the maps for the login user, links stored channels, alarm
 * inputs and child maps to their parent maps, drops maps whose image file no longer exists, and
 * its completion handler opens the map that is placed but has no parent. Changes of CurrentMap or
 * of its items are followed by UpdateCanvasBackground, which repaints the background from the
 * map's image file and rebuilds one icon per child item through AddMapItem. Most commands take a
 * List<object> whose index 0 is the data item, index 1 the event args and index 2 a view element.
 * The pan commands share the last mouse point between button-down and move.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;
using System.Windows.Data;
using SurveillanceSystem.Views;
using SurveillanceSystem.Models;
using SurveillanceSystem.Helper;
using SurveillanceSystem.Commands;
using SurveillanceSystem.Types;
using SurveillanceSystem.Converter;

namespace SurveillanceSystem.ViewModels
{
    /// <summary>
    /// Holds the state of one map-configuration view: the Canvas handed to the constructor is
    /// edited directly, while the collections, cursor and brushes are exposed as notifying
    /// properties for bindings.
    /// </summary>
    public class MapConfigViewModel : ViewModelBase
    {
        #region 私有字段
        /// <summary>
        /// Last mouse position relative to the ScrollViewer; it is set on left-button down and
        /// advanced on each move while the button is held, so each move scrolls by the distance
        /// since the previous event.
        /// </summary>
        private Point previewMouseMovePoint;

        /// <summary>
        /// 地图容器【Canvas】
        /// </summary>
        private Canvas canvas;

        /// <summary>
        /// 设备列表
        /// </summary>
        private ObservableCollection<Device> devices;

        /// <summary>
        /// 地图列表
        /// </summary>
        private ObservableCollection<Map> maps;

        /// <summary>
        /// 拼装地图的地图项列表（仅含通道、报警输入、地图）
        /// </summary>
        private ObservableCollection<MapItem> mapItems;

        /// <summary>
        /// 鼠标指针
        /// </summary>
        private Cursor myCursor;

        /// <summary>
        /// 地图容器【Canvas】的背景
        /// </summary>
        private Brush canvasBackground;

        /// <summary>
        /// 当前看到的地图
        /// </summary>
        private Map currentMap;

        /// <summary>
        /// 当前的应用程序配色方案
        /// </summary>
        private ApplicationColorPlan currColorPlan;
        #endregion

        #region 公共属性
        /// <summary>
        /// 当前登录用户
        /// </summary>
        public User LoginUser
        {
            // Its ID selects which maps GetDataBW_DoWork loads, and it is handed to the picture
            // management window.
            get;
            set;
        }

        /// <summary>
        /// 设备列表
        /// </summary>
        public ObservableCollection<Device> Devices
        {
            get { return devices; }
            set
            {
                // Each device's ChannelsAndAlarmInputs are read by GetDataBW_DoWork to place
                // channels and alarm inputs on their stored maps; setting a new list only raises
                // the notification and does not reload the maps.
                devices = value;
                OnPropertyChanged("Devices");
            }
        }

        /// <summary>
        /// 地图列表
        /// </summary>
        public ObservableCollection<Map> Maps
        {
            get { return maps; }
            set
            {
                // Replaced as a whole by GetDataBW_DoWork with the maps whose image files exist,
                // and passed to the picture management window.
                maps = value;
                OnPropertyChanged("Maps");
            }
        }

        /// <summary>
        /// 拼装地图的地图项列表（仅含通道、报警输入、地图）
        /// </summary>
        public ObservableCollection<MapItem> MapItems
        {
            get { return mapItems; }
            set
            {
                // The code treats the first entry as the root map: the load completion clears it
                // and adds the root, a map dropped with no map open is added here, and ClearMap
                // resets from MapItems[0].
                mapItems = value;
                OnPropertyChanged("MapItems");
            }
        }

        /// <summary>
        /// 鼠标指针
        /// </summary>
        public Cursor MyCursor
        {
            get { return myCursor; }
            set
            {
                // Switched to a hand while the left button is down on the canvas and back to an
                // arrow on release.
                myCursor = value;
                OnPropertyChanged("MyCursor");
            }
        }

        /// <summary>
        /// 地图容器【Canvas】的背景
        /// </summary>
        public Brush CanvasBackground
        {
            get { return canvasBackground; }
            set
            {
                // Black when there is no current map or its image file is missing, otherwise an
                // ImageBrush of the map's image.
                canvasBackground = value;
                OnPropertyChanged("CanvasBackground");
            }
        }

        /// <summary>
        /// 当前看到的地图
        /// </summary>
        public Map CurrentMap
        {
            get { return currentMap; }
            set 
            { 
                // Setting it only raises the change notification; callers call
                // UpdateCanvasBackground themselves to redraw the canvas for the new map.
                currentMap = value; 
                OnPropertyChanged("CurrentMap");
            }
        }

        /// <summary>
        /// 当前的应用程序配色方案
        /// </summary>
        public ApplicationColorPlan CurrColorPlan
        {
            get { return currColorPlan; }
            set
            {
                // Built in the constructor from the face style number of the user named in the
                // LastLoginName setting, which is read separately from LoginUser.
                currColorPlan = value;
                OnPropertyChanged("CurrColorPlan");
            }
        }
        #endregion

        #region 构造器
        /// <summary>
        /// 构造器
        /// </summary>
        /// <param name="devices">设备列表</param>
        /// <param name="loginUser">当前登录用户</param>
        /// <param name="myCanvas">地图容器【Canvas】</param>
        public MapConfigViewModel(ObservableCollection<Device> devices, User loginUser, Canvas myCanvas)
        {
            // The colour plan follows the user named by the LastLoginName setting, read from the
            // app config and looked up in SQLite before anything else is set.
            string lastLoginName = (string)AppConfigHelper.GetValue("LastLoginName", typeof(string));
            User lastUser = SQLiteDatabaseHelper.GetUser(lastLoginName);
            this.CurrColorPlan = new ApplicationColorPlan((int)lastUser.FaceStyleNo);
            // The canvas, LoginUser and Devices are all set before InitializeData, because the
            // worker reads LoginUser and Devices and its completion clears and fills this Canvas.
            this.canvas = myCanvas;
            this.LoginUser = loginUser;
            this.Devices = devices;
            this.CanvasBackground = Brushes.Black;
            // MapItems must exist before the load completes, since the completion handler clears
            // it and adds the root map.
            this.MapItems = new ObservableCollection<MapItem>();
            InitializeData();
        }
        #endregion

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitializeData()
        {
            // Each call starts a new worker, so a reload after a delete, a clear or a picture
            // change reruns the whole load; the tree is built in DoWork and the canvas is redrawn
            // in the completion handler, which runs on the thread that started the worker.
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(GetDataBW_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(GetDataBW_RunWorkerCompleted);
            bw.RunWorkerAsync();
        }

        #region 地图容器命令
        /// <summary>
        /// 地图容器（Canvas）
        /// </summary>
        public ICommand CanvasMouseWheelCommand
        {
            get
            {
                if (canvasMouseWheelCommand == null)
                {
                    canvasMouseWheelCommand = new DelegateCommand<List<object>>(CanvasMouseWheel);
                }
                return canvasMouseWheelCommand;
            }
        }
        private ICommand canvasMouseWheelCommand;
        /// <summary>
        /// Zooms the current map by 0.05 per wheel event, lowering Scale only while it is above 1
        /// and raising it only while it is below 4; for example Scale 1.00 with a downward wheel
        /// stays 1.00, while 2.00 with an upward wheel becomes 2.05.
        /// </summary>
        private void CanvasMouseWheel(List<object> parameters)
        {
            MouseWheelEventArgs e = parameters[1] as MouseWheelEventArgs;
            ScrollViewer scrollViewer = parameters[2] as ScrollViewer;
            if (CurrentMap != null)
            {
                // Only the sign of Delta matters, so every wheel event changes the scale by the
                // same step whatever its size.
                double zoomLevel = e.Delta > 0 ? 0.05 : -0.05;
                if (zoomLevel < 0)
                {
                    if (CurrentMap.Scale > 1)
                    {
                        CurrentMap.Scale += zoomLevel;
                    }
                }
                else
                {
                    if (CurrentMap.Scale < 4)
                    {
                        CurrentMap.Scale += zoomLevel;
                    }
                }
                // The ScrollViewer is then scrolled so that its offsets equal the pointer's
                // position in canvas coordinates.
                Point point = e.GetPosition(canvas);
                scrollViewer.ScrollToHorizontalOffset(point.X);
                scrollViewer.ScrollToVerticalOffset(point.Y);
            }
            // The event is marked handled even with no map open, so the wheel event goes no
            // further along its route once this command has run.
            e.Handled = true;
        }
        #endregion

        #region 地图容器命令
        public ICommand CanvasMouseLeftButtonDownCommand
        {
            get
            {
                if (canvasMouseLeftButtonDownCommand == null)
                {
                    canvasMouseLeftButtonDownCommand = new DelegateCommand<List<object>>(CanvasMouseLeftButtonDown);
                }
                return canvasMouseLeftButtonDownCommand;
            }
        }
        private ICommand canvasMouseLeftButtonDownCommand;
        /// <summary>
        /// Starts a pan: records the pointer position in ScrollViewer coordinates for
        /// CanvasPreviewMouseMove to measure from, and shows a hand cursor.
        /// </summary>
        private void CanvasMouseLeftButtonDown(List<object> parameters)
        {
            MouseButtonEventArgs e = parameters[1] as MouseButtonEventArgs;
            ScrollViewer scrollViewer = parameters[2] as ScrollViewer;
            previewMouseMovePoint = e.GetPosition(scrollViewer);
            this.MyCursor = Cursors.Hand;
        }
        #endregion

        #region 地图容器命令
        public ICommand CanvasMouseLeftButtonUpCommand
        {
            get
            {
                if (canvasMouseLeftButtonUpCommand == null)
                {
                    canvasMouseLeftButtonUpCommand = new DelegateCommand<List<object>>(CanvasMouseLeftButtonUp);
                }
                return canvasMouseLeftButtonUpCommand;
            }
        }
        private ICommand canvasMouseLeftButtonUpCommand;
        /// <summary>
        /// Only restores the arrow cursor; panning stops because the move handler checks whether
        /// the left button is still pressed, not because of any state reset here.
        /// </summary>
        private void CanvasMouseLeftButtonUp(List<object> parameters)
        {
            this.MyCursor = Cursors.Arrow;
        }
        #endregion

        #region 地图容器命令
        public ICommand CanvasPreviewMouseMoveCommand
        {
            get
            {
                if (canvasPreviewMouseMoveCommand == null)
                {
                    canvasPreviewMouseMoveCommand = new DelegateCommand<List<object>>(CanvasPreviewMouseMove);
                }
                return canvasPreviewMouseMoveCommand;
            }
        }
        private ICommand canvasPreviewMouseMoveCommand;
        /// <summary>
        /// Pans while the left button is held: the offset change is the previous point minus the
        /// current one, so moving the pointer 10 pixels right gives normal.X = -10 and scrolls 10
        /// pixels left, keeping the map under the pointer.
        /// </summary>
        private void CanvasPreviewMouseMove(List<object> parameters)
        {
            MouseEventArgs e = parameters[1] as MouseEventArgs;
            ScrollViewer scrollViewer = parameters[2] as ScrollViewer;
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Vector normal = previewMouseMovePoint - e.GetPosition(scrollViewer);
                // Updating the stored point on each move makes every step relative to the last
                // event rather than to the button-down point.
                previewMouseMovePoint = e.GetPosition(scrollViewer);
                scrollViewer.ScrollToHorizontalOffset(scrollViewer.HorizontalOffset + normal.X);
                scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + normal.Y);
            }
        }
        #endregion

        #region 地图容器命令
        public ICommand CanvasDropCommand
        {
            get
            {
                if (canvasDropCommand == null)
                {
                    canvasDropCommand = new DelegateCommand<List<object>>(CanvasDrop);
                }
                return canvasDropCommand;
            }
        }
        private ICommand canvasDropCommand;
        /// <summary>
        /// Handles drops on the canvas; the drag source's allowed effects tell the cases apart:
        /// Copy comes from the picture list or device tree and places a new item, Move comes from
        /// an icon already on the canvas and only changes its coordinate.
        /// </summary>
        private void CanvasDrop(List<object> parameters)
        {
            DragEventArgs e = parameters[1] as DragEventArgs;
            Point point = e.GetPosition(canvas);  //获取鼠标位置

            // The data object is probed for each of the three types; only the first non-null one,
            // in the order map, channel, alarm input, is handled.
            Map map = e.Data.GetData(typeof(Map)) as Map;
            Channel channel = e.Data.GetData(typeof(Channel)) as Channel;
            AlarmInput alarmInput = e.Data.GetData(typeof(AlarmInput)) as AlarmInput;

            if (e.AllowedEffects == DragDropEffects.Copy)   //往地图中添加
            {
                // A map not yet placed may be dropped with no map open; it then gets no parent and
                // becomes the root map in AddMapItemBW_RunWorkerCompleted.
                if (map != null)
                {
                    if (map.IsInMap == false)
                    {
                        if (CurrentMap != null)
                        {
                            map.ParentMap = CurrentMap;
                            map.Coordinate = point;
                        }
                        // The item already carries its parent and coordinate here; the worker
                        // stores it and its completion adds it to the parent's children and
                        // redraws.
                        BackgroundWorker bw = new BackgroundWorker();
                        bw.DoWork += new DoWorkEventHandler(AddMapItemBW_DoWork);
                        bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(AddMapItemBW_RunWorkerCompleted);
                        bw.RunWorkerAsync(map);
                    }
                    else
                    {
                        // A map already placed is rejected with a message, so each map is placed
                        // at most once through this path.
                        string toolTip = (string)Application.Current.FindResource("String_TheMapHasBeenAddedPeriod");
                        MessageBox.Show(toolTip);
                    }
                }
                else if (channel != null)
                {
                    // Channels and alarm inputs are placed only inside an open map; with no map
                    // open the drop does nothing and shows no message.
                    if (channel.IsInMap == false)
                    {
                        if (CurrentMap != null)
                        {
                            channel.ParentMap = CurrentMap;
                            channel.Coordinate = point;
                            BackgroundWorker bw = new BackgroundWorker();
                            bw.DoWork += new DoWorkEventHandler(AddMapItemBW_DoWork);
                            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(AddMapItemBW_RunWorkerCompleted);
                            bw.RunWorkerAsync(channel);
                        }
                    }
                    else
                    {
                        string toolTip = (string)Application.Current.FindResource("String_TheChannelHasBeenAddedPeriod");
                        MessageBox.Show(toolTip);
                    }
                }
                else if (alarmInput != null)
                {
                    if (alarmInput.IsInMap == false)
                    {
                        if (CurrentMap != null)
                        {
                            alarmInput.ParentMap = CurrentMap;
                            alarmInput.Coordinate = point;
                            BackgroundWorker bw = new BackgroundWorker();
                            bw.DoWork += new DoWorkEventHandler(AddMapItemBW_DoWork);
                            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(AddMapItemBW_RunWorkerCompleted);
                            bw.RunWorkerAsync(alarmInput);
                        }
                    }
                    else
                    {
                        string toolTip = (string)Application.Current.FindResource("String_TheAlarmInputHasBeenAddedPeriod");
                        MessageBox.Show(toolTip);
                    }
                }
            }
            else if (e.AllowedEffects == DragDropEffects.Move)    //地图中移动改变位置
            {
                // Moves write the new coordinate to the item at once and persist it on a worker;
                // the icon is redrawn at the new place when the worker completes.
                if (map != null)
                {
                    map.Coordinate = point;
                    BackgroundWorker bw = new BackgroundWorker();
                    bw.DoWork += new DoWorkEventHandler(UpdateMapItemBW_DoWork);
                    bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(UpdateMapItemBW_RunWorkerCompleted);
                    bw.RunWorkerAsync(map);
                }
                else if (channel != null)
                {
                    channel.Coordinate = point;
                    BackgroundWorker bw = new BackgroundWorker();
                    bw.DoWork += new DoWorkEventHandler(UpdateMapItemBW_DoWork);
                    bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(UpdateMapItemBW_RunWorkerCompleted);
                    bw.RunWorkerAsync(channel);
                }
                else if (alarmInput != null)
                {
                    alarmInput.Coordinate = point;
                    BackgroundWorker bw = new BackgroundWorker();
                    bw.DoWork += new DoWorkEventHandler(UpdateMapItemBW_DoWork);
                    bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(UpdateMapItemBW_RunWorkerCompleted);
                    bw.RunWorkerAsync(alarmInput);
                }
            }
        }
        #endregion

        #region 地图容器命令
        public ICommand CanvasDragEnterCommand
        {
            get
            {
                if (canvasDragEnterCommand == null)
                {
                    canvasDragEnterCommand = new DelegateCommand<List<object>>(CanvasDragEnter);
                }
                return canvasDragEnterCommand;
            }
        }
        private ICommand canvasDragEnterCommand;
        private void CanvasDragEnter(List<object> parameters)
        {
            DragEventArgs e = parameters[1] as DragEventArgs;
            // Accepting whatever the source allows lets both Copy and Move drops through, which
            // CanvasDrop then tells apart by AllowedEffects.
            e.Effects = e.AllowedEffects;
        }
        #endregion

        #region 图片列表命令
        public ICommand MouseLeftButtonDownOnPictureListBoxItemCommand
        {
            get
            {
                if (mouseLeftButtonDownOnPictureListBoxItemCommand == null)
                {
                    mouseLeftButtonDownOnPictureListBoxItemCommand = new DelegateCommand<List<object>>(MouseLeftButtonDownOnPictureListBoxItem);
                }
                return mouseLeftButtonDownOnPictureListBoxItemCommand;
            }
        }
        private ICommand mouseLeftButtonDownOnPictureListBoxItemCommand;
        /// <summary>
        /// Starts a Copy drag of the map from the picture list; DoDragDrop returns only when the
        /// drag ends, so CanvasDrop runs during this call.
        /// </summary>
        private void MouseLeftButtonDownOnPictureListBoxItem(List<object> parameters)
        {
            Map map = parameters[0] as Map;
            StackPanel stackPanel = parameters[2] as StackPanel;
            //开始拖拽
            DragDrop.DoDragDrop(stackPanel, map, DragDropEffects.Copy);
        }
        #endregion

        #region 设备列表命令
        public ICommand MouseLeftButtonDownOnDeviceTreeViewItemCommand
        {
            get
            {
                if (mouseLeftButtonDownOnDeviceTreeViewItemCommand == null)
                {
                    mouseLeftButtonDownOnDeviceTreeViewItemCommand = new DelegateCommand<List<object>>(MouseLeftButtonDownOnDeviceTreeViewItem);
                }
                return mouseLeftButtonDownOnDeviceTreeViewItemCommand;
            }
        }
        private ICommand mouseLeftButtonDownOnDeviceTreeViewItemCommand;
        /// <summary>
        /// Drags the tree entry as given; CanvasDrop ignores data that is not a Map, Channel or
        /// AlarmInput.
        /// </summary>
        private void MouseLeftButtonDownOnDeviceTreeViewItem(List<object> parameters)
        {
            StackPanel stackPanel = parameters[2] as StackPanel;
            //开始拖拽
            DragDrop.DoDragDrop(stackPanel, parameters[0], DragDropEffects.Copy);
        }
        #endregion

        #region 地图项命令
        public ICommand MouseLeftButtonUpOnMapTreeViewItemCommand
        {
            get
            {
                if (mouseLeftButtonUpOnMapTreeViewItemCommand == null)
                {
                    mouseLeftButtonUpOnMapTreeViewItemCommand = new DelegateCommand<List<object>>(MouseLeftButtonUpOnMapTreeViewItem);
                }
                return mouseLeftButtonUpOnMapTreeViewItemCommand;
            }
        }
        private ICommand mouseLeftButtonUpOnMapTreeViewItemCommand;
        /// <summary>
        /// Selecting a map in the tree opens it; selecting a channel or alarm input opens its
        /// parent map and marks its icon with a drop shadow, while an item with no parent map does
        /// nothing.
        /// </summary>
        private void MouseLeftButtonUpOnMapTreeViewItem(List<object> parameters)
        {
            MapItem mapItem = parameters[0] as MapItem;
            if (mapItem.Type == MapItemType.Map)
            {
                Map map = mapItem as Map;
                CurrentMap = map;
                UpdateCanvasBackground();
            }
            else
            {
                if (mapItem.ParentMap != null)
                {
                    CurrentMap = mapItem.ParentMap;
                    UpdateCanvasBackground();
                    // UpdateCanvasBackground has just rebuilt the canvas children, so the icon is
                    // found by comparing each StackPanel's Tag with the item by reference and the
                    // first match gets the shadow.
                    foreach (StackPanel stackPanelItem in canvas.Children)
                    {
                        if (stackPanelItem.Tag == mapItem)
                        {
                            DropShadowEffect dropShadowEffect = new DropShadowEffect();
                            dropShadowEffect.ShadowDepth = 25;
                            stackPanelItem.Effect = dropShadowEffect;
                            break;
                        }
                    }
                }
            } 
        }
        #endregion

        #region 地图项命令
        /// <summary>
        /// Attached to each icon by AddMapItem: a double click on a map icon opens that map, a
        /// double click on another item does nothing, and a single click starts a Move drag that
        /// CanvasDrop receives as a coordinate change.
        /// </summary>
        protected virtual void MapItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            StackPanel stackPanel = sender as StackPanel;
            MapItem mapItem = stackPanel.Tag as MapItem;
            if (e.ClickCount == 2)   //进入该地图
            {
                if (mapItem.Type == MapItemType.Map)
                {
                    CurrentMap = mapItem as Map;
                    UpdateCanvasBackground();
                }
            }
            else
            {
                DragDrop.DoDragDrop(stackPanel, stackPanel.Tag, DragDropEffects.Move);
            }
        }
        #endregion

        #region 地图项命令
        public ICommand DeleteMapItemCommand
        {
            get
            {
                if (deleteMapItemCommand == null)
                {
                    deleteMapItemCommand = new DelegateCommand<List<object>>(DeleteMapItem);
                }
                return deleteMapItemCommand;
            }
        }
        private ICommand deleteMapItemCommand;
        /// <summary>
        /// After confirmation, unlinks the item from its parent's children in memory and, if the
        /// open map itself is the one deleted, moves up to its parent; the database change runs on
        /// a worker whose completion reloads everything.
        /// </summary>
        private void DeleteMapItem(List<object> parameters)
        {
            MapItem mapItem = parameters[0] as MapItem;
            string toolTip = (string)Application.Current.FindResource("String_SureToDeleteQuestionMark");
            string title = (string)Application.Current.FindResource("String_Tips");
            if (MessageBox.Show(toolTip, title, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                if (mapItem.ParentMap != null)
                {
                    mapItem.ParentMap.MapItems.Remove(mapItem);
                    if (mapItem.Type == MapItemType.Map)
                    {
                        // The open map is matched by MapItemID rather than by reference.
                        if (CurrentMap.MapItemID == mapItem.MapItemID)
                        {
                            CurrentMap = mapItem.ParentMap;
                        }
                    }
                }
                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += new DoWorkEventHandler(DeleteMapItemBW_DoWork);
                bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DeleteMapItemBW_RunWorkerCompleted);
                bw.RunWorkerAsync(mapItem);
            }
        }
        #endregion

        #region 地图命令
        public ICommand ClearMapCommand
        {
            get
            {
                if (clearMapCommand == null)
                {
                    clearMapCommand = new DelegateCommand(ClearMap);
                }
                return clearMapCommand;
            }
        }
        private ICommand clearMapCommand;
        /// <summary>
        /// Clears the whole arrangement after confirmation: the worker clears the root map in
        /// MapItems[0] in the database, and the completion resets the in-memory tree before
        /// reloading.
        /// </summary>
        private void ClearMap()
        {
            string toolTip = (string)Application.Current.FindResource("String_SureToClearAllMapsQuestionMark");
            string title = (string)Application.Current.FindResource("String_Tips");
            if (MessageBox.Show(toolTip, title, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += new DoWorkEventHandler(ClearMapBW_DoWork);
                bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(ClearMapBW_RunWorkerCompleted);
                bw.RunWorkerAsync();
            }
        }
        #endregion

        #region 地图命令
        public ICommand WindowSizeChangedCommand
        {
            get
            {
                if (windowSizeChangedCommand == null)
                {
                    windowSizeChangedCommand = new DelegateCommand(WindowSizeChanged);
                }
                return windowSizeChangedCommand;
            }
        }
        private ICommand windowSizeChangedCommand;
        /// <summary>
        /// Redraws the current map's background and icons when the window size changes.
        /// </summary>
        private void WindowSizeChanged()
        {
            UpdateCanvasBackground();
        }
        #endregion

        #region 菜单命令
        /// <summary>
        /// 返回顶层地图命令
        /// </summary>
        public ICommand BackToTheTopCommand
        {
            get
            {
                if (backToTheTopCommand == null)
                {
                    backToTheTopCommand = new DelegateCommand(BackToTheTop);
                }
                return backToTheTopCommand;
            }
        }
        private ICommand backToTheTopCommand;
        /// <summary>
        /// Moves up one level to the parent of the open map and redraws; at a root map nothing
        /// changes.
        /// </summary>
        private void BackToTheTop()
        {
            if (CurrentMap.ParentMap != null)
            {
                CurrentMap = CurrentMap.ParentMap;
                UpdateCanvasBackground();
            }
        }
        #endregion
        
        #region 容器背景上下文菜单命令
        public ICommand CanvasContextMenuOpeningCommand
        {
            get
            {
                if (canvasContextMenuOpeningCommand == null)
                {
                    canvasContextMenuOpeningCommand = new DelegateCommand<List<object>>(CanvasContextMenuOpening);
                }
                return canvasContextMenuOpeningCommand;
            }
        }
        private ICommand canvasContextMenuOpeningCommand;
        /// <summary>
        /// Suppresses the canvas context menu when no map is open; otherwise shows the menu's
        /// second entry only when the open map has a parent to go back to.
        /// </summary>
        private void CanvasContextMenuOpening(List<object> parameters)
        {
            ContextMenuEventArgs e = parameters[1] as ContextMenuEventArgs;
            if (CurrentMap == null)
            {
                e.Handled = true;
                return;
            }
            else
            {
                MenuItem menuItemBackToTheTop = canvas.ContextMenu.Items[1] as MenuItem;
                if (CurrentMap.ParentMap == null)
                {
                    menuItemBackToTheTop.Visibility = Visibility.Collapsed;
                }
                else
                {
                    menuItemBackToTheTop.Visibility = Visibility.Visible;
                }
            }
        }
        #endregion

        #region 图片管理命令
        public ICommand OpenPictureManagementWindowCommand
        {
            get
            {
                if (openPictureManagementWindowCommand == null)
                {
                    openPictureManagementWindowCommand = new DelegateCommand(OpenPictureManagementWindow);
                }
                return openPictureManagementWindowCommand;
            }
        }
        private ICommand openPictureManagementWindowCommand;
        /// <summary>
        /// ShowDialog blocks until the window closes, so the reload below sees whatever pictures
        /// were changed there.
        /// </summary>
        private void OpenPictureManagementWindow()
        {
            PictureManagementView pictureManagementView = new PictureManagementView(LoginUser, Maps);
            pictureManagementView.ShowDialog();

            //当关闭图片管理后，重新刷新数据
            InitializeData();
        }
        #endregion

        #region BackgroundWorker
        /// <summary>
        /// 初始化地图环境执行搞事情
        /// </summary>
        private void GetDataBW_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread and builds the tree in three passes: channels and alarm
            // inputs are attached to loaded maps, maps are attached to their parent maps, then
            // maps whose image files are gone are removed.
            ObservableCollection<Map> maps = SQLiteDatabaseHelper.GetMaps(LoginUser.ID);                //从数据库中读取地图信息
            ObservableCollection<Map> mapsTwo = new ObservableCollection<Map>();
            Map lastMap = null;   //退出时所在地图
            foreach (Device devicesItem in Devices)
            {
                // A device without stored channels or alarm inputs has no list yet and is skipped.
                if (devicesItem.ChannelsAndAlarmInputs == null) continue;
                foreach (MapItem mapItem in devicesItem.ChannelsAndAlarmInputs)
                {
                    // After SetMapItemInfo, the item's ParentMap is used only for its ID; it is
                    // replaced by the matching instance from maps so that the tree shares one
                    // object per map.
                    SQLiteDatabaseHelper.SetMapItemInfo(mapItem);
                    if (mapItem.ParentMap != null)
                    {
                        foreach (Map mapsItem in maps)
                        {
                            if (mapItem.ParentMap.ID == mapsItem.ID)
                            {
                                mapsItem.MapItems.Add(mapItem);
                                mapItem.ParentMap = mapsItem;
                                mapItem.IsInMap = true;
                            }
                        }
                    }
                }
            }
            // Links each map to the map whose ID equals its ParentMap's ID; the ID check on the
            // two loop variables keeps a map from being added to itself.
            foreach (Map map2TreeItem in maps)
            {
                foreach (Map map2Item in maps)
                {
                    if (map2Item.ID != map2TreeItem.ID && map2Item.ParentMap != null && map2Item.ParentMap.ID == map2TreeItem.ID)
                    {
                        map2TreeItem.MapItems.Add(map2Item);
                        map2Item.ParentMap = map2TreeItem;
                        map2Item.IsInMap = true;
                    }
                }
            }
            // A map whose image file is gone is detached from its parent and deleted from the
            // database, and it is left out of the new Maps list.
            foreach (Map mapItem in maps)       //排除被删除的图片及其地图项
            {
                if (File.Exists(mapItem.Path) == false)
                {
                    if (mapItem.ParentMap != null)
                    {
                        mapItem.ParentMap.MapItems.Remove(mapItem);
                    }
                    SQLiteDatabaseHelper.DeleteMap(mapItem);
                }
                else
                {
                    mapsTwo.Add(mapItem);
                    // The root map is one that is placed but has no parent; if several qualify the
                    // last one in loaded order wins, and if none does the result stays null.
                    if (mapItem.IsInMap == true && mapItem.ParentMap == null)
                    {
                        lastMap = mapItem;
                    }
                }
            }
            Maps = mapsTwo;
            e.Result = lastMap;
        }

        /// <summary>
        /// 初始化地图环境完成搞事情
        /// </summary>
        private void GetDataBW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // With a root map, MapItems holds only that map and it is opened; without one the
            // canvas is left black and empty.
            Map lastMap = e.Result as Map;
            this.MapItems.Clear();
            if (lastMap != null)
            {
                this.MapItems.Add(lastMap as MapItem);
                CurrentMap = lastMap;
            }
            else
            {
                CurrentMap = null;
            }
            UpdateCanvasBackground();
        }

        /// <summary>
        /// 添加地图项时执行搞事情
        /// </summary>
        private void AddMapItemBW_DoWork(object sender, DoWorkEventArgs e)
        {
            // The item arrives with ParentMap and Coordinate already set by CanvasDrop; it is
            // stored and passed on unchanged as the result.
            MapItem mapItem = e.Argument as MapItem;
            SQLiteDatabaseHelper.AddMapItem(mapItem);
            e.Result = mapItem;
        }

        /// <summary>
        /// 添加地图项后完成搞事情
        /// </summary>
        private void AddMapItemBW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // With no map open only a map can have been dropped, since channel and alarm input
            // drops need an open map, so it becomes the root, is added to MapItems and opened.
            MapItem mapItem = e.Result as MapItem;
            if (CurrentMap == null)
            {
                mapItem.IsInMap = true;
                this.MapItems.Add(mapItem);
                CurrentMap = mapItem as Map;
                UpdateCanvasBackground();
                return;
            }
            // Otherwise the item joins its parent's children and the canvas is redrawn so the new
            // icon appears.
            mapItem.ParentMap.MapItems.Add(mapItem);
            mapItem.IsInMap = true;
            UpdateCanvasBackground();
        }

        /// <summary>
        /// 移拖动地图项改变位置时执行搞事情
        /// </summary>
        private void UpdateMapItemBW_DoWork(object sender, DoWorkEventArgs e)
        {
            MapItem mapItem = e.Argument as MapItem;
            SQLiteDatabaseHelper.UpdateMapItem(mapItem);
        }

        /// <summary>
        /// 拖动地图项改变位置后完成搞事情
        /// </summary>
        private void UpdateMapItemBW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Redraws so the icon shows at its saved coordinate.
            UpdateCanvasBackground();
        }

        /// <summary>
        /// 删除地图项时执行搞事情
        /// </summary>
        private void DeleteMapItemBW_DoWork(object sender, DoWorkEventArgs e)
        {
            MapItem mapItem = e.Argument as MapItem;
            // ClearMapItem serves both single deletion here and clearing the root map in
            // ClearMapBW_DoWork.
            SQLiteDatabaseHelper.ClearMapItem(mapItem);
            e.Result = mapItem;
        }

        /// <summary>
        /// 删除地图项后完成搞事情
        /// </summary>
        private void DeleteMapItemBW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A full reload rebuilds the tree from the database rather than patching the in-memory
            // state.
            InitializeData();
        }

        /// <summary>
        /// 清空地图执行搞事情
        /// </summary>
        private void ClearMapBW_DoWork(object sender, DoWorkEventArgs e)
        {
            // Only the first entry, the root map, is passed to the database; with an empty list
            // nothing is cleared.
            if (MapItems.Count > 0)
            {
                SQLiteDatabaseHelper.ClearMapItem(MapItems[0]);
            }
        }

        /// <summary>
        /// 清空地图完成后执行搞事情
        /// </summary>
        private void ClearMapBW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (MapItems.Count > 0)
            {
                // Channels and alarm inputs are objects held by Devices and are reused by the
                // reload, so their ParentMap, IsInMap and Coordinate are reset across the root's
                // subtree first.
                ClearMapItemInfo(MapItems[0]);
            }
            InitializeData();
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// 当前地图改变时，添加地图项
        /// </summary>
        /// <param name="mapItem">地图项对象(只能是地图、通道、报警输入其中一种)</param>
        protected virtual void AddMapItem(MapItem mapItem)
        {
            // Builds one icon for a child of the open map: a 30 by 30 image and a name label in a
            // StackPanel tagged with the item, placed at its Coordinate, with a click handler and
            // a Delete context menu.
            Channel channel = mapItem as Channel;
            AlarmInput alarmInput = mapItem as AlarmInput;
            Map map = mapItem as Map;
            string name = string.Empty;  //显示的名称
            string imgSrc = string.Empty;   //地图项图片的路径
            if (channel != null)
            {
                name = channel.Name;
                imgSrc = @"pack://application:,,,/SurveillanceSystem;component/Images/Channel.ico";
            }
            else if (alarmInput != null)
            {
                name = alarmInput.Name;
                imgSrc = @"pack://application:,,,/SurveillanceSystem;component/Images/Alarm.png";
            }
            else if (map != null)
            {
                name = map.Name;
                imgSrc = @"pack://application:,,,/SurveillanceSystem;component/Images/Map.png";
            }

            StackPanel stackPanel = new StackPanel();
            stackPanel.Tag = mapItem;

            Image image = new Image();
            image.Width = 30;
            image.Height = 30;

            // Channel and alarm input images are bound to Parent.IsConnected on the item, so their
            // converters choose the icon from the device's connection state; maps get a fixed
            // image.
            if (channel != null)
            {
                Binding bind = new Binding();   //图片的绑定
                bind.Source = mapItem;
                bind.Path = new PropertyPath("Parent.IsConnected");
                bind.Converter = new DeviceIsConnectedToChannelImageConverter();
                image.SetBinding(Image.SourceProperty, bind);
            }
            else if (alarmInput != null)
            {
                Binding bind = new Binding();   //图片的绑定
                bind.Source = mapItem;
                bind.Path = new PropertyPath("Parent.IsConnected");
                bind.Converter = new DeviceIsConnectedToAlarmInputImageConverter();
                image.SetBinding(Image.SourceProperty, bind);
            }
            else
            {
                BitmapImage bitmapImage = new BitmapImage(new Uri(imgSrc, UriKind.Absolute));
                image.Source = bitmapImage;
            }

            stackPanel.Children.Add(image);

            TextBlock textBlock = new TextBlock();
            textBlock.Foreground = Brushes.Black;
            textBlock.Background = Brushes.White;
            textBlock.Text = name;
            textBlock.HorizontalAlignment = HorizontalAlignment.Center;
            stackPanel.Children.Add(textBlock);

            // The handler reads the item back from the StackPanel's Tag, which is why the Tag is
            // set above.
            stackPanel.MouseLeftButtonDown += new MouseButtonEventHandler(MapItem_MouseLeftButtonDown);

            //上下文菜单
            ContextMenu contextMenu = new ContextMenu();
            contextMenu.Style = Application.Current.FindResource("ContextMenuStyle") as Style;  //样式
            MenuItem deleteItem = new MenuItem();
            deleteItem.Style = Application.Current.FindResource("MenuItemStyle") as Style;    //样式
            deleteItem.Header = (string)Application.Current.FindResource("String_Delete");
            // The delete menu carries the item as a one-element list, matching DeleteMapItem's
            // read of parameters[0].
            deleteItem.Command = DeleteMapItemCommand;
            List<object> deleteItemParameter = new List<object>();
            deleteItemParameter.Add(mapItem);
            deleteItem.CommandParameter = deleteItemParameter;
            contextMenu.Items.Add(deleteItem);
            stackPanel.ContextMenu = contextMenu;

            // Coordinate is the drop position in canvas coordinates, so the icon's top-left corner
            // sits where the pointer was released.
            Canvas.SetLeft(stackPanel, mapItem.Coordinate.X);
            Canvas.SetTop(stackPanel, mapItem.Coordinate.Y);
            canvas.Children.Add(stackPanel);
        }

        /// <summary>
        /// 当地图项进入或离开当前地图时更新地图容器背景
        /// </summary>
        private void UpdateCanvasBackground()
        {
            // Repaints the background and rebuilds all icons from CurrentMap.MapItems; clearing
            // the Canvas first keeps icons of a previously open map from remaining.
            if (CurrentMap != null)
            {
                // A missing image gives a black background and a message, but the icons are still
                // drawn.
                if (File.Exists(CurrentMap.Path) == false)
                {
                    CanvasBackground = Brushes.Black;
                    string toolTip = (string)Application.Current.FindResource("String_ThisPictureHasBeenDeletedPeriod");
                    MessageBox.Show(toolTip);
                }
                else if (File.Exists(CurrentMap.Path) == true)
                {
                    BitmapImage bitmap = new BitmapImage(new Uri(CurrentMap.Path, UriKind.Absolute));
                    CanvasBackground = new ImageBrush(bitmap);
                }
                this.canvas.Children.Clear();
                foreach (MapItem mapItem in CurrentMap.MapItems)
                {
                    AddMapItem(mapItem);
                }
            }
            else
            {
                // With no map open the canvas is left black and empty.
                CanvasBackground = Brushes.Black;
                this.canvas.Children.Clear();
            }
        }

        /// <summary>
        /// 清空地图项属性
        /// </summary>
        /// <param name="mapItem">地图项对象</param>
        private void ClearMapItemInfo(MapItem mapItem)
        {
            // Recursively resets an item and, for a map, every nested item, then empties the map's
            // child list; clearing after the loop keeps the collection unchanged while it is
            // enumerated.
            if (mapItem != null)
            {
                mapItem.ParentMap = null;
                mapItem.IsInMap = false;
                mapItem.Coordinate = new Point(0, 0);
                if (mapItem.Type == MapItemType.Map)
                {
                    Map map = mapItem as Map;
                    if (map.MapItems.Count > 0)
                    {
                        foreach (MapItem mapChildItem in map.MapItems)
                        {
                            ClearMapItemInfo(mapChildItem);
                        }
                        map.MapItems.Clear();
                    }
                }
            }
        }
        #endregion
    }
}
