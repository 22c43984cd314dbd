/*
 * Shows one picture with zoom, drag-out, collect, download, wallpaper and copy actions, a
 * thumbnail strip and a related-pictures tab. The event constructor runs Init, which either shows
 * a single item directly or fills the thumbnail list and selects an index. Each selection runs
 * DisplayImage, which caches the picture through DownloadTmpFile, binds the page and loads related
 * pictures. The current item, cache path, download mode and progress view model are static so the
 * static Completed and ProgressChanged handlers can reach them, and the most recent page's values
 * win. Arrow buttons, keys and DisplayImage keep smallListSelectedIndex matched to the list
 * selection.
 */
using HandyControl.Properties.Langs;
using Microsoft.WindowsAPICodePack.Shell;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SearchPictureTool_WPF.Dao.DataBaseDao;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Model;
using SearchPictureTool_WPF.Model.DataBaseModel;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.View.Control;
using SearchPictureTool_WPF.ViewModel;
using ToolLibrary.Util;
using Application = System.Windows.Application;
using DataFormats = System.Windows.DataFormats;
using DataObject = System.Windows.DataObject;
using DragDropEffects = System.Windows.DragDropEffects;
using DragEventArgs = System.Windows.DragEventArgs;
using MessageBox = System.Windows.MessageBox;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;
using MessageBoxResult = System.Windows.MessageBoxResult;
using Point = System.Windows.Point;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// ImageViewPage.xaml 的交互逻辑
    /// </summary>
    public partial class ImageViewPage : Page
    {
        /// <summary>
        /// Static so the static ProgressChanged and Completed handlers can update it; the wave
        /// progress bar and the failure control both bind to this one instance.
        /// </summary>
        private static ProgressBarViewModel progressBarViewModel = new ProgressBarViewModel();
        /// <summary>
        /// Kept across pictures; DisplayImage resets it to scale 1 and DowheelZoom keeps its scale
        /// between 0.125 and 8.
        /// </summary>
        private ScaleTransform st = new ScaleTransform();//实现图片缩放的核心对象

        /// <summary>
        /// Records each cache download started by DownloadTmpFile, storing the cache path with the
        /// item's id and message.
        /// </summary>
        private DBDownloadDao dbDownloadDao = new DBDownloadDao();

        /// <summary>
        /// Records downloads the user starts into a chosen or default folder, as opposed to cache
        /// downloads.
        /// </summary>
        private DBNewDownloadDao dbNewDownloadDao = new DBNewDownloadDao();

        public ImageViewPage()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The only constructor that sets imageDetailEvent, which Init, Grid_MouseEnter, the arrow
        /// handlers and page_KeyUp all read.
        /// </summary>
        public ImageViewPage(ImageDetailEvent imageDetailEvent)
        {
            InitializeComponent();
            this.imageDetailEvent = imageDetailEvent;
            Init();
        }

        /// <summary>
        /// Used to look up the quick-collect tag before a one-click collect.
        /// </summary>
        private DBCollectTagDao dBCollectTagDao = new DBCollectTagDao();
        /// <summary>
        /// Backs relevantImgListView; it is cleared and refilled in place when a new board or album
        /// is fetched.
        /// </summary>
        private ObservableCollection<SearchResultListViewModel> relevantImgwList = new ObservableCollection<SearchResultListViewModel>();
        /// <summary>
        /// Album id of the HuaBan board loaded last, so reselecting an item from the same board
        /// skips the fetch.
        /// </summary>
        private string oldalbum_id = string.Empty;
        /// <summary>
        /// Cache path of the current item, set by DownloadTmpFile; Completed compares a finished
        /// download's path with it.
        /// </summary>
        private static string tempFilePath = string.Empty;
        /// <summary>
        /// Tells Completed what to do after a cache download: "tempfile" fills in the item,
        /// "wallpaper" sets the wallpaper, and "file" only waits.
        /// </summary>
        private static string downloadType = string.Empty;
        private static DateTime downloadTime = DateTime.Now;
        private Point mouseXY;

        /// <summary>
        /// For each image URL, how many replacement domains Image_Loaded has tried so far.
        /// </summary>
        private Dictionary<string, int> failedCountDictionary = new Dictionary<string, int>();

        private ImageDetailEvent imageDetailEvent;

        /// <summary>
        /// The item shown now; it is static so Completed can fill in its size and dimensions.
        /// </summary>
        private static SearchResultListViewModel searchItem;
        /// <summary>
        /// Index in the thumbnail list, shared by the arrow buttons, the arrow keys and the scroll
        /// positioning; stepping clamps it to 0..Count-1.
        /// </summary>
        private static int smallListSelectedIndex;
        private ScrollViewer scrollViewer;
        /// <summary>
        /// Set on a left press over the image so that a release opens the viewer only when the
        /// press began there.
        /// </summary>
        private bool isMouseDown = false;
        private HuaBanHelper huaBanHelper = new HuaBanHelper();
        private async void Init()
        {
            GetScrollViewer();

            // Both controls bind to the shared progress view model, so a cache download started
            // below drives them.
            downloadWaveProgressBar.DataContext = progressBarViewModel;
            imageFailedUserControl.DataContext = progressBarViewModel;
            // These three sources show one item with no thumbnail strip, so the tab control and
            // arrows are hidden and the item is loaded here instead of through a list selection.
            if (imageDetailEvent.source == "AllImageList" ||
                imageDetailEvent.source == "MainModelImageList" ||
                imageDetailEvent.source == "Peo"
                )
            {
                searchItem = imageDetailEvent.searchItem;
                searchItem.UpdateOrInsertImageHistoryByPhotoPath(ImageHistoryType.View);
                DownloadTmpFile();
                page.DataContext = searchItem;
                listTabControl.Visibility = Visibility.Collapsed;
                hoverLeftButton.Visibility = Visibility.Collapsed;
                hoverRightButton.Visibility = Visibility.Collapsed;
                buttonGrid.Margin = new Thickness(0, 0, 0, 15);
            }
            else
            {
                // A displayItemIndex of -1 means the item is found by displayItemId; an index
                // outside the list leaves nothing selected.
                if (imageDetailEvent.displayItemIndex != -1)
                {
                    if (imageDetailEvent.displayItemIndex >= 0 && imageDetailEvent.displayItemIndex < imageDetailEvent.searchItemList.Count)
                    {
                        searchItem = imageDetailEvent.searchItemList[imageDetailEvent.displayItemIndex];
                        smallListSelectedIndex = imageDetailEvent.displayItemIndex;
                        // ItemsSource must be set before SelectedIndex; the selection change then
                        // fires smallImgListView_SelectionChanged, which loads and shows the item.
                        smallImgListView.ItemsSource = imageDetailEvent.searchItemList;

                        smallImgListView.SelectedIndex = smallListSelectedIndex;
                    }
                }
                else
                {
                    // Takes the first item whose img_id matches and selects its position, which
                    // likewise triggers display through the selection handler.
                    searchItem =
                        imageDetailEvent.searchItemList.Where(v => v.img_id == imageDetailEvent.displayItemId).ToList().First();
                    smallListSelectedIndex = imageDetailEvent.searchItemList.IndexOf(searchItem);
                    smallImgListView.ItemsSource = imageDetailEvent.searchItemList;
                    smallImgListView.SelectedIndex = smallListSelectedIndex;


                }
            }
            // Focus lets page_KeyUp receive Escape and the arrow keys.
            Focus();
        }

        /// <summary>
        /// Finds the thumbnail list's ScrollViewer lazily, because it may not be in the visual tree
        /// until the list is rendered; callers retry while it is null.
        /// </summary>
        private void GetScrollViewer()
        {
            if (scrollViewer == null)
            {
                scrollViewer = Utils.FindVisualChild<ScrollViewer>(smallImgListView);
            }
        }

        /// <summary>
        /// The selected tab decides the source list, so a click in the related list shows that item
        /// without moving the thumbnail selection.
        /// </summary>
        private async void DisplayImage()
        {
            if (relevantTabItem.IsSelected)
            {
                searchItem = relevantImgListView.SelectedItem as SearchResultListViewModel;
            }
            else
            {
                searchItem = smallImgListView.SelectedItem as SearchResultListViewModel;
            }
            // A selection that is cleared, for example while ItemsSource changes, leaves the page
            // as it is.
            if (searchItem == null)
            {
                return;
            }
            searchItem.UpdateOrInsertImageHistoryByPhotoPath(ImageHistoryType.View);
            DownloadTmpFile();
            page.DataContext = searchItem;
            // Only for the thumbnail strip: the method remembers the index, scrolls the strip
            // around the selection and resets the zoom.
            if (!relevantTabItem.IsSelected)
            {
                smallListSelectedIndex = smallImgListView.SelectedIndex;
                // The cast applies to ActualWidth before two integer divisions. A width of 640
                // gives 640/64=10 and 10/2=5, so index 12 scrolls to offset 7 and index 3 clamps
                // to 0.
                int showCount = (int)smallImgListView.ActualWidth / 64 / 2;
                ScrollToHorizontalOffsetAnimation(
                    smallListSelectedIndex - showCount < 0 ? 0 : smallListSelectedIndex - showCount);
                st.ScaleX = st.ScaleY = 1;
                imgImage.RenderTransform = st;

            }
            // Not awaited, so the related list fills in after the rest of this method has run.
            LoadRelevantList();
            if (listTabControl.Items.Count >= 2)
            {
                listTabControl.SelectedIndex = 1;
            }
        }

        /// <summary>
        /// Fills the related tab with other pictures from the same HuaBan board or DuiTang album.
        /// The tab is hidden when the item has no album id or comes from another source type.
        /// </summary>
        private async void LoadRelevantList()
        {
            if (searchItem.type == SearchType.HuaBan)
            {
                if (string.IsNullOrEmpty(searchItem.album_id))
                {
                    relevantTabItem.Visibility = Visibility.Collapsed;
                }
                else
                {
                    // Same board as last time, so the list already holds its pins.
                    if (oldalbum_id == searchItem.album_id)
                    {
                        return;
                    }
                    else
                    {

                        HuaBanModel huaBanModel = await Communicator.GetHuaBanBoardImgList(searchItem.album_id);
                        // Only a non-null, non-empty result replaces the list contents; the tab is
                        // shown either way.
                        if (huaBanModel != null && huaBanModel.pins != null && huaBanModel.pins.Count() != 0)
                        {
                            relevantImgwList.Clear();
                            relevantImgListView.ItemsSource = relevantImgwList;
                            foreach (HuaBanModel.Pin pin in huaBanModel.pins)
                            {
                                relevantImgwList.Add(new SearchResultListViewModel(pin));

                            }
                        }
                        relevantTabItem.Visibility = Visibility.Visible;
                        oldalbum_id = searchItem.album_id;
                    }
                }

            }
            else if (searchItem.type == SearchType.DuiTang)
            {
                if (string.IsNullOrEmpty(searchItem.album_id))
                {
                    relevantTabItem.Visibility = Visibility.Collapsed;
                }
                else
                {

                    // Unlike the HuaBan branch, this fetch runs on every call, even for the same
                    // album id, with a second argument of 0.
                    DuitangImgModel duitangImgModel = await Communicator.GetDuitangAlbumImgList(searchItem.album_id, 0);
                    if (duitangImgModel != null && duitangImgModel.data != null && duitangImgModel.data.object_list != null && duitangImgModel.data.object_list.Count() != 0)
                    {
                        relevantImgwList.Clear();
                        relevantImgListView.ItemsSource = relevantImgwList;
                        foreach (DuitangImgModel.Object_List item in duitangImgModel.data.object_list)
                        {
                            relevantImgwList.Add(new SearchResultListViewModel(item));

                        }
                    }
                    relevantTabItem.Visibility = Visibility.Visible;
                }

            }
            else
            {
                relevantTabItem.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The cache path prefers MD5FileName and falls back to FileName, both under
        /// FolderPath.Temp. A missing file, or one whose Utils.GetFileSize value is below 5, is
        /// downloaded again. Otherwise the item's local path, size and, when unknown, its
        /// dimensions are filled in from the cached file at once.
        /// </summary>
        private void DownloadTmpFile(string downloadtype = "tempfile")
        {
            tempFilePath = string.IsNullOrEmpty(searchItem.MD5FileName) ? FolderPath.Temp + "\\" + searchItem.FileName : FolderPath.Temp + "\\" + searchItem.MD5FileName;
            if (!File.Exists(tempFilePath) || Utils.GetFileSize(tempFilePath) < 5)
            {
                // Resets the shared progress before the download reports through ProgressChanged.
                progressBarViewModel.ProgressBarVisibility = "Visible";
                progressBarViewModel.DownloadProgressPercentage = 0;
                NetWork.DownloadFile(searchItem.real_photo_path, tempFilePath, "ImageViewPage");
                // The mode and path are static, so Completed acts on whichever cache download was
                // started last.
                downloadType = downloadtype;
                downloadTime = DateTime.Now;
                progressBarViewModel.Init();
                dbDownloadDao.UpdateOrInsertModelListDBAsync(new DBDownloadModel()
                {
                    download_path = tempFilePath,
                    img_msg = searchItem.img_msg,
                    img_id = searchItem.img_id,
                });
            }
            else
            {
                // A cached picture needs no progress bar, even if one stepped away from is still
                // downloading; Completed ignores that download.
                progressBarViewModel.ProgressBarVisibility = "Collapsed";
                searchItem.Reallocal_photo_path = tempFilePath;
                try
                {
                    // A width of 0 means the dimensions are not known yet; the Bitmap is disposed
                    // at once so the cached file is not left open.
                    if (searchItem.Photo_width == 0)
                    {
                        using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(tempFilePath))
                        {
                            searchItem.Photo_width = bitmap.Size.Width;
                            searchItem.Photo_height = bitmap.Size.Height;
                        }
                    }
                    searchItem.Photo_size = new FileInfo(tempFilePath).Length.ToString();
                }
                catch (PathTooLongException)
                {
                    // A path too long to read records size "0" instead of failing.
                    searchItem.Photo_size = "0";
                }
                catch (Exception e)
                {
                    // Any other read failure shows a toast and keeps the fields already set.
                    Utils.SendToast(Utils.GetResource("Public_Unexpected_Error") + ":" + e.Message);
                }

            }



        }

        /// <summary>
        /// Download completion handler shared by all pages; it acts on the current static
        /// searchItem and tempFilePath, and ignores a download saved elsewhere (e.UserState is the
        /// saved path), such as that of a picture stepped away from.
        /// </summary>
        public static async void Completed(object sender, AsyncCompletedEventArgs e)
        {
            if (searchItem == null || (string)e.UserState != tempFilePath)
            {
                return;
            }
            if (downloadType == "file")
            {
                await Task.Delay(2000);
            }
            else if (downloadType == "wallpaper")
            {
                await Task.Delay(100);
                SetWallpaper(tempFilePath);
            }
            else if (downloadType == "tempfile")
            {
                await Task.Delay(100);
                try
                {
                    searchItem.Reallocal_photo_path = tempFilePath;
                    searchItem.Photo_size = new FileInfo(tempFilePath).Length.ToString();
                    // The progress bar is hidden only once the file has content; an empty file
                    // leaves it shown.
                    if (new FileInfo(tempFilePath).Length > 0)
                    {
                        progressBarViewModel.ProgressBarVisibility = "Collapsed";

                    }
                    // Dimensions are read only when unknown, and the Bitmap is disposed at once,
                    // as in DownloadTmpFile.
                    if (searchItem.Photo_width == 0)
                    {
                        using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(tempFilePath))
                        {
                            searchItem.Photo_width = bitmap.Size.Width;
                            searchItem.Photo_height = bitmap.Size.Height;
                        }
                    }
                }
                catch (PathTooLongException)
                {
                    searchItem.Photo_size = "0";
                }
                catch (Exception e2)
                {
                    Utils.SendToast(Utils.GetResource("Public_Unexpected_Error") + ":" + e2.Message);
                }
                
            }
        }

        /// <summary>
        /// Writes the percentage into the shared view model, so every bar bound to it follows the
        /// download.
        /// </summary>
        public static void ProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            progressBarViewModel.DownloadProgressPercentage = e.ProgressPercentage;
        }

        /// <summary>
        /// DesktopWallpaperUtil reports success as 1; any other result shows a tray balloon with
        /// the failure title and text.
        /// </summary>
        private static async void SetWallpaper(string tempFilePath)
        {
            int result = await DesktopWallpaperUtil.SetDesktopWallpaper(tempFilePath);
            if (result != 1)
            {
                App._NotifyIcon.BalloonTipTitle = Utils.GetResource("Change_Wallpaper_Failed_Title");
                App._NotifyIcon.BalloonTipText = Utils.GetResource("Change_Wallpaper_Failed_Text");
                App._NotifyIcon.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;//气泡提示图标
                App._NotifyIcon.ShowBalloonTip(30000);//在托盘处显示气泡提示时间30s
            }
        }

        /// <summary>
        /// delta is 2 or 0.5, so the scale moves through powers of two and stays bounded. From 1 it
        /// goes 2, 4, 8, and a further zoom in at 8 returns; zooming out goes 0.5, 0.25, 0.125 and
        /// stops there. Enlarged views scale around the mouse point and reduced ones around the
        /// image centre.
        /// </summary>
        private void DowheelZoom(Point point, double delta)//delta变化倍数
        {
            if ((st.ScaleX > 0.125) || ((st.ScaleX <= 0.125) && (delta > 1)))
            {
                if ((st.ScaleX < 8) || ((st.ScaleX >= 8) && (delta < 1)))
                {
                    st.ScaleX *= delta;
                    st.ScaleY *= delta;
                }
                else
                {
                    return;
                }
            }
            else
            {
                return;
            }

            if (st.ScaleX >= 1)//判断是放大还是缩小
            {
                //放大
                st.CenterX = point.X; //获取以鼠标为中心点进行图片宽度放大
                st.CenterY = point.Y; //获取以鼠标为中心点进行图片高度放大
            }
            else
            {
                //缩小
                st.CenterX = imgImage.ActualWidth / 2;    //获取以图片的X中心点为基准重新设置图片宽度
                st.CenterY = imgImage.ActualHeight / 2;   //获取以图片的Y中心点为基准重新设置图片高度
            }
            imgImage.RenderTransform = st;  //缩放图片
        }
        /// <summary>
        /// Moving with the left button held starts a file drag of the cached picture, which can be
        /// dropped elsewhere as a copy.
        /// </summary>
        private void imgImage_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragDrop.DoDragDrop(imgImage, new DataObject(DataFormats.FileDrop, new string[] { searchItem.Reallocal_photo_path }), DragDropEffects.Copy);
            }
        }



        private void imgImage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mouseXY = e.GetPosition(page);    //获取鼠标控件上的位置
            isMouseDown = true;
        }



        /// <summary>
        /// Opens the viewer only when the press also began on the image, then clears the flag so a
        /// release that started elsewhere does nothing.
        /// </summary>
        private void imgImage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (isMouseDown)
            {
                ImageViewDialog imageViewDialog = new ImageViewDialog(searchItem)
                { Owner = App._MainWindow };
                imageViewDialog.ShowDialog();
            }
            isMouseDown = false;
        }

        private void imgImage_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Point mouseXY = e.GetPosition(imgImage);//获取鼠标控件上的位置
            // Any upward notch doubles the scale and any downward notch halves it, whatever the
            // size of the wheel delta.
            double scaleIndex = e.Delta > 0 ? 2 : 0.5;
            DowheelZoom(mouseXY, scaleIndex);
        }

        /// <summary>
        /// Shows the failure control bound to progressBarViewModel; imgImage_Loaded hides it again.
        /// </summary>
        private void imgImage_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
            imageFailedUserControl.Visibility = Visibility.Visible;
        }

        private void imgImage_Loaded(object sender, RoutedEventArgs e)
        {
            imageFailedUserControl.Visibility = Visibility.Collapsed;
        }

        #region 悬浮按钮设置
        /// <summary>
        /// The dialog result marks the item as collected or not.
        /// </summary>
        private void imgHoverCollectButton_Click(object sender, RoutedEventArgs e)
        {
            AddCollectWindow addCollectWindow = new AddCollectWindow(searchItem);
            addCollectWindow.Owner = App._MainWindow;
            searchItem.Iscollect = addCollectWindow.ShowDialog().Value;
        }

        /// <summary>
        /// Collects in one click into the tag set as the quick-collect target; if that tag is
        /// missing or deleted, it falls back to the full collect dialog.
        /// </summary>
        private async void imgHoverQuickCollectButton_Click(object sender, RoutedEventArgs e)
        {
            int collect_tag_id = SettingHelper.QuickCollectId;
            DBCollectTagModel dBCollectTag = await dBCollectTagDao.QueryCollectTagByIdAsync(collect_tag_id);
            if (dBCollectTag != null && !dBCollectTag.isdelete)
            {
                searchItem.collect_tag_id = collect_tag_id;
                searchItem.Iscollect = true;
                await searchItem.UpdateOrInsertImageCollectByPhotoPath();
            }
            else
            {
                AddCollectWindow addCollectWindow = new AddCollectWindow(searchItem);
                addCollectWindow.Owner = App._MainWindow;
                searchItem.Iscollect = addCollectWindow.ShowDialog().Value;
            }


        }

        /// <summary>
        /// With default download on and its folder present, the file is saved there and that folder
        /// becomes the last location; otherwise a folder dialog opens at the last location. Files
        /// are named by MD5FileName and logged through dbNewDownloadDao. Because the path is not
        /// tempFilePath, Completed ignores these downloads.
        /// </summary>
        private void imgHoverDownloadButton_Click(object sender, RoutedEventArgs e)
        {
            if (searchItem != null)
            {
                if (SettingHelper.IsDownload2Default && Directory.Exists(SettingHelper.DefaultDownloadLocation))
                {
                    SettingHelper.LastDownloadLocation = SettingHelper.DefaultDownloadLocation;
                    searchItem.Ischange = true;
                    NetWork.DownloadFile(searchItem.real_photo_path, SettingHelper.DefaultDownloadLocation + "\\" + searchItem.MD5FileName, "ImageList");
                    dbNewDownloadDao.UpdateOrInsertModelListDBAsync(new DBNewDownloadModel(searchItem)
                    {
                        download_path = SettingHelper.DefaultDownloadLocation + "\\" + searchItem.MD5FileName,
                    });
                }
                else
                {


                    System.Windows.Forms.FolderBrowserDialog dialog =
                    new System.Windows.Forms.FolderBrowserDialog
                    {
                        Description = Utils.GetResource("Setting_Download_Location"),
                        SelectedPath = SettingHelper.LastDownloadLocation
                    };
                    if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        SettingHelper.LastDownloadLocation = dialog.SelectedPath;
                        searchItem.Ischange = true;
                        NetWork.DownloadFile(searchItem.real_photo_path, dialog.SelectedPath + "\\" + searchItem.MD5FileName, "ImageList");
                        dbNewDownloadDao.UpdateOrInsertModelListDBAsync(new DBNewDownloadModel(searchItem)
                        {
                            download_path = dialog.SelectedPath + "\\" + searchItem.MD5FileName
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Folders are tried in order: the last location if it exists, then the default folder when
        /// enabled and present, then a folder dialog.
        /// </summary>
        private void imgHoverQuickDownloadButton_Click(object sender, RoutedEventArgs e)
        {
            if (Directory.Exists(SettingHelper.LastDownloadLocation))
            {
                NetWork.DownloadFile(searchItem.real_photo_path, SettingHelper.LastDownloadLocation + "\\" + searchItem.MD5FileName, "ImageList");
                dbNewDownloadDao.UpdateOrInsertModelListDBAsync(new DBNewDownloadModel(searchItem)
                {
                    download_path = SettingHelper.LastDownloadLocation + "\\" + searchItem.MD5FileName
                });
            }
            else if (SettingHelper.IsDownload2Default && Directory.Exists(SettingHelper.DefaultDownloadLocation))
            {
                SettingHelper.LastDownloadLocation = SettingHelper.DefaultDownloadLocation;
                searchItem.Ischange = true;
                NetWork.DownloadFile(searchItem.real_photo_path, SettingHelper.DefaultDownloadLocation + "\\" + searchItem.MD5FileName, "ImageList");
                dbNewDownloadDao.UpdateOrInsertModelListDBAsync(new DBNewDownloadModel(searchItem)
                {
                    download_path = SettingHelper.DefaultDownloadLocation + "\\" + searchItem.MD5FileName
                });
            }
            else
            {
                System.Windows.Forms.FolderBrowserDialog dialog =
                    new System.Windows.Forms.FolderBrowserDialog
                    {
                        Description = Utils.GetResource("Setting_Download_Location"),
                        SelectedPath = SettingHelper.LastDownloadLocation
                    };
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    SettingHelper.LastDownloadLocation = dialog.SelectedPath;
                    NetWork.DownloadFile(searchItem.real_photo_path, dialog.SelectedPath + "\\" + searchItem.MD5FileName, "ImageList");
                    dbNewDownloadDao.UpdateOrInsertModelListDBAsync(new DBNewDownloadModel(searchItem)
                    {
                        download_path = dialog.SelectedPath + "\\" + searchItem.MD5FileName
                    });
                }
            }

        }
        #endregion


        #region TabItem
        /// <summary>
        /// The arrows step through the thumbnail list, so they stay hidden while the related tab is
        /// selected or the source is AllImageList.
        /// </summary>
        private void Grid_MouseEnter(object sender, MouseEventArgs e)
        {
            if (relevantTabItem.IsSelected || imageDetailEvent.source == "AllImageList")
            {
                return;
            }
            else
            {
                hoverLeftButton.Visibility = Visibility.Visible;
                hoverRightButton.Visibility = Visibility.Visible;

            }


        }


        private void Grid_MouseLeave(object sender, MouseEventArgs e)
        {
            hoverLeftButton.Visibility = Visibility.Collapsed;
            hoverRightButton.Visibility = Visibility.Collapsed;


        }

        /// <summary>
        /// Clicking a tab header toggles the tab content; reopening it selects the tab at index 1.
        /// </summary>
        private void TabItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (listTabControl.TabItemVisibility == System.Windows.Visibility.Collapsed)
            {
                listTabControl.TabItemVisibility = Visibility.Visible;
                if (listTabControl.Items.Count >= 2)
                {
                    listTabControl.SelectedIndex = 1;
                }
            }
            else
            {
                listTabControl.TabItemVisibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// closeTabItem acts as a toggle rather than a page: selecting it shows or hides the tab
        /// content. The related tab hides the arrows, which only move within the thumbnail list.
        /// </summary>
        private void listTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (closeTabItem.IsSelected)
            {
                if (listTabControl.TabItemVisibility == System.Windows.Visibility.Collapsed)
                {
                    listTabControl.TabItemVisibility = Visibility.Visible;
                    if (listTabControl.Items.Count >= 2)
                    {
                        listTabControl.SelectedIndex = 1;
                    }
                }
                else
                {
                    listTabControl.TabItemVisibility = Visibility.Collapsed;
                }
            }
            else if (relevantTabItem.IsSelected)
            {
                listTabControl.TabItemVisibility = Visibility.Visible;
                hoverRightButton.Visibility = Visibility.Collapsed;

                hoverLeftButton.Visibility = Visibility.Collapsed;

            }
            else
            {
                listTabControl.TabItemVisibility = Visibility.Visible;
                hoverRightButton.Visibility = Visibility.Visible;
                hoverLeftButton.Visibility = Visibility.Visible;
            }

        }

        /// <summary>
        /// A button whose name contains "Left" steps back and any other steps forward, with
        /// clamping: with 10 items, stepping right at 9 stays at 9. Setting SelectedIndex then
        /// shows the item through smallImgListView_SelectionChanged.
        /// </summary>
        private void hoverArrowButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if ((sender as Button).Name.Contains("Left"))
                {
                    smallListSelectedIndex = smallListSelectedIndex > 0 ? smallListSelectedIndex - 1 : 0;
                    GetScrollViewer();
                }
                else
                {
                    smallListSelectedIndex =
                        smallListSelectedIndex < imageDetailEvent.searchItemList.Count() - 1
                            ? smallListSelectedIndex + 1
                            : imageDetailEvent.searchItemList.Count() - 1;
                }
                smallImgListView.SelectedIndex = smallListSelectedIndex;
            }
            catch (Exception ex1)
            {
            }
        }

        /// <summary>
        /// Turns each vertical wheel event into one horizontal line step.
        /// </summary>
        private void HorizontalScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scrollViewer = sender as ScrollViewer;
            if (e.Delta > 0)
                scrollViewer.LineLeft();
            else
                scrollViewer.LineRight();
        }

        /// <summary>
        /// Ignores changes while the list is empty; otherwise it displays the selection and
        /// recentres the strip using the index DisplayImage stored.
        /// </summary>
        private void smallImgListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            if ((sender as ListView).Items.Count == 0)
            {
                return;
            }
            else
            {
                DisplayImage();
                int showCount = (int)smallImgListView.ActualWidth / 64 / 2;
                ScrollToHorizontalOffsetAnimation(
                    smallListSelectedIndex - showCount < 0 ? 0 : smallListSelectedIndex - showCount);

            }
        }

        /// <summary>
        /// Jumps straight to the offset without animating, and does nothing while the ScrollViewer
        /// cannot be found.
        /// </summary>
        void ScrollToHorizontalOffsetAnimation(double to)
        {
            GetScrollViewer();

            if (scrollViewer == null)
            {
                return;
            }
            scrollViewer.ScrollToHorizontalOffset(to);
        }

        /// <summary>
        /// Repeats the centring once the list has its real width, since ActualWidth is 0 before
        /// layout.
        /// </summary>
        private void smallImgListView_Loaded(object sender, RoutedEventArgs e)
        {
            int showCount = (int)(sender as ListView).ActualWidth / 64 / 2;
            ScrollToHorizontalOffsetAnimation(
                smallListSelectedIndex - showCount < 0 ? 0 : smallListSelectedIndex - showCount);
        }
        #endregion


        #region 右键菜单

        private void setWallpaperButton_Click(object sender, RoutedEventArgs e)
        {
            imgGridContextMenu.IsOpen = false;
            string message = Application.Current.FindResource("Public_Is_Set_Wallpaper").ToString();
            // Adds a warning when the picture is under 1000 wide or 700 high.
            if (searchItem.photo_height < 700 || searchItem.photo_width < 1000)
            {
                message += "\n" + Application.Current.FindResource("Public_Wallpaper_Img_Samll").ToString();
            }

            if (new CustomerDialog(Utils.GetResource("Public_Info"), message, MessageBoxButton.OKCancel)
            { Owner = App._MainWindow }.ShowDialog() == false)
            {
                return ;
            }
            searchItem.UpdateOrInsertImageHistoryByPhotoPath(ImageHistoryType.Wallpaper);
            // A missing cache file is downloaded in "wallpaper" mode so Completed sets the
            // wallpaper; otherwise the wallpaper is set at once.
            if (!File.Exists(tempFilePath))
            {
                DownloadTmpFile("wallpaper");
            }
            else
            {
                SetWallpaper(tempFilePath);
            }
        }


        private void searchByPicButton_Click(object sender, RoutedEventArgs e)
        {
            imgGridContextMenu.IsOpen = false;
            // Posts the remote photo URL, not the cached file, to the event bus with no delay.
            EventBus.SimpleEventBus.GetDefaultEventBus().Post(new SearchByImageEvent(searchItem.real_photo_path), TimeSpan.Zero);
        }

        private async void addToPlayListButton_Click(object sender, RoutedEventArgs e)
        {
            imgGridContextMenu.IsOpen = false;

            await searchItem.AddToPlayList();

        }

        /// <summary>
        /// Copies the cached file to the clipboard as an image, ignoring its colour profile; a
        /// missing or unreadable file makes the handler return quietly.
        /// </summary>
        private void copyImgButton_Click(object sender, RoutedEventArgs e)
        {
            imgGridContextMenu.IsOpen = false;
            try
            {
                BitmapImage bmp = new BitmapImage();
                bmp.BeginInit();
                bmp.UriSource = new Uri(tempFilePath);
                bmp.CacheOption = BitmapCacheOption.Default;
                bmp.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                bmp.EndInit();
                Clipboard.SetImage(bmp);

            }
            catch (Exception ex1)
            {
                return;
            }
        }  


        /// <summary>
        /// Only closes the menu.
        /// </summary>
        private void reportButton_Click(object sender, RoutedEventArgs e)
        {
            imgGridContextMenu.IsOpen = false;
        }
        #endregion

        /// <summary>
        /// Each wheel event scrolls the detail panel three lines.
        /// </summary>
        private void Border_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (e.Delta > 0)
            {
                imgDetailScrollViewer.LineUp();
                imgDetailScrollViewer.LineUp();
                imgDetailScrollViewer.LineUp();
            }
            else
            {
                imgDetailScrollViewer.LineDown();
                imgDetailScrollViewer.LineDown();
                imgDetailScrollViewer.LineDown();
            }
        }

        /// <summary>
        /// Collapses the first Image in the same Grid once this one loads. For a HuaBan URL it asks
        /// for the content length, and a value under 20 counts as a failed image. The source is
        /// then swapped to ReplaceBadDomain(url, n), where n is the number of tries so far for that
        /// URL, for up to _MaxFailedCount + 1 tries. Network errors are ignored.
        /// </summary>
        private async void Image_Loaded(object sender, RoutedEventArgs e)
        {
            (((((sender as Image)?.Parent as Grid)?.Children)[0] as Image)).Visibility = Visibility.Collapsed;
            if ((sender as Image)?.Source is BitmapImage bitmapImage && bitmapImage.UriSource != null)
            {
                string ImgUrl = bitmapImage.UriSource.ToString();
                int currentCount = 0;

                if (huaBanHelper.IsHuaBan(ImgUrl))
                {
                    try
                    {
                        long size = await ToolLibraryNetWork.GetContentLength(ImgUrl);
                        if (size < 20)
                        {
                            failedCountDictionary.TryGetValue(ImgUrl, out currentCount);
                            if (currentCount <= huaBanHelper._MaxFailedCount && huaBanHelper.IsHuaBan(ImgUrl))
                            {
                                (sender as Image).Source = new BitmapImage(new Uri(huaBanHelper.ReplaceBadDomain(ImgUrl, currentCount)));
                                ++currentCount;
                                failedCountDictionary[ImgUrl] = currentCount;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    currentCount = huaBanHelper._MaxFailedCount + 1;
                }

            }

        }

        private void Image_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
        }


        #region 键盘推出
        /// <summary>
        /// Escape goes back. Left and Right step the thumbnail selection with the same clamping as
        /// the arrow buttons, and do nothing when there is no list.
        /// </summary>
        private void page_KeyUp(object sender, KeyEventArgs e)
        {
            if (e != null)
            {

                try
                {
                    switch (e.Key)
                    {
                        case Key.Escape:
                            backButtonUserControl.Back();
                            break;
                        case Key.Left:
                            if (imageDetailEvent.searchItemList!=null)
                            {

                                smallListSelectedIndex = smallListSelectedIndex > 0 ? smallListSelectedIndex - 1 : 0;
                                GetScrollViewer();
                                smallImgListView.SelectedIndex = smallListSelectedIndex;
                            }
                            break;
                        case Key.Right:
                            if (imageDetailEvent.searchItemList != null)
                            {
                                smallListSelectedIndex =
                                    smallListSelectedIndex < imageDetailEvent.searchItemList.Count() - 1
                                        ? smallListSelectedIndex + 1
                                        : imageDetailEvent.searchItemList.Count() - 1;
                                smallImgListView.SelectedIndex = smallListSelectedIndex;
                            }
                            break;
                    }
                }
                catch (ArgumentNullException ex1)
                {
                    throw;
                }
            }
            #endregion


        }
    }
}
