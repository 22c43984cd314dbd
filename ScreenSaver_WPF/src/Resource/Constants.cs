/*
 * Holds the option lists for the saver settings; MainWindow indexes SaverChangeIntervalList with
 * the saved selection and parses the count and unit from the chosen text.
 */
using System.Collections.Generic;

namespace ScreenSaver_WPF.Resource
{
    public class Constants
    {
        /// <summary>
        /// 屏保启动时间列表（分钟）
        /// </summary>
        public static List<int> SaverStartTimeList = new List<int> { 5, 10, 15, 30, 60 };

        /// <summary>
        /// 屏保更换间隔列表（“秒”或“分钟”结尾）
        /// </summary>
        public static List<string> SaverChangeIntervalList = new List<string> { "10秒", "30秒", "1分钟", "5分钟", "10分钟" };
    }
}
