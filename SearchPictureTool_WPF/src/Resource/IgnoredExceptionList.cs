/*
 * Keeps two public static lists of exception type names as full namespace-qualified strings, so
 * the compiler never checks that these types exist, and any code can change these shared lists at
 * run time.
 */
using System.Collections.Generic;

namespace SearchPictureTool_WPF.Resource
{
    public class IgnoredExceptionList
    {
        public static List<string> ignoredExceptionList = new()
        {
            "cn.bmob.exception.BmobException",
            "System.ComponentModel.Win32Exception",
            "System.Windows.ResourceReferenceKeyNotFoundException",
            "System.IO.IOException",
            "System.Windows.Markup.XamlParseException",
            "SQLite.SQLiteException",
        };

        public static List<string> webIgnoredExceptionList = new()
        {
            "System.ObjectDisposedException",
            "System.InvalidOperationException",
        };
    }
}
