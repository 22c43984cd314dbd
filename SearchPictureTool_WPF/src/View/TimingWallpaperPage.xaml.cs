/*
 * Drives a WPF page for timed wallpaper rotation. The user picks a kind, source, theme and
 * collection tag in selection user controls; each choice is saved to SettingHelper, and then the
 * shared player view model on MainWindow is asked to rebuild its "TimingList". Selection handlers
 * bump a counter and call a delayed loader that goes on only if no newer request arrived, so quick
 * repeated clicks cause a single reload; the theme list uses its own counter the same way. The
 * page registers on the default event bus and handles wallpaper-change, image-update, refresh and
 * login events on the UI thread. Actions on the current image (collect, download, search, copy)
 * find the playlist entry whose thumbnail path equals the last image url received.
 */
namespace SearchPictureTool_WPF.View
{
    using HandyControl.Controls;
    using Microsoft.WindowsAPICodePack.Dialogs;
    using Newtonsoft.Json;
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
    using System.Windows.Media.Animation;
    using System.Windows.Media.Imaging;
    using SearchPictureTool_WPF;
    using SearchPictureTool_WPF.Dao.DataBaseDao;
    using SearchPictureTool_WPF.Event;
    using SearchPictureTool_WPF.Model.ApiModel;
    using SearchPictureTool_WPF.Model.ApiModel.QueryConfigModel;
    using SearchPictureTool_WPF.Model.DataBaseModel;
    using SearchPictureTool_WPF.Resource;
    using SearchPictureTool_WPF.Util;
    using SearchPictureTool_WPF.View.Control;
    using SearchPictureTool_WPF.ViewModel;
    using EventBus;

    /// <summary>
    /// TimingWallpaperPage.xaml 的交互逻辑
    /// </summary>
    public partial class TimingWallpaperPage : Page
    {
        /// <summary>
        /// Default bus instance: the constructor registers the page on it so the [EventSubscriber]
        /// methods get events, and every Post in this page goes through it.
        /// </summary>
        SimpleEventBus eventBus = SimpleEventBus.GetDefaultEventBus();
        /// <summary>
        /// Cached live theme list; rebuilt only while null or holding no more than its first entry.
        /// </summary>
        ObservableCollection<TimingKindListViewModel> themeLiveTimingKindList;
        /// <summary>
        /// Cached static theme list, filled from the remote query config; rebuilt while null or
        /// holding only the random entry, so a failed fetch is retried on the next call.
        /// </summary>
        ObservableCollection<TimingKindListViewModel> themeStaticTimingKindList;
        DBCollectTagDao dBCollectTagDao = new DBCollectTagDao();
        /// <summary>
        /// One instance reused for the life of the page: InitTagTimingKindList clears and refills
        /// it, so views bound to it update in place.
        /// </summary>
        ObservableCollection<TimingKindListViewModel> tagTimingKindList = new ObservableCollection<TimingKindListViewModel>();

        TimingWallpaperViewModel timingWallpaperViewModel = new TimingWallpaperViewModel();
        DBNewDownloadDao dbNewDownloadDao = new DBNewDownloadDao();

        /// <summary>
        /// Generation counter for InitThemeTimingKindList: each caller increments it and passes the
        /// new value, and a call assigns its list only if no later call has started. Example: two
        /// kind changes while the config request is pending start calls 2 and 3; when call 2
        /// resumes the counter is 3, so it skips the assignment.
        /// </summary>
        private int initThemeIndex = 0;
        /// <summary>
        /// Generation counter for DoGetTimingList; together with that method's 300 ms delay, only
        /// the last of several quick requests reaches the player.
        /// </summary>
        private int doGetTimingListIndex = 0;
        private Storyboard onPlay2PauseStoryboard, onPause2PlayStoryboard;
        /// <summary>
        /// Public flag; once true, RefreshEvent no longer reloads the lists.
        /// </summary>
        public bool isClosed = false;

        public TimingWallpaperPage()
        {
            InitializeComponent();
            //Init
            eventBus.Register(this);
            // Init is async void, so the constructor returns at Init's first await while the rest
            // of the setup goes on later.
            Init();
        }

        private async void Init()
        {
            DataContext = timingWallpaperViewModel;
            // The change button binds to the shared player view model, not to this page's view
            // model.
            changeButton.DataContext = MainWindow.playerViewModel;

            // Users who fail the VIP check may pick only one theme.
            if (!Utils.NomalCheckVip())
            {
                themeTimingKindUserControl.ListSelectionMode = SelectionMode.Single;
            }

            // Incremented before the call so this call is the current generation.
            initThemeIndex++;
            InitThemeTimingKindList(initThemeIndex, true);

            InitTagTimingKindList(true);

            // Not awaited; either restores the previous timing playlist or starts fetching a fresh
            // one.
            DoInitTimingList();

            onPlay2PauseStoryboard = (Storyboard)page.FindResource("OnPlay2PauseStoryboard");
            onPause2PlayStoryboard = (Storyboard)page.FindResource("OnPause2PlayStoryboard");

            // The kind and source handlers are attached only after 500 ms, so selection changes
            // raised before then do not trigger a reload.
            await Task.Delay(500);
            kindTimingKindUserControl.UC_SelectionChanged += kindTimingKindUserControl_UC_SelectionChanged;
            sourceTimingKindUserControl.UC_SelectionChanged += sourceTimingKindUserControl_UC_SelectionChanged;
        }

        [EventSubscriber]
        public void HandleEvent(AutoChangeWallpaperEvent autoChangeWallpaperEvent)
        {
            // The handler body runs through the page's Dispatcher on the UI thread.
            Utils.RunOnUIThread(Dispatcher, async () =>
            {
                // Animates only when "TimingWallpaperPage" is the first entry of
                // App.framePageList.
                if (App.framePageList.Count > 0 && App.framePageList.First() == "TimingWallpaperPage")
                {
                    // Playing shows the play-to-pause animation and marks the timing list as the
                    // player's source; paused shows the reverse animation.
                    if (timingWallpaperViewModel.IsPlay)
                    {
                        onPlay2PauseStoryboard.Begin();
                        SettingHelper.PlayerListSource = "TimingList";
                    }
                    else
                    {
                        onPause2PlayStoryboard.Begin();
                    }
                }
            });
        }

        [EventSubscriber]
        public void HandleEvent(UpdateTimingImageEvent updateTimingImageEvent)
        {
            Utils.RunOnUIThread(Dispatcher, () => {
                // The url is stored before the lookup, so collect, download, search and copy use
                // this image even when the lookup below finds nothing.
                timingWallpaperViewModel.imageUrl = updateTimingImageEvent.source;
                try
                {
                    if (MainWindow.playerViewModel.TimingListViewModelList.Count <= 0)
                    {
                        return;
                    }
                    // First throws when no entry matches; the empty catch then leaves
                    // itemUniformGrid's DataContext on the previous entry.
                    PlayListViewModel playListViewModel = MainWindow.playerViewModel.TimingListViewModelList.Where(p => p.ThumbPhoto_path == timingWallpaperViewModel.imageUrl).First();
                    if (playListViewModel == null)
                    {
                        return;
                    }
                    itemUniformGrid.DataContext = playListViewModel;
                }
                catch (Exception e)
                {
                }
            });
        }
        [EventSubscriber]
        public void HandleEvent(RefreshEvent refreshEvent)
        {
            Utils.RunOnUIThread(Dispatcher, async () =>
            {
                // A refresh is meant for this page only when its page value equals the page Title.
                if (refreshEvent.page == Title && !isClosed)
                {
                    timingWallpaperViewModel.OnTimingWallpaperSettingPropertyChanged();
                    // Passing false reloads the tags without attaching the selection handler
                    // again.
                    InitTagTimingKindList(false);
                    // A new generation, so any pending theme load from earlier is ignored when it
                    // resumes.
                    initThemeIndex++;
                    InitThemeTimingKindList(initThemeIndex, false);
                }
            });
        }
        [EventSubscriber]
        public void HandleEvent(LoginSuccessfulEvent loginSuccessfulEvent)
        {
            Utils.RunOnUIThread(Dispatcher, async () =>
            {
                // VIP status is checked only after a 200 ms wait.
                await Task.Delay(200);
                if (Utils.NomalCheckVip())
                {
                    themeTimingKindUserControl.ListSelectionMode = SelectionMode.Multiple;
                }
                else
                {
                    // Falling back to single selection resets the theme to the first entry and
                    // saves just that title as a one-element JSON array; index 0 throws if the
                    // list is empty.
                    themeTimingKindUserControl.ListSelectionMode = SelectionMode.Single;
                    themeTimingKindUserControl.ListSelectIndex = 0;
                    SettingHelper.TimingWallpaperThemeName = JsonConvert.SerializeObject(new List<string>() { timingWallpaperViewModel.ThemeTimingKindList[0].Title });
                }
            });
        }
        /// <summary>
        /// Kind index 0 uses the static theme list, which comes from the remote query config. Any
        /// other kind uses the fixed live list. The callIndex argument must be the value of initThemeIndex
        /// captured by the caller.
        /// </summary>
        async void InitThemeTimingKindList(int callIndex, bool isFirst = false)
        {
            if (SettingHelper.TimingWallpaperKindIndex == 0)
            {
                // Count <= 1 also catches a list that holds only the random entry because the
                // config request failed or returned a non-OK code.
                if (themeStaticTimingKindList == null || themeStaticTimingKindList.Count <= 1)
                {
                    //主题
                    themeStaticTimingKindList = new ObservableCollection<TimingKindListViewModel>();
                    themeStaticTimingKindList.Clear();
                    // The first entry is always the localized random item; the theme selection
                    // handler treats index 0 as that exclusive choice.
                    themeStaticTimingKindList.Add(new TimingKindListViewModel() { Title = Utils.GetResource("Public_Random") });
                    // While this await is pending, other calls may start; the generation check
                    // below decides whether this call's list is used.
                    BaseQueryConfigModel baseQueryConfigModel =await Communicator.GetQueryConfig(QueryConfigKey.stsq_pc_wallpaper_theme_config);
                    if (baseQueryConfigModel!=null&&baseQueryConfigModel.code == (int)HttpStatusCode.OK)
                    {
                        // The config data is a JSON string array; each string becomes a VIP theme
                        // after the random entry.
                        foreach (var item in JsonConvert.DeserializeObject<string[]>(baseQueryConfigModel.data))
                        {
                            themeStaticTimingKindList.Add(new TimingKindListViewModel() { Title = item, IsVip = true });
                        }
                    }
                }
                // Only the latest generation puts its list on the view model and sets the
                // selection mode from the VIP check.
                if (initThemeIndex == callIndex)
                {
                    timingWallpaperViewModel.ThemeTimingKindList = themeStaticTimingKindList;
                    if (!Utils.NomalCheckVip())
                    {
                        themeTimingKindUserControl.ListSelectionMode = SelectionMode.Single;
                    }
                    else
                    {
                        themeTimingKindUserControl.ListSelectionMode = SelectionMode.Multiple;
                    }
                }
            }
            else
            {
                // Any kind other than index 0 uses four fixed localized entries, with single
                // selection always.
                if (themeLiveTimingKindList == null || themeLiveTimingKindList.Count <= 1)
                {
                    //主题
                    themeLiveTimingKindList = new ObservableCollection<TimingKindListViewModel>();
                    themeLiveTimingKindList.Clear();
                    themeLiveTimingKindList.Add(new TimingKindListViewModel() { Title = Utils.GetResource("Public_Random") });
                    themeLiveTimingKindList.Add(new TimingKindListViewModel() { Title = Utils.GetResource("Public_host") });
                    themeLiveTimingKindList.Add(new TimingKindListViewModel() { Title = Utils.GetResource("Public_Hotest") });
                    themeLiveTimingKindList.Add(new TimingKindListViewModel() { Title = Utils.GetResource("Public_Newest") });
                }
                if (initThemeIndex == callIndex)
                {
                    timingWallpaperViewModel.ThemeTimingKindList = themeLiveTimingKindList;
                    themeTimingKindUserControl.ListSelectionMode = SelectionMode.Single;
                }
            }
            // Runs whenever the view model holds a theme list, even when the generation check
            // above skipped the assignment; it then works on whatever list the view model already
            // has.
            if (timingWallpaperViewModel.ThemeTimingKindList != null && timingWallpaperViewModel.ThemeTimingKindList.Count >= 0)
            {
                if (themeTimingKindUserControl.ListSelectionMode == SelectionMode.Multiple)
                {
                    // Multi-selection restores the saved themes: the index is cleared, then each
                    // item whose title is in the saved JSON array is added. Example: saved
                    // ["A","C"] and list Random, A, B, C select A and C.
                    themeTimingKindUserControl.ListSelectIndex = -1;
                    try
                    {
                        string[] themeNames = JsonConvert.DeserializeObject<string[]>(SettingHelper.TimingWallpaperThemeName);
                        if (themeNames != null && themeNames.Count() > 0)
                        {
                            foreach (var item in timingWallpaperViewModel.ThemeTimingKindList)
                            {
                                if (themeNames.Where(p => p == item.Title).ToList().Count > 0)
                                {
                                    themeTimingKindUserControl.listView.SelectedItems.Add(item);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // If the saved value cannot be parsed, the selection falls back to the
                        // first entry and that title is saved in its place.
                        themeTimingKindUserControl.ListSelectIndex = 0;
                        SettingHelper.TimingWallpaperThemeName = JsonConvert.SerializeObject(new List<string>() { timingWallpaperViewModel.ThemeTimingKindList[0].Title });
                    }
                }
                else
                {
                    // Single selection always resets to the first entry and overwrites the saved
                    // theme names with its title.
                    themeTimingKindUserControl.ListSelectIndex = 0;
                    SettingHelper.TimingWallpaperThemeName = JsonConvert.SerializeObject(new List<string>() { timingWallpaperViewModel.ThemeTimingKindList[0].Title });
                }
            }
            else
            {
                themeTimingKindUserControl.ListSelectIndex = -1;
            }

            if (isFirst)
            {
                // The handler is attached 100 ms after the first load, so the selection set up
                // above does not trigger it.
                await Task.Delay(100);
                themeTimingKindUserControl.UC_SelectionChanged += themeTimingKindUserControl_UC_SelectionChanged;
            }
        }
        async void InitTagTimingKindList(bool isFirst = false)
        {
            // Loads the collection tags that are not marked deleted.
            ObservableCollection<DBCollectTagModel> dBCollectTagModels = await dBCollectTagDao.QueryCollectTagNotDeleteListAsync();
            if (tagTimingKindList == null)
            {
                tagTimingKindList = new ObservableCollection<TimingKindListViewModel>();
            }
            // Cleared and refilled in place, so views bound to this collection see the new tags.
            tagTimingKindList.Clear();
            if (dBCollectTagModels != null && dBCollectTagModels.Count > 0)
            {
                foreach (var item in dBCollectTagModels)
                {
                    // One query per tag, awaited in turn; the first collected image's photo_path
                    // becomes the tag's cover, or an empty string when the tag has none.
                    ObservableCollection<DBImageCollectModel> dBImageCollectModels = await DBImageCollectDao.QueryImageCollectListDBByCollectTagAsync(item._Id);
                    tagTimingKindList.Add(new TimingKindListViewModel()
                    {
                        Title = item.collect_tag,
                        imageUrl = dBImageCollectModels.Count > 0 ? dBImageCollectModels.FirstOrDefault().photo_path : string.Empty,
                        IsShowImage = true
                    });
                }
            }
            timingWallpaperViewModel.TagTimingKindList = tagTimingKindList;
            if (timingWallpaperViewModel.TagTimingKindList != null && timingWallpaperViewModel.TagTimingKindList.Count > 0)
            {
                // Restores the saved tag by title; if it no longer exists, the first tag is
                // selected and saved as the new setting.
                if (timingWallpaperViewModel.TagTimingKindList.Where(p => p.Title == SettingHelper.TimingWallpaperTagName).Count() > 0)
                {
                    tagTimingKindUserControl.ListSelectIndex = timingWallpaperViewModel.TagTimingKindList.IndexOf(timingWallpaperViewModel.TagTimingKindList.Where(p => p.Title == SettingHelper.TimingWallpaperTagName).ToList().First());
                }
                else
                {
                    tagTimingKindUserControl.ListSelectIndex = 0;
                    SettingHelper.TimingWallpaperTagName = timingWallpaperViewModel.TagTimingKindList[0].Title;
                }
            }
            else
            {
                // No tags leaves nothing selected (-1), which the tag handler ignores.
                tagTimingKindUserControl.ListSelectIndex = -1;
            }
            // Attached only on the first load, so refreshes add no duplicate handlers.
            if (isFirst)
            {
                tagTimingKindUserControl.UC_SelectionChanged += tagTimingKindUserControl_UC_SelectionChanged;
            }
        }

        private void sourceTimingKindUserControl_UC_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Every selection change starts a new generation; only the last one within 300 ms
            // reloads the playlist.
            doGetTimingListIndex++;
            DoGetTimingList(doGetTimingListIndex);
        }

        private void kindTimingKindUserControl_UC_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Kind picks between the static and live theme lists, so both the theme list and the
            // playlist are reloaded.
            initThemeIndex++;
            InitThemeTimingKindList(initThemeIndex);
            doGetTimingListIndex++;
            DoGetTimingList(doGetTimingListIndex);
        }

        private void themeTimingKindUserControl_UC_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // SelectedItems is the live collection, so the loop below reads it after any changes
            // made here.
            var list = themeTimingKindUserControl.listView.SelectedItems;
            if (list.Count > 1)
            {
                // Random, the first theme, is exclusive. If the last selected item is Random, all
                // others are cleared and only index 0 stays; if Random is first and another theme
                // was added, Random is removed. Example: [Random] then A gives [Random, A], and
                // removing index 0 leaves [A]; [A, B] then Random gives [A, B, Random], which
                // becomes [Random].
                if ((list[list.Count - 1] as TimingKindListViewModel).Title == timingWallpaperViewModel.ThemeTimingKindList[0].Title)
                {
                    themeTimingKindUserControl.listView.SelectedItems.Clear();
                    themeTimingKindUserControl.listView.SelectedIndex = 0;
                }
                else if ((list[0] as TimingKindListViewModel).Title == timingWallpaperViewModel.ThemeTimingKindList[0].Title)
                {
                    themeTimingKindUserControl.listView.SelectedItems.RemoveAt(0);
                }
            }
            List<string> themeNames = new List<string>();
            foreach (var item in list)
            {
                themeNames.Add((item as TimingKindListViewModel).Title);
            }
            // Saved as a JSON array of titles, the format InitThemeTimingKindList reads back when
            // it restores the selection.
            SettingHelper.TimingWallpaperThemeName = JsonConvert.SerializeObject(themeNames);
            doGetTimingListIndex++;
            DoGetTimingList(doGetTimingListIndex);
        }

        private void tagTimingKindUserControl_UC_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // -1 means no tag is selected, for example when no collection tags exist.
            if (tagTimingKindUserControl.ListSelectIndex == -1)
            {
                return;
            }
            // Reloads only when the title actually changed, so restoring the saved index does not
            // fetch the playlist again.
            if (SettingHelper.TimingWallpaperTagName != timingWallpaperViewModel.TagTimingKindList[tagTimingKindUserControl.ListSelectIndex].Title)
            {
                SettingHelper.TimingWallpaperTagName = timingWallpaperViewModel.TagTimingKindList[tagTimingKindUserControl.ListSelectIndex].Title;
                doGetTimingListIndex++;
                DoGetTimingList(doGetTimingListIndex);
            }
        }

        async void DoGetTimingList(int callIndex, bool isFirst = false)
        {
            // Waits 300 ms, then a newer request makes this one return without touching the
            // player.
            await Task.Delay(300);
            if (doGetTimingListIndex != callIndex)
            {
                return;
            }
            // The first load (isFirst from DoInitTimingList) keeps the current play state; any
            // later reload stops playback.
            if (!isFirst)
            {
                timingWallpaperViewModel.IsPlay = false;
            }
            // The new list starts from its first entry, both in the player and in the saved last
            // index.
            MainWindow.playerViewModel.timingIndex = 0;
            SettingHelper.LastPlayListIndex = 0;
            // Not awaited: the player view model fills TimingListViewModelList in the background.
            MainWindow.playerViewModel.GetPlayList("TimingList");
        }
        async void DoInitTimingList()
        {
            try
            {
                // If the last session played the timing list and the saved index is still in
                // range, that list is reused: the image event is posted (this page handles it too)
                // and the grid is bound to the entry. Otherwise a fresh list is fetched without
                // changing IsPlay.
                if (SettingHelper.PlayerListSource == "TimingList" && MainWindow.playerViewModel.TimingListViewModelList.Count > SettingHelper.LastPlayListIndex)
                {
                    eventBus.Post(new UpdateTimingImageEvent() { source = MainWindow.playerViewModel.TimingListViewModelList[SettingHelper.LastPlayListIndex].ThumbPhoto_path });
                    itemUniformGrid.DataContext = MainWindow.playerViewModel.TimingListViewModelList[SettingHelper.LastPlayListIndex];
                }
                else
                {
                    doGetTimingListIndex++;
                    DoGetTimingList(doGetTimingListIndex, true);
                }
            }
            catch (Exception e)
            {
            }
        }

        private void playAndPauseArrowButton_Click(object sender, RoutedEventArgs e)
        {
            // Pausing only flips the flag here. Playing also marks the timing list as source,
            // calls Set on the entry at the saved index and posts it as the now-playing image; an
            // index out of range is swallowed.
            timingWallpaperViewModel.IsPlay = !timingWallpaperViewModel.IsPlay;
            if (timingWallpaperViewModel.IsPlay)
            {
                SettingHelper.PlayerListSource = "TimingList";
                try
                {
                    MainWindow.playerViewModel.TimingListViewModelList[SettingHelper.LastPlayListIndex].Set();
                    eventBus.Post(new UpdatePlayNowImageBrushEvent() { playListViewModel = MainWindow.playerViewModel.TimingListViewModelList[SettingHelper.LastPlayListIndex] });
                }
                catch (Exception ex)
                {
                }
            }
        }

        private void imageGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // While playing, a size change starts the play-to-pause animation again.
            if (timingWallpaperViewModel.IsPlay)
            {
                onPlay2PauseStoryboard.Begin();
            }
        }
        private async void changeButton_Click(object sender, RoutedEventArgs e)
        {
            // The change button always switches to playing from the timing list, then moves to the
            // next entry.
            timingWallpaperViewModel.IsPlay = true;
            SettingHelper.PlayerListSource = "TimingList";
            PlayNext();
        }
        private async void PlayNext()
        {
            try
            {
                //设置壁纸
                if (SettingHelper.LastPlayListIndex + 1 >= MainWindow.playerViewModel.TimingListViewModelList.Count)
                {
                    await MainWindow.playerViewModel.GetPlayList("TimingList");
                }
                if (SettingHelper.LastPlayListIndex + 1 < MainWindow.playerViewModel.TimingListViewModelList.Count)
                {
                    SettingHelper.LastPlayListIndex++;
                }
                else
                {
                    //防止  为了多点击切换时  保证切换成功
                    SettingHelper.LastPlayListIndex = 0;
                }

                // Calls Set on the new entry; the posted UpdateTimingImageEvent is also handled by
                // this page, which updates imageUrl and the grid.
                MainWindow.playerViewModel.TimingListViewModelList[SettingHelper.LastPlayListIndex].Set();

                eventBus.Post(new UpdateTimingImageEvent() { source = MainWindow.playerViewModel.TimingListViewModelList[SettingHelper.LastPlayListIndex].ThumbPhoto_path });
                eventBus.Post(new UpdatePlayNowImageBrushEvent() { playListViewModel = MainWindow.playerViewModel.TimingListViewModelList[SettingHelper.LastPlayListIndex] });
                // Next stays disabled until the player view model sets IsNextEnable again, and the
                // button's DataContext is set once more.
                MainWindow.playerViewModel.IsNextEnable = false;
                changeButton.DataContext = MainWindow.playerViewModel;
            }
            catch (Exception ex)
            {
            }
        }

        private void collectButton_Click(object sender, RoutedEventArgs e)
        {
            // FirstOrDefault here, so a missing entry returns through the null check rather than
            // throwing.
            PlayListViewModel playListViewModel = MainWindow.playerViewModel.TimingListViewModelList.Where(p => p.ThumbPhoto_path == timingWallpaperViewModel.imageUrl).FirstOrDefault();
            if (playListViewModel == null)
            {
                return;
            }
            DBImageCollectModel dBImageCollectModel = new DBImageCollectModel(playListViewModel);
            // Internet resources toggle their collected state directly and are saved as LIVE items
            // with collect tag id -2. Others open a modal AddCollectWindow owned by the main
            // window, and its dialog result becomes IsCollected.
            if (playListViewModel.lv_isInternetRes)
            {
                playListViewModel.IsCollected = !playListViewModel.IsCollected;
                dBImageCollectModel.iscollect = playListViewModel.IsCollected;
                dBImageCollectModel.collect_tag_id = -2;
                dBImageCollectModel.item_type = CollectKind.LIVE.ToString();
                new DBImageCollectDao().UpdateOrInsertLiveModelListDBAsync(dBImageCollectModel);
            }
            else
            {
                AddCollectWindow addCollectWindow = new AddCollectWindow(new SearchResultListViewModel(dBImageCollectModel), true);
                addCollectWindow.Owner = App._MainWindow;
                playListViewModel.IsCollected = (bool)addCollectWindow.ShowDialog();
            }

            // Setting DataContext again updates the grid's collect state.
            itemUniformGrid.DataContext = playListViewModel;
        }

        private void downloadButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PlayListViewModel playListViewModel = MainWindow.playerViewModel.TimingListViewModelList.Where(p => p.ThumbPhoto_path == timingWallpaperViewModel.imageUrl).First();
                if (playListViewModel == null)
                {
                    return;
                }
                // Internet resources are not downloaded.
                if (playListViewModel.lv_isInternetRes)
                {
                    return;
                }
                // Uses the default folder when download-to-default is on and the folder exists;
                // otherwise asks for a folder and remembers it. The file is stored as folder +
                // "\\" + MD5FileName, and that path is saved in the download record.
                if (SettingHelper.IsDownload2Default && Directory.Exists(SettingHelper.DefaultDownloadLocation))
                {
                    NetWork.DownloadFile(playListViewModel.Photo_path, SettingHelper.DefaultDownloadLocation + "\\" + playListViewModel.MD5FileName, "ImageList");
                    dbNewDownloadDao.UpdateOrInsertModelListDBAsync(new DBNewDownloadModel(playListViewModel) { download_path = SettingHelper.DefaultDownloadLocation + "\\" + playListViewModel.MD5FileName });
                }
                else
                {
                    System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
                    dialog.Description = Utils.GetResource("Setting_Download_Location");
                    dialog.SelectedPath = SettingHelper.LastDownloadLocation;
                    if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        SettingHelper.LastDownloadLocation = dialog.SelectedPath;
                        NetWork.DownloadFile(playListViewModel.Photo_path, dialog.SelectedPath + "\\" + playListViewModel.MD5FileName, "ImageList");
                        dbNewDownloadDao.UpdateOrInsertModelListDBAsync(new DBNewDownloadModel(playListViewModel) { download_path = dialog.SelectedPath + "\\" + playListViewModel.MD5FileName });
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void moreButton_Click(object sender, RoutedEventArgs e)
        {
            morePopup.IsOpen = true;
        }

        private void searchByPicButton_Click(object sender, RoutedEventArgs e)
        {
            morePopup.IsOpen = false;
            try
            {
                PlayListViewModel playListViewModel = MainWindow.playerViewModel.TimingListViewModelList.Where(p => p.ThumbPhoto_path == timingWallpaperViewModel.imageUrl).First();
                if (playListViewModel == null)
                {
                    return;
                }
                if (playListViewModel.lv_isInternetRes)
                {
                    return;
                }
                // Asks the rest of the app, through the bus, to search with this image's full
                // photo path.
                eventBus.Post(new SearchByImageEvent(playListViewModel.Photo_path));
            }
            catch (Exception ex)
            {
            }
        }

        private void copyImgButton_Click(object sender, RoutedEventArgs e)
        {
            morePopup.IsOpen = false;
            try
            {
                PlayListViewModel playListViewModel = MainWindow.playerViewModel.TimingListViewModelList.Where(p => p.ThumbPhoto_path == timingWallpaperViewModel.imageUrl).First();
                if (playListViewModel == null)
                {
                    return;
                }
                if (playListViewModel.lv_isInternetRes)
                {
                    return;
                }
                // tempFilePath is static and shared with Completed. A missing temp file is
                // downloaded under the tag "TimingWallpaper_Copy"; an existing one goes straight
                // to the clipboard.
                tempFilePath = FolderPath.Temp + "\\" + playListViewModel.MD5FileName;
                if (!File.Exists(tempFilePath))
                {
                    NetWork.DownloadFile(playListViewModel.Photo_path, tempFilePath, "TimingWallpaper_Copy");
                }
                else
                {
                    try
                    {
                        BitmapImage bitmapImage = new BitmapImage();
                        bitmapImage.BeginInit();
                        bitmapImage.UriSource = new Uri(tempFilePath);
                        // The BitmapImage is built from the temp file with colour profiles
                        // ignored, then put on the clipboard; any failure is ignored.
                        bitmapImage.CacheOption = BitmapCacheOption.Default;
                        bitmapImage.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                        bitmapImage.EndInit();
                        Clipboard.SetImage(bitmapImage);
                    }
                    catch (Exception exception)
                    {
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Static, so every instance shares one value; the last copy request sets which file
        /// Completed reads.
        /// </summary>
        private static string tempFilePath = string.Empty;
        /// <summary>
        /// Has the AsyncCompletedEventHandler signature. After 100 ms it loads the file at
        /// tempFilePath into a BitmapImage and copies it to the clipboard; any failure is ignored.
        /// </summary>
        public static async void Completed(object sender, AsyncCompletedEventArgs e)
        {
            try
            {
                await Task.Delay(100);
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.UriSource = new Uri(tempFilePath);
                bitmapImage.CacheOption = BitmapCacheOption.Default;
                bitmapImage.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                bitmapImage.EndInit();
                Clipboard.SetImage(bitmapImage);
            }
            catch (Exception exception)
            {
            }
        }

        private void dontlikeButton_Click(object sender, RoutedEventArgs e)
        {
            morePopup.IsOpen = false;
            PlayListViewModel playListViewModel = MainWindow.playerViewModel.TimingListViewModelList.Where(p => p.ThumbPhoto_path == timingWallpaperViewModel.imageUrl).First();
        }

        private void Image_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
        }
        private void localManageButton_Click(object sender, RoutedEventArgs e)
        {
            // Posts Timing2LocalResEvent on the default bus.
            SimpleEventBus.GetDefaultEventBus().Post(new Timing2LocalResEvent());
        }

        /// <summary>
        /// 壁纸球开关，与设置页的壁纸球相同：保存设置并通知 App 显示或关闭壁纸球
        /// </summary>
        private void wallpaperBallCheckBox_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool; only true turns the ball on, so null counts as off.
            SettingHelper.WallpaperBall = wallpaperBallCheckBox.IsChecked == true;
            eventBus.Post(new WallpaperBallEvent { isOn = SettingHelper.WallpaperBall }, TimeSpan.Zero);
        }
    }
}
