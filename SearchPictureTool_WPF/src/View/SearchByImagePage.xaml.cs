/*
 * Lets the user choose an image, either through a file dialog or by dragging it onto the page, and
 * then opens SearchImageResultPage with that file's full path. A hover overlay is shown while
 * something is dragged over the page. If a dropped file is not an image, a toast event is posted
 * on the shared event bus. The engine button opens a plugin list page for image search.
 */
using SearchPictureTool_WPF.Util;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using SearchPictureTool_WPF.Event;
using Application = System.Windows.Application;
using DataFormats = System.Windows.DataFormats;
using DragEventArgs = System.Windows.DragEventArgs;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// SearchByImagePage.xaml 的交互逻辑
    /// </summary>
    public partial class SearchByImagePage : Page
    {
        /// <summary>
        /// Default event bus, used here only to post toast messages.
        /// </summary>
        EventBus.SimpleEventBus eventBus = EventBus.SimpleEventBus.GetDefaultEventBus();
        public SearchByImagePage()
        {
            InitializeComponent();
        }

        private void Page_DragEnter(object sender, DragEventArgs e)
        {
            // Show the drop overlay while a drag is over the page. DragLeave and Drop hide it
            // again.
            selectImgHoverGrid.Visibility = Visibility.Visible;
        }

        private void Page_DragLeave(object sender, DragEventArgs e)
        {
            selectImgHoverGrid.Visibility = Visibility.Collapsed;
        }
        private void Page_Drop(object sender, DragEventArgs e)
        {
            selectImgHoverGrid.Visibility = Visibility.Collapsed;
        }

        private void selectButton_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            // The file-type filter string comes from the localized resources.
            openFileDialog.Filter = Utils.GetResource("Attachment_Filter_IMG");
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if (openFileDialog.FileNames == null || openFileDialog.FileNames.Count() == 0)
                {
                    return;
                }
                
                // Each selected path that still exists on disk triggers a navigation to the result
                // page, using the full path.
                foreach (var item in openFileDialog.FileNames)
                {
                    if (File.Exists(item.ToString()))
                    {
                        string path = item.ToString();
                        string name = item.ToString().Split('\\').Last();
                        NavigationService.GetNavigationService(this).Navigate(new SearchImageResultPage(path));
                    }
                }
            }
        }

        private void Attachment_Drag(object sender, DragEventArgs e)
        {
            // Marks the routed drop event handled, so later handlers that skip handled events do
            // not react to it.
            e.Handled = true;
            selectImgHoverGrid.Visibility = Visibility.Collapsed;
            // FileDrop data is an array of path strings. It is null when the dragged data is not
            // files.
            Array arry_path = (Array)e.Data.GetData(DataFormats.FileDrop);
            // Only the first dropped item is used. A path that does not exist as a file, such as a
            // folder, is ignored silently.
            if (arry_path == null || arry_path.Length == 0 || !File.Exists(arry_path.GetValue(0).ToString()))
            {
                return;
            }
            var path = arry_path.GetValue(0).ToString();
            var name = arry_path.GetValue(0).ToString().Split('\\').Last();
            // The kind is decided from the file name alone.
            if (AttachmentProvider.GetFileType(name) == Resource.AttachmentKind.IMAGE)
            {
                NavigationService.GetNavigationService(this).Navigate(new SearchImageResultPage(path));
            }
            else
            {
                eventBus.Post(new ToastEvent { ToastText = Utils.GetResource("Attachment_type_Limit_IMG") }, TimeSpan.Zero);
            }
        }

        private void engineButton_Click(object sender, RoutedEventArgs e)
        {
            // Passes the key "SearchByImage" and a localized title to the plugin list page.
            NavigationService.GetNavigationService(this).Navigate(new SmallPluginListPage("SearchByImage", Utils.GetResource("Search_By_Image_Engine")));
        }
    }
}
