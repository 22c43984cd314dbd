using ScreenSaver_WPF.Util;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using Xunit;

namespace Tests.ScreenSaver
{
    /// <summary>
    /// SaversSettingHelper works in %ProgramData%\SCR\. Under Mono on Linux that folder is
    /// "/usr/share\SCR\" (one directory whose name holds the backslashes), while XmlDocument.Load
    /// reads through a Uri that turns the backslashes into '/', so the settings file is read from and
    /// saved to the Uri's path. The tests put their files where the helper looks for them.
    /// </summary>
    public class SaversSettingHelperTests
    {
        private static readonly string LocalDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\SCR\";
        private static readonly string ConfigFile = new Uri(Path.Combine(LocalDataPath, "SCRconfig.config")).LocalPath;

        static SaversSettingHelperTests()
        {
            // Before the helper's first use: its static constructor removes the old SCR.config.
            Directory.CreateDirectory(LocalDataPath);
            File.WriteAllText(Path.Combine(LocalDataPath, "SCR.config"), "<Settings />");
        }

        [Fact]
        public void FirstUseRemovesOldScrConfig()
        {
            RuntimeHelpers.RunClassConstructor(typeof(SaversSettingHelper).TypeHandle);
            Assert.False(File.Exists(Path.Combine(LocalDataPath, "SCR.config")));
        }

        [Fact]
        public void SettingsAreReadFromAndSavedToTheSettingsFile()
        {
            string backup = File.Exists(ConfigFile) ? File.ReadAllText(ConfigFile) : null;
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(ConfigFile));
                File.WriteAllText(ConfigFile, "<Settings><SaverClockStyleIndex>2</SaverClockStyleIndex></Settings>");

                Assert.Equal(2, SaversSettingHelper.SaverClockStyleIndex);

                SaversSettingHelper.ImageThemeName = "[\"风景\"]";
                Assert.Equal("[\"风景\"]", XDocument.Load(ConfigFile).Root.Element("ImageThemeName").Value);
            }
            finally
            {
                if (backup != null)
                {
                    File.WriteAllText(ConfigFile, backup);
                }
                else
                {
                    File.Delete(ConfigFile);
                }
            }
        }
    }
}
