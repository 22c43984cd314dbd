/*
 * Describes one image source shown in settings and in source lists. Its public auto-properties
 * carry the name, route, type flags and optional kind and colour lists. No change notification is
 * raised, so later edits do not refresh bindings. The plugin-based constructor fills only the
 * name, type and route type. Other code must fill the remaining fields.
 */
using HandyControl.Controls;
using HandyControl.Tools.Extension;
using SearchPictureTool_WPF.Dao;
using SearchPictureTool_WPF.Model;
using SearchPictureTool_WPF.Model.Bmob;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using System.Collections.ObjectModel;
using static SearchPictureTool_WPF.Util.Utils;

namespace SearchPictureTool_WPF.ViewModel
{
    public class SourceListViewModel
    {
        /**图源名称**/
        public string sourceName { get; set; }

        /**是否为选项**/
        public bool isKind { get; set; }

        /**类型**/
        public string type { get; set; }

        /**尺寸类型**/
        public int sizeType { get; set; }

        public bool isVipAtlas { get; set; }

        public string routeType { get; set; }

        public string category { get; set; }

        public string associationType { get; set; }

        /// <summary>
        /// 是否存在VIP图集条件筛选: 0 -> 无 1 -> 快速 2 -> 深度
        /// </summary>
        public int dataType { get; set; }

        public int table_type { get; set; }

        public ObservableCollection<SourceListKindViewModel> kindList { get; set; }

        public ObservableCollection<SourceListColorKindViewModel> colorList { get; set; }

        public SourceListViewModel()
        {
            
        }

        /// <summary>
        /// Only three fields are copied, and routeUrl becomes type; kindList and colorList stay
        /// null and the numeric and boolean fields keep their defaults.
        /// </summary>
        public SourceListViewModel(NewSmallPluginModel item)
        {
            sourceName = item.name;
            type = item.routeUrl;
            routeType = item.routeType;
        }
    }
}
