/*
 * Backs the minimized unlock view: the constructor reads the name stored under LastLoginName in
 * the app config, loads that user through SQLiteDatabaseHelper to build the color scheme, and
 * keeps the logged-in user and the view. UnlockCommand hides the minimized view and opens the lock
 * window as a modal dialog, passing it the same user and view.
 */
using System.Windows.Input;

using SurveillanceSystem.Commands;
using SurveillanceSystem.Models;
using SurveillanceSystem.Views;
using SurveillanceSystem.Helper;

namespace SurveillanceSystem.ViewModels
{
    /// <summary>
    /// 解锁界面的视图模型
    /// </summary>
    public class UnlockViewModel : ViewModelBase
    {
        /// <summary>
        /// 登录的用户
        /// </summary>
        private User loginUser;

        /// <summary>
        /// 当前的配色方案
        /// </summary>
        private ApplicationColorPlan currColorPlan;

        /// <summary>
        /// 对应的视图(Minimized View)
        /// </summary>
        private UnlockView myView;
        #region Property Segment

        /// <summary>
        /// 登录的用户
        /// </summary>
        public User LoginUser
        {
            get
            {
                return loginUser;
            }
            set
            {
                loginUser = value;
            }
        }

        /// <summary>
        /// 当前的配色方案
        /// </summary>
        public ApplicationColorPlan CurrColorPlan
        {
            get
            {
                return currColorPlan;
            }
            set
            {
                currColorPlan = value;
                OnPropertyChanged("CurrColorPlan");
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// 解锁命令
        /// </summary>
        private ICommand unlockCommand;
        /// <summary>
        /// 解锁命令
        /// </summary>
        public ICommand UnlockCommand
        {
            get
            {
                // The command is created on first read and reused after that, so every binding
                // gets the same instance.
                if (unlockCommand == null)
                    unlockCommand = new DelegateCommand(Unlock);
                return unlockCommand;
            }
        }
        #endregion

        /// <summary>
        /// 构造器，构造UnlockView对应的ViewModel
        /// </summary>
        /// <param name="loginUser">登录的用户</param>
        /// <param name="view">对应的视图(Minimized View)</param>
        public UnlockViewModel(User loginUser, UnlockView view)
        {
            // The color scheme comes from the user saved as LastLoginName, not from the loginUser
            // argument.
            string username = (string)AppConfigHelper.GetValue("LastLoginName", typeof(string));
            //读取数据库中该用户的配置
            User dbUser = SQLiteDatabaseHelper.GetUser(username);

            // The FaceStyleEnum value is cast to int because ApplicationColorPlan is built from
            // the scheme number.
            CurrColorPlan = new ApplicationColorPlan((int)dbUser.FaceStyleNo);

            LoginUser = loginUser;
            myView = view;
        }
        /// <summary>
        /// 点击解锁命令之后产生的动作
        /// </summary>
        private void Unlock()
        {
            //隐藏Minimized View
            myView.Hide();

            LockWindowViewModel viewModel = new LockWindowViewModel(LoginUser, myView);
            LockWindowView lockView = new LockWindowView(viewModel);
            // ShowDialog blocks until the lock window closes, and Unlock does not show the
            // minimized view again afterwards.
            lockView.ShowDialog();
        }
    }
}
