/*
 * Builds a multi-line crash report that joins device and app details (system version, time, chosen
 * and device culture, app and engine versions) with the exception's type, message, Data, inner
 * exception, source, target method and stack trace.
 */
using System;
using System.Threading.Tasks;

namespace SearchPictureTool_WPF.Util
{
    public class ExceptionUtils
    {
        /// <summary>
        /// 构建异常信息，包含Crash信息与当前设备信息
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        public static async Task<string> BuildExceptionMessage(Exception ex)
        {

            string exceptionMessageTemplate =
                 "当前操作系统版本 -> {0} ***** \n" +

                 "当前时间 -> {1} ***** \n" +
                 "用户选择区域 -> {2} ***** \n" +
                 "用户设备区域 -> {3} ***** \n" +
                 "当前版本 -> {4} ***** \n" +

                 "崩溃类型 -> {5} ***** \n" +
                 "崩溃信息 -> {6} ***** \n" +
                 "崩溃Data -> {7} ***** \n" +
                 "崩溃实例 -> {8} ***** \n" +
                 "崩溃对象名称 -> {9} ***** \n" +
                 "崩溃方法 -> {10} ***** \n" +
                 "崩溃堆栈信息 -> {11} ***** \n";
            string v = await Utils.GetSystemVersionName(false);
            // Arguments fill {0} to {11} in order; a null InnerException, TargetSite or StackTrace
            // prints as empty, and Data, being a dictionary, prints its type name rather than its
            // entries.
            return string.Format(exceptionMessageTemplate, v, DateTime.Now.ToString(), App._Ci.ToString(), System.Globalization.CultureInfo.CurrentCulture.ToString(),
                "APP:" + Utils.GetVersionWidthChannel() + " LE:" + Utils.GetLiveEngineVersion() + " WE:" + Utils.GetWidgetEngineVersion(),
                ex.GetType().ToString(), ex.Message, ex.Data, ex.InnerException, ex.Source, ex.TargetSite, ex.StackTrace);
        }
    }
}
