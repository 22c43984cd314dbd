/*
 * Receives calls from web page script through COM and turns them into application actions.
 * ShowData takes a JSON message with a type and a data payload, picks a private handler by type,
 * and each handler either posts an event to the shared default event bus, opens an owned window,
 * writes to the local database, or starts a file download to a folder chosen from the download
 * settings. GetData answers script queries for a few named values, or an empty string for anything
 * else. The static Completed_ methods have the shape of an AsyncCompletedEventHandler: each
 * rebuilds a temp-folder path from the sending WebClient's "url" header and then copies, searches
 * or sets the wallpaper from that file. Debug balloons on App._NotifyIcon appear only while
 * App.isServerDebug is set.
 */
using Newtonsoft.Json;
using SearchPictureTool_WPF.Dao.DataBaseDao;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Model.DataBaseModel;
using SearchPictureTool_WPF.Model.JsbridgeModel;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.View;
using SearchPictureTool_WPF.ViewModel;
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using static SearchPictureTool_WPF.App;

namespace SearchPictureTool_WPF.WebViewCallback
{
    /// <summary>
    /// ComVisible together with an AutoDual class interface exposes the public instance methods
    /// ShowData and GetData to COM clients through a dual interface, so script hosts can call them
    /// by name; static members are not part of that interface.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class JsbridgeCallback
    {
        /// <summary>
        /// One bus instance is shared by every handler here; the second argument of each Post is a
        /// TimeSpan, TimeSpan.Zero in most calls and one second where an event must come after
        /// another posted just before it.
        /// </summary>
        EventBus.SimpleEventBus eventBus = EventBus.SimpleEventBus.GetDefaultEventBus();
        /// <summary>
        /// The data member is kept as an untyped object, so each handler calls ToString on it and
        /// deserializes the JSON again into its own model; a type with no matching case does
        /// nothing, and any exception thrown before a handler's first await is swallowed by the
        /// catch below.
        /// </summary>
        public  void ShowData(string arg)
        {
            try
            {
                // Json.NET fills an object-typed member with a JObject for a JSON object and with
                // a boxed primitive for true, false, numbers or strings; e.g.
                // {"type":"collectWallpaper","data":true} gives a boxed bool, while
                // {"type":"onSetWallpaper","data":{...}} gives a JObject whose ToString is JSON
                // text.
                BaseCallbackModel baseCallbackModel = JsonConvert.DeserializeObject<BaseCallbackModel>(arg);
                // In debug mode the raw type and payload of every message are shown in a tray
                // balloon with a 30000 millisecond timeout, before dispatch, so messages that
                // later fail are still visible.
                if (App.isServerDebug)
                {
                    App._NotifyIcon.BalloonTipTitle = baseCallbackModel.type;
                    App._NotifyIcon.BalloonTipText = baseCallbackModel.data.ToString();
                    App._NotifyIcon.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
                    App._NotifyIcon.ShowBalloonTip(30000);
                }
                // Matching is exact and case-sensitive on the type string; the four return types
                // in the middle of the switch all share one handler.
                switch (baseCallbackModel.type)
                {
                    //登录成功
                    case "loginSuccessful":
                        DologinSuccessful(baseCallbackModel.data); break;
                    //壁纸页面的换壁纸按钮
                    case  "setWallpaper":DosetWallpaper(baseCallbackModel.data);break;
                    //关闭图片预览页面
                    case "closePreview": DoclosePreview(baseCallbackModel.data); break;
                    //收藏图片预览的图片
                    case "collectWallpaper":
                        DocollectWallpaper(baseCallbackModel.data);break;
                    case "successfullyModifyAvatar":
                       DosuccessfullyModifyAvatar(baseCallbackModel.data);break;
                    case "closeModifyAvatar":
                        DocloseModifyAvatar(baseCallbackModel.data); break;
                    case "successfulOpeningMember":
                        DosuccessfulOpeningMember(baseCallbackModel.data);break;
                    case "memberPagesReturn":
                    // Member, search result and mall pages all report going back the same way, so
                    // they all end in one ReturnEvent.
                    case "SearchResultsPageReturn":
                    case "TheSearchResultsPageReturnsToTheHomePage":
                    case "DimensionalMallPageReturn":
                        DomemberPagesReturn(baseCallbackModel.data); break;
                    case "VipClickBanner":
                        DoVipClickBanner(baseCallbackModel.data);break;
                    case "onClickImageListItem":
                        DoonClickImageListItem(baseCallbackModel.data);break;
                    case "onCollectionWallpaper":
                        DoonCollectionWallpaper(baseCallbackModel.data); break;
                    case "onFastCollectionWallpaper":
                        DoonFastCollectionWallpaper(baseCallbackModel.data); break;
                    case "onDownloadWallpaper":
                        DoonDownloadWallpaper(baseCallbackModel.data); break;
                    case "onFastDownloadWallpaper":
                        DoonFastDownloadWallpaper(baseCallbackModel.data); break;
                    case "onSetWallpaper":
                        DoonSetWallpaper(baseCallbackModel.data); break;
                    case "onSearchSimilarFigure":
                        DoonSearchSimilarFigure(baseCallbackModel.data); break;
                    case "onCopyWallpaper":
                        DoonCopyWallpaper(baseCallbackModel.data); break;
                    case "onClickVipBtn":
                        DoonClickVipBtn(baseCallbackModel.data); break;
                    case "onJoinTheList":
                        DoonJoinTheList(baseCallbackModel.data); break;
                    case "onUserLogOut":
                        DoonUserLogOut(baseCallbackModel.data);break;
                    case "onJumpLogin":
                        DoonJumpLogin(baseCallbackModel.data);break;
                }
            }
            catch(Exception)
            {
            }
        }

        /// <summary>
        /// The payload is ignored; the login page opens as a modeless window owned by the main
        /// window, so it stays above it and closes with it.
        /// </summary>
        private void DoonJumpLogin(object data)
        {
            WebViewWindow webViewWindow = new WebViewWindow(DrawerItemType.Login.ToString());
            webViewWindow.Owner = App._MainWindow;
            webViewWindow.Show();
        }

        /// <summary>
        /// The stored login for the current user id is deleted first, then a toast is shown, then a
        /// LoginSuccessfulEvent with no model attached is posted one second later; being async
        /// void, failures after the await only reach the local catch.
        /// </summary>
        private async void DoonUserLogOut(object data)
        {
            try
            {
                await new DBLoginSuccessfulDao().DeleteLoginUserAsync(MainWindow.loginSuccessfulViewModel.UserId);
                Utils.SendToast("登录状态失效", null);
                eventBus.Post(new LoginSuccessfulEvent(), TimeSpan.FromSeconds(1));
            }
            catch (Exception)
            {
            }
        }

        private void DoVipClickBanner(object data)
        {
            // Sets only isUpdateFromVipReceive, which lets subscribers tell this refresh apart
            // from the one posted when a membership is opened.
            eventBus.Post(new UpdateLoginInfoEvent() { isUpdateFromVipReceive = true}, TimeSpan.Zero);
        }

        private void DoonJoinTheList(object data)
        {
            // The payload must be a single image item; it is wrapped in a
            // SearchResultListViewModel so the play-list logic can work on the same type used
            // elsewhere.
            SearchResultListViewModel image = new SearchResultListViewModel(JsonConvert.DeserializeObject<ImageFeatureItemModel>(data.ToString()), false);
            image.AddToPlayList();
        }

        private void DocollectWallpaper(object data)
        {
            // The unboxing cast needs a JSON true or false; a quoted "true" or a number throws
            // InvalidCastException, which ShowData swallows, so no event is posted.
            eventBus.Post(new CollectWallpaperEvent() { isCollect =(bool)data },TimeSpan.Zero);
        }

        private void DoclosePreview(object data)
        {
            eventBus.Post(new ClosePreviewEvent(), TimeSpan.Zero);
        }

        private void DosetWallpaper(object data)
        {
            eventBus.Post(new SetWallpaperEvent(), TimeSpan.Zero);
        }

        private void DocloseModifyAvatar(object data)
        {
            eventBus.Post(new CloseModifyAvatarEvent(), TimeSpan.Zero);
        }

        private void DosuccessfullyModifyAvatar(object data)
        {
            // The avatar payload is handed to the login flow so the updated user info travels in a
            // LoginSuccessfulEvent; the close event is delayed one second so it comes after that
            // login event.
            DologinSuccessful(data);
            eventBus.Post(new CloseModifyAvatarEvent(), TimeSpan.FromSeconds(1));
        }

        private void DosuccessfulOpeningMember(object data)
        {
            // The login-info refresh is posted at once and ModelLoadMoreEvent one second later, so
            // the reload follows the refresh.
            eventBus.Post(new UpdateLoginInfoEvent() { isPCOpeningMember = true }, TimeSpan.Zero);
            eventBus.Post(new ModelLoadMoreEvent(), TimeSpan.FromSeconds(1));
        }

        private void DomemberPagesReturn(object data)
        {
            eventBus.Post(new ReturnEvent(), TimeSpan.Zero);
        }

        private void DologinSuccessful(object data)
        {
            // Two payload shapes are accepted: a wrapper such as
            // {"deviceId":"d1","userInfo":{...}}, or a bare user object, which leaves userInfo
            // null and goes to the else branch.
            LoginSuccessModel successfulModel = JsonConvert.DeserializeObject<LoginSuccessModel>(data.ToString());
            // An empty or missing deviceId leaves the stored DeviceId unchanged rather than
            // clearing it.
            if (!string.IsNullOrEmpty(successfulModel.deviceId))
            {
                SettingHelper.DeviceId = successfulModel.deviceId;
            }
            if (successfulModel.userInfo != null)
            {
                eventBus.Post(new LoginSuccessfulEvent() { loginSuccessfulModel = successfulModel.userInfo }, TimeSpan.Zero);
                eventBus.Post(new ModelLoadMoreEvent(), TimeSpan.FromSeconds(1));
            }
            else
            {
                try
                {
                    // The inner catch means a payload that fits neither shape is dropped without
                    // posting any event.
                    eventBus.Post(new LoginSuccessfulEvent() { loginSuccessfulModel = JsonConvert.DeserializeObject<LoginSuccessfulModel>(data.ToString()) }, TimeSpan.Zero);
                }
                catch (Exception)
                {
                }
            }
        }
        /**
         * 图片列表点击
         */
        private void DoonClickImageListItem(object data)
        {
           // GetItemList must run before the event is built, because the event takes itemList
           // together with the clicked index as the starting position, under the source tag
           // "ImageList".
           ImageFeatureListModel imageFeatureListModel = JsonConvert.DeserializeObject<ImageFeatureListModel>(data.ToString());
            imageFeatureListModel.GetItemList();
            eventBus.Post(new ImageDetailEvent(imageFeatureListModel.itemList, "ImageList", imageFeatureListModel.index), TimeSpan.Zero);
        }
        /**
         * 点击收藏按钮
         */
        private void DoonCollectionWallpaper(object data)
        {
            ImageFeatureItemModel imageFeatureItemModel = JsonConvert.DeserializeObject<ImageFeatureItemModel>(data.ToString());
            SearchResultListViewModel image = new SearchResultListViewModel(imageFeatureItemModel, false);
            // ShowDialog is modal, so this handler, and the ShowData call that led to it, do not
            // return until the collect window closes.
            AddCollectWindow addCollectWindow = new AddCollectWindow(image, true);
            addCollectWindow.Owner = App._MainWindow;
            addCollectWindow.ShowDialog();
        }
        /**
         * 快速收藏
         */
        private async void DoonFastCollectionWallpaper(object data)
        {
            try
            {
                DBCollectTagDao dBCollectTagDao = new DBCollectTagDao();
                ImageFeatureItemModel imageFeatureItemModel = JsonConvert.DeserializeObject<ImageFeatureItemModel>(data.ToString());
                SearchResultListViewModel image = new SearchResultListViewModel(imageFeatureItemModel, false);
                // The id of the tag used for quick collecting is read from the settings; if no
                // such tag exists the query returns null and the dialog below is shown instead.
                int collect_tag_id = SettingHelper.QuickCollectId;
                DBCollectTagModel collectTagModel = await dBCollectTagDao.QueryCollectTagByIdAsync(collect_tag_id);
                //有收藏标签
                if (collectTagModel != null && !collectTagModel.isdelete)
                {
                    // The tag id and the collected flag are set on the view model before the
                    // database write so that the stored record carries both.
                    image.collect_tag_id = collect_tag_id;
                    image.Iscollect = true;
                    // Awaited so the collect state is written before the method ends; the catch here
                    // takes what ShowData cannot.
                    await image.UpdateOrInsertImageCollectByPhotoPath();    //更新或插入图片到本地数据库
                }
                else
                {
                    // A missing tag or one flagged isdelete falls back to the same modal dialog as
                    // a normal collect, letting the user pick a tag.
                    AddCollectWindow addCollectWindow = new AddCollectWindow(image, true);
                    addCollectWindow.Owner = App._MainWindow;
                    addCollectWindow.ShowDialog();
                }
            }
            catch (Exception)
            {
            }
        }
        /**
         * 点击下载按钮
         */
        private void DoonDownloadWallpaper(object data)
        {
            DBNewDownloadDao dBNewDownloadDao = new DBNewDownloadDao();
            ImageFeatureItemModel imageFeatureItemModel = JsonConvert.DeserializeObject<ImageFeatureItemModel>(data.ToString());
            SearchResultListViewModel image = new SearchResultListViewModel(imageFeatureItemModel, false);
            // The MD5-based name is later joined to a folder with a backslash, so only a single
            // plain file name is accepted; otherwise nothing is downloaded or recorded.
            if (!IsPlainFileName(image.MD5FileName))
            {
                return;
            }
            //已设置默认下载位置，且默认的下载位置存在
            if (SettingHelper.IsDownload2Default && Directory.Exists(SettingHelper.DefaultDownloadLocation))
            {
                // Copying the default folder into LastDownloadLocation lets the next fast download
                // find a folder that exists.
                SettingHelper.LastDownloadLocation = SettingHelper.DefaultDownloadLocation;
                NetWork.DownloadFile(image.real_photo_path, SettingHelper.DefaultDownloadLocation + "\\" + image.MD5FileName, "ImageList", null);//保存位置 = 路径+MD5文件名
                // The returned task is not awaited, so the handler returns while the download
                // record is still being written.
                dBNewDownloadDao.UpdateOrInsertModelListDBAsync(new DBNewDownloadModel(image) { download_path = SettingHelper.DefaultDownloadLocation + "\\" + image.MD5FileName });//记录到数据库
            }
            //未设置默认位置
            else
            {
                // The dialog opens at the last used folder; if it is cancelled nothing is
                // downloaded, recorded or saved to the settings.
                FolderBrowserDialog dialog = new FolderBrowserDialog
                {
                    Description = Utils.GetResource("Setting_Download_Location"),
                    SelectedPath = SettingHelper.LastDownloadLocation
                };
                //有选择
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    //选择的位置保存到设置表：文件文件夹
                    SettingHelper.LastDownloadLocation = dialog.SelectedPath;
                    // Ischange is set only on this dialog path, not when the default folder is
                    // used.
                    image.Ischange = true;
                    NetWork.DownloadFile(image.real_photo_path, dialog.SelectedPath + "\\" + image.MD5FileName, "ImageList", null);//保存位置 = 路径+MD5文件名
                    // LastDownloadLocation was just set to the chosen folder, so this recorded
                    // path matches the download target.
                    dBNewDownloadDao.UpdateOrInsertModelListDBAsync(new DBNewDownloadModel(image) { download_path = SettingHelper.LastDownloadLocation + "\\" + image.MD5FileName });//记录到数据库
                }
            }
        }
        /**
         * 快速下载
         */
        private void DoonFastDownloadWallpaper(object data)
        {
            // Folder choice runs in order: the last used folder if it exists, then the default
            // folder if it is turned on and exists, then a folder picker.
            ImageFeatureItemModel imageFeatureItemModel = JsonConvert.DeserializeObject<ImageFeatureItemModel>(data.ToString());
            SearchResultListViewModel image = new SearchResultListViewModel(imageFeatureItemModel, false);
            if (!IsPlainFileName(image.MD5FileName))
            {
                return;
            }
            DBNewDownloadDao dBNewDownloadDao = new DBNewDownloadDao();
            //下载路径存在
            if (Directory.Exists(SettingHelper.LastDownloadLocation))
            {
                NetWork.DownloadFile(image.real_photo_path, SettingHelper.LastDownloadLocation + "\\" + image.MD5FileName, "ImageList", null);
                dBNewDownloadDao.UpdateOrInsertModelListDBAsync(new DBNewDownloadModel(image)
                { download_path = SettingHelper.LastDownloadLocation + "\\" + image.MD5FileName }); //更新下载记录到数据库
            }
            //上次下载文件夹不存在
            else
            {
                //已设置默认下载位置，且默认的下载位置存在
                if (SettingHelper.IsDownload2Default && Directory.Exists(SettingHelper.DefaultDownloadLocation))
                {
                    SettingHelper.LastDownloadLocation = SettingHelper.DefaultDownloadLocation;
                    NetWork.DownloadFile(image.real_photo_path, SettingHelper.DefaultDownloadLocation + "\\" + image.MD5FileName, "ImageList", null);//保存位置 = 路径+MD5文件名
                    dBNewDownloadDao.UpdateOrInsertModelListDBAsync(new DBNewDownloadModel(image) { download_path = SettingHelper.DefaultDownloadLocation + "\\" + image.MD5FileName });//记录到数据库
                }
                else
                {
                    FolderBrowserDialog dialog = new FolderBrowserDialog
                    {
                        Description = Utils.GetResource("Setting_Download_Location"),
                        SelectedPath = SettingHelper.LastDownloadLocation
                    };
                    //有选择
                    if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        //选择的位置保存到设置表：文件文件夹
                        SettingHelper.LastDownloadLocation = dialog.SelectedPath;
                        NetWork.DownloadFile(image.real_photo_path, dialog.SelectedPath + "\\" + image.MD5FileName, "ImageList", null);//保存位置 = 路径+MD5文件名
                        // The dialog's selection is recorded both as the new last folder and in
                        // the download record, so both stay the same.
                        dBNewDownloadDao.UpdateOrInsertModelListDBAsync(new DBNewDownloadModel(image) { download_path = dialog.SelectedPath + "\\" + image.MD5FileName });//记录到数据库
                    }
                }
            }
        }
        /**
         * 设置壁纸
         */
        private void DoonSetWallpaper(object data)
        {
            ImageFeatureItemModel imageFeatureItemModel = JsonConvert.DeserializeObject<ImageFeatureItemModel>(data.ToString());
            SearchResultListViewModel image = new SearchResultListViewModel(imageFeatureItemModel, false);
            // Unlike the download handlers, this one uses FileName rather than MD5FileName, and
            // the file goes to the temp folder.
            if (!IsPlainFileName(image.FileName))
            {
                return;
            }
            string filePath = $"{FolderPath.Temp}\\{image.FileName}";
            // Completed_SetWallpaper rebuilds a temp path from the WebClient's "url" header
            // through Utils.GetFileName, so the wallpaper can only be set if that gives this same
            // FileName.
            NetWork.DownloadFile(image.real_photo_path, filePath, "JsbridgeCallback_SetWallpaper", null);
        }

        /// <summary>
        /// A name passes only if it is non-empty, is neither "." nor "..", and has no character
        /// from Path.GetInvalidFileNameChars; on Windows that set includes both slash characters,
        /// so "a\b.jpg" is rejected.
        /// </summary>
        private static bool IsPlainFileName(string fileName)
        {
            return !string.IsNullOrEmpty(fileName) && fileName != "." && fileName != ".."
                && fileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }
        /**
         * 图搜同款
         */
        private void DoonSearchSimilarFigure(object data)
        {
            ImageFeatureItemModel imageFeatureItemModel = JsonConvert.DeserializeObject<ImageFeatureItemModel>(data.ToString());
            SearchResultListViewModel image = new SearchResultListViewModel(imageFeatureItemModel, false);
            // The remote URL is passed straight to the search event, with nothing downloaded
            // first.
            eventBus.Post(new SearchByImageEvent(image.real_photo_path), TimeSpan.Zero);
        }
        /**
         * 点击复制按钮
         */
        private void DoonCopyWallpaper(object data)
        {
            ImageFeatureItemModel imageFeatureItemModel = JsonConvert.DeserializeObject<ImageFeatureItemModel>(data.ToString());
            SearchResultListViewModel image = new SearchResultListViewModel(imageFeatureItemModel, false);
            if (!IsPlainFileName(image.FileName))
            {
                return;
            }
            string filePath = $"{FolderPath.Temp}\\{image.FileName}";
            // The file goes to the same temp path scheme as set-wallpaper and must again match the
            // path Completed_Copy rebuilds from the "url" header.
            NetWork.DownloadFile(image.real_photo_path, filePath, "JsbridgeCallback_Copy", null);
        }

        private void DoonClickVipBtn(object data)
        {
            eventBus.Post(new WebClickVipBtnEvent(), TimeSpan.Zero);
        }

        /**
         * 壁纸预览 复制壁纸下载完成
         */
        public async static void Completed_Copy(object sender, AsyncCompletedEventArgs e)
        {
            try
            {
                // If the sender is not a WebClient, the as-cast yields null and reading its
                // headers throws; the catch swallows it and nothing is copied.
                string tempFilePath = $"{FolderPath.Temp}\\" + Utils.GetFileName((sender as WebClient).Headers.Get("url"), false);
                // The short delay comes before the downloaded file is opened.
                await Task.Delay(100);
                System.Windows.Media.Imaging.BitmapImage bitmapImage = new System.Windows.Media.Imaging.BitmapImage();
                bitmapImage.BeginInit();
                // new Uri needs an absolute path here; a relative temp folder would throw
                // UriFormatException, which is swallowed.
                bitmapImage.UriSource = new Uri(tempFilePath);
                bitmapImage.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.Default;
                bitmapImage.CreateOptions = System.Windows.Media.Imaging.BitmapCreateOptions.IgnoreColorProfile;
                bitmapImage.EndInit();
                // Clipboard.SetImage needs an STA thread; any failure there is swallowed, so the
                // copy just does not happen.
                System.Windows.Clipboard.SetImage(bitmapImage);
            }
            catch (Exception)
            {
            }
        }
        /**
        * 壁纸预览 图搜同款下载完成
        */
        public async static void Completed_SearchSimilar(object sender, AsyncCompletedEventArgs e)
        {
            try
            {
                string tempFilePath = $"{FolderPath.Temp}\\" + Utils.GetFileName((sender as WebClient).Headers.Get("url"), false);
                // This event uses the two-argument form with the local temp file, unlike
                // DoonSearchSimilarFigure, which passes only a remote URL.
                EventBus.SimpleEventBus.GetDefaultEventBus().Post(new SearchByImageEvent("searchByImage/sogou", tempFilePath), TimeSpan.Zero);
            }
            catch (Exception)
            {

            }
        }
        //设置壁纸
        public async static void Completed_SetWallpaper(object sender, AsyncCompletedEventArgs e)
        {
            try
             {
                string tempFilePath = $"{FolderPath.Temp}\\" + Utils.GetFileName((sender as WebClient).Headers.Get("url"), false);
                // Only a result of exactly 1 counts as success; any other value shows the failure
                // balloon with localized title and text.
                int result = await DesktopWallpaperUtil.SetDesktopWallpaper(tempFilePath);
                //设置壁纸失败则弹窗提示
                if (result != 1)
                {
                    App._NotifyIcon.BalloonTipTitle = Utils.GetResource("Change_Wallpaper_Failed_Title");
                    App._NotifyIcon.BalloonTipText = Utils.GetResource("Change_Wallpaper_Failed_Text");
                    App._NotifyIcon.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
                    App._NotifyIcon.ShowBalloonTip(30000);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Script asks for a value by key; the debug balloon block runs outside the try, and for a
        /// key it does not list it changes only the title, so the balloon text stays from the last
        /// message.
        /// </summary>
        public string GetData(string arg)
        {
            if (App.isServerDebug)
            {
                App._NotifyIcon.BalloonTipTitle = "GetData:" + arg;
                switch (arg)
                {
                    case "token":
                        App._NotifyIcon.BalloonTipText = "ret:" + MainWindow.loginSuccessfulViewModel.Token; break;
                    case "device_id":
                        App._NotifyIcon.BalloonTipText = "ret:" + SettingHelper.DeviceId; break;
                    case "themeName":
                        App._NotifyIcon.BalloonTipText = "ret:" + SettingHelper.Theme; break;
                    case "appInfo":
                        // appInfo is a fixed client prefix, a slash and the value of
                        // Utils.GetVersion, built the same way in the debug text and in the
                        // returned value.
                        App._NotifyIcon.BalloonTipText = $"soutushenqi_pc/{Utils.GetVersion()}"; break;
                }
                App._NotifyIcon.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
                App._NotifyIcon.ShowBalloonTip(30000);
            }
            try
            {
                switch (arg)
                {
                    case "token":
                        return MainWindow.loginSuccessfulViewModel.Token;
                    case "device_id":
                        return SettingHelper.DeviceId;
                    case "themeName":
                        return SettingHelper.Theme;
                    case "appInfo":
                        return $"soutushenqi_pc/{Utils.GetVersion()}";
                }
            }
            catch (Exception)
            {

            }
            // Unknown keys, and any key whose lookup threw, both return an empty string rather
            // than null.
            return string.Empty;
        }
    }
}
