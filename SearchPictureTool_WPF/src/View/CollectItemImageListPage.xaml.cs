/*
 * Shows the images collected under one collect tag as a list that grows a page at a time as the
 * user scrolls. GetImgResultList reads up to limit rows from offset next_start and appends them
 * one by one, while isLoad stops a second load from starting during the first. Event-bus posts for
 * this tag add or remove items, and the CollectionChanged handler moves next_start back on each
 * removal so the offset keeps matching the stored rows. A Back navigation to this page type clears
 * the list and reloads it from offset 0, and the edit and clear buttons post ReturnEvent when the
 * tag has no images left to show.
 */
using EventBus;
using SearchPictureTool_WPF.Dao.DataBaseDao;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Model.DataBaseModel;
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.View.Control;
using SearchPictureTool_WPF.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// CollectItemImageListPage.xaml 的交互逻辑
    /// </summary>
    public partial class CollectItemImageListPage : Page
    {
        /// <summary>
        /// Register(this) in the two-argument constructor subscribes HandleEvent to posts on this
        /// shared bus.
        /// </summary>
        private SimpleEventBus eventBus = EventBus.SimpleEventBus.GetDefaultEventBus();
        // 控制ListView
        private ObservableCollection<SearchResultListViewModel> imgResultList = new ObservableCollection<SearchResultListViewModel>();
        /// <summary>
        /// The paging query in GetImgResultList is a static call on the DBImageCollectDao type, so
        /// this instance serves only the delete in clearButton_Click.
        /// </summary>
        private DBImageCollectDao dBImageCollectDao = new DBImageCollectDao();
        private DBCollectTagDao dBCollectTagDao = new DBCollectTagDao();
        // 是否加载
        private bool isLoad;
        // 是否触发滚动
        private bool isChange;
        // 收藏标签ID
        private int collectTagId = -1;
        // 收藏标签
        private string collect_tag = string.Empty;
        // 开始位置
        private int next_start = 0;
        // 加载条数
        private int limit = 16;

        /// <summary>
        /// With this constructor the page is not registered on the bus, the tag id stays -1 and no
        /// load starts.
        /// </summary>
        public CollectItemImageListPage()
        {
            InitializeComponent();
        }

        public CollectItemImageListPage(int collectTagId, string collect_tag)
        {
            InitializeComponent();
            eventBus.Register(this);
            this.collectTagId = collectTagId;
            this.collect_tag = collect_tag;
            titleTextBlock.Text = collect_tag;
            // 初始化List列表绑定
            imgListUserControl.ListItemsSource = imgResultList;
            // An item removed here or by the list's own menu leaves the stored rows of this tag too,
            // so next_start moves back with it and the count check below keeps loading.
            imgResultList.CollectionChanged += (s, e) => { if (e.Action == NotifyCollectionChangedAction.Remove) next_start--; };
            // 获取图片列表
            GetImgResultList();
            // 初始化导航服务监听
            InitNavigationService();
        }

        /// <summary>
        /// NavigationService is null until the page is hosted, so the one-millisecond delay lets
        /// hosting finish before it is read; removing the handler before adding it leaves a single
        /// subscription.
        /// </summary>
        private async void InitNavigationService()
        {
            await Task.Delay(1);
            if (NavigationService != null)
            {
                NavigationService.GetNavigationService(this).Navigating -= CollectItemImageListPage_Navigating;
                NavigationService.GetNavigationService(this).Navigating += CollectItemImageListPage_Navigating;
            }
        }

        /// <summary>
        /// Navigating fires for every navigation in the host, and only a Back navigation whose
        /// target is a page of this type reloads. Clear raises a Reset action rather than Remove,
        /// so the handler set up in the constructor leaves next_start unchanged and it is set to 0
        /// here instead.
        /// </summary>
        private void CollectItemImageListPage_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            if (e.Content.GetType() == typeof(CollectItemImageListPage) && e.NavigationMode == NavigationMode.Back)
            {
                imgResultList.Clear();
                next_start = 0;
                GetImgResultList();
            }
        }

        [EventBus.EventSubscriber]
        public void HandleEvent(SearchResultListViewModel searchItem)
        {
            // The UI-thread wrapper lets the list be changed safely whatever thread posted the
            // event, and items for other tags are ignored.
            Utils.RunOnUIThread(Dispatcher, async () =>
            {
                if (searchItem.collect_tag_id == collectTagId)
                {
                    if (!searchItem.iscollect)
                    {
                        // The Remove raises a Remove change, so next_start also drops by one: with
                        // 16 loaded and one removed, count and next_start are both 15, and the
                        // next query starts at row 15.
                        imgResultList.Remove(searchItem);
                        // 设置未发现任何结果
                        if (imgResultList.Count == 0)
                        {
                            imgListUserControl.LoadEnd();
                            imgListUserControl.LoadNoMore();
                        }
                    }
                    else
                    {
                        // A newly collected item goes to the top and moves next_start with it.
                        this.imgResultList.Insert(0, searchItem);
                        next_start++;
                        imgListUserControl.TipText = String.Empty;
                    }
                }
            });
        }

        /// <summary>
        /// 图片列表
        /// </summary>
        private async void GetImgResultList()
        {
            // 等待加载结束
            if (isLoad)
            {
                return;
            }
            // isLoad is set before the first await so scroll events during the load return early,
            // and each return after this point clears it again through ChangeLoadStatus.
            isLoad = true;
            await Task.Delay(1);
            // A short page leaves the count behind next_start, which ends loading. With limit 16,
            // pages of 16 and 9 leave next_start 32 and count 25, so the next call stops here.
            if (next_start != this.imgResultList.Count())
            {
                imgListUserControl.LoadNoMore();
                // 加载完成 更改加载状态
                ChangeLoadStatus(false);
                return;
            }
            // 获取数据库部分内容
            var imageList = await DBImageCollectDao.QueryImageCollectListDBByCollectTagAsync(collectTagId, next_start, limit);
            if (imageList != null && imageList.Count != 0)
            {
                foreach (DBImageCollectModel item in imageList)
                {
                    // 如果图片列表加载过程中发生了图片搜索行为
                    if (isChange)
                    {
                        // 加载完成 更改加载状态
                        ChangeLoadStatus(false);
                        return;
                    }
                    else
                    {
                        this.imgResultList.Add(new SearchResultListViewModel(item));
                        // 加入UI渲染队列
                        await Task.Delay(App.itemDelayTime);
                    }
                }
            }
            // An empty page shows the end state, and since next_start still grows by limit below,
            // the count check stops the next call: count 32 with next_start 32 becomes next_start
            // 48.
            if (imageList == null || imageList.Count == 0)
            {
                imgListUserControl.LoadEnd();
                imgListUserControl.LoadNoMore();
            }
            // next_start grows by the full limit even when fewer rows came back, and the count
            // check depends on that gap.
            next_start += limit;
            // isLoad stays set for these extra 100 ms, so scroll events arriving during the wait
            // return early.
            await Task.Delay(100);
            // 加载完成 更改加载状态
            ChangeLoadStatus(false);
            imgListUserControl.LoadEnd();
        }

        /// <summary>
        /// 改变加载状态
        /// </summary>
        /// <param name="status"></param>
        private void ChangeLoadStatus(bool status)
        {
            // Both flags always change together.
            this.isLoad = status;
            this.isChange = status;
        }

        /// <summary>
        /// Posts a No_More toast with no delay when the count is zero; the overload below does the
        /// same for a null item.
        /// </summary>
        private void IsNoMore(int count)
        {
            if (count == 0)
            {
                eventBus.Post(new ToastEvent() { ToastText = Utils.GetResource("No_More") }, TimeSpan.Zero);
            }
        }

        private void IsNoMore(object itemObject)
        {
            if (itemObject == null)
            {
                eventBus.Post(new ToastEvent() { ToastText = Utils.GetResource("No_More") }, TimeSpan.Zero);
            }
        }

        /// <summary>
        /// Runs for both wheel directions and loads only when the offset equals the scrollable
        /// height, which includes a list too short to scroll, where both are 0.
        /// </summary>
        private void imgListUserControl_UC_ImgListScrollViewer_PreviewMouseWheel(object sender, System.Windows.RoutedEventArgs e)
        {
            if (isLoad)
            {
                return;
            }
            var scrollViewer = e.OriginalSource as ScrollViewer;
            // 检测当是鼠标滚轮往下滚动时，滚动条是否达到底部，如果是则加载下一页数据
            if (scrollViewer.ScrollableHeight == scrollViewer.VerticalOffset)
            {
                GetImgResultList();
            }
        }

        /// <summary>
        /// The near-bottom check leaves out the exact bottom: with ScrollableHeight 1000 and
        /// VerticalOffset 900, subot is 100 and a load starts if App.loadingHeight is at least 100.
        /// </summary>
        private void imgListUserControl_UC_ImgListScrollViewer_ScrollChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            if (isLoad)
            {
                return;
            }
            var scrollViewer = e.OriginalSource as ScrollViewer;
            double Offset = scrollViewer.VerticalOffset;    //垂直偏移量
            double scrollableHeight = scrollViewer.ScrollableHeight;     //垂直可偏移量
            double subot = scrollableHeight - Offset;
            // 检测当是滚动条往下滚动时，滚动条是否临近底部，如果是则加载下一页数据
            if (subot <= App.loadingHeight && scrollableHeight != Offset)
            {
                GetImgResultList();
            }
        }

        /// <summary>
        /// ShowDialog returns a nullable bool, so a closed or cancelled dialog skips the reload.
        /// After a confirmed edit the tag is read back, and a missing or deleted tag sends
        /// ReturnEvent while a live one renames the title.
        /// </summary>
        private async void editButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var result = new AddCollectTagWindow(AddCollectTagWindow.CollectTagType.EDIT, collect_tag, collectTagId) { Owner = App._MainWindow }.ShowDialog();
            if (result == true)
            {
                DBCollectTagModel model = await dBCollectTagDao.QueryCollectTagByIdAsync(collectTagId);
                if (model == null || model.isdelete)
                {
                    eventBus.Post(new ReturnEvent(), TimeSpan.Zero);
                }
                else
                {
                    collect_tag = model.collect_tag;
                    titleTextBlock.Text = collect_tag;
                }
            }
        }

        /// <summary>
        /// The delete call is not awaited, so ReturnEvent is posted without waiting for the delete
        /// to finish.
        /// </summary>
        private void clearButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var result = new CustomerDialog(Utils.GetResource("Public_Info"), Utils.GetResource("Remove_Tag_Image_Content"), System.Windows.MessageBoxButton.OKCancel) { Owner = App._MainWindow }.ShowDialog();
            if (result == true)
            {
                dBImageCollectDao.DeleteCollectImageByTagIDAsync(collectTagId);
                eventBus.Post(new ReturnEvent(), TimeSpan.Zero);
            }
        }
    }
}
