/*
 * Backs the system settings window: it loads each setting from the application configuration, the
 * last logged-in user's database record and the Windows Run registry key, exposes them as bindable
 * properties, and writes them back. The setters for the simple operation mode and polling settings
 * write their value to configuration on every assignment, so the loads done in the constructor
 * also write the same values back. Language, start with Windows and face style are applied only by
 * UpdateOptionBW_DoWork, which a background worker runs after OK or after a successful folder
 * browse. OK and Cancel expect a list whose first item is the window to close.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using SurveillanceSystem.Commands;
using SurveillanceSystem.Helper;
using SurveillanceSystem.Models;
using SurveillanceSystem.Types;
using System;
using System.IO;

namespace SurveillanceSystem.ViewModels
{
    /// <summary>
    /// 系统设置集合类的ViewModel对象
    /// </summary>
    public class OptionViewModel : ViewModelBase
    {
        #region 成员变量
        #region 内部定义
        //选择了简易操作模式
        bool isNotUseSimplyOperateMode;
        /// <summary>
        /// Mirrors the SetSimplyOperateMode configuration key; the constructor sets
        /// isNotUseSimplyOperateMode above to its negation, and nothing else links the two.
        /// </summary>
        bool isUseSimplyOperateMode;
        //简易操作在广域网下的服务器设定
        string setNatServer;
        /// <summary>
        /// These six simple-mode network fields map one to one onto configuration keys and are kept
        /// as strings, ports included, with no parsing or checking in this class.
        /// </summary>
        string setNatServerPort;
        string setNatDvrPort;
        string setNatUserName;
        string setNatUserPassword;
        string setRepeatNatUserPassword;

        bool isAutoRun;

        /// <summary>
        /// Holds a language display name taken from the resources, not a culture code;
        /// UpdateOptionBW_DoWork maps it back to the code.
        /// </summary>
        string selectedLanguage;
        /// <summary>
        /// Only the property writes this field; the constructor decides on the extra language by
        /// reading the IsAddPtLanguage configuration key directly.
        /// </summary>
        bool isAddPtLanguage;
        /// <summary>
        /// Stored in configuration as the enum's integer value, not its name.
        /// </summary>
        NewDefinePollingAlarmType defPollingAlarm;
        NewDefinePollingAlarmType defPollingAlarm2;
        int defPollingRefreshRate;
        int setPollingRateTimeMinite;
        bool isSetAutoPollingFunction;
        /// <summary>
        /// Not read from configuration; the constructor takes it from MyOption.SetFaceStyle and
        /// UpdateOptionBW_DoWork saves its number to the database.
        /// </summary>
        FaceStyleEnum selectedFaceStyle;
        System.Windows.Media.Color selectedFaceColor;
        //当前的配色方案
        ApplicationColorPlan currColorPlan;

        //显示皮肤图片的名称
        string productImagePath;
        #endregion
        #endregion

        #region 属性
        //语言的集合
        public ObservableCollection<string> Languages { get; set; }
        //Option的成员变量
        public Option MyOption { get; set; }
        //皮肤风格的集合
        public ObservableCollection<string> FaceStyles { get; set; }
        //报警弹出窗口所显示的选择框集合
        public ObservableCollection<string> AlarmDispOne { get; set; }
        public ObservableCollection<string> AlarmDispTwo { get; set; }
        /// <summary>
        /// Setting this changes neither IsUseSimplyOperateMode nor the configuration; only the
        /// constructor derives it, as the negation of that flag.
        /// </summary>
        public bool IsNotUseSimplyOperateMode
        {
            get { return this.isNotUseSimplyOperateMode; }
            set
            {
                this.isNotUseSimplyOperateMode = value;
                OnPropertyChanged("IsNotUseSimplyOperateMode");
            }
        }
        /// <summary>
        /// The flag is written as bool.ToString() text, "True" or "False", which the constructor
        /// reads back through GetValue with typeof(bool).
        /// </summary>
        public bool IsUseSimplyOperateMode
        {
            get { return this.isUseSimplyOperateMode; }
            set
            {
                this.isUseSimplyOperateMode = value;
                //将这个参数设定到App.Config文件中去
                AppConfigHelper.SetValue("SetSimplyOperateMode", IsUseSimplyOperateMode.ToString());
                OnPropertyChanged("IsUseSimplyOperateMode");
            }
        }

        /// <summary>
        /// Each simple-mode setter saves on every assignment, so a value typed into the window is
        /// already stored even if the user then chooses Cancel.
        /// </summary>
        public string SetNatServer
        {
            get { return this.setNatServer; }
            set
            {
                this.setNatServer = value;
                AppConfigHelper.SetValue("SetSimplyServerAddress", SetNatServer);
                OnPropertyChanged("SetNatServer");
            }
        }

        /// <summary>
        /// The port is kept and saved exactly as the text entered; no numeric range is checked
        /// here.
        /// </summary>
        public string SetNatServerPort
        {
            get { return this.setNatServerPort; }
            set {
                this.setNatServerPort = value;
                AppConfigHelper.SetValue("SetSimplyServerPort", SetNatServerPort);
                OnPropertyChanged("SetNatServerPort");
            }
        }
        public string SetNatDvrPort
        {
            get { return this.setNatDvrPort; }
            set {
                this.setNatDvrPort = value;
                AppConfigHelper.SetValue("SetSimplyDvrPort", SetNatDvrPort);
                OnPropertyChanged("SetNatDvrPort");
            }
        }
        public string SetNatUserName
        {
            get { return this.setNatUserName; }
            set
            {
                this.setNatUserName = value;
                AppConfigHelper.SetValue("SetSimplyUserName", SetNatUserName);
                OnPropertyChanged("SetNatUserName");
            }
        }
        /// <summary>
        /// Saved under its own key as given; nothing in this class compares it with the repeated
        /// password.
        /// </summary>
        public string SetNatUserPassword
        {
            get { return this.setNatUserPassword; }
            set
            {
                this.setNatUserPassword = value;
                AppConfigHelper.SetValue("SetSimplyUserPassword", SetNatUserPassword);
                OnPropertyChanged("SetNatUserPassword");
            }
        }
        public string SetRepeatNatUserPassword
        {
            get { return this.setRepeatNatUserPassword; }
            set
            {
                this.setRepeatNatUserPassword = value;
                AppConfigHelper.SetValue("SetSimplyRepeatPassword", SetRepeatNatUserPassword);
                OnPropertyChanged("SetRepeatNatUserPassword");
            }
        }
        /// <summary>
        /// Only updates the field; the Run registry entry is written later by
        /// UpdateOptionBW_DoWork.
        /// </summary>
        public bool IsAutoRun
        {
            get { return this.isAutoRun; }
            set
            {
                this.isAutoRun = value;
                OnPropertyChanged("IsAutoRun");
            }
        }
        /// <summary>
        /// Only updates the field; the Language configuration key is written later by
        /// UpdateOptionBW_DoWork.
        /// </summary>
        public string SelectedLanguage
        {
            get { return this.selectedLanguage; }
            set
            {
                this.selectedLanguage = value;
                OnPropertyChanged("SelectedLanguage");
            }
        }
        public bool IsAddPtLanguage
        {
            get { return this.isAddPtLanguage; }
            set
            {
                this.isAddPtLanguage = value;
                OnPropertyChanged("IsAddPtLanguage");
            }
        }

        public NewDefinePollingAlarmType DefPollingAlarmOne
        {
            get { return this.defPollingAlarm; }
            set
            {
                this.defPollingAlarm = value;

                // Example: a value whose underlying number is 2 is stored as the text "2", and the
                // constructor casts the int read back to the enum.
                int num = (int)this.DefPollingAlarmOne;
                AppConfigHelper.SetValue("DefDispPollingAlarmOne", num.ToString());

                OnPropertyChanged("DefPollingAlarmOne");
            }
        }
        public NewDefinePollingAlarmType DefPollingAlarmTwo
        {
            get { return this.defPollingAlarm2; }
            set
            {
                this.defPollingAlarm2 = value;

                // Same storage as DefPollingAlarmOne, under its own key, so the two choices are
                // saved independently.
                int num = (int)this.DefPollingAlarmTwo;
                AppConfigHelper.SetValue("DefDispPollingAlarmTwo", num.ToString());

                OnPropertyChanged("DefPollingAlarmTwo");
            }
        }
        public int DefPollingRefreshRate
        {
            get { return this.defPollingRefreshRate; }
            set
            {
                this.defPollingRefreshRate = value;
                // Saved as decimal text with no range check, so zero or a negative number is
                // stored as given.
                int num = this.DefPollingRefreshRate;
                AppConfigHelper.SetValue("PollingInfoRefreshRate", num.ToString());
                OnPropertyChanged("DefPollingRefreshRate");
            }
        }
        public int SetPollingRateTimeMinite
        {
            get { return this.setPollingRateTimeMinite; }
            set
            {
                this.setPollingRateTimeMinite = value;
                // Like the refresh rate, any integer is written to configuration unchanged.
                int num = this.SetPollingRateTimeMinite;
                AppConfigHelper.SetValue("SetPollingRateTimeMinite", num.ToString());
                OnPropertyChanged("SetPollingRateTimeMinite");
            }
        }
        public bool IsSetAutoPollingFunction
        {
            get { return this.isSetAutoPollingFunction; }
            set
            {
                this.isSetAutoPollingFunction = value;
                // Written as "True" or "False" and read back in the constructor with typeof(bool).
                bool flag = this.IsSetAutoPollingFunction;
                AppConfigHelper.SetValue("IsSetAutoPollingFunction", flag.ToString());
                OnPropertyChanged("IsSetAutoPollingFunction");
            }
        }
        //皮肤风格
        public FaceStyleEnum SelectedFaceStyle
        {
            get { return this.selectedFaceStyle; }
            set
            {
                this.selectedFaceStyle = value;
                //修改显示的皮肤图片
                if (this.SelectedFaceStyle == FaceStyleEnum.SELECT_FACESTYLE_BLUE)
                {
                    this.ProductImagePath = "Blue.png";
                }
                else
                {
                    this.ProductImagePath = "Yellow.png";
                }
                // ProductImagePath has already raised its own change notification before this one.
                OnPropertyChanged("SelectedFaceStyle");
            }
        }
        //窗体的背景颜色
        public System.Windows.Media.Color SelectedFaceColor
        {
            get { return this.selectedFaceColor; }
            set
            {
                this.selectedFaceColor = value;
                OnPropertyChanged("SelectedFaceColor");
            }
        }
        //当前的配色方案
        public ApplicationColorPlan CurrColorPlan
        {
            get { return this.currColorPlan; }
            set
            {
                // Set once in the constructor from the last user's stored face style number.
                this.currColorPlan = value;
                OnPropertyChanged("CurrColorPlan");
            }
        }
        //产品图片的显示
        public string ProductImagePath
        {
            get { return this.productImagePath; }
            set
            {
                this.productImagePath = value;
                OnPropertyChanged("ProductImagePath");
            }
        }
        #endregion

        #region 命令
        ICommand okCommand;
        /// <summary>
        /// Created on first access and reused afterwards; the view must pass a List&lt;object&gt;
        /// with the window as the first item.
        /// </summary>
        public ICommand OKCommand
        {
            get
            {
                if (this.okCommand == null)
                {
                    this.okCommand = new DelegateCommand<List<object>>(OK);
                }
                return this.okCommand;
            }
        }
        ICommand cancelCommand;
        /// <summary>
        /// Same lazy creation and parameter shape as OKCommand.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                if (this.cancelCommand == null)
                {
                    this.cancelCommand = new DelegateCommand<List<object>>(Cancel);
                }
                return this.cancelCommand;
            }
        }
        ICommand browsePictureSavedPathCommand;
        /// <summary>
        /// Parameterless; it changes MyOption.PictureSavedPath and saves straight away, apart from
        /// OK.
        /// </summary>
        public ICommand BrowsePictureSavedPathCommand
        {
            get
            {
                if (this.browsePictureSavedPathCommand == null)
                {
                    this.browsePictureSavedPathCommand = new DelegateCommand(BrowsePictureSavedPath);
                }
                return this.browsePictureSavedPathCommand;
            }
        }
        ICommand browseVideoSavedPathCommand;
        /// <summary>
        /// Same flow as the picture path command, for MyOption.VideoSavedPath.
        /// </summary>
        public ICommand BrowseVideoSavedPathCommand
        {
            get
            {
                if (this.browseVideoSavedPathCommand == null)
                {
                    this.browseVideoSavedPathCommand = new DelegateCommand(BrowseVideoSavedPath);
                }
                return this.browseVideoSavedPathCommand;
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 设定VIEWMODELBASE元类，这个参数就是从WINDOW窗口传递过来的参数
        /// </summary>
        public OptionViewModel(Option option)
        {
            // Must come first: SelectedFaceStyle below and both browse commands read MyOption.
            MyOption = option;

            #region 初始化集合
            #region 融合报警显示模式1
            // Each of these assignments goes through its property setter, so the value just read
            // is written back to the same key.
            this.DefPollingAlarmOne = (NewDefinePollingAlarmType)AppConfigHelper.GetValue("DefDispPollingAlarmOne", typeof(int));
            #endregion

            #region 融合报警显示模式2
            this.DefPollingAlarmTwo = (NewDefinePollingAlarmType)AppConfigHelper.GetValue("DefDispPollingAlarmTwo", typeof(int));
            #endregion

            this.DefPollingRefreshRate = (int)AppConfigHelper.GetValue("PollingInfoRefreshRate", typeof(int));
            this.SetPollingRateTimeMinite = (int)AppConfigHelper.GetValue("SetPollingRateTimeMinite", typeof(int));
            this.IsSetAutoPollingFunction = (bool)AppConfigHelper.GetValue("IsSetAutoPollingFunction", typeof(bool));

            // Only this flag is read from configuration; IsNotUseSimplyOperateMode is derived from
            // it once the server fields are loaded.
            this.IsUseSimplyOperateMode = (bool)AppConfigHelper.GetValue("SetSimplyOperateMode", typeof(bool));


            this.SetNatServer = (string)AppConfigHelper.GetValue("SetSimplyServerAddress", typeof(string));
            this.SetNatServerPort = (string)AppConfigHelper.GetValue("SetSimplyServerPort", typeof(string));
            this.SetNatDvrPort = (string)AppConfigHelper.GetValue("SetSimplyDvrPort", typeof(string));
            this.SetNatUserName = (string)AppConfigHelper.GetValue("SetSimplyUserName", typeof(string));
            this.SetNatUserPassword = (string)AppConfigHelper.GetValue("SetSimplyUserPassword", typeof(string));
            this.SetRepeatNatUserPassword = (string)AppConfigHelper.GetValue("SetSimplyRepeatPassword", typeof(string));
            //初始化模式选择
            IsNotUseSimplyOperateMode = !IsUseSimplyOperateMode;

            //获取皮肤的颜色
            string lastName=(string)AppConfigHelper.GetValue("LastLoginName", typeof(string));
            // The colour plan follows the face style number saved with the last user who logged
            // in, found by the name kept in configuration.
            User user = SQLiteDatabaseHelper.GetUser(lastName);
            this.CurrColorPlan = new ApplicationColorPlan((int)user.FaceStyleNo);
            #endregion

            #region 初始化选择的实例

            #region 1.初始化界面使用的语言集合
            // Entries are resource strings, so they show in the current UI language; their text
            // must match the comparisons in UpdateOptionBW_DoWork for a choice to be saved.
            Languages = new ObservableCollection<string>();
            Languages.Add((string)Application.Current.FindResource("String_zhHans"));
            Languages.Add((string)Application.Current.FindResource("String_enUS"));
            // Portuguese is offered only when the IsAddPtLanguage configuration key is true,
            // giving two or three entries.
            if ((bool)AppConfigHelper.GetValue("IsAddPtLanguage", typeof(bool)) == true)
            {
                Languages.Add((string)Application.Current.FindResource("String_Pt"));
            }
            #endregion

            #region 2.初始化皮肤风格集合
            // Blue is listed first and yellow second, the order the selection controls show.
            FaceStyles = new ObservableCollection<string>();
            FaceStyles.Add((string)Application.Current.FindResource("String_FaceColorStyleSeclect_Blue"));
            FaceStyles.Add((string)Application.Current.FindResource("String_FaceColorStyleSeclect_Yellow"));
            //刚好是对应于两套不同的selection控件的ItemSource内容

            this.SelectedFaceStyle = (FaceStyleEnum)this.MyOption.SetFaceStyle;
            #endregion

            #region 3.报警弹出窗口所显示的选择框集合
            // Both lists hold the same four alarm kinds in the same order; the choices themselves
            // are kept as enum numbers in DefPollingAlarmOne and DefPollingAlarmTwo.
            AlarmDispOne = new ObservableCollection<string>();
            AlarmDispOne.Add((string)Application.Current.FindResource("String_VideoLoss"));
            AlarmDispOne.Add((string)Application.Current.FindResource("String_VideoShading"));
            AlarmDispOne.Add((string)Application.Current.FindResource("String_DynamicDetection"));
            AlarmDispOne.Add((string)Application.Current.FindResource("String_OutsideAlarm"));

            AlarmDispTwo = new ObservableCollection<string>();
            AlarmDispTwo.Add((string)Application.Current.FindResource("String_VideoLoss"));
            AlarmDispTwo.Add((string)Application.Current.FindResource("String_VideoShading"));
            AlarmDispTwo.Add((string)Application.Current.FindResource("String_DynamicDetection"));
            AlarmDispTwo.Add((string)Application.Current.FindResource("String_OutsideAlarm"));
            #endregion
            #endregion

            #region 初始化界面显示的列表值
            // The current thread culture picks the shown entry; a culture such as zh-CN matches
            // none of the cases and leaves SelectedLanguage null.
            string tempCondition = System.Threading.Thread.CurrentThread.CurrentCulture.Name;
            switch (tempCondition)
            {
                case "zh-Hans":
                    SelectedLanguage = (string)Application.Current.FindResource("String_zhHans");
                    break;
                case "en-US":
                    SelectedLanguage = (string)Application.Current.FindResource("String_enUS");
                    break;
                case "pt":
                    SelectedLanguage = (string)Application.Current.FindResource("String_Pt");
                    break;
            }

            // Start with Windows is read from the machine-wide Run key; CreateSubKey opens that
            // key, creating it if it does not exist.
            RegistryKey localKey32 = Registry.LocalMachine;
            RegistryKey key = localKey32.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run");
            try
            {
                object name = key.GetValue("TALDAREN");
                // Start with Windows counts as on whenever a "TALDAREN" value exists, whatever path it
                // holds.
                if (name == null)
                {
                    IsAutoRun = false;
                }
                else
                {
                    IsAutoRun = true;
                }
                key.Close();
                localKey32.Close();
            }
            catch (Exception ex)
            {
                // If reading fails the message is shown and IsAutoRun keeps its default of false.
                MessageBox.Show(ex.Message);
            }
            #endregion
        }

        /// <summary>
        /// 确定各种设置参数
        /// </summary>
        /// <param name="parameters"></param>
        private void OK(List<Object> parameters)
        {
            // A first item that is not a Window gives null here, and target.Close() then throws.
            Window target = parameters[0] as Window;

            // RunWorkerAsync returns at once, so the window closes and the notice appears while
            // the save may still be under way.
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(UpdateOptionBW_DoWork);
            bw.RunWorkerAsync();

            target.Close();
            // Tells the user that the saved settings apply only after the program restarts.
            MessageBox.Show((string)Application.Current.FindResource("String_TakeEffectAfterRestartingTheSoftwarePeriod"));
        }

        /// <summary>
        /// 取消运行
        /// </summary>
        /// <param name="parameters"></param>
        private void Cancel(List<Object> parameters)
        {
            // Closes without further saving; settings whose setters write configuration were
            // stored when they were changed.
            Window target = parameters[0] as Window;
            target.Close();
        }

        /// <summary>
        /// 弹出系统设置中的图片文件夹设置
        /// </summary>
        private void BrowsePictureSavedPath()
        {
            // The Windows Forms folder dialog is used from WPF here.
            System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();
            fbd.ShowNewFolderButton = true;
            fbd.SelectedPath = MyOption.PictureSavedPath;
            // The current path is created if missing so the dialog can open on it; the folder
            // remains even if the dialog is then cancelled.
            if (!Directory.Exists(fbd.SelectedPath))
            {
                Directory.CreateDirectory(fbd.SelectedPath);
            }

            // Only on OK is the path kept; the save reruns the whole of UpdateOptionBW_DoWork, so
            // language, start with Windows and face style are saved too.
            if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                MyOption.PictureSavedPath = fbd.SelectedPath;

                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += new DoWorkEventHandler(UpdateOptionBW_DoWork);
                bw.RunWorkerAsync();
            }
        }

        /// <summary>
        /// 弹出系统设置中的视频文件夹设置
        /// </summary>
        private void BrowseVideoSavedPath()
        {
            // Same steps as BrowsePictureSavedPath, working on MyOption.VideoSavedPath.
            System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();
            fbd.ShowNewFolderButton = true;
            fbd.SelectedPath = MyOption.VideoSavedPath;
            if (!Directory.Exists(fbd.SelectedPath))
            {
                Directory.CreateDirectory(fbd.SelectedPath);
            }

            if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                MyOption.VideoSavedPath = fbd.SelectedPath;

                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += new DoWorkEventHandler(UpdateOptionBW_DoWork);
                bw.RunWorkerAsync();
            }
        }

        /// <summary>
        /// 根据设定设置系统的各个方面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdateOptionBW_DoWork(object sender, DoWorkEventArgs e)
        {
            //更改系统的显示语言
            string language = string.Empty;
            // The display name is compared with the same resource strings the constructor listed;
            // for example, if it equals the String_enUS text, "en-US" is stored. If nothing
            // matches, or it is null, language keeps its empty initial value and that is written.
            if (SelectedLanguage == (string)Application.Current.FindResource("String_zhHans"))
            {
                language = "zh-Hans";
            }
            else if (SelectedLanguage == (string)Application.Current.FindResource("String_enUS"))
            {
                language = "en-US";
            }
            else if (SelectedLanguage == (string)Application.Current.FindResource("String_Pt"))
            {
                language = "pt";
            }
            AppConfigHelper.SetValue("Language", language);

            //更改系统自动运行方式
            RegistryKey localKey32 = Registry.LocalMachine;
            // The Run key lives under HKEY_LOCAL_MACHINE, where Windows normally lets only
            // administrators write; a failure in the block below is shown in a message box.
            RegistryKey key = localKey32.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run");
            try
            {
                // Turning the option on rewrites the "TALDAREN" value each time, and turning it off
                // removes the value only if it is there.
                if (IsAutoRun)
                {
                    // The start path is built from the application's base directory, so it points at
                    // the executable whatever the working directory is.
                    string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SurveillanceSystem.exe");
                    key.SetValue("TALDAREN", path);
                }
                else
                {
                    object name = key.GetValue("TALDAREN");
                    if (name != null)
                    {
                        // DeleteValue is reached only after the value has been found, since it
                        // throws when the value is missing.
                        key.DeleteValue("TALDAREN");
                    }
                }
                key.Close();
                localKey32.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            // MyOption, which carries any folder just chosen, is passed to both database calls
            // along with the face style as its enum number.
            SQLiteDatabaseHelper.UpdateOption(MyOption, (int)SelectedFaceStyle);
            SQLiteDatabaseHelper.UpdateUserFaceStyle(MyOption, (int)SelectedFaceStyle);
        }
        #endregion
    }
}
