/*
 * Code-behind for a view that builds its markup-defined content and then takes the data context
 * handed in by whoever creates it.
 */
namespace SurveillanceSystem.Views {
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    
    
    /// <summary>
    /// DeviceManagerView
    /// </summary>
    public partial class DeviceManagerView : ViewBase {

        #region Constructors (1) 

        /// <summary>
        /// 构造函数
        /// </summary>
        public DeviceManagerView(object dataContext) {
            this.InitializeComponent();

            // Bindings in the markup resolve against whatever object the caller passes in.
            this.DataContext = dataContext;
        }

        #endregion Constructors 
    }
}
