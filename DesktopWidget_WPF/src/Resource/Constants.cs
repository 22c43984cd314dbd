/*
 * Holds one static settings-page view model, so every reader shares the same lists and loading
 * state.
 */
using DesktopWidget_WPF.ViewModel;

namespace DesktopWidget_WPF.Resource
{
    public class Constants
    {
        /// <summary>
        /// 全局桌面人物设置页的ViewModel
        /// </summary>
        public static DesktopPeoSettingPageViewModel desktopPeoSettingPageViewModel = new DesktopPeoSettingPageViewModel();
    }
}
