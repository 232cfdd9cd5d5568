/*
 * Loads Settings on first use by XML-deserializing the file named by PMS_SETTINGS, or Settings.xml
 * in the application directory. The object is then cached in a static field and returned on every
 * later call.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace PMS.Common
{
    /// <summary>
    /// 读取程序配置
    /// </summary>
    public class SettingsOperate
    {
        /// <summary>
        /// Stays null until a load succeeds. A failed load throws and leaves it null, so the next
        /// call tries again.
        /// </summary>
        private static Settings settings;

        /// <summary>
        /// 配置文件路径：环境变量 PMS_SETTINGS，否则为程序目录下的 Settings.xml
        /// </summary>
        private static string SettingsPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PMS_SETTINGS");
                // An empty variable counts as unset. An unset variable resolves to
                // AppContext.BaseDirectory plus "Settings.xml".
                return string.IsNullOrEmpty(path) ? Path.Combine(AppContext.BaseDirectory, "Settings.xml") : path;
            }
        }

        /// <summary>
        /// 获得配置
        /// </summary>
        public static Settings GetSettings()
        {
            if (settings == null)
            {
                // A missing file makes File.OpenRead throw, and malformed XML makes Deserialize
                // throw. Neither exception is caught here.
                using (FileStream fs = File.OpenRead(SettingsPath))
                {
                    settings = (Settings)new XmlSerializer(typeof(Settings)).Deserialize(fs);
                }
            }
            return settings;
        }
    }
}
