/*
 * Keeps widget settings as child elements of one XML file, which is read once per process into a
 * cache and saved in full on each change. The typed static properties pass a key and a default to
 * Get, which converts the element text. They pass the key and value to Set, which writes
 * value.ToString(), saves, then raises StaticPropertyChanged with the key. ResetRestSetting
 * deletes keys so that later reads fall back to the defaults given in the getters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml;

namespace DesktopWidget_WPF.Util
{
    /// <summary>
    /// 桌面小组件的设置，保存在 %ProgramData%\DesktopWidget\DesktopWidgetconfig.config
    /// （XML：&lt;Settings&gt;&lt;Key&gt;值&lt;/Key&gt;&lt;/Settings&gt;），与屏保的 SaversSettingHelper 同一做法。
    /// 每次 Set 都发出静态的 StaticPropertyChanged，界面可以直接绑定这些静态属性。
    /// </summary>
    public class DesktopWidgetSettingHelper
    {
        /// <summary>
        /// Raised with a null sender and the setting key as PropertyName. In every property here
        /// the key equals the property name, so handlers can compare against either.
        /// </summary>
        public static event EventHandler<PropertyChangedEventArgs> StaticPropertyChanged;

        /// <summary>
        /// Ends with a backslash. It is set once by the static constructor, which also creates the
        /// folder.
        /// </summary>
        public static readonly string LocalDataPath;

        /// <summary>
        /// Keyed by file path. It holds the live XmlDocument shared by Get, Set and Save, so each
        /// file is parsed only once. Changes another process makes to the file after that first
        /// read are not seen.
        /// </summary>
        private static readonly Dictionary<string, XmlDocument> FileCache = new Dictionary<string, XmlDocument>();

        /// <summary>
        /// 休息提醒白名单的默认值（进程名，JSON 数组）：这些程序在前台时不弹出休息提醒
        /// </summary>
        public const string RestWhiteProcessListDefault = "[\"POWERPNT\",\"wpp\",\"vlc\",\"PotPlayerMini64\"]";

        //Widget

        /// <summary>
        /// 待办开关
        /// </summary>
        public static bool IsTodoOn
        {
            get => Get("IsTodoOn", false);
            set => Set("IsTodoOn", value);
        }

        /// <summary>
        /// 桌面人物开关
        /// </summary>
        public static bool IsDesktopPeoOn
        {
            get => Get("IsDesktopPeoOn", false);
            set => Set("IsDesktopPeoOn", value);
        }

        /// <summary>
        /// 互动桌面开关
        /// </summary>
        public static bool IsInteractionDesktopOn
        {
            get => Get("IsInteractionDesktopOn", false);
            set => Set("IsInteractionDesktopOn", value);
        }

        /// <summary>
        /// 正在使用的互动桌面的入口文件（本地路径或网址）
        /// </summary>
        public static string InteractionDesktopLocalEntryPointFilePath
        {
            get => Get("InteractionDesktopLocalEntryPointFilePath", string.Empty);
            set => Set("InteractionDesktopLocalEntryPointFilePath", value);
        }

        /// <summary>
        /// 待办列表（JSON）
        /// </summary>
        public static string TodoList
        {
            get => Get("TodoList", "[]");
            set => Set("TodoList", value);
        }

        //Peo

        /// <summary>
        /// 桌面人物宽度
        /// </summary>
        public static double DesktopPeoSize
        {
            // Doubles are written with ToString() and read back with Convert.ChangeType, both
            // under the current culture.
            get => Get("DesktopPeoSize", 200.0);
            set => Set("DesktopPeoSize", value);
        }

        /// <summary>
        /// 桌面人物不透明度（0-1）
        /// </summary>
        public static double DesktopPeoOpacity
        {
            get => Get("DesktopPeoOpacity", 1.0);
            set => Set("DesktopPeoOpacity", value);
        }

        /// <summary>
        /// 桌面人物自动切换间隔的选择索引（PeoFrameViewModel.CirculateMinuteList）
        /// </summary>
        public static int DesktopPeoCirculateIndex
        {
            // Index into PeoFrameViewModel.CirculateMinuteList. The default 0 is treated by
            // PeoFrame.ResetTimer as no automatic switching.
            get => Get("DesktopPeoCirculateIndex", 0);
            set => Set("DesktopPeoCirculateIndex", value);
        }

        //Rest

        /// <summary>
        /// 休息提醒开关
        /// </summary>
        public static bool IsRestOn
        {
            get => Get("IsRestOn", false);
            set => Set("IsRestOn", value);
        }

        /// <summary>
        /// 5分钟无操作时暂停计时
        /// </summary>
        public static bool RestIs5MinPause
        {
            get => Get("RestIs5MinPause", true);
            set => Set("RestIs5MinPause", value);
        }

        /// <summary>
        /// 用户的白名单进程（JSON 数组）
        /// </summary>
        public static string RestWhiteProcessListUser
        {
            // The default list is used only when the key is missing or unreadable. A saved empty
            // array "[]" stays empty.
            get => Get("RestWhiteProcessListUser", RestWhiteProcessListDefault);
            set => Set("RestWhiteProcessListUser", value);
        }

        /// <summary>
        /// 短休息间隔（分钟）：连续使用这么久后提醒休息
        /// </summary>
        public static int RestWorkShortTimeMinute
        {
            // In minutes. UsageMonitorHelper multiplies this by 60 on every tick, so 20 means 1200
            // counted seconds.
            get => Get("RestWorkShortTimeMinute", 20);
            set => Set("RestWorkShortTimeMinute", value);
        }

        /// <summary>
        /// 休息窗口的时钟颜色
        /// </summary>
        public static string RestClockColor
        {
            get => Get("RestClockColor", "#FFFFFF");
            set => Set("RestClockColor", value);
        }

        /// <summary>
        /// 休息窗口的背景颜色
        /// </summary>
        public static string RestBackgroundColor
        {
            get => Get("RestBackgroundColor", "#262626");
            set => Set("RestBackgroundColor", value);
        }

        /// <summary>
        /// 休息窗口的背景不透明度（0-1）
        /// </summary>
        public static double RestBackgroundOpacity
        {
            get => Get("RestBackgroundOpacity", 0.9);
            set => Set("RestBackgroundOpacity", value);
        }

        /// <summary>
        /// 休息设置恢复默认：删掉这些项，读取时就回到默认值
        /// </summary>
        public static void ResetRestSetting()
        {
            // These are the same keys as the rest properties above. IsRestOn is not among them, so
            // a reset leaves the on/off switch as it is.
            string[] ids = { "RestIs5MinPause", "RestWhiteProcessListUser", "RestWorkShortTimeMinute", "RestClockColor", "RestBackgroundColor", "RestBackgroundOpacity" };
            var doc = GetConfigFile(ConfigFilePath);
            foreach (string id in ids)
            {
                var node = doc.SelectSingleNode("/Settings/" + id);
                // A key that was never saved has no node, so it is skipped.
                node?.ParentNode.RemoveChild(node);
            }
            // The file is saved once after all removals. Each key is then announced so bound views
            // reread their defaults.
            Save(doc);
            foreach (string id in ids)
            {
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(id));
            }
        }

        static DesktopWidgetSettingHelper()
        {
            // CommonApplicationData is the machine-wide data folder, so all users share these
            // settings and the widget database.
            LocalDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\DesktopWidget\";
            if (!Directory.Exists(LocalDataPath))
            {
                //初始化创建目录
                Directory.CreateDirectory(LocalDataPath);
            }
        }

        /// <summary>
        /// Always the same path, since LocalDataPath never changes, so it is also the only
        /// FileCache key in use.
        /// </summary>
        private static string ConfigFilePath => Path.Combine(LocalDataPath, "DesktopWidgetconfig" + ".config");

        #region 初始化配置文件
        /// <summary>
        /// XmlWriter.Create replaces any existing file with an XML declaration and an empty
        /// Settings root.
        /// </summary>
        private static void CreateNewConfig(string file)
        {
            using (var newWrite = XmlWriter.Create(file))
            {
                newWrite.WriteStartDocument();
                newWrite.WriteStartElement("Settings");
                newWrite.WriteEndElement();
                newWrite.WriteEndDocument();
                newWrite.Flush();
            }
        }
        #endregion

        #region 读取XML设置项
        /// <summary>
        /// 读取设置项；没有这一项或无法转换时返回 failsafe
        /// </summary>
        public static T Get<T>(string id, T failsafe)
        {
            var doc = GetConfigFile(ConfigFilePath);
            // id goes into the XPath as it is, so it must be a plain element name.
            XmlNode node = doc.SelectSingleNode("/Settings/" + id);
            try
            {
                // For example, the text "abc" for an int key throws in ChangeType and returns
                // failsafe. A bool needs "True" or "False" in any case, which is what
                // bool.ToString() writes.
                return node == null ? failsafe : (T)Convert.ChangeType(node.InnerText, typeof(T));
            }
            catch (Exception)
            {
                return failsafe;
            }
        }

        private static XmlDocument GetConfigFile(string file)
        {
            // 每个文件在进程里只读一次，之后读写都用缓存的文档
            if (FileCache.ContainsKey(file))
                return FileCache[file];

            Directory.CreateDirectory(Path.GetDirectoryName(file));
            if (!File.Exists(file))
                CreateNewConfig(file);

            var doc = new XmlDocument();
            try
            {
                doc.Load(file);
            }
            catch (XmlException)
            {
                // 文件损坏时重建为空设置
                CreateNewConfig(file);
                doc.Load(file);
            }
            // A well-formed file with another root, such as <Config/>, is also rebuilt, because
            // Get and Set both address /Settings.
            if (doc.SelectSingleNode("/Settings") == null)
            {
                CreateNewConfig(file);
                doc.Load(file);
            }
            // Reached only after a successful load. If the rebuild itself throws, the exception
            // reaches the caller and nothing is cached.
            FileCache.Add(file, doc);
            return doc;
        }
        #endregion

        #region 向XML添加设置项
        /// <summary>
        /// 保存设置项并发出 StaticPropertyChanged
        /// </summary>
        public static void Set(string id, object value)
        {
            var doc = GetConfigFile(ConfigFilePath);
            var node = doc.SelectSingleNode("/Settings/" + id);
            if (node == null)
            {
                // New keys are appended at the end of Settings, so their order in the file follows
                // the order they were first saved.
                node = doc.CreateNode(XmlNodeType.Element, id, doc.NamespaceURI);
                doc.SelectSingleNode("/Settings").AppendChild(node);
            }
            // Get later parses this text. A null value throws here, before anything is saved.
            node.InnerText = value.ToString();
            Save(doc);
            // Raised even when saving failed, because Save swallows I/O errors and the cached
            // document already holds the new value.
            StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(id));
        }

        private static void Save(XmlDocument doc)
        {
            // BaseURI is the file URI the document was loaded from, turned back into a local path
            // for saving.
            try
            {
                // 保存失败时新值仍留在缓存里，本次运行有效，重启后丢失
                doc.Save(new Uri(doc.BaseURI).LocalPath);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
        #endregion
    }
}
