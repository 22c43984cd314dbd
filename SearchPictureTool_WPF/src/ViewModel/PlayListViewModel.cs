/*
 * Represents one wallpaper in the play list or the timed list and knows how to apply it. Each
 * constructor maps a different source (a collected record, a network static image, a live
 * wallpaper or a local resource) onto the same fields and loads the thumbnail. The flags it sets,
 * is_local_res and lv_isInternetRes, pick the branch Set takes. Set either applies a local or
 * cached file directly or starts a download whose completion is handled elsewhere. Delete removes
 * the record by _Id.
 */
using EventBus;
using SearchPictureTool_WPF.Dao.DataBaseDao;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Model.ApiModel;
using SearchPictureTool_WPF.Model.DataBaseModel;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.View;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Media;

namespace SearchPictureTool_WPF.ViewModel
{
    /// <summary>
    /// 播放列表与定时壁纸列表的一项。lv_isInternetRes 为网络动态壁纸，本地资源由 localResType 区分图片与动态壁纸，
    /// 其余为网络静态图片
    /// </summary>
    public class PlayListViewModel : BaseViewModel
    {
        /// <summary>
        /// Used only by Delete.
        /// </summary>
        private DBImageCollectDao dBImageCollectDao = new DBImageCollectDao();

        /// <summary>
        /// 数据库记录Id，不是数据库中的项为0
        /// </summary>
        public int _Id { get; set; }
        public string Img_id { get; set; }
        public string Title { get; set; }
        public string Item_type { get; set; }
        /// <summary>
        /// 原图地址
        /// </summary>
        public string Photo_path { get; set; }
        /// <summary>
        /// 缩略图地址
        /// </summary>
        public string ThumbPhoto_path { get; set; }
        public ImageSource Photo_pathIS { get; set; }
        public bool lv_isInternetRes { get; set; }
        public string lv_internetfilePath { get; set; }
        public string lv_fileID { get; set; }
        /// <summary>
        /// 设为壁纸的本地文件
        /// </summary>
        public string filePath { get; set; }
        public bool is_local_res { get; set; }
        public LocalResType localResType { get; set; }

        private bool isCollected;
        public bool IsCollected
        {
            get { return isCollected; }
            set { isCollected = value; OnPropertyChanged("IsCollected"); }
        }

        /// <summary>
        /// 下载保存用的文件名：原图地址的MD5加扩展名
        /// </summary>
        public string MD5FileName
        {
            get
            {
                // The extension is found by searching the whole path, not only its end, with .png
                // checked before .gif. For example, "x/a.png?s=1" gives hash + ".png" and
                // "x/b.webp" gives hash + ".jpg".
                string md5 = Utils.MD5(Photo_path);
                if (Photo_path.IndexOf(".png") != -1)
                {
                    return md5 + ".png";
                }
                return md5 + (Photo_path.IndexOf(".gif") != -1 ? ".gif" : ".jpg");
            }
        }

        public PlayListViewModel()
        {
        }

        /// <summary>
        /// 播放列表或收藏的记录
        /// </summary>
        public PlayListViewModel(DBImageCollectModel image)
        {
            _Id = image._Id;
            Img_id = image.img_id;
            Title = image.img_msg;
            Item_type = image.item_type;
            Photo_path = image.photo_path;
            // Local resources show their stored thumbnail; other records use the full photo
            // address as the thumbnail source.
            ThumbPhoto_path = image.is_local_res ? image.local_thumbnail : image.photo_path;
            lv_isInternetRes = image.lv_isInternetRes;
            lv_internetfilePath = image.lv_internetfilePath;
            lv_fileID = image.lv_fileID;
            is_local_res = image.is_local_res;
            localResType = image.localResType;
            IsCollected = image.iscollect;
            Photo_pathIS = Utils.GetImgBitmapImage(ThumbPhoto_path, true, null, 270);
            // filePath is set only for local and network live records. Network static records
            // leave it null, and Set uses a temporary file for them instead.
            if (is_local_res)
            {
                filePath = image.local_filePath;
            }
            else if (lv_isInternetRes)
            {
                // 网络动态壁纸下载到与动态壁纸页相同的缓存目录
                LiveWallpaperListViewModel liveWallpaper = new LiveWallpaperListViewModel(this);
                // GetFileName keeps only the last segment of the title, so "clips\\rain.mp4"
                // becomes DirectoryPath\\rain.mp4. A null title yields a path ending in the
                // separator.
                filePath = liveWallpaper.DirectoryPath + "\\" + Path.GetFileName(Title ?? string.Empty);
            }
        }

        /// <summary>
        /// 网络静态壁纸
        /// </summary>
        public PlayListViewModel(PcScreenModel.Datum image)
        {
            Img_id = image.id.ToString();
            Title = image.title;
            Item_type = CollectKind.STATIC.ToString();
            Photo_path = image.largeUrl;
            ThumbPhoto_path = image.thumbUrl;
            Photo_pathIS = Utils.GetImgBitmapImage(ThumbPhoto_path, true, null, 270);
        }

        /// <summary>
        /// 网络或已下载的动态壁纸
        /// </summary>
        public PlayListViewModel(LiveWallpaperListViewModel liveWallpaper)
        {
            Img_id = liveWallpaper.fileID;
            Title = liveWallpaper.liveWallpaperName;
            Item_type = CollectKind.LIVE.ToString();
            Photo_path = liveWallpaper.thumbnailPath;
            ThumbPhoto_path = liveWallpaper.thumbnailPath;
            Photo_pathIS = liveWallpaper.thumbnailPathIS;
            lv_isInternetRes = liveWallpaper.isInternetRes;
            lv_internetfilePath = liveWallpaper.internetfilePath;
            lv_fileID = liveWallpaper.fileID;
            // Uses the same cache-path rule as the record constructor for network items; already
            // downloaded items keep their own filePath.
            filePath = lv_isInternetRes ? liveWallpaper.DirectoryPath + "\\" + Path.GetFileName(Title ?? string.Empty) : liveWallpaper.filePath;
        }

        /// <summary>
        /// 本地资源
        /// </summary>
        public PlayListViewModel(DBLocalResModel localRes)
        {
            Img_id = localRes.fileID;
            Title = localRes.fileName;
            Item_type = CollectKind.PLAYLIST.ToString();
            Photo_path = localRes.filePath;
            ThumbPhoto_path = localRes.thumbnailPath;
            Photo_pathIS = Utils.GetImgBitmapImage(ThumbPhoto_path, true, null, 270);
            lv_fileID = localRes.fileID;
            filePath = localRes.filePath;
            // Marks the item local, so Set applies filePath directly, as an image or a live
            // wallpaper depending on localResType.
            is_local_res = true;
            localResType = localRes.localResType;
        }

        /// <summary>
        /// 设为壁纸：本地文件直接设置；网络动态壁纸未下载时先下载（完成后由 MainWindow.CompletedForPlayList 设置），
        /// 网络静态图片下载到临时目录（完成后由 MainWindow.CompletedForPlayListStatic 设置）
        /// </summary>
        public async void Set()
        {
            if (is_local_res)
            {
                // Any local type other than IMAGE is applied as a live wallpaper.
                if (localResType == LocalResType.IMAGE)
                {
                    await DesktopWallpaperUtil.SetDesktopWallpaper(filePath);
                }
                else
                {
                    await LiveWallpaperUtil.SetLiveWallpaperAsync(filePath, lv_fileID, false);
                }
            }
            else if (lv_isInternetRes)
            {
                // A file whose size by Utils.GetFileSize is 5 or less counts as not downloaded and
                // is fetched again.
                if (File.Exists(filePath) && Utils.GetFileSize(filePath) > 5)
                {
                    await LiveWallpaperUtil.SetLiveWallpaperAsync(filePath, lv_fileID, false);
                }
                else
                {
                    // The cache folder may not exist yet, and it must exist before the download
                    // writes into it.
                    Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                    MainWindow.progressBarViewModel.DownloadProgressPercentage = 0;
                    MainWindow.progressBarViewModel.ProgressBarVisibility = "Visible";
                    // The "PlayList" tag passed to DownloadFile travels with the download. This
                    // path returns before the delayed Next event below.
                    await Task.Run(() => NetWork.DownloadFile(lv_internetfilePath, filePath, "PlayList"));
                    // 下载完成后由 CompletedForPlayList 恢复切换按钮
                    return;
                }
            }
            else
            {
                // 与 CompletedForPlayListStatic 相同的临时文件名规则
                string fileName = Utils.MD5(Photo_path);
                // Unlike MD5FileName, the extension here does not follow the source path: a hash
                // without a dot always gets ".jpg".
                if (fileName.IndexOf('.') == -1)
                {
                    fileName += ".jpg";
                }
                string tempFilePath = FolderPath.Temp + "\\" + fileName;
                // A temp file from an earlier download is reused. Otherwise the download is
                // started and the wallpaper is not set in this method.
                if (File.Exists(tempFilePath))
                {
                    await DesktopWallpaperUtil.SetDesktopWallpaper(tempFilePath);
                }
                else
                {
                    await Task.Run(() => NetWork.DownloadFile(Photo_path, tempFilePath, "PlayListStatic"));
                }
            }
            // Reached by every branch except the live download. The event is posted with a
            // three-second TimeSpan to turn the Next button back on.
            SimpleEventBus.GetDefaultEventBus().Post(new PlayListNextEnableEvent() { IsNextEnable = true }, new TimeSpan(0, 0, 3));
        }

        /// <summary>
        /// 从播放列表数据库删除，返回删除的条数
        /// </summary>
        public async Task<int> Delete()
        {
            // Maps the DAO's success flag to a count of 1 or 0. Items built from non-record
            // sources have _Id 0.
            return await dBImageCollectDao.DeleteModelListDBAsync(_Id) ? 1 : 0;
        }
    }
}
