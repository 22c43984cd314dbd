/*
 * Maps a list of collect tags to the index of the quick-collect tag and back, for a two-way
 * binding. Convert caches the bound list in a static field and returns the position of the first
 * tag whose _Id equals SettingHelper.QuickCollectId, or 0 when nothing matches or the value is
 * null. ConvertBack reads that cache, so it only updates settings after Convert has run.
 */
using SearchPictureTool_WPF.Model.DataBaseModel;
using SearchPictureTool_WPF.Util;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace SearchPictureTool_WPF.Converter
{
    public class QuickCollectIndexConverter : IValueConverter
    {
        private static ObservableCollection<DBCollectTagModel> tagList;
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return 0;
            tagList = value as ObservableCollection<DBCollectTagModel>;
            var current = tagList.Where(p => p._Id == SettingHelper.QuickCollectId);
            if (current != null && current.Count() != 0)
            {
                return tagList.IndexOf(current.ToList().First());
            }
            else
            {
                return 0;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An out-of-range index such as -1 leaves the settings unchanged, and the cached list
            // is returned either way.
            if (tagList != null && (int)value >= 0 && tagList.Count > (int)value)
            {
                SettingHelper.QuickCollectId = tagList[(int)value]._Id;
                SettingHelper.QuickCollectTag = tagList[(int)value].collect_tag;
            }
            return tagList;
        }
    }
}
