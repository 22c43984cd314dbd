/*
 * Holds the picture cache folder path under the user's temp directory.
 */
using System.IO;

namespace SearchPictureTool_WPF.Resource {
    public class FolderPath {
        public static string Temp { get; set; } = Path.GetTempPath() + @"SearchPictureTool\Cache";
    }
}
