/*
 * Drives the image search page. It takes a keyword from the text box, a history or hot tag, or the
 * constructor, and pages results from the selected source into an observable list shown by
 * imgListUserControl. With no keyword it instead fills a hot-image carousel from Communicator and
 * a history tag list from the local search database. Loads run through GetSearchResultList, which
 * blocks overlapping loads with isLoad and keeps a per-source paging cursor in next_start. A new
 * search, a source change or a category change first calls ClearImgSearchResuList, which resets
 * that cursor and bumps loadVersion so any load still in flight sees a newer generation and
 * returns.
 */
using EventBus;
using HandyControl.Data;
using SearchPictureTool_WPF.Dao;
using SearchPictureTool_WPF.Dao.DataBaseDao;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Model;
using SearchPictureTool_WPF.Model.Bmob;
using SearchPictureTool_WPF.Model.DataBaseModel;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.View.Control;
using SearchPictureTool_WPF.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// SearchPage.xaml 的交互逻辑
    /// </summary>
    public partial class SearchPage : Page
    {
        /// <summary>
        /// Default bus instance. Both constructors register the page on it, and it carries the
        /// ReturnEvent, ToastEvent and H5SiteMoreEvent posts below.
        /// </summary>
        private SimpleEventBus eventBus = SimpleEventBus.GetDefaultEventBus();

        /// <summary>
        /// Results of the current query. ClearImgSearchResuList replaces this with a new collection
        /// and rebinds it to imgListUserControl, so code holding the old reference keeps a detached
        /// list.
        /// </summary>
        private ObservableCollection<SearchResultListViewModel> searchResultList = new ObservableCollection<SearchResultListViewModel>();
        private DBSearchDao dBSearchDao = new DBSearchDao();

        /// <summary>
        /// The query actually sent. It is taken from the text box only when StartSearch is called
        /// with isChangeKeyword true, so a refresh reuses it even if the box was edited.
        /// </summary>
        private string keyWord = string.Empty;
        /// <summary>
        /// Time of the last accepted StartSearch call, used as a one-second throttle. It starts at
        /// construction, so a search tried within the first second after the page is created is
        /// dropped.
        /// </summary>
        private DateTime searchtime = DateTime.Now;

        /// <summary>
        /// Paging cursor whose meaning depends on the source. It is a 1-based page number for
        /// caiji, the server-supplied cursor for duitang, and an item offset for the other sources.
        /// Zero means a fresh query.
        /// </summary>
        private int next_start = 0;
        /// <summary>
        /// True while a GetSearchResultList call owns the load. It blocks a second load and the
        /// scroll handlers until ChangeLoadStatus(false) or ClearImgSearchResuList resets it.
        /// </summary>
        private bool isLoad = false;
        private bool isChange = false;
        /// <summary>
        /// Set back to true by each clear, so the first completed load of a query sends one
        /// analytics event.
        /// </summary>
        private bool isFirst = true;
        /// <summary>
        /// Generation counter bumped by each clear. A load captures it at start and abandons itself
        /// once it differs.
        /// </summary>
        private int loadVersion = 0;

        private ObservableCollection<KeywordListViewModel> historySearchViewModelList = new ObservableCollection<KeywordListViewModel>();
        /// <summary>
        /// Hot cards shared by the carousel and hotListListView. Items get 1-based ids that the
        /// carousel click handler matches against a Grid Tag.
        /// </summary>
        private ObservableCollection<CarouselImageViewModel> hotCarouselImageViewModelList = new ObservableCollection<CarouselImageViewModel>();

        public SearchPage()
        {
            InitializeComponent();
            eventBus.Register(this);

            // Without a keyword only the source list and the hot/history panel are set up. No
            // search runs until the user starts one.
            Init();
        }

        public SearchPage(string keyWord)
        {
            InitializeComponent();
            eventBus.Register(this);

            init(keyWord);
        }

        private void Init()
        {
            sourceListListView.ItemsSource = KindSourceList.searchSourceList;
            InitEmptySearch();
        }

        /// <summary>
        /// Shared by the keyword constructor and the tag and carousel clicks. It writes the keyword
        /// to both the field and the text box and starts a load. It then either shows the
        /// hot/history panel for an empty keyword, or records the keyword in history and hides that
        /// panel. It does not go through StartSearch, so the throttle and ClearImgSearchResuList
        /// are skipped.
        /// </summary>
        private async void init(string keyWord)
        {
            sourceListListView.ItemsSource = KindSourceList.searchSourceList;

            this.keyWord = keyWord;
            serachTextBox.Text = keyWord;
            // Awaiting hands control back to the dispatcher once before GetSearchResultList reads
            // the list selections. Since this is async void, the constructor returns before the
            // load begins.
            await Task.Delay(1);

            // With an empty keyword this call returns at once, so only the branch below has any
            // effect.
            GetSearchResultList();
            if (string.IsNullOrEmpty(keyWord))
            {
                InitEmptySearch();
            }
            else
            {
                // The history write is started without being awaited, so the load runs alongside
                // it.
                dBSearchDao.UpdateOrInsertModelListDBAsync(keyWord);
                hotAndHistoryListGrid.Visibility = Visibility.Hidden;
            }
        }

        private async void InitEmptySearch()
        {
            // 如果为空，显示推荐列表和历史列表
            hotAndHistoryListGrid.Visibility = Visibility.Visible;
            // Requests hot cards with an argument of 10. A null or empty answer is reported as a
            // network toast and leaves the carousel unbound.
            List<RecommendCardModel> hotCarousel = await Communicator.GetHotCarouselImageList(10);
            int cbid = 1;

            if (hotCarousel != null&& hotCarousel.Count!=0)
            {
                foreach (var card in hotCarousel)
                {
                    // Ids run 1, 2, 3 in list order. The carousel click handler finds a card by
                    // comparing this id with the clicked Grid's Tag.
                    this.hotCarouselImageViewModelList.Add(new CarouselImageViewModel(card) { id= cbid++ });
                }

                // The same collection feeds both the carousel and the hot list, so both show the
                // same cards.
                hotCarouselUserControl.ListItemsSource = this.hotCarouselImageViewModelList;
                this.hotListListView.ItemsSource = this.hotCarouselImageViewModelList;

            }
            else { Utils.SendToast(Utils.GetResource("No_Network")); }
            // 获取历史搜索记录
            ObservableCollection<DBSearchModel> sm = await DBSearchDao.QueryHistoryAsync(50);
            if (sm!=null&& sm.Count != 0) // 可能数据库未查找到数据
            {
                // The list is bound before rows are added; since it is observable, each keyword
                // appears as it is added.
                this.historyListListView.ItemsSource = this.historySearchViewModelList;
                foreach (DBSearchModel kw in sm)
                {
                    // Only the keyword text is carried over. The order is whatever
                    // QueryHistoryAsync returned for its argument of 50.
                    historySearchViewModelList.Add(new KeywordListViewModel() { keyword = kw.keyword });
                }

            }
            else { Utils.SendToast(Utils.GetResource("No_Network")); }
            

        }

        /// <summary>
        /// Posts ReturnEvent on the bus and unbinds the result list from the control.
        /// </summary>
        private void backButton_Click(object sender, RoutedEventArgs e)
        {
            eventBus.Post(new ReturnEvent());
            imgListUserControl.ListItemsSource = null;
        }

        private void serachButton_Click(object sender, RoutedEventArgs e)
        {
            StartSearch(true);
        }

        /// <summary>
        /// Entry point for user-started searches: the button, the Enter key and refresh. The
        /// throttle check comes first, and searchtime is updated before the keyword is validated.
        /// So even a rejected blank query uses up the one-second window, and a click 0.4 s after
        /// the last accepted one returns here with nothing changed.
        /// </summary>
        private void StartSearch(bool isChangeKeyword = true)
        {
            if ((DateTime.Now - searchtime).TotalMilliseconds < 1000)
            {
                return;
            }
            searchtime = DateTime.Now;
            // A page still streaming in is made stale by ClearImgSearchResuList below, so its item
            // loop returns early instead of mixing old results into the new list.
            if (isLoad)
            {
                isChange = true;
            }

            // Refresh passes false, so the stored keyWord is searched again with a clean list.
            if (isChangeKeyword)
            {
                keyWord = serachTextBox.Text;
            }

            // Blank or whitespace-only text returns before anything is written or cleared. The
            // previous results stay on screen, although keyWord already holds the new text.
            if (string.IsNullOrWhiteSpace(keyWord))
            {
                return;
            }

            dBSearchDao.UpdateOrInsertModelListDBAsync(keyWord);

            hotAndHistoryListGrid.Visibility = Visibility.Hidden;
            // Clearing before loading matters here. It resets next_start and isLoad, so the
            // GetSearchResultList call below is not rejected by the isLoad guard of a load still
            // running.
            ClearImgSearchResuList();

            GetSearchResultList();
        }

        /// <summary>
        /// Resets all paging state for a new query. Every assignment happens synchronously on the
        /// UI thread, so an older load resuming after its next await sees the new loadVersion
        /// together with the new list.
        /// </summary>
        private void ClearImgSearchResuList()
        {
            // Moves the old content back to the top; when no ScrollViewer is found, scrolling is
            // skipped.
            var scrollViewer = Utils.FindVisualChild<ScrollViewer>(imgListUserControl.imgListControl);
            if (scrollViewer != null)
            {
                scrollViewer.ScrollToTop();
            }
            searchResultList.Clear();
            // A new collection is assigned, not just cleared; raising loadVersion below stops a
            // loop that is still adding.
            searchResultList = new ObservableCollection<SearchResultListViewModel>();
            imgListUserControl.ListItemsSource = searchResultList;
            imgListUserControl.Load();
            next_start = 0;
            isFirst = true;
            // Releasing isLoad here lets the next GetSearchResultList start at once. The stale
            // load will not touch the flag later, because it returns on the version check before
            // ChangeLoadStatus.
            isLoad = false;
            loadVersion++;
        }

        /// <summary>
        /// Fetches one page for the selected source and category and appends it item by item. The
        /// version captured after isLoad is set is compared with loadVersion after each await. A
        /// mismatch means a clear has happened, and the method returns without touching isLoad,
        /// which the clear already released. For example: a load starts with version 3, the user
        /// picks another source, the clear raises loadVersion to 4, and a new load sets isLoad
        /// again. The old loop sees 3 != 4 at its next item and exits, leaving the new load's flag
        /// intact.
        /// </summary>
        private async void GetSearchResultList()
        {
            // Compares only against the empty string. StartSearch has already rejected whitespace
            // keywords for its own calls.
            if (isLoad || keyWord == string.Empty)
            {
                return;
            }
            isLoad = true;
            int version = loadVersion;
            // A short yield before the selections are read. The load is already marked as running,
            // so scroll events arriving meanwhile are ignored.
            await Task.Delay(10);
            // Both lists need a selected item here, as the results of the as casts are
            // dereferenced directly.
            string type = (sourceListListView.SelectedItem as SourceListViewModel).type;
            string kind = (imgListUserControl.sourceTextKindListView.SelectedItem as SourceListKindViewModel).type;

            switch (type)
            {
                case "caiji":
                    // caiji pages are 1-based. A fresh query (0) asks for page 1, then 2, 3 and so
                    // on, one per load.
                    next_start = next_start == 0 ? 1 : next_start;
                    var caijiResultObject = await Communicator.GetCaijiImgList(keyWord, next_start, kind);
                    if (caijiResultObject != null)
                    {
                        // Checked right after the request, because another search may have started
                        // while it was pending.
                        if (version != loadVersion) return;
                        next_start++;
                        IsNoMore(caijiResultObject.pins.Count());

                        var list = caijiResultObject.pins;
                        for (var i = 0; i < list.Length; i++)
                        {
                            var listItem = list[i];
                            // loadVersion is raised by ClearImgSearchResuList on a new search or
                            // a source or category change; the running loop stops adding items as
                            // soon as it sees it, so stale results from the previous query never
                            // land in the freshly cleared list.
                            if (version != loadVersion)
                            {
                                isChange = false;
                                return;
                            }
                            searchResultList.Add(new SearchResultListViewModel(listItem));
                            // Each added item is followed by App.itemDelayTime, so a page appears
                            // gradually and isLoad stays set until the loop ends.
                            await Task.Delay(App.itemDelayTime);
                        }
                    }
                    break;

                case "duitang":
                    // duitang takes next_start as given and answers with the cursor for the
                    // following page.
                    var duitangResultObject = await Communicator.GetDuitangImgList(keyWord, next_start);
                    if (duitangResultObject != null)
                    {
                        if (version != loadVersion) return;
                        // An unchanged cursor is treated as the end of results. Nothing is added,
                        // and the flag is released after a short pause. The method then returns
                        // before LoadEnd and before the first-search analytics event.
                        if (next_start == duitangResultObject.data.next_start)
                        {
                            await Task.Delay(100);
                            if (version != loadVersion) return;
                            isLoad = false;
                            return;
                        }
                        next_start = duitangResultObject.data.next_start;
                        IsNoMore(duitangResultObject.data.object_list.Count());

                        var list = duitangResultObject.data.object_list;
                        for (var i = 0; i < list.Length; i++)
                        {
                            var listItem = list[i];
                            if (version != loadVersion)
                            {
                                isChange = false;
                                return;
                            }
                            searchResultList.Add(new SearchResultListViewModel(listItem));
                            await Task.Delay(App.itemDelayTime);
                        }
                    }
                    break;

                case "sogou":
                    var sogouResultObject = await Communicator.GetSogouImgList(keyWord, next_start);
                    if (sogouResultObject != null)
                    {
                        if (version != loadVersion) return;
                        // 每次获取的条数不定
                        next_start += sogouResultObject.data.items.Count();
                        IsNoMore(sogouResultObject.data.items.Count());

                        var list = sogouResultObject.data.items;
                        for (var i = 0; i < list.Length; i++)
                        {
                            var listItem = list[i];
                            if (version != loadVersion)
                            {
                                isChange = false;
                                return;
                            }
                            searchResultList.Add(new SearchResultListViewModel(listItem));
                            await Task.Delay(App.itemDelayTime);
                        }
                    }
                    break;

                case "peitu":
                    // peitu reuses the 360 request with a fixed third argument where the 360 case
                    // passes the selected kind's zoom. Like the 360 case, it advances the offset
                    // by 60.
                    var ptResultObject = await Communicator.Get360ImgList(keyWord, next_start, "4", kind);
                    if (ptResultObject != null)
                    {
                        if (version != loadVersion) return;
                        next_start += 60;
                        IsNoMore(ptResultObject.list.Count());

                        var list = ptResultObject.list;
                        for (var i = 0; i < list.Length; i++)
                        {
                            var listItem = list[i];
                            if (version != loadVersion)
                            {
                                isChange = false;
                                return;
                            }
                            searchResultList.Add(new SearchResultListViewModel(listItem));
                            await Task.Delay(App.itemDelayTime);
                        }
                    }
                    break;

                case "baidu":
                    var baiduResultObject = await Communicator.GetBaiduImgList(keyWord, next_start, kind);
                    if (baiduResultObject != null)
                    {
                        if (version != loadVersion) return;
                        // The offset moves by 48 whatever number of entries came back.
                        next_start += 48;
                        IsNoMore(baiduResultObject.linkData.Count());

                        var list = baiduResultObject.linkData;
                        for (var i = 0; i < list.Length; i++)
                        {
                            var listItem = list[i];
                            if (version != loadVersion)
                            {
                                isChange = false;
                                return;
                            }
                            // Entries without objurl are skipped, also skipping the per-item
                            // delay, so a page can add fewer items than the count given to
                            // IsNoMore.
                            if (listItem.objurl != null)
                            {
                                searchResultList.Add(new SearchResultListViewModel(listItem));
                                await Task.Delay(App.itemDelayTime);
                            }
                        }
                    }
                    break;

                case "360":
                    // The 360 request takes its zoom value from the selected category item.
                    var zoom = (imgListUserControl.sourceTextKindListView.SelectedItem as SourceListKindViewModel).zoom;
                    var _360ResultObject = await Communicator.Get360ImgList(keyWord, next_start, zoom, kind);
                    if (_360ResultObject != null)
                    {
                        if (version != loadVersion) return;
                        next_start += 60;
                        IsNoMore(_360ResultObject.list.Count());

                        var list = _360ResultObject.list;
                        for (var i = 0; i < list.Length; i++)
                        {
                            var listItem = list[i];
                            if (version != loadVersion)
                            {
                                isChange = false;
                                return;
                            }
                            searchResultList.Add(new SearchResultListViewModel(listItem));
                            await Task.Delay(App.itemDelayTime);
                        }
                    }
                    break;

                case "bing":
                    // Requests 60 images starting at next_start and uses only the images of the
                    // first answer. The offset advances by the requested 60.
                    var bingResultObject = await Communicator.GetBingImgList(keyWord, next_start, 60);
                    if (bingResultObject != null)
                    {
                        if (version != loadVersion) return;
                        next_start += 60;
                        IsNoMore(bingResultObject.answers[0].images.Count());

                        var list = bingResultObject.answers[0].images;
                        for (var i = 0; i < list.Length; i++)
                        {
                            var listItem = list[i];
                            if (version != loadVersion)
                            {
                                isChange = false;
                                return;
                            }
                            searchResultList.Add(new SearchResultListViewModel(listItem));
                            await Task.Delay(App.itemDelayTime);
                        }
                    }
                    break;

                case "computerimage":
                    // The four database-backed sources page 20 rows at a time, with createdAt
                    // passed as the ordering field. next_start serves as the row offset: 0, 20, 40
                    // and so on.
                    var compResultObject = await Communicator.GetComputerImageList(next_start, 20, keyWord, "createdAt", 3);
                    if (compResultObject != null)
                    {
                        if (version != loadVersion) return;
                        next_start += 20;
                        // This overload takes the result object itself and reports no more only
                        // when it is null.
                        IsNoMore(compResultObject);
                        foreach (var listItem in compResultObject)
                        {
                            if (version != loadVersion)
                            {
                                isChange = false;
                                return;
                            }
                            searchResultList.Add(new SearchResultListViewModel(listItem));
                            await Task.Delay(App.itemDelayTime);
                        }
                    }
                    break;

                case "coverimage":
                    var coverResultObject = await Communicator.GetCoverImageImageList(next_start, 20, keyWord, "createdAt", 1);
                    if (coverResultObject != null)
                    {
                        if (version != loadVersion) return;
                        next_start += 20;
                        IsNoMore(coverResultObject);
                        foreach (var listItem in coverResultObject)
                        {
                            if (version != loadVersion)
                            {
                                isChange = false;
                                return;
                            }
                            searchResultList.Add(new SearchResultListViewModel(listItem));
                            await Task.Delay(App.itemDelayTime);
                        }
                    }
                    break;

                case "avatar":
                    var avatarResultObject = await Communicator.GetTouXiangImageImageList(next_start, 20, keyWord, "createdAt");
                    if (avatarResultObject != null)
                    {
                        if (version != loadVersion) return;
                        next_start += 20;
                        IsNoMore(avatarResultObject);
                        foreach (var listItem in avatarResultObject)
                        {
                            if (version != loadVersion)
                            {
                                isChange = false;
                                return;
                            }
                            searchResultList.Add(new SearchResultListViewModel(listItem));
                            await Task.Delay(App.itemDelayTime);
                        }
                    }
                    break;

                case "emoticon":
                    var emotiResultObject = await Communicator.GetBiaoQingBaoImageImageList(next_start, 20, keyWord, "createdAt");
                    if (emotiResultObject != null)
                    {
                        if (version != loadVersion) return;
                        next_start += 20;
                        IsNoMore(emotiResultObject);
                        foreach (var listItem in emotiResultObject)
                        {
                            if (version != loadVersion)
                            {
                                isChange = false;
                                return;
                            }
                            searchResultList.Add(new SearchResultListViewModel(listItem));
                            await Task.Delay(App.itemDelayTime);
                        }
                    }
                    break;

                default:
                    break;
            }

            // 如果是第一次搜索上传日志
            if (isFirst)
            {
                // Cleared before sending, so later pages of the same query do not log again. Only
                // a load that reaches this point counts, since stale loads and duitang
                // end-of-results loads return earlier.
                isFirst = false;
                Utils.SendAnalyticsTrackEventToAppcenter("Search", new Dictionary<string, string>()
                {
                    { "KeyWord", keyWord },
                    { "Type", type }
                });
            }
            // Keeps isLoad set for another 100 ms after the last item, so scroll events right
            // after a page completes do not start the next one. A clear during the wait makes the
            // load return without releasing anything.
            await Task.Delay(100);
            if (version != loadVersion) return;
            ChangeLoadStatus(false);
        }

        /// <summary>
        /// A zero count means the source returned nothing for this page. A toast is posted and
        /// LoadNoMore is called on the control. The current load still ends normally through
        /// ChangeLoadStatus.
        /// </summary>
        private void IsNoMore(int count)
        {
            if (count == 0)
            {
                eventBus.Post(new ToastEvent() { ToastText = Utils.GetResource("No_More") });
                imgListUserControl.LoadNoMore();
            }
        }

        private void IsNoMore(object itemObject)
        {
            if (itemObject == null)
            {
                eventBus.Post(new ToastEvent() { ToastText = Utils.GetResource("No_More") });
                imgListUserControl.LoadNoMore();
            }
        }

        /// <summary>
        /// Called only with false in this file. It releases the load guard and tells the control
        /// loading has ended.
        /// </summary>
        private void ChangeLoadStatus(bool status)
        {
            isLoad = status;
            isChange = status;
            imgListUserControl.LoadEnd();

        }

        /// <summary>
        /// Switching source shows the category strip only for sources that have kinds, and it
        /// always restarts from a cleared list.
        /// </summary>
        private async void sourceListListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SourceListViewModel selectedItem = sourceListListView.SelectedItem as SourceListViewModel;
            if (selectedItem.isKind)
            {
                // The kind handler is detached while the strip is rebound and reset to its first
                // entry. So if the control reports that reset, it does not cause a second clear
                // and load through imgListUserControl_UC_SourceKindListViewSelectionChanged.
                // Removing before adding also keeps source changes from stacking extra
                // subscriptions.
                imgListUserControl.UC_SourceKindListViewSelectionChanged -= imgListUserControl_UC_SourceKindListViewSelectionChanged;

                imgListUserControl.sourceTextKindListView.Visibility = Visibility.Visible;
                imgListUserControl.sourceTextKindListView.ItemsSource = selectedItem.kindList;
                imgListUserControl.sourceTextKindListView.SelectedIndex = 0;

                imgListUserControl.UC_SourceKindListViewSelectionChanged += imgListUserControl_UC_SourceKindListViewSelectionChanged;
            }
            else
            {
                imgListUserControl.sourceTextKindListView.Visibility = Visibility.Collapsed;
            }

            if (isLoad)
            {
                isChange = true;
            }

            ClearImgSearchResuList();
            // The clear has made a running load stale; the delay gives it a moment before the new
            // one begins.
            await Task.Delay(100);

            GetSearchResultList();
        }

        /// <summary>
        /// A category change restarts the current query with a cleared list, after the same short
        /// wait as a source change.
        /// </summary>
        private async void imgListUserControl_UC_SourceKindListViewSelectionChanged(object sender, RoutedEventArgs e)
        {
            if (isLoad)
            {
                isChange = true;
            }

            ClearImgSearchResuList();
            await Task.Delay(100);
            GetSearchResultList();
        }

        /// <summary>
        /// Handles the wheel at the exact bottom, a case the ScrollChanged handler excludes. For
        /// example, when results do not fill the view, ScrollableHeight and VerticalOffset are both
        /// 0 and no scroll change happens. Then only this handler requests the next page.
        /// </summary>
        private void imgListUserControl_UC_ImgListScrollViewer_PreviewMouseWheel(object sender, RoutedEventArgs e)
        {
            if (isLoad)
            {
                return;
            }
            ScrollViewer scrollViewer = e.OriginalSource as ScrollViewer;
            double verticalOffset = scrollViewer.VerticalOffset;
            double scrollableHeight = scrollViewer.ScrollableHeight;
            if (scrollableHeight == verticalOffset)
            {
                GetSearchResultList();
            }
        }

        private void imgListUserControl_UC_ImgListScrollViewer_ScrollChanged(object sender, RoutedEventArgs e)
        {
            if (isLoad)
            {
                return;
            }
            var scrollViewer = e.OriginalSource as ScrollViewer;
            double verticalOffset = scrollViewer.VerticalOffset;
            double scrollableHeight = scrollViewer.ScrollableHeight;
            // Loads ahead when within App.loadingHeight of the bottom. With ScrollableHeight 2000
            // and VerticalOffset 1900, the gap of 100 triggers a load if loadingHeight is at least
            // 100. Equal values are left to the wheel handler.
            if (scrollableHeight - verticalOffset <= App.loadingHeight && scrollableHeight != verticalOffset)
            {
                GetSearchResultList();
            }
        }

        private void imgListUserControl_UC_RefreshButtonClick(object sender, RoutedEventArgs e)
        {
            // Refresh repeats the stored keyword, ignoring any edit in the text box, but is still
            // subject to the one-second throttle.
            StartSearch(false);
        }

        private void serachTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                StartSearch(true);
            }
        }

        private void SearchByImageButton_Click(object sender, RoutedEventArgs e)
        {
            // Posts an H5SiteMoreEvent with the SearchByImage key and a localized title; the page
            // does nothing else here.
            eventBus.Post(new H5SiteMoreEvent("SearchByImage", Utils.GetResource("Search_By_Image")));
        }

        private void hotListListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void historyListListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void Tag_Closing(object sender, EventArgs e)
        {
            // The tag's content is the keyword text. The first matching entry is removed from the
            // shown history, and the keyword is deleted from the database without awaiting it.
            string keyword = (sender as HandyControl.Controls.Tag).Content.ToString();

            historySearchViewModelList.Remove(historySearchViewModelList.Where(p => p.keyword == keyword).ToList()[0]);
            this.dBSearchDao.DeleteHistoryKeywordAsync(keyword);
        }

        private void Tag_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            string keyWord = (sender as HandyControl.Controls.Tag).Content.ToString();
            // A clicked history tag searches for its text through init.
            init(keyWord);
        }

        private void hotSearchListItemGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Hot list entries carry their keyword in the StackPanel's Tag.
            string keyWord = (sender as StackPanel).Tag.ToString();
            init(keyWord);
        }

        private void hotCarouselUserControl_UC_Grid_MouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            // Matches the clicked Grid's Tag against the 1-based ids given in InitEmptySearch. For
            // example, Tag "3" selects the third hot card, whose title then becomes the keyword.
            CarouselImageViewModel currenImageViewModel = hotCarouselImageViewModelList.Where(p => p.id.ToString() == (e.OriginalSource as Grid).Tag.ToString()).ToArray()[0];
            init(currenImageViewModel.title);
        }
    }
}
