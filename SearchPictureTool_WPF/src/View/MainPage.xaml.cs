/*
 * Code-behind for a WPF main page that shows a featured layout of wallpaper groups and, for every
 * other category, a paged image list. Loading starts in the constructor: it fills nine observable
 * collections from the feed and config calls on Communicator and binds each one to a list view. A
 * ten-second timer swaps the loading panel to a failure view if that panel is still up when it
 * fires. Changing category or receiving a refresh resets paging, and the isLoad and isChange flags
 * stop two page loads from overlapping. The scroll and wheel handlers load more pages, switch
 * scrolling between the outer and inner scroll viewers, and gate paging behind CheckVip. Clicks
 * turn the item under the pointer into events posted on the shared event bus.
 */
using EventBus;
using HandyControl.Controls;
using HandyControl.Tools;
using Newtonsoft.Json;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Model.ApiModel;
using SearchPictureTool_WPF.Model.ApiModel.QueryConfigModel;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.View.Control;
using SearchPictureTool_WPF.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
namespace SearchPictureTool_WPF.View
{
    public partial class MainPage : Page
    {
        /// <summary>
        /// Shared default bus. The constructor registers this page so HandleEvent receives
        /// RefreshEvent, and the click handlers post navigation, preview and search events on it.
        /// </summary>
        private EventBus.SimpleEventBus eventBus = SimpleEventBus.GetDefaultEventBus();
        /// <summary>
        /// Cached inner scroll viewer of the image list. It stays null until the first inner
        /// scroll-change event, which finds it in the visual tree and keeps it.
        /// </summary>
        private System.Windows.Controls.ScrollViewer mainImgListScrollViewer;

        #region data

        /// <summary>
        /// Nine item slots. Slot 0 is the top carousel, 1 the hot-search list, 2 to 6 the Live, 2K,
        /// 4K, 5K and 8K lists, 7 the five-column entrances and 8 the two-column entrances.
        /// InitMainPage creates the collections, so every entry is null until then. Click handlers
        /// read a slot number from an item's ImageUserControl Tag and search that slot, so the Tag
        /// must hold the slot number.
        /// </summary>
        ObservableCollection<CarouselImageViewModel>[] hotCarouselViewModelList =
            new ObservableCollection<CarouselImageViewModel>[9];

        /// <summary>
        /// Results for the selected non-first category. Pages are appended here, and the list is
        /// cleared whenever the category changes or a refresh arrives. InitData binds it to
        /// imgListUserControl.
        /// </summary>
        ObservableCollection<SearchResultListViewModel> userActionImageResultList = new ObservableCollection<SearchResultListViewModel>();
        /// <summary>
        /// Category list rebuilt by InitData. Entry 0 is always the fixed first entry, which
        /// selects the featured layout instead of paged loading.
        /// </summary>
        ObservableCollection<SourceListViewModel> mainKindSourceList = new ObservableCollection<SourceListViewModel>();

        #endregion data

        #region 参数

        /// <summary>
        /// 图片列表数量
        /// </summary>
        int limit = 32;

        /// <summary>
        /// 图片列表加载开始位
        /// </summary>
        int skip = 0;

        /// <summary>
        /// 图片是否在加载
        /// </summary>
        bool isLoad = false;

        /// <summary>
        /// 搜索关键词是否更改
        /// </summary>
        bool isChange = false;

        /// <summary>
        /// 2个列表是否允许垂直滚动
        /// </summary>
        bool isimgListUserControlTop = false;

        /// <summary>
        /// 数据是否加载失败
        /// </summary>
        bool loadFailed = false;

        /// <summary>
        /// 数据初始化
        /// </summary>
        System.Timers.Timer initDataCheckerEventTimer = new System.Timers.Timer();

        #region 动画

        /// <summary>
        /// Hover animations looked up by key in the constructor. Each Begin call gets the hovered
        /// element as its target, so one storyboard serves every item.
        /// </summary>
        Storyboard onMouseEnterImageScaleStoryboard;
        Storyboard onMouseLeaveImageScaleStoryboard;
        Storyboard OnMouseEnterTextHeightStoryboard;
        Storyboard OnMouseLeaveTextHeightStoryboard;
        Storyboard OnMouseEnterMoreFeatureStoryboard;
        Storyboard OnMouseLeaveMoreFeatureStoryboard;

        #endregion 动画

        #endregion 参数

        #region 初始化

        /// <summary>
        /// InitializeComponent must run first, because the named element page that FindResource is
        /// called on exists only after it. FindResource throws if a key is missing. InitMainPage is
        /// async void and is started without being awaited.
        /// </summary>
        public MainPage()
        {
            InitializeComponent();
            eventBus.Register(this);
            onMouseEnterImageScaleStoryboard = (Storyboard)page.FindResource("OnMouseEnterImageScaleStoryboard");
            onMouseLeaveImageScaleStoryboard = (Storyboard)page.FindResource("OnMouseLeaveImageScaleStoryboard");
            OnMouseEnterTextHeightStoryboard = (Storyboard)page.FindResource("OnMouseEnterTextHeightStoryboard");
            OnMouseLeaveTextHeightStoryboard = (Storyboard)page.FindResource("OnMouseLeaveTextHeightStoryboard");

            OnMouseEnterMoreFeatureStoryboard = (Storyboard)page.FindResource("OnMouseEnterMoreFeatureStoryboard");
            OnMouseLeaveMoreFeatureStoryboard = (Storyboard)page.FindResource("OnMouseLeaveMoreFeatureStoryboard");
            InitMainPage();
        }

        [EventSubscriber]
        public void HandleEvent(SearchPictureTool_WPF.Event.RefreshEvent refreshEvent)
        {
            // The bus may deliver on another thread, so the work is moved to the UI thread before
            // it touches controls.
            Utils.RunOnUIThread(Dispatcher, async () =>
            {
                // Only refreshes aimed at this page, matched by its Title, are handled.
                if (refreshEvent.page == this.Title)
                {
                    mainScrollViewer.ScrollToTop();
                    userActionImageResultList.Clear();
                    // On the featured entry the whole page reloads. Any other category restarts
                    // paging from page 0.
                    if (sourceKindListViewUserControl.sourceKindListView.SelectedIndex == 0)
                    {
                        // Turning off panning on the inner list hands scrolling back to the outer
                        // mainScrollViewer while the featured layout reloads.
                        imgListUserControl.SVPanningMode = PanningMode.None;
                        InitData();
                    }
                    else
                    {
                        skip = 0;
                        // If a page load is running, isChange makes its loop stop adding old items
                        // and start over. Otherwise the new call below starts loading directly.
                        if (isLoad)
                        {
                            isChange = true;
                        }
                        userActionImageResultList.Clear();
                        GetMainPageImageResultList();
                    }
                }
            });
        }

        /// <summary>
        /// 初始化页面
        /// </summary>
        private async void InitMainPage()
        {
            sourceKindListViewUserControl.SourceList = KindSourceList.mainKindSourceList;
            // All nine collections must exist before InitData clears and fills them by index.
            for (int i = 0; i < hotCarouselViewModelList.Length; i++)
            {
                hotCarouselViewModelList[i] = new ObservableCollection<CarouselImageViewModel>();
            }
            // InitData starts after a 200 ms pause.
            await System.Threading.Tasks.Task.Delay(200);
            InitData();
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so the handler marshals to
        /// the UI thread. It fires 10 s after InitData starts the timer.
        /// </summary>
        private void InitDataCheckerEventTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            Utils.RunOnUIThread(Dispatcher, () =>
            {
                // Only a loading panel that is still visible is turned into the failure view.
                // loadFailed then keeps InitData from hiding it later, and the timer is stopped.
                // If the panel is already hidden, nothing changes and the timer keeps running.
                if (mainLoadingGrid.Visibility == Visibility.Visible)
                {
                    mainLoadingTextBlock.Text = Utils.GetResource("No_Network");
                    reloadButton.Visibility = Visibility.Visible;
                    mainLoadingEmptyImage.Visibility = Visibility.Visible;
                    mainLoadingImage.Visibility = Visibility.Hidden;
                    loadFailed = true;
                    initDataCheckerEventTimer.Stop();
                }
            });
        }

        /// <summary>
        /// Puts the loading view back, reloads the app config and then the main window config with
        /// a 1 s pause after each, and finally reruns InitData, which restarts the watchdog timer.
        /// </summary>
        private async void reloadButton_Click(object sender, RoutedEventArgs e)
        {
            reloadButton.Visibility = Visibility.Hidden;
            mainLoadingTextBlock.Text = Utils.GetResource("List_Loading");
            mainLoadingEmptyImage.Visibility = Visibility.Hidden;
            mainLoadingImage.Visibility = Visibility.Visible;
            App.GetAppConfig();
            await System.Threading.Tasks.Task.Delay(1000);
            App._MainWindow.GetMainWindowConfig();
            await System.Threading.Tasks.Task.Delay(1000);
            InitData();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private async void InitData()
        {
            try
            {
                // Cleared so that only a timer tick during this run can mark the load as failed.
                loadFailed = false;
                // Removing the handler before adding it keeps exactly one subscription, even after
                // several reloads or retries. For example, after three InitData calls Elapsed
                // still runs the handler once per tick.
                initDataCheckerEventTimer.Elapsed -= InitDataCheckerEventTimer_Elapsed;
                initDataCheckerEventTimer.Interval = 10000;
                initDataCheckerEventTimer.Elapsed += InitDataCheckerEventTimer_Elapsed;
                initDataCheckerEventTimer.Start();
                mainLoadingGrid.Visibility = Visibility.Visible;
                reloadButton.Visibility = Visibility.Hidden;
                mainLoadingTextBlock.Text = Utils.GetResource("List_Loading");
                mainLoadingEmptyImage.Visibility = Visibility.Hidden;
                mainLoadingImage.Visibility = Visibility.Visible;
                //获取壁纸分类
                BaseQueryConfigModel baseQueryConfigModel = await Communicator.GetQueryConfig(QueryConfigKey.stsq_pc_wallpaper_theme_config);
                mainKindSourceList.Clear();
                // The fixed first entry goes in before the configured kinds. If the config call
                // fails, the list holds only this entry.
                mainKindSourceList.Add(new SourceListViewModel { sourceName = "推荐" });
                if (baseQueryConfigModel != null && baseQueryConfigModel.code == 200)
                {
                    // The config data field is a JSON string array. Each element becomes one
                    // category in server order.
                    var kindlist = JsonConvert.DeserializeObject<string[]>(baseQueryConfigModel.data);
                    foreach (var kind in kindlist)
                    {
                        mainKindSourceList.Add(new SourceListViewModel { sourceName = kind });
                    }
                }
                sourceKindListViewUserControl.SourceList = mainKindSourceList;
                sourceKindListViewUserControl.sourceKindListView.SelectedIndex = 0;
                //获取Live 热门，Live，2K，4K，5K，8K左右滚动轮播图
                PcFeedListModel pcFeedListModel = await Communicator.GetMainPcFeedList(8);
                if (pcFeedListModel != null && pcFeedListModel.code == 200 && pcFeedListModel.data.Count() != 0)
                {
                    // Each slot is cleared and rebound before it is filled, so a reload replaces
                    // the items instead of adding to them.
                    hotCarouselViewModelList[0].Clear();
                    hotCarouselUserControl.ListItemsSource = hotCarouselViewModelList[0];
                    foreach (var v in pcFeedListModel.data[0])
                    {
                        hotCarouselViewModelList[0].Add(new CarouselImageViewModel(v, "Live", 500));
                    }

                    hotCarouselViewModelList[1].Clear();
                    hotImgListView.ItemsSource = hotCarouselViewModelList[1];
                    foreach (var v in pcFeedListModel.data[1])
                    {
                        hotCarouselViewModelList[1].Add(new CarouselImageViewModel(v, "HotSearch", 250));
                    }

                    hotCarouselViewModelList[2].Clear();
                    liveListView.ItemsSource = hotCarouselViewModelList[2];
                    foreach (var v in pcFeedListModel.data[2])
                    {
                        // Slots 2 to 6 set index to their own slot number, which the click
                        // handlers later use to find the slot.
                        hotCarouselViewModelList[2].Add(new CarouselImageViewModel(v, "Live", 250) { index = 2 });
                    }
                    hotCarouselViewModelList[3].Clear();
                    _2kListView.ItemsSource = hotCarouselViewModelList[3];
                    foreach (var v in pcFeedListModel.data[3])
                    {
                        hotCarouselViewModelList[3].Add(new CarouselImageViewModel(v, "2K", 250) { index = 3 });
                    }
                    hotCarouselViewModelList[4].Clear();
                    _4kListView.ItemsSource = hotCarouselViewModelList[4];
                    foreach (var v in pcFeedListModel.data[4])
                    {
                        hotCarouselViewModelList[4].Add(new CarouselImageViewModel(v, "4K", 250) { index = 4 });
                    }
                    hotCarouselViewModelList[5].Clear();
                    _5kListView.ItemsSource = hotCarouselViewModelList[5];
                    foreach (var v in pcFeedListModel.data[5])
                    {
                        hotCarouselViewModelList[5].Add(new CarouselImageViewModel(v, "5K", 250) { index = 5 });
                    }
                    hotCarouselViewModelList[6].Clear();
                    _8kListView.ItemsSource = hotCarouselViewModelList[6];
                    foreach (var v in pcFeedListModel.data[6])
                    {
                        hotCarouselViewModelList[6].Add(new CarouselImageViewModel(v, "8K", 250) { index = 6 });
                    }
                    //首次启动显示引导界面
                    if (SettingHelper.ShowedGuideVersion < GuideImage.GuideVersion)
                    {
                        eventBus.Post(new GuideEvent { isShow = true }, TimeSpan.Zero);
                    }
                    // If the watchdog already switched to the failure view, the view is left in
                    // place instead of being hidden by a late success.
                    if (!loadFailed)
                    {
                        mainLoadingGrid.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    Utils.SendToast(Utils.GetResource("No_Network"));
                    mainLoadingTextBlock.Text = Utils.GetResource("No_Network");
                    reloadButton.Visibility = Visibility.Visible;
                    mainLoadingEmptyImage.Visibility = Visibility.Visible;
                    mainLoadingImage.Visibility = Visibility.Hidden;
                }
                // Entrance config is fetched whether or not the feed succeeded. Its JSON fills
                // slot 7 from fiveColumn and slot 8 from twoColumn.
                BaseQueryConfigModel baseQueryConfigModel1 = await Communicator.GetQueryConfig(QueryConfigKey.stsq_pc_home_entrance_config);
                if (baseQueryConfigModel1 != null && baseQueryConfigModel1.code == 200)
                {
                    var baseData = JsonConvert.DeserializeObject<stsq_pc_home_entrance_configModel>(baseQueryConfigModel1.data);

                    hotCarouselViewModelList[7].Clear();
                    moreFeatureListView.ItemsSource = hotCarouselViewModelList[7];
                    foreach (var item in baseData.fiveColumn)
                    {
                        hotCarouselViewModelList[7].Add(new CarouselImageViewModel(item) { index = 7 });
                    }
                    hotCarouselViewModelList[8].Clear();
                    twoColumnListView.ItemsSource = hotCarouselViewModelList[8];
                    foreach (var item in baseData.twoColumn)
                    {
                        // These two titles get a drawing resource whose key is "ic_svg_" plus the
                        // title. Other items keep their default content.
                        if (item.title == "一键换壁纸" || item.title == "使用教程")
                        {
                            hotCarouselViewModelList[8].Add(new CarouselImageViewModel(item) { index = 8, titleData = Utils.GetDrawingImageResource("ic_svg_" + item.title) });
                        }
                        else
                        {
                            hotCarouselViewModelList[8].Add(new CarouselImageViewModel(item) { index = 8 });
                        }
                    }
                }
                // The paged result list is bound to the image list after both config calls.
                imgListUserControl.ListItemsSource = userActionImageResultList;
            }
            catch (Exception)
            {
                // Any exception here only shows a toast. If the loading panel is still visible
                // when the timer fires, the timer switches it to the failure view.
                Utils.SendToast(Utils.GetResource("No_Network"));
            }
        }

        private void HotImg_UC_RefreshButton_Click(object sender, RoutedEventArgs e)
        {
            // Only the hot-search slot is refreshed. The other lists keep their items.
            GetMainRandomHotCarouselImageList();
        }

        /// <summary>
        /// 获取主题页面热门搜索图片
        /// </summary>
        private async void GetMainRandomHotCarouselImageList()
        {
            PcExchangeModel pcExchangeModel = await Communicator.GetMainPcExchange();
            // On success slot 1 is cleared and refilled. On failure the old items stay and a toast
            // is shown.
            if (pcExchangeModel != null && pcExchangeModel.code == 200 && pcExchangeModel.data.Count() != 0)
            {
                hotCarouselViewModelList[1].Clear();
                hotImgListView.ItemsSource = hotCarouselViewModelList[1];
                foreach (var v in pcExchangeModel.data)
                {
                    hotCarouselViewModelList[1].Add(new CarouselImageViewModel(v, "HotSearch", 250));
                }
            }
            else
            {
                Utils.SendToast(Utils.GetResource("No_Network"));
            }
        }

        /// <summary>
        /// 预览热门滚动轮播动态壁纸
        /// </summary>
        private void hotCarouselUserControl_UC_Grid_MouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            // 查找主播壁纸的id
            CarouselImageViewModel carouselImageViewModel = null;
            // A click on a Grid finds the carousel item whose id, as text, equals the Grid's Tag.
            // If no item matches, ToArray()[0] throws.
            if (e.OriginalSource.GetType() == typeof(Grid))
            {
                carouselImageViewModel = hotCarouselViewModelList[0].Where(p => p.id.ToString() == ((Grid)e.OriginalSource).Tag.ToString()).ToArray()[0];
            }
            else if (hotCarouselUserControl.imgIndexControl.SelectedIndex >= 0 && hotCarouselUserControl.imgIndexControl.SelectedIndex < hotCarouselViewModelList[0].Count)
            {
                carouselImageViewModel = hotCarouselViewModelList[0][hotCarouselUserControl.imgIndexControl.SelectedIndex];
            }
            eventBus.Post(new PreviewLiveWallpaperEvent { liveWallpaperListViewModel = new LiveWallpaperListViewModel(carouselImageViewModel) }, TimeSpan.Zero);
        }

        /// <summary>
        /// 搜索热门关键词
        /// </summary>
        private void hotImgListViewItem_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The Border's Tag holds the item id. The matched item's realtitle is posted as a
            // search term.
            var carouselImageViewModel = hotCarouselViewModelList[1].Where(p => p.id.ToString() == ((Border)sender).Tag.ToString()).ToArray()[0];
            eventBus.Post(new SearchEvent(carouselImageViewModel.realtitle), TimeSpan.Zero);
        }

        /// <summary>
        /// 获取搜索壁纸详情图片
        /// </summary>
        private void modelImageListViewItem_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Assumes the Border's child is a Grid whose first child is an ImageUserControl with a
            // boxed int slot number in its Tag. The unboxing cast needs an int, not another
            // numeric type.
            int index = (int)(((ImageUserControl)((Grid)((Border)sender).Child).Children[0]).Tag);
            var carouselImageViewModel = hotCarouselViewModelList[index].Where(p => p.id.ToString() == ((Border)sender).Tag.ToString()).ToArray()[0];
            // Live items open the live wallpaper preview. All others open image detail with the
            // "MainModelImageList" source and no sender.
            if (carouselImageViewModel.isLive)
            {
                eventBus.Post(new PreviewLiveWallpaperEvent { liveWallpaperListViewModel = new LiveWallpaperListViewModel(carouselImageViewModel) }, TimeSpan.Zero);
            }
            else
            {
                eventBus.Post(new ImageDetailEvent(null, "MainModelImageList", new SearchResultListViewModel(carouselImageViewModel)), TimeSpan.Zero);
            }
        }

        /// <summary>
        /// 预览动态壁纸
        /// </summary>
        private void playButton_Click(object sender, RoutedEventArgs e)
        {
            // 需要查找主播壁纸的id
            int index = (int)((ImageUserControl)((Grid)((ArrowButton)sender).Parent).Children[0]).Tag;
            // The button's parent Grid supplies the slot through its first child's Tag, and the
            // button's own Tag holds the item id. Items that are not live do nothing.
            var carouselImageViewModel = hotCarouselViewModelList[index].Where(p => p.id.ToString() == ((ArrowButton)sender).Tag.ToString()).ToArray()[0];
            if (carouselImageViewModel.isLive)
            {
                eventBus.Post(new PreviewLiveWallpaperEvent { liveWallpaperListViewModel = new LiveWallpaperListViewModel(carouselImageViewModel) }, TimeSpan.Zero);
            }
        }

        /// <summary>
        /// Marking the request handled stops the enclosing ScrollViewer from jumping to a child
        /// that asks to be brought into view, such as one that takes focus.
        /// </summary>
        private void _RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            e.Handled = true;
        }

        #endregion 初始化

        #region 图片列表

        /// <summary>
        /// 获取主页图片列表
        /// </summary>
        private async void GetMainPageImageResultList()
        {
            // Index 0 (featured) and -1 (no selection) have no paged list, so nothing is loaded.
            if (sourceKindListViewUserControl.sourceKindListView.SelectedIndex <= 0)
            {
                return;
            }
            // The one-millisecond delays yield to the dispatcher before the network check and the
            // fetch.
            await System.Threading.Tasks.Task.Delay(1);
            // Without a network the message is shown and isLoad is left unchanged, so a later
            // scroll can try again.
            if (!Utils.IsNetworkAvailable())
            {
                mainLoadingGrid.Visibility = Visibility.Visible;
                mainLoadingTextBlock.Text = Utils.GetResource("No_Network");
                return;
            }
            // Load is called on the control before the reentry check, so it runs even when a load
            // is already in progress.
            imgListUserControl.Load();
            // Reentry guard. While one page is loading, every other request returns here.
            if (isLoad)
                return;

            isLoad = true;
            await System.Threading.Tasks.Task.Delay(1);
            try
            {
                // Requests page skip of size limit for the selected category name. This reads
                // MainWindow.loginSuccessfulViewModel.Token. Any exception from the request lands
                // in the empty catch.
                PcScreen2Model[] pcScreenModelList = await Communicator.GetPcScreenv2ImageList((sourceKindListViewUserControl.sourceKindListView.SelectedItem as SourceListViewModel).sourceName, skip, limit, MainWindow.loginSuccessfulViewModel.Token);
                if (pcScreenModelList != null && pcScreenModelList.Count() != 0)
                {
                    foreach (var item in pcScreenModelList)
                    {
                        // isChange is set when the category changes or a refresh happens during
                        // this load. The rest of this page is dropped, so items from the old
                        // category do not mix into the cleared list. Both flags are then reset and
                        // the page is requested again for the new selection.
                        if (isChange)
                        {
                            break;
                        }
                        userActionImageResultList.Add(new SearchResultListViewModel(item.content));
                        // Items are added one at a time with App.itemDelayTime between them, so
                        // isChange can be checked between additions.
                        await System.Threading.Tasks.Task.Delay(App.itemDelayTime);
                    }
                }
            }
            catch (Exception)
            {
            }
            // A change arrived during the load. Both flags are cleared and the load is restarted
            // for the new selection. The code that set isChange has already reset skip to 0 and
            // cleared the list.
            if (isChange)
            {
                ChangeLoadStatus(false);
                GetMainPageImageResultList();
                return;
            }
            // An empty list after the load means nothing came back, so the control is told there
            // is nothing more and stops its loading state.
            if (userActionImageResultList.Count == 0)
            {
                imgListUserControl.LoadNoMore();
                imgListUserControl.IsLoading = false;
            }
            mainLoadingGrid.Visibility = Visibility.Hidden;
            // skip counts pages, not items. It is passed to the request beside limit and rises by
            // 1 after each load, whether or not the load succeeded. After three pages skip is 3.
            skip += 1;
            await System.Threading.Tasks.Task.Delay(100);
            // A change that lands during the 100 ms pause is captured before the flags are
            // cleared. A new load then starts with the reset skip.
            bool changed = isChange;
            ChangeLoadStatus(false);
            if (changed)
            {
                GetMainPageImageResultList();
            }
        }

        /// <summary>
        /// 改变加载状态
        /// </summary>
        /// <param name="status">状态</param>
        private void ChangeLoadStatus(bool status)
        {
            // Both flags take the same value. Every call in this page passes false, so a finished
            // load clears the in-progress mark and any pending change together.
            isLoad = status;
            isChange = status;
        }

        #endregion 图片列表

        #region 滚动

        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var scrollViewer = e.OriginalSource as System.Windows.Controls.ScrollViewer;
            var offset = scrollViewer.VerticalOffset;
            var scrollableHeight = scrollViewer.ScrollableHeight;
            // Within 1 px of the outer viewer's bottom while moving down, the inner list gets
            // vertical panning, so further scrolling moves the image list. Any other non-top
            // position clears the flag that marks the inner list as back at its top.
            if (offset > 0 && scrollableHeight - offset <= 1 && e.VerticalChange > 0)
            {
                imgListUserControl.SVPanningMode = PanningMode.VerticalOnly;
            }
            else if (offset > 0)
            {
                isimgListUserControlTop = false;
            }
        }

        private void imgListUserControl_UC_ImgListScrollViewer_ScrollChanged(object sender, RoutedEventArgs e)
        {
            if (mainImgListScrollViewer == null)
            {
                // Found once, from the ItemsControl that raised the first event, and reused for
                // every later event.
                mainImgListScrollViewer = SearchPictureTool_WPF.Util.Utils.FindVisualChild<System.Windows.Controls.ScrollViewer>(e.OriginalSource as ItemsControl);
            }
            var offset = mainImgListScrollViewer.VerticalOffset;
            var scrollableHeight = mainImgListScrollViewer.ScrollableHeight;
            // Loads when not already loading, within App.loadingHeight of the bottom and not
            // exactly at it. With scrollableHeight 2000, offset 1900 and loadingHeight 200, the
            // distance 100 is at most 200, so a page loads.
            if (!isLoad && (scrollableHeight - offset) <= App.loadingHeight && scrollableHeight != offset)
            {
                // Paging is allowed only when CheckVip passes. Otherwise the buy-VIP control is
                // shown or hidden instead.
                if (CheckVip())
                {
                    GetMainPageImageResultList();
                }
                else
                {
                    if (scrollableHeight == offset)
                    {
                        buyVipUserControl.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        buyVipUserControl.Visibility = Visibility.Hidden;
                    }
                }
            }
            else
            {
                // At the very bottom with content scrolled, a user who fails CheckVip sees the
                // buy-VIP control.
                if (scrollableHeight == offset && offset != 0 && !CheckVip())
                {
                    buyVipUserControl.Visibility = Visibility.Visible;
                }
            }
            //上滚动的一瞬间，恢复原始滚动传递
            if (offset < 1 && mainScrollViewer.VerticalOffset != 0)
            {
                isimgListUserControlTop = true;
                imgListUserControl.SVPanningMode = PanningMode.None;
            }
        }

        private void imgListUserControl_UC_ImgListScrollViewer_PreviewMouseWheel(object sender, RoutedEventArgs e)
        {
            // Wheel input is ignored while a page is loading, so a second load cannot start and
            // the VIP control cannot change.
            if (isLoad)
                return;
            var scrollViewer = e.OriginalSource as System.Windows.Controls.ScrollViewer;
            if (scrollViewer == null)
            {
                scrollViewer = SearchPictureTool_WPF.Util.Utils.FindVisualChild<System.Windows.Controls.ScrollViewer>(e.OriginalSource as ItemsControl);
            }
            // At the bottom, the wheel loads the next page for users who pass CheckVip and shows
            // the buy-VIP control for others. Anywhere else the control is hidden.
            if (scrollViewer.ScrollableHeight == scrollViewer.VerticalOffset)
            {
                if (CheckVip())
                {
                    GetMainPageImageResultList();
                }
                else
                {
                    buyVipUserControl.Visibility = Visibility.Visible;
                }
            }
            else
            {
                buyVipUserControl.Visibility = Visibility.Hidden;
            }

            //上滚动的一瞬间，恢复原始滚动传递
            if (isimgListUserControlTop && scrollViewer.VerticalOffset < 1 && (int)(e.OriginalSource as ItemsControl).Tag < 0)
            {
                imgListUserControl.SVPanningMode = PanningMode.VerticalOnly;
                isimgListUserControlTop = false;
            }
        }

        private bool CheckVip()
        {
            // When the online-login setting is off, the check always passes, so paging is never
            // blocked.
            if (!SettingHelper.isLoginOnLine)
            {
                return true;
            }
            try
            {
                // With online login on, only a logged-in user whose VIP is running passes. A null
                // view model fails.
                if (MainWindow.loginSuccessfulViewModel != null && MainWindow.loginSuccessfulViewModel.IsLogin && MainWindow.loginSuccessfulViewModel.IsVipRunning)
                {
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
            }
            // If reading the login state throws, the check passes and paging continues.
            return true;
        }

        #endregion 滚动

        #region 壁纸分类

        /// <summary>
        /// 壁纸分类
        /// </summary>
        private void sourceKindListViewUserControl_UC_SourceKindListViewSelectionChanged(object sender, RoutedEventArgs e)
        {
            // Index 0 shows the featured grid and the go-to-top button and hides the paged list.
            // Every other index does the reverse and enables inner panning.
            chosenGrid.Visibility = (e.OriginalSource as ListView).SelectedIndex == 0 ? Visibility.Visible : Visibility.Collapsed;
            gotoTop.Visibility = (e.OriginalSource as ListView).SelectedIndex == 0 ? Visibility.Visible : Visibility.Collapsed;
            gotoTop.Margin = (e.OriginalSource as ListView).SelectedIndex == 0 ? new Thickness(0, 0, 40, 130) : new Thickness(0, 0, -40, 130);
            imgListUserControl.Visibility = (e.OriginalSource as ListView).SelectedIndex == 0 ? Visibility.Collapsed : Visibility.Visible;
            imgListUserControl.SVPanningMode = (e.OriginalSource as ListView).SelectedIndex == 0 ? PanningMode.None : PanningMode.VerticalOnly;
            mainScrollViewer.ScrollToTop();
            // The featured entry needs no paging, so the VIP prompt is hidden and the handler
            // stops here.
            if ((e.OriginalSource as ListView).SelectedIndex == 0)
            {
                buyVipUserControl.Visibility = Visibility.Hidden;
                return;
            }

            skip = 0;
            // Same restart as HandleEvent. A running load is told to start over, and otherwise a
            // new load starts directly from page 0.
            if (isLoad)
            {
                isChange = true;
            }
            userActionImageResultList.Clear();
            GetMainPageImageResultList();
        }

        #endregion 壁纸分类

        #region 壁纸球

        private void toWallpaperBallMainBigModelUserControl_UC_Model_Click(object sender, RoutedEventArgs e)
        {
            // Posts a settings event with no payload.
            eventBus.Post(new SettingEvent(), TimeSpan.Zero);
        }

        #endregion 壁纸球

        #region 更多按钮跳转
        private void headerUserControl_UC_MoreButton_Click(object sender, RoutedEventArgs e)
        {
            // The header's Tag string picks the target. Live opens live wallpapers, the four
            // resolution tags open desktop wallpapers filtered by that tag, and any other tag does
            // nothing.
            var type = (sender as MainPageItemHeaderUserControl).Tag.ToString();
            switch (type)
            {
                case "Live":
                    eventBus.Post(new ModelMoreEvent(DrawerItemType.LiveWallpaper.ToString()), TimeSpan.Zero);
                    break;
                case "2K":
                case "4K":
                case "5K":
                case "8K":
                    eventBus.Post(new ModelMoreEvent(DrawerItemType.DesktopWallpaper.ToString(), type), TimeSpan.Zero);
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region 动画

        private void Grid_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Item template layout: the first child is the ImageUserControl that scales, and the
            // second is an overlay shown only while hovered.
            onMouseEnterImageScaleStoryboard.Begin(((ImageUserControl)((Grid)sender).Children[0]));
            ((Grid)sender).Children[1].Visibility = Visibility.Visible;
        }

        private void Grid_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            onMouseLeaveImageScaleStoryboard.Begin(((ImageUserControl)((Grid)sender).Children[0]));
            ((Grid)sender).Children[1].Visibility = Visibility.Hidden;
        }

        private void HotGrid_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            onMouseEnterImageScaleStoryboard.Begin(((ImageUserControl)((Grid)sender).Children[0]));
            // In hot items the second child is a Grid whose second child is the TextBlock whose
            // height animates.
            OnMouseEnterTextHeightStoryboard.Begin(((TextBlock)((Grid)((Grid)sender).Children[1]).Children[1]));
        }

        private void HotGrid_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            onMouseLeaveImageScaleStoryboard.Begin(((ImageUserControl)((Grid)sender).Children[0]));
            OnMouseLeaveTextHeightStoryboard.Begin(((TextBlock)((Grid)((Grid)sender).Children[1]).Children[1]));
        }

        private void moreFeatureGrid_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The animation targets the StackPanel two levels above the hovered Grid, through its
            // parent Border.
            OnMouseEnterMoreFeatureStoryboard.Begin(((StackPanel)((Border)((Grid)sender).Parent).Parent));
        }

        private void moreFeatureGrid_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            OnMouseLeaveMoreFeatureStoryboard.Begin(((StackPanel)((Border)((Grid)sender).Parent).Parent));
        }
        #endregion

        #region 布局

        private void entranceListViewItem_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The Tag of the clicked Border or MainBigModelUserControl carries the entrance item.
            // For any other sender the empty default instance is used, and it matches no route
            // case unless its defaults do.
            CarouselImageViewModel carouselImageViewModel = new CarouselImageViewModel();
            if (sender is Border)
            {
                carouselImageViewModel = ((Border)sender).Tag as CarouselImageViewModel;
            }
            else if (sender is MainBigModelUserControl)
            {
                carouselImageViewModel = ((MainBigModelUserControl)sender).Tag as CarouselImageViewModel;
            }

            switch (carouselImageViewModel.routeType)
            {
                case "URL"://跳转URL网址
                    {
                        Uri routeUri;
                        // Only absolute http or https addresses are opened, by passing them to
                        // Process.Start. Any other scheme or a malformed address is ignored.
                        if (Uri.TryCreate(carouselImageViewModel.routeUrl, UriKind.Absolute, out routeUri)
                            && (routeUri.Scheme == Uri.UriSchemeHttp || routeUri.Scheme == Uri.UriSchemeHttps))
                        {
                            System.Diagnostics.Process.Start(routeUri.AbsoluteUri);
                        }
                    }
                    break;
                case "NativePage":
                case "WebViewPage":
                    // Both page routes go through one navigation event carrying the whole item.
                    // Unknown route types do nothing.
                    eventBus.Post(new EntranceNavigateEvent { carouselImageViewModel = carouselImageViewModel }, TimeSpan.Zero);
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region 更多

        private void moreButton_Click(object sender, RoutedEventArgs e)
        {
            // The popup is the second child of the SimplePanel that holds the button.
            var popup = (Popup)(((Button)sender).Parent as SimplePanel).Children[1];
            popup.IsOpen = true;
        }

        /// <summary>
        /// The button's Tag carries the item, and the add is handed to its
        /// searchResultListViewModel.
        /// </summary>
        private void addToPlayListButton_Click(object sender, RoutedEventArgs e)
        {
            ((sender as PathTextButton).Tag as CarouselImageViewModel).searchResultListViewModel.AddToPlayList();
        }
        #endregion
    }
}
