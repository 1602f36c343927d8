/*
 * Prepares a single-view play window. It picks the color plan of the last logged-in user and
 * switches the window's main play frame to style A through that frame's view model. The frame must
 * already have its MainPlayViewModel as DataContext when this constructor runs.
 */
using SurveillanceSystem.Controls;
using SurveillanceSystem.Helper;
using SurveillanceSystem.Models;
namespace SurveillanceSystem.ViewModels
{
    /// <summary>
    /// 单画面播放窗口的视图模型
    /// </summary>
    public class SinglePlayViewModel : ViewModelBase
    {
        #region 属性定义
        private ApplicationColorPlan currColorPlan;
        /// <summary>
        /// 当前的配色方案
        /// </summary>
        public ApplicationColorPlan CurrColorPlan
        {
            get { return this.currColorPlan; }
            set { this.currColorPlan = value; OnPropertyChanged("CurrColorPlan"); }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数：主播放框只显示一个画面
        /// </summary>
        /// <param name="mainPlayFrame">窗口中的主播放框</param>
        public SinglePlayViewModel(MainPlayFrame mainPlayFrame)
        {
            string userName = (string)AppConfigHelper.GetValue("LastLoginName", typeof(string));
            User user = SQLiteDatabaseHelper.GetUser(userName);
            this.CurrColorPlan = new ApplicationColorPlan((int)user.FaceStyleNo);

            // The view model is taken from the frame's DataContext, so the frame has to be set up
            // before this view model is created.
            MainPlayViewModel mainPlayViewModel = mainPlayFrame.DataContext as MainPlayViewModel;
            // The style command is run with a null parameter, once, at construction time.
            mainPlayViewModel.ChangeStyleToACommand.Execute(null);
        }
        #endregion
    }
}
