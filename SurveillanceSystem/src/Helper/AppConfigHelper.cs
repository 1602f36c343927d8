/*
 * Reads and writes appSettings entries in the configuration file tied to this assembly's location.
 * The file is reopened on every call, so a read sees the last save. Both methods lock on the class
 * type, so a read cannot interleave with another thread's save.
 */
using System;
using System.Configuration;

namespace SurveillanceSystem.Helper
{
    /// <summary>
    /// 读写程序配置文件（App.config）appSettings中的设置
    /// </summary>
    public static class AppConfigHelper
    {
        /// <summary>
        /// 打开程序自己的配置文件（SurveillanceSystem.dll.config）
        /// </summary>
        private static Configuration OpenConfiguration()
        {
            // Given a path, OpenExeConfiguration loads the file at that path with ".config"
            // appended.
            return ConfigurationManager.OpenExeConfiguration(typeof(AppConfigHelper).Assembly.Location);
        }

        /// <summary>
        /// 读取设置，按指定类型转换后返回
        /// </summary>
        /// <param name="key">设置名称</param>
        /// <param name="type">返回值的类型</param>
        public static object GetValue(string key, Type type)
        {
            lock (typeof(AppConfigHelper))
            {
                KeyValueConfigurationElement element = OpenConfiguration().AppSettings.Settings[key];
                string value = element == null ? null : element.Value;
                // A missing key yields null. ChangeType then returns null for a reference type but
                // throws InvalidCastException for a value type such as int. Example: "5" with
                // typeof(int) gives a boxed 5.
                return Convert.ChangeType(value, type);
            }
        }

        /// <summary>
        /// 保存设置，程序重新启动后仍然有效
        /// </summary>
        /// <param name="key">设置名称</param>
        /// <param name="value">设置值</param>
        public static void SetValue(string key, string value)
        {
            lock (typeof(AppConfigHelper))
            {
                Configuration configuration = OpenConfiguration();
                if (configuration.AppSettings.Settings[key] == null)
                {
                    configuration.AppSettings.Settings.Add(key, value);
                }
                else
                {
                    configuration.AppSettings.Settings[key].Value = value;
                }
                // Modified mode writes only the settings that changed; without Save, the edit
                // would live only in this discarded Configuration object.
                configuration.Save(ConfigurationSaveMode.Modified);
            }
        }
    }
}
