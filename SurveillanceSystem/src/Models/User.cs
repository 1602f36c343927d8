/*
 * Holds a user's account and profile as a bindable model: login name, password with new-password
 * and repeat fields, DNS login credentials, name, sex, description, user directory, permissions,
 * options and color scheme. Setting LoginName also sets SystemDirectory to .\User\ followed by the
 * login name, which raises SystemDirectory's notification, while LoginName itself raises none. ID,
 * Name, Sex, Information, Popedom and MyOption also store their value without notification. Three
 * constructors build an empty user, a user from given values, or a copy of another user.
 */
using SurveillanceSystem.Types;

namespace SurveillanceSystem.Models
{
    /// <summary>
    /// 用户
    /// </summary>
    public class User:ModelBase
    {
        /// <summary>
        /// 是否开始连接
        /// </summary>
        private bool isStartConnecting;

        /// <summary>
        /// DNS登录用户名
        /// </summary>
        private string dnsLoginName;

        /// <summary>
        /// DNS登录密码
        /// </summary>
        private string dnsLoginPassword;

        /// <summary>
        /// ID
        /// </summary>
        private int id;

        /// <summary>
        /// 登录用户名
        /// </summary>
        private string loginName;

        /// <summary>
        /// 登录密码
        /// </summary>
        private string password;

        /// <summary>
        /// 新密码
        /// </summary>
        private string newPassword;

        /// <summary>
        /// 密码重复
        /// </summary>
        private string passwordRepeat;

        /// <summary>
        /// 用户姓名
        /// </summary>
        private string name;

        /// <summary>
        /// 用户性别
        /// </summary>
        private SexType sex;

        /// <summary>
        /// 用户说明
        /// </summary>
        private string information;

        /// <summary>
        /// 用户目录
        /// </summary>
        private string systemDirectory;

        /// <summary>
        /// 用户权限
        /// </summary>
        private Popedom popedom;

        /// <summary>
        /// 用户选项
        /// </summary>
        private Option myOption;

        /// <summary>
        /// 配色方案
        /// </summary>
        private FaceStyleEnum faceStyleNo;

        #region Property Segment

        /// <summary>
        /// 是否开始连接
        /// </summary>
        public bool IsStartConnecting
        {
            get
            {
                return isStartConnecting;
            }
            set
            {
                isStartConnecting = value;
                OnPropertyChanged("IsStartConnecting");
            }
        }

        /// <summary>
        /// DNS登录用户名
        /// </summary>
        public string DnsLoginName
        {
            get
            {
                return dnsLoginName;
            }
            set
            {
                dnsLoginName = value;
                OnPropertyChanged("DnsLoginName");
            }
        }

        /// <summary>
        /// DNS登录密码
        /// </summary>
        public string DnsLoginPassword
        {
            get
            {
                return dnsLoginPassword;
            }
            set
            {
                dnsLoginPassword = value;
                OnPropertyChanged("DnsLoginPassword");
            }
        }

        /// <summary>
        /// ID
        /// </summary>
        public int ID
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        /// <summary>
        /// 登录用户名
        /// </summary>
        public string LoginName
        {
            get
            {
                return loginName;
            }
            set
            {
                loginName = value;
                // The directory is rebuilt on every set, so a SystemDirectory assigned earlier is
                // overwritten; for example LoginName = "admin" gives .\User\admin, and an empty
                // name gives .\User\.
                SystemDirectory = ".\\User\\" + loginName;
            }
        }

        /// <summary>
        /// 登录密码
        /// </summary>
        public string Password
        {
            get
            {
                return password;
            }
            set
            {
                password = value;
                // Password, NewPassword and PasswordRepeat each notify separately, and none of the
                // three setters compares or updates the others.
                OnPropertyChanged("Password");
            }
        }

        /// <summary>
        /// 新密码
        /// </summary>
        public string NewPassword
        {
            get
            {
                return newPassword;
            }
            set
            {
                newPassword = value;
                OnPropertyChanged("NewPassword");
            }
        }

        /// <summary>
        /// 密码重复
        /// </summary>
        public string PasswordRepeat
        {
            get
            {
                return passwordRepeat;
            }
            set
            {
                passwordRepeat = value;
                OnPropertyChanged("PasswordRepeat");
            }
        }

        /// <summary>
        /// 用户姓名
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        /// <summary>
        /// 用户性别
        /// </summary>
        public SexType Sex
        {
            get
            {
                return sex;
            }
            set
            {
                sex = value;
            }
        }

        /// <summary>
        /// 用户信息
        /// </summary>
        public string Information
        {
            get
            {
                return information;
            }
            set
            {
                information = value;
            }
        }

        /// <summary>
        /// 用户目录
        /// </summary>
        public string SystemDirectory
        {
            get
            {
                return systemDirectory;
            }
            set
            {
                systemDirectory = value;
                // Whether assigned directly or through LoginName, bound views are told of the
                // change.
                OnPropertyChanged("SystemDirectory");
            }
        }

        /// <summary>
        /// 用户权限
        /// </summary>
        public Popedom Popedom
        {
            get
            {
                return popedom;
            }
            set
            {
                // Stored as given with no notification, so a view bound to Popedom does not see it
                // replaced.
                popedom = value;
            }
        }

        /// <summary>
        /// 用户选项
        /// </summary>
        public Option MyOption
        {
            get
            {
                return myOption;
            }
            set
            {
                myOption = value;
            }
        }

        /// <summary>
        /// 配色方案
        /// </summary>
        public FaceStyleEnum FaceStyleNo
        {
            get
            {
                return faceStyleNo;
            }
            set
            {
                faceStyleNo = value;
                // FaceStyleNo is the scheme value that UnlockViewModel casts to int for
                // ApplicationColorPlan.
                OnPropertyChanged("FaceStyleNo");
            }
        }
        #endregion

        /// <summary>
        /// 构造器，构造一个新用户，用于添加新用户对话框中
        /// </summary>
        public User()
        {
            ID = 0;
            // LoginName is empty, so its setter leaves SystemDirectory at .\User\ before the next
            // assignments run.
            LoginName = string.Empty;
            Password = string.Empty;
            NewPassword = string.Empty;
            PasswordRepeat = string.Empty;
            Name = string.Empty;
            // Sex defaults to Male; FaceStyleNo, MyOption, the DNS fields and IsStartConnecting
            // are left at their type defaults.
            Sex = SexType.Male;
            Information = string.Empty;
            SystemDirectory = ".\\User\\" + LoginName;

            // A fresh Popedom is created so the new user starts with a permissions object of its
            // own.
            Popedom = new Popedom();
        }

        /// <summary>
        /// 构造器，使用参数构造用户
        /// </summary>
        /// <param name="id">ID</param>
        /// <param name="loginName">登录名</param>
        /// <param name="password">密码</param>
        /// <param name="name">用户姓名</param>
        /// <param name="sex">用户性别</param>
        /// <param name="information">用户说明</param>
        /// <param name="systemDirectory">系统目录</param>
        /// <param name="popedom">用户权限</param>
        public User(int id, string loginName, string password, string name, SexType sex,
            string information, string systemDirectory, Popedom popedom, FaceStyleEnum selfacestyle)
        {
            ID = id;
            // LoginName must be set before SystemDirectory: its setter also writes
            // SystemDirectory, and the later assignment of the systemDirectory argument is the
            // value the user keeps.
            LoginName = loginName;
            Password = password;
            // NewPassword and PasswordRepeat start equal to the stored password, so all three
            // match until one is edited.
            NewPassword = Password;
            PasswordRepeat = Password;
            Name = name;
            Sex = sex;
            Information = information;
            SystemDirectory = systemDirectory;
            Popedom = popedom;
            FaceStyleNo = selfacestyle;
        }

        /// <summary>
        /// 构造器，复制一个用户
        /// </summary>
        /// <param name="user">要复制的用户</param>
        public User(User user)
        {
            // user must not be null, or reading user.ID throws NullReferenceException.
            ID = user.ID;
            // As in the other constructor, SystemDirectory is copied after LoginName, so the
            // source's directory replaces the one derived from the login name.
            LoginName = user.LoginName;
            Password = user.Password;
            NewPassword = Password;
            PasswordRepeat = Password;
            Name = user.Name;
            Sex = user.Sex;
            Information = user.Information;
            SystemDirectory = user.SystemDirectory;
            Popedom = user.Popedom;
        }

        /// <summary>
        /// 重写ToString方法
        /// </summary>
        /// <returns>字符串表示</returns>
        public override string ToString()
        {
            // Returning LoginName makes a User placed in a list or combo box without a template
            // show its login name.
            return LoginName;
        }
    }
}
