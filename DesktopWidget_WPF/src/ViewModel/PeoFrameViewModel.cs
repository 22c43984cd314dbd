/*
 * Holds the display state for the desktop figure widget. Size and Opacity have no backing field:
 * they read and write DesktopWidgetSettingHelper directly, so each change is stored in settings as
 * well as notified. Next loads the figures in use from the database and moves CurrentFilePath to
 * the next one in list order, wrapping at the end.
 */
using DesktopWidget_WPF.Model.DataBaseModel;
using DesktopWidget_WPF.Util;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DesktopWidget_WPF.ViewModel
{
    /// <summary>
    /// 桌面人物小组件：当前显示的人物、大小和不透明度
    /// </summary>
    public class PeoFrameViewModel : BaseViewModel
    {
        /// <summary>
        /// 自动切换间隔（分钟），0 为不自动切换；下标即 DesktopPeoCirculateIndex
        /// </summary>
        public static readonly int[] CirculateMinuteList = { 0, 1, 5, 10, 30, 60 };

        public double Size
        {
            get => DesktopWidgetSettingHelper.DesktopPeoSize;
            set
            {
                DesktopWidgetSettingHelper.DesktopPeoSize = value;
                OnPropertyChanged("Size");
            }
        }

        public double Opacity
        {
            get => DesktopWidgetSettingHelper.DesktopPeoOpacity;
            set
            {
                DesktopWidgetSettingHelper.DesktopPeoOpacity = value;
                OnPropertyChanged("Opacity");
            }
        }

        private string currentFilePath = string.Empty;
        public string CurrentFilePath
        {
            get { return currentFilePath; }
            set
            {
                currentFilePath = value;
                OnPropertyChanged("CurrentFilePath");
            }
        }

        /// <summary>
        /// 换成下一个正在使用的人物（当前的不在列表里时从第一个开始）；没有正在使用的人物时不变
        /// </summary>
        public async Task Next()
        {
            List<DBPeoModel> usedList = await App.dBPeoDao.GetAllUsedListDBAsync();
            // An empty list would make the modulo below divide by zero, so the method returns and
            // keeps the current figure.
            if (usedList.Count == 0)
            {
                return;
            }
            // FindIndex gives -1 when the current path is not in the list, including the initial
            // empty path, so the next line then picks index 0.
            int index = usedList.FindIndex(p => p.FilePath == CurrentFilePath);
            // The modulo wraps the last entry to the first: with 3 figures in use and index 2, (2
            // + 1) % 3 = 0.
            CurrentFilePath = usedList[(index + 1) % usedList.Count].FilePath;
        }
    }
}
