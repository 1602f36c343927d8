/*
 * Reuses the map configuration view model's drawing and navigation but turns the map into a
 * view-only live map. Items lose their context menu, and only a double click does anything. A
 * double-clicked channel goes to the main window's play/stop command, and any other item goes to
 * the base handler. The constructor copies the map background to the thumbnail canvas and listens
 * to its own PropertyChanged so that later background changes reach the thumbnail too.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SurveillanceSystem.Models;

namespace SurveillanceSystem.ViewModels
{
    /// <summary>
    /// 电子地图(实时地图)的视图模型。地图容器命令和地图的绘制与地图配置相同，继承自MapConfigViewModel；
    /// 地图项只能查看，不能移动或删除，双击通道在主播放框中播放。
    /// </summary>
    public class MapViewModel : MapConfigViewModel
    {
        #region 私有字段
        /// <summary>
        /// 地图容器【Canvas】
        /// </summary>
        private Canvas canvas;

        /// <summary>
        /// 缩略图容器【Canvas】
        /// </summary>
        private Canvas thumbnailCanvas;

        /// <summary>
        /// 主窗口的主播放框
        /// </summary>
        private MainPlayViewModel mainPlayViewModel;
        #endregion

        #region 构造器
        /// <summary>
        /// 构造器
        /// </summary>
        /// <param name="devices">设备列表</param>
        /// <param name="loginUser">当前登录用户</param>
        /// <param name="mainPlayViewModel">主窗口的主播放框</param>
        /// <param name="canvas">地图容器【Canvas】</param>
        /// <param name="thumbnailCanvas">缩略图容器【Canvas】</param>
        public MapViewModel(ObservableCollection<Device> devices, User loginUser, MainPlayViewModel mainPlayViewModel, Canvas canvas, Canvas thumbnailCanvas)
            : base(devices, loginUser, canvas)
        {
            this.canvas = canvas;
            this.thumbnailCanvas = thumbnailCanvas;
            this.mainPlayViewModel = mainPlayViewModel;
            // The thumbnail follows the map picture each time the base view model redraws the
            // canvas background.
            this.thumbnailCanvas.Background = CanvasBackground;
            // The handler only reacts to the name "CanvasBackground", so the thumbnail keeps up
            // only as long as the base class raises change notification under exactly that name.
            this.PropertyChanged += new PropertyChangedEventHandler(MapViewModel_PropertyChanged);
        }
        #endregion

        #region 地图项
        /// <summary>
        /// 添加地图项：实时地图中的地图项没有删除菜单
        /// </summary>
        /// <param name="mapItem">地图项对象(只能是地图、通道、报警输入其中一种)</param>
        protected override void AddMapItem(MapItem mapItem)
        {
            base.AddMapItem(mapItem);
            // The base method adds the item's StackPanel last.
            StackPanel stackPanel = canvas.Children[canvas.Children.Count - 1] as StackPanel;
            // With the menu set to null, a right click on a live-map item shows nothing, so items
            // cannot be deleted from here.
            stackPanel.ContextMenu = null;
        }

        /// <summary>
        /// 地图项只响应双击：双击地图进入该地图，双击通道在主播放框的选中画面中播放
        /// </summary>
        protected override void MapItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            StackPanel stackPanel = sender as StackPanel;
            Channel channel = stackPanel.Tag as Channel;
            // Single clicks are swallowed here and never reach the base handler, so whatever the
            // base does on a single press does not happen on the live map.
            if (e.ClickCount == 2)
            {
                // A Channel in the StackPanel's Tag marks a channel item. Maps and alarm inputs
                // carry something else and fall through to the base double-click handling.
                if (channel != null)
                {
                    PlayChannel(channel);
                }
                else
                {
                    base.MapItem_MouseLeftButtonDown(sender, e);
                }
            }
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// 播放通道：与主窗口设备树的“播放/停止”菜单相同，播放到主播放框的选中画面，已在播放则停止
        /// </summary>
        /// <param name="channel">通道</param>
        private void PlayChannel(Channel channel)
        {
            // The main view model is found through the window that hosts the main play frame, so
            // this only works while that frame sits in a window whose DataContext is a
            // MainViewModel.
            MainViewModel mainViewModel = Window.GetWindow(mainPlayViewModel.MainPlayFrame).DataContext as MainViewModel;
            // The command expects a List<object> with the channel at index 0, the same shape the
            // device tree menu passes, so it plays into the selected frame or stops it if it is
            // already playing.
            List<object> parameters = new List<object>();
            parameters.Add(channel);
            mainViewModel.PlayOrStopPlayChannelTreeViewItemCommand.Execute(parameters);
        }

        /// <summary>
        /// 地图容器背景改变时更新缩略图
        /// </summary>
        private void MapViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The property name is compared as a string, so renaming the base property without
            // changing this literal would leave the thumbnail frozen on its first picture.
            if (e.PropertyName == "CanvasBackground")
            {
                thumbnailCanvas.Background = CanvasBackground;
            }
        }
        #endregion
    }
}
