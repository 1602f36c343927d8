/*
 * Runs the picture management window as a three-state machine (Normal, Add, Update) over a map
 * list that is shared with the caller. Add and Update are two-step commands: the first press
 * enters the state and prepares SelectedMap, either a fresh Map or a backup of the selected one,
 * and the second press validates name and path and writes to SQLite. Cancel discards a new map or
 * rolls the edited one back. Delete works only in Normal state and asks for confirmation first.
 * Because Maps is the caller's collection, every add and remove here is also seen by whoever else
 * holds it.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using SurveillanceSystem.Commands;
using SurveillanceSystem.Helper;
using SurveillanceSystem.Models;
using SurveillanceSystem.Types;

namespace SurveillanceSystem.ViewModels
{
    /// <summary>
    /// 图片管理窗口的视图模型：添加、修改(名称和图片)、删除地图
    /// </summary>
    public class PictureManagementViewModel : ViewModelBase
    {
        #region 私有字段
        /// <summary>
        /// 当前的配色方案
        /// </summary>
        private ApplicationColorPlan currColorPlan;

        /// <summary>
        /// 地图列表
        /// </summary>
        private ObservableCollection<Map> maps;

        /// <summary>
        /// 选中的地图
        /// </summary>
        private Map selectedMap;

        /// <summary>
        /// 添加、修改、正常状态
        /// </summary>
        private AddUpdateNormalState state;
        #endregion

        #region 公共属性
        /// <summary>
        /// 当前登录用户
        /// </summary>
        public User LoginUser { get; set; }

        /// <summary>
        /// 当前的配色方案
        /// </summary>
        public ApplicationColorPlan CurrColorPlan
        {
            get { return currColorPlan; }
            set
            {
                currColorPlan = value;
                OnPropertyChanged("CurrColorPlan");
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
                maps = value;
                OnPropertyChanged("Maps");
            }
        }

        /// <summary>
        /// 选中的地图
        /// </summary>
        public Map SelectedMap
        {
            get { return selectedMap; }
            set
            {
                selectedMap = value;
                OnPropertyChanged("SelectedMap");
            }
        }

        /// <summary>
        /// 添加、修改、正常状态
        /// </summary>
        public AddUpdateNormalState State
        {
            get { return state; }
            set
            {
                state = value;
                OnPropertyChanged("State");
            }
        }
        #endregion

        #region 命令
        private ICommand addMapCommand;
        public ICommand AddMapCommand
        {
            get
            {
                if (addMapCommand == null)
                {
                    addMapCommand = new DelegateCommand(AddMap);
                }
                return addMapCommand;
            }
        }

        private ICommand updateMapCommand;
        public ICommand UpdateMapCommand
        {
            get
            {
                if (updateMapCommand == null)
                {
                    updateMapCommand = new DelegateCommand(UpdateMap);
                }
                return updateMapCommand;
            }
        }

        private ICommand deleteMapCommand;
        public ICommand DeleteMapCommand
        {
            get
            {
                if (deleteMapCommand == null)
                {
                    deleteMapCommand = new DelegateCommand(DeleteMap);
                }
                return deleteMapCommand;
            }
        }

        private ICommand cancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                if (cancelCommand == null)
                {
                    cancelCommand = new DelegateCommand(Cancel);
                }
                return cancelCommand;
            }
        }

        /// <summary>
        /// 选择地图图片命令
        /// </summary>
        private ICommand browsePictureCommand;
        public ICommand BrowsePictureCommand
        {
            get
            {
                if (browsePictureCommand == null)
                {
                    browsePictureCommand = new DelegateCommand(BrowsePicture);
                }
                return browsePictureCommand;
            }
        }
        #endregion

        #region 构造器
        /// <summary>
        /// 构造器
        /// </summary>
        /// <param name="loginUser">当前登录用户</param>
        /// <param name="maps">地图配置的地图列表</param>
        public PictureManagementViewModel(User loginUser, ObservableCollection<Map> maps)
        {
            // The color plan comes from the user whose name was last stored as LastLoginName in
            // the app config, looked up again in SQLite, not from the loginUser argument.
            string userName = (string)AppConfigHelper.GetValue("LastLoginName", typeof(string));
            User user = SQLiteDatabaseHelper.GetUser(userName);
            CurrColorPlan = new ApplicationColorPlan((int)user.FaceStyleNo);

            LoginUser = loginUser;
            // The collection is kept as given, not copied, so the map configuration view sees the
            // same additions and removals.
            Maps = maps;
            SelectedMap = null;
            // Starting in Normal means the first press of Add or Update only enters editing and
            // does not save anything.
            State = AddUpdateNormalState.Normal;
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// 正常状态下进入添加状态，添加状态下保存新地图
        /// </summary>
        private void AddMap()
        {
            if (State == AddUpdateNormalState.Normal)
            {
                State = AddUpdateNormalState.Add;
                // A new, unsaved Map is built from -1, the login user's ID and two empty strings.
                // The bound inputs and BrowsePicture must fill it in before the second press can
                // pass CheckSelectedMap.
                SelectedMap = new Map(-1, LoginUser.ID, string.Empty, string.Empty);
                // Returning here stops the same press from going on to validate and save the empty
                // map.
                return;
            }

            // If validation fails the state stays Add, so the user can correct the fields and
            // press again.
            if (State == AddUpdateNormalState.Add && CheckSelectedMap())
            {
                // The row is written to the database first and only then shown in the shared list.
                SQLiteDatabaseHelper.AddMap(SelectedMap);
                Maps.Add(SelectedMap);
                // After a successful add the selection is cleared and the window goes back to
                // Normal, ready for the next operation.
                SelectedMap = null;
                State = AddUpdateNormalState.Normal;
            }
        }

        /// <summary>
        /// 正常状态下进入修改状态(先备份)，修改状态下保存
        /// </summary>
        private void UpdateMap()
        {
            // Without a selected map, the first press does nothing and the state stays Normal.
            if (State == AddUpdateNormalState.Normal && SelectedMap != null)
            {
                State = AddUpdateNormalState.Update;
                // The backup is taken before any field can change, which is what lets Cancel call
                // Rollback later.
                SelectedMap.Backup();
                return;
            }

            // A failed validation leaves the state at Update with the backup still held, so Cancel
            // can still restore it.
            if (State == AddUpdateNormalState.Update && CheckSelectedMap())
            {
                // Unlike an add, the saved map stays selected after the update.
                SQLiteDatabaseHelper.UpdateMap(SelectedMap);
                State = AddUpdateNormalState.Normal;
            }
        }

        private void DeleteMap()
        {
            // Deleting is refused while an add or update is pending, because the state must be
            // Normal.
            if (State == AddUpdateNormalState.Normal && SelectedMap != null)
            {
                string toolTip = (string)Application.Current.FindResource("String_SureToDeleteQuestionMark");
                string title = (string)Application.Current.FindResource("String_Tips");
                // The prompt and title texts come from application resources, so they follow the
                // current language dictionary.
                if (MessageBox.Show(toolTip, title, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    // Also removes the placements of the map and of what is placed on it.
                    SQLiteDatabaseHelper.DeleteMap(SelectedMap);
                    // The map leaves the shared list only after the database call, and the
                    // selection is cleared so that later commands do not act on a deleted map.
                    Maps.Remove(SelectedMap);
                    SelectedMap = null;
                }
            }
        }

        /// <summary>
        /// 取消添加或修改：修改时还原备份
        /// </summary>
        private void Cancel()
        {
            // A cancelled new map was never added to Maps, so dropping the reference is enough to
            // discard it.
            if (State == AddUpdateNormalState.Add)
            {
                SelectedMap = null;
            }
            else if (State == AddUpdateNormalState.Update)
            {
                // Rollback restores the values saved by Backup when Update began.
                SelectedMap.Rollback();
            }
            // Every branch ends in Normal, even when Cancel is pressed while already Normal.
            State = AddUpdateNormalState.Normal;
        }

        /// <summary>
        /// 选择地图图片
        /// </summary>
        private void BrowsePicture()
        {
            // The WinForms file dialog is used from WPF, and it shows only .jpg, .bmp and .png
            // files.
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.Filter = "Picture Files (*.jpg;*.bmp;*.png)|*.jpg;*.bmp;*.png";
            openFileDialog.CheckFileExists = true;
            openFileDialog.Multiselect = false;
            openFileDialog.RestoreDirectory = true;
            // If the dialog is cancelled, Path keeps its earlier value.
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The file name is absolute, as Map and the map views need it.
                SelectedMap.Path = openFileDialog.FileName;
            }
        }

        /// <summary>
        /// 名称和图片都不能为空
        /// </summary>
        private bool CheckSelectedMap()
        {
            // The name is checked before the path, so only the first missing field is reported per
            // press.
            if (string.IsNullOrEmpty(SelectedMap.Name))
            {
                MessageBox.Show((string)Application.Current.FindResource("String_NameCannotBeEmptyPeriod"));
                return false;
            }
            if (string.IsNullOrEmpty(SelectedMap.Path))
            {
                MessageBox.Show((string)Application.Current.FindResource("String_CannotBeEmpty"));
                return false;
            }
            return true;
        }
        #endregion
    }
}
