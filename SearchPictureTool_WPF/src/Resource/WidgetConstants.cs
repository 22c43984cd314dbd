/*
 * Builds the list of widget entries, each holding a type, a localized title, an icon geometry and,
 * for every entry except the countdown, an IsOn value read from SaversSettingHelper or
 * DesktopWidgetSettingHelper. All these values are read once, when the class is first used. The
 * Utils and Path aliases bind those names to the SearchPictureTool_WPF and System.Windows.Shapes
 * types.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Shapes;
using DesktopWidget_WPF.Util;
using ScreenSaver_WPF.Util;
using Utils = SearchPictureTool_WPF.Util.Utils;
using SearchPictureTool_WPF.Util;
using Path = System.Windows.Shapes.Path;

namespace SearchPictureTool_WPF.Resource;

public class WidgetConstants
{
    public static ObservableCollection<ViewModel.WidgetListViewModel> widgetList = new()
    {
        new ViewModel.WidgetListViewModel()
        {
            // Each icon is looked up with Application.Current.FindResource, which throws if the
            // key is missing. The resource must be a Path: for any other type, as yields null, and
            // the ! operator then lets .Data throw. Any throw inside this initializer makes the
            // whole class fail with a TypeInitializationException.
            Type = ViewModel.WidgetListViewModel.WidgetType.Saver,
            Title = Utils.GetResource("Public_Saver"),
            IconPath = (Application.Current.FindResource("ic_svg_path_saver") as Path)!.Data,
            IsOn = SaversSettingHelper.IsSaverOn,
            HasEntry = true,
        },
        new ViewModel.WidgetListViewModel()
        {
            Type = ViewModel.WidgetListViewModel.WidgetType.Desktop_Clock,
            Title = Utils.GetResource("Public_Desktop_Clock"),
            IconPath = (Application.Current.FindResource("ic_svg_path_desktop_clock") as Path)!.Data,
            IsOn = SaversSettingHelper.IsDesktopClockOn,
            HasEntry = true,
        },
        new ViewModel.WidgetListViewModel()
        {
            Type = ViewModel.WidgetListViewModel.WidgetType.Todo,
            Title = Utils.GetResource("Public_Todo"),
            IconPath = (Application.Current.FindResource("ic_svg_path_todo") as Path)!.Data,
            IsOn = DesktopWidgetSettingHelper.IsTodoOn,
            HasEntry = false,
        },
        new ViewModel.WidgetListViewModel()
        {
            Type = ViewModel.WidgetListViewModel.WidgetType.Desktop_Peo,
            Title = Utils.GetResource("Public_Desktop_Peo"),
            IconPath = (Application.Current.FindResource("ic_svg_path_desktop_peo") as Path)!.Data,
            IsOn = DesktopWidgetSettingHelper.IsDesktopPeoOn,
            HasEntry = true,
        },
        new ViewModel.WidgetListViewModel()
        {
            Type = ViewModel.WidgetListViewModel.WidgetType.Rest,
            Title = Utils.GetResource("Public_Desktop_Rest"),
            IconPath = (Application.Current.FindResource("ic_svg_path_rest") as Path)!.Data,
            IsOn = DesktopWidgetSettingHelper.IsRestOn,
            HasEntry = true,
        },
        new ViewModel.WidgetListViewModel()
        {
            Type = ViewModel.WidgetListViewModel.WidgetType.Countdown,
            Title = Utils.GetResource("Public_Countdown"),
            IconPath = (Application.Current.FindResource("ic_svg_path_countdown") as Path)!.Data,
            HasEntry = true,
            HasSwitch = false,
        },
    };
}
