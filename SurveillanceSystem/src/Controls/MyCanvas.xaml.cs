/*
 * Keeps its own list of Visual objects and reports them to WPF as the canvas's visual children by
 * overriding VisualChildrenCount and GetVisualChild, so visuals added with AddVisual are rendered
 * from that list instead of from the base Children. AddVisual, DeleteVisual and ClearVisuals keep
 * the list, the visual tree and the logical tree in step.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SurveillanceSystem.Controls
{
    /// <summary>
    /// 自定义的canvas, 支持可视化
    /// 用于截图时的指定区域显示
    /// </summary>
    public partial class MyCanvas : Canvas
    {
        private List<Visual> visuals = new List<Visual>(); //用来保存渲染图形

        public MyCanvas()
        {
            InitializeComponent();
        }
        //重写父类的成员
        protected override int VisualChildrenCount
        {
            get
            {
                return visuals.Count;
            }
        }

        //重写父类的成员
        protected override Visual GetVisualChild(int index)
        {
            return visuals[index];
        }

        public void AddVisual(Visual visual)
        {
            visuals.Add(visual);
            AddVisualChild(visual);
            AddLogicalChild(visual);
        }

        public void DeleteVisual(Visual visual)
        {
            visuals.Remove(visual);
            RemoveVisualChild(visual);
            RemoveLogicalChild(visual);
        }

        public void ClearVisuals()
        {
            foreach (Visual visual in visuals)
            {
                RemoveVisualChild(visual);
                RemoveLogicalChild(visual);
            }
            // The list is cleared only after the loop, because changing a List while foreach walks
            // it throws.
            visuals.Clear();
        }
    }
}
