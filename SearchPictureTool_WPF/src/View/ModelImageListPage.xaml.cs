/*
 * Pages of images for one category, called the kind, are loaded into an observable collection that
 * is shown by an image list control, and more pages load as the user scrolls. A constructor stores
 * the kind. Init or InitForNeedQueryConfig then fills the sub-kind selectors and starts the first
 * load. GetSearchResultList branches on the kind and calls a Communicator endpoint. It adds the
 * returned items one at a time with a short delay and advances next_start as an offset, a page
 * number or a server cursor. The isLoad flag blocks overlapping loads, and isChange asks a running
 * load to stop when a selection changes. A fresh listing needs ClearImgSearchResuList before
 * GetSearchResultList, because the clear resets the collection, next_start and isLoad.
 */
using EventBus;
using HandyControl.Data;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Model;
using SearchPictureTool_WPF.Model.ApiModel;
using QueryConfigModel = SearchPictureTool_WPF.Model.ApiModel.QueryConfigModel;
using SearchPictureTool_WPF.Model.Bmob;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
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
    /// ModelImageListPage.xaml 的交互逻辑
    /// </summary>
    public partial class ModelImageListPage : Page
    {
        /// <summary>
        /// The default bus is shared. Each constructor registers the page on it so the two
        /// [EventSubscriber] handlers below receive RefreshEvent and ModelLoadMoreEvent.
        /// </summary>
        SimpleEventBus eventBus = SimpleEventBus.GetDefaultEventBus();

        /// <summary>
        /// Items bound to imgListUserControl. ClearImgSearchResuList swaps in a new instance and
        /// rebinds it, and GetSearchResultList reads the field on every Add, so appends always
        /// reach the collection that is currently bound.
        /// </summary>
        private ObservableCollection<SearchResultListViewModel> searchResultList = new ObservableCollection<SearchResultListViewModel>();

        /// <summary>
        /// Paging position whose meaning depends on the branch. It is an item offset advanced by
        /// limit for 最新/热门, ImageArticle and Cover. It is a page index advanced by 1 for the
        /// wallpapers, the Caiji tags and 煎蛋无聊图. It is a server cursor for the Duitang tags and a
        /// running result count for sogou and 360. Design does not use it.
        /// </summary>
        private int next_start = 0;

        /// <summary>
        /// True while a GetSearchResultList run is in progress. The run clears it through
        /// ChangeLoadStatus(false), and ClearImgSearchResuList also clears it.
        /// </summary>
        private bool isLoad = false;

        /// <summary>
        /// Stop request for a running load. The selection handlers set it and then poll until it is
        /// false again. The loading loops check it before each item and clear it when they return
        /// early.
        /// </summary>
        private bool isChange = false;

        /// <summary>
        /// Top-level categories built from remote query config, used only for ComputerImage and
        /// PhoneWrapper.
        /// </summary>
        private ObservableCollection<SourceListViewModel> KindListViewList = new ObservableCollection<SourceListViewModel>();

        /// <summary>
        /// Selects the Init setup path, the fetch branch in GetSearchResultList and the VIP rule in
        /// CheckVip.
        /// </summary>
        private string kind;

        /// <summary>
        /// For the search-by-image constructor, routeUrl picks the engine branch and filePath is
        /// the image the engines read.
        /// </summary>
        private string routeUrl;

        private string filePath;

        /// <summary>
        /// Key returned when the image is first submitted to sogou or 360, reused for every later
        /// page. ClearImgSearchResuList does not reset it, so a refresh keeps using the same key.
        /// </summary>
        private string queryKey;

        /// <summary>
        /// Text looked for inside the category names so that the first matching category is
        /// preselected after the config loads.
        /// </summary>
        private string initItemType;

        /// <summary>
        /// Makes the bing and iqdb engines, which return a single page, fetch only once for the
        /// life of this page. A clear does not reset it.
        /// </summary>
        private bool singlePageQueried = false;

        /// <summary>
        /// Page size for the offset-based branches. It is set to 40 when the list is empty and to
        /// 20 after that, at the start of each load.
        /// </summary>
        private int limit = 20;

        /// <summary>
        /// When true, GetSearchResultList compares next_start with the item count before fetching.
        /// Branches that page by index or cursor set it to false, so the comparison is skipped once
        /// on the next call.
        /// </summary>
        private bool isNeedCount = true;

        /// <summary>
        /// While true, RefreshEvent no longer reloads this page.
        /// </summary>
        public bool isClosed = false;

        /// <summary>
        /// Registers on the bus but sets no kind and starts no load.
        /// </summary>
        public ModelImageListPage()
        {
            InitializeComponent();
            eventBus.Register(this);   // 注册当前对象到 bus
        }

        /// <summary>
        /// imgRatio is handed to the image control as the item aspect ratio. Init is async void, so
        /// this constructor returns before the first load has finished.
        /// </summary>
        public ModelImageListPage(string kind, string title, double imgRatio = 0.5625, string initItemType = "")
        {
            InitializeComponent();
            eventBus.Register(this);   // 注册当前对象到 bus
            this.kind = kind;
            this.initItemType = initItemType;
            titleTextBlock.Text = title;
            imgListUserControl.ImgRatio = imgRatio;
            Init();
        }

        /// <summary>
        /// Builds the sub-kind selector for the listed kinds and starts the first load. Any other
        /// kind gets no selector and no load. The auto-change button stays visible only for
        /// ComputerImage.
        /// </summary>
        private async void Init()
        {
            if(kind != "ComputerImage")
            {
                autoChangeButton.Visibility = Visibility.Hidden;
            }
            if (kind == "ImageArticle" || kind == "Funny" || kind == "Design" || kind == "TouXiangImage" || kind == "BiaoQingBaoImage" || kind == "ComputerImage" || kind == "PhoneWrapper" || kind == "Cover")
            {

                // Detached first so that setting ItemsSource and SelectedIndex below cannot start
                // a reload. The handler is attached again once setup is done.
                imgListUserControl.UC_SourceKindListViewSelectionChanged -= imgListUserControl_UC_SourceKindListViewSelectionChanged;

                imgListUserControl.sourceTextKindListView.Visibility = Visibility.Visible;
                ObservableCollection<SourceListKindViewModel> kindList = new ObservableCollection<SourceListKindViewModel>();
                // The enum member names become kindName. The fetch branches turn them back with
                // Enum.Parse, so each name must parse to the same enum.
                if (kind == "ImageArticle")
                {
                    foreach(var it in Enum.GetValues(typeof(ArticleType)))
                    {
                        kindList.Add(new SourceListKindViewModel()
                        {
                            kindName = Enum.GetName(typeof(ArticleType),it)
                        });
                    }
                }
                else if (kind == "Funny")
                {
                    foreach (var it in Enum.GetValues(typeof(FunnyType)))
                    {
                        kindList.Add(new SourceListKindViewModel()
                        {
                            kindName = Enum.GetName(typeof(FunnyType), it)
                        });
                    }
                }
                else if (kind == "TouXiangImage")
                {
                    foreach (var it in Enum.GetValues(typeof(TouXiangType)))
                    {
                        kindList.Add(new SourceListKindViewModel()
                        {
                            kindName = Enum.GetName(typeof(TouXiangType), it)
                        });
                    }
                }
                else if (kind == "BiaoQingBaoImage")
                {
                    foreach (var it in Enum.GetValues(typeof(BiaoQingBaoType)))
                    {
                        kindList.Add(new SourceListKindViewModel()
                        {
                            kindName = Enum.GetName(typeof(BiaoQingBaoType), it)
                        });
                    }
                }
                else if (kind == "Design")
                {
                    // Design shows the dictionary keys. The matching value is looked up by key
                    // again when the list loads.
                    foreach (var it in ModelTypeList.designTypeList)
                    {
                        kindList.Add(new SourceListKindViewModel()
                        {
                            kindName = it.Key
                        });
                    }
                }
                else if (kind == "Cover")
                {
                    foreach (var it in Enum.GetValues(typeof(BaseModelType)))
                    {
                        kindList.Add(new SourceListKindViewModel()
                        {
                            kindName = Enum.GetName(typeof(BaseModelType), it)
                        });
                    }
                }
                else if (kind == "ComputerImage" || kind == "PhoneWrapper")
                {
                    // Wallpaper kinds show the category list. They then hand over to
                    // InitForNeedQueryConfig, which attaches the handler and starts the first load
                    // itself, so the return skips the shared tail below.
                    kindListViewUserControl.Visibility = Visibility.Visible;
                    InitForNeedQueryConfig();
                    return;
                }


                imgListUserControl.sourceTextKindListView.ItemsSource = kindList;
                // Selects the first sub-kind. The fetch branches read SelectedItem and would fail
                // on a null selection.
                imgListUserControl.sourceTextKindListView.SelectedIndex = 0;

                imgListUserControl.UC_SourceKindListViewSelectionChanged += imgListUserControl_UC_SourceKindListViewSelectionChanged;
                // Short pause before the first load, after the selector has been bound.
                await Task.Delay(500);
                ClearImgSearchResuList();
                GetSearchResultList();
            }
          
        }

        /// <summary>
        /// 完全靠api控制
        /// </summary>
        private async void InitForNeedQueryConfig()
        {
            // Builds the wallpaper category list from remote query config, then binds the sub-kind
            // list and starts the first load. If the config call fails or returns a code other
            // than 200, the method returns with nothing bound and nothing loaded.
            var baseQueryConfigModel = null as QueryConfigModel.BaseQueryConfigModel;
            //壁纸的两种大类请求queryConfig
            if (this.kind == "ComputerImage")
            {
                // ComputerImage and PhoneWrapper read different config keys. For any other kind
                // the model stays null and the method returns at the else branch.
                baseQueryConfigModel = await Communicator.GetQueryConfig(QueryConfigKey.stsq_web_computer_wallpaper_category_infos);
            }
            else if (this.kind == "PhoneWrapper")
            {
                baseQueryConfigModel = await Communicator.GetQueryConfig(QueryConfigKey.stsq_web_phone_wallpaper_category_infos);
            }

            if (baseQueryConfigModel != null && baseQueryConfigModel.code == 200)
            {
                // The config payload holds a JSON string in data, so it is deserialized a second
                // time into category entries.
                var stsq_web_wallpaper_category_infos = Newtonsoft.Json.JsonConvert.DeserializeObject<List<QueryConfigModel.stsq_web_wallpaper_category_infos>>(baseQueryConfigModel.data);
                if (this.kind == "ComputerImage")
                {
                    //电脑壁纸的主题wallpaper_theme_config代表静态的主题分类
                    foreach (var item in stsq_web_wallpaper_category_infos)
                    {
                        // isKind comes from isHeatSort and later decides whether the sub-kind list
                        // is shown for that category. isVipAtlas feeds CheckVip.
                        this.KindListViewList.Add((new SourceListViewModel()
                        {
                            sourceName = item.categoryName,
                            sizeType = item.requestParams.sizeType,
                            isKind = item.isHeatSort,
                            isVipAtlas = item.isVipAtlas
                        }));
                    }
                    // A second config call adds the static theme names after the categories. A
                    // failure here keeps the categories already added.
                    baseQueryConfigModel = await Communicator.GetQueryConfig(QueryConfigKey.stsq_pc_wallpaper_theme_config);
                    if (baseQueryConfigModel != null && baseQueryConfigModel.code == 200)
                    {
                        var data = Newtonsoft.Json.JsonConvert.DeserializeObject<string[]>(baseQueryConfigModel.data);
                        foreach (var item in data)
                        {
                            // sizeType -999 marks a theme entry. The ComputerImage branch of
                            // GetSearchResultList checks this value to fetch by theme name instead
                            // of by size type.
                            this.KindListViewList.Add((new SourceListViewModel()
                            {
                                sourceName = item,
                                isVipAtlas = false,
                                isKind = false,
                                sizeType = -999
                            }));
                        }
                    }
                }
                else if (this.kind == "PhoneWrapper")
                {
                    foreach (var item in stsq_web_wallpaper_category_infos)
                    {
                        // Phone entries also carry dataType, category, associationType and
                        // table_type, which the PhoneWrapper branch uses to choose its endpoint
                        // and arguments.
                        this.KindListViewList.Add((new SourceListViewModel()
                        {
                            sourceName = item.categoryName,
                            sizeType = item.requestParams.sizeType,
                            dataType = item.dataType,
                            category = item.requestParams.category,
                            associationType = item.requestParams.associationType,
                            isKind = item.isHeatSort,
                            isVipAtlas = item.isVipAtlas,
                            table_type = item.requestParams.tableType
                        }));
                    }
                }
            }
            else
            {
                return;
            }

            kindListViewUserControl.SourceList = KindListViewList;
            //初始分类
            if (!string.IsNullOrEmpty(this.initItemType))
            {
                try
                {
                    // Picks the first category whose name contains initItemType. For names ["A风景",
                    // "B动漫"] and "动漫", the index is 1. With no match, ToList()[0] throws and the
                    // empty catch keeps the default selection.
                    kindListViewUserControl.ListSelectedIndex = KindListViewList
                                .IndexOf(KindListViewList.Where(p => p.sourceName.IndexOf(this.initItemType) != -1).ToList()[0]);
                }
                catch (Exception ex)
                {
                }
            }

            if (this.kind == "ComputerImage")
            {
                // The wallpaper sub-kinds come from fixed lists. Their type field, not kindName,
                // is what the fetch branches pass on.
                imgListUserControl.sourceTextKindListView.ItemsSource = KindSourceList.computerWallpaperKindList;
            }
            else if (this.kind == "PhoneWrapper")
            {
                imgListUserControl.sourceTextKindListView.ItemsSource = KindSourceList.phoneWallpaperKindList;
            }
            imgListUserControl.sourceTextKindListView.SelectedIndex = 0;
            // Attached here without being detached first. Init already detached it at its start
            // before handing over.
            imgListUserControl.UC_SourceKindListViewSelectionChanged += imgListUserControl_UC_SourceKindListViewSelectionChanged;
            await Task.Delay(500);
            ClearImgSearchResuList();
            GetSearchResultList();
        }

        /// <summary>
        /// Search-by-image page. It has no sub-kind setup and starts loading at once from filePath
        /// through the engine named by routeUrl.
        /// </summary>
        public ModelImageListPage(string kind, string title, string pluginGroup, string routeUrl, string filePath)
        {
            InitializeComponent();
            eventBus.Register(this);   // 注册当前对象到 bus
            this.kind = kind;
            this.routeUrl = routeUrl;
            this.filePath = filePath;
            ClearImgSearchResuList();
            GetSearchResultList();
            titleTextBlock.Text = title;
        }

        [EventSubscriber]
        public void HandleEvent(RefreshEvent refreshEvent)
        {
            // Marshalled to the UI thread because the collection and controls belong to the
            // dispatcher.
            Utils.RunOnUIThread(this.Dispatcher, async delegate
            {
                // Only reacts when the event names this page's Title and the page is not closed.
                if (refreshEvent.page == this.Title)
                {
                    if (!this.isClosed)
                    {
                        ClearImgSearchResuList();
                        GetSearchResultList();
                    }
                }
            });
        }

        [EventSubscriber]
        public void HandleEvent(ModelLoadMoreEvent modelLoadMoreEvent)
        {
            // Loads the next page when CheckVip allows it. This handler does not filter by page.
            Utils.RunOnUIThread(this.Dispatcher, async delegate
            {
                if(CheckVip())
                {
                    GetSearchResultList();
                }
            });
        }

        private void ClearImgSearchResuList()
        {
            // Scrolls the list back to the top so the new first page is shown from its start.
            var imgListControlScroll = Utils.FindVisualChild<ScrollViewer>(imgListUserControl.imgListControl);
            if (imgListControlScroll != null)
            {
                imgListControlScroll.ScrollToTop();
            }
            searchResultList.Clear();
            // A fresh collection is bound, and Load resets the control to its loading state before
            // the new first page arrives.
            searchResultList = new ObservableCollection<SearchResultListViewModel>();
            imgListUserControl.ListItemsSource = searchResultList;
            imgListUserControl.Load();
            // Resetting next_start and isLoad lets the next GetSearchResultList start from the
            // first page even if an earlier run had left isLoad set.
            next_start = 0;
            isLoad = false;
            buyVipUserControl.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// One load step. It checks whether more pages exist, fetches one page for the current kind
        /// and selection, and adds the items one by one. It then updates next_start and the no-more
        /// state and releases the isLoad guard. It is async void and is started from many places,
        /// so the isLoad guard is what prevents two runs from interleaving.
        /// </summary>
        private async void GetSearchResultList()
        {
            this.Focus();
            // A second call while a run is active is ignored, not queued.
            if (isLoad)
            {
                return;
            }
            isLoad = true;

            // Shows the loading indicator unless the control is already in its no-more state.
            if (!imgListUserControl.IsLoadNoMore)
            {
                imgListUserControl.Load();
            }

            await Task.Delay(1);
            // For offset paging, next_start equals the count only when every page so far came back
            // full. For example, a first page of 40 gives 40 = 40 and loading goes on, but 35
            // items give 35 ≠ 40 and the list ends here. Funny, Design and a run right after a
            // non-counting branch skip this test.
            if (next_start != searchResultList.Count() && kind != "Funny" && kind != "Design" && isNeedCount)
            {
                ChangeLoadStatus(false);
                imgListUserControl.LoadNoMore();
                return;
            }

            // Reset before the switch. Branches that do not page by offset set it back to false
            // for the next call.
            isNeedCount = true;
            // The first page asks for 40 items and later pages ask for 20.
            limit = searchResultList.Count == 0 ? 40 : 20;

            try
            {
                switch (kind)
                {
                    // Phone wallpapers page by index with 30 per page. The selected category's
                    // dataType chooses the endpoint, and next_start goes up by one whatever the
                    // result.
                    case "PhoneWrapper":
                        isNeedCount = false;
                        //sizeType 特殊情景使用
                        int sizeType = (kindListViewUserControl.sourceKindListView.SelectedItem as SourceListViewModel).sizeType;
                        int dataType = (kindListViewUserControl.sourceKindListView.SelectedItem as SourceListViewModel).dataType;
                        int table_type = (kindListViewUserControl.sourceKindListView.SelectedItem as SourceListViewModel).table_type;
                        string category = (kindListViewUserControl.sourceKindListView.SelectedItem as SourceListViewModel).category;
                        string associationType = (kindListViewUserControl.sourceKindListView.SelectedItem as SourceListViewModel).associationType;
                        string type = (imgListUserControl.sourceTextKindListView.SelectedItem as SourceListKindViewModel).type;
                        ImageListModel imageListModel = null;
                        if (dataType == 301)
                        {
                            // dataType 301 returns rows that each hold up to two images, w1 and
                            // w2. Each one present is added, and imageListModel stays null so the
                            // block below is skipped.
                            var result = await Communicator.GetApiAssociationList(associationType, type, next_start, 30);
                            if (result != null && result.data.Count() > 0)
                            {
                                foreach (var item in result.data)
                                {
                                    if (isChange)
                                    {
                                        ChangeLoadStatus(false);
                                        return;
                                    }

                                    //无尽下滑 把刷新的每次的所有长度全加上
                                    if (item.w1 != null)
                                    {
                                        searchResultList.Add(new SearchResultListViewModel(item.w1));
                                    }

                                    if (item.w2 != null)
                                    {
                                        searchResultList.Add(new SearchResultListViewModel(item.w2));
                                    }

                                    await Task.Delay(App.itemDelayTime);
                                }
                            }
                        }
                        else
                        {
                            // Other data types use either the category endpoint (131) or the
                            // common list keyed by table_type and the selected sub-kind type.
                            if (dataType != 131)
                            {
                                imageListModel = await Communicator.GetSearchCommonListList(table_type, type, String.Empty, next_start, 30);
                            }
                            else
                            {
                                imageListModel = await Communicator.GetApiQueryByCategoryImageList(category, next_start, 30);
                            }
                        }
                        if (imageListModel != null && imageListModel.data.Count() > 0)
                        {
                            foreach (var item in imageListModel.data)
                            {
                                if (isChange)
                                {
                                    ChangeLoadStatus(false);
                                    return;
                                }
                                //无尽下滑 把刷新的每次的所有长度全加上
                                searchResultList.Add(new SearchResultListViewModel(item));
                                await Task.Delay(App.itemDelayTime);
                            }
                        }
                        next_start++;
                        break;
                    case "ComputerImage":
                        // isNeedCount is false because next_start is a page index here, not an
                        // item count.
                        isNeedCount = false;
                        //sizeType 特殊情景使用
                        int sizeType2 = (kindListViewUserControl.sourceKindListView.SelectedItem as SourceListViewModel).sizeType;
                        string type2 = (imgListUserControl.sourceTextKindListView.SelectedItem as SourceListKindViewModel).type;
                        // sizeType -999 is a theme entry from config. It is fetched by name with
                        // the login token and a fixed page size of 20.
                        if (sizeType2 == -999)
                        {
                            //直接拿官方的api过来返回数据　基本结构保持不变
                            var list = await Communicator.GetPcScreenv2ImageList((kindListViewUserControl.sourceKindListView.SelectedItem as SourceListViewModel).sourceName, next_start, 20, MainWindow.loginSuccessfulViewModel.Token);
                            if (list != null && list.Count() > 0)
                            {
                                foreach (var item in list)
                                {
                                    if (isChange)
                                    {
                                        ChangeLoadStatus(false);
                                        return;
                                    }
                                    //无尽下滑 把刷新的每次的所有长度全加上
                                    searchResultList.Add(new SearchResultListViewModel(item.content));
                                    await Task.Delay(App.itemDelayTime);
                                }
                            }
                        }
                        else
                        {
                            // Regular computer categories page by index, 30 at a time, using the
                            // category's size type and the selected sub-kind type.
                            var imageListModel2 = await Communicator.GetApiImageList(App.appserverapi.PCSCREEN_API, sizeType2, type2, next_start, 30);
                            if (imageListModel2 != null && imageListModel2.data.Count() > 0)
                            {
                                foreach (var item in imageListModel2.data)
                                {
                                    if (isChange)
                                    {
                                        ChangeLoadStatus(false);
                                        return;
                                    }

                                    //无尽下滑 把刷新的每次的所有长度全加上
                                    searchResultList.Add(new SearchResultListViewModel(item));
                                    await Task.Delay(App.itemDelayTime);
                                }
                            }
                        }
                        next_start++;
                        break;
                    case "TouXiangImage":
                        // The selected name is parsed back to TouXiangType to pick the source. A
                        // name outside the enum makes Enum.Parse throw, which lands in the catch
                        // below.
                        string typeXM = (imgListUserControl.sourceTextKindListView.SelectedItem as SourceListKindViewModel).kindName;
                        switch ((TouXiangType)Enum.Parse(typeof(TouXiangType), typeXM))
                        {
                            case TouXiangType.最新:
                            case TouXiangType.热门:
                                // 最新 sorts by "updatedAt" and 热门 by "createdAt". Both use
                                // next_start as an offset with the current limit.
                                var list = await Communicator.GetTouXiangImageImageList(next_start, limit, String.Empty, (TouXiangType)Enum.Parse(typeof(TouXiangType), typeXM) == TouXiangType.最新 ? "updatedAt" : "createdAt");
                                if (list != null && list.Count() > 0)
                                {
                                    foreach (var item in list)
                                    {
                                        if (isChange)
                                        {
                                            ChangeLoadStatus(false);
                                            return;
                                        }

                                        //无尽下滑 把刷新的每次的所有长度全加上
                                        searchResultList.Add(new SearchResultListViewModel(item));
                                        await Task.Delay(App.itemDelayTime);
                                    }
                                }
                                // The offset advances by limit even on an empty result. The count
                                // test at the end of the run then sees next_start > count and
                                // marks no more.
                                next_start += limit;
                                break;

                            case TouXiangType.漫头:
                            case TouXiangType.情侣头像:
                                // 漫头 and 情侣头像 map to two fixed Duitang filter tags.
                                // next_start holds a server cursor here, so the count check is
                                // skipped on the next call.
                                this.isNeedCount = false;
                                var data = await Communicator.GetDuitangFilterImgList((TouXiangType)Enum.Parse(typeof(TouXiangType), typeXM) == TouXiangType.漫头 ? "头像_卡通" : "头像_情侣", next_start);
                                if (data != null && data.data != null && data.data.object_list != null && data.data.object_list.Count() > 0)
                                {
                                    foreach (var item in data.data.object_list)
                                    {
                                        if (isChange)
                                        {
                                            ChangeLoadStatus(false);
                                            return;
                                        }

                                        //无尽下滑 把刷新的每次的所有长度全加上
                                        searchResultList.Add(new SearchResultListViewModel(item));
                                        await Task.Delay(App.itemDelayTime);
                                    }
                                    // The cursor is taken from the response only when items came
                                    // back, so an empty page leaves it unchanged.
                                    next_start = data.data.next_start;
                                }
                                break;

                            case TouXiangType.男头:
                            case TouXiangType.女头:
                            case TouXiangType.欧美头像:
                            case TouXiangType.背影头像:
                            case TouXiangType.黑白头像:
                            case TouXiangType.简约头像:
                            case TouXiangType.小清新头像:
                            case TouXiangType.唯美头像:
                            case TouXiangType.气质头像:
                            case TouXiangType.团头:
                            case TouXiangType.动漫头像:
                            case TouXiangType.二次元头像:
                            case TouXiangType.五黑头像:
                                this.isNeedCount = false;
                                // These sub-kinds query by the kind name itself, a page index and
                                // "created_at" ordering. The index advances only when a response
                                // arrives.
                                var pins2 = await Communicator.GetCaijiImgList(typeXM,next_start,"created_at");
                                if (pins2 != null)
                                {
                                    next_start++;
                                    if (pins2.pins != null)
                                    {
                                        // A page of zero items shows the No_More toast and ends
                                        // scrolling, and the loop below then adds nothing.
                                        IsNoMore(pins2.pins.Count());
                                        foreach (var item in pins2.pins)
                                        {
                                            if (isChange)
                                            {
                                                // Clears the stop request directly, which releases
                                                // the selection handler that is polling on isChange.
                                                isChange = false;
                                                return;
                                            }
                                            //无尽下滑 把刷新的每次的所有长度全加上
                                            searchResultList.Add(new SearchResultListViewModel(item));
                                            await Task.Delay(App.itemDelayTime);
                                        }
                                    }
                                    else
                                    {
                                        // A response with no pins list is treated as the end of
                                        // the list.
                                        IsNoMore(pins2.pins);
                                    }
                                }
                                break;

                            default:
                                break;
                        }

                        break;
                    case "BiaoQingBaoImage":
                        // Same pattern as the avatar branch, with BiaoQingBaoType and different
                        // tags.
                        string typeBQB = (imgListUserControl.sourceTextKindListView.SelectedItem as SourceListKindViewModel).kindName;
                        switch ((BiaoQingBaoType)Enum.Parse(typeof(BiaoQingBaoType), typeBQB))
                        {
                            case BiaoQingBaoType.最新:
                            case BiaoQingBaoType.热门:
                                // 最新 sorts by "updatedAt" and 热门 by "createdAt", paging by offset.
                                var list = await Communicator.GetBiaoQingBaoImageImageList(next_start, limit, String.Empty, (BiaoQingBaoType)Enum.Parse(typeof(BiaoQingBaoType), typeBQB) == BiaoQingBaoType.最新 ? "updatedAt" : "createdAt");
                                if (list != null && list.Count() > 0)
                                {
                                    foreach (var item in list)
                                    {
                                        if (isChange)
                                        {
                                            ChangeLoadStatus(false);
                                            return;
                                        }

                                        //无尽下滑 把刷新的每次的所有长度全加上
                                        searchResultList.Add(new SearchResultListViewModel(item));
                                        await Task.Delay(App.itemDelayTime);
                                    }
                                }
                                next_start += limit;
                                break;

                            case BiaoQingBaoType.萌萌表情包:
                                this.isNeedCount = false;
                                // Single Duitang tag, paged by the server cursor, which is saved
                                // only when items came back.
                                var data1 = await Communicator.GetDuitangFilterImgList("表情_萌表情", next_start);
                                if (data1 != null && data1.data != null && data1.data.object_list != null && data1.data.object_list.Count() > 0)
                                {
                                    foreach (var item in data1.data.object_list)
                                    {
                                        if (isChange)
                                        {
                                            ChangeLoadStatus(false);
                                            return;
                                        }

                                        //无尽下滑 把刷新的每次的所有长度全加上
                                        searchResultList.Add(new SearchResultListViewModel(item));
                                        await Task.Delay(App.itemDelayTime);
                                    }
                                    next_start = data1.data.next_start;
                                }
                                break;

                            case BiaoQingBaoType.沙雕表情包:
                            case BiaoQingBaoType.二次元表情:
                            case BiaoQingBaoType.萌娃表情:
                            case BiaoQingBaoType.王者荣耀表情包:
                            case BiaoQingBaoType.原神表情包:
                            case BiaoQingBaoType.熊猫头:
                            case BiaoQingBaoType.金馆长:
                            case BiaoQingBaoType.奥特曼表情包:
                            case BiaoQingBaoType.搞笑表情包:
                                this.isNeedCount = false;
                                // Queries by the sub-kind name with a page index. It shows the
                                // No_More toast on an empty or missing pins list.
                                var pins2 = await Communicator.GetCaijiImgList(typeBQB, next_start, "created_at");
                                if (pins2 != null)
                                {
                                    next_start++;
                                    if (pins2.pins != null)
                                    {
                                        IsNoMore(pins2.pins.Count());
                                        foreach (var item in pins2.pins)
                                        {
                                            if (isChange)
                                            {
                                                // Clearing isChange here lets the waiting selection
                                                // handler go on to clear and reload.
                                                isChange = false;
                                                return;
                                            }
                                            //无尽下滑 把刷新的每次的所有长度全加上
                                            searchResultList.Add(new SearchResultListViewModel(item));
                                            await Task.Delay(App.itemDelayTime);
                                        }
                                    }
                                    else
                                    {
                                        IsNoMore(pins2.pins);
                                    }
                                }
                                break;

                            default:
                                break;
                        }

                        break;
                    case "ImageArticle":
                        // Articles page by offset with the current limit. The multi-select button
                        // is hidden for this kind.
                        string type1 = (imgListUserControl.sourceTextKindListView.SelectedItem as SourceListKindViewModel).kindName;
                        var list1 = await Communicator.GetImageArticleList(next_start, limit, (ArticleType)Enum.Parse(typeof(ArticleType), type1));
                        imgListUserControl.MultiSelectButtonVisibility = Visibility.Collapsed;
                        if (list1 != null && list1.Count() > 0)
                        {
                            foreach (var item in list1)
                            {
                                if (isChange)
                                {
                                    ChangeLoadStatus(false);
                                    return;
                                }

                                //无尽下滑 把刷新的每次的所有长度全加上
                                searchResultList.Add(new SearchResultListViewModel(item));
                                await Task.Delay(App.itemDelayTime);
                            }
                        }
                        next_start += limit;
                        break;

                    case "Funny":

                        string typeFunny = (imgListUserControl.sourceTextKindListView.SelectedItem as SourceListKindViewModel).kindName;
                        // Matched with nameof so that the cases follow any renaming of the
                        // FunnyType members.
                        switch (typeFunny)
                        {
                            case nameof(FunnyType.搞笑GIF):
                                // GIF tag from Duitang, paged by the returned cursor.
                                var data1 = await Communicator.GetDuitangFilterImgList("搞笑萌宠_GIF", next_start);
                                if (data1 != null && data1.data != null && data1.data.object_list.Count() > 0)
                                {
                                    foreach (var item in data1.data.object_list)
                                    {
                                        if (isChange)
                                        {
                                            ChangeLoadStatus(false);
                                            return;
                                        }

                                        //无尽下滑 把刷新的每次的所有长度全加上
                                        searchResultList.Add(new SearchResultListViewModel(item));
                                        await Task.Delay(App.itemDelayTime);
                                    }
                                }
                                next_start = data1.data.next_start;
                                break;

                            case nameof(FunnyType.煎蛋无聊图):
                                // 煎蛋无聊图 pages by index, one page per call.
                                var data2 = await Communicator.GetJianDanImgList(next_start);
                                //无尽下滑 把刷新的每次的所有长度全加上
                                if (data2 != null && data2.comments.Count() > 0)
                                {
                                    foreach (var item in data2.comments)
                                    {
                                        if (isChange)
                                        {
                                            ChangeLoadStatus(false);
                                            return;
                                        }

                                        //无尽下滑 把刷新的每次的所有长度全加上
                                        searchResultList.Add(new SearchResultListViewModel(item));
                                        await Task.Delay(App.itemDelayTime);
                                    }
                                }
                                next_start += 1;
                                break;

                            default:
                                break;
                        }
                        break;
                    case "Design":
                        // Maps the selected key back to its dictionary value, which the request
                        // uses as its query.
                        var designType = ModelTypeList.designTypeList.Where(p => p.Key == (imgListUserControl.sourceTextKindListView.SelectedItem as SourceListKindViewModel).kindName).FirstOrDefault();
                        string value = designType.Value;

                        // Pages by the img_id of the last item shown, with an empty id for the
                        // first page and 16 items per request. next_start is not used, which is
                        // why Design skips the count tests.
                        var huabanmodel = await Communicator.GetHuabanModelImgList(value, 16, searchResultList.Count == 0 ? "" : searchResultList.Last().img_id);
                        if (huabanmodel != null && huabanmodel.pins.Count() > 0)
                        {
                            //无尽下滑 把刷新的每次的所有长度全加上
                            foreach (var item in huabanmodel.pins)
                            {
                                if (isChange)
                                {
                                    ChangeLoadStatus(false);
                                    return;
                                }
                                searchResultList.Add(new SearchResultListViewModel(item));
                                await Task.Delay(App.itemDelayTime);
                            };
                        }
                        break;

                    case "Cover":
                        var type3 = (imgListUserControl.sourceTextKindListView.SelectedItem as SourceListKindViewModel).kindName;
                        // 更新 sorts by "updatedAt" and anything else by "createdAt". The last
                        // argument is 20 for 最热 and 1 otherwise. Paging is by offset with limit.
                        var coverList = await Communicator.GetCoverImageImageList(next_start, limit, String.Empty, (BaseModelType)Enum.Parse(typeof(BaseModelType), type3) == BaseModelType.更新 ? "updatedAt" : "createdAt", (BaseModelType)Enum.Parse(typeof(BaseModelType), type3) == BaseModelType.最热 ? 20 : 1);
                        if (coverList != null && coverList.Count > 0)
                        {
                            foreach (var item in coverList)
                            {
                                if (isChange)
                                {
                                    ChangeLoadStatus(false);
                                    return;
                                }
                                //无尽下滑 把刷新的每次的所有长度全加上
                                searchResultList.Add(new SearchResultListViewModel(item));
                                await Task.Delay(App.itemDelayTime);
                            };
                        }
                        next_start+= limit;
                        break;
                    // Search by image. routeUrl picks the engine, and each engine has its own
                    // paging.
                    case "SearchByImage":
                        switch (routeUrl)
                        {
                            case "searchByImage/sogou":
                                // Submits the file only when no key is cached yet, then pages with
                                // that key.
                                if (string.IsNullOrEmpty(queryKey))
                                {
                                    queryKey = await Communicator.GetSearchByImageSogouQuery(filePath);
                                }
                                var searchByImageSoGouModel = await Communicator.GetSearchByImageSogouList(queryKey, next_start);
                                if (searchByImageSoGouModel == null || searchByImageSoGouModel.data == null || searchByImageSoGouModel.data.items == null)
                                {
                                    IsNoMore(null);
                                }
                                // Sogou pages by the number of results received so far. A page
                                // with zero items triggers the No_More toast.
                                next_start += searchByImageSoGouModel.data.items.Count();
                                IsNoMore(searchByImageSoGouModel.data.items.Count());
                                foreach (var item in searchByImageSoGouModel.data.items)
                                {
                                    if (isChange)
                                    {
                                        ChangeLoadStatus(false);
                                        return;
                                    }
                                    searchResultList.Add(new SearchResultListViewModel(item));
                                    await Task.Delay(App.itemDelayTime);
                                }

                                break;

                            case "searchByImage/360":
                                if (string.IsNullOrEmpty(queryKey))
                                {
                                    // The 360 image key is made once from the file. The string
                                    // "Error" means the upload failed: a network toast is shown,
                                    // nothing is fetched and the next load tries again.
                                    queryKey = await Communicator.GetSearchByImage360Imgkey(filePath);
                                    if (queryKey == "Error")
                                    {
                                        this.eventBus.Post(new ToastEvent() { ToastText = Utils.GetResource("No_Network") });
                                        queryKey = null;
                                        break;
                                    }
                                }
                                // 360 advances next_start by the count field of the response and
                                // ends the list when the returned list is empty.
                                var searchByImage360Model = await Communicator.GetSearchByImage360List(queryKey, next_start);
                                next_start += searchByImage360Model.count;
                                IsNoMore(searchByImage360Model.list.Count());
                                foreach (var item in searchByImage360Model.list)
                                {
                                    if (isChange)
                                    {
                                        ChangeLoadStatus(false);
                                        return;
                                    }
                                    searchResultList.Add(new SearchResultListViewModel(item));
                                    await Task.Delay(App.itemDelayTime);
                                }
                                break;

                            case "searchByImage/bing":
                                // Bing returns one page. singlePageQueried makes every later
                                // scroll to the bottom fall through without a request.
                                if (singlePageQueried)
                                {
                                    break;
                                }
                                singlePageQueried = true;
                                var searchByImageBingModel = await Communicator.GetSearchByImageBingList(filePath);
                                IsNoMore(searchByImageBingModel.visuallySimilarImages.Count());
                                foreach (var item in searchByImageBingModel.visuallySimilarImages)
                                {
                                    if (isChange)
                                    {
                                        ChangeLoadStatus(false);
                                        return;
                                    }
                                    searchResultList.Add(new SearchResultListViewModel(item));
                                    await Task.Delay(App.itemDelayTime);
                                }
                                break;

                            case "searchByImage/iqdb":
                                if (singlePageQueried)
                                {
                                    break;
                                }
                                singlePageQueried = true;
                                var searchByImageIQDBModelList = await Communicator.GetSearchByImageIQDBList(filePath);
                                // An empty iqdb result shows a toast about low similarity and adds
                                // nothing. The flag is already set, so it is not asked again.
                                if (searchByImageIQDBModelList == null || searchByImageIQDBModelList.Count == 0)
                                {
                                    eventBus.Post(new ToastEvent() { ToastText = Utils.GetResource("IQDB_Similarity_Less_60%") });
                                    break;
                                }
                                foreach (var item in searchByImageIQDBModelList)
                                {
                                    if (isChange)
                                    {
                                        ChangeLoadStatus(false);
                                        return;
                                    }
                                    searchResultList.Add(new SearchResultListViewModel(item));
                                    await Task.Delay(App.itemDelayTime);
                                }
                                break;

                            // The google route fetches nothing.
                            case "searchByImage/google":

                                break;

                            default:
                                break;
                        }
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any failure in a branch, such as a null response, a parse error or a missing
                // selection, ends the list. Execution then continues to the release below, so
                // isLoad does not stay set.
                imgListUserControl.LoadNoMore();
            }

            // 当前页面数据　加起来的总表　所需要的range（所有总长度）　isloadmore
            // Design的kind没有排序，无法进行判断
            if (next_start > searchResultList.Count() && kind != "Funny" && kind != "Design")
            {
                imgListUserControl.LoadNoMore();
            }

            // Brief pause before releasing the guard, so that the scroll events raised by the new
            // items do not start another load at once.
            await Task.Delay(100);
            ChangeLoadStatus(false);
        }

        /// <summary>
        /// Sets both the busy flag and the stop request together and hides the loading indicator.
        /// With false, it ends a run and also acknowledges a stop request that a selection handler
        /// may be waiting on.
        /// </summary>
        private void ChangeLoadStatus(bool status)
        {
            isLoad = status;
            isChange = status;
            imgListUserControl.LoadEnd();
        }

        /// <summary>
        /// Count form: zero items shows the No_More toast and switches the control to its end
        /// state. Any other count does nothing.
        /// </summary>
        private void IsNoMore(int count)
        {
            if (count == 0)
            {
                eventBus.Post(new ToastEvent() { ToastText = Utils.GetResource("No_More") });
                imgListUserControl.LoadNoMore();
            }
        }

        // Object
        private void IsNoMore(object itemObject)
        {
            // Object form for responses whose list is missing: null has the same effect as a count
            // of zero.
            if (itemObject == null)
            {
                eventBus.Post(new ToastEvent() { ToastText = Utils.GetResource("No_More") });
                imgListUserControl.LoadNoMore();
            }
        }

        private async void imgListUserControl_UC_SourceKindListViewSelectionChanged(object sender, RoutedEventArgs e)
        {
            // A load in progress is told to stop adding items. The clear and reload below wait
            // until it has stopped, then start the new selection.
            if (isLoad)
            {
                isChange = true;
                while (isChange)
                {
                    await Task.Delay(1);
                }
            }
            // Clearing resets next_start, so the new sub-kind always starts at its first page.
            ClearImgSearchResuList();
            // Wait briefly before starting the new load.
            await Task.Delay(100);
            GetSearchResultList();
        }

        //加载
        private void imgListUserControl_UC_ImgListScrollViewer_PreviewMouseWheel(object sender, RoutedEventArgs e)
        {
            // Ignores the wheel while a load is running.
            if (isLoad)
            {
                return;
            }
            var src = e.OriginalSource as ScrollViewer;
            if (src == null)
            {
                // When the event does not come from the ScrollViewer itself, the viewer inside the
                // items control is used.
                src =  Util.Utils.FindVisualChild<ScrollViewer>(e.OriginalSource as ItemsControl);
            }
            // At the bottom, or when the content does not fill the view (0 == 0), the wheel does
            // not move the offset and ScrollChanged does not fire. This handler is then what loads
            // the next page or shows the VIP prompt.
            if (src.ScrollableHeight == src.VerticalOffset)
            {
                if(CheckVip())
                {
                    GetSearchResultList();
                }
                else
                {
                    buyVipUserControl.Visibility = Visibility.Visible;
                }
            }
            else
            {
                buyVipUserControl.Visibility = Visibility.Collapsed;
            }
        }

        //检查权限 到达后请登录或者开通vip权限
        private bool CheckVip()
        {
            //如果是不是在线运行模式则放过
            if (!SettingHelper.isLoginOnLine)
            {
                return true;
            }
            if (kind == "ComputerImage" || kind == "PhoneWrapper")
            {
                try
                {
                    //需要登录开通vip权限
                    if ((kindListViewUserControl.sourceKindListView.SelectedItem as SourceListViewModel).isVipAtlas == true)
                    {
                        if (MainWindow.loginSuccessfulViewModel != null && MainWindow.loginSuccessfulViewModel.IsLogin && MainWindow.loginSuccessfulViewModel.IsVipRunning)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                catch (Exception ex)
                {
                }
            }
            return true;
        }

        //加载
        private void imgListUserControl_UC_ImgListScrollViewer_ScrollChanged(object sender, RoutedEventArgs e)
        {
            // Uses the same guard as the wheel handler, so scrolling during a load never starts a
            // second one.
            if (isLoad)
            {
                return;
            }
            var src = e.OriginalSource as ScrollViewer;
            if (src == null)
            {
                src = Util.Utils.FindVisualChild<ScrollViewer>(e.OriginalSource as ItemsControl);
            }
            double VerticalOffset = src.VerticalOffset;
            double ScrollableHeight = src.ScrollableHeight;
            // Loads ahead once the view is within App.loadingHeight of the bottom but not exactly
            // at it. For example, with ScrollableHeight 2000, offset 1800 and loadingHeight 300,
            // the gap of 200 is within range and a load starts.
            if (ScrollableHeight - VerticalOffset <= App.loadingHeight && ScrollableHeight != VerticalOffset)
            {
                if(CheckVip())
                {
                    GetSearchResultList();
                }
                else
                {
                    if (ScrollableHeight == VerticalOffset)
                    {
                        buyVipUserControl.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        buyVipUserControl.Visibility = Visibility.Collapsed;
                    }
                }
            }
            else if (ScrollableHeight == VerticalOffset && VerticalOffset != 0)
            {
                //如果没登录提示登录
                if (!CheckVip())
                {
                    buyVipUserControl.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Manual refresh: clears the list and loads the first page of the current selection.
        /// </summary>
        private void imgListUserControl_UC_RefreshButtonClick(object sender, RoutedEventArgs e)
        {
            ClearImgSearchResuList();
            GetSearchResultList();
        }

        private void page_KeyUp(object sender, KeyEventArgs e)
        {
            // Escape goes back through the back button control.
            if (e.Key == Key.Escape)
            {
                backButtonUserControl.Back();
            }
        }

        private void autoChangeButton_Click(object sender, RoutedEventArgs e)
        {
            // Only posts a SettingEvent; the page itself does nothing else here.
            eventBus.Post(new SettingEvent());
        }

        /// <summary>
        /// Changing the wallpaper category shows the sub-kind list only for categories with isKind.
        /// It then stops any running load, selects the first sub-kind and reloads from the start.
        /// </summary>
        private async void kindListViewUserControl_UC_SourceKindListViewSelectionChanged(object sender, RoutedEventArgs e)
        {
            if ((kindListViewUserControl.sourceKindListView.SelectedItem as SourceListViewModel).isKind)
            {
                imgListUserControl.sourceTextKindListView.Visibility = Visibility.Visible;
            }
            else
            {
                imgListUserControl.sourceTextKindListView.Visibility = Visibility.Collapsed;
            }
            // Waits for a running load to acknowledge the stop request before the list is cleared,
            // as the sub-kind handler does.
            if (isLoad)
            {
                isChange = true;
                while (isChange)
                {
                    await Task.Delay(1);
                }
            }
            // Resets to the first sub-kind, because the fetch branches read this selection
            // together with the new category.
            imgListUserControl.sourceTextKindListView.SelectedIndex = 0;
            ClearImgSearchResuList();
            await Task.Delay(100);
            GetSearchResultList();
        }
    }
}
