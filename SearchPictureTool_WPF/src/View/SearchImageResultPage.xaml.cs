/*
 * Runs reverse image searches for one local picture against a selected source and shows the hits
 * in a list that grows as the user scrolls. The constructors register the page on the event bus
 * and fill the source selector and a board of extra sites from the server. Picking a source, or a
 * RefreshEvent whose page matches Title, clears the results and calls GetSearchResultList, which
 * fetches one page per call. The scroll handlers call it again near the bottom. Between calls,
 * isLoad blocks overlapping loads, isChange asks a running loop to stop, loadGeneration marks
 * older loads stale, and next_start, queryKey and singlePageQueried carry paging state until the
 * next clear.
 */
using EventBus;
using SearchPictureTool_WPF.Dao.DataBaseDao;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Model;
using SearchPictureTool_WPF.Model.Bmob;
using SearchPictureTool_WPF.ViewModel;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using SearchPictureTool_WPF.View.Control;
using SearchPictureTool_WPF.Model.SearchByImageModel;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// SearchImageResultPage.xaml 的交互逻辑
    /// </summary>
    public partial class SearchImageResultPage : Page
    {
        // 搜狗搜索种类
        private SoGouSearchKindModel soGouSearchKindModel;
        // 总线类
        SimpleEventBus eventBus = SimpleEventBus.GetDefaultEventBus();
        // 收录对接API返回的搜索结果存放的列表
        private ObservableCollection<SearchResultListViewModel> searchResultList = new ObservableCollection<SearchResultListViewModel>();
        // 收录支持搜图的搜索引擎来源
        private ObservableCollection<SourceListViewModel> searchByImageViewModelList = new ObservableCollection<SourceListViewModel>();
        // 收录支持搜图的网站
        private ObservableCollection<H5SiteViewModel> h5SiteResultList = new ObservableCollection<H5SiteViewModel>();
        // 数据库操作的dao类
        DBSearchDao dBSearchDao = new DBSearchDao();
        // 搜索的关键词
        string keyWord = string.Empty;
        // 搜索时间
        DateTime searchtime = DateTime.Now;
        // 是否在搜索下一页
        bool isLoad;
        // 是否中断搜索
        bool isChange;
        // Incremented on every clear; a load whose captured value differs is stale and stops.
        int loadGeneration;
        // 是否为第一次搜索
        bool isFirst;
        // 搜狗图片识别返回的start
        int next_start;
        // 路由
        string routeUrl;
       // 本地图片路径
        string filePath;
        // 搜狗识别码
        string queryKey;
        // 是否已经查询过一次了？
        bool singlePageQueried;

        /// <summary>
        /// 无参构造方法
        /// </summary>
        public SearchImageResultPage()
        {
            // Registering on the bus is what lets HandleEvent receive RefreshEvent; this
            // constructor skips init, so the source selector and site board stay unfilled.
            InitializeComponent();
            eventBus.Register(this);
        }

        /// <summary>
        /// 用于搜图的构造方法
        /// </summary>
        /// <param name="filePath">图片本地地址</param>
        public SearchImageResultPage(string filePath)
        {
            InitializeComponent();
            eventBus.Register(this);
            this.filePath = filePath;
            // The site board gets the same path as the page so its entries work on the same
            // picture.
            boardListView.FilePath = filePath;
            init();
        }

        /// <summary>
        /// 用于搜图的构造方法
        /// </summary>
        /// <param name="filePath">图片本地地址</param>
        /// <param name="RouteUrl">路由链接</param>
        public SearchImageResultPage(string filePath, string RouteUrl)
        {
            InitializeComponent();
            eventBus.Register(this);
            this.filePath = filePath;
            boardListView.FilePath = filePath;
            // Same as the one-argument constructor, except the route chosen as the initial source
            // is passed through instead of the default "searchByImage/sogou".
            init(RouteUrl);
        }
        
        /// <summary>
        /// 用于重绘图片激发事件
        /// </summary>
        /// <param name="refreshEvent"></param>
        [EventSubscriber]
        public void HandleEvent(RefreshEvent refreshEvent)
        {
            // Every registered page receives each RefreshEvent, so the Title comparison below
            // limits the clear-and-search to the page the event names.
            Utils.RunOnUIThread(Dispatcher, async () =>
            {
                // 判断是否是该页面
                if (refreshEvent.page == Title)
                {
                    // 清空搜图列表
                    ClearImgSearchResuList();
                    // 执行搜图
                    GetSearchResultList();
                }
            });
        }


        /// <summary>
        /// 初始化
        /// </summary>
        private async void init(string RouteUrl = "searchByImage/sogou")
        {
            // The selector's SourceList is only null before the first fill, so this whole block
            // runs once per control.
            if (sourceKindListViewUserControl.SourceList == null)
            {
                // 初始化搜图来源列表
                sourceKindListViewUserControl.SourceList = KindSourceList.searchByImageSourceList;
                // 设置默认选中的搜图来源
                sourceKindListViewUserControl.sourceKindListView.SelectedIndex = KindSourceList.searchByImageSourceList.IndexOf(KindSourceList.searchByImageSourceList.Where(p => p.type == RouteUrl).FirstOrDefault());
                // 从b服务器上获取支持搜图的网站
                List<NewSmallPluginModel> NewSmallPluginModelList = await Communicator.GetNewSearchByImageList(0, 20);
                // 初始化搜图对接网站  除去已在搜图搜索引擎来源中的标签
                if (NewSmallPluginModelList != null && NewSmallPluginModelList.Count > 0)
                {
                    // The board is bound to the collection before the fetched sites are added, so
                    // each added item shows up through the collection's change notifications.
                    boardListView.ListItemsSource = h5SiteResultList;
                    foreach (var item in NewSmallPluginModelList)
                    {
                        if (isChange != true)
                        {
                            // A server site is listed only if its routeUrl matches no built-in
                            // source type; for example, a site whose routeUrl is
                            // "searchByImage/bing" is skipped because that route is already a
                            // selectable source.
                            if (KindSourceList.searchByImageSourceList.Where(p => p.type == item.routeUrl).ToList().Count() == 0)
                            {
                                h5SiteResultList.Add(new H5SiteViewModel(item));
                            }
                        }
                        else
                        {
                            // 停止加载
                            ChangeLoadStatus(false);
                            // A source switch during the fill sets isChange, and the rest of the
                            // site list is dropped.
                            return;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// 获取搜索结果列表
        /// </summary>
        private async void GetSearchResultList()
        {
            // 判断是否可以执行加载，已经在加载中了，则跳过
            if (isLoad)
            {
                return;
            }
           
            // The flag is set before the first await, so a scroll event that arrives while this
            // load is suspended returns at the check above.
            isLoad = true;
            // The value is captured so that, after each await, this load can tell whether
            // ClearImgSearchResuList ran in the meantime. A stale load returns without calling
            // ChangeLoadStatus, so it never resets isLoad for the newer load that the clear
            // allowed to start.
            int generation = loadGeneration;
            await Task.Delay(10);
            if (generation != loadGeneration) return;

            // next_start is the start offset for the next request and, for pageable sources,
            // should equal the number of items shown. Example: a first page of 20 items moves
            // next_start from 0 to 20 and leaves 20 items in the list, so the next call passes. If
            // a loop stopped partway, or the source never advances next_start, the counts differ
            // and loading ends here.
            if (next_start != searchResultList.Count())
            {
                ChangeLoadStatus(false);
                return;
            }

            var curUrl = ((SourceListViewModel)sourceKindListViewUserControl.sourceKindListView.SelectedItem).type;

            // 判断是否属于搜图的情况
            switch (curUrl)
            {
                case "searchByImage/sogou":
                    // The query key is fetched only once per clear; later pages reuse it until
                    // ClearImgSearchResuList sets it back to null.
                    if (string.IsNullOrEmpty(queryKey))
                    {
                        string sogouKey = await Communicator.GetSearchByImageSogouQuery(filePath);
                        if (generation != loadGeneration) return;
                        queryKey = sogouKey;
                    }
                    if (string.IsNullOrEmpty(queryKey))
                    {
                        // Without a key there is nothing to page through, so the end of results is
                        // reported at once.
                        eventBus.Post(new ToastEvent { ToastText = Utils.GetResource("No_More") }, TimeSpan.Zero);
  
                        imgListUserControl.LoadNoMore();
                        return;
                    }
                    else
                    {
                        // 进行搜索
                        SearchByImageSoGouModel searchByImageSoGouModel = await Communicator.GetSearchByImageSogouList(queryKey, next_start);
                        if (generation != loadGeneration) return;
                        // 判断搜索到的列表是否为空
                        if (searchByImageSoGouModel == null || searchByImageSoGouModel.data == null || searchByImageSoGouModel.data.items == null)
                        {
                            IsNoMore(null);
                            ChangeLoadStatus(false);
                            return;
                        }
                        // A page with zero items is reported as the end. next_start is still
                        // advanced by the page size, so it keeps matching the list count for the
                        // guard above.
                        IsNoMore(searchByImageSoGouModel.data.items.Count());
                        // 下一次的起始页
                        next_start += searchByImageSoGouModel.data.items.Count();
                        // 搜索结果列表数据加入页面
                        foreach (var item in searchByImageSoGouModel.data.items)
                        {
                            // isChange is checked per item; a load made stale by a clear also returns
                            // after each await, so a stale result stream stops adding to the new list.
                            if (isChange != true)
                            {
                                // Items are added one at a time with App.itemDelayTime between
                                // them, so the list fills gradually and the generation check after
                                // each delay can stop a stale loop midway.
                                searchResultList.Add(new SearchResultListViewModel(item));
                                await Task.Delay(App.itemDelayTime);
                                if (generation != loadGeneration) return;
                            }
                            else
                            {
                                // 停止加载
                                ChangeLoadStatus(false);
                                return;
                            }
                        }
                    }
                    break;
                case "searchByImage/360":
                    SearchByImage360Model searchByImage360Model;

                    if (string.IsNullOrEmpty(queryKey))
                    {
                        // The second argument to the key request is always 0 here.
                        string imgKey = await Communicator.GetSearchByImage360Imgkey(filePath, 0);
                        if (generation != loadGeneration) return;
                        queryKey = imgKey;
                        // The key request returns the text "Error" on failure. A network toast is
                        // shown and queryKey goes back to null, so the next load asks for a key
                        // again; break skips to the common ending below.
                        if (queryKey == "Error")
                        {
                            eventBus.Post(new ToastEvent { ToastText = Utils.GetResource("No_Network") }, TimeSpan.Zero);
                            queryKey = null;
                            break;
                        }
                    }
                    // 进行搜索
                    searchByImage360Model = await Communicator.GetSearchByImage360List(queryKey, next_start);
                    if (generation != loadGeneration) return;
                    // 判断搜索到的列表是否为空

                    if (searchByImage360Model == null)
                    {
                        IsNoMore(searchByImage360Model);
                        ChangeLoadStatus(false);
                        return;
                    }
                    // 下一次的起始页
                    next_start += searchByImage360Model.count;
                    if (searchByImage360Model.list == null)
                    {
                        IsNoMore(searchByImage360Model.list);
                        ChangeLoadStatus(false);
                        return;
                    }
                    // Reaching this line means the list is non-null, so the int overload runs and
                    // signals the end only for an empty page.
                    IsNoMore(searchByImage360Model.list.Count());

                    // 搜索结果列表数据加入页面
                    foreach (var item in searchByImage360Model.list)
                    {
                        if (isChange != true)
                        {
                            searchResultList.Add(new SearchResultListViewModel(item));
                            await Task.Delay(App.itemDelayTime);
                            if (generation != loadGeneration) return;
                        }
                        else
                        {

                            // 停止加载
                            ChangeLoadStatus(false);
                            return;
                        }
                    }
                    break;

                case "searchByImage/bing":
                    // This source returns one result set per picture, so singlePageQueried allows
                    // a single request per clear. Later scroll loads fall through to the common
                    // ending; because next_start stays 0 while the list fills, they usually stop
                    // at the guard at the top instead.
                    if (!singlePageQueried)
                    {
                        singlePageQueried = true;

                        SearchByImageBingModel searchByImageBingModel = await Communicator.GetSearchByImageBingList(filePath);
                        if (generation != loadGeneration) return;
                        if (searchByImageBingModel == null)
                        {
                            // Passing the null model picks the object overload, which posts the
                            // end-of-results toast.
                            IsNoMore(searchByImageBingModel);
                            ChangeLoadStatus(false);
                            return;
                        }

                        else
                        {
                            if (searchByImageBingModel.visuallySimilarImages == null)
                            {
                                IsNoMore(searchByImageBingModel.visuallySimilarImages);
                                ChangeLoadStatus(false);
                                return;
                            }
                            foreach (var item in searchByImageBingModel.visuallySimilarImages)
                            {
                                if (isChange != true)
                                {
                                    searchResultList.Add(new SearchResultListViewModel(item));
                                    await Task.Delay(App.itemDelayTime);
                                    if (generation != loadGeneration) return;
                                }
                                else
                                {
                                    // 停止加载
                                    ChangeLoadStatus(false);
                                    return;
                                }
                            }
                        }
                    }
                    break;
                case "searchByImage/iqdb":
                    // Single-request behaviour matches the bing case: one fetch per clear, guarded
                    // by singlePageQueried.
                    if (!singlePageQueried)
                    {
                        singlePageQueried = true;
                        // 进行搜索
                        List<SearchByImageIQDBModel> singlePageItems = await Communicator.GetSearchByImageIQDBList(filePath);
                        if (generation != loadGeneration) return;
                        // 判断搜索到的列表是否为空
                        if (singlePageItems == null || singlePageItems.Count == 0)
                        {
                            // An empty or null result set shows the toast stored under the
                            // resource key "IQDB_Similarity_Less_60%" instead of the generic end
                            // message, and the method continues to the common ending.
                            eventBus.Post(new ToastEvent { ToastText = Utils.GetResource("IQDB_Similarity_Less_60%") }, TimeSpan.Zero);

                        }
                        else
                        {
                            // 搜索结果列表数据加入页面
                            foreach (var item in singlePageItems)
                            {
                                if (isChange != true)
                                {
                                    searchResultList.Add(new SearchResultListViewModel(item));

                                    await Task.Delay(App.itemDelayTime);
                                    if (generation != loadGeneration) return;
                                }
                                else
                                {
                                    // 停止加载
                                    ChangeLoadStatus(false);
                                    return;
                                }
                            }
                        }
                    }
                    break;
                default:
                    // Any other route, including "Other", fetches nothing and just ends the load
                    // below.
                    break;
            }

            // 延时100毫秒后结束
            await Task.Delay(100);
            if (generation != loadGeneration) return;
            ChangeLoadStatus(false);
        }

        /// <summary>
        /// 判断是否加载条已经到头了
        /// </summary>
        /// <param name="count">每次加载的数量</param>
        private void IsNoMore(int count)
        {
            // 判断是否已经到结尾了
            if (count == 0)
            {
                // Posted with TimeSpan.Zero, so the toast goes out without a delay, and the list
                // control is switched to its no-more state.
                eventBus.Post(new ToastEvent { ToastText = Utils.GetResource("No_More") }, TimeSpan.Zero);
                
                imgListUserControl.LoadNoMore();
            }
        }

        /// <summary>
        /// 判断是否加载条已经到头了
        /// </summary>
        /// <param name="itemObject">每次加载的对象</param>
        private void IsNoMore(object itemObject)
        {
            // 判断是否已经到结尾了
            if (itemObject == null)
            {
                eventBus.Post(new ToastEvent { ToastText = Utils.GetResource("No_More") }, TimeSpan.Zero);
    
                imgListUserControl.LoadNoMore();
            }
        }

        /// <summary>
        /// 修改是否正在加载
        /// </summary>
        /// <param name="status">是否正在加载</param>
        private void ChangeLoadStatus(bool status)
        {
           
            // Every call in this page passes false, so this resets both the busy and stop flags
            // and tells the list control loading has ended.
            isLoad = status;
            isChange = status;
            imgListUserControl.LoadEnd();
        }

        /// <summary>
        /// 清空搜索列表
        /// </summary>
        private void ClearImgSearchResuList()
        {
            // Scrolling to the top first puts the scroll position at the start for the new result
            // set.
            resultScrollViewer.ScrollToTop();
            searchResultList.Clear();
            // A new collection replaces the old one; raising loadGeneration below stops a loop
            // that is still adding.
            searchResultList = new ObservableCollection<SearchResultListViewModel>();
            // The list control is rebound to the fresh collection, so items a stale loop might
            // still add to the old collection are not shown.
            imgListUserControl.ListItemsSource = searchResultList;
            imgListUserControl.Load();
            // Resetting next_start to 0 together with the emptied list satisfies the count check
            // at the start of GetSearchResultList for the first page.
            next_start = 0;
            isFirst = true;
            isLoad = false;
            isChange = false;
            // Raising the generation after clearing isLoad and isChange lets a new load start
            // immediately while any suspended older load sees the mismatch after its next await
            // and returns.
            loadGeneration++;
            // Clearing the key and the single-page flag makes the next load request a fresh key or
            // a fresh single page for whichever source is now selected.
            queryKey = null;
            singlePageQueried = false;
        }

        /// <summary>
        /// 当切换图片搜索来源的时候，选中条目发生改变的时候触发（sourceKindListViewUserControl）
        /// </summary>
        private async void imgListUserControl_UC_SourceKindListViewSelectionChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            // Only a running load is asked to stop; ClearImgSearchResuList then marks that load
            // stale and clears the flag again.
            if (isLoad)
            {
                // Setting isChange makes a load that is inside its item loop stop at its next
                // item.
                isChange = true;
            }
            ClearImgSearchResuList();
            // Gives the cancelled load a short pause before the new search starts.
            await Task.Delay(100);
            // The new search runs with the selection current at this point.
            GetSearchResultList();
        }

        /// <summary>
        /// 图图列表用滚轮滑动至底部时实现加载更多（imgListUserControl）
        /// </summary>
        private void imgListUserControl_UC_ImgListScrollViewer_PreviewMouseWheel(object sender, System.Windows.RoutedEventArgs e)
        {
            // 判断是否已经在加载中
            if (isLoad) return;
            ScrollViewer s = e.OriginalSource as ScrollViewer;
            // Exact equality catches the case the ScrollChanged handlers skip: the view is already
            // at the bottom, or the content is too short to scroll (both values 0), so turning the
            // wheel still loads more.
            if (s.ScrollableHeight == s.VerticalOffset)
            {
                GetSearchResultList();
            }
        }

        /// <summary>
        /// 在图图列表用滚动条滑动至底部时实现加载更多（imgListUserControl）
        /// </summary>
        private void imgListUserControl_UC_ImgListScrollViewer_ScrollChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            // 判断是否已经在加载中
            if (isLoad) return;
            ScrollViewer s = e.OriginalSource as ScrollViewer;
            double ver = s.VerticalOffset;//垂直滚动偏移
            double scr = s.ScrollableHeight;//可垂直滚动距离
            // Loads when within App.loadingHeight of the bottom but not exactly at it. Example:
            // ScrollableHeight 1000, VerticalOffset 950 and loadingHeight 100 give 50 ≤ 100, so a
            // load starts; at an offset of 1000 the exact-bottom case is left to the wheel
            // handler.
            if (scr - ver <= App.loadingHeight && scr != ver)
            {
                GetSearchResultList();
            }
        }

        /// <summary>
        /// 在图图列表用滚动条滑动至底部时实现加载更多（resultScrollViewer）
        /// </summary>
        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // 判断是否已经在加载中
            if (isLoad) return;
            ScrollViewer s = e.OriginalSource as ScrollViewer;
            double ver = s.VerticalOffset;//垂直滚动偏移
            double scr = s.ScrollableHeight;//可垂直滚动距离
            // Same near-bottom rule as the list control handler, applied to the page's outer
            // scroll viewer, so scrolling either one can request the next page.
            if (scr - ver <= App.loadingHeight && scr != ver)
            {
                GetSearchResultList();
            }
        }

        /// <summary>
        /// 当切换图片搜索来源的时候，选中条目发生改变的时候触发（sourceKindListViewUserControl）
        /// </summary>
        private async void sourceKindListViewUserControl_UC_SourceKindListViewSelectionChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            // The "Other" entry shows the board of server-supplied sites instead of the result
            // grid; its search call then hits the default case and fetches nothing.
            if (((SourceListViewModel)sourceKindListViewUserControl.sourceKindListView.SelectedItem).type == "Other")
            {
                resultGrid.Visibility = System.Windows.Visibility.Collapsed;
                boardListView.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                resultGrid.Visibility = System.Windows.Visibility.Visible;
                boardListView.Visibility = System.Windows.Visibility.Collapsed;
            }
            // The stop-and-restart sequence is the same as in the list control's selection
            // handler: stop a running loop, clear, wait briefly, then search the new source.
            if (isLoad)
            {
                isChange = true;
            }
            ClearImgSearchResuList();
            await Task.Delay(100);
            GetSearchResultList();
        }

        private void disclaimerButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Hands the fixed privacy-policy address to Process.Start, which opens it outside the
            // application.
            System.Diagnostics.Process.Start("http://www.picturetool.example/introduce/?content=privacyPolicy");
        }
    }
}
