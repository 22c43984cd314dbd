/*
 * Holds two fixed option lists built once at static initialization, each entry a localized title
 * at font size 14, and exposes them through get-only properties.
 */
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.ViewModel;
using System.Collections.ObjectModel;

namespace SearchPictureTool_WPF.Resource
{
    public class TimingWallpaperList
    {
        /// <summary>
        /// Two kinds; only the second is flagged IsVip.
        /// </summary>
        private static ObservableCollection<TimingKindListViewModel> kindList = new ObservableCollection<TimingKindListViewModel>()
        {
            new TimingKindListViewModel {
                Title = Utils.GetResource("Timing_Wallpaper_Static"),
                FontSize = 14
            },
            new TimingKindListViewModel {
                Title = Utils.GetResource("Timing_Wallpaper_Live"),
                IsVip = true,
                FontSize = 14
            }
        };

        private static ObservableCollection<TimingKindListViewModel> sourceList = new ObservableCollection<TimingKindListViewModel>()
        {
            new TimingKindListViewModel {
                Title = Utils.GetResource("Timing_Wallpaper_Internet"),
                FontSize = 14
            },
            new TimingKindListViewModel {
                Title = Utils.GetResource("Timing_Wallpaper_Tag"),
                FontSize = 14
            },
            new TimingKindListViewModel {
                Title = Utils.GetResource("User_Local_Image"),
                FontSize = 14
            }
        };

        /// <summary>
        /// Returns the same private collection every time, so callers cannot replace the list but
        /// can add, remove or change its items.
        /// </summary>
        public static ObservableCollection<TimingKindListViewModel> KindList { get => kindList; }
        public static ObservableCollection<TimingKindListViewModel> SourceList { get => sourceList; }
    }
}
