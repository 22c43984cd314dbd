/*
 * Shows one search result in a separate window, keeping a local temp copy of the image and
 * offering zoom, pan, favourites, saving, copying and setting it as wallpaper. Opening or
 * switching to an item runs DownloadTmpFile and UpdateCollect, which both read the current
 * searchItem. A new download records its purpose in downloadType, and the NetWork callbacks
 * Completed and ProgressChanged later act on it. When the window is opened from the image list, it
 * asks its ImageViewCallback for neighbouring items, and UpdateAdjacentImage stores the answer
 * that the left and right arrows then follow. Wheel zoom and drag pan share a single
 * ScaleTransform.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using EventBus;
using SearchPictureTool_WPF.Dao.DataBaseDao;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Model.DataBaseModel;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.View.Control;
using SearchPictureTool_WPF.ViewModel;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// ImageViewWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ImageViewWindow : Window, WaterFallImgListUserControl.ImageListCallback, NetWork.DownloadCallback
    {
        private SimpleEventBus eventBus = SimpleEventBus.GetDefaultEventBus();
        DBDownloadDao dbDownloadDao = new DBDownloadDao();
        /// <summary>
        /// Set through SetImageViewCallback, and used to ask for the items before and after the
        /// current one.
        /// </summary>
        private ImageViewCallback imageViewCallback;
        private ProgressBarViewModel progressBarViewModel = new ProgressBarViewModel();
        /// <summary>
        /// Holds "tempfile" or "wallpaper", and tells Completed what to do once the temp copy
        /// finishes downloading.
        /// </summary>
        private string downloadType = string.Empty;
        private string tempFilePath = string.Empty;
        private string source = string.Empty;
        private SearchResultListViewModel searchItem;
        /// <summary>
        /// Last drag position in window coordinates, set on left button down and moved forward on
        /// each pan step.
        /// </summary>
        private Point mouseXY;
        private AdjacentImageEvent adjacentImageEvent = new AdjacentImageEvent();
        /// <summary>
        /// Applied as imgImage.RenderTransform. Zoom changes its scale and center, and panning
        /// changes only its center.
        /// </summary>
        private ScaleTransform st = new ScaleTransform();

        /// <summary>
        /// Builds a window with no search item and does not run Init.
        /// </summary>
        public ImageViewWindow()
        {
            InitializeComponent();
            this.eventBus.Register(this);

        }

        public ImageViewWindow(SearchResultListViewModel searchItem, string source)
        {
            InitializeComponent();
            this.eventBus.Register(this);
            this.searchItem = searchItem;
            this.source = source;
            // Runs after searchItem and source are set, because Init and the methods it calls read
            // both.
            Init();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            DownloadTmpFile();
            //显示大图
            window.DataContext = searchItem;

            //从BDImageSearchSearch过来的图片没有宽高，有点模拟不到
            //从最新那边过来的图片是有宽高的，样式会变化
            if (searchItem.photo_width != 0)
            {
                // Both converters turn the photo's pixel size into a window size, and this binding
                // is skipped when photo_width is 0.
                window.SetBinding(Window.WidthProperty, new Binding("photo_width") { Converter = new Converter.ImgWindowWidthConverter() });
                window.SetBinding(Window.HeightProperty, new Binding("photo_height") { Converter = new Converter.ImgWindowHeightConverter() });
            }

            // Async void, so the favourite state may arrive after the window is already shown.
            UpdateCollect();
            downloadProgressBar.DataContext = progressBarViewModel;

        }
        /// <summary>
        /// 更新收藏信息
        /// </summary>
        private async void UpdateCollect()
        {
            // Looks the item up by its remote path (real_photo_path), not by its temp path.
            ObservableCollection<DBImageCollectModel> result_set = await DBImageCollectDao.QueryImageCollectListDBByPhotoPathAsync(searchItem.real_photo_path);
            //如果数据库有数据,就已经收藏了
            if (result_set != null && result_set.Count != 0)
            {
                // The flag comes from the first row, but the checkbox is checked whenever any row
                // exists.
                searchItem.Iscollect = result_set[0].iscollect;
                collectCheckBox.IsChecked = true;
            }
            else
            {
                searchItem.Iscollect = false;
                collectCheckBox.IsChecked = false;
            }
        }
        /// <summary>
        /// 下载临时文件
        /// </summary>
        private void DownloadTmpFile(string downloadtype = "tempfile")
        {
            // The temp name depends only on FileName, so two items with the same FileName share
            // one temp file.
            tempFilePath = FolderPath.Temp + @"\" + searchItem.FileName;
            //如果文件已经存在,就不重新下载了
            if (!File.Exists(tempFilePath))
            {
                // Starts an asynchronous download. Completed later publishes the path, so
                // Reallocal_photo_path stays unset until the file exists.
                NetWork.DownloadFile(searchItem.real_photo_path, tempFilePath, "ImageViewWindow", this);
                downloadType = downloadtype;
                dbDownloadDao.UpdateOrInsertModelListDBAsync(new DBDownloadModel
                {
                    download_path = tempFilePath,
                    img_msg = searchItem.img_msg,
                    img_id = searchItem.img_id,
                });
            }
            else
            {
                // The cached copy is used at once, and no download or DB record is made.
                searchItem.Reallocal_photo_path = tempFilePath;
            }

            if (source == "ImageList")
            {
                // Only image-list windows have neighbours to step through, so only they show the
                // arrows.
                GetAdjacentImage();
            }
        }
        /// <summary>
        /// 获取相邻的图片
        /// </summary>
        private async void GetAdjacentImage()
        {
            //VirtualizingWrapPanel还没加载完毕
            await Task.Delay(1);
            // Needs imageViewCallback to be set by this point. The delay above gives the owner
            // time to call SetImageViewCallback after construction.
            imageViewCallback.GetAdjacentImage(searchItem);
            leftButton.Visibility = Visibility.Visible;
            rightButton.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// 收藏按钮单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void collectButton_Click(object sender, RoutedEventArgs e)
        {
            AddCollectWindow addCollectWindow = new AddCollectWindow(searchItem, true);
            addCollectWindow.Owner = this;
            // Both the model and the checkbox follow the dialog result: true marks the item as a
            // favourite, and false clears it.
            bool isCollect = addCollectWindow.ShowDialog().Value;

            //maintain observable collection in viewmodel
            searchItem.Iscollect = isCollect;
            collectCheckBox.IsChecked = isCollect;
        }
        /// <summary>
        /// 图片界面滚轮缩放事件
        /// </summary>
        /// <param name="point"></param>
        /// <param name="delta"></param>
        private void DowheelZoom(Point point, double delta)
        {
            // Limits the scale to the range 0.125 to 8. From 1, doubling goes 2, 4, 8 and then
            // stops, because at 8 only delta 0.5 passes. Halving goes 0.5, 0.25, 0.125 and then
            // stops, because there only delta 2 passes.
            if ((st.ScaleX > 0.125) || (st.ScaleX <= 0.125 && delta > 1))
            {
                if ((st.ScaleX < 8) || (st.ScaleX >= 8 && delta < 1))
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

            // At 1x or more, zoom is centered on the mouse point. Below 1x it stays centered on
            // the image, so the shrunken picture does not drift to one side.
            if (st.ScaleX >= 1)
            {
                st.CenterX = point.X;
                st.CenterY = point.Y;
            }
            else
            {
                st.CenterX = imgImage.ActualWidth / 2;
                st.CenterY = imgImage.ActualHeight / 2;
            }
            imgImage.RenderTransform = st;
        }

        private void imgImage_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Point point = e.GetPosition(window);
                // Panning works only at 1x or more, matching the zoom rule that centers smaller
                // images.
                if (st.ScaleX >= 1)
                {
                    // Moves the center against the drag, scaled by 2/scale. At ScaleX 2, k is 1,
                    // and a 10 px drag to the right lowers CenterX by 10. At 8x the same drag
                    // moves it by only 2.5.
                    double k = 2 / st.ScaleX;
                    st.CenterX = st.CenterX + (mouseXY.X - point.X) * k;
                    st.CenterY = st.CenterY + (mouseXY.Y - point.Y) * k;
                    mouseXY = point;
                    imgImage.RenderTransform = st;
                }
            }
        }

        private void imgImage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mouseXY = e.GetPosition(window);
        }

        private void imgImage_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Point point = e.GetPosition(imgImage);
            // Each wheel notch either doubles or halves the scale, whatever the size of Delta.
            double delta = e.Delta > 0 ? 2 : 0.5;
            DowheelZoom(point, delta);
        }


        private void downloadButton_Click(object sender, RoutedEventArgs e)
        {
            string file_name = SettingHelper.DefaultDownloadLocation;
            // With the always-ask setting on, the user picks the path, and cancelling the dialog
            // aborts the download. Otherwise the file is saved silently under the default folder
            // with the item's FileName.
            if (SettingHelper.AlwaysAskLocation)
            {
                System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
                sfd.FileName = searchItem.FileName;
                sfd.InitialDirectory = file_name;
                if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    file_name = sfd.FileName;
                }
                else
                {
                    return;
                }
            }
            else
            {
                file_name = file_name + @"\" + searchItem.FileName;
            }

            // The progress bar is hidden again by Completed, 2 s after this download finishes,
            // because its path differs from tempFilePath.
            progressBarViewModel.ProgressBarVisibility = "Visible";
            NetWork.DownloadFile(searchItem.real_photo_path, file_name, "ImageViewWindow", this);
            dbDownloadDao.UpdateOrInsertModelListDBAsync(new DBDownloadModel
            {
                download_path = file_name,
                img_msg = searchItem.img_msg,
                img_id = searchItem.img_id
            });
        }

        /// <summary>
        /// Each window listens to its own downloads. One that was not saved to the current temp
        /// file (e.UserState is the saved path) is a download button's file; the temp file's end
        /// does what DownloadTmpFile set in downloadType.
        /// </summary>
        public async void Completed(object sender, AsyncCompletedEventArgs e)
        {
            // UserState is compared against the current tempFilePath, so switching items changes
            // which path counts as the temp file.
            if ((string)e.UserState != tempFilePath)
            {
                await Task.Delay(2000);
                progressBarViewModel.ProgressBarVisibility = "Collapsed";
            }
            else if (downloadType == "wallpaper")
            {
                await Task.Delay(100);
                // Sets the wallpaper as soon as the deferred wallpaper request's file is on disk.
                SetWallpaper(tempFilePath);
            }
            else if (downloadType == "tempfile")
            {
                await Task.Delay(100);
                searchItem.Reallocal_photo_path = tempFilePath;
            }
        }

        private async static void SetWallpaper(string tempFilePath)
        {
            //先设置桌面背景
            int IsWallpaper_Result = await DesktopWallpaperUtil.SetDesktopWallpaper(tempFilePath);
            // A return value of 1 counts as success. Any other value shows a tray balloon whose
            // timeout is given in milliseconds (30 s).
            if (IsWallpaper_Result != 1)
            {
                App._NotifyIcon.BalloonTipTitle = SearchPictureTool_WPF.Util.Utils.GetResource("Change_Wallpaper_Failed_Title");
                App._NotifyIcon.BalloonTipText = SearchPictureTool_WPF.Util.Utils.GetResource("Change_Wallpaper_Failed_Text");
                App._NotifyIcon.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
                App._NotifyIcon.ShowBalloonTip(30000);
            }
        }

        public void ProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            progressBarViewModel.DownloadProgressPercentage = e.ProgressPercentage;
        }

        private void wallpaperButton_Click(object sender, RoutedEventArgs e)
        {
            string content = Application.Current.FindResource("Public_Is_Set_Wallpaper").ToString();
            // Adds a size warning when the image is under 1000×700. An image with unknown size
            // (0×0) also gets the warning.
            if (searchItem.photo_height < 700 || searchItem.photo_width < 1000)
            {
                content = content + "\n" + Application.Current.FindResource("Public_Wallpaper_Img_Samll").ToString();
            }
            bool? dialogResult = new CustomerDialog(Utils.GetResource("Public_Info"), content, MessageBoxButton.OKCancel) { Owner = this }.ShowDialog();
            // A Cancel answer stops here.
            if (dialogResult == false)
            {
                return;
            }

            //如果图片还没有下载到临时文件夹,先下载
            if (!File.Exists(tempFilePath))
            {
                //这样方式，需要先下载好，才能设置桌面壁纸
                DownloadTmpFile("wallpaper");
                // SetWallpaper then runs from Completed, once the temp file exists.
                return;
            }
            SetWallpaper(tempFilePath);
        }

        private void imgImage_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
            imageFailedUserControl.Visibility = Visibility.Visible;
        }

        private void copyMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Loads from the temp copy, so copying needs the download to have finished.
            // IgnoreColorProfile skips the embedded color profile while decoding.
            BitmapImage imageSource = new BitmapImage();
            imageSource.BeginInit();
            imageSource.UriSource = new Uri(tempFilePath);
            imageSource.CacheOption = BitmapCacheOption.Default;
            imageSource.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
            imageSource.EndInit();
            Clipboard.SetImage(imageSource);
        }

        protected override void OnDeactivated(EventArgs e)
        {
            // Clearing Topmost here stops an inactive viewer from covering other windows.
            Topmost = false;
            base.OnDeactivated(e);
        }

        protected async override void OnActivated(EventArgs e)
        {
            // Setting Topmost on and then off after a brief yield brings the window to the front
            // without leaving it always on top.
            Topmost = true;
            await Task.Delay(1);
            Topmost = false;
            base.OnActivated(e);
        }

        private void imgImage_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            // Called again whenever the bound image source changes, so the neighbours match the
            // item now shown.
            imageViewCallback.GetAdjacentImage(searchItem);
        }



        private void leftButton_Click(object sender, RoutedEventArgs e)
        {
            if (adjacentImageEvent.previous_Image != null)
            {
                // Switches searchItem and DataContext before reloading the file
                // and favourite state, since both methods read searchItem.
                searchItem = adjacentImageEvent.previous_Image;
                window.DataContext = searchItem;
                DownloadTmpFile();
                UpdateCollect();
            }
        }

        private void rightButton_Click(object sender, RoutedEventArgs e)
        {
            if (adjacentImageEvent.next_Image != null)
            {
                // Same order as leftButton_Click, stepping forward instead. With no next item the
                // click does nothing.
                searchItem = adjacentImageEvent.next_Image;
                window.DataContext = searchItem;
                DownloadTmpFile();
                UpdateCollect();
            }
        }



        public void UpdateAdjacentImage(AdjacentImageEvent adjacentImageEvent)
        {
            // Stores the pair that the arrow buttons read, and disables each arrow at its end of
            // the list.
            this.adjacentImageEvent = adjacentImageEvent;
            leftButton.IsEnabled = adjacentImageEvent.previous_Image != null;
            rightButton.IsEnabled = adjacentImageEvent.next_Image != null;
        }

        /// <summary>
        /// The owner should call this right after construction, before the delayed GetAdjacentImage
        /// call runs.
        /// </summary>
        public void SetImageViewCallback(ImageViewCallback imageViewCallback)
        {
            this.imageViewCallback = imageViewCallback;
        }

        /// <summary>
        /// Implemented by the owner of the list. It is given the current item and is expected to
        /// find that item's neighbours.
        /// </summary>
        public interface ImageViewCallback
        {
            void GetAdjacentImage(SearchResultListViewModel image);
        }
    }
}
