/*
 * Sets the thread culture from configuration when the application object is built, then on startup
 * hooks the unhandled-exception handlers, creates the SQLite databases and shows the simple login
 * window first. Exceptions on the UI dispatcher are shown in a message box and marked handled, so
 * the application keeps running.
 */
namespace SurveillanceSystem
{
    using System;
    using System.Data;
    using System.Windows;
    using SurveillanceSystem.Helper;
    using System.Globalization;
    using System.Threading;
    using System.Text;
    using SurveillanceSystem.Views;

    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        public static LoginView loginView;

        /// <summary>
        /// Assigned in Application_Startup to the first window the application shows.
        /// </summary>
        public static SimplyLoginView simplyLoginView;

        public App()
        {
            // This runs in the constructor, before the handlers are hooked in Application_Startup,
            // so a culture name that CultureInfo rejects throws here without being reported by
            // them.
            string cultureStr = (string)AppConfigHelper.GetValue("Language", typeof(string));
            CultureInfo cultureInfo = new CultureInfo(cultureStr);
            // Only the current UI thread gets this culture; threads started later keep the process
            // default.
            Thread.CurrentThread.CurrentCulture = cultureInfo;
            Thread.CurrentThread.CurrentUICulture = cultureInfo;
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            MessageBox.Show((e.ExceptionObject as Exception).Message);
        }

        private void Current_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            MessageBox.Show(e.Exception.Message);
            // Marking the exception handled stops WPF from shutting the application down once the
            // message box closes.
            e.Handled = true;
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // Both handlers are hooked before any window is built, so failures while constructing
            // the login view are reported too.
            Application.Current.DispatcherUnhandledException += Current_DispatcherUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            // Both databases must exist before the login view reads the users from them.
            SQLiteDatabaseHelper.CreateDatabase(SQLiteDatabaseHelper.connectString);
            SQLiteDatabaseHelper.CreateDatabase(Nat_SQLiteDatabaseHelper.connectString);

            simplyLoginView = new SimplyLoginView();
            simplyLoginView.Show();
        }

        /// <summary>
        /// 主线程程序没有Try/catch抛出异常所出现的处理方式
        /// </summary>
        private void Application_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            // The message holds the exception text, then the inner exception text only when one
            // exists, then the stack trace.
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("CMS客户端程序出现了未捕获的异常，{0}\n", e.Exception.Message);
            if (e.Exception.InnerException != null)
            {
                sb.AppendFormat("\n {0}", e.Exception.InnerException.Message);
            }
            sb.AppendFormat("\n {0}", e.Exception.StackTrace);
            MessageBox.Show(sb.ToString());
            e.Handled = true;
        }
    }
}
