/*
 * Keeps application settings as child elements of one Settings root in an XML file under the
 * common application data folder, and exposes each setting as a static typed property. Each getter
 * calls Get with a key and a default. Get loads the document through GetConfigFile and converts
 * the element text to the requested type. Each setter calls Set, which updates the cached
 * document, saves the whole file and raises StaticPropertyChanged with the key. The static
 * constructor sets LocalDataPath and creates the cache, and the language runs it before any static
 * member is used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml;

namespace ScreenSaver_WPF.Util
{
    public class SaversSettingHelper : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// WPF looks for a static event with this name and signature to refresh bindings to static
        /// properties, so the key passed by Set must match the property name for a binding to
        /// update.
        /// </summary>
        public static event EventHandler<PropertyChangedEventArgs> StaticPropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName = null)
        {
            // Set raises only the static event, not this instance event.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        }

        /// <summary>
        /// Set keeps one lazily created instance just to call this method. The sender is null
        /// because the change belongs to a static property, not to an instance.
        /// </summary>
        protected virtual void NotifyStaticPropertyChanged(string propertyName)
        {
            if (StaticPropertyChanged != null)
                StaticPropertyChanged(null, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Assigned once in the static constructor and ends with a backslash, so file names can be
        /// appended or combined directly.
        /// </summary>
        public static readonly string LocalDataPath;

        /// <summary>
        /// Keyed by file path. A document is read from disk only on its first request and then
        /// reused, so edits made to the file by another process while this one runs are not seen.
        /// Set writes into the cached document before saving it.
        /// </summary>
        private static readonly Dictionary<string, XmlDocument> FileCache;
        private static SaversSettingHelper settingHelper;

        //Saver

        /// <summary>
        /// 屏保时钟样式
        /// </summary>
        public static int SaverClockStyleIndex
        {
            get
            {
                // When the element is missing or its text does not convert, the default is
                // returned but not written to the file.
                return Get("SaverClockStyleIndex", 0);
            }
            set
            {
                Set("SaverClockStyleIndex", value);
            }
        }

        /// <summary>
        /// 屏保时钟颜色
        /// </summary>
        public static string SaverClockColor
        {
            get
            {
                return Get("SaverClockColor", "#ffffff");
            }
            set
            {
                Set("SaverClockColor", value);
            }
        }

        /// <summary>
        /// 屏保背景颜色
        /// </summary>
        public static string SaverBackgroundColor
        {
            get
            {
                return Get("SaverBackgroundColor", "#262626");
            }
            set
            {
                Set("SaverBackgroundColor", value);
            }
        }

        /// <summary>
        /// 屏保时钟不透明度
        /// </summary>
        public static double SaverClockOpacity
        {
            get
            {
                return Get("SaverClockOpacity", 1.0);
            }
            set
            {
                Set("SaverClockOpacity", value);
            }
        }

        /// <summary>
        /// 屏保背景不透明度
        /// </summary>
        public static double SaverBackgroundOpacity
        {
            get
            {
                // Doubles are written with ToString and read back with Convert.ChangeType, both in
                // the current culture. For example, 0.15 is stored as "0.15" under en-US and as
                // "0,15" under de-DE, so a file written under one culture may not parse under
                // another, and the default comes back instead.
                return Get("SaverBackgroundOpacity", 0.15);
            }
            set
            {
                Set("SaverBackgroundOpacity", value);
            }
        }


        /// <summary>
        /// 选择的名人名言类型(,)
        /// </summary>
        public static string SaverSentenceTypeList
        {
            get
            {
                // Kept and returned as a single string and not split here. An element with empty
                // text also yields an empty string, because converting a string to a string never
                // fails.
                return Get("SaverSentenceTypeList", string.Empty);
            }
            set
            {
                Set("SaverSentenceTypeList", value);
            }
        }




        //DesktopClock
        /// <summary>
        /// 桌面时钟样式
        /// </summary>
        public static int DesktopClockClockStyleIndex
        {
            get
            {
                return Get("DesktopClockClockStyleIndex", 0);
            }
            set
            {
                Set("DesktopClockClockStyleIndex", value);
            }
        }

        /// <summary>
        /// 桌面时钟颜色
        /// </summary>
        public static string DesktopClockClockColor
        {
            get
            {
                return Get("DesktopClockClockColor", "#ffffff");
            }
            set
            {
                Set("DesktopClockClockColor", value);
            }
        }

        /// <summary>
        /// 桌面时钟背景颜色
        /// </summary>
        public static string DesktopClockBackgroundColor
        {
            get
            {
                return Get("DesktopClockBackgroundColor", "#262626");
            }
            set
            {
                Set("DesktopClockBackgroundColor", value);
            }
        }

        /// <summary>
        /// 桌面时钟不透明度
        /// </summary>
        public static double DesktopClockClockOpacity
        {
            get
            {
                return Get("DesktopClockClockOpacity", 1.0);
            }
            set
            {
                Set("DesktopClockClockOpacity", value);
            }
        }

        /// <summary>
        /// 桌面时钟背景不透明度
        /// </summary>
        public static double DesktopClockBackgroundOpacity
        {
            get
            {
                return Get("DesktopClockBackgroundOpacity", 0.15);
            }
            set
            {
                Set("DesktopClockBackgroundOpacity", value);
            }
        }

        /// <summary>
        /// 桌面时钟大小
        /// </summary>
        public static double DesktopClockClockSize
        {
            get
            {
                return Get("DesktopClockClockSize", 300.0);
            }
            set
            {
                Set("DesktopClockClockSize", value);
            }
        }

        /// <summary>
        /// 选择的名人名言类型(,)
        /// </summary>
        public static string DesktopClockSentenceTypeList
        {
            get
            {
                return Get("DesktopClockSentenceTypeList", string.Empty);
            }
            set
            {
                Set("DesktopClockSentenceTypeList", value);
            }
        }

        /// <summary>
        /// 主题图片
        /// </summary>
        public static string ImageThemeName
        {
            get
            {
                return Get("ImageThemeName", string.Empty);
            }
            set
            {
                Set("ImageThemeName", value);
            }
        }

        /// <summary>
        /// 屏保开关
        /// </summary>
        public static bool IsSaverOn
        {
            get
            {
                // Stored as "True" or "False" by bool.ToString and parsed back by
                // Convert.ChangeType. Any other text returns false.
                return Get("IsSaverOn", false);
            }
            set
            {
                Set("IsSaverOn", value);
            }
        }

        /// <summary>
        /// 桌面时钟开关
        /// </summary>
        public static bool IsDesktopClockOn
        {
            get
            {
                return Get("IsDesktopClockOn", false);
            }
            set
            {
                Set("IsDesktopClockOn", value);
            }
        }

        /// <summary>
        /// 屏保启动时间列表的选择索引
        /// </summary>
        public static int SaverStartTimeListSelectedIndex
        {
            get
            {
                return Get("SaverStartTimeListSelectedIndex", 0);
            }
            set
            {
                Set("SaverStartTimeListSelectedIndex", value);
            }
        }

        /// <summary>
        /// 屏保更换主题列表的选择索引
        /// </summary>
        public static int SaverChangeIntervalListSelectedIndex
        {
            get
            {
                return Get("SaverChangeIntervalListSelectedIndex", 0);
            }
            set
            {
                Set("SaverChangeIntervalListSelectedIndex", value);
            }
        }


        /// <summary>
        /// 是否显示Logo
        /// </summary>
        public static bool IsShowLogo
        {
            get
            {
                return Get("IsShowLogo", true);
            }
            set
            {
                Set("IsShowLogo", value);
            }
        }

        /// <summary>
        /// 程序名称
        /// </summary>
        public static string AppName
        {
            get
            {
                return Get("AppName", "搜图神器");
            }
            set
            {
                Set("AppName", value);
            }
        }

        /// <summary>
        /// 每日图片下载路径
        /// </summary>
        public static string SaverDefaultDownloadLocation
        {
            get
            {
                return Get("SaverDefaultDownloadLocation", string.Empty);
            }
            set
            {
                Set("SaverDefaultDownloadLocation", value);
            }
        }

        /// <summary>
        /// 周列表语言类型
        /// </summary>
        public static string WeekListLang
        {
            get
            {
                return Get("WeekListLang", "EN");
            }
            set
            {
                Set("WeekListLang", value);
            }
        }


        /// <summary>
        /// On first run this creates the folder. If the folder already existed, it tries to delete
        /// SCR.config and ignores any failure. The live settings file is SCRconfig.config, which
        /// has a different name.
        /// </summary>
        static SaversSettingHelper()
        {
            LocalDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\SCR\";
            if (!Directory.Exists(LocalDataPath))
            {
                //初始化创建目录
                Directory.CreateDirectory(LocalDataPath);
            }
            else
            {
                //清理无用文件
                if (File.Exists(Path.Combine(LocalDataPath, "SCR" + ".config")))
                {
                    try
                    {
                        File.Delete(Path.Combine(LocalDataPath, "SCR" + ".config"));
                    }
                    catch (Exception) { }
                }
            }

            // If CreateDirectory above throws, the type initializer fails, and every later use of
            // this class throws TypeInitializationException.
            FileCache = new Dictionary<string, XmlDocument>();
        }

        #region 初始化配置文件
        /// <summary>
        /// Writes a document that holds only an empty Settings root and overwrites any existing
        /// file. GetConfigFile calls it for a missing, unparsable or rootless file, so each of
        /// those cases discards all stored values.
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
        /// Get a setting.
        /// </summary>
        /// <typeparam name="T">Type to return. Must be Serializable or an ISerializible</typeparam>
        /// <param name="id">Setting id. Should be unique (nameof(Type) is recommended)</param>
        /// <param name="failsafe">If ID is not found, this value is returned instead.</param>
        /// <param name="calling">(Optional) calling assembly.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T Get<T>(string id, T failsafe, Assembly calling = null)
        {
            // The types used by the properties here (int, double, bool, string) are all
            // serializable and pass this check.
            if (!typeof(T).IsSerializable && !typeof(ISerializable).IsAssignableFrom(typeof(T)))
                throw new InvalidOperationException("A serializable Type is required");


            // The same path string is built on every call, which is what makes the FileCache
            // lookup hit after the first load.
            string configFilePath = Path.Combine(LocalDataPath, "SCRconfig" + ".config");

            var doc = GetConfigFile(@configFilePath);

            var val = GetSettingFromXml(doc, id, failsafe);
            // This branch is reached only for a reference type T when the default itself is null.
            // A failed conversion already returns the default inside GetSettingFromXml.
            if (val == null)
                return failsafe;
            return val;
        }
        private static XmlDocument GetConfigFile(string file)
        {
            if (FileCache.ContainsKey(file))
                return FileCache[file];

            // Does nothing if the folder exists. It guards against the folder being removed after
            // the static constructor ran.
            Directory.CreateDirectory(Path.GetDirectoryName(file));

            if (!File.Exists(file))
                CreateNewConfig(file);

            var doc = new XmlDocument();

            // If the file is not well-formed XML, it is replaced with an empty config and
            // reloaded, so every setting falls back to its default.
            try
            {
                doc.Load(file);
            }
            catch (XmlException)
            {
                CreateNewConfig(file);
                doc.Load(file);
            }


            // A file that parses but has no Settings root element is reset in the same way.
            if (doc.SelectSingleNode("/Settings") == null)
            {
                CreateNewConfig(file);
                doc.Load(file);
            }

            FileCache.Add(file, doc);

            return doc;
        }

        private static T GetSettingFromXml<T>(XmlDocument doc, string id, T failSafe)
        {
            T val;
            // The id is inserted into the XPath expression as is, so it must be a valid element
            // name. The property names used here all are. Only the first matching element is read.
            XmlNode newNode = doc.SelectSingleNode("/Settings/" + id);
            try
            {
                // For example, "300" read as a double gives 300.0, while "abc" read as an int
                // throws FormatException, which is caught so the default is returned.
                val = newNode == null ? failSafe : (T)Convert.ChangeType(newNode.InnerText, typeof(T));
            }
            catch (Exception)
            {
                val = failSafe;
            }
            return val;
        }

        /// <summary>
        /// Checks for portable.lock beside the executing assembly. If the directory name is null,
        /// the empty fallback makes the path relative to the current directory. Get and Set do not
        /// consult this.
        /// </summary>
        public static bool IsPortableVersion()
        {
            return
                File.Exists(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? "", "portable.lock"));
        }
        #endregion

        #region 向XML添加设置项


        /// <summary>
        /// Persistently store a new setting.
        /// </summary>
        /// <param name="id">Setting id. Should be unique (nameof(Type) is recommended)</param>
        /// <param name="calling">(Optional) calling assembly.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Set(string id, object value, Assembly calling = null)
        {
            // The check uses the runtime type of the value, and a null value throws
            // NullReferenceException here before anything is written.
            if (!value.GetType().IsSerializable)
                throw new NotSupportedException("New value if not serializable.");

            string configFilePath = Path.Combine(LocalDataPath, "SCRconfig" + ".config");

            var doc = GetConfigFile(@configFilePath);
            WriteSettingToXml(doc, id, value);
            // Creates the instance once, only so the protected notifier can be called from this
            // static method.
            if (settingHelper == null) settingHelper = new SaversSettingHelper();
            settingHelper.NotifyStaticPropertyChanged(id);
        }

        private static void WriteSettingToXml(XmlDocument doc, string id, object value)
        {
            // Updates an existing element in place; otherwise it appends a new one under the root.
            var newNode = doc.SelectSingleNode("/Settings/" + id);

            if (newNode == null)
            {
                XmlNode node = doc.CreateNode(XmlNodeType.Element, id, doc.NamespaceURI);
                node.InnerText = value.ToString();

                XmlNode oldNode = doc.SelectSingleNode("/Settings");
                // GetConfigFile guarantees the root exists on load, so in practice the new node is
                // always appended.
                if (oldNode != null)
                {
                    oldNode.AppendChild(node);
                }
            }
            else newNode.InnerText = value.ToString();
            try
            {
                // Each Set saves the whole document to the path it was loaded from. On an
                // IOException the new value stays in the cached document, so reads in this process
                // see it, but it is not on disk until a later save succeeds.
                doc.Save(new Uri(doc.BaseURI).LocalPath);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
                try
                {

                    // When access is denied, file attributes such as read-only are cleared so that
                    // a later save can succeed. The current value is not saved again here.
                    FileInfo fileInfo = new FileInfo(Path.Combine(LocalDataPath, "SCRconfig" + ".config"));
                    fileInfo.Attributes = FileAttributes.Normal;
                }
                catch (Exception)
                {
                    try
                    {
                        // If the attributes cannot be reset, the file is deleted. The next
                        // successful save recreates it from the cached document.
                        File.Delete(Path.Combine(LocalDataPath, "SCRconfig" + ".config"));
                    }
                    catch (Exception) { }
                }
            }
        }
        #endregion
    }
}
