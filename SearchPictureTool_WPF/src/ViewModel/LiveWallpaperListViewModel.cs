/*
 * Represents one live wallpaper entry in lists. It can be built from a database row, a Bmob video
 * record, an API datum, a search result, a carousel item, a local resource or a playlist entry.
 * For internet sources, the constructors derive fileID from the MD5 of the video URL and make sure
 * the name carries a file extension, because the file type and the cache folder (DirectoryPath)
 * both depend on it. Download either reuses an earlier download recorded in the database or
 * downloads into DirectoryPath. Collect, UnCollect and AddToPlayList write DBImageCollectModel
 * rows, and AddToPlayList also updates the lists held by MainWindow.playerViewModel.
 */
using SearchPictureTool_WPF.Dao.DataBaseDao;
using SearchPictureTool_WPF.Event;
using static SearchPictureTool_WPF.Model.ApiModel.LiveWpListModel;
using SearchPictureTool_WPF.Util;
using System;
using System.IO;
using System.Threading.Tasks;
using SearchPictureTool_WPF.Model.DataBaseModel;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.View;
using Datum = SearchPictureTool_WPF.Model.ApiModel.LiveWpListModel.Datum;
using SimpleEventBus = EventBus.SimpleEventBus;

namespace SearchPictureTool_WPF.ViewModel
{
    public class LiveWallpaperListViewModel : BaseViewModel
    {
        public string itemType { get; set; }
        public int liveWallpaperId { get; set; }
        public string liveWallpaperName { get; set; } = string.Empty;
        public string liveWallpaperIdObjectId { get; set; }
        public string filePath { get; set; }
        public string type { get; set; }
        public string thumbnailPath { get; set; }
        public System.Windows.Media.ImageSource thumbnailPathIS { get; set; }
        public string fileGUID { get; set; }
        public string fileID { get; set; }
        public double thumbnailWidth { get; set; }
        public double thumbnailHeight { get; set; }
        public string internetfilePath { get; set; }
        public string selectImgHoverVisibility { get; set; }
        /// <summary>
        /// Returns "Collapsed" whenever the backing field is null or empty, so an unset item
        /// reports the collapsed visibility string.
        /// </summary>
        public string SelectImgHoverVisibility
        {
            get
            {
                if (!string.IsNullOrEmpty(selectImgHoverVisibility))
                {
                    return selectImgHoverVisibility;
                }
                else
                {
                    return "Collapsed";
                }
            }
            set
            {
                selectImgHoverVisibility = value;
                this.OnPropertyChanged("SelectImgHoverVisibility");
            }
        }
        public bool isDownloading { get; set; }
        /// <summary>
        /// Download checks this flag first, so a second call while one is in progress returns at
        /// once.
        /// </summary>
        public bool IsDownloading
        {
            get
            {
                return isDownloading;
            }
            set
            {
                isDownloading = value;
                this.OnPropertyChanged("IsDownloading");
            }
        }
        public bool isInternetRes { get; set; }
        /// <summary>
        /// Cache folder is built from FolderPath.LiveWallpaperCache, then type, then fileID. For
        /// example, type "VIDEO" and fileID "ab12" give Cache\VIDEO\ab12. Without a fileID, the
        /// numeric id is used instead, e.g. Cache\VIDEO\42.
        /// </summary>
        public string DirectoryPath
        {
            get
            {
                if (string.IsNullOrEmpty(fileID))
                {
                    return FolderPath.LiveWallpaperCache + "\\" + type + "\\" + liveWallpaperId.ToString();
                }
                else
                {
                    return FolderPath.LiveWallpaperCache + "\\" + type + "\\" + fileID;
                }
            }
        }

        /// <summary>
        /// Each item creates its own DAO instances. Download and the playlist queries also use
        /// static DAO members.
        /// </summary>
        private DBLiveWallpaperDao dBLiveWallpaperDao = new DBLiveWallpaperDao();
        private DBImageCollectDao dBImageCollectDao = new DBImageCollectDao();
        public LiveWallpaperListViewModel()
        {

        }
        /// <summary>
        /// A null model returns early and leaves defaults: an empty name, null strings and id 0.
        /// The same early-return pattern appears in every constructor below.
        /// </summary>
        public LiveWallpaperListViewModel(DBLiveWallpaperModel dBLiveWallpaperModel)
        {
            if (dBLiveWallpaperModel == null)
            {
                return;
            }
            itemType = "File";
            liveWallpaperId = dBLiveWallpaperModel._Id;
            liveWallpaperName = dBLiveWallpaperModel.fileName;
            filePath = dBLiveWallpaperModel.filePath;
            type = dBLiveWallpaperModel.type;
            thumbnailPath = dBLiveWallpaperModel.thumbnailPath;
            thumbnailPathIS = Utils.GetImgBitmapImage(dBLiveWallpaperModel.thumbnailPath, true, null, 270);
            fileGUID = dBLiveWallpaperModel.fileGUID;
            fileID = dBLiveWallpaperModel.fileID;
            thumbnailWidth = dBLiveWallpaperModel.thumbnailWidth;
            thumbnailHeight = dBLiveWallpaperModel.thumbnailHeight;
            isInternetRes = false;
            internetfilePath = dBLiveWallpaperModel.internetfilePath;
        }
        public LiveWallpaperListViewModel(Model.Bmob.DynamicVideobModel DynamicVideobModel)
        {
            if (DynamicVideobModel == null)
            {
                return;
            }
            itemType = "File";
            // -1 is used in the constructors whose source has no database id.
            liveWallpaperId = -1;
            liveWallpaperName = DynamicVideobModel.title;
            liveWallpaperIdObjectId = DynamicVideobModel.objectId;
            // A title with no dot gets the URL's extension appended. For example, title "Sea" with
            // URL ".../sea.MP4?t=1" becomes "Sea.mp4".
            if (liveWallpaperName != null && liveWallpaperName.IndexOf(".") == -1)
            {
                GetliveWallpaperNameFromUrl(DynamicVideobModel.videoUrl);
            }
            thumbnailPath = DynamicVideobModel.imageUrl;
            isInternetRes = true;
            internetfilePath = DynamicVideobModel.videoUrl;

            // Hashing the URL gives the same fileID, and so the same cache folder, every time the
            // same video is listed.
            if (!string.IsNullOrWhiteSpace(internetfilePath))
            {
                fileID = Utils.MD5(internetfilePath);
            }
            else
            {
                fileID = Utils.MD5(filePath);
            }
            // If the name still maps to "OTHER", it is replaced by the fileID plus the URL's
            // extension, and the type is computed again. For example, "clip v2" becomes
            // "<md5>.mp4" and then VIDEO.
            type = AttachmentProvider.GetFileType(liveWallpaperName).ToString();
            if (type == "OTHER")
            {
                liveWallpaperName = fileID;
                GetliveWallpaperNameFromUrl(DynamicVideobModel.videoUrl);
            }
            type = AttachmentProvider.GetFileType(liveWallpaperName).ToString();
        }
        public LiveWallpaperListViewModel(Datum liveWpListModel)
        {
            if (liveWpListModel == null)
            {
                return;
            }
            itemType = "File";
            liveWallpaperId = liveWpListModel.id;
            liveWallpaperName = liveWpListModel.title;
            if (liveWallpaperName != null && liveWallpaperName.IndexOf(".") == -1)
            {
                GetliveWallpaperNameFromUrl(liveWpListModel.videoUrl);
            }
            thumbnailPath = liveWpListModel.coverUrl;
            thumbnailPathIS = Utils.GetImgBitmapImage(liveWpListModel.coverUrl, true, null, 270);
            isInternetRes = true;
            internetfilePath = liveWpListModel.videoUrl;
            if (!string.IsNullOrWhiteSpace(internetfilePath))
            {
                fileID = Utils.MD5(internetfilePath);
            }
            else
            {
                fileID = Utils.MD5(filePath);
            }
            type = AttachmentProvider.GetFileType(liveWallpaperName).ToString();
            if (type == "OTHER")
            {
                liveWallpaperName = fileID;
                GetliveWallpaperNameFromUrl(liveWpListModel.videoUrl);
            }
            type = AttachmentProvider.GetFileType(liveWallpaperName).ToString();
        }
        /// <summary>
        /// Removes any query string after the last '?', then takes everything from the last '.'
        /// onward, lowercases it and appends it to the name. For "a/b.WEBM?x" this appends ".webm".
        /// If the remaining text has no dot, the name is left unchanged.
        /// </summary>
        public void GetliveWallpaperNameFromUrl(string videoUrl)
        {
            int iEnd = videoUrl.LastIndexOf('?');
            string _ext = videoUrl;
            if (iEnd != -1)
            {
                _ext = videoUrl.Substring(0, iEnd).ToLower();
            }
            int iStart = _ext.LastIndexOf('.');
            if (iStart != -1)
            {
                _ext = _ext.Substring(iStart, _ext.Length - iStart).ToLower();
                liveWallpaperName += _ext;
            }
        }
        /// <summary>
        /// A search result of type "LIVE" is resolved to a concrete file type from its name. Any
        /// other item_type is kept as given.
        /// </summary>
        public LiveWallpaperListViewModel(SearchResultListViewModel searchResultListViewModel)
        {
            if (searchResultListViewModel == null)
            {
                return;
            }
            itemType = "File";
            liveWallpaperId = -1;
            liveWallpaperName = searchResultListViewModel.lv_fileName;
            filePath = searchResultListViewModel.lv_filePath;
            type = searchResultListViewModel.item_type;
            if (type == "LIVE")
            {
                type = AttachmentProvider.GetFileType(liveWallpaperName).ToString();
            }
            thumbnailPath = searchResultListViewModel.lv_thumbnailPath;
            thumbnailPathIS = Utils.GetImgBitmapImage(searchResultListViewModel.lv_thumbnailPath, true, null, 270);
            fileID = searchResultListViewModel.lv_fileID;
            isInternetRes = searchResultListViewModel.lv_isInternetRes;
            internetfilePath = searchResultListViewModel.lv_internetfilePath;
        }

        /// <summary>
        /// Carousel items are always typed VIDEO, whatever their name, and fileID is always the MD5
        /// of videoUrl.
        /// </summary>
        public LiveWallpaperListViewModel(CarouselImageViewModel live)
        {
            if (live == null)
            {
                return;
            }
            itemType = "File";
            liveWallpaperId = -1;
            liveWallpaperName = live.title;
            if (liveWallpaperName != null && liveWallpaperName.IndexOf(".") == -1)
            {
                GetliveWallpaperNameFromUrl(live.videoUrl);
            }
            type = AttachmentKind.VIDEO.ToString();
            thumbnailPath = live.source;
            thumbnailPathIS = Utils.GetImgBitmapImage(live.source, true, null, 270);
            fileID = Utils.MD5(live.videoUrl);
            isInternetRes = true;
            internetfilePath = live.videoUrl;
        }

        /// <summary>
        /// Local resources have no internetfilePath and are marked as not internet resources. Type
        /// comes from the file name's extension.
        /// </summary>
        public LiveWallpaperListViewModel(DBLocalResModel dBLocalResModel)
        {
            if (dBLocalResModel == null)
            {
                return;
            }
            itemType = "File";
            liveWallpaperId = dBLocalResModel._Id;
            liveWallpaperName = dBLocalResModel.fileName;
            filePath = dBLocalResModel.filePath;
            type = AttachmentProvider.GetFileType(liveWallpaperName).ToString();
            thumbnailPath = dBLocalResModel.thumbnailPath;
            thumbnailPathIS = Utils.GetImgBitmapImage(dBLocalResModel.thumbnailPath, true, null, 270);
            fileID = dBLocalResModel.fileID;
            isInternetRes = false;
        }

        /// <summary>
        /// The playlist's lv_fileID fills both fileGUID and fileID. The item is marked as an
        /// internet resource regardless of its path.
        /// </summary>
        public LiveWallpaperListViewModel(PlayListViewModel playListViewModel)
        {
            if (playListViewModel == null)
            {
                return;
            }
            itemType = "File";
            liveWallpaperId = -1;
            liveWallpaperName = playListViewModel.Title;
            filePath = playListViewModel.filePath;
            type = AttachmentProvider.GetFileType(liveWallpaperName).ToString();
            thumbnailPath = playListViewModel.Photo_path;
            thumbnailPathIS = playListViewModel.Photo_pathIS;
            fileGUID = playListViewModel.lv_fileID;
            fileID = playListViewModel.lv_fileID;
            isInternetRes = true;
            internetfilePath = playListViewModel.lv_internetfilePath;
        }

        /// <summary>
        /// True only when filePath points to an existing file. For a null or empty filePath,
        /// File.Exists returns false.
        /// </summary>
        public bool Check()
        {
            return File.Exists(filePath);
        }
        /// <summary>
        /// Deletes the row keyed by liveWallpaperId without awaiting it. Items with id -1 or 0
        /// match no real row.
        /// </summary>
        public void Delete()
        {
            dBLiveWallpaperDao.DeleteModelListDBAsync(liveWallpaperId);
        }
        /// <summary>
        /// Deletes every row in DBLiveWallpaperModel. The returned task is not awaited.
        /// </summary>
        public static void DeleteAll()
        {
            App._Connection.QueryAsync<DBLiveWallpaperModel>("delete from DBLiveWallpaperModel");
        }

        /// <summary>
        /// Saves this item as a LIVE collect entry with collect_tag_id -2, keyed by fileID. Any DAO
        /// result of 0 or more counts as success.
        /// </summary>
        public async Task<bool> Collect()
        {
            DBImageCollectModel dBImageCollectModel = new DBImageCollectModel();
            dBImageCollectModel.item_type = CollectKind.LIVE.ToString();
            dBImageCollectModel.lv_internetfilePath = internetfilePath;
            dBImageCollectModel.lv_isInternetRes = this.isInternetRes;
            dBImageCollectModel.photo_path = thumbnailPath;
            dBImageCollectModel.img_msg = liveWallpaperName;
            dBImageCollectModel.lv_fileName = liveWallpaperName;
            dBImageCollectModel.lv_fileID = fileID;
            dBImageCollectModel.img_id = fileID;
            dBImageCollectModel.iscollect = true;
            dBImageCollectModel.collect_tag_id = -2;
            int result = await dBImageCollectDao.UpdateOrInsertLiveModelListDBAsync(dBImageCollectModel);

            if (result >= 0)
            {
                return true;
            } else
            {
                return false;
            }
        }

        /// <summary>
        /// Sends only the key fields with iscollect false. Unlike Collect, only a result of exactly
        /// 1 counts as success.
        /// </summary>
        public async Task<bool> UnCollect()
        {
            DBImageCollectModel dBImageCollectModel = new DBImageCollectModel();
            dBImageCollectModel.item_type = CollectKind.LIVE.ToString();
            dBImageCollectModel.lv_internetfilePath = internetfilePath;
            dBImageCollectModel.img_id = fileID;
            dBImageCollectModel.iscollect = false;
            int result = await dBImageCollectDao.UpdateOrInsertLiveModelListDBAsync(dBImageCollectModel);
            if (result == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public async void Download()
        {
            if (IsDownloading)
            {
                return;
            }
            IsDownloading = true;
            // Looks for an earlier download of the same URL before starting a new one.
            DBLiveWallpaperModel temp = await DBLiveWallpaperDao.QueryLiveWallpaperListDBByInternetfilePathAsync(internetfilePath);

            if (temp != null)
            {
                // The recorded file must exist and report a size above 5 from Utils.GetFileSize.
                // It is then applied directly, the wallpaper heat is reported, the preview is
                // closed and the flag is reset. Otherwise the stale row is deleted and the file is
                // downloaded again.
                if (File.Exists(temp.filePath) && Utils.GetFileSize(temp.filePath) > 5)
                {
                    // Fills in the current fileID on records stored without one.
                    if (string.IsNullOrEmpty(temp.dbfileID))
                    {
                        DBLiveWallpaperDao.UpdateLiveWallpaperFileidByInternetfilePathAsync(temp.internetfilePath, fileID);
                    }
                    LiveWallpaperUtil.SetLiveWallpaperAsync(temp.filePath, temp.fileID, false);
                    Communicator.UploadLiveWpHeat(liveWallpaperId, 1);
                    SimpleEventBus.GetDefaultEventBus().Post(new ClosePreviewEvent());

                    IsDownloading = false;
                    return;
                } else
                {
                    dBLiveWallpaperDao.DeleteModelListDBAsync(temp._Id);
                }
            }
            // GetFileName keeps only the last path segment of the name. The resolved target must
            // also lie inside the cache folder; otherwise the flag is reset and nothing is
            // downloaded.
            string downloadFileName = Path.GetFileName(liveWallpaperName ?? string.Empty);
            // The trailing separator makes the prefix check compare whole folder names, so
            // "...\ab12\" does not match a target under "...\ab123\".
            string downloadDirectory = Path.GetFullPath(DirectoryPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string downloadTarget = Path.GetFullPath(DirectoryPath + "\\" + downloadFileName);
            if (string.IsNullOrEmpty(downloadFileName) || !downloadTarget.StartsWith(downloadDirectory, StringComparison.OrdinalIgnoreCase))
            {
                IsDownloading = false;
                return;
            }
            if (!Directory.Exists(DirectoryPath))
            {
                Directory.CreateDirectory(DirectoryPath);
            }
            // filePath is set to the download target before the download starts, so Check and
            // other readers see the new path.
            filePath = DirectoryPath + "\\"+downloadFileName;

            await Task.Run(() => NetWork.DownloadFile(internetfilePath, filePath, "liveWallpaper_Main"));
        }
        /// <summary>
        /// Returns -1 when the playlist is full (100 entries with an active VIP, 20 without). It
        /// returns 1 when the item is added, and 0 when the DAO reports a duplicate (-1) or any
        /// other negative result.
        /// </summary>
        public async Task<int> AddToPlayList()
        {
            var temp = await dBImageCollectDao.QueryImageCollectListDBGetPlayListAsync();
            if (temp != null)
            {
                if (MainWindow.loginSuccessfulViewModel.IsVipRunning && temp.Count >= 100)
                {
                    Utils.SendToast(Utils.GetResource("Play_List_Limit_All"));
                    return -1;
                }
                else if (!MainWindow.loginSuccessfulViewModel.IsVipRunning && temp.Count >= 20)
                {
                    Utils.SendToast(Utils.GetResource("Play_List_Limit_Free"));
                    return -1;
                }
            }
            DBImageCollectModel _playItem = new DBImageCollectModel();
            _playItem.item_type = CollectKind.PLAYLIST.ToString();
            _playItem.lv_internetfilePath = internetfilePath;
            _playItem.lv_isInternetRes = isInternetRes;
            _playItem.photo_path = thumbnailPath;
            _playItem.img_msg = liveWallpaperName;
            _playItem.lv_fileName =  liveWallpaperName;
            _playItem.lv_fileID = fileID;
            _playItem.img_id = fileID;
            _playItem.iscollect = true;
            _playItem.collect_tag_id = DBImageCollectDao.PlayListTagId;
            int result = await dBImageCollectDao.AddPlayListDBAsync(_playItem);
            if (result >= 0)
            {
                MainWindow.playerViewModel.PlayListViewModelList.Insert(0, new PlayListViewModel(_playItem));

                // The entry inserted into CollectList shows iscollect true only if the URL already
                // has a collect row. The playlist row itself was saved with iscollect true.
                var collectList = await DBImageCollectDao.QueryImageCollectListDBByInternetfilePathAsync(internetfilePath);
                if (collectList == null || collectList.Count == 0)
                {
                    _playItem.iscollect = false;
                }
                MainWindow.playerViewModel.CollectList.Insert(0, _playItem);
                Utils.SendToast(Utils.GetResource("Play_List_Add_Success"));
                return 1;
            }
            else if (result == -1)
            {
                Utils.SendToast(Utils.GetResource("Play_List_Add_Duplicate"));
                return 0;
            }
            return 0;
        }
    }
}
