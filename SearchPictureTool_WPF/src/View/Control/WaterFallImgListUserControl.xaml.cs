using static SearchPictureTool_WPF.View.ImageViewWindow;
using SearchPictureTool_WPF.Converter;
using SearchPictureTool_WPF.Dao.DataBaseDao;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Model;
using SearchPictureTool_WPF.Model.DataBaseModel;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace SearchPictureTool_WPF.View.Control
{
    /// <summary>
    /// WaterFallImgListUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class WaterFallImgListUserControl : System.Windows.Controls.UserControl, ImageViewCallback, INotifyPropertyChanged
    {

        #region 字段
        /// <summary>
        /// 托管列表
        /// </summary>
        private static ObservableCollection<SearchResultListViewModel> multiSelectList = new ObservableCollection<SearchResultListViewModel>();

        /// <summary>
        /// 临时文件保存地址
        /// </summary>
        private static string tempFilePath = string.Empty;

        /// <summary>
        /// 下载完成后的操作类型
        /// </summary>
        private static string downloadType = string.Empty;

        /// <summary>
        /// Storyboards are looked up from the control's resources in the constructor; FindResource
        /// throws if a key is absent, so these are never null once construction succeeds.
        /// </summary>
        private Storyboard RefreshButtonRotateStoryboard;
        private Storyboard OperateButtonEnableStoryboard;
        private Storyboard ChooseOrderButtonRotateStoryboard;

        /// <summary>
        /// Each control instance has its own DAO objects; collect tags, download records and
        /// new-download records go through these, while image-collect queries use static methods on
        /// DBImageCollectDao.
        /// </summary>
        private DBCollectTagDao dBCollectTagDao = new DBCollectTagDao();
        private DBDownloadDao dbDownloadDao = new DBDownloadDao();
        private DBNewDownloadDao dbNewDownloadDao = new DBNewDownloadDao();
        /// <summary>
        /// Shared default bus: the constructor registers this control on it, and image detail and
        /// search requests are posted through it.
        /// </summary>
        private EventBus.SimpleEventBus eventBus = EventBus.SimpleEventBus.GetDefaultEventBus();
        #endregion

        #region 事件
        /// <summary>
        /// Raised only by the CLR setters below; a binding or animation that sets the dependency
        /// properties directly changes their values without raising this event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region 事件回调
        /// <summary>
        /// Single receiver for neighbour lookups; GetAdjacentImage calls it without a null check,
        /// so it must be set through SetImageListCallback first.
        /// </summary>
        private ImageListCallback imageListCallback;

        /// <summary>
        /// Set just before the custom size dialog is shown, and then read for the width and height
        /// the user entered.
        /// </summary>
        private SoGouSizeCallback soGouSizeCallback;
        #endregion

        #region RoutedEvent
        /// <summary>
        /// Bubbling event re-raised from the inner ScrollViewer; the handler gets plain
        /// RoutedEventArgs whose Source is the ScrollViewer, so scroll offsets must be read from
        /// that object rather than from the args.
        /// </summary>
        public static readonly RoutedEvent scrollChangedEvent = EventManager.RegisterRoutedEvent(
            "UC_ImgListScrollViewer_ScrollChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(WaterFallImgListUserControl));

        /// <summary>
        /// CLR wrapper so XAML and code can attach handlers with += on the control itself.
        /// </summary>
        public event RoutedEventHandler UC_ImgListScrollViewer_ScrollChanged
        {
            add { this.AddHandler(scrollChangedEvent, value); }
            remove { this.RemoveHandler(scrollChangedEvent, value); }
        }

        /// <summary>
        /// Re-raised from the ScrollViewer's PreviewMouseWheel; the wheel delta is not carried,
        /// only the ScrollViewer as Source.
        /// </summary>
        public static readonly RoutedEvent previewMouseWheelEvent = EventManager.RegisterRoutedEvent(
            "UC_ImgListScrollViewer_PreviewMouseWheel", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(WaterFallImgListUserControl));

        public event RoutedEventHandler UC_ImgListScrollViewer_PreviewMouseWheel
        {
            add { this.AddHandler(previewMouseWheelEvent, value); }
            remove { this.RemoveHandler(previewMouseWheelEvent, value); }
        }

        /// <summary>
        /// Raised when the source-kind list changes selection; Source is the list that raised it.
        /// </summary>
        public static readonly RoutedEvent sourceKindListViewSelectionChangedEvent = EventManager.RegisterRoutedEvent(
            "UC_SourceKindListViewSelectionChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(WaterFallImgListUserControl));

        public event RoutedEventHandler UC_SourceKindListViewSelectionChanged
        {
            add { this.AddHandler(sourceKindListViewSelectionChangedEvent, value); }
            remove { this.RemoveHandler(sourceKindListViewSelectionChangedEvent, value); }
        }

        /// <summary>
        /// Registered and exposed for right-button clicks on an item; the right-button handler in
        /// this class builds its own context menu and does not raise it.
        /// </summary>
        public static readonly RoutedEvent imgListItemGridMouseRightButtonUpEvent = EventManager.RegisterRoutedEvent(
            "UC_ImgListItemGridMouseRightButtonUp", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(WaterFallImgListUserControl));

        public event RoutedEventHandler UC_ImgListItemGridMouseRightButtonUp
        {
            add { this.AddHandler(imgListItemGridMouseRightButtonUpEvent, value); }
            remove { this.RemoveHandler(imgListItemGridMouseRightButtonUpEvent, value); }
        }

        /// <summary>
        /// Raised after the refresh animation starts, with the refresh button as Source.
        /// </summary>
        public static readonly RoutedEvent refreshButtonClickEvent = EventManager.RegisterRoutedEvent(
            "UC_RefreshButtonClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(WaterFallImgListUserControl));

        public event RoutedEventHandler UC_RefreshButtonClick
        {
            add { this.AddHandler(refreshButtonClickEvent, value); }
            remove { this.RemoveHandler(refreshButtonClickEvent, value); }
        }

        /// <summary>
        /// Raised by the three Sogou filter handlers with soGouSearchKindModel as Source; it is
        /// always the same object, so a handler should read or copy its fields at once, because the
        /// next filter change resets and overwrites it.
        /// </summary>
        public static readonly RoutedEvent sogouKindChangeEvent = EventManager.RegisterRoutedEvent(
            "UC_SogouKindChangeEvent", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(WaterFallImgListUserControl));

        public event RoutedEventHandler UC_SogouKindChangeEvent
        {
            add { this.AddHandler(sogouKindChangeEvent, value); }
            remove { this.RemoveHandler(sogouKindChangeEvent, value); }
        }
        #endregion

        #region DependencyProperty
        /// <summary>
        /// Registered under the name ListItemsSource with an empty string as default; the handlers
        /// cast it to ObservableCollection&lt;SearchResultListViewModel&gt;, so a collection of
        /// that type has to be assigned before any item is clicked.
        /// </summary>
        public static readonly DependencyProperty ImgListUserControlProperty =
            DependencyProperty.Register("ListItemsSource", typeof(System.Collections.IEnumerable), typeof(WaterFallImgListUserControl), new PropertyMetadata(""));

        /// <summary>
        /// Replaced, not sorted in place, when the order popup is used, so anything that holds the
        /// old collection reference will not see the new order.
        /// </summary>
        public System.Collections.IEnumerable ListItemsSource
        {
            get { return (System.Collections.IEnumerable)GetValue(ImgListUserControlProperty); }
            set { SetValue(ImgListUserControlProperty, value); }
        }

        /// <summary>
        /// String ratio setting exposed for the XAML template; this class does not read it.
        /// </summary>
        public static readonly DependencyProperty ImgRatioUserControlProperty =
            DependencyProperty.Register("ImgRatio", typeof(string), typeof(WaterFallImgListUserControl), new PropertyMetadata(""));

        public string ImgRatio
        {
            get { return (string)GetValue(ImgRatioUserControlProperty); }
            set { SetValue(ImgRatioUserControlProperty, value); }
        }

        /// <summary>
        /// Name of the hosting page; the value "MyCollectPage" makes collect and uncollect actions
        /// remove items from the list and adds a remove entry to the multi-select menu.
        /// </summary>
        public static readonly DependencyProperty FrameSourceProperty =
            DependencyProperty.Register("FrameSource", typeof(string), typeof(WaterFallImgListUserControl), new PropertyMetadata(""));

        public string FrameSource
        {
            get { return (string)GetValue(FrameSourceProperty); }
            set { SetValue(FrameSourceProperty, value); }
        }

        /// <summary>
        /// Visibility switches for the toolbar buttons; all start collapsed except
        /// ImgListVisibility.
        /// </summary>
        public static readonly DependencyProperty ChooseOrderButtonVisibilityProperty =
            DependencyProperty.Register("ChooseOrderButtonVisibility", typeof(Visibility), typeof(WaterFallImgListUserControl), new PropertyMetadata(Visibility.Collapsed));

        public Visibility ChooseOrderButtonVisibility
        {
            get { return (Visibility)GetValue(ChooseOrderButtonVisibilityProperty); }
            set { SetValue(ChooseOrderButtonVisibilityProperty, value); }
        }

        public static readonly DependencyProperty MultiSelectButtonVisibilityProperty =
            DependencyProperty.Register("MultiSelectButtonVisibility", typeof(Visibility), typeof(WaterFallImgListUserControl), new PropertyMetadata(Visibility.Collapsed));

        public Visibility MultiSelectButtonVisibility
        {
            get { return (Visibility)GetValue(MultiSelectButtonVisibilityProperty); }
            set { SetValue(MultiSelectButtonVisibilityProperty, value); }
        }

        public static readonly DependencyProperty RefreshButtonVisibilityProperty =
            DependencyProperty.Register("RefreshButtonVisibility", typeof(Visibility), typeof(WaterFallImgListUserControl), new PropertyMetadata(Visibility.Collapsed));

        public Visibility RefreshButtonVisibility
        {
            get { return (Visibility)GetValue(RefreshButtonVisibilityProperty); }
            set { SetValue(RefreshButtonVisibilityProperty, value); }
        }

        public static readonly DependencyProperty ImgListVisibilityProperty =
            DependencyProperty.Register("ImgListVisibility", typeof(Visibility), typeof(WaterFallImgListUserControl), new PropertyMetadata(Visibility.Visible));

        public Visibility ImgListVisibility
        {
            get { return (Visibility)GetValue(ImgListVisibilityProperty); }
            set { SetValue(ImgListVisibilityProperty, value); }
        }

        /// <summary>
        /// Defaults to true, so a new control shows its loading state until LoadEnd is called.
        /// </summary>
        public static readonly DependencyProperty IsLoadingProperty =
          DependencyProperty.Register("IsLoading", typeof(bool), typeof(WaterFallImgListUserControl), new PropertyMetadata(true));

        /// <summary>
        /// The setter also raises PropertyChanged so bindings that go through
        /// INotifyPropertyChanged see the change.
        /// </summary>
        public bool IsLoading
        {
            get { return (bool)GetValue(IsLoadingProperty); }
            set
            {
                SetValue(IsLoadingProperty, value);
                OnPropertyChanged("IsLoading");
            }
        }

        /// <summary>
        /// Turned on by Load and off by LoadEnd to show the bottom loading indicator while a page
        /// of results is fetched.
        /// </summary>
        public static readonly DependencyProperty IsBottomLoadProperty =
         DependencyProperty.Register("IsBottomLoading", typeof(bool), typeof(WaterFallImgListUserControl), new PropertyMetadata(false));

        public bool IsBottomLoad
        {
            get { return (bool)GetValue(IsBottomLoadProperty); }
            set
            {
                SetValue(IsBottomLoadProperty, value);
                OnPropertyChanged("IsBottomLoad");
            }
        }

        /// <summary>
        /// Set by LoadFailed and cleared by Load and LoadNoMore; the two flags IsLoadFailed and
        /// IsLoadNoMore are never both true after any of those calls.
        /// </summary>
        public static readonly DependencyProperty IsLoadFailedProperty =
         DependencyProperty.Register("IsLoadFailed", typeof(bool), typeof(WaterFallImgListUserControl), new PropertyMetadata(false));

        public bool IsLoadFailed
        {
            get { return (bool)GetValue(IsLoadFailedProperty); }
            set
            {
                SetValue(IsLoadFailedProperty, value);
                OnPropertyChanged("IsLoadFailed");
            }
        }

        public static readonly DependencyProperty IsLoadNoMoreProperty =
         DependencyProperty.Register("IsLoadNoMore", typeof(bool), typeof(WaterFallImgListUserControl), new PropertyMetadata(false));

        public bool IsLoadNoMore
        {
            get { return (bool)GetValue(IsLoadNoMoreProperty); }
            set
            {
                SetValue(IsLoadNoMoreProperty, value);
                OnPropertyChanged("IsLoadNoMore");
            }
        }

        /// <summary>
        /// Every load method sets this to Collapsed; nothing in this class makes it visible.
        /// </summary>
        public static readonly DependencyProperty ReloadVisibilityProperty =
           DependencyProperty.Register("ReloadVisibility", typeof(Visibility), typeof(WaterFallImgListUserControl), new PropertyMetadata(Visibility.Collapsed));

        public Visibility ReloadVisibility
        {
            get { return (Visibility)GetValue(ReloadVisibilityProperty); }
            set
            {
                SetValue(ReloadVisibilityProperty, value);
                OnPropertyChanged("ReloadVisibility");
            }
        }

        /// <summary>
        /// The default text is read from resources once, when the type is initialized, so a later
        /// language switch does not change the default.
        /// </summary>
        public static readonly DependencyProperty TipTextProperty =
          DependencyProperty.Register("TipText", typeof(string), typeof(WaterFallImgListUserControl), new PropertyMetadata(Utils.GetResource("List_Loading")));

        public string TipText
        {
            get { return (string)GetValue(TipTextProperty); }
            set
            {
                SetValue(TipTextProperty, value);
            }
        }

        /// <summary>
        /// Panning mode for touch scrolling of the inner ScrollViewer; Both allows horizontal and
        /// vertical panning.
        /// </summary>
        public static readonly DependencyProperty SVPanningModeProperty =
   DependencyProperty.Register("SVPanningMode", typeof(PanningMode), typeof(WaterFallImgListUserControl), new PropertyMetadata(PanningMode.Both));

        public PanningMode SVPanningMode
        {
            get { return (PanningMode)GetValue(SVPanningModeProperty); }
            set { SetValue(SVPanningModeProperty, value); }
        }

        #endregion

        /// <summary>
        /// Filter state for Sogou searches; each filter handler calls Reset on it and then sets the
        /// fields for the chosen option, so only one of size, kind or color is active at a time.
        /// </summary>
        private SoGouSearchKindModel soGouSearchKindModel = new SoGouSearchKindModel();

        #region CustomizeEvent
        /// <summary>
        /// Passing null raises PropertyChanged with a null name, which WPF treats as "all
        /// properties changed".
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        public WaterFallImgListUserControl()
        {
            // InitializeComponent must run first, because the storyboard resources and named
            // elements exist only after the XAML is loaded.
            InitializeComponent();

            RefreshButtonRotateStoryboard = (Storyboard)FindResource("RefreshButtonRotateStoryboard");
            OperateButtonEnableStoryboard = (Storyboard)FindResource("OperateButtonEnableStoryboard");
            ChooseOrderButtonRotateStoryboard = (Storyboard)FindResource("ChooseOrderButtonRotateStoryboard");
            // Set through the wrapper so PropertyChanged is raised even though the dependency
            // property default is already true.
            IsLoading = true;
            // Subscribes this control to the shared event bus.
            eventBus.Register(this);
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public void Load()
        {
            // Resets the list to a fresh loading state before a new page is requested: both end
            // flags cleared, both loading flags on and the tip back to the loading text.
            IsLoadNoMore = false;
            IsLoadFailed = false;
            IsLoading = true;
            IsBottomLoad = true;
            ReloadVisibility = Visibility.Collapsed;
            TipText = Utils.GetResource("List_Loading");
        }

        /// <summary>
        /// Clears only the two loading flags; the no-more and failed flags and the tip text keep
        /// whatever LoadNoMore or LoadFailed set.
        /// </summary>
        public void LoadEnd()
        {
            IsBottomLoad = false;
            IsLoading = false;
        }

        /// <summary>
        /// Marks the end of results and picks the tip from the current count: with 0 items the tip
        /// is the empty-data text, with any items it is the no-more text.
        /// </summary>
        public void LoadNoMore()
        {
            IsLoadNoMore = true;
            IsLoadFailed = false;
            // Throws if ListItemsSource is not yet an
            // ObservableCollection<SearchResultListViewModel>, because the cast result is used
            // directly.
            if ((ListItemsSource as ObservableCollection<SearchResultListViewModel>).Count == 0)
            {
                TipText = Utils.GetResource("Data_Empty");
            }
            else
            {
                TipText = Utils.GetResource("List_No_More");
            }
            ReloadVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Marks a failed load, clears the no-more flag and shows the no-network tip; the loading
        /// flags are left for LoadEnd.
        /// </summary>
        public void LoadFailed()
        {
            IsLoadNoMore = false;
            IsLoadFailed = true;
            TipText = Utils.GetResource("List_Load_No_Network");
            ReloadVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 滚动事件上抛
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgListScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Only the routed event and the ScrollViewer as source are forwarded;
            // ScrollChangedEventArgs details such as VerticalOffset are not passed on.
            RoutedEventArgs args = new RoutedEventArgs(scrollChangedEvent, sender);
            RaiseEvent(args);
        }

        /// <summary>
        /// 鼠标滑动事件事件上抛
        /// </summary>
        /// <param name="sender"></param> 
        /// <param name="e"></param>
        private void imgListScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The original wheel event is not marked handled, so the ScrollViewer still scrolls
            // after the outer handlers run.
            RoutedEventArgs args = new RoutedEventArgs(previewMouseWheelEvent, sender);
            RaiseEvent(args);
        }

        /// <summary>
        /// 图片列表项图片鼠标点击事件处理函数
        /// </summary>
        /// <param name="sender">传递的图片列表项图片对象</param>
        /// <param name="e">鼠标触发事件</param>
        private bool isMouseDown;
        private void imgListItemGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Records that the press began on an item, so a left button released over an item
            // after a press that started elsewhere is ignored.
            isMouseDown = true;
        }

        /// <summary>
        /// 图片列表项点击事件处理函数
        /// </summary>
        /// <param name="sender">传递的图片列表项图片对象</param>
        /// <param name="e">鼠标触发事件</param>
        private void imgListItemGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A release without a matching press on an item does nothing.
            if (!isMouseDown)
                return;
            // The item panel's Tag holds the img_id; the lookup below takes the first match and
            // throws if no item in the list has that id.
            string img_id = (sender as HandyControl.Controls.SimplePanel).Tag.ToString();
            SearchResultListViewModel searchItem = (ListItemsSource as ObservableCollection<SearchResultListViewModel>).Where((v) => { return v.img_id == img_id; }).ToList().First();
            // Entries that are not images are treated as links and opened in the default browser,
            // but only when real_photo_path parses as an absolute http or https URI; anything else
            // is ignored.
            if (!searchItem.Isimage)
            {
                if (Uri.TryCreate(searchItem.real_photo_path, UriKind.Absolute, out Uri linkUri)
                    && (linkUri.Scheme == Uri.UriSchemeHttp || linkUri.Scheme == Uri.UriSchemeHttps))
                {
                    System.Diagnostics.Process.Start(linkUri.AbsoluteUri);
                }

            }
            else
            {
                // Images open the detail view through the event bus, with the whole current list,
                // the source name "ImageList" and the clicked id so the viewer can page through
                // neighbours.
                eventBus.Post(new ImageDetailEvent(ListItemsSource as ObservableCollection<SearchResultListViewModel>, "ImageList", img_id));
            }
            // Reset only at the end, so a new press is needed before the next release is handled.
            isMouseDown = false;
        }

        private async void sourceKindListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The list is disabled for 500 ms after the event is raised, so quick repeated
            // selections cannot start several reloads at once.
            RoutedEventArgs args = new RoutedEventArgs(sourceKindListViewSelectionChangedEvent, sender);
            sourceTextKindListView.IsEnabled = false;
            RaiseEvent(args);
            await System.Threading.Tasks.Task.Delay(500);
            // Re-enabled after the delay whether or not the outer handler has finished its work.
            sourceTextKindListView.IsEnabled = true;
        }

        private void refreshButton_Click(object sender, RoutedEventArgs e)
        {
            // The rotate animation starts before the event is raised, so it plays while the outer
            // page reloads.
            RefreshButtonRotateStoryboard.Begin();

            RoutedEventArgs args = new RoutedEventArgs(refreshButtonClickEvent, sender);
            RaiseEvent(args);

        }
        /// <summary>
        /// Shows the fallback overlay by position: it expects the image's parent SimplePanel to
        /// hold an ImageFailedUserControl as its first child, so reordering the template breaks
        /// this.
        /// </summary>
        private void imgImage_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
            (((sender as System.Windows.Controls.Image).Parent as HandyControl.Controls.SimplePanel).Children[0] as ImageFailedUserControl).Visibility = Visibility.Visible;
        }

        /// <summary>
        /// 图片列表项右键事件处理函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void imgListItemGrid_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The right-click target is the item Grid whose Tag is the img_id; entries that are
            // not images get no menu.
            string img_id = (sender as Grid).Tag.ToString();
            SearchResultListViewModel searchItem = (ListItemsSource as ObservableCollection<SearchResultListViewModel>).Where((v) => { return v.img_id == img_id; }).ToList().First();
            if (!searchItem.Isimage)
            {
                return;
            }
            // The Grid's own ContextMenu is reused and its items are cleared on every right click,
            // so the menu is rebuilt each time from the current tags and collect state.
            if ((sender as Grid).ContextMenu == null)
            {
                (sender as Grid).ContextMenu = new ContextMenu();
            }
            else
            {
                (sender as Grid).ContextMenu.Items.Clear();
            }
            ContextMenu contextMenu = new ContextMenu();
            contextMenu.StaysOpen = false;
            MenuItem collectmenuItem = new MenuItem();
            collectmenuItem.Header = Utils.GetResource("Add_Move_Collect");
            // One submenu entry per tag that is not deleted; each entry carries the img_id in Tag
            // and its tag name in Header, which collectmenuItem_Click reads back.
            var CollectList = await dBCollectTagDao.QueryCollectTagNotDeleteListAsync();
            foreach (DBCollectTagModel item in CollectList)
            {
                MenuItem menuItem = new MenuItem();
                menuItem.Header = item.collect_tag;
                menuItem.Tag = img_id;
                menuItem.Click += collectmenuItem_Click;
                collectmenuItem.Items.Add(menuItem);
            }

            (sender as Grid).ContextMenu.Items.Add(collectmenuItem);

            // When the item is not marked collected, the database is checked by photo path and the
            // first record's flag is copied, so an image collected elsewhere shows the remove
            // entry.
            if (!searchItem.iscollect)
            {
                System.Collections.ObjectModel.ObservableCollection<DBImageCollectModel> imageCollectList
                    = await DBImageCollectDao.QueryImageCollectListDBByPhotoPathAsync(searchItem.real_photo_path);
                if (imageCollectList != null && imageCollectList.Count != 0)
                {
                    searchItem.iscollect = imageCollectList[0].iscollect;
                }
            }
            // The remove entry is added only for collected items; an uncollected item gets just
            // the collect submenu.
            if (searchItem.iscollect)
            {
                MenuItem nocollectmenuItem = new MenuItem();
                nocollectmenuItem.Header = Utils.GetResource("Remove_Collect");
                nocollectmenuItem.Tag = img_id;
                nocollectmenuItem.Click += removecollectmenuItem_Click;
                (sender as Grid).ContextMenu.Items.Add(nocollectmenuItem);
            }

            (sender as Grid).ContextMenu.IsOpen = true;
        }

        /// <summary>
        /// 图片列表项右键菜单-添加收藏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void collectmenuItem_Click(object sender, RoutedEventArgs e)
        {
            // The img_id comes from the menu entry's Tag and the target tag name from its Header
            // text.
            SearchResultListViewModel searchItem = (ListItemsSource as ObservableCollection<SearchResultListViewModel>).Where((v) => { return v.img_id == (sender as MenuItem).Tag.ToString(); }).ToList().First();
            CollectItem(searchItem, (sender as MenuItem).Header.ToString());
        }

        /// <summary>
        /// async void: callers cannot await or catch its errors, and several calls from the
        /// multi-select loop run side by side.
        /// </summary>
        private async void CollectItem(SearchResultListViewModel searchItem, string collect_tag)
        {
            // The tag name is upserted and its id returned, so choosing an existing tag reuses
            // that id and a new name would create one.
            int collect_tag_id = await dBCollectTagDao.UpdateOrInsertModelListDBAsync(new DBCollectTagModel()
            {
                collect_tag = collect_tag,
                isdelete = false,
            });
            // On the collect page an item moved to another tag leaves this list; for example an
            // item in tag 3 moved to tag 5 is removed, while choosing tag 3 again keeps it.
            if (FrameSource == "MyCollectPage" && searchItem.collect_tag_id != collect_tag_id)
            {
                (ListItemsSource as ObservableCollection<SearchResultListViewModel>).Remove(searchItem);
            }

            // The flag and tag id are set in memory before being stored through the photo-path
            // upsert.
            searchItem.Iscollect = true;
            searchItem.collect_tag_id = collect_tag_id;
            await searchItem.UpdateOrInsertImageCollectByPhotoPath_Old();
        }

        /// <summary>
        /// 图片列表项右键菜单-去除收藏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void removecollectmenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Finds the item from the img_id stored in the remove entry's Tag.
            SearchResultListViewModel searchItem = (ListItemsSource as ObservableCollection<SearchResultListViewModel>).Where((v) => { return v.img_id == (sender as MenuItem).Tag.ToString(); }).ToList().First();
            RemoveCollectItem(searchItem);
        }

        private async void RemoveCollectItem(SearchResultListViewModel searchItem)
        {
            // Uncollecting stores collect_tag_id as -1 together with the cleared flag.
            searchItem.Iscollect = false;
            searchItem.collect_tag_id = -1;
            await searchItem.UpdateOrInsertImageCollectByPhotoPath_Old();
            // On the collect page the item is removed only after the store call has completed.
            if (FrameSource == "MyCollectPage")
            {
                (ListItemsSource as ObservableCollection<SearchResultListViewModel>).Remove(searchItem);
            }
        }

        /// <summary>
        /// Order popup entry handler; the clicked Grid's Tag picks the order, and the view is
        /// scrolled to the top before the list is replaced.
        /// </summary>
        private void chooseOrderItemGrid_MouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            string Tag = (e.OriginalSource as Grid).Tag.ToString();
            // The ScrollViewer is found inside imgListControl's template and may be null if the
            // template has not been applied; then the scroll step is skipped.
            ScrollViewer imgListScrollViewer = Utils.FindVisualChild<ScrollViewer>(imgListControl);
            if (imgListScrollViewer != null)
            {
                imgListScrollViewer.ScrollToTop();
            }
            switch (Tag)
            {
                // Tag "0" sorts ascending by img_msg; tag "1" sorts newest first by modify_time.
                // Both build a new collection and assign it to ListItemsSource.
                case "0":
                    ListItemsSource = new ObservableCollection<SearchResultListViewModel>(
                         (ListItemsSource as ObservableCollection<SearchResultListViewModel>).OrderBy((p) => { return p.img_msg; }).ToList());
                    break;
                case "1":
                    ListItemsSource = new ObservableCollection<SearchResultListViewModel>(
                        (ListItemsSource as ObservableCollection<SearchResultListViewModel>).OrderByDescending((p) => { return p.modify_time; }).ToList());
                    break;
                // Any other tag leaves the order unchanged but still plays the animation and
                // closes the popup.
                default:
                    break;
            }
            ChooseOrderButtonRotateStoryboard.Begin();
            chooseOrderPopup.IsOpen = false;
        }

        private void chooseOrderButton_Click(object sender, RoutedEventArgs e)
        {
            chooseOrderPopup.IsOpen = true;
        }

        /// <summary>
        /// Runs on each item checkbox click: rebuilds the selection list from the items' Isselect
        /// flags and then applies the button binding again.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            multiSelectList = new ObservableCollection<SearchResultListViewModel>(
                (ListItemsSource as ObservableCollection<SearchResultListViewModel>).Where((v) => { return v.Isselect; }));
            // Re-applying the binding makes the converter run again against the current list;
            // because the ListItemsSource reference itself does not change when a checkbox
            // toggles, the binding alone would not update IsEnabled.
            this.operateButton.SetBinding(Button.IsEnabledProperty, new Binding()
            {
                Path = new PropertyPath("ListItemsSource"),
                Mode = BindingMode.OneWay,
                Converter = new SearchPictureTool_WPF.Converter.MultiOperateButtonEnableConverter(),
                RelativeSource = new RelativeSource
                {
                    Mode = RelativeSourceMode.FindAncestor,
                    AncestorType = typeof(WaterFallImgListUserControl)
                }
            });
        }

        /// <summary>
        /// Builds the multi-select menu on the operate button: download, a collect submenu of every
        /// tag that is not deleted and, on the collect page only, a remove entry. The button's
        /// existing ContextMenu is reused and cleared each time.
        /// </summary>
        private async void operateButton_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as Button).ContextMenu == null)
            {
                (sender as Button).ContextMenu = new ContextMenu();
            }
            else
            {
                (sender as Button).ContextMenu.Items.Clear();
            }
            ContextMenu contextMenu = new ContextMenu();
            contextMenu.StaysOpen = false;
            MenuItem collectmenuItemList = new MenuItem();
            collectmenuItemList.Header = Utils.GetResource("Add_Move_Collect");
            var CollectList = await dBCollectTagDao.QueryCollectTagNotDeleteListAsync();
            foreach (DBCollectTagModel item in CollectList)
            {
                MenuItem menuItem = new MenuItem();
                menuItem.Header = item.collect_tag;
                // These entries have no Tag; multiCollectmenuItem_Click uses only their Header
                // text as the tag name and acts on every selected item.
                menuItem.Click += multiCollectmenuItem_Click;
                collectmenuItemList.Items.Add(menuItem);
            }
            MenuItem downloadmenuItem = new MenuItem();
            downloadmenuItem.Header = Utils.GetResource("Public_Download");
            downloadmenuItem.Click += multiDownloadmenuItem_Click;

            (sender as Button).ContextMenu.Items.Add(downloadmenuItem);
            (sender as Button).ContextMenu.Items.Add(collectmenuItemList);
            // The remove entry appears only when FrameSource is "MyCollectPage".
            if (FrameSource == "MyCollectPage")
            {
                MenuItem nocollectmenuItem = new MenuItem();
                nocollectmenuItem.Header = Utils.GetResource("Remove_Collect");
                nocollectmenuItem.Click += multiRemovecollectmenuItem_Click;
                (sender as Button).ContextMenu.Items.Add(nocollectmenuItem);
            }

            (sender as Button).ContextMenu.IsOpen = true;
        }

        /// <summary>
        /// The selection is read again from Isselect at click time, so the menu always acts on the
        /// current checkboxes.
        /// </summary>
        private void multiRemovecollectmenuItem_Click(object sender, RoutedEventArgs e)
        {
            multiSelectList = new ObservableCollection<SearchResultListViewModel>(
                (ListItemsSource as ObservableCollection<SearchResultListViewModel>).Where((v) => { return v.Isselect; }));
            foreach (SearchResultListViewModel n in multiSelectList)
            {
                // Each RemoveCollectItem runs without being awaited, so the removals proceed in
                // parallel.
                RemoveCollectItem(n);
            }
        }

        /// <summary>
        /// 图片列表项右键菜单-添加收藏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void multiCollectmenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Every selected item is collected under the clicked tag name, and each call does its
            // own upsert of that tag.
            multiSelectList = new ObservableCollection<SearchResultListViewModel>(
                (ListItemsSource as ObservableCollection<SearchResultListViewModel>).Where((v) => { return v.Isselect; }));
            foreach (SearchResultListViewModel n in multiSelectList)
            {
                CollectItem(n, (sender as MenuItem).Header.ToString());
            }
        }

        /// <summary>
        /// Downloads every selected item into one folder, named by each item's MD5FileName; for
        /// example the folder D:\Pics and the name abc.jpg give D:\Pics\abc.jpg.
        /// </summary>
        private void multiDownloadmenuItem_Click(object sender, RoutedEventArgs e)
        {
            multiSelectList = new ObservableCollection<SearchResultListViewModel>(
                (ListItemsSource as ObservableCollection<SearchResultListViewModel>).Where((v) => { return v.Isselect; }));
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            dialog.Description = Utils.GetResource("Setting_Download_Location");
            // The dialog starts at the default download location, and the folder chosen here is
            // not stored back as the last location.
            dialog.SelectedPath = SettingHelper.DefaultDownloadLocation;
            // Cancelling the dialog downloads nothing.
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                foreach (SearchResultListViewModel n in multiSelectList)
                {
                    NetWork.DownloadFile(n.real_photo_path, dialog.SelectedPath + "\\" + n.MD5FileName, "ImageList");
                }
            }
        }

        /// <summary>
        /// Clearing the master checkbox unchecks every selected item and applies the button binding
        /// again so the operate button is updated.
        /// </summary>
        private void multiSelectCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            multiSelectList = new ObservableCollection<SearchResultListViewModel>(
                (ListItemsSource as ObservableCollection<SearchResultListViewModel>).Where((v) => { return v.Isselect; }));
            foreach (SearchResultListViewModel n in multiSelectList)
            {
                n.Isselect = false;
            }
            this.operateButton.SetBinding(Button.IsEnabledProperty, new Binding()
            {
                Path = new PropertyPath("ListItemsSource"),
                Mode = BindingMode.OneWay,
                Converter = new SearchPictureTool_WPF.Converter.MultiOperateButtonEnableConverter(),
                RelativeSource = new RelativeSource
                {
                    Mode = RelativeSourceMode.FindAncestor,
                    AncestorType = typeof(WaterFallImgListUserControl)
                }
            });
        }
        #region 事件回调
        #region imageListCallback
        /// <summary>
        /// 设置图片列表回调方法
        /// </summary>
        /// <param name="imageListCallback"></param>
        public void SetImageListCallback(ImageListCallback imageListCallback)
        {
            // Only one receiver is kept; a later call replaces the earlier one.
            this.imageListCallback = imageListCallback;
        }
        #endregion

        #region soGouSizeCallback
        /// <summary>
        /// 设置搜狗尺寸回调方法
        /// </summary>
        /// <param name="soGouSizeCallback"></param>
        public void SetSoGouSizeCallback(SoGouSizeCallback soGouSizeCallback)
        {
            // Also called by SizeRadioButton_Checked with the custom size dialog, which replaces
            // any receiver set from outside.
            this.soGouSizeCallback = soGouSizeCallback;
        }
        #endregion

        /// <summary>
        /// 获取邻近图片
        /// </summary>
        public void GetAdjacentImage(SearchResultListViewModel image)
        {
            // The position is found by real_photo_path, not by img_id; the first item with that
            // path is used, and First throws if none matches.
            int index = (ListItemsSource as ObservableCollection<SearchResultListViewModel>).IndexOf((ListItemsSource as ObservableCollection<SearchResultListViewModel>).Where((v) => { return v.real_photo_path == image.real_photo_path; }).First());
            AdjacentImageEvent adjacentImageEvent = new AdjacentImageEvent();
            // Neighbours are null at the ends; for example in a list of 3 items, index 0 gives
            // previous null and next item 1, and index 2 gives previous item 1 and next null.
            adjacentImageEvent.previous_Image = index > 0 ? (ListItemsSource as ObservableCollection<SearchResultListViewModel>)[index - 1] : null;
            adjacentImageEvent.next_Image = (index < (ListItemsSource as ObservableCollection<SearchResultListViewModel>).Count() - 1) ? (ListItemsSource as ObservableCollection<SearchResultListViewModel>)[index + 1] : null;
            // Sent to the registered receiver; nothing is returned to the caller.
            imageListCallback.UpdateAdjacentImage(adjacentImageEvent);
        }
        #endregion

        #region Storyboard
        private void operateButton_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The highlight animation plays only when the button becomes enabled, not when it is
            // disabled.
            if (this.operateButton.IsEnabled)
            {
                OperateButtonEnableStoryboard.Begin();
            }
        }

        /// <summary>
        /// Hover handler on an item's inner panel; the img_id sits on the parent SimplePanel's Tag.
        /// </summary>
        private async void Grid_MouseEnter(object sender, MouseEventArgs e)
        {
            SearchResultListViewModel searchItem = (ListItemsSource as ObservableCollection<SearchResultListViewModel>).Where((v) => { return v.img_id == ((sender as HandyControl.Controls.SimplePanel).Parent as HandyControl.Controls.SimplePanel).Tag.ToString(); }).ToList().First();
            // The collect flag is refreshed from the database by photo path for uncollected items,
            // so the hover buttons show the current state.
            if (!searchItem.Iscollect)
            {
                System.Collections.ObjectModel.ObservableCollection<DBImageCollectModel> imageCollectList
                    = await DBImageCollectDao.QueryImageCollectListDBByPhotoPathAsync(searchItem.real_photo_path);
                if (imageCollectList != null && imageCollectList.Count != 0)
                {
                    searchItem.Iscollect = imageCollectList[0].iscollect;
                }
            }
            (sender as HandyControl.Controls.SimplePanel).Children[2].Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Hides the hover overlay, which is expected to be the third child of the panel, the same
        /// child MouseEnter shows.
        /// </summary>
        private void Grid_MouseLeave(object sender, MouseEventArgs e)
        {
            (sender as HandyControl.Controls.SimplePanel).Children[2].Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The collect button can sit in two layouts: directly inside the Tag-bearing StackPanel,
        /// or beside it in a SimplePanel whose first child is that StackPanel.
        /// </summary>
        private void imgHoverCollectButton_Click(object sender, RoutedEventArgs e)
        {
            string img_id = string.Empty;
            if (!((sender as System.Windows.Controls.Button).Parent is StackPanel))
            {
                img_id = (((sender as System.Windows.Controls.Button).Parent as HandyControl.Controls.SimplePanel).Children[0] as StackPanel).Tag.ToString();

            }
            else
            {
                img_id = ((sender as System.Windows.Controls.Button).Parent as StackPanel).Tag.ToString();
            }
            SearchResultListViewModel searchItem = (ListItemsSource as ObservableCollection<SearchResultListViewModel>).Where((v) => { return v.img_id == img_id; }).ToList().First();
            // Opens the modal collect window and stores its dialog result as the item's collected
            // flag.
            AddCollectWindow addCollectWindow = new AddCollectWindow(searchItem, true);
            addCollectWindow.Owner = App._MainWindow;
            searchItem.Iscollect = (bool)addCollectWindow.ShowDialog();
        }

        /// <summary>
        /// Quick collect uses the tag id saved in settings; if that tag exists and is not deleted,
        /// the item is collected into it at once without a dialog.
        /// </summary>
        private async void imgHoverQuickCollectButton_Click(object sender, RoutedEventArgs e)
        {
            int collect_tag_id = SettingHelper.QuickCollectId;
            DBCollectTagModel collectTag = await dBCollectTagDao.QueryCollectTagByIdAsync(collect_tag_id);
            string img_id = ((sender as System.Windows.Controls.Button).Parent as StackPanel).Tag.ToString();
            SearchResultListViewModel searchItem = (ListItemsSource as ObservableCollection<SearchResultListViewModel>).Where((v) => { return v.img_id == img_id; }).ToList().First();
            if (collectTag != null && !collectTag.isdelete)
            {
                searchItem.collect_tag_id = collect_tag_id;
                searchItem.Iscollect = true;
                // This path stores through UpdateOrInsertImageCollectByPhotoPath, while the menu
                // actions use the _Old variant.
                await searchItem.UpdateOrInsertImageCollectByPhotoPath();
                return;
            }

            // When the quick tag is missing or deleted, this falls back to the same collect window
            // as the normal collect button.
            AddCollectWindow addCollectWindow = new AddCollectWindow(searchItem, true);
            addCollectWindow.Owner = App._MainWindow;
            searchItem.Iscollect = (bool)addCollectWindow.ShowDialog();
        }

        /// <summary>
        /// Asks for a folder, starting at the last used location, and downloads the picture there
        /// named by MD5FileName.
        /// </summary>
        private void imgHoverDownloadButton_Click(object sender, RoutedEventArgs e)
        {
            string img_id = ((sender as System.Windows.Controls.Button).Parent as StackPanel).Tag.ToString();
            SearchResultListViewModel searchItem = (ListItemsSource as ObservableCollection<SearchResultListViewModel>).Where((v) => { return v.img_id == img_id; }).ToList().First();
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            dialog.Description = Utils.GetResource("Setting_Download_Location");
            dialog.SelectedPath = SettingHelper.LastDownloadLocation;
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The chosen folder becomes the new last location, which the quick download button
                // then uses without asking.
                SettingHelper.LastDownloadLocation = dialog.SelectedPath;
                searchItem.Ischange = true;
                NetWork.DownloadFile(searchItem.real_photo_path, dialog.SelectedPath + "\\" + searchItem.MD5FileName,"ImageList");
            }
        }

        /// <summary>
        /// Quick download skips the dialog when the last location still exists on disk, and records
        /// the download in the new-download table.
        /// </summary>
        private void imgHoverQuickDownloadButton_Click(object sender, RoutedEventArgs e)
        {
            string img_id = ((sender as System.Windows.Controls.Button).Parent as StackPanel).Tag.ToString();
            SearchResultListViewModel searchItem = (ListItemsSource as ObservableCollection<SearchResultListViewModel>).Where((v) => { return v.img_id == img_id; }).ToList().First();
            if (System.IO.Directory.Exists(SettingHelper.LastDownloadLocation))
            {
                NetWork.DownloadFile(searchItem.real_photo_path, SettingHelper.LastDownloadLocation + "\\" + searchItem.MD5FileName, "ImageList");
                // The database write is not awaited, so the handler returns while it is still
                // running.
                dbNewDownloadDao.UpdateOrInsertModelListDBAsync(new DBNewDownloadModel(searchItem)
                {
                    download_path = SettingHelper.LastDownloadLocation + "\\" + searchItem.MD5FileName,
                });
            }
            else
            {
                // If the saved folder no longer exists the user is asked for one, and that choice
                // is saved as the new last location.
                System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
                dialog.Description = Utils.GetResource("Setting_Download_Location");
                dialog.SelectedPath = SettingHelper.LastDownloadLocation;
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    SettingHelper.LastDownloadLocation = dialog.SelectedPath;
                    NetWork.DownloadFile(searchItem.real_photo_path, dialog.SelectedPath + "\\" + searchItem.MD5FileName, "ImageList");
                    dbNewDownloadDao.UpdateOrInsertModelListDBAsync(new DBNewDownloadModel(searchItem)
                    {
                        download_path = dialog.SelectedPath + "\\" + searchItem.MD5FileName,
                    });
                }
            }
        }

        private void imgImage_Loaded(object sender, RoutedEventArgs e)
        {

        }
        #endregion

        #region SouGouSearch
        /// <summary>
        /// The button's Tag must hold the Popup to open.
        /// </summary>
        private void sogouKindButton_Click(object sender, RoutedEventArgs e)
        {
            ((sender as Button).Tag as Popup).IsOpen = true;
        }

        /// <summary>
        /// Size filter handler. The kind radio is set back to "all" and the color list to its first
        /// entry with their handlers detached, because setting them would otherwise fire those
        /// handlers, which reset this filter and raise their own change events.
        /// </summary>
        private void SizeRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            allKindRadioButton.Checked -= KindRadioButton_Checked;
            allKindRadioButton.IsChecked = true;
            allKindRadioButton.Checked += KindRadioButton_Checked;
            allKindButton.Content = allKindRadioButton.Content;
            kindColorPopupListView.SelectionChanged -= kindColorPopupListView_SelectionChanged;
            kindColorPopupListView.SelectedIndex = 0;
            kindColorPopupListView.SelectionChanged += kindColorPopupListView_SelectionChanged;
            // The color button shows the first color's name when the list has items.
            if (kindColorPopupListView.SelectedItem != null)
            {
                allColorButton.Content = (kindColorPopupListView.SelectedItem as SourceListColorKindViewModel).colorName;
            }

            // Starts from a reset model so only the size choice is applied.
            soGouSearchKindModel.Reset();
            kindSizePopup.IsOpen = false;
            switch ((sender as RadioButton).Tag.ToString())
            {
                // Tag "0" leaves the reset model as is; tag "1" sets mode 2 and tag "2" sets mode
                // 4. Each also copies the radio's content into the size button.
                case "0":
                    {
                        if ((sender as RadioButton).Content != null)
                        {
                            allSizeButton.Content = (sender as RadioButton).Content;
                        }
                    }; break;
                case "1":
                    {
                        soGouSearchKindModel.mode = 2;
                        if ((sender as RadioButton).Content != null)
                        {
                            allSizeButton.Content = (sender as RadioButton).Content;
                        }
                    }; break;
                case "2":
                    {
                        soGouSearchKindModel.mode = 4;
                        if ((sender as RadioButton).Content != null)
                        {
                            allSizeButton.Content = (sender as RadioButton).Content;
                        }
                    }; break;
                case "4":
                    {
                        // The custom size dialog is opened with the model's cwidth and cheight as
                        // they are after Reset.
                        CustomSizeDialog customSizeDialog = new CustomSizeDialog(Utils.GetResource("Custom_Size"), "", soGouSearchKindModel.cwidth, soGouSearchKindModel.cheight);
                        customSizeDialog.Owner = App._MainWindow;
                        // The dialog is registered as the size callback so its values can be read
                        // back after it closes.
                        SetSoGouSizeCallback(customSizeDialog);
                        if (customSizeDialog.ShowDialog() == true)
                        {
                            //预设结果
                            SoGouSearchKindModel soGouSearchKind = soGouSizeCallback.GetSoGouSize();
                            // A confirmed custom size sets mode 1 and dm 4 and copies width and
                            // height; the button text is then formatted from them, for example
                            // 1920 and 1080 fill the Custom_Size_Title template.
                            soGouSearchKindModel.mode = 1;
                            soGouSearchKindModel.dm = 4;
                            soGouSearchKindModel.cwidth = soGouSearchKind.cwidth;
                            soGouSearchKindModel.cheight = soGouSearchKind.cheight;
                            allSizeButton.Content = String.Format(Utils.GetResource("Custom_Size_Title"), soGouSearchKindModel.cwidth, soGouSearchKindModel.cheight);
                        }
                        else
                        {
                            // Cancelling the custom dialog returns before the event is raised, so
                            // the list keeps its current search.
                            return;
                        }
                    }; break;
                // Any other tag raises the event with the reset model.
                default:
                    break;
            }
            // The shared model is sent as Source, so the outer handler reads the filter from
            // e.Source.
            RoutedEventArgs args = new RoutedEventArgs(sogouKindChangeEvent, soGouSearchKindModel);
            RaiseEvent(args);
        }

        /// <summary>
        /// Kind filter handler, built the same way: the size radio goes back to "all" and the color
        /// list to its first entry, with their handlers detached so they do not fire.
        /// </summary>
        private void KindRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            allSizeRadioButton.Checked -= SizeRadioButton_Checked;
            allSizeRadioButton.IsChecked = true;
            allSizeRadioButton.Checked += SizeRadioButton_Checked;
            allSizeButton.Content = allSizeRadioButton.Content;
            kindColorPopupListView.SelectionChanged -= kindColorPopupListView_SelectionChanged;
            kindColorPopupListView.SelectedIndex = 0;
            kindColorPopupListView.SelectionChanged += kindColorPopupListView_SelectionChanged;
            if (kindColorPopupListView.SelectedItem != null)
            {
                allColorButton.Content = (kindColorPopupListView.SelectedItem as SourceListColorKindViewModel).colorName;
            }

            soGouSearchKindModel.Reset();
            kindKindPopup.IsOpen = false;
            // The kind button shows the chosen radio's text when it has content.
            if ((sender as RadioButton).Content != null)
            {
                allKindButton.Content = (sender as RadioButton).Content;
            }
            switch ((sender as RadioButton).Tag.ToString())
            {
                // Tag "0" keeps the reset model; tag "1" sets mode 20; tag "2" sets mode 0 and st
                // 1.
                case "0":
                    {

                    }; break;
                case "1":
                    {
                        soGouSearchKindModel.mode = 20;
                    }; break;
                case "2":
                    {
                        soGouSearchKindModel.mode = 0;
                        soGouSearchKindModel.st = 1;
                    }; break;
                default:
                    break;
            }


            RoutedEventArgs args = new RoutedEventArgs(sogouKindChangeEvent, soGouSearchKindModel);
            RaiseEvent(args);
        }

        /// <summary>
        /// Color filter handler: the size and kind radios go back to "all" without firing, then the
        /// model is reset and set to mode 1 and dm 0 with the chosen color's mood.
        /// </summary>
        private void kindColorPopupListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            allSizeRadioButton.Checked -= SizeRadioButton_Checked;
            allSizeRadioButton.IsChecked = true;
            allSizeRadioButton.Checked += SizeRadioButton_Checked;
            allSizeButton.Content = allSizeRadioButton.Content;

            allKindRadioButton.Checked -= KindRadioButton_Checked;
            allKindRadioButton.IsChecked = true;
            allKindRadioButton.Checked += KindRadioButton_Checked;
            allKindButton.Content = allKindRadioButton.Content;

            soGouSearchKindModel.Reset();
            kindColorPopup.IsOpen = false;
            // SelectedItem must be a SourceListColorKindViewModel; the next lines use it without a
            // null check.
            SourceListColorKindViewModel sourceListColorKind = kindColorPopupListView.SelectedItem as SourceListColorKindViewModel;
            soGouSearchKindModel.mode = 1;
            soGouSearchKindModel.dm = 0;
            soGouSearchKindModel.mood = sourceListColorKind.mood;
            allColorButton.Content = sourceListColorKind.colorName;
            RoutedEventArgs args = new RoutedEventArgs(sogouKindChangeEvent, soGouSearchKindModel);
            RaiseEvent(args);
        }
        #endregion

        #region 设置图片样式
        /// <summary>
        /// Static so it can be called from the static Completed. Any result other than 1 from the
        /// wallpaper helper shows a failure balloon from the tray icon, with a timeout of 30000 ms.
        /// </summary>
        private static async void SetWallpaper(string tempFilePath)
        {
            int action = await DesktopWallpaperUtil.SetDesktopWallpaper(tempFilePath);
            if (action != 1)
            {
                App._NotifyIcon.BalloonTipTitle = Utils.GetResource("Change_Wallpaper_Failed_Title");
                App._NotifyIcon.BalloonTipText = Utils.GetResource("Change_Wallpaper_Failed_Text");
                App._NotifyIcon.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
                App._NotifyIcon.ShowBalloonTip(30000);
            }
        }

        /// <summary>
        /// Remembers the temp path and the action in the static fields, then either starts a
        /// download into the temp folder or, when the file is already there, runs the action at
        /// once.
        /// </summary>
        private void DownloadTmpFile(SearchResultListViewModel searchItem, string downloadtype = "tempfile")
        {
            // The temp file is named by MD5FileName, so the same picture always maps to the same
            // temp path.
            tempFilePath = FolderPath.Temp + "\\" + searchItem.MD5FileName;
            downloadType = downloadtype;
            if (!System.IO.File.Exists(tempFilePath))
            {
                // The download is started with the source name "ImageListMore", and a download
                // record with the temp path, img_msg and img_id is written without being awaited.
                NetWork.DownloadFile(searchItem.real_photo_path, tempFilePath, "ImageListMore");
                dbDownloadDao.UpdateOrInsertModelListDBAsync(new DBDownloadModel()
                {
                    download_path = tempFilePath,
                    img_msg = searchItem.img_msg,
                    img_id = searchItem.img_id,
                });
            }
            else
            {
                // When the file already exists, the action runs here: "wallpaper" sets it, "copy"
                // puts the bitmap on the clipboard and "searchbyimg" posts a Sogou image search;
                // any other kind does nothing.
                if (downloadType == "wallpaper")
                {
                    SetWallpaper(tempFilePath);
                }
                else if (downloadType == "copy")
                {
                    try
                    {
                        // IgnoreColorProfile loads the pixels without applying an embedded color
                        // profile; errors while loading or copying are swallowed, so a failed copy
                        // gives no message.
                        BitmapImage bitmap = new BitmapImage();
                        bitmap.BeginInit();
                        bitmap.UriSource = new Uri(tempFilePath);
                        bitmap.CacheOption = BitmapCacheOption.Default;
                        bitmap.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                        bitmap.EndInit();
                        System.Windows.Clipboard.SetImage(bitmap);
                    }
                    catch (Exception)
                    {

                    }
                }
                else if (downloadType == "searchbyimg")
                {
                    // Posts a search-by-image event with the target "searchByImage/sogou" and the
                    // temp file path.
                    EventBus.SimpleEventBus.GetDefaultEventBus().Post(new SearchByImageEvent("searchByImage/sogou", tempFilePath));
                }

            }
        }
#pragma warning disable IDE0060
        /// <summary>
        /// The signature matches AsyncCompletedEventHandler, and neither parameter is used, hence
        /// the suppressed IDE0060 warning. It acts on the static downloadType and tempFilePath, so
        /// it follows whatever DownloadTmpFile stored last in any instance.
        /// </summary>
        public static async void Completed(object sender, AsyncCompletedEventArgs e)
        {
            if (downloadType == "wallpaper")
            {
                // Waits 100 ms before using the downloaded file.
                await System.Threading.Tasks.Task.Delay(100);
                SetWallpaper(tempFilePath);
            }
            else if (downloadType == "copy")
            {
                try
                {
                    // Same clipboard load as in DownloadTmpFile, after the 100 ms wait; exceptions
                    // are swallowed.
                    await System.Threading.Tasks.Task.Delay(100);
                    BitmapImage bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    bitmap.UriSource = new Uri(tempFilePath);
                    bitmap.CacheOption = BitmapCacheOption.Default;
                    bitmap.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                    bitmap.EndInit();
                    System.Windows.Clipboard.SetImage(bitmap);
                }
                catch (Exception)
                {

                }
            }
            else if (downloadType == "searchbyimg")
            {
                // Same Sogou image-search post as the branch in DownloadTmpFile.
                EventBus.SimpleEventBus.GetDefaultEventBus().Post(new SearchByImageEvent("searchByImage/sogou", tempFilePath));
            }
        }
#pragma warning restore IDE0060

        /// <summary>
        /// The button's parent StackPanel carries the img_id, and walking up StackPanel, Border,
        /// StackPanel and Border reaches the "more" Popup, which is closed first; any template
        /// change to that chain breaks the cast.
        /// </summary>
        private void setWallpaperButton_Click(object sender, RoutedEventArgs e)
        {
            string img_id = ((sender as Button).Parent as StackPanel).Tag.ToString();
            ((((((sender as Button).Parent as StackPanel).Parent as Border).Parent as StackPanel).Parent as Border).Parent as Popup).IsOpen = false;
            SearchResultListViewModel searchItem = (ListItemsSource as ObservableCollection<SearchResultListViewModel>).Where((v) => { return v.img_id == img_id; }).ToList().First();
            string msg = Application.Current.FindResource("Public_Is_Set_Wallpaper").ToString();
            // A warning is added for pictures under 1000 by 700: for example 1280 by 720 gets
            // none, while 1920 by 600 gets one because the height is below 700.
            if (searchItem.photo_height < 700 || searchItem.photo_width < 1000)
            {
                msg += "\n" + Application.Current.FindResource("Public_Wallpaper_Img_Samll").ToString();
            }
            bool? result = new CustomerDialog(
                Utils.GetResource("Public_Info"),
                msg,
                MessageBoxButton.OKCancel)
            { Owner = App._MainWindow }.ShowDialog();
            // Only an explicit false result cancels; a null dialog result goes on to set the
            // wallpaper.
            if (result == false)
            {
                return;
            }
            // The wallpaper history entry is written, without being awaited, before the file is
            // fetched or applied.
            searchItem.UpdateOrInsertImageHistoryByPhotoPath(ImageHistoryType.Wallpaper);
            string itemTempFilePath = FolderPath.Temp + "\\" + searchItem.MD5FileName;
            // Uses this picture's own temp path: a missing file goes through DownloadTmpFile with
            // "wallpaper", and an existing one is applied at once.
            if (!System.IO.File.Exists(itemTempFilePath))
            {
                DownloadTmpFile(searchItem, "wallpaper");
            }
            else
            {
                SetWallpaper(itemTempFilePath);
            }
        }

        private void searchByPicButton_Click(object sender, RoutedEventArgs e)
        {
            // Same Tag lookup and popup close as the wallpaper button.
            string img_id = ((sender as Button).Parent as StackPanel).Tag.ToString();
            ((((((sender as Button).Parent as StackPanel).Parent as Border).Parent as StackPanel).Parent as Border).Parent as Popup).IsOpen = false;
            SearchResultListViewModel searchItem = (ListItemsSource as ObservableCollection<SearchResultListViewModel>).Where((v) => { return v.img_id == img_id; }).ToList().First();
            // Search by image posts the picture's address; the main window fetches it into the temp
            // folder before the result page opens.
            eventBus.Post(new SearchByImageEvent(searchItem.real_photo_path));
        }

        /// <summary>
        /// Copy follows the wallpaper pattern: download to temp with "copy" when the file is
        /// missing, otherwise load it from the temp folder and place it on the clipboard now.
        /// </summary>
        private void copyImgButton_Click(object sender, RoutedEventArgs e)
        {
            string img_id = ((sender as Button).Parent as StackPanel).Tag.ToString();
            ((((((sender as Button).Parent as StackPanel).Parent as Border).Parent as StackPanel).Parent as Border).Parent as Popup).IsOpen = false;
            SearchResultListViewModel searchItem = (ListItemsSource as ObservableCollection<SearchResultListViewModel>).Where((v) => { return v.img_id == img_id; }).ToList().First();
            string itemTempFilePath = FolderPath.Temp + "\\" + searchItem.MD5FileName;
            if (!System.IO.File.Exists(itemTempFilePath))
            {
                DownloadTmpFile(searchItem, "copy");
            }
            else
            {
                // Errors while loading the bitmap or using the clipboard are swallowed, so a
                // failed copy does nothing visible.
                try
                {
                    BitmapImage bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    bitmap.UriSource = new Uri(itemTempFilePath);
                    bitmap.CacheOption = BitmapCacheOption.Default;
                    bitmap.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                    bitmap.EndInit();
                    System.Windows.Clipboard.SetImage(bitmap);
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Closes the "more" popup and opens the report dialog modally over the main window.
        /// </summary>
        private void reportButton_Click(object sender, RoutedEventArgs e)
        {
            string img_id = ((sender as Button).Parent as StackPanel).Tag.ToString();
            ((((((sender as Button).Parent as StackPanel).Parent as Border).Parent as StackPanel).Parent as Border).Parent as Popup).IsOpen = false;
            SearchResultListViewModel searchItem = (ListItemsSource as ObservableCollection<SearchResultListViewModel>).Where((v) => { return v.img_id == img_id; }).ToList().First();
            new ReportDialog() { Owner = App._MainWindow }.ShowDialog();
        }

        /// <summary>
        /// Actions from this menu look up the temp file of their own picture, so the shared temp
        /// path is left as it is for a download that is still in progress.
        /// </summary>
        private void moreButton_Click(object sender, RoutedEventArgs e)
        {
            (((sender as Button).Parent as Grid).Children[1] as Popup).IsOpen = true;
        }

        private void BitmapImage_DownloadCompleted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Closes the "more" popup and adds the picture to the playlist through the item's own
        /// method, awaited so the handler finishes after the add.
        /// </summary>
        private async void addToPlayListButton_Click(object sender, RoutedEventArgs e)
        {
            string img_id = ((sender as Button).Parent as StackPanel).Tag.ToString();
            ((((((sender as Button).Parent as StackPanel).Parent as Border).Parent as StackPanel).Parent as Border).Parent as Popup).IsOpen = false;
            SearchResultListViewModel searchItem = (ListItemsSource as ObservableCollection<SearchResultListViewModel>).Where((v) => { return v.img_id == img_id; }).ToList().First();
            await searchItem.AddToPlayList();
        }
        #endregion

        #region 回调接口
        /// <summary>
        /// Receiver for neighbour lookups from GetAdjacentImage, which is given the previous and
        /// next items.
        /// </summary>
        public interface ImageListCallback
        {
            void UpdateAdjacentImage(AdjacentImageEvent adjacentImageEvent);
        }

        /// <summary>
        /// Supplier of a custom width and height; SizeRadioButton_Checked registers
        /// CustomSizeDialog in this role and reads GetSoGouSize after the dialog returns true.
        /// </summary>
        public interface SoGouSizeCallback
        {
            SoGouSearchKindModel GetSoGouSize();
        }
        #endregion
    }
}
