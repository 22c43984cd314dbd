/*
 * Code-behind for the emoticon page. Clicking an image grid reads the URL from its Tag, downloads
 * the image into a shared temp folder, and places the file on the clipboard as a file drop. Any
 * error from the download or the clipboard is ignored, and the clipboard is left as it was.
 */
using DesktopWidget_WPF.ViewModel;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DesktopWidget_WPF.View.Emoticon
{
    /// <summary>
    /// 表情小组件：点击一张表情，下载后以文件放到剪贴板，可以直接粘贴到聊天窗口
    /// </summary>
    public partial class EmoticonPage : Page
    {
        public EmoticonViewModel emoticonViewModel = new EmoticonViewModel();

        public EmoticonPage()
        {
            InitializeComponent();
            DataContext = emoticonViewModel;
        }

        private async void imageGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            string url = (sender as Grid).Tag.ToString();
            // "a/b/c.gif?x=1" gives "c.gif"; a name without extension gets ".jpg"
            string fileName = url.Split('/').Last().Split('?').First();
            if (fileName.IndexOf('.') == -1)
            {
                fileName += ".jpg";
            }
            // Downloads with the same file name overwrite each other in this folder.
            string tempPath = Path.Combine(Path.GetTempPath(), "DesktopWidget", fileName);
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(tempPath));
                using (WebClient webClient = new WebClient())
                {
                    await webClient.DownloadFileTaskAsync(new Uri(url), tempPath);
                }
                DataObject dataObject = new DataObject();
                dataObject.SetData(DataFormats.FileDrop, new[] { tempPath });
                // true keeps the data on the clipboard after the program exits.
                Clipboard.SetDataObject(dataObject, true);
            }
            catch (Exception)
            {
            }
        }
    }
}
