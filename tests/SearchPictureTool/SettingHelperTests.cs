/*
 * Sets and reads values through SettingHelper's static properties and its Get and Set calls. The
 * results are checked in the XML settings file under CommonApplicationData. Notices of changes are
 * collected through StaticPropertyChanged. A stored text that does not parse as the asked type
 * must give that type's default.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml.Linq;
using SearchPictureTool_WPF.Util;
using Xunit;

namespace Tests.SearchPictureTool
{
    /// <summary>Runs against the program's own settings file under CommonApplicationData (/usr/share under Mono).</summary>
    public class SettingHelperTests
    {
        /// <summary>
        /// The file SettingHelper writes. Tests load it directly to see what was saved.
        /// </summary>
        private static readonly string ConfigFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "SearchPictureTool", "SearchPictureToolconfig.config");

        [Fact]
        public void Set_SavesToTheFileAndNotifies()
        {
            // A new location each run, so the check cannot pass on a value left by an earlier run.
            string location = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            var changed = new List<string>();
            EventHandler<PropertyChangedEventArgs> handler = (sender, e) => changed.Add(e.PropertyName);
            // Detached in finally so the list stops growing and later tests do not keep calling
            // into it.
            SettingHelper.StaticPropertyChanged += handler;
            try
            {
                SettingHelper.LastDownloadLocation = location;
                // A long must be stored as its plain decimal text, 1700000000123, and read back as
                // the same number.
                SettingHelper.WallpaperBallLastUsedDateTime = 1700000000123L;
            }
            finally
            {
                SettingHelper.StaticPropertyChanged -= handler;
            }

            XElement settings = XDocument.Load(ConfigFile).Root;
            Assert.Equal(location, (string)settings.Element("LastDownloadLocation"));
            Assert.Equal("1700000000123", (string)settings.Element("WallpaperBallLastUsedDateTime"));
            Assert.Equal(location, SettingHelper.LastDownloadLocation);
            Assert.Equal(1700000000123L, SettingHelper.WallpaperBallLastUsedDateTime);
            Assert.Contains("LastDownloadLocation", changed);
        }

        [Fact]
        public void Get_GivesTheDefaultForATextOfAnotherType()
        {
            // "abc" is not an int. Reading it gives the int default 0 through the property, or the
            // given default 5 through Get.
            SettingHelper.Set("WaterfallColumnsIndex", "abc");
            Assert.Equal(0, SettingHelper.WaterfallColumnsIndex);
            Assert.Equal(5, SettingHelper.Get("WaterfallColumnsIndex", 5));
        }
    }
}
