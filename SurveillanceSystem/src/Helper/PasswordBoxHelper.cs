using System.Windows;
using System.Windows.Controls;

namespace SurveillanceSystem.Helper
{
    /// <summary>
    /// PasswordBox的Password不是依赖属性，不能绑定。
    /// 此类提供附加属性Password，把密码框的内容和视图模型的字符串属性双向同步。
    /// </summary>
    public static class PasswordBoxHelper
    {
        /// <summary>
        /// The default is null, so the first bound value, even an empty string, counts as a change
        /// and hooks the box's PasswordChanged event.
        /// </summary>
        public static readonly DependencyProperty PasswordProperty =
            DependencyProperty.RegisterAttached("Password", typeof(string), typeof(PasswordBoxHelper),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPasswordChanged));

        public static string GetPassword(DependencyObject d)
        {
            return (string)d.GetValue(PasswordProperty);
        }

        public static void SetPassword(DependencyObject d, string value)
        {
            d.SetValue(PasswordProperty, value);
        }

        /// <summary>
        /// 视图模型改变了密码（例如清空），写回密码框
        /// </summary>
        private static void OnPasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PasswordBox passwordBox = d as PasswordBox;
            // The handler is taken off while the box is written, so the write does not come back
            // as a change from the user; removing a handler that is not there is harmless.
            passwordBox.PasswordChanged -= PasswordBox_PasswordChanged;
            string password = (string)e.NewValue;
            if (passwordBox.Password != password)
            {
                passwordBox.Password = password;
            }
            passwordBox.PasswordChanged += PasswordBox_PasswordChanged;
        }

        /// <summary>
        /// 用户输入了密码，写入绑定的属性
        /// </summary>
        private static void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordBox passwordBox = sender as PasswordBox;
            SetPassword(passwordBox, passwordBox.Password);
        }
    }
}
