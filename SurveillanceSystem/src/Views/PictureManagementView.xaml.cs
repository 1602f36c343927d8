/*
 * Code-behind for the picture management screen. The constructor loads the XAML and sets a new
 * PictureManagementViewModel, built from the logged-in user and the map collection, as
 * DataContext.
 */
using SurveillanceSystem.Models;
using SurveillanceSystem.ViewModels;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace SurveillanceSystem.Views
{
    /// <summary>
    /// PictureManagementView.xaml 的交互逻辑
    /// </summary>
    public partial class PictureManagementView : ViewBase
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="loginUser">登录用户</param>
        public PictureManagementView(User loginUser, ObservableCollection<Map> maps)
        {
            InitializeComponent();

            // Set after InitializeComponent, so bindings declared in the XAML resolve against this
            // view model.
            this.DataContext = new PictureManagementViewModel(
                                                                loginUser,
                                                                maps);
        }
    }
}
