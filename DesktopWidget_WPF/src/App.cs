using DesktopWidget_WPF.Dao.DataBaseDao;
using System;
using System.Windows;

namespace DesktopWidget_WPF
{
    /// <summary>
    /// 桌面小组件程序。小组件由主程序（SearchPictureTool）在它自己的进程里打开，
    /// 这里只保存小组件共用的数据访问对象。
    /// </summary>
    public class App : Application
    {
        /// <summary>
        /// 桌面人物的数据访问对象
        /// </summary>
        public static DBPeoDao dBPeoDao = new DBPeoDao();

        /// <summary>
        /// 单独启动时没有要显示的内容：每个小组件都由主程序打开。
        /// </summary>
        [STAThread]
        public static void Main()
        {
        }
    }
}
