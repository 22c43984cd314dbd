/*
 * Runs an image search for one keyword against the engine chosen in the source list and shows the
 * results in one of three views: a paged image grid, a grid of boards, or an "all" overview with a
 * few results from each engine. Keyword events, refresh events, source changes and sub-kind
 * changes all take the same two steps, ClearImgSearchResuList and then GetSearchResultList.
 * Scrolling near the bottom calls GetSearchResultList again to fetch the next page. These calls
 * share the page cursor next_start, the isLoad flag and the loadVersion counter: isLoad lets only
 * one load run at a time, and each clear raises loadVersion so that a load still waiting on a
 * response stops adding items when it resumes. Event bus handlers move onto the UI thread before
 * they touch this state.
 */
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Model;
using SearchPictureTool_WPF.Model.Bmob;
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
    /// NewSearchPage.xaml 的交互逻辑
    /// </summary>
    public partial class NewSearchPage : Page
    {
        /// <summary>
        /// Filter settings for the "sogou" engine, taken from the last sogou kind change event. The
        /// "sogou" case reads its fields on every request, and no other code in this page sets it.
        /// </summary>
        private SoGouSearchKindModel soGouSearchKindModel;
        /// <summary>
        /// Shared default bus. The constructors register the page on it so the methods marked
        /// EventSubscriber receive keyword and refresh events, and IsNoMore posts its toasts
        /// through it.
        /// </summary>
        private EventBus.SimpleEventBus eventBus = EventBus.SimpleEventBus.GetDefaultEventBus();
        /// <summary>
        /// Items of the paged image grid. ClearImgSearchResuList swaps in a new instance and
        /// rebinds it, so code must go through this field and never hold on to an older list.
        /// </summary>
        private ObservableCollection<SearchResultListViewModel> searchResultList = new ObservableCollection<SearchResultListViewModel>();
        /// <summary>
        /// Cards of the "all" overview, one per engine that returned results. It is rebuilt only
        /// when GetAllSearchResult sees a keyword different from allkeyWord.
        /// </summary>
        private ObservableCollection<AllSearchResultListViewModel> allSearchResultList = new ObservableCollection<AllSearchResultListViewModel>();
        /// <summary>
        /// Items of the board grid for "tuji" and "jinxuanteji". Clears empty it in place and never
        /// replace it, so the binding made in the source selection handler stays valid.
        /// </summary>
        private ObservableCollection<BoardViewModel> boardResultList = new ObservableCollection<BoardViewModel>();
        /// <summary>
        /// Keyword store; init passes each new keyword to it.
        /// </summary>
        private Dao.DataBaseDao.DBSearchDao dBSearchDao = new Dao.DataBaseDao.DBSearchDao();
        /// <summary>
        /// Cursor for the next request, reset to 0 by each clear. Its meaning depends on the
        /// engine. For "360", "peitu", "bing", "baidu", "sogou", "quark" and the 20-per-page cases
        /// it is an item offset. For "caiji" and "weibo" it is a page number starting at 1. For
        /// "duitang" and "jinxuanteji" it is a value the server returns, and for "tuji" it is the
        /// response page plus one.
        /// </summary>
        private int next_start = 0;
        /// <summary>
        /// Current search keyword. While it is empty GetSearchResultList does nothing, which is the
        /// state after the parameterless constructor.
        /// </summary>
        private string keyWord = String.Empty;
        /// <summary>
        /// Keyword the "all" overview was last built for. GetAllSearchResult compares against it so
        /// it does not rebuild the same overview.
        /// </summary>
        private string allkeyWord = string.Empty;
        private DateTime searchtime = DateTime.Now;


        /// <summary>
        /// True from the start of GetSearchResultList until the load releases it or a clear resets
        /// it. The three scroll handlers return at once while it is set.
        /// </summary>
        private bool isLoad = false;
        /// <summary>
        /// Set to true when a keyword, source, sub-kind or sogou filter change arrives during a
        /// load. Set back to false by ChangeLoadStatus or by a load that finds itself stale.
        /// </summary>
        private bool isChange = false;
        /// <summary>
        /// True until the first page of a search has run. That first page records the search in App
        /// and sends the analytics event. Each clear sets it to true again.
        /// </summary>
        private bool isFirst = true;
        /// <summary>
        /// Generation counter raised by each clear. A load copies it when it starts and compares
        /// the copy after its awaits. Example: a load starts at version 3, the user picks another
        /// source, and the clear makes it 4. When the older request returns, it sees 3 != 4 and
        /// stops without touching the lists.
        /// </summary>
        private int loadVersion = 0;
        /// <summary>
        /// Registers for events but loads nothing. keyWord stays empty until a SearchKeywordEvent
        /// calls init.
        /// </summary>
        public NewSearchPage()
        {
            InitializeComponent();
            eventBus.Register(this);
        }

        /// <summary>
        /// Used when the page is opened with a keyword: init sets the title and starts the first
        /// load right after registration.
        /// </summary>
        public NewSearchPage(string keyWord)
        {
            InitializeComponent();
            eventBus.Register(this);
            init(keyWord);
        }

        /// <summary>
        /// Starts a new search for the keyword in the event. The work goes through
        /// Utils.RunOnUIThread with the page Dispatcher, so the flags and controls below are
        /// touched from the UI thread whatever thread posted the event.
        /// </summary>
        [EventBus.EventSubscriber]
        public void HandleEvent(SearchKeywordEvent searchKeywordEvent)
        {
            Utils.RunOnUIThread(Dispatcher, () =>
            {
                // A load that is already running is not awaited. The clear inside init raises
                // loadVersion, and that load drops out at its next check.
                if (isLoad)
                {
                    isChange = true;
                }
                //控制UI更新
                init(searchKeywordEvent.keyword);
            });
        }

        /// <summary>
        /// Reloads the current search from its first page when a refresh event names this page. The
        /// check against Title keeps refreshes meant for other pages from reloading this one. The
        /// clear sets next_start back to 0, so the same keyword and source are fetched again from
        /// the start.
        /// </summary>
        [EventBus.EventSubscriber]
        public void HandleEvent(RefreshEvent refreshEvent)
        {
            Utils.RunOnUIThread(Dispatcher, async () =>
            {
                if (refreshEvent.page == Title)
                {
                    //等待清除完成
                    ClearImgSearchResuList();
                    //控制UI更新
                    GetSearchResultList();
                }
            });
        }

        /// <summary>
        /// Sets the keyword and restarts the result list for it. On the first call the source list
        /// is still empty, so it is filled from searchSourceList and the first source is selected.
        /// Later calls keep whatever source is selected, so a new keyword is searched on the same
        /// engine.
        /// </summary>
        private async void init(String keyWord)
        {
            if (sourceKindListViewUserControl.SourceList == null)
            {
                sourceKindListViewUserControl.SourceList = Resource.KindSourceList.searchSourceList;
                sourceKindListViewUserControl.sourceKindListView.SelectedIndex = 0;
            }
            // The resource string is used as a format string, with the keyword as argument {0}.
            titleTextBlock.Text = string.Format(Utils.GetResource("Search_Result_Title"), keyWord);
            // The keyword is stored before the 100 ms pause, so the load started after the pause
            // already uses the new value. The keyword store call at the end is not awaited, so the
            // page does not wait for it.
            this.keyWord = keyWord;
            //等待界面更新
            await System.Threading.Tasks.Task.Delay(100);
            //等待清除完成
            ClearImgSearchResuList();
            //控制UI更新
            GetSearchResultList();
            //更新关键字数据库
            dBSearchDao.UpdateOrInsertModelListDBAsync(keyWord);
        }

        /// <summary>
        /// Loads one page for the selected source and appends it item by item. isLoad makes it
        /// single-entry: while a page is loading, repeated scroll events return at once. A clear
        /// raises loadVersion, which makes a running load stop at its next check and leave the
        /// flags to the new load. Every normal exit goes through ChangeLoadStatus(false), which
        /// clears both flags.
        /// </summary>
        private async void GetSearchResultList()
        {
            // Focus moves keyboard focus to the page, and page_KeyUp sees the Escape key only
            // while focus is inside the page.
            this.Focus();

            // An empty keyword makes this call a no-op, which is why a page built with the
            // parameterless constructor stays empty until a keyword arrives.
            if (!isLoad && keyWord != String.Empty)
            {
                isLoad = true;
                // Copy of the generation at the start of this load. Every version != loadVersion
                // test below compares against this copy.
                int version = loadVersion;
                // Load is skipped once the grid has been told LoadNoMore, so an exhausted list
                // does not show its loading state again.
                if (!imgListUserControl.IsLoadNoMore)
                    imgListUserControl.Load();

                //等待加载完成
                await System.Threading.Tasks.Task.Delay(10);
                //获取引擎+类型
                if (sourceKindListViewUserControl.sourceKindListView.SelectedItem == null)
                {
                    // With no source selected there is nothing to query, so the flags are released
                    // at once.
                    ChangeLoadStatus(false);
                    return;
                }
                // The selected source's type string picks the switch case below.
                var engine = (sourceKindListViewUserControl.sourceKindListView.SelectedItem as SourceListViewModel).type;
                //获取起始位置
                var start = next_start;
                //获取子分类
                String kind = string.Empty;
                // The sub-kind stays an empty string when nothing is selected in the sub-kind
                // list. Only the cases that pass kind to their request use it.
                if (imgListUserControl.sourceTextKindListView.SelectedItem != null)
                {
                    kind = (imgListUserControl.sourceTextKindListView.SelectedItem as SourceListKindViewModel).type;
                }
                // Only the first page of a search records the page title, keyword and engine in
                // App's static fields. Later pages leave those values alone.
                if (isFirst)
                {
                    App.lastPage = Title;
                    App.lastKeyword = keyWord;
                    App.lastEngine = engine;
                }
                //获取数据反馈到界面的UI
                try
                {
                    // Each case follows the same pattern. It requests one page at next_start and
                    // returns at once if a clear happened during the await. It then advances the
                    // cursor, reports an empty page through IsNoMore, and adds items one at a time
                    // with App.itemDelayTime between them, checking the generation before each
                    // item. A case that ends with break falls through to the shared tail after the
                    // catch.
                    switch (engine)
                    {
                        // Offset paging in steps of 60, so successive calls ask for offsets 0, 60,
                        // 120 and so on. The zoom and kind come from the selected sub-kind.
                        case "360":
                            {
                                var zoom = (imgListUserControl.sourceTextKindListView.SelectedItem as SourceListKindViewModel).zoom;
                                var list_360Model = await Util.Communicator.Get360ImgList(keyWord, next_start, zoom, kind);
                                // A stale response is dropped without calling ChangeLoadStatus,
                                // because the newer load now owns isLoad. This also skips the
                                // analytics step below.
                                if (version != loadVersion) return;
                                if (list_360Model != null)
                                {
                                    // The offset advances as soon as any response object arrives,
                                    // before its list is checked.
                                    next_start += 60;
                                    if (list_360Model.list == null)
                                    {
                                        // A null list goes to the object overload, which ends
                                        // paging with a toast. An empty list goes to the count
                                        // overload on the next line.
                                        IsNoMore(list_360Model.list);
                                        break;
                                    }
                                    // Only a count of zero ends paging. A short page such as 12
                                    // items leaves paging open, and the next scroll asks for the
                                    // following offset.
                                    IsNoMore(list_360Model.list.Count());
                                    foreach (var item in list_360Model.list)
                                    {
                                        //停止正在加载的界面
                                        if (version != loadVersion)
                                        {
                                            // Without this check the old loop would keep appending
                                            // to searchResultList, which by now is the list of the
                                            // newer search.
                                            isChange = false;
                                            //修改加载状态
                                            return;
                                        }
                                        //更新界面
                                        searchResultList.Add(new SearchResultListViewModel(item));
                                        //等待加载成功
                                        await Task.Delay(App.itemDelayTime);
                                    }
                                }
                                else
                                {
                                    IsNoMore(null);
                                }
                                break;
                            }
                        case "caiji":
                            {
                                // This engine pages by number starting at 1. A fresh cursor of 0
                                // becomes page 1, and the += 1 below makes the following requests
                                // pages 2, 3 and so on.
                                next_start = next_start == 0 ? 1 : next_start;
                                var list_CaiJiModel = await Util.Communicator.GetCaijiImgList(keyWord, next_start, kind);
                                if (version != loadVersion) return;
                                if (list_CaiJiModel != null)
                                {
                                    next_start += 1;
                                    if (list_CaiJiModel.pins == null)
                                    {
                                        IsNoMore(list_CaiJiModel.pins);
                                        break;
                                    }
                                    IsNoMore(list_CaiJiModel.pins.Count());
                                    foreach (var item in list_CaiJiModel.pins)
                                    {
                                        //停止正在加载的界面
                                        if (version != loadVersion)
                                        {
                                            isChange = false;
                                            //修改加载状态
                                            return;
                                        }
                                        //更新界面
                                        searchResultList.Add(new SearchResultListViewModel(item));
                                        //等待界面更新
                                        await Task.Delay(App.itemDelayTime);
                                    }
                                }
                                else
                                {
                                    IsNoMore(null);
                                }
                                break;
                            }
                        case "duitang":
                            {
                                // This engine returns the cursor for its next page in
                                // data.next_start. That value is used as is instead of a fixed
                                // step.
                                var list_DuiTangImgModel = await Util.Communicator.GetDuitangImgList(keyWord, next_start);
                                if (version != loadVersion) return;
                                if (list_DuiTangImgModel != null)
                                {
                                    if (list_DuiTangImgModel.data == null)
                                    {
                                        IsNoMore(list_DuiTangImgModel.data);
                                        break;
                                    }
                                    // A returned cursor equal to the one sent means the server has
                                    // nothing further. Example: a request at 48 that comes back
                                    // with next_start 48 ends paging here, while a reply of 72
                                    // would become the next cursor.
                                    if (next_start == list_DuiTangImgModel.data.next_start)
                                    {
                                        IsNoMore(0);
                                        //等待加载取消动画结束
                                        await Task.Delay(100);
                                        if (version != loadVersion) return;
                                        // isLoad is cleared here as well. The shared tail after
                                        // the switch still runs and calls ChangeLoadStatus(false).
                                        isLoad = false;
                                        break;
                                    }
                                    next_start = list_DuiTangImgModel.data.next_start;
                                    if (list_DuiTangImgModel.data.object_list == null)
                                    {
                                        IsNoMore(list_DuiTangImgModel.data.object_list);
                                    }
                                    IsNoMore(list_DuiTangImgModel.data.object_list.Length);
                                    foreach (var item in list_DuiTangImgModel.data.object_list)
                                    {
                                        //停止正在加载的界面
                                        if (version != loadVersion)
                                        {
                                            isChange = false;
                                            //修改加载状态
                                            return;
                                        }
                                        //更新界面
                                        searchResultList.Add(new SearchResultListViewModel(item));
                                        //等待加载成功
                                        await Task.Delay(App.itemDelayTime);
                                    }
                                }
                                else
                                {
                                    IsNoMore(null);
                                }
                                break;
                            }
                        case "sogou":
                            {
                                // Uses start, the cursor copied before the switch, and the six
                                // filter values held in soGouSearchKindModel.
                                var list_SoGouModel = await Util.Communicator.GetSogouImgList(keyWord, start, soGouSearchKindModel.dm, soGouSearchKindModel.mood, soGouSearchKindModel.mode, soGouSearchKindModel.st, soGouSearchKindModel.cwidth, soGouSearchKindModel.cheight);
                                if (version != loadVersion) return;
                                if (list_SoGouModel != null)
                                {
                                    if (list_SoGouModel == null || list_SoGouModel.data == null || list_SoGouModel.data.items == null)
                                    {
                                        IsNoMore(null);
                                        break;
                                    }
                                    IsNoMore(list_SoGouModel.data.items.Count());
                                    // The cursor grows by the number of items returned, so paging
                                    // follows what the server sent: 48 items move it from 0 to 48.
                                    next_start += list_SoGouModel.data.items.Count();
                                    foreach (var item in list_SoGouModel.data.items)
                                    {
                                        //停止正在加载的界面
                                        if (version != loadVersion)
                                        {
                                            isChange = false;
                                            //修改加载状态
                                            return;
                                        }
                                        //更新界面
                                        searchResultList.Add(new SearchResultListViewModel(item));
                                        //等待加载成功
                                        await Task.Delay(App.itemDelayTime);
                                    }
                                }
                                else
                                {
                                    IsNoMore(null);
                                }
                                break;
                            }
                        case "baidu":
                            {
                                // Offsets step by 48, and the sub-kind string is passed as the
                                // third argument.
                                var list_BaiduImgModel = await Util.Communicator.GetBaiduImgList(keyWord, next_start, kind);
                                if (version != loadVersion) return;
                                if (list_BaiduImgModel != null)
                                {
                                    next_start += 48;
                                    if (list_BaiduImgModel.linkData == null)
                                    {
                                        IsNoMore(list_BaiduImgModel.linkData);
                                        break;
                                    }
                                    IsNoMore(list_BaiduImgModel.linkData.Count());
                                    // Items whose objurl is null are skipped without the delay, so
                                    // the grid can gain fewer items than linkData holds.
                                    foreach (var item in list_BaiduImgModel.linkData)
                                    {
                                        //停止正在加载的界面
                                        if (version != loadVersion)
                                        {
                                            isChange = false;
                                            //修改加载状态
                                            return;
                                        }
                                        //跳过错误的项
                                        if (item.objurl == null)
                                            continue;
                                        //更新界面
                                        searchResultList.Add(new SearchResultListViewModel(item));
                                        //等待加载成功
                                        await Task.Delay(App.itemDelayTime);
                                    }
                                }
                                else
                                {
                                    IsNoMore(null);
                                }
                                break;
                            }
                        case "peitu":
                            {
                                // Same request as the "360" case, with the third argument fixed to
                                // "4" in place of the sub-kind's zoom.
                                var list_360Model = await Util.Communicator.Get360ImgList(keyWord, next_start, "4", kind);
                                if (version != loadVersion) return;
                                if (list_360Model != null)
                                {
                                    next_start += 60;
                                    if (list_360Model.list == null)
                                    {
                                        IsNoMore(list_360Model.list);
                                        break;
                                    }
                                    IsNoMore(list_360Model.list.Count());
                                    foreach (var item in list_360Model.list)
                                    {
                                        //停止正在加载的界面
                                        if (version != loadVersion)
                                        {
                                            isChange = false;
                                            //修改加载状态
                                            return;
                                        }
                                        //更新界面
                                        searchResultList.Add(new SearchResultListViewModel(item));
                                        //等待加载成功
                                        await Task.Delay(App.itemDelayTime);
                                    }
                                }
                                else
                                {
                                    IsNoMore(null);
                                }
                                break;
                            }
                        case "bing":
                            {
                                // Asks for 60 results per call and moves the offset by 60 to
                                // match.
                                var list_BingModel = await Util.Communicator.GetBingImgList(keyWord, next_start, 60);
                                if (version != loadVersion) return;
                                if (list_BingModel != null)
                                {
                                    next_start += 60;
                                    // An empty answers array counts as no more results. Only the
                                    // images of the first answer are shown.
                                    if (list_BingModel.answers.Count() == 0)
                                    {
                                        IsNoMore(list_BingModel.answers.Count());
                                        break;
                                    }
                                    if (list_BingModel.answers[0].images == null)
                                    {
                                        IsNoMore(list_BingModel.answers[0].images);
                                        break;
                                    }
                                    IsNoMore(list_BingModel.answers[0].images.Count());
                                    foreach (var item in list_BingModel.answers[0].images)
                                    {
                                        //停止正在加载的界面
                                        if (version != loadVersion)
                                        {
                                            isChange = false;
                                            //修改加载状态
                                            return;
                                        }
                                        //更新界面
                                        searchResultList.Add(new SearchResultListViewModel(item));
                                        //等待加载成功
                                        await Task.Delay(App.itemDelayTime);
                                    }
                                }
                                else
                                {
                                    IsNoMore(null);
                                }
                                break;
                            }
                        case "quark":
                            {
                                var hd = (imgListUserControl.sourceTextKindListView.SelectedItem as SourceListKindViewModel).hd;
                                var latest = (imgListUserControl.sourceTextKindListView.SelectedItem as SourceListKindViewModel).latest;
                                // 20 results per request. hd and latest come from the selected
                                // sub-kind.
                                var list_QuarkImageModel = await Util.Communicator.GetQuarkImgList(keyWord, next_start, 20, hd, latest);
                                if (version != loadVersion) return;
                                // A status other than 0 is handled like a missing response,
                                // through IsNoMore(null).
                                if (list_QuarkImageModel != null && list_QuarkImageModel.status == 0)
                                {
                                    // A missing data, hit or imgInfo level each ends paging
                                    // through the object overload.
                                    if (list_QuarkImageModel.data == null)
                                    {
                                        IsNoMore(list_QuarkImageModel.data);
                                        break;
                                    }
                                    if (list_QuarkImageModel.data.hit == null)
                                    {
                                        IsNoMore(list_QuarkImageModel.data.hit);
                                        break;
                                    }
                                    if (list_QuarkImageModel.data.hit.imgInfo == null)
                                    {
                                        IsNoMore(list_QuarkImageModel.data.hit.imgInfo);
                                        break;
                                    }
                                    IsNoMore(list_QuarkImageModel.data.hit.imgInfo.item.Count());
                                    // The offset grows by the returned count, as in the "sogou"
                                    // case.
                                    next_start += list_QuarkImageModel.data.hit.imgInfo.item.Count();
                                    foreach (var item in list_QuarkImageModel.data.hit.imgInfo.item)
                                    {
                                        //停止正在加载的界面
                                        if (version != loadVersion)
                                        {
                                            isChange = false;
                                            //修改加载状态
                                            return;
                                        }
                                        //更新界面
                                        searchResultList.Add(new SearchResultListViewModel(item));
                                        //等待加载成功
                                        await Task.Delay(App.itemDelayTime);
                                    }
                                }
                                else
                                {
                                    IsNoMore(null);
                                }
                                break;
                            }
                        case "computerimage":
                            {
                                // Fixed pages of 20 items with "createdAt" passed as the sort
                                // argument, and the offset steps by 20. The trailing number
                                // differs from the "coverimage" case and is passed as is.
                                var list_computerimagemodels = await Util.Communicator.GetComputerImageList(next_start, 20, keyWord, "createdAt", 3);
                                if (version != loadVersion) return;
                                // The object overload handles a null result here, before the null
                                // check below.
                                IsNoMore(list_computerimagemodels);
                                if (list_computerimagemodels != null)
                                {
                                    next_start += 20;
                                    foreach (var item in list_computerimagemodels)
                                    {
                                        //停止正在加载的界面
                                        if (version != loadVersion)
                                        {
                                            isChange = false;
                                            //修改加载状态
                                            return;
                                        }
                                        //更新界面
                                        searchResultList.Add(new SearchResultListViewModel(item));
                                        //等待加载成功
                                        await Task.Delay(App.itemDelayTime);
                                    }
                                }
                                else
                                {
                                    IsNoMore(null);
                                }
                                break;
                            }
                        case "coverimage":
                            {
                                var list_coverimagemodels = await Util.Communicator.GetCoverImageImageList(next_start, 20, keyWord, "createdAt", 1);
                                if (version != loadVersion) return;
                                // This case has no else branch, because the IsNoMore call here
                                // already covers a null result.
                                IsNoMore(list_coverimagemodels);
                                if (list_coverimagemodels != null)
                                {
                                    next_start += 20;
                                    foreach (var item in list_coverimagemodels)
                                    {
                                        //停止正在加载的界面
                                        if (version != loadVersion)
                                        {
                                            isChange = false;
                                            //修改加载状态
                                            return;
                                        }
                                        //更新界面
                                        searchResultList.Add(new SearchResultListViewModel(item));
                                        //等待加载成功
                                        await Task.Delay(App.itemDelayTime);
                                    }
                                }
                                break;
                            }
                        case "avatar":
                            {
                                // Same 20-item paging as "computerimage", without the trailing
                                // number. The "emoticon" case below has the same shape.
                                var list_touxiangimagemodels = await Util.Communicator.GetTouXiangImageImageList(next_start, 20, keyWord, "createdAt");
                                if (version != loadVersion) return;
                                IsNoMore(list_touxiangimagemodels);
                                if (list_touxiangimagemodels != null)
                                {
                                    next_start += 20;
                                    foreach (var item in list_touxiangimagemodels)
                                    {
                                        //停止正在加载的界面
                                        if (version != loadVersion)
                                        {
                                            isChange = false;
                                            //修改加载状态
                                            return;
                                        }
                                        //更新界面
                                        searchResultList.Add(new SearchResultListViewModel(item));
                                        //等待加载成功
                                        await Task.Delay(App.itemDelayTime);
                                    }
                                }
                                else
                                {
                                    IsNoMore(null);
                                }
                                break;
                            }
                        case "emoticon":
                            {
                                var list_biaoqingbaoimagemodel = await Util.Communicator.GetBiaoQingBaoImageImageList(next_start, 20, keyWord, "createdAt");
                                if (version != loadVersion) return;
                                IsNoMore(list_biaoqingbaoimagemodel);
                                if (list_biaoqingbaoimagemodel != null)
                                {
                                    next_start += 20;
                                    foreach (var item in list_biaoqingbaoimagemodel)
                                    {
                                        //停止正在加载的界面
                                        if (version != loadVersion)
                                        {
                                            isChange = false;
                                            //修改加载状态
                                            return;
                                        }
                                        //更新界面
                                        searchResultList.Add(new SearchResultListViewModel(item));
                                        //等待加载成功
                                        await Task.Delay(App.itemDelayTime);
                                    }
                                }
                                else
                                {
                                    IsNoMore(null);
                                }
                                break;
                            }
                        case "weibo":
                            {
                                //重置起始
                                next_start = next_start == 0 ? 1 : next_start;
                                // The cursor is a page number from 1, as in "caiji". The object
                                // overload on the next line ends paging when the response is null.
                                var list_WeiBoModel = await Communicator.GetWeiBoImgList(keyWord, next_start);
                                if (version != loadVersion) return;
                                IsNoMore(list_WeiBoModel);
                                if (list_WeiBoModel != null)
                                {
                                    // An ok value of 0 ends paging: passing it to the count
                                    // overload posts the no-more toast.
                                    if (list_WeiBoModel.ok == 0)
                                    {
                                        IsNoMore(list_WeiBoModel.ok);
                                        break;
                                    }
                                    if (list_WeiBoModel.data.cards.Length == 0)
                                    {
                                        IsNoMore(list_WeiBoModel.data.cards.Length);
                                        break;
                                    }
                                    // The page number advances only when cards are present.
                                    next_start += 1;
                                    //解析
                                    foreach (Card_Group card in list_WeiBoModel.data.cards[0].card_group)
                                    {
                                        // A card can carry a post on the left and one on the
                                        // right, and each picture id of a post becomes one grid
                                        // item built from the post and the id. Example: a left
                                        // post with 3 ids and a right post with 2 add 5 items.
                                        if (card.left_element != null && card.left_element.mblog != null && card.left_element.mblog.pic_ids != null)
                                        {
                                            String[] pic_ids = card.left_element.mblog.pic_ids;
                                            for (int i = 0; i < pic_ids.Length; i++)
                                            {
                                                //停止正在加载的界面
                                                if (version != loadVersion)
                                                {
                                                    isChange = false;
                                                    //修改加载状态
                                                    return;
                                                }
                                                //更新界面
                                                searchResultList.Add(new SearchResultListViewModel(card.left_element.mblog, pic_ids[i]));
                                                //等待加载成功
                                                await Task.Delay(App.itemDelayTime);
                                            }
                                        }
                                        if (card.right_element != null && card.right_element.mblog != null && card.right_element.mblog.pic_ids != null)
                                        {
                                            String[] pic_ids = card.right_element.mblog.pic_ids;
                                            for (int i = 0; i < pic_ids.Length; i++)
                                            {
                                                //停止正在加载的界面
                                                if (version != loadVersion)
                                                {
                                                    isChange = false;
                                                    //修改加载状态
                                                    return;
                                                }
                                                //更新界面
                                                searchResultList.Add(new SearchResultListViewModel(card.right_element.mblog, pic_ids[i]));
                                                //等待加载成功
                                                await Task.Delay(App.itemDelayTime);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    IsNoMore(null);
                                }
                                break;
                            }
                        case "all":
                            {
                                // The overview builds itself without being awaited and releases
                                // the flags when it finishes, which is why the tail below skips
                                // ChangeLoadStatus for "all". isLoad stays set meanwhile, so
                                // scroll events start no new load.
                                GetAllSearchResult();
                                break;
                            }
                        case "jinxuanteji":
                            {
                                // Fetches up to 6 board pages per call, each at the cursor the
                                // previous page returned, and adds boards rather than images. An
                                // empty or missing page goes on to the next pass with continue
                                // instead of leaving the loop.
                                for (int i = 0; i < 6; i++)
                                {
                                    var boardSearchModel = await Communicator.GetDuitangBoardImgList(keyWord, next_start);
                                    if (version != loadVersion) return;
                                    if (boardSearchModel != null)
                                    {
                                        if (boardSearchModel.data == null)
                                        {
                                            IsNoMore(boardSearchModel.data);
                                            continue;
                                        }
                                        if (boardSearchModel.data.object_list.Count() == 0)
                                        {
                                            IsNoMore(boardSearchModel.data.object_list.Count());
                                            continue;
                                        }
                                        // Same end test as "duitang". Here it clears isLoad and
                                        // still goes on to the remaining passes, and each of them
                                        // sends the same cursor again.
                                        if (next_start == boardSearchModel.data.next_start)
                                        {
                                            //等待加载取消动画结束
                                            await Task.Delay(100);
                                            if (version != loadVersion) return;
                                            isLoad = false;
                                            continue;
                                        }
                                        next_start = boardSearchModel.data.next_start;
                                        if (boardSearchModel.data.object_list == null)
                                        {
                                            IsNoMore(boardSearchModel.data.object_list);
                                        }
                                        IsNoMore(boardSearchModel.data.object_list.Count());
                                        foreach (var item in boardSearchModel.data.object_list)
                                        {
                                            //停止正在加载的界面
                                            if (version != loadVersion)
                                            {
                                                isChange = false;
                                                //修改加载状态
                                                return;
                                            }
                                            if (item.id == 0)
                                            {
                                                return;
                                            }
                                            //更新界面
                                            boardResultList.Add(new BoardViewModel(item));
                                            //等待加载成功
                                            await Task.Delay(App.itemDelayTime);
                                        }
                                    }
                                    else
                                    {
                                        IsNoMore(null);
                                    }
                                }
                                break;
                            }
                        case "tuji":
                            {
                                // Board search paged by page number. The next cursor is the
                                // response page plus one.
                                var boardSearchModel = await Communicator.GetHuaBanBoardSearchList(keyWord, next_start);
                                if (version != loadVersion) return;
                                if (boardSearchModel != null)
                                {
                                    if (boardSearchModel.boards == null)
                                    {
                                        IsNoMore(boardSearchModel.boards);
                                        break;
                                    }
                                    next_start = boardSearchModel.page + 1;
                                    // Boards without pins are skipped before the generation check.
                                    foreach (var item in boardSearchModel.boards)
                                    {
                                        //跳过异常
                                        if (item.pins.Count() == 0)
                                            continue;
                                        //停止正在加载的界面
                                        if (version != loadVersion)
                                        {
                                            isChange = false;
                                            //修改加载状态
                                            return;
                                        }
                                        if (item.board_id == 0)
                                        {
                                            return;
                                        }
                                        //更新界面
                                        boardResultList.Add(new BoardViewModel(item));
                                        //等待加载成功
                                        await Task.Delay(App.itemDelayTime);
                                    }
                                }
                                else
                                {
                                    IsNoMore(null);
                                }
                                break;
                            }
                        // An unknown type loads nothing, and the tail below still releases the
                        // flags.
                        default:
                            break;
                    }
                }
                catch (Exception e)
                {
                    //搜索错误
                    imgListUserControl.LoadNoMore();
                }

                // An exception in any case lands in the catch above, which only marks the grid as
                // having no more results; control then continues here. The analytics event is sent
                // once per search, because isFirst stays false until the next clear.
                if (isFirst)
                {
                    isFirst = false;
                    Utils.SendAnalyticsTrackEventToAppcenter("Search", new Dictionary<string, string>() { { "KeyWord", keyWord }, { "Type", engine } });
                }

                //等待加载取消动画结束
                await Task.Delay(100);
                // A clear during this pause hands the flags to the newer load, so this load
                // returns without resetting them.
                if (version != loadVersion) return;
                if (engine != "all")
                {
                    ChangeLoadStatus(false);
                }
            }
        }

        /// <summary>
        /// Builds the "all" overview. It queries the engines one after another with fixed
        /// first-page arguments, keeps the first few results of each, and appends one titled card
        /// per engine that answered, in a fixed order. GetSearchResultList starts it while isLoad
        /// is set, and it ends with ChangeLoadStatus(false) once all requests are done. After each
        /// request it returns early if loadVersion has changed.
        /// </summary>
        private async void GetAllSearchResult()
        {
            int version = loadVersion;
            // The clears never touch allSearchResultList, so the overview for this keyword is
            // still there. Switching back to "all" with the same keyword shows it again without
            // new requests.
            if (allkeyWord == keyWord)
            {
                ChangeLoadStatus(false);
                return;
            }
            // Recorded before any request, so a second call for the same keyword returns at the
            // check above even while this call is still running.
            allkeyWord = keyWord;
            //等待缓存清除
            await Task.Delay(50);
            allSearchResultList.Clear();
            //界面更新，关闭载入进度条,回到顶部
            var scrollViewer = Utils.FindVisualChild<ScrollViewer>(allListUserControl);
            scrollViewer?.ScrollToTop();
            // Binds the overview collection to its control, so cards added below appear as each
            // engine answers.
            allListUserControl.AllListItemsSource = allSearchResultList;
            //采集
            var caiJiModel = await Util.Communicator.GetCaijiImgList(keyWord, 0, "");
            if (version != loadVersion)
            {
                isChange = false;
                return;
            }
            if (caiJiModel != null)
            {
                if (caiJiModel.pins != null)
                {
                    if (caiJiModel.pins.Count() != 0)
                    {
                        var list = new ObservableCollection<SearchResultListViewModel>();
                        // Takes at most 7 pins: with 3 pins the limit is 3, with 20 it is 7.
                        for (int i = 0; i < (caiJiModel.pins.Count() > 7 ? 7 : caiJiModel.pins.Count()); i++)
                        {
                            list.Add(new SearchResultListViewModel(caiJiModel.pins[i]));
                        }
                        // The type strings on these cards are the same as the case labels in
                        // GetSearchResultList.
                        allSearchResultList.Add(new AllSearchResultListViewModel() { Title = "采集", type = "caiji", List = list });
                    }
                }
            }
            // Short pauses separate the engines: 10 ms after most of them and 500 ms after "sogou"
            // and "quark".
            await Task.Delay(10);

            //堆糖
            var duitangImgModel = await Util.Communicator.GetDuitangImgList(keyWord, 0);
            if (version != loadVersion)
            {
                isChange = false;
                return;
            }
            if (duitangImgModel != null)
            {
                if (duitangImgModel.data != null)
                {
                    if (duitangImgModel.data.object_list != null)
                    {
                        if (duitangImgModel.data.object_list.Count() != 0)
                        {
                            var list = new ObservableCollection<SearchResultListViewModel>();
                            // At most 5 items.
                            for (int i = 0; i < (duitangImgModel.data.object_list.Count() > 5 ? 5 : duitangImgModel.data.object_list.Count()); i++)
                            {
                                list.Add(new SearchResultListViewModel(duitangImgModel.data.object_list[i]));
                            }
                            allSearchResultList.Add(new AllSearchResultListViewModel() { Title = "堆糖", type = "duitang", List = list });
                        }
                    }
                }
            }
            await Task.Delay(10);

            //搜狗
            var soGouModel = await Util.Communicator.GetSogouImgList(keyWord, 0, -1, -1, -1, -1, -1, -1);
            if (version != loadVersion)
            {
                isChange = false;
                return;
            }
            if (soGouModel != null)
            {
                if (soGouModel.data != null)
                {
                    if (soGouModel.data.items != null)
                    {
                        var list = new ObservableCollection<SearchResultListViewModel>();
                        // At most 6 items. A card is added even when the item list is empty, while
                        // "caiji" and "duitang" check for zero first.
                        for (int i = 0; i < (soGouModel.data.items.Count() > 6 ? 6 : soGouModel.data.items.Count()); i++)
                        {
                            list.Add(new SearchResultListViewModel(soGouModel.data.items[i]));
                        }
                        allSearchResultList.Add(new AllSearchResultListViewModel() { Title = "搜狗", type = "sogou", List = list });
                    }
                }
            }
            await Task.Delay(500);

            //百度
            var list_BaiduImgModel = await Util.Communicator.GetBaiduImgList(keyWord, 0, "0");
            if (version != loadVersion)
            {
                isChange = false;
                return;
            }
            if (list_BaiduImgModel != null)
            {
                if (list_BaiduImgModel.linkData != null)
                {
                    var list = new ObservableCollection<SearchResultListViewModel>();
                    for (int i = 0; i < (list_BaiduImgModel.linkData.Count() > 4 ? 4 : list_BaiduImgModel.linkData.Count()); i++)
                    {
                        list.Add(new SearchResultListViewModel(list_BaiduImgModel.linkData[i]));
                    }
                    allSearchResultList.Add(new AllSearchResultListViewModel() { Title = "百度", type = "baidu", List = list });
                }
            }
            await Task.Delay(10);

            //微博

            if (version != loadVersion)
            {
                isChange = false;
                return;
            }
            // Asks for page 0 here, while the paged "weibo" case turns a cursor of 0 into page 1.
            var list_WeiBoModel = await Util.Communicator.GetWeiBoImgList(keyWord, 0);
            if (version != loadVersion)
            {
                isChange = false;
                return;
            }
            if (list_WeiBoModel != null)
            {
                if (list_WeiBoModel.ok != 0)
                {
                    if (list_WeiBoModel.data.cards.Length > 0)
                    {
                        if (list_WeiBoModel.data.cards[0].card_group != null)
                        {
                            // count runs across all posts and cards and stops at 5 pictures.
                            // Example: a left post with 4 ids adds 4, then the right post adds 1
                            // and its loop breaks. The check after it then leaves the card loop,
                            // for 5 pictures in all.
                            var count = 0;
                            var list = new ObservableCollection<SearchResultListViewModel>();
                            //解析
                            foreach (Card_Group card in list_WeiBoModel.data.cards[0].card_group)
                            {
                                if (card.left_element != null && card.left_element.mblog != null && card.left_element.mblog.pic_ids != null)
                                {
                                    foreach (var pic in card.left_element.mblog.pic_ids)
                                    {
                                        list.Add(new SearchResultListViewModel(card.left_element.mblog, pic));
                                        count += 1;
                                        if (count >= 5)
                                        {
                                            break;
                                        }
                                    }
                                }
                                if (card.right_element != null && card.right_element.mblog != null && card.right_element.mblog.pic_ids != null)
                                {
                                    foreach (var pic in card.right_element.mblog.pic_ids)
                                    {
                                        list.Add(new SearchResultListViewModel(card.right_element.mblog, pic));
                                        count += 1;
                                        if (count >= 5)
                                        {
                                            break;
                                        }
                                    }
                                }
                                if (count >= 5)
                                {
                                    break;
                                }
                            }
                            allSearchResultList.Add(new AllSearchResultListViewModel() { Title = "微博", type = "weibo", List = list });
                        }
                    }
                }
            }
            await Task.Delay(10);

            if (version != loadVersion)
            {
                isChange = false;
                return;
            }
            //夸克
            var list_QuarkImageModel = await Util.Communicator.GetQuarkImgList(keyWord, 0, 6, 0, 0);
            if (version != loadVersion)
            {
                isChange = false;
                return;
            }
            if (list_QuarkImageModel != null && list_QuarkImageModel.status == 0)
            {
                if (list_QuarkImageModel.data == null)
                {
                    // These IsNoMore calls act on the image grid and the toast, not on the
                    // overview. The cursor change below also moves next_start, as the paged
                    // "quark" case does.
                    IsNoMore(list_QuarkImageModel.data);
                }
                else if (list_QuarkImageModel.data.hit == null)
                {
                    IsNoMore(list_QuarkImageModel.data.hit);
                }
                else if (list_QuarkImageModel.data.hit.imgInfo == null)
                {
                    IsNoMore(list_QuarkImageModel.data.hit.imgInfo);
                }
                else
                {
                    IsNoMore(list_QuarkImageModel.data.hit.imgInfo.item.Count());
                    next_start += list_QuarkImageModel.data.hit.imgInfo.item.Count();
                    var list = new ObservableCollection<SearchResultListViewModel>();
                    foreach (var item in list_QuarkImageModel.data.hit.imgInfo.item)
                    {
                        list.Add(new SearchResultListViewModel(item));
                    }
                    allSearchResultList.Add(new AllSearchResultListViewModel() { Title = "夸克", type = "quark", List = list });
                }
            }
            await Task.Delay(500);

            //配图
            await Task.Delay(10);
            // Same request as the "peitu" case at offset 0 with sub-kind "0", and at most 4 items
            // are kept.
            var list_360Model = await Util.Communicator.Get360ImgList(keyWord, 0, "4", "0");
            if (version != loadVersion)
            {
                isChange = false;
                return;
            }
            if (list_360Model != null)
            {
                if (list_360Model.list != null)
                {
                    var list = new ObservableCollection<SearchResultListViewModel>();
                    for (int i = 0; i < (list_360Model.list.Count() > 4 ? 4 : list_360Model.list.Count()); i++)
                    {
                        list.Add(new SearchResultListViewModel(list_360Model.list[i]));
                    }
                    allSearchResultList.Add(new AllSearchResultListViewModel() { Title = "配图", type = "peitu", List = list });
                }
            }
            await Task.Delay(10);
            //必应
            var list_BingModel = await Util.Communicator.GetBingImgList(keyWord, 0, 3);
            if (version != loadVersion)
            {
                isChange = false;
                return;
            }
            if (list_BingModel != null)
            {
                if (list_BingModel.answers.Count() != 0)
                {
                    if (list_BingModel.answers[0] != null && list_BingModel.answers[0].images != null)
                    {
                        var list = new ObservableCollection<SearchResultListViewModel>();
                        for (int i = 0; i < (list_BingModel.answers[0].images.Count() > 3 ? 3 : list_BingModel.answers[0].images.Count()); i++)
                        {
                            list.Add(new SearchResultListViewModel(list_BingModel.answers[0].images[i]));
                        }
                        allSearchResultList.Add(new AllSearchResultListViewModel() { Title = "必应", type = "bing", List = list });
                    }
                }
            }

            // Third argument "0" here, where the "peitu" card above used "4". This card is titled
            // "360".
            var list_360Model2 = await Util.Communicator.Get360ImgList(keyWord, 0, "0", "0");
            if (version != loadVersion)
            {
                isChange = false;
                return;
            }
            if (list_360Model2 != null)
            {
                if (list_360Model2.list != null)
                {
                    var list = new ObservableCollection<SearchResultListViewModel>();
                    for (int i = 0; i < (list_360Model2.list.Count() > 4 ? 4 : list_360Model2.list.Count()); i++)
                    {
                        list.Add(new SearchResultListViewModel(list_360Model2.list[i]));
                    }
                    allSearchResultList.Add(new AllSearchResultListViewModel() { Title = "360", type = "360", List = list });
                }
            }
            // Reached only when no check above found the generation changed. It releases the flags
            // that GetSearchResultList left set for "all".
            ChangeLoadStatus(false);
        }


        /// <summary>
        /// Count overload: only an empty page ends paging. It calls LoadNoMore without LoadEnd; the
        /// ChangeLoadStatus call at the end of the load resets the loading state.
        /// </summary>
        private void IsNoMore(Int32 count)
        {
            if (count == 0)
            {
                eventBus.Post(new ToastEvent() { ToastText = Util.Utils.GetResource("No_More") });
                imgListUserControl.LoadNoMore();
            }
        }

        /// <summary>
        /// Object overload for a missing response or a missing part of one. A null value posts the
        /// no-more toast and ends both the loading state and further paging. A non-null value does
        /// nothing here, even an empty list. A null literal argument always resolves to this
        /// overload, since Int32 cannot hold null.
        /// </summary>
        private void IsNoMore(Object itemObject)
        {
            if (itemObject == null)
            {
                eventBus.Post(new ToastEvent() { ToastText = Util.Utils.GetResource("No_More") });
                imgListUserControl.LoadEnd();
                imgListUserControl.LoadNoMore();
            }
        }


        /// <summary>
        /// Sets isLoad and isChange together and ends the grid's loading state. Every call in this
        /// page passes false.
        /// </summary>
        private void ChangeLoadStatus(bool status)
        {
            isLoad = status;
            isChange = status;
            imgListUserControl.LoadEnd();
        }

        /// <summary>
        /// Resets everything a paged load depends on: scroll position, item list, board list and
        /// cursor. It must run before GetSearchResultList for a new search or source, or next_start
        /// would carry the old engine's cursor into the new query.
        /// </summary>
        private void ClearImgSearchResuList()
        {
            //界面更新，关闭载入进度条,回到顶部
            var scrollViewer = Utils.FindVisualChild<ScrollViewer>(imgListUserControl.imgListControl);
            scrollViewer?.ScrollToTop();
            //清除搜索队列
            searchResultList.Clear();
            // A fresh collection is created and rebound instead of only being cleared, so the grid
            // gets a new ItemsSource.
            searchResultList = new ObservableCollection<SearchResultListViewModel>();
            //更新界面
            imgListUserControl.ListItemsSource = searchResultList;
            // Shows the loading state at once, before the next request starts.
            imgListUserControl.Load();
            //清除Board队列
            boardResultList.Clear();
            next_start = 0;
            // isFirst and isLoad are reset, so the next GetSearchResultList records the search
            // again and is not blocked by a load that is still finishing. The older load ends when
            // it sees loadVersion raised.
            isFirst = true;
            isLoad = false;
            loadVersion++;
        }

        /// <summary>
        /// Runs when a different sub-kind is picked for the current engine. The list restarts at
        /// cursor 0 with the new kind.
        /// </summary>
        private async void imgListUserControl_UC_SourceKindListViewSelectionChanged(object sender, RoutedEventArgs e)
        {
            if (isLoad)
            {
                isChange = true;
            }
            //等待加载取消动画结束
            ClearImgSearchResuList();
            // The clear has made a running load stale; the pause gives it a moment before the new
            // load starts.
            await Task.Delay(100);
            GetSearchResultList();
        }

        /// <summary>
        /// Covers what ScrollChanged cannot. When the view is already at the bottom, or the items
        /// do not fill it, turning the wheel moves nothing and raises no ScrollChanged. Example: 10
        /// items in a tall window give ScrollableHeight 0 and VerticalOffset 0, which are equal, so
        /// the next page is loaded.
        /// </summary>
        private void imgListUserControl_UC_ImgListScrollViewer_PreviewMouseWheel(object sender, RoutedEventArgs e)
        {
            if (isLoad)
                return;
            // The event can come from the ScrollViewer itself or from the items control. In the
            // second case the inner ScrollViewer is looked up.
            var scrollViewer = e.OriginalSource as ScrollViewer;
            if (scrollViewer == null)
            {
                scrollViewer = Utils.FindVisualChild<ScrollViewer>(e.OriginalSource as ItemsControl);
            }
            if (scrollViewer.ScrollableHeight == scrollViewer.VerticalOffset)
            {
                GetSearchResultList();
            }
        }

        /// <summary>
        /// Loads the next page once the view is within App.loadingHeight of the bottom. Example:
        /// with ScrollableHeight 2000, VerticalOffset 1850 and a loadingHeight of 200, the gap is
        /// 150 and a load starts. At exactly the bottom the gap is 0, and the test leaves that case
        /// to the wheel handler.
        /// </summary>
        private void imgListUserControl_UC_ImgListScrollViewer_ScrollChanged(object sender, RoutedEventArgs e)
        {
            if (isLoad)
                return;
            var scrollViewer = e.OriginalSource as ScrollViewer;
            if (scrollViewer == null)
            {
                scrollViewer = Utils.FindVisualChild<ScrollViewer>(e.OriginalSource as ItemsControl);
            }
            var offset = scrollViewer.VerticalOffset;
            var scrollableHeight = scrollViewer.ScrollableHeight;
            if (scrollableHeight - offset <= App.loadingHeight && scrollableHeight != offset)
            {
                GetSearchResultList();
            }
        }

        /// <summary>
        /// Same near-bottom test as the grid handler, for a ScrollChanged event whose source is
        /// itself a ScrollViewer, without the lookup inside an items control.
        /// </summary>
        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (isLoad)
                return;
            var scrollViewer = e.OriginalSource as ScrollViewer;
            var offset = scrollViewer.VerticalOffset;
            var scrollableHeight = scrollViewer.ScrollableHeight;
            if (scrollableHeight - offset <= App.loadingHeight && scrollableHeight != offset)
            {
                GetSearchResultList();
            }
        }

        /// <summary>
        /// Switches the page to the chosen engine. It shows the matching list control, sets up that
        /// engine's sub-kind controls, then clears and reloads from cursor 0.
        /// </summary>
        private async void sourceKindListViewUserControl_UC_SourceKindListViewSelectionChanged(object sender, RoutedEventArgs e)
        {
            var source = sourceKindListViewUserControl.sourceKindListView.SelectedItem as SourceListViewModel;
            if (source.type == "all")
            {
                imgListUserControl.Visibility = Visibility.Collapsed;
                allListUserControl.Visibility = Visibility.Visible;
                boardListUserControl.Visibility = Visibility.Collapsed;
            }
            else if (source.type == "tuji" || source.type == "jinxuanteji")
            {
                // Board engines show the board grid bound to boardResultList. That collection is
                // cleared but never replaced, so the binding stays current across loads.
                imgListUserControl.Visibility = Visibility.Collapsed;
                allListUserControl.Visibility = Visibility.Collapsed;
                boardListUserControl.Visibility = Visibility.Visible;
                boardListUserControl.BoardListItemsSource = boardResultList;
            }
            else
            {
                imgListUserControl.Visibility = Visibility.Visible;
                allListUserControl.Visibility = Visibility.Collapsed;
                boardListUserControl.Visibility = Visibility.Collapsed;
            }

            // Only sources flagged isKind show a sub-kind selector: the filter panel and color
            // list for "sogou", and a text list for the others.
            if (source.isKind)
            {
                if (source.type == "sogou")
                {
                    imgListUserControl.sourceTextKindListView.Visibility = Visibility.Collapsed;
                    imgListUserControl.sourceSouGouKindStackPanel.Visibility = Visibility.Visible;
                    imgListUserControl.kindColorPopupListView.ItemsSource = source.colorList;
                    imgListUserControl.kindColorPopupListView.SelectedIndex = 0;
                }
                else
                {
                    imgListUserControl.sourceSouGouKindStackPanel.Visibility = Visibility.Collapsed;
                    // The sub-kind handler is detached while the list is refilled and set to its
                    // first entry, so that change does not start a second clear and load; this
                    // handler starts one below. It is attached again afterwards.
                    imgListUserControl.UC_SourceKindListViewSelectionChanged -= imgListUserControl_UC_SourceKindListViewSelectionChanged;
                    imgListUserControl.sourceTextKindListView.Visibility = Visibility.Visible;
                    imgListUserControl.sourceTextKindListView.ItemsSource = source.kindList;
                    imgListUserControl.sourceTextKindListView.SelectedIndex = 0;
                    imgListUserControl.UC_SourceKindListViewSelectionChanged += imgListUserControl_UC_SourceKindListViewSelectionChanged;
                }
            }
            else
            {
                imgListUserControl.sourceTextKindListView.Visibility = Visibility.Collapsed;
                imgListUserControl.sourceSouGouKindStackPanel.Visibility = Visibility.Collapsed;
            }

            if (isLoad)
            {
                isChange = true;
            }

            //等待加载取消动画结束
            ClearImgSearchResuList();
            // The same 100 ms pause as in the sub-kind handler comes between the clear and the new
            // load.
            await Task.Delay(100);
            GetSearchResultList();
        }

        /// <summary>
        /// Takes the new sogou filters from the event source and restarts the list with them. The
        /// "sogou" case reads the field again on every page.
        /// </summary>
        private async void imgListUserControl_UC_SogouKindChangeEvent(object sender, RoutedEventArgs e)
        {
            soGouSearchKindModel = e.OriginalSource as SoGouSearchKindModel;
            if (isLoad)
            {
                isChange = true;
            }
            //等待加载取消动画结束
            ClearImgSearchResuList();
            await Task.Delay(100);
            GetSearchResultList();
        }

        /// <summary>
        /// Escape navigates back through the back button control.
        /// </summary>
        private void page_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                backButtonUserControl.Back();
            }
        }

        /// <summary>
        /// Opens the full list for one overview card. The clicked button's Tag holds a source type,
        /// and the matching source is selected in the source list. If no source has that type,
        /// ToList()[0] throws ArgumentOutOfRangeException.
        /// </summary>
        private void allListUserControl_UC_MoreClick(object sender, RoutedEventArgs e)
        {
            var moreBottun = e.OriginalSource as Button;
            var source = Resource.KindSourceList.searchSourceList.Where(p => p.type == moreBottun.Tag.ToString()).ToList()[0];
            sourceKindListViewUserControl.sourceKindListView.SelectedItem = source;
        }
    }
}
