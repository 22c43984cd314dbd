/*
 * Displays a virtualized list of search-result pictures held in ListItemsSource and turns user
 * actions on them into database updates, downloads, event-bus posts and bubbling routed events for
 * the hosting page. The host drives the loading flags and tip text through Load, LoadEnd,
 * LoadNoMore and LoadFailed, and listens for the re-raised scroll, wheel, source-kind, refresh and
 * Sogou-filter events. Item handlers read an img_id from a Tag in the item template and look the
 * item up in ListItemsSource cast to ObservableCollection<SearchResultListViewModel>, then
 * collect, download, preview or delete it. Batch actions first rebuild the static multiSelectList
 * from items whose Isselect is set, and temp-file actions share the static tempFilePath and
 * downloadType that the static Completed handler reads. Sogou size, kind and colour choices
 * accumulate in one soGouSearchKindModel, which is sent whole as the source of each filter event.
 */
using EventBus;
using HandyControl.Controls;
using SearchPictureTool_WPF.Converter;
using SearchPictureTool_WPF.Dao.DataBaseDao;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Model;
using SearchPictureTool_WPF.Model.DataBaseModel;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.ViewModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace SearchPictureTool_WPF.View.Control
{
    /// <summary>
    /// VirtualizingWrapImgListUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class VirtualizingWrapImgListUserControl : System.Windows.Controls.UserControl, ImageViewWindow.ImageViewCallback, INotifyPropertyChanged
    {
        #region 自定义Property
        /// <summary>
        /// Most handlers in this control cast this value with as to
        /// ObservableCollection&lt;SearchResultListViewModel&gt;. Any other collection type makes
        /// those casts null, so item lookups, sorting and the count check in LoadNoMore all depend
        /// on that exact type.
        /// </summary>
        public IEnumerable ListItemsSource
        {
            get { return (IEnumerable)GetValue(ImgListUserControlProperty); }
            set { SetValue(ImgListUserControlProperty, value); }
        }
        public double ImgRatio
        {
            get { return (double)GetValue(ImgRatioUserControlProperty); }
            set { SetValue(ImgRatioUserControlProperty, value); }
        }
        /// <summary>
        /// Compared with the literal "MyCollectPage". On that page, collecting into another tag or
        /// removing a collection also drops the item from the shown list, and the batch menu gains
        /// a remove-collect entry.
        /// </summary>
        public string FrameSource
        {
            get { return (string)GetValue(FrameSourceProperty); }
            set { SetValue(FrameSourceProperty, value); }
        }
        public Visibility ChooseOrderButtonVisibility
        {
            get { return (Visibility)GetValue(ChooseOrderButtonVisibilityProperty); }
            set { SetValue(ChooseOrderButtonVisibilityProperty, value); }
        }
        public Visibility MultiSelectButtonVisibility
        {
            get { return (Visibility)GetValue(MultiSelectButtonVisibilityProperty); }
            set { SetValue(MultiSelectButtonVisibilityProperty, value); }
        }
        public Visibility RefreshButtonVisibility
        {
            get { return (Visibility)GetValue(RefreshButtonVisibilityProperty); }
            set { SetValue(RefreshButtonVisibilityProperty, value); }
        }
        public Visibility ImgListVisibility
        {
            get { return (Visibility)GetValue(ImgListVisibilityProperty); }
            set { SetValue(ImgListVisibilityProperty, value); }
        }
        public Style SourceTextKindListViewStyle
        {
            get { return (Style)GetValue(SourceTextKindListViewStyleProperty); }
            set { SetValue(SourceTextKindListViewStyleProperty, value); }
        }

        /// <summary>
        /// The setter raises PropertyChanged after SetValue. WPF bindings, styles and animations
        /// write the dependency property directly without calling this wrapper, so only assignments
        /// made in code through the property raise the notification. The same holds for the other
        /// flags below.
        /// </summary>
        public bool IsLoading
        {
            get { return (bool)GetValue(IsLoadingProperty); }
            set { SetValue(IsLoadingProperty, value); OnPropertyChanged("IsLoading"); }
        }

        /// <summary>
        /// The dependency property behind this wrapper is registered under the name
        /// IsBottomLoading, while the change notification is raised as IsBottomLoad. A binding must
        /// use whichever name its consumer listens through.
        /// </summary>
        public bool IsBottomLoad
        {
            get { return (bool)GetValue(IsBottomLoadProperty); }
            set { SetValue(IsBottomLoadProperty, value); OnPropertyChanged("IsBottomLoad"); }
        }

        public bool IsLoadFailed
        {
            get { return (bool)GetValue(IsLoadFailedProperty); }
            set { SetValue(IsLoadFailedProperty, value); OnPropertyChanged("IsLoadFailed"); }
        }

        public bool IsLoadNoMore
        {
            get { return (bool)GetValue(IsLoadNoMoreProperty); }
            set { SetValue(IsLoadNoMoreProperty, value); OnPropertyChanged("IsLoadNoMore"); }
        }
        /// <summary>
        /// Load, LoadNoMore and LoadFailed each collapse it, and no code in this control sets it to
        /// visible.
        /// </summary>
        public Visibility ReloadVisibility
        {
            get { return (Visibility)GetValue(ReloadVisibilityProperty); }
            set { SetValue(ReloadVisibilityProperty, value); OnPropertyChanged("ReloadVisibility"); }
        }
        /// <summary>
        /// Holds the status line of the list. Load resets it to List_Loading, and LoadNoMore or
        /// LoadFailed replace it with their own resource text.
        /// </summary>
        public string TipText
        {
            get { return (string)GetValue(TipTextProperty); }
            set { SetValue(TipTextProperty, value); }
        }
        /// <summary>
        /// The default of Both lets touch panning move the list horizontally and vertically.
        /// </summary>
        public PanningMode SVPanningMode
        {
            get { return (PanningMode)GetValue(SVPanningModeProperty); }
            set { SetValue(SVPanningModeProperty, value);}
        }
        #endregion
        #region 依赖属性
        /// <summary>
        /// Re-raised from the inner ScrollViewer's ScrollChanged with that viewer as Source. The
        /// offsets and extents in ScrollChangedEventArgs are not copied, so host handlers must read
        /// them from the source element.
        /// </summary>
        public static readonly RoutedEvent scrollChangedEvent = EventManager.RegisterRoutedEvent("UC_ImgListScrollViewer_ScrollChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(VirtualizingWrapImgListUserControl));
        public event RoutedEventHandler UC_ImgListScrollViewer_ScrollChanged
        {
            add { AddHandler(scrollChangedEvent, value); }
            remove { RemoveHandler(scrollChangedEvent, value); }
        }
        /// <summary>
        /// Plain RoutedEventArgs cannot carry the wheel delta.
        /// imgListScrollViewer_PreviewMouseWheel therefore stores the delta in the sender's Tag
        /// before it raises this event with the sender as Source.
        /// </summary>
        public static readonly RoutedEvent previewMouseWheelEvent = EventManager.RegisterRoutedEvent("UC_ImgListScrollViewer_PreviewMouseWheel", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(VirtualizingWrapImgListUserControl));
        public event RoutedEventHandler UC_ImgListScrollViewer_PreviewMouseWheel
        {
            add { AddHandler(previewMouseWheelEvent, value); }
            remove { RemoveHandler(previewMouseWheelEvent, value); }
        }
        /// <summary>
        /// Raised after the source-kind list changes selection. The list is then disabled for half
        /// a second.
        /// </summary>
        public static readonly RoutedEvent sourceKindListViewSelectionChangedEvent = EventManager.RegisterRoutedEvent("UC_SourceKindListViewSelectionChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(VirtualizingWrapImgListUserControl));
        public event RoutedEventHandler UC_SourceKindListViewSelectionChanged
        {
            add { AddHandler(sourceKindListViewSelectionChangedEvent, value); }
            remove { RemoveHandler(sourceKindListViewSelectionChangedEvent, value); }
        }
        public static readonly RoutedEvent imgListItemGridMouseRightButtonUpEvent = EventManager.RegisterRoutedEvent("UC_ImgListItemGridMouseRightButtonUp", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(VirtualizingWrapImgListUserControl));
        public event RoutedEventHandler UC_ImgListItemGridMouseRightButtonUp
        {
            add { AddHandler(imgListItemGridMouseRightButtonUpEvent, value); }
            remove { RemoveHandler(imgListItemGridMouseRightButtonUpEvent, value); }
        }
        /// <summary>
        /// Raised by the refresh button right after its rotate storyboard starts.
        /// </summary>
        public static readonly RoutedEvent refreshButtonClickEvent = EventManager.RegisterRoutedEvent("UC_RefreshButtonClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(VirtualizingWrapImgListUserControl));
        public event RoutedEventHandler UC_RefreshButtonClick
        {
            add { AddHandler(refreshButtonClickEvent, value); }
            remove { RemoveHandler(refreshButtonClickEvent, value); }
        }
        /// <summary>
        /// The Source of this event is the shared soGouSearchKindModel, not a UI element. Handlers
        /// cast e.Source to SoGouSearchKindModel to read the current size, kind and colour filter.
        /// </summary>
        public static readonly RoutedEvent sogouKindChangeEvent = EventManager.RegisterRoutedEvent("UC_SogouKindChangeEvent", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(VirtualizingWrapImgListUserControl));
        public event RoutedEventHandler UC_SogouKindChangeEvent
        {
            add { AddHandler(sogouKindChangeEvent, value); }
            remove { RemoveHandler(sogouKindChangeEvent, value); }
        }
        public static readonly DependencyProperty ImgListUserControlProperty  = DependencyProperty.Register("ListItemsSource", typeof(IEnumerable), typeof(VirtualizingWrapImgListUserControl), new PropertyMetadata(""));
        /// <summary>
        /// The default is written as (double)1 because PropertyMetadata requires a default of
        /// exactly the property type. A boxed int here would make registration throw.
        /// </summary>
        public static readonly DependencyProperty ImgRatioUserControlProperty = DependencyProperty.Register("ImgRatio", typeof(double), typeof(VirtualizingWrapImgListUserControl), new PropertyMetadata((double)1));
        public static readonly DependencyProperty FrameSourceProperty = DependencyProperty.Register("FrameSource", typeof(string), typeof(VirtualizingWrapImgListUserControl), new PropertyMetadata(""));
        public static readonly DependencyProperty ChooseOrderButtonVisibilityProperty = DependencyProperty.Register("ChooseOrderButtonVisibility", typeof(Visibility), typeof(VirtualizingWrapImgListUserControl), new PropertyMetadata(Visibility.Collapsed));
        public static readonly DependencyProperty MultiSelectButtonVisibilityProperty = DependencyProperty.Register("MultiSelectButtonVisibility", typeof(Visibility), typeof(VirtualizingWrapImgListUserControl), new PropertyMetadata(Visibility.Collapsed));
        public static readonly DependencyProperty RefreshButtonVisibilityProperty = DependencyProperty.Register("RefreshButtonVisibility", typeof(Visibility), typeof(VirtualizingWrapImgListUserControl), new PropertyMetadata(Visibility.Collapsed));
        public static readonly DependencyProperty ImgListVisibilityProperty = DependencyProperty.Register("ImgListVisibility", typeof(Visibility), typeof(VirtualizingWrapImgListUserControl), new PropertyMetadata(Visibility.Visible));
        /// <summary>
        /// The default is read from Application.Current.Resources when this type is first
        /// initialized. The application and its sourceTextKindListViewStyle resource must therefore
        /// exist by then, and a missing key leaves the default null.
        /// </summary>
        public static readonly DependencyProperty SourceTextKindListViewStyleProperty = DependencyProperty.Register("SourceTextKindListViewStyle", typeof(Style), typeof(VirtualizingWrapImgListUserControl), new PropertyMetadata(Application.Current.Resources["sourceTextKindListViewStyle"]));
        /// <summary>
        /// Defaults to true, so a new control shows the loading state until the host calls LoadEnd.
        /// </summary>
        public static readonly DependencyProperty IsLoadingProperty = DependencyProperty.Register("IsLoading", typeof(bool), typeof(VirtualizingWrapImgListUserControl), new PropertyMetadata(true));
        public static readonly DependencyProperty IsBottomLoadProperty = DependencyProperty.Register("IsBottomLoading", typeof(bool), typeof(VirtualizingWrapImgListUserControl), new PropertyMetadata(false));
        public static readonly DependencyProperty IsLoadFailedProperty = DependencyProperty.Register("IsLoadFailed", typeof(bool), typeof(VirtualizingWrapImgListUserControl), new PropertyMetadata(false));
        public static readonly DependencyProperty IsLoadNoMoreProperty = DependencyProperty.Register("IsLoadNoMore", typeof(bool), typeof(VirtualizingWrapImgListUserControl), new PropertyMetadata(false));
        public static readonly DependencyProperty ReloadVisibilityProperty = DependencyProperty.Register("ReloadVisibility", typeof(Visibility), typeof(VirtualizingWrapImgListUserControl), new PropertyMetadata(Visibility.Collapsed));
        /// <summary>
        /// The default tip is looked up only once, during type initialization. Instances get a
        /// fresh lookup only when Load assigns TipText.
        /// </summary>
        public static readonly DependencyProperty TipTextProperty = DependencyProperty.Register("TipText", typeof(string), typeof(VirtualizingWrapImgListUserControl), new PropertyMetadata(Utils.GetResource("List_Loading")));

        public static readonly DependencyProperty SVPanningModeProperty = DependencyProperty.Register("SVPanningMode", typeof(PanningMode), typeof(VirtualizingWrapImgListUserControl), new PropertyMetadata(PanningMode.Both));

        #endregion
        /// <summary>
        /// Raised, in addition to the dependency-property change, only by the setters of IsLoading,
        /// IsBottomLoad, IsLoadFailed, IsLoadNoMore and ReloadVisibility.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Each control instance owns these DAO objects. The static calls on DBImageCollectDao and
        /// DBNewDownloadDao further down do not go through them.
        /// </summary>
        DBCollectTagDao dBCollectTagDao = new DBCollectTagDao();
        DBDownloadDao dbDownloadDao =  new DBDownloadDao();
        DBNewDownloadDao dbNewDownloadDao = new DBNewDownloadDao();
        SimpleEventBus eventBus = SimpleEventBus.GetDefaultEventBus();
        /// <summary>
        /// Static, so every instance of the control shares it. Each batch handler overwrites it
        /// with the Isselect items of its own ListItemsSource before iterating, so its contents are
        /// whatever the latest rebuild by any instance produced.
        /// </summary>
        private static ObservableCollection<SearchResultListViewModel> multiSelectList = new ObservableCollection<SearchResultListViewModel>();

        /// <summary>
        /// Set through SetImageListCallback. GetAdjacentImage calls it without a null check, so it
        /// must be set before neighbours are requested.
        /// </summary>
        ImageListCallback imageListCallback;
        /// <summary>
        /// Shared by the size, kind and colour handlers. Each handler edits only its own fields, so
        /// earlier choices carry over into every later filter event.
        /// </summary>
        SoGouSearchKindModel soGouSearchKindModel = new SoGouSearchKindModel();
        /// <summary>
        /// Points at the CustomSizeDialog most recently opened by SizeRadioButton_Checked, which
        /// reads the chosen width and height back through it.
        /// </summary>
        SoGouSizeCallback soGouSizeCallback;

        /// <summary>
        /// These are looked up in the constructor with as. A storyboard missing from the control's
        /// resources leaves its field null, and Begin on that field then throws.
        /// </summary>
        Storyboard RefreshButtonRotateStoryboard;
        Storyboard OperateButtonEnableStoryboard;
        Storyboard ChooseOrderButtonRotateStoryboard;
        /// <summary>
        /// Receives the previous and next items found by GetAdjacentImage.
        /// </summary>
        public interface ImageListCallback
        {
            void UpdateAdjacentImage(AdjacentImageEvent adjacentImageEvent);
        }

        /// <summary>
        /// Lets the custom size dialog hand back its SoGouSearchKindModel after ShowDialog returns
        /// true.
        /// </summary>
        public interface SoGouSizeCallback
        {
            SoGouSearchKindModel GetSoGouSize();
        }
        public VirtualizingWrapImgListUserControl()
        {
            InitializeComponent();
            // InitializeComponent must run first, because the storyboards are declared in the XAML
            // resources that it loads.
            RefreshButtonRotateStoryboard = this.FindResource("RefreshButtonRotateStoryboard") as Storyboard;
            OperateButtonEnableStoryboard = this.FindResource("OperateButtonEnableStoryboard") as Storyboard;
            ChooseOrderButtonRotateStoryboard = this.FindResource("ChooseOrderButtonRotateStoryboard") as Storyboard;

            IsLoading = true;
            // Subscribes this instance to the process-wide default bus that the handlers below
            // also post to.
            eventBus.Register(this);
        }

        /// <summary>
        /// Puts the control into the loading state before the host fetches a page. It clears the
        /// failed and no-more flags, turns on both loading indicators and restores the loading tip.
        /// </summary>
        public void Load()
        {
            IsLoadNoMore = false;
            IsLoadFailed = false;
            IsLoading = true;
            IsBottomLoad = true;
            ReloadVisibility = Visibility.Collapsed;
            TipText = Utils.GetResource("List_Loading");
        }

        /// <summary>
        /// Turns off only the two loading indicators. IsLoadNoMore, IsLoadFailed and TipText keep
        /// whatever LoadNoMore or LoadFailed set.
        /// </summary>
        public void LoadEnd()
        {
            IsBottomLoad = false;
            IsLoading = false;
        }

        /// <summary>
        /// Marks the end of the data and picks the tip from the item count. An empty list gives
        /// Data_Empty, and a list of, say, 40 items gives List_No_More.
        /// </summary>
        public void LoadNoMore()
        {
            IsLoadNoMore = true;
            IsLoadFailed = false;
            // If ListItemsSource is not the expected collection, the cast gives null and reading
            // Count throws. The empty catch then leaves the previous TipText in place, while both
            // flags and ReloadVisibility are still updated.
            try
            {
                if ((ListItemsSource as ObservableCollection<SearchResultListViewModel>).Count == 0)
                {
                    TipText = Utils.GetResource("Data_Empty");
                }
                else
                {
                    TipText = Utils.GetResource("List_No_More");
                }
            }
            catch (Exception)
            {

            }
            ReloadVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Marks a failed page load with the no-network tip. Reload stays collapsed, so only
        /// another call to Load clears the failure state.
        /// </summary>
        public void LoadFailed()
        {
            IsLoadNoMore = false;
            IsLoadFailed = true;
            TipText = Utils.GetResource("List_Load_No_Network");
            ReloadVisibility = Visibility.Collapsed;
        }

        private void imgListScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Only the sender travels with the new event. The scroll data stays on the
            // ScrollViewer itself.
            RoutedEventArgs routedEventArgs = new RoutedEventArgs(scrollChangedEvent, sender);
            RaiseEvent(routedEventArgs);
        }

        /// <summary>
        /// Assumes the handler is attached to an ItemsControl. The delta, for example 120 or -120
        /// for one notch of a standard wheel, is left in its Tag for the host to read back from
        /// e.Source.
        /// </summary>
        private void imgListScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            (sender as ItemsControl).Tag = e.Delta;
            RoutedEventArgs routedEventArgs = new RoutedEventArgs(previewMouseWheelEvent, sender);
            RaiseEvent(routedEventArgs);
        }
        /// <summary>
        /// Pairs a left press on an item with the release that follows. The press sets the flag,
        /// and the release acts only while it is set and then clears it. A release whose press
        /// began outside any item, after a completed click, does nothing.
        /// </summary>
        private bool isMouseDown = false;
        /// <summary>
        /// 点击图片查看详情
        /// 包括图片、动图、视频、壁纸
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgListItemGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            isMouseDown = true;
        }

        /// <summary>
        /// 点击图片查看详情
        /// 包括图片、动图、视频、壁纸
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgListItemGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if(!isMouseDown)
            {
                return;
            }
            // The item template keeps img_id in the SimplePanel's Tag. First throws when no item
            // has that id, and with duplicate ids the earliest match wins. The other handlers
            // below use the same lookup.
            string img_id = (sender as SimplePanel).Tag.ToString();
            var searchItem = (from v in (ListItemsSource as ObservableCollection<SearchResultListViewModel>)
                              where v.img_id == img_id
                              select v).ToList().First();
            //如果是视频，就打开链接
            if (!searchItem.Isimage && !searchItem.IsLive && !searchItem.IsDownload)
            {
                // Items that are neither pictures, live wallpapers nor downloads are treated as
                // videos. The link opens only when real_photo_path parses as an absolute http or
                // https URI; otherwise the click does nothing.
                Uri videoUri;
                if (Uri.TryCreate(searchItem.real_photo_path, UriKind.Absolute, out videoUri)
                    && (videoUri.Scheme == Uri.UriSchemeHttp || videoUri.Scheme == Uri.UriSchemeHttps))
                {
                    // AbsoluteUri is the normalized form of the parsed URI, so the string handed
                    // on is the validated one rather than the raw path.
                    System.Diagnostics.Process.Start(videoUri.AbsoluteUri);
                }
            }
            else
            {
                //打开预览窗口
                if (searchItem.IsLive)
                {
                    // Live wallpapers go to their own preview through the bus, wrapped in a new
                    // LiveWallpaperListViewModel.
                    eventBus.Post(new PreviewLiveWallpaperEvent() { liveWallpaperListViewModel = new LiveWallpaperListViewModel(searchItem) });
                }
                else
                {
                    // Other items post the whole current list together with the clicked id, tagged
                    // "ImageList", so the detail view receives the neighbours as well as the
                    // picture.
                    eventBus.Post(new ImageDetailEvent(ListItemsSource as ObservableCollection<SearchResultListViewModel>, "ImageList", img_id));

                }
            }
            isMouseDown = false;
        }

        private async void sourceKindListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Disables the source list, raises the event, then re-enables the list 500 ms later,
            // so selection changes are blocked during that window. The await resumes on the UI
            // thread, so setting IsEnabled afterwards touches the control from its own thread.
            sourceTextKindListView.IsEnabled = false;
            RoutedEventArgs routedEventArgs = new RoutedEventArgs(sourceKindListViewSelectionChangedEvent, sender);
            RaiseEvent(routedEventArgs);
            await System.Threading.Tasks.Task.Delay(500);
            sourceTextKindListView.IsEnabled = true;
        }

        private void refreshButton_Click(object sender, RoutedEventArgs e)
        {
            RefreshButtonRotateStoryboard.Begin();
            RoutedEventArgs routedEventArgs = new RoutedEventArgs(refreshButtonClickEvent, sender);
            RaiseEvent(routedEventArgs);
        }

        /// <summary>
        /// Expects the Image to sit in a SimplePanel whose first child is an
        /// ImageFailedUserControl. That placeholder is shown when the picture fails to load.
        /// </summary>
        private void imgImage_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
            (((sender as System.Windows.Controls.Image).Parent as SimplePanel).Children[0] as ImageFailedUserControl).Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Builds the right-click menu anew on each click: a collect submenu with one entry per
        /// non-deleted tag, plus a remove entry when the item is collected. Non-picture items get
        /// no menu. The Grid's own ContextMenu is reused after clearing, and it opens only after
        /// the database queries finish.
        /// </summary>
        private async void imgListItemGrid_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Same lookup as the left click, except that here the id sits on the Grid's Tag.
            string img_id = (sender as Grid).Tag.ToString();
            var searchItem = (from v in (ListItemsSource as ObservableCollection<SearchResultListViewModel>)
                              where v.img_id == img_id
                              select v).ToList().First();
            
            //如果不是图片，退出
            if(!searchItem.Isimage)
            {
                return;
            }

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
            var collect_tags = await dBCollectTagDao.QueryCollectTagNotDeleteListAsync();
            foreach (var collect_tag in collect_tags)
            {
                // Each tag entry carries the img_id in its Tag and the tag name in its Header, and
                // collectmenuItem_Click reads both back.
                MenuItem collect_menuItem = new MenuItem();
                collect_menuItem.Header = collect_tag.collect_tag;
                collect_menuItem.Tag = img_id;
                collect_menuItem.Click += collectmenuItem_Click;
                collectmenuItem.Items.Add(collect_menuItem);
            }
            (sender as Grid).ContextMenu.Items.Add(collectmenuItem);
            // A false in-memory flag is checked against the collection table by photo path, so an
            // item collected elsewhere still gets the remove entry. Only the flag of the first
            // stored row is used.
            if(!searchItem.iscollect)
            {
                //到数据库再查一遍，免得重复收藏
                var itemList = await DBImageCollectDao.QueryImageCollectListDBByPhotoPathAsync(searchItem.real_photo_path);
                if(itemList!=null && itemList.Count!=0)
                {
                    searchItem.iscollect = itemList[0].iscollect;
                }
            }
            if (searchItem.iscollect)
            {
                MenuItem removecollectmenuItem = new MenuItem();
                removecollectmenuItem.Header = Utils.GetResource("Remove_Collect");
                removecollectmenuItem.Tag = img_id;
                removecollectmenuItem.Click += removecollectmenuItem_Click;
                (sender as Grid).ContextMenu.Items.Add(removecollectmenuItem);
            }
            (sender as Grid).ContextMenu.IsOpen = true;
        }

        /// <summary>
        /// 收藏
        /// </summary>
        private void collectmenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Resolves the item from the menu entry's Tag and passes the entry's Header on as the
            // name of the tag to collect into.
            var searchItem = (from v in (ListItemsSource as ObservableCollection<SearchResultListViewModel>).ToList()
                              where v.img_id == (sender as MenuItem).Tag.ToString()
                              select v).ToList().First();
            CollectItem(searchItem, (sender as MenuItem).Header.ToString());
        }

        /// <summary>
        /// Upserts the tag by name to get its id, then marks the item as collected under that id
        /// and saves it. On the collection page, an item moved to a different tag is removed from
        /// the shown list, while collecting into its current tag keeps it. Because the method is
        /// async void, callers cannot observe its failures.
        /// </summary>
        private async void CollectItem(SearchResultListViewModel searchItem, string collect_tag)
        {
            int collect_tag_id = await dBCollectTagDao.UpdateOrInsertModelListDBAsync(new DBCollectTagModel()
            {
                collect_tag = collect_tag,
                isdelete = false
            });
            // The comparison uses the item's old collect_tag_id, so it must run before that id is
            // overwritten below.
            if (FrameSource == "MyCollectPage" && searchItem.collect_tag_id != collect_tag_id)
            {
                (ListItemsSource as ObservableCollection<SearchResultListViewModel>).Remove(searchItem);
            }
            searchItem.Iscollect = true;
            searchItem.collect_tag_id = collect_tag_id;
            // Saved through the _Old variant. The quick-collect button saves through
            // UpdateOrInsertImageCollectByPhotoPath instead.
            await searchItem.UpdateOrInsertImageCollectByPhotoPath_Old();
        }

        /// <summary>
        /// 取消收藏
        /// </summary>
        private void removecollectmenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Resolves the item the same way as collectmenuItem_Click.
            var searchItem = (from v in (ListItemsSource as ObservableCollection<SearchResultListViewModel>).ToList()
                              where v.img_id == (sender as MenuItem).Tag.ToString()
                              select v).ToList().First();
            RemoveCollectItem(searchItem);
        }

        /// <summary>
        /// Clears the flag, sets collect_tag_id to -1 and saves. On the collection page the item
        /// leaves the list only after the save has completed.
        /// </summary>
        private async void RemoveCollectItem(SearchResultListViewModel searchItem)
        {
            searchItem.Iscollect = false;
            searchItem.collect_tag_id = -1;
            await searchItem.UpdateOrInsertImageCollectByPhotoPath_Old();
            if (FrameSource == "MyCollectPage")
            {
                (ListItemsSource as ObservableCollection<SearchResultListViewModel>).Remove(searchItem);
            }
        }

        /// <summary>
        /// 选择排序方式（默认、依时间从晚到早）
        /// </summary>
        private void chooseOrderItemGrid_MouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            // The clicked Grid's Tag picks the order: "0" sorts ascending by img_msg and "1" sorts
            // descending by modify_time. Any other tag reorders nothing, but the button still
            // spins and the popup still closes.
            string tag = (e.OriginalSource as Grid).Tag.ToString();
            // The ScrollViewer is searched for in the visual tree and can be null before the
            // template is applied, hence the check. Scrolling to the top happens before the list
            // is replaced.
            var scrollViewer = Utils.FindVisualChild<System.Windows.Controls.ScrollViewer>(imgListControl);
            if (scrollViewer != null)
            {
                scrollViewer.ScrollToTop();
            }
            switch(tag)
            {
                case "0":
                    {
                        // A new collection replaces ListItemsSource instead of sorting in place,
                        // so anything still holding the old collection keeps the old order.
                        // OrderBy is stable: two items with equal img_msg keep their previous
                        // relative order.
                        ListItemsSource = new ObservableCollection<SearchResultListViewModel>((ListItemsSource as ObservableCollection<SearchResultListViewModel>).OrderBy(p => p.img_msg).ToList());
                        break;
                    }
                case "1":
                    {
                        // The item with the later modify_time comes first, and items with equal
                        // times keep their previous relative order.
                        ListItemsSource = new ObservableCollection<SearchResultListViewModel>((ListItemsSource as ObservableCollection<SearchResultListViewModel>).OrderByDescending(p => p.modify_time).ToList());
                        break;
                    }
            }
            ChooseOrderButtonRotateStoryboard.Begin();
            chooseOrderPopup.IsOpen = false;
        }

        /// <summary>
        /// 选择排序方式（默认、依时间从晚到早）
        /// </summary>
        private void chooseOrderButton_Click(object sender, RoutedEventArgs e)
        {
            // Only opens the popup. The choice is applied in
            // chooseOrderItemGrid_MouseLeftButtonUp.
            chooseOrderPopup.IsOpen = true;
        }

        /// <summary>
        /// 勾选多选框时
        /// 用btn的isEnable来绑定多选列表和整个列表
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // Rebuilds the shared selection from the Isselect flags of the current list.
            multiSelectList = new ObservableCollection<SearchResultListViewModel>((from v in (ListItemsSource as ObservableCollection<SearchResultListViewModel>)
                                                                                   where v.Isselect
                                                                                   select v).ToList());
            // Setting a fresh binding makes MultiOperateButtonEnableConverter run again on the
            // current list. The existing OneWay binding would not re-run, because toggling an
            // item's Isselect does not replace the ListItemsSource value it watches. FindAncestor
            // resolves to this control, which contains the button.
            operateButton.SetBinding(IsEnabledProperty, new System.Windows.Data.Binding()
            {
                Path = new PropertyPath("ListItemsSource"),
                Mode = System.Windows.Data.BindingMode.OneWay,
                Converter = new MultiOperateButtonEnableConverter(),
                RelativeSource = new System.Windows.Data.RelativeSource()
                {
                    Mode = System.Windows.Data.RelativeSourceMode.FindAncestor,
                    AncestorType = typeof(VirtualizingWrapImgListUserControl),
                }
            });
        }

        /// <summary>
        /// 操作多选列表
        /// 目前支持：多选收藏、删除收藏、多选下载
        /// </summary>
        private async void operateButton_Click(object sender, RoutedEventArgs e)
        {
            // Builds the batch menu anew on each click from the current tag list: Download first,
            // then the collect submenu, and on the collection page a remove entry. The button's
            // own ContextMenu is reused after clearing and opens after the tag query returns.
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
            var collect_tags = await dBCollectTagDao.QueryCollectTagNotDeleteListAsync();
            foreach (var collect_tag in collect_tags)
            {
                // Unlike the single-item menu, these entries carry no Tag.
                // multiCollectmenuItem_Click takes the tag name from the Header and the items from
                // their Isselect flags.
                MenuItem collect_menuItem = new MenuItem();
                collect_menuItem.Header = collect_tag.collect_tag;
                collect_menuItem.Click += multiCollectmenuItem_Click;
                collectmenuItemList.Items.Add(collect_menuItem);
            }

            MenuItem downloadmenuItem = new MenuItem();
            downloadmenuItem.Header = Utils.GetResource("Public_Download");
            downloadmenuItem.Click += multiDownloadmenuItem_Click; 

            (sender as Button).ContextMenu.Items.Add(downloadmenuItem);
            (sender as Button).ContextMenu.Items.Add(collectmenuItemList);

            if (FrameSource == "MyCollectPage")
            {
                MenuItem removecollectmenuItemList = new MenuItem();
                removecollectmenuItemList.Header = Utils.GetResource("Remove_Collect");
                removecollectmenuItemList.Click += multiRemovecollectmenuItem_Click;
                (sender as Button).ContextMenu.Items.Add(removecollectmenuItemList);
            }
            (sender as Button).ContextMenu.IsOpen = true;
        }

        /// <summary>
        /// 多选列表取消收藏
        /// </summary>
        private void multiRemovecollectmenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Iterates the fresh copy rather than ListItemsSource, because on the collection page
            // RemoveCollectItem removes items from ListItemsSource. Each call is async void, so
            // the saves run concurrently and this method returns before they finish.
            multiSelectList = new ObservableCollection<SearchResultListViewModel>((from v in (ListItemsSource as ObservableCollection<SearchResultListViewModel>)
                                                                                   where v.Isselect
                                                                                   select v).ToList());
            foreach (var searchItem in multiSelectList)
            {
                RemoveCollectItem(searchItem);
            }
        }

        /// <summary>
        /// 添加到收藏列表
        /// </summary>
        private void multiCollectmenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Each CollectItem call upserts the tag under the same header name and saves its own
            // item independently.
            multiSelectList = new ObservableCollection<SearchResultListViewModel>((from v in (ListItemsSource as ObservableCollection<SearchResultListViewModel>)
                                                                                   where v.Isselect
                                                                                   select v).ToList());
            foreach (var searchItem in multiSelectList)
            {
                CollectItem(searchItem, (sender as MenuItem).Header.ToString());
            }
        }

        /// <summary>
        /// 多选列表下载
        /// </summary>
        private void multiDownloadmenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Downloads every selected item into one folder picked in a WinForms folder dialog,
            // preset to DefaultDownloadLocation; cancelling downloads nothing. Unlike the hover
            // download, this path neither updates LastDownloadLocation nor writes
            // DBNewDownloadModel records.
            multiSelectList = new ObservableCollection<SearchResultListViewModel>((from v in (ListItemsSource as ObservableCollection<SearchResultListViewModel>)
                                                                                   where v.Isselect
                                                                                   select v).ToList());
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            dialog.Description = Utils.GetResource("Setting_Download_Location");
            dialog.SelectedPath = SettingHelper.DefaultDownloadLocation;
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                foreach (var searchItem in multiSelectList)
                {
                    // Each file goes to the chosen folder, then a backslash, then the item's
                    // MD5FileName. Items with the same MD5FileName target the same path.
                    NetWork.DownloadFile(searchItem.real_photo_path, dialog.SelectedPath + "\\" + searchItem.MD5FileName, "ImageList");
                }
            }
        }

        /// <summary>
        /// 取消多选
        /// 重新绑定
        /// </summary>
        private void multiSelectCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // When the multi-select box is unchecked, Isselect is cleared on every selected item.
            // The binding is then rebuilt so the converter re-evaluates the button with nothing
            // selected.
            multiSelectList = new ObservableCollection<SearchResultListViewModel>((from v in (ListItemsSource as ObservableCollection<SearchResultListViewModel>)
                                                                                   where v.Isselect
                                                                                   select v).ToList());
            foreach (var item in multiSelectList)
            {
                item.Isselect = false;
            }
            operateButton.SetBinding(IsEnabledProperty, new System.Windows.Data.Binding()
            {
                Path = new PropertyPath("ListItemsSource"),
                Mode = System.Windows.Data.BindingMode.OneWay,
                Converter = new MultiOperateButtonEnableConverter(),
                RelativeSource = new System.Windows.Data.RelativeSource()
                {
                    Mode = System.Windows.Data.RelativeSourceMode.FindAncestor,
                    AncestorType = typeof(VirtualizingWrapImgListUserControl),
                }
            });
        }

        public void SetImageListCallback(ImageListCallback imageListCallback)
        {
            this.imageListCallback = imageListCallback;
        }

        public void SetSoGouSizeCallback(SoGouSizeCallback soGouSizeCallback)
        {
            this.soGouSizeCallback = soGouSizeCallback;
        }

        /// <summary>
        /// Locates the item by real_photo_path and reports its neighbours, using null past either
        /// end. First throws if the path is absent, and with duplicate paths the earliest match
        /// wins. For example, with three items and the match at index 2, previous is the item at
        /// index 1 and next is null; with a single item, both are null.
        /// </summary>
        public void GetAdjacentImage(SearchResultListViewModel image)
        {
            int currentIndex = (ListItemsSource as ObservableCollection<SearchResultListViewModel>).IndexOf((from v in (ListItemsSource as ObservableCollection<SearchResultListViewModel>)
                                                                                                             where v.real_photo_path == image.real_photo_path
                                                                                                             select v).First());
            imageListCallback.UpdateAdjacentImage(new AdjacentImageEvent()
            {
                previous_Image = currentIndex <= 0 ? null : (ListItemsSource as ObservableCollection<SearchResultListViewModel>)[currentIndex - 1],
                next_Image = currentIndex >= (ListItemsSource as ObservableCollection<SearchResultListViewModel>).Count() - 1 ? null : (ListItemsSource as ObservableCollection<SearchResultListViewModel>)[currentIndex + 1],
            });
        }

        /// <summary>
        /// Plays the enable animation only when the button becomes enabled. Disabling it plays
        /// nothing.
        /// </summary>
        private void operateButton_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((sender as Button).IsEnabled)
            {
                OperateButtonEnableStoryboard.Begin();
            }
        }

        /// <summary>
        /// Reads img_id from the parent panel's Tag. For pictures not marked as collected, it first
        /// checks the collection table by photo path so that Iscollect matches the stored row. The
        /// overlay, the third child of the hovered panel, becomes visible once that query returns.
        /// </summary>
        private async void Grid_MouseEnter(object sender, MouseEventArgs e)
        {
            string img_id = ((sender as SimplePanel).Parent as SimplePanel).Tag.ToString();
            var searchItem = (from v in (ListItemsSource as ObservableCollection<SearchResultListViewModel>).ToList()
                              where v.img_id == img_id
                              select v).ToList().First();
            if(!searchItem.IsLive && !searchItem.Iscollect)
            {
                //到数据库再查一遍，免得重复收藏
                var itemList = await DBImageCollectDao.QueryImageCollectListDBByPhotoPathAsync(searchItem.real_photo_path);
                if (itemList != null && itemList.Count != 0)
                {
                    searchItem.Iscollect = itemList[0].iscollect;
                }
            }

            (sender as SimplePanel).Children[2].Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Hides the same third child that Grid_MouseEnter shows.
        /// </summary>
        private void Grid_MouseLeave(object sender, MouseEventArgs e)
        {
            (sender as SimplePanel).Children[2].Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The button sits either directly in a StackPanel that carries the img_id, or in a
        /// SimplePanel whose first child is that StackPanel. Both layouts resolve to the same Tag.
        /// </summary>
        private void imgHoverCollectButton_Click(object sender, RoutedEventArgs e)
        {
            string img_id = string.Empty;
            if (!((sender as Button).Parent is StackPanel))
            {
                img_id = ((((sender as Button).Parent) as SimplePanel).Children[0] as StackPanel).Tag.ToString();
            }
            else
            {
                img_id = ((sender as Button).Parent as StackPanel).Tag.ToString();
            }
            var searchItem = (from v in (ListItemsSource as ObservableCollection<SearchResultListViewModel>).ToList()
                              where v.img_id == img_id
                              select v).ToList().First();
            // Opens the collect dialog modally over the main window. Iscollect becomes the dialog
            // result, so closing the dialog without confirming sets it to false.
            AddCollectWindow addCollectWindow = new AddCollectWindow(searchItem, true);
            addCollectWindow.Owner = App._MainWindow;
            searchItem.Iscollect = addCollectWindow.ShowDialog().Value;
        }

        /// <summary>
        /// Uses the tag stored as QuickCollectId when that tag still exists and is not deleted, and
        /// saves without showing any dialog. Otherwise it falls back to the same collect dialog as
        /// the full collect button.
        /// </summary>
        private async void imgHoverQuickCollectButton_Click(object sender, RoutedEventArgs e)
        {
            int collect_tag_id = SettingHelper.QuickCollectId;
            var collectTag = await dBCollectTagDao.QueryCollectTagByIdAsync(collect_tag_id);

            string img_id = ((sender as Button).Parent as StackPanel).Tag.ToString();
            var searchItem = (from v in (ListItemsSource as ObservableCollection<SearchResultListViewModel>).ToList()
                              where v.img_id == img_id
                              select v).ToList().First();
            if (collectTag != null && !collectTag.isdelete)
            {
                searchItem.collect_tag_id = collect_tag_id;
                searchItem.Iscollect = true;
                await searchItem.UpdateOrInsertImageCollectByPhotoPath();
            }
            else
            {
                AddCollectWindow addCollectWindow = new AddCollectWindow(searchItem, true);
                addCollectWindow.Owner = App._MainWindow;
                searchItem.Iscollect = addCollectWindow.ShowDialog().Value;
            }
        }

        /// <summary>
        /// When download-to-default is on and that folder exists, the picture goes there without a
        /// dialog and LastDownloadLocation is set to that folder. Otherwise a folder dialog opens
        /// at LastDownloadLocation, and on OK the chosen folder becomes the new
        /// LastDownloadLocation. Cancelling downloads nothing.
        /// </summary>
        private void imgHoverDownloadButton_Click(object sender, RoutedEventArgs e)
        {
            string img_id = ((sender as Button).Parent as StackPanel).Tag.ToString();
            var searchItem = (from v in (ListItemsSource as ObservableCollection<SearchResultListViewModel>).ToList()
                              where v.img_id == img_id
                              select v).ToList().First();
            if (SettingHelper.IsDownload2Default && System.IO.Directory.Exists(SettingHelper.DefaultDownloadLocation))
            {
                SettingHelper.LastDownloadLocation = SettingHelper.DefaultDownloadLocation;
                searchItem.Ischange = true;
                NetWork.DownloadFile(searchItem.real_photo_path, SettingHelper.DefaultDownloadLocation + "\\" + searchItem.MD5FileName, "ImageList");
                // The download record is written without awaiting, so it runs alongside the
                // download itself. download_path repeats the target path; for example, a folder
                // D:\Pictures gives D:\Pictures\ followed by MD5FileName.
                dbNewDownloadDao.UpdateOrInsertModelListDBAsync(new DBNewDownloadModel(searchItem)
                {
                    download_path = SettingHelper.DefaultDownloadLocation + "\\" + searchItem.MD5FileName,
                });
            }
            else
            {
                System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
                dialog.Description = Utils.GetResource("Setting_Download_Location");
                dialog.SelectedPath = SettingHelper.LastDownloadLocation;
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    SettingHelper.LastDownloadLocation = dialog.SelectedPath;
                    searchItem.Ischange = true;
                    NetWork.DownloadFile(searchItem.real_photo_path, dialog.SelectedPath + "\\" + searchItem.MD5FileName, "ImageList");
                    dbNewDownloadDao.UpdateOrInsertModelListDBAsync(new DBNewDownloadModel(searchItem)
                    {
                        download_path = dialog.SelectedPath + "\\" + searchItem.MD5FileName,
                    });
                }
            }
        }

        /// <summary>
        /// Tries three targets in order: LastDownloadLocation if it exists, then
        /// DefaultDownloadLocation if download-to-default is on and that folder exists, and finally
        /// a folder dialog. Only the default-folder branch sets Ischange, and the first branch
        /// leaves LastDownloadLocation unchanged.
        /// </summary>
        private void imgHoverQuickDownloadButton_Click(object sender, RoutedEventArgs e)
        {
            string img_id = ((sender as Button).Parent as StackPanel).Tag.ToString();
            var searchItem = (from v in (ListItemsSource as ObservableCollection<SearchResultListViewModel>).ToList()
                              where v.img_id == img_id
                              select v).ToList().First();
            if (System.IO.Directory.Exists(SettingHelper.LastDownloadLocation))
            {
                NetWork.DownloadFile(searchItem.real_photo_path, SettingHelper.LastDownloadLocation + "\\" + searchItem.MD5FileName, "ImageList");
                dbNewDownloadDao.UpdateOrInsertModelListDBAsync(new DBNewDownloadModel(searchItem)
                {
                    download_path = SettingHelper.LastDownloadLocation + "\\" + searchItem.MD5FileName,
                });
            }
            else
            {
                if (SettingHelper.IsDownload2Default && System.IO.Directory.Exists(SettingHelper.DefaultDownloadLocation))
                {
                    SettingHelper.LastDownloadLocation = SettingHelper.DefaultDownloadLocation;
                    searchItem.Ischange = true;
                    NetWork.DownloadFile(searchItem.real_photo_path, SettingHelper.DefaultDownloadLocation + "\\" + searchItem.MD5FileName, "ImageList");
                    dbNewDownloadDao.UpdateOrInsertModelListDBAsync(new DBNewDownloadModel(searchItem)
                    {
                        download_path = SettingHelper.DefaultDownloadLocation + "\\" + searchItem.MD5FileName,
                    });
                }
                else
                {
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
        }

        private void imgImage_Loaded(object sender, RoutedEventArgs e)
        {
        }

        #region 搜索种类过滤
        /// <summary>
        /// 搜狗图片，点击SoGou按钮
        /// </summary>
        private void sogouKindButton_Click(object sender, RoutedEventArgs e)
        {
            ((sender as Button).Tag as Popup).IsOpen = true;
        }

        /// <summary>
        /// 搜狗，切换图片尺寸
        /// "0", "1", "2", "3", "4" 全部、大、小、自定义最小、自定义
        /// </summary>
        private void SizeRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            // Closes the size popup before any dialog opens.
            kindSizePopup.IsOpen = false;
            string Tag = (sender as RadioButton).Tag.ToString();
            switch (Tag)
            {
                case "0":
                    // Tags "0", "1" and "2" set a preset dm and zero the custom width and height.
                    // They copy the radio button's content to allSizeButton when it has any.
                    soGouSearchKindModel.dm = 0;
                    soGouSearchKindModel.cwidth = 0;
                    soGouSearchKindModel.cheight = 0;
                    if ((sender as RadioButton).Content != null)
                    {
                        allSizeButton.Content = (sender as RadioButton).Content;
                    }
                    break;
                case "1":
                    soGouSearchKindModel.dm = 11;
                    soGouSearchKindModel.cwidth = 0;
                    soGouSearchKindModel.cheight = 0;
                    if ((sender as RadioButton).Content != null)
                    {
                        allSizeButton.Content = (sender as RadioButton).Content;
                    }
                    break;
                case "2":
                    soGouSearchKindModel.dm = 3;
                    soGouSearchKindModel.cwidth = 0;
                    soGouSearchKindModel.cheight = 0;
                    if ((sender as RadioButton).Content != null)
                    {
                        allSizeButton.Content = (sender as RadioButton).Content;
                    }
                    break;
                case "3":
                    // Tags "3" and "4" open a CustomSizeDialog seeded with the current custom size
                    // and register it as soGouSizeCallback. Confirming copies its width and
                    // height, sets dm to 11 for "3" or to 4 for "4", and formats the button label
                    // from the two values.
                    CustomSizeDialog customMiniSizeDialog = new CustomSizeDialog(Utils.GetResource("Custom_Mini_Size"), "mini", soGouSearchKindModel.cwidth, soGouSearchKindModel.cheight);
                    customMiniSizeDialog.Owner = App._MainWindow;
                    SetSoGouSizeCallback(customMiniSizeDialog);
                    if (customMiniSizeDialog.ShowDialog() == true)
                    {
                        // This local variable shadows the field for the rest of the case, so the
                        // field is reached through this.
                        var soGouSearchKindModel = soGouSizeCallback.GetSoGouSize();
                        this.soGouSearchKindModel.dm = 11;
                        this.soGouSearchKindModel.cwidth = soGouSearchKindModel.cwidth;
                        this.soGouSearchKindModel.cheight = soGouSearchKindModel.cheight;
                        allSizeButton.Content = string.Format(Utils.GetResource("Custom_Mini_Size_Title"), this.soGouSearchKindModel.cwidth, this.soGouSearchKindModel.cheight);
                    }
                    else
                    {
                        // Cancelling returns before the event is raised, leaving the model and the
                        // label as they were.
                        return;
                    }
                    break;
                case "4":
                    CustomSizeDialog customSizeDialog = new CustomSizeDialog(Utils.GetResource("Custom_Size"), "", soGouSearchKindModel.cwidth, soGouSearchKindModel.cheight);
                    customSizeDialog.Owner = App._MainWindow;
                    SetSoGouSizeCallback(customSizeDialog);
                    if (customSizeDialog.ShowDialog() == true)
                    {
                        var soGouSearchKindModel = soGouSizeCallback.GetSoGouSize();
                        this.soGouSearchKindModel.dm = 4;
                        this.soGouSearchKindModel.cwidth = soGouSearchKindModel.cwidth;
                        this.soGouSearchKindModel.cheight = soGouSearchKindModel.cheight;
                        allSizeButton.Content = string.Format(Utils.GetResource("Custom_Size_Title"), this.soGouSearchKindModel.cwidth, this.soGouSearchKindModel.cheight);
                    }
                    else
                    {
                        return;
                    }
                    break;
            }

            // Raised on every path except a cancelled dialog, including an unknown tag that
            // changed nothing. The same model instance is sent each time, so a handler that keeps
            // it sees later edits.
            RoutedEventArgs routedEventArgs = new RoutedEventArgs(sogouKindChangeEvent, soGouSearchKindModel);
            RaiseEvent(routedEventArgs);
        }

        /// <summary>
        /// 搜狗，切换图片种类
        /// </summary>
        private void KindRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            // Closes the kind popup and updates the label before the switch. An unknown tag
            // therefore still relabels the button and raises the event with the model unchanged.
            kindKindPopup.IsOpen = false;
            if ((sender as RadioButton).Content != null)
            {
                allKindButton.Content = (sender as RadioButton).Content;
            }
            switch ((sender as RadioButton).Tag.ToString())
            {
                // Tags "0" to "2" set mode to 1, 8 or 9 with st 0, and tag "3" sets mode 0 with st
                // 1.
                case "0":
                    soGouSearchKindModel.mode = 1;
                    soGouSearchKindModel.st = 0;
                    break;
                case "1":
                    soGouSearchKindModel.mode = 8;
                    soGouSearchKindModel.st = 0;
                    break;
                case "2":
                    soGouSearchKindModel.mode = 9;
                    soGouSearchKindModel.st = 0;
                    break;
                case "3":
                    soGouSearchKindModel.mode = 0;
                    soGouSearchKindModel.st = 1;
                    break;
            }
            RoutedEventArgs routedEventArgs = new RoutedEventArgs(sogouKindChangeEvent, soGouSearchKindModel);
            RaiseEvent(routedEventArgs);
        }

        /// <summary>
        /// 搜狗，切换颜色种类
        /// </summary>
        private void kindColorPopupListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Applies the selected colour entry's mood and shows its colorName. The selection must
            // be a SourceListColorKindViewModel; if the selection is cleared, SelectedItem is null
            // and reading mood throws.
            kindColorPopup.IsOpen = false;
            var sourceListModel = kindColorPopupListView.SelectedItem as SourceListColorKindViewModel;
            soGouSearchKindModel.mood = sourceListModel.mood;
            allColorButton.Content = sourceListModel.colorName;
            RoutedEventArgs routedEventArgs = new RoutedEventArgs(sogouKindChangeEvent, soGouSearchKindModel);
            RaiseEvent(routedEventArgs);
        }
        #endregion

        #region 右键菜单
        /// <summary>
        /// 设置桌面壁纸
        /// </summary>
        private async static void SetWallpaper(string tempFilePath)
        {
            // Any result other than 1 from SetDesktopWallpaper is reported through the tray icon's
            // balloon tip, requested with a 30000 ms timeout. Being async void, the method returns
            // to its caller before the wallpaper call completes.
            if (await DesktopWallpaperUtil.SetDesktopWallpaper(tempFilePath) != 1)
            {
                App._NotifyIcon.BalloonTipTitle = Utils.GetResource("Change_Wallpaper_Failed_Title");
                App._NotifyIcon.BalloonTipText = Utils.GetResource("Change_Wallpaper_Failed_Text");
                App._NotifyIcon.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
                App._NotifyIcon.ShowBalloonTip(30000);
            }
        }
        /// <summary>
        /// Written by DownloadTmpFile and read by Completed. Being static, they hold what the most
        /// recent DownloadTmpFile call from any instance stored.
        /// </summary>
        private static string tempFilePath = string.Empty;
        private static string downloadType = string.Empty;

        /// <summary>
        /// 下载临时文件
        /// 用于设置桌面壁纸、搜索相似图片、复制文件到剪贴板
        /// </summary>
        private void DownloadTmpFile(SearchResultListViewModel searchItem,string downloadtype = "tempfile")
        {
            // The temp path is FolderPath.Temp, a backslash and MD5FileName, so a given picture
            // always maps to the same temp file across calls and instances.
            tempFilePath = FolderPath.Temp + "\\" + searchItem.MD5FileName;
            downloadType = downloadtype;
            // A missing file starts a download tagged "ImageListMore_vir" and records it without
            // awaiting. This branch performs no action itself; Completed carries out the same
            // three actions when it is called.
            if (!System.IO.File.Exists(tempFilePath))
            {
                NetWork.DownloadFile(searchItem.real_photo_path, tempFilePath, "ImageListMore_vir");
                dbDownloadDao.UpdateOrInsertModelListDBAsync(new DBDownloadModel()
                {
                    download_path = tempFilePath,
                    img_msg = searchItem.img_msg,
                    img_id = searchItem.img_id
                });
            }
            else
            {
                // An existing file is used at once: "wallpaper" sets it as the desktop wallpaper,
                // "copy" puts it on the clipboard, and "searchbyimg" posts a search with the local
                // path under "searchByImage/sogou". Any other type does nothing.
                if (downloadType == "wallpaper")
                {
                    SetWallpaper(tempFilePath);
                }
                else if (downloadType == "copy")
                {
                    try
                    {
                        // IgnoreColorProfile skips any embedded colour profile when decoding. Any
                        // exception from loading the file or from the clipboard is swallowed, so a
                        // failed copy gives no feedback.
                        BitmapImage src = new BitmapImage();
                        src.BeginInit();
                        src.UriSource = new Uri(tempFilePath);
                        src.CacheOption = BitmapCacheOption.Default;
                        src.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                        src.EndInit();
                        Clipboard.SetImage(src);
                    }
                    catch (Exception ex)
                    {
                    }
                }
                else if (downloadType == "searchbyimg")
                {
                    SimpleEventBus.GetDefaultEventBus().Post(new SearchByImageEvent("searchByImage/sogou", tempFilePath));
                }
            }

        }

        /// <summary>
        /// Has the shape of an AsyncCompletedEventHandler and acts only on the static downloadType
        /// and tempFilePath; its sender and arguments are not read.
        /// </summary>
        public async static void Completed(object sender, AsyncCompletedEventArgs e)
        {
            if (downloadType == "wallpaper")
            {
                // The 100 ms wait before touching the file applies to the wallpaper and copy
                // paths. The search path posts immediately.
                await System.Threading.Tasks.Task.Delay(100);
                SetWallpaper(tempFilePath);
            }
            else if (downloadType == "copy")
            {
                try
                {
                    await System.Threading.Tasks.Task.Delay(100);
                    BitmapImage src = new BitmapImage();
                    src.BeginInit();
                    src.UriSource = new Uri(tempFilePath);
                    src.CacheOption = BitmapCacheOption.Default;
                    src.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                    src.EndInit();
                    Clipboard.SetImage(src);
                }
                catch (Exception ex)
                {
                }
            }
            else if (downloadType == "searchbyimg")
            {
                SimpleEventBus.GetDefaultEventBus().Post(new SearchByImageEvent("searchByImage/sogou", tempFilePath));
            }
        }

        /// <summary>
        /// 设置为壁纸
        /// </summary>
        private void setWallpaperButton_Click(object sender, RoutedEventArgs e)
        {
            // The popup is closed by walking five parents up from the button (StackPanel, Border,
            // StackPanel, Border, Popup), so this depends on that exact template nesting. The
            // other menu actions below use the same walk.
            string img_id = ((sender as Button).Parent as StackPanel).Tag.ToString();
            ((((((sender as Button).Parent as StackPanel).Parent as Border).Parent as StackPanel).Parent as Border).Parent as Popup).IsOpen = false;
            var searchItem = (from v in (ListItemsSource as ObservableCollection<SearchResultListViewModel>).ToList()
                              where v.img_id == img_id
                              select v).ToList().First();
            string msg = Application.Current.FindResource("Public_Is_Set_Wallpaper").ToString();
            // Small pictures add a warning to the confirmation text. For example, 1920×600 warns
            // because the height is under 700, and 900×1200 warns because the width is under 1000.
            if (searchItem.photo_height < 700 || searchItem.photo_width < 1000)
            {
                msg += "\n" + Application.Current.FindResource("Public_Wallpaper_Img_Samll").ToString();
            }
            var result = new CustomerDialog(Utils.GetResource("Public_Info"), msg, MessageBoxButton.OKCancel)
            {
                Owner = App._MainWindow
            }.ShowDialog();
            if (result == false)
            {
                return;
            }
            // The history entry is recorded before the file is fetched, and without awaiting.
            searchItem.UpdateOrInsertImageHistoryByPhotoPath(ImageHistoryType.Wallpaper);
            // The item's own temp path is checked here. When that file is missing, DownloadTmpFile
            // stores the path and the wallpaper action for Completed.
            string itemTempFilePath = FolderPath.Temp + "\\" + searchItem.MD5FileName;
            if (!System.IO.File.Exists(itemTempFilePath))
            {
                DownloadTmpFile(searchItem, "wallpaper");
            }
            else
            {
                SetWallpaper(itemTempFilePath);
            }
        }

        /// <summary>
        /// 搜索相似图片
        /// </summary>
        private void searchByPicButton_Click(object sender, RoutedEventArgs e)
        {
            string img_id = ((sender as Button).Parent as StackPanel).Tag.ToString();
            ((((((sender as Button).Parent as StackPanel).Parent as Border).Parent as StackPanel).Parent as Border).Parent as Popup).IsOpen = false;
            var searchItem = (from v in (ListItemsSource as ObservableCollection<SearchResultListViewModel>).ToList()
                              where v.img_id == img_id
                              select v).ToList().First();
            // Posts the remote real_photo_path rather than a temp file, using the one-argument
            // SearchByImageEvent.
            eventBus.Post(new SearchByImageEvent(searchItem.real_photo_path));
        }

        /// <summary>
        /// 复制到剪贴板
        /// </summary>
        private void copyImgButton_Click(object sender, RoutedEventArgs e)
        {
            string img_id = ((sender as Button).Parent as StackPanel).Tag.ToString();
            ((((((sender as Button).Parent as StackPanel).Parent as Border).Parent as StackPanel).Parent as Border).Parent as Popup).IsOpen = false;
            var searchItem = (from v in (ListItemsSource as ObservableCollection<SearchResultListViewModel>).ToList()
                              where v.img_id == img_id
                              select v).ToList().First();
            // Follows the wallpaper flow: an existing temp file is copied at once, and a missing
            // one is downloaded with the copy action left for Completed.
            string itemTempFilePath = FolderPath.Temp + "\\" + searchItem.MD5FileName;
            if (!System.IO.File.Exists(itemTempFilePath))
            {
                DownloadTmpFile(searchItem, "copy");
            }
            else
            {
                try
                {
                    BitmapImage src = new BitmapImage();
                    src.BeginInit();
                    src.UriSource = new Uri(itemTempFilePath);
                    src.CacheOption = BitmapCacheOption.Default;
                    src.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                    src.EndInit();
                    Clipboard.SetImage(src);
                }
                catch (Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// 添加到播放列表
        /// </summary>
        private async void addToPlayListButton_Click(object sender, RoutedEventArgs e)
        {
            // Any failure, including an id that is not in the list, shows the unexpected-error
            // toast.
            try
            {
                string img_id = ((sender as Button).Parent as StackPanel).Tag.ToString();
                ((((((sender as Button).Parent as StackPanel).Parent as Border).Parent as StackPanel).Parent as Border).Parent as Popup).IsOpen = false;
                var searchItem = (from v in (ListItemsSource as ObservableCollection<SearchResultListViewModel>).ToList()
                                  where v.img_id == img_id
                                  select v).ToList().First();
                await searchItem.AddToPlayList();
            }
            catch (Exception ex)
            {
                Utils.SendToast(Utils.GetResource("Public_Unexpected_Error"));
            }
        }

        /// <summary>
        /// 举报
        /// </summary>
        private void reportButton_Click(object sender, RoutedEventArgs e)
        {
            // Resolves the item, which throws if the id is missing, then opens the report dialog
            // modally over the main window.
            string img_id = ((sender as Button).Parent as StackPanel).Tag.ToString();
            ((((((sender as Button).Parent as StackPanel).Parent as Border).Parent as StackPanel).Parent as Border).Parent as Popup).IsOpen = false;
            var searchItem = (from v in (ListItemsSource as ObservableCollection<SearchResultListViewModel>).ToList()
                              where v.img_id == img_id
                              select v).ToList().First();
            new ReportDialog()
            {
                Owner = App._MainWindow
            }.ShowDialog();
        }

        /// <summary>
        /// Opens the popup held as the second child of the button's parent SimplePanel.
        /// </summary>
        private void moreButton_Click(object sender, RoutedEventArgs e)
        {
            // Actions from this menu look up the temp file of their own picture, so the shared
            // temp path is left as it is for a download that is still in progress.
            ((((sender as Button).Parent as SimplePanel).Children[1]) as Popup).IsOpen = true;
        }

        /// <summary>
        /// 删除下载
        /// </summary>
        private async void deleteDownloadRecListButton_Click(object sender, RoutedEventArgs e)
        {
            // Removes the download records for the img_id first, and drops the item from the list
            // only after that completes. Any exception, including a missing id, is swallowed and
            // leaves the list as it was.
            try
            {
                string img_id = ((sender as Button).Parent as StackPanel).Tag.ToString();
                ((((((sender as Button).Parent as StackPanel).Parent as Border).Parent as StackPanel).Parent as Border).Parent as Popup).IsOpen = false;
                var searchItem = (from v in (ListItemsSource as ObservableCollection<SearchResultListViewModel>).ToList()
                                  where v.img_id == img_id
                                  select v).ToList().First();
                await DBNewDownloadDao.RemoveByImgidModelListDBAsync(searchItem.img_id);
                (ListItemsSource as ObservableCollection<SearchResultListViewModel>).Remove(searchItem);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// 取消收藏
        /// </summary>
        private async void deleteCollectButton_Click(object sender, RoutedEventArgs e)
        {
            // Only live wallpapers are handled here. A collection row keyed by lv_fileID, with
            // kind LIVE and iscollect false, is upserted, and the item leaves the list only when
            // the DAO returns 1. For other items the handler only closes the popup, and all
            // exceptions are swallowed.
            try
            {
                string img_id = ((sender as Button).Parent as StackPanel).Tag.ToString();
                ((((((sender as Button).Parent as StackPanel).Parent as Border).Parent as StackPanel).Parent as Border).Parent as Popup).IsOpen = false;
                var searchItem = (from v in (ListItemsSource as ObservableCollection<SearchResultListViewModel>).ToList()
                                  where v.img_id == img_id
                                  select v).ToList().First();
                if (searchItem.IsLive)
                {
                    DBImageCollectModel imageCollectModel = new DBImageCollectModel();
                    imageCollectModel.item_type = Resource.CollectKind.LIVE.ToString();
                    imageCollectModel.lv_internetfilePath = searchItem.lv_internetfilePath;
                    imageCollectModel.img_id = searchItem.lv_fileID;
                    imageCollectModel.iscollect = false;
                    var result = await new DBImageCollectDao().UpdateOrInsertLiveModelListDBAsync(imageCollectModel);
                    if (result == 1)
                    {
                        (ListItemsSource as ObservableCollection<SearchResultListViewModel>).Remove(searchItem);
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }
        #endregion
    }
}
