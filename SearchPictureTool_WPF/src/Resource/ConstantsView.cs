using DesktopWidget_WPF.View.Emoticon;
using DesktopWidget_WPF.View.Peo;
using DesktopWidget_WPF.View.Todo;
using ScreenSaver_WPF.ViewModel;
using SearchPictureTool_WPF.View.DesktopWidget;
using SearchPictureTool_WPF.ViewModel;

namespace SearchPictureTool_WPF.Resource
{
    public class ConstantsView
    {
        /// <summary>
        /// 全局桌面挂件的默认设置窗口
        /// </summary>
        public static ClockSettingFrame DesktopClockClockSettingFrame = null;

        /// <summary>
        /// 全局屏保的默认设置窗口
        /// </summary>
        public static ClockSettingFrame SaverClockSettingFrame = null;

        /// <summary>
        /// 时钟的实体实例
        /// </summary>
        public static ClockWidgetFrame _ClockWidgetFrame = null;

        /// <summary>
        /// 全局待办实体
        /// </summary>
        public static TodoFrame _TodoFrame = new TodoFrame();

        /// <summary>
        /// Created eagerly, so every access returns this same instance unless the field is
        /// reassigned.
        /// </summary>
        public static PeoFrame _PeoFrame = new PeoFrame();

        public static EmoticonPage _EmoticonPage = new EmoticonPage();
    }
}
