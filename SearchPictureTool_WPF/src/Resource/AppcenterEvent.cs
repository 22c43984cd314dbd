/*
 * String constants whose values equal their own identifiers through nameof, so Search holds
 * "Search"; renaming a constant silently changes the text every caller receives.
 */
namespace SearchPictureTool_WPF.Resource
{
    public class AppcenterEvent
    {
        public const string Location = nameof(Location);
        public const string Search = nameof(Search);
        public const string DrawerItem = nameof(DrawerItem);
        public const string EdgeWebView = nameof(EdgeWebView);
        public const string CrashInfo = nameof(CrashInfo);
        public const string Setting = nameof(Setting);

        /// <summary>
        /// 运行环境
        /// </summary>
        public const string RuntimeEnvironment = nameof(RuntimeEnvironment);
    }
}
