using SearchPictureTool_WPF.Resource;
using System.Collections.Generic;
using System.Reflection;

namespace SearchPictureTool_WPF.Util
{
    public static partial class SettingHelper
    {
        /// <summary>
        /// 统计用户的设置:上报每个设置项的当前值,IgnoredSettingList中的(本机路径、运行状态等)不上报
        /// </summary>
        public static void AnalyticsSetting()
        {
            var properties = new Dictionary<string, string>();
            foreach (PropertyInfo property in typeof(SettingHelper).GetProperties(BindingFlags.Public | BindingFlags.Static))
            {
                if (!IgnoredSettingList.ignoredSettingList.Contains(property.Name))
                {
                    properties.Add(property.Name, property.GetValue(null).ToString());
                }
            }
            Utils.SendAnalyticsTrackEventToAppcenter("Setting", properties);
        }
    }
}
