/*
 * Backs a popup for finding reaction images and copying one to the clipboard. On creation it loads
 * a popular list, and Search loads results for the typed text. Both pick one of three sources by
 * SettingHelper.DouTuSourceIndex and turn the response into a list of image URLs bound to
 * imgListControl. Clicking an item hides the window and downloads the image into the temp emotion
 * folder, recording the target in the static tempFilePath. Completed, which has the shape of a
 * download-completed handler, puts that file on the clipboard and posts CloseDTEvent, whose
 * subscriber closes the window. Losing focus or pressing Escape hides the window at once and
 * closes it ten seconds later.
 */
using EventBus;
using HandyControl.Data;
using HandyControl.Tools;
using Microsoft.WindowsAPICodePack.Dialogs;
using Microsoft.WindowsAPICodePack.Shell;
using Newtonsoft.Json;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Model;
using SearchPictureTool_WPF.Model.ApiModel;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.View.Control;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Application = System.Windows.Application;
using Clipboard = System.Windows.Clipboard;
using Image = System.Windows.Controls.Image;
using MessageBox = HandyControl.Controls.MessageBox;
using Path = System.IO.Path;
using Size = System.Windows.Size;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// EmoticonWindow.xaml 的交互逻辑
    /// </summary>
    public partial class EmoticonWindow : Window
    {
        private SimpleEventBus eventBus = SimpleEventBus.GetDefaultEventBus();
        /// <summary>
        /// This field is static so that the static Completed can read it; it holds only the latest
        /// download target, so a second copy started before the first finishes replaces it.
        /// </summary>
        private static string tempFilePath;
        public EmoticonWindow()
        {
            InitializeComponent();
            eventBus.Register(this);
            GetHot();
        }

        #region 窗口事件
        //获取热门
        private async void GetHot()
        {
            // The scroll viewer lookup may find nothing, so each branch checks for null before
            // scrolling.
            var scrollViewer = Utils.FindVisualChild<ScrollViewer>(imgListControl);
            // Index 1 uses the Doutula hot list, 0 the common search list with an empty keyword,
            // and any other value the ShanMeng hot list. Each branch ends the same way: it hides
            // the spinner, shows the empty panel when no URLs came back, and scrolls to the top.
            if (SettingHelper.DouTuSourceIndex == 1)
            {
                List<string> list = await Communicator.GetDoutulaHotList(8);
                imgListControl.ItemsSource = list;
                loadingImage.Visibility = Visibility.Collapsed;
                noDataStackPanel.Visibility = list == null || list.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
                if (scrollViewer != null)
                {
                    scrollViewer.ScrollToTop();
                }
            }
            else if (SettingHelper.DouTuSourceIndex == 0)
            {
                ImageListModel imageListModel = await Communicator.GetSearchCommonListList(5, "0", "", 0, 30);
                List<string> imgList = new List<string>();
                // A null response or null data leaves imgList empty, which shows the no-data panel
                // instead of failing.
                if (imageListModel != null && imageListModel.data != null)
                {
                    foreach (var datum in imageListModel.data)
                    {
                        imgList.Add(datum.largeUrl);
                    }
                }
                imgListControl.ItemsSource = imgList;
                loadingImage.Visibility = Visibility.Collapsed;
                noDataStackPanel.Visibility = imgList == null || imgList.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
                if (scrollViewer != null)
                {
                    scrollViewer.ScrollToTop();
                }
            }
            else
            {
                ShanMengHotModel model = await Communicator.GetSHANMENGHotList(50);
                List<string> imgList = new List<string>();
                // Items are taken only when meta.status is 200, and any other status gives an
                // empty list; hot items carry their address in imgurl, while search items use url.
                if (model != null && model.meta.status == 200)
                {
                    foreach (var datum in model.data)
                    {
                        imgList.Add(datum.imgurl);
                    }
                }
                imgListControl.ItemsSource = imgList;
                loadingImage.Visibility = Visibility.Collapsed;
                noDataStackPanel.Visibility = imgList == null || imgList.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
                if (scrollViewer != null)
                {
                    scrollViewer.ScrollToTop();
                }
            }
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
        }

        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);
            // Activating the window and focusing the search box once the content is rendered lets
            // the user type a keyword straight away.
            this.Activate();
            Keyboard.Focus(searchTextBox);
        }
        #endregion

        #region 事件
        private void Window_Deactivated(object sender, EventArgs e)
        {
            // Hiding first makes the popup vanish at once, while the actual Close waits in
            // CloseWindow.
            this.Visibility = Visibility.Collapsed;
            CloseWindow();
        }

        private async void CloseWindow()
        {
            try
            {
                // The flag on MainWindow is cleared right away, before the ten-second wait, so it
                // follows the hidden state rather than the closed one.
                MainWindow.isShowEmoticon = false;
                await Task.Delay(10000);
                this.Close();
            }
            catch (Exception)
            {
            }
        }

        //获取关闭窗体请求
        [EventSubscriber]
        public void HandleEvent(CloseDTEvent closeDTEvent)
        {
            // Close is handed to the window's Dispatcher because the event can be posted from
            // outside the UI thread.
            Utils.RunOnUIThread(this.Dispatcher, async () =>
            {
                this.Close();
            });
        }
        #endregion

        #region 响应事件
        private void searchTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter with blank text does nothing, since it matches neither branch.
            if (!String.IsNullOrWhiteSpace(searchTextBox.Text) && e.Key == Key.Return)
            {
                Search();
            }
            else if (e.Key == Key.Escape)
            {
                this.Visibility = Visibility.Collapsed;
                CloseWindow();
            }
        }

        private void searchButton_Click(object sender, RoutedEventArgs e)
        {
            if (!String.IsNullOrWhiteSpace(searchTextBox.Text))
            {
                Search();
            }
        }

        private async void Search()
        {
            var scrollViewer = Utils.FindVisualChild<ScrollViewer>(imgListControl);
            // Old results are cleared and the spinner is shown before the request, so stale images
            // never stay up beside a new query.
            loadingImage.Visibility = Visibility.Visible;
            noDataStackPanel.Visibility = Visibility.Collapsed;
            imgListControl.ItemsSource = null;
            if (SettingHelper.DouTuSourceIndex == 1)
            {
                List<string> list = await Communicator.GetDoutulaSearchList(searchTextBox.Text);
                imgListControl.ItemsSource = list;
                loadingImage.Visibility = Visibility.Collapsed;
                noDataStackPanel.Visibility = list == null || list.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
                if (scrollViewer != null)
                {
                    scrollViewer.ScrollToTop();
                }
            }
            else if (SettingHelper.DouTuSourceIndex == 0)
            {
                // Source 0 sends the typed keyword where GetHot sends an empty string; the other
                // arguments match.
                ImageListModel imageListModel = await Communicator.GetSearchCommonListList(5, "0", searchTextBox.Text, 0, 30);
                List<string> imgList = new List<string>();
                if (imageListModel != null && imageListModel.data != null)
                {
                    foreach (var datum in imageListModel.data)
                    {
                        imgList.Add(datum.largeUrl);
                    }
                }
                imgListControl.ItemsSource = imgList;
                loadingImage.Visibility = Visibility.Collapsed;
                noDataStackPanel.Visibility = imgList == null || imgList.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
                if (scrollViewer != null)
                {
                    scrollViewer.ScrollToTop();
                }
            }
            else
            {
                ShanMengSearchModel model = await Communicator.GetSHANMENGSearchList(searchTextBox.Text, 50);
                List<string> imgList = new List<string>();
                if (model != null && model.meta.status == 200)
                {
                    foreach (var datum in model.data)
                    {
                        imgList.Add(datum.url);
                    }
                }
                imgListControl.ItemsSource = imgList;
                loadingImage.Visibility = Visibility.Collapsed;
                noDataStackPanel.Visibility = imgList == null || imgList.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
                if (scrollViewer != null)
                {
                    scrollViewer.ScrollToTop();
                }
            }

        }

        private async void imgListItemGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The popup is hidden and given 100 ms before the copy starts; the item's Tag carries
            // the image URL.
            this.Visibility = Visibility.Collapsed;
            await Task.Delay(100);
            CopyImageToClipboard((sender as Grid).Tag.ToString());
        }
        #endregion

        #region 工具方法

        //Ctrl+C复制Ui
        public static async void CopyUIElementToClipboard(FrameworkElement ui)
        {
            // The element is drawn through a VisualBrush into a DrawingVisual, so it lands at the
            // bitmap's origin at its actual size, rounded to whole pixels at 96 DPI: 120.6 by 80.4
            // becomes 121 by 80.
            var width = ui.ActualWidth;
            var height = ui.ActualHeight;
            var bmp = new RenderTargetBitmap((int)Math.Round(width), (int)Math.Round(height), 96, 96, PixelFormats.Default);
            var dv = new DrawingVisual();
            using (var dc = dv.RenderOpen())
            {
                var vb = new VisualBrush(ui);
                dc.DrawRectangle(vb, null, new Rect(new System.Windows.Point(), new Size(width, height)));
            }
            bmp.Render(dv);
            await Task.Delay(1);
            Clipboard.SetImage(bmp);
            await Task.Delay(1);
            // Once the image is on the clipboard, SendKeys sends Ctrl+V to whichever window has
            // focus.
            System.Windows.Forms.SendKeys.SendWait("^v");
        }

        //Crtl+C复制Image
        private async void CopyImageToClipboard(string url)
        {
            // The file name is the last path segment without its query string:
            // ".../pics/cat.gif?s=1" gives "cat.gif", and a segment with no dot such as "abc"
            // becomes "abc.jpg".
            string fileName = url.Split('/').Last().Split('?').First();
            if (fileName.IndexOf('.') == -1)
            {
                //添加默认格式
                fileName = fileName + ".jpg";
            }
            //创建暂存目录
            if (!Directory.Exists(FolderPath.TempEmotion))
            {
                Directory.CreateDirectory(FolderPath.TempEmotion);
            }
            string tempPath = FolderPath.TempEmotion + "\\" + fileName;
            // The path is recorded before the download starts so Completed can find the file
            // through tempFilePath.
            tempFilePath = tempPath;
            NetWork.DownloadFile(url, tempPath, "Emotion");
        }

        public static async void Completed(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            try
            {
                // The downloaded file goes on the clipboard as a single-item file drop list, so
                // pasting delivers the file itself.
                string[] data = new string[] { tempFilePath };
                DataObject dataObject = new DataObject();
                dataObject.SetData(System.Windows.DataFormats.FileDrop, data);
                await Task.Delay(50);
                // Passing true keeps the data on the clipboard after the application exits; the
                // CloseDTEvent posted next reaches this window's subscriber, which closes it.
                System.Windows.Clipboard.SetDataObject(dataObject, true);
                SimpleEventBus.GetDefaultEventBus().Post(new CloseDTEvent(), TimeSpan.Zero);
            }
            catch (Exception e1)
            {
            }
        }
        #endregion

    }
}
