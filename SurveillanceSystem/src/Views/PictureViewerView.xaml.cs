/*
 * Code-behind for the picture viewer window, which takes any object as its data context, so the
 * XAML bindings decide what that object must expose.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SurveillanceSystem.Views
{
    /// <summary>
    /// PictureViewerView.xaml 的交互逻辑
    /// </summary>
    public partial class PictureViewerView : ViewBase
    {
        #region 构造函数
        public PictureViewerView(Object dataContext)
        {
            this.InitializeComponent();
            this.DataContext = dataContext;
        }
        #endregion
    }
}
