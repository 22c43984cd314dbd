/*
 * Code-behind for the user center page. It shows the account banner and one list chosen by two
 * selectors: downloaded images, collections (tag folders, live items or boards), viewing or
 * wallpaper history, or the user's own local resources. The left kind list picks a source type and
 * the secondary list picks a sub-kind. Each change clears the result list with ClearImgResutList
 * and reloads it with GetImgResultList, which queries the matching DAO from offset next_start in
 * pages of size limit. Scrolling near the bottom of the image list loads the next page, while the
 * other scroll handlers only shrink the header. Login state is read from the local database at
 * startup and is later replaced by LoginSuccessfulEvent from the event bus. A RefreshEvent whose
 * page equals this page's Title reloads the list.
 */
using EventBus;
using HandyControl.Data;
using SearchPictureTool_WPF.Dao.DataBaseDao;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Model.DataBaseModel;
using SearchPictureTool_WPF.Model.JsbridgeModel;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.View.Control;
using SearchPictureTool_WPF.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Navigation;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// UserCenterPage.xaml 的交互逻辑
    /// </summary>
    public partial class UserCenterPage : Page
    {
        /// <summary>
        /// These DAO instances serve Init (stored login user) and the collect "image" and "board"
        /// branches of GetImgResultList; the other DAOs are used through static members.
        /// </summary>
        DBLoginSuccessfulDao dBLoginSuccessfulDao = new DBLoginSuccessfulDao();
        DBCollectTagDao dBCollectTagDao = new DBCollectTagDao();
        DBBoardCollectDao dBBoardCollectDao = new DBBoardCollectDao();
        /// <summary>
        /// Replaced in Init by whatever the database returns, which can be null when no user is
        /// stored.
        /// </summary>
        private LoginSuccessfulModel loginSuccessfulModel = new LoginSuccessfulModel();
        /// <summary>
        /// Bound as the page DataContext, and Init and UpdateLoginStatus replace it with a new
        /// instance rather than changing it. userCenterBannerButton_Click reads IsLogin from it.
        /// </summary>
        private LoginSuccessfulViewModel loginSuccessfulViewModel = new LoginSuccessfulViewModel();
        /// <summary>
        /// The constructor registers the page on this bus so the [EventSubscriber] methods receive
        /// login and refresh events.
        /// </summary>
        private SimpleEventBus eventBus = SimpleEventBus.GetDefaultEventBus();

        /// <summary>
        /// isLoad stays true while GetImgResultList runs. It blocks a second concurrent load and
        /// stops scroll-triggered paging.
        /// </summary>
        private bool isLoad = false;
        /// <summary>
        /// Set by the selection handlers when a load is running, so that load stops before adding
        /// its next item.
        /// </summary>
        private bool isChange = false;
        private bool isFirst = false;
        /// <summary>
        /// Page size for the database queries. GetImgResultList sets it to 40 for the first page of
        /// an empty list and 20 afterwards.
        /// </summary>
        private int limit = 20;
        /// <summary>
        /// Offset of the next page. It is also compared with the list count to detect that the
        /// previous page came back short.
        /// </summary>
        private int next_start = 0;
        private int lastSourceTextKindListViewSelectIndex = -1;
        /// <summary>
        /// Bound to imgListUserControl. ClearImgResutList swaps in a new instance, and running
        /// loads compare the reference they captured with this field to see that they were
        /// superseded.
        /// </summary>
        private ObservableCollection<SearchResultListViewModel> imgResultList = new ObservableCollection<SearchResultListViewModel>();
        //收藏的标签数组
        private ObservableCollection<CollectTagViewModel> tagViewModelList = new ObservableCollection<CollectTagViewModel>();
        //图板列表
        private ObservableCollection<BoardViewModel> boardViewModelList = new ObservableCollection<BoardViewModel>();

        /// <summary>
        /// Looked up from the page resources in Init and begun on the hovered item's image by
        /// Grid_MouseEnter and Grid_MouseLeave.
        /// </summary>
        private Storyboard onMouseEnterImageScaleStoryboard = null;
        private Storyboard onMouseLeaveImageScaleStoryboard = null;

        /// <summary>
        /// Chosen from the history sub-kind. It selects the history query and the entries deleted
        /// by clearButton_Click.
        /// </summary>
        private ImageHistoryType imageHistoryType = ImageHistoryType.View;

        private bool isimgListUserControlTop = false;
        private ObservableCollection<object> localResDisplayList = new ObservableCollection<object>();

        /// <summary>
        /// The page registers on the bus before Init so that a login event posted while Init awaits
        /// the database still reaches UpdateLoginStatus.
        /// </summary>
        public UserCenterPage()
        {
            InitializeComponent();
            eventBus.Register(this);
            Init();
            InitNavigationService();
        }

        /// <summary>
        /// Runs synchronously up to the first await, so the storyboards and kind list are ready
        /// when the constructor returns. The login data arrives later. When no stored user exists,
        /// a placeholder view model is bound with the localized "not logged in" name and the VIP
        /// border collapsed.
        /// </summary>
        private async void Init()
        {
            backButtonUserControl.backButton.Foreground = new SolidColorBrush(Colors.White);

            onMouseEnterImageScaleStoryboard = (Storyboard)page.FindResource("OnMouseEnterImageScaleStoryboard");
            onMouseLeaveImageScaleStoryboard = (Storyboard)page.FindResource("OnMouseLeaveImageScaleStoryboard");

            kindListViewUserControl.SourceList = KindSourceList.userCenterTypeList;

            // A null result leads to the placeholder branch below.
            loginSuccessfulModel = await dBLoginSuccessfulDao.GetLoginUserAsync();

            // While offline the banner button is disabled, so neither the login nor the info
            // dialog can be opened.
            if (!SettingHelper.isLoginOnLine)
            {
                userCenterBannerButton.IsEnabled = false;
            }
            if (loginSuccessfulModel != null)
            {
                loginSuccessfulViewModel = new LoginSuccessfulViewModel(loginSuccessfulModel);
            }
            else
            {
                loginSuccessfulViewModel = new LoginSuccessfulViewModel(new LoginSuccessfulModel()
                {
                    username = Utils.GetResource("User_Not_Login")
                })
                {
                    LoginVipBorderVisibility = "Collapsed",
                    isLogin = false,
                };
            }
            DataContext = loginSuccessfulViewModel;
            // Taking focus lets page_KeyUp receive the Escape key.
            Focus();
            // NavigationService stays null until the page is hosted, so the subscription waits 500
            // ms and is skipped if the page is still unhosted.
            await Task.Delay(500);
            if (this.NavigationService != null)
            {
                // Removing before adding keeps a single subscription, since both Init and
                // InitNavigationService run this same pair.
                NavigationService.GetNavigationService(this).Navigating -= UserCenterPage_Navigating;
                NavigationService.GetNavigationService(this).Navigating += UserCenterPage_Navigating;
            }
        }
        /// <summary>
        /// Repeats the delayed Navigating subscription independently of Init, so it does not wait
        /// for the database call in Init.
        /// </summary>
        private async void InitNavigationService()
        {
            await Task.Delay(500);
            if (this.NavigationService != null)
            {
                NavigationService.GetNavigationService(this).Navigating -= UserCenterPage_Navigating;
                NavigationService.GetNavigationService(this).Navigating += UserCenterPage_Navigating;
            }
        }
        private void UserCenterPage_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            if (e.Content.GetType() == typeof(UserCenterPage))
            {
                var navigationMode = e.NavigationMode;
            }
        }

        #region EventHandler

        /// <summary>
        /// The bus may deliver on any thread, so the update is marshalled onto this page's
        /// dispatcher before the DataContext is touched.
        /// </summary>
        [EventSubscriber]
        public void HandleEvent(LoginSuccessfulEvent loginSuccessfulEvent)
        {
            Utils.RunOnUIThread(Dispatcher, async () =>
            {
                UpdateLoginStatus(loginSuccessfulEvent);
            });
        }
        /// <summary>
        /// Reloads from offset 0 only when the event names this page by its Title and isClosed has
        /// not been set.
        /// </summary>
        [EventSubscriber]
        public void HandleEvent(RefreshEvent refreshEvent)
        {
            Utils.RunOnUIThread(Dispatcher, async () =>
            {
                if (refreshEvent.page == this.Title && !this.isClosed)
                {
                    ClearImgResutList();
                    GetImgResultList();
                }
            });
        }
        /// <summary>
        /// Escape does the same as the on-screen back button.
        /// </summary>
        private void page_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                backButtonUserControl.Back();
            }
        }

        /// <summary>
        /// Without a logged-in view model, a modal login web view opens; otherwise a modal account
        /// info window opens. Both are owned by the main window.
        /// </summary>
        private void userCenterBannerButton_Click(object sender, RoutedEventArgs e)
        {
            if (loginSuccessfulViewModel == null || !loginSuccessfulViewModel.IsLogin)
            {
                new WebViewWindow(DrawerItemType.Login.ToString())
                {
                    Owner = App._MainWindow
                }.ShowDialog();
            }
            else
            {
                new MyInfoWindow() { Owner = App._MainWindow }.ShowDialog();
            }
        }
        /// <summary>
        /// 修改登陆状态
        /// </summary>
        /// <param name="loginSuccessfulEvent"></param>
        private async void UpdateLoginStatus(LoginSuccessfulEvent loginSuccessfulEvent = null)
        {
            if (loginSuccessfulEvent == null || loginSuccessfulEvent.loginSuccessfulModel == null)
            {
                loginSuccessfulViewModel = new LoginSuccessfulViewModel(new LoginSuccessfulModel()
                {
                    username = Utils.GetResource("User_Not_Login")
                })
                {
                    LoginVipBorderVisibility = "Collapsed",
                    isLogin = false,
                };
                DataContext = loginSuccessfulViewModel;
                return;
            }
            loginSuccessfulViewModel = new LoginSuccessfulViewModel(loginSuccessfulEvent.loginSuccessfulModel);
            DataContext = loginSuccessfulViewModel;
        }

        /// <summary>
        /// Handles the left source list. For items with sub-kinds, it fills the secondary list and
        /// selects its first entry, then clears the results and starts a new load.
        /// </summary>
        private async void kindListViewUserControl_UC_SourceKindListViewSelectionChanged(object sender, RoutedEventArgs e)
        {
            var listViewItem = kindListViewUserControl.sourceKindListView.SelectedItem as SourceListViewModel;
            // Items without sub-kinds only hide the secondary list, and the load below then runs
            // with an empty kind.
            if (listViewItem.isKind)
            {
                // The secondary handler is detached while ItemsSource and SelectedIndex are set,
                // so those assignments do not fire it and start a second reload. It is reattached
                // afterwards.
                imgListUserControl.UC_SourceKindListViewSelectionChanged -= imgListUserControl_UC_SourceKindListViewSelectionChanged;
                imgListUserControl.sourceTextKindListView.Visibility = Visibility.Visible;
                imgListUserControl.sourceTextKindListView.ItemsSource = listViewItem.kindList;
                imgListUserControl.sourceTextKindListView.SelectedIndex = 0;
                imgListUserControl.UC_SourceKindListViewSelectionChanged += imgListUserControl_UC_SourceKindListViewSelectionChanged;
                if (listViewItem.type == "userlocal")
                {
                    imgCollectListControl.Visibility = Visibility.Hidden;
                    boardListUserControl.Visibility = Visibility.Hidden;
                    imgListUserControl.ImgListVisibility = Visibility.Collapsed;
                    localUserResListUserControl.Visibility = Visibility.Visible;
                }
                else
                {
                    imgCollectListControl.Visibility = Visibility.Hidden;
                    boardListUserControl.Visibility = Visibility.Hidden;
                    localUserResListUserControl.Visibility = Visibility.Hidden;
                    imgListUserControl.ImgListVisibility = Visibility.Visible;
                }

            }
            else
            {
                imgListUserControl.sourceTextKindListView.Visibility = Visibility.Hidden;
            }
            // ClearImgResutList resets isLoad and isChange right after this, so a running load
            // actually stops on its captured-list check rather than on isChange.
            if (isLoad)
            {
                isChange = true;
            }
            ClearImgResutList();
            await Task.Delay(100);

            GetImgResultList();
        }
        /// <summary>
        /// Handles the secondary kind list. It shows the control that fits the type and kind pair,
        /// then clears and reloads. The empty panel is hidden first, and the load shows it again
        /// when a collection turns out to be empty.
        /// </summary>
        private async void imgListUserControl_UC_SourceKindListViewSelectionChanged(object sender, RoutedEventArgs e)
        {
            var kind = (imgListUserControl.sourceTextKindListView.SelectedItem as SourceListKindViewModel).type;
            var type = (kindListViewUserControl.sourceKindListView.SelectedItem as SourceListViewModel).type;
            emptyStackPanel.Visibility = Visibility.Hidden;
            switch (type)
            {
                case "local":
                case "history":
                    imgCollectListControl.Visibility = Visibility.Hidden;
                    boardListUserControl.Visibility = Visibility.Hidden;
                    localUserResListUserControl.Visibility = Visibility.Hidden;
                    imgListUserControl.ImgListVisibility = Visibility.Visible;
                    // Kinds other than "view" and "wallpaper" keep the previous history type.
                    // GetImgResultList derives the type again from the kind anyway.
                    switch (kind)
                    {
                        case "view":
                            imageHistoryType = ImageHistoryType.View;
                            break;
                        case "wallpaper":
                            imageHistoryType = ImageHistoryType.Wallpaper;
                            break;
                    }
                    break;
                case "collect":
                    imgCollectListControl.Visibility = Visibility.Hidden;
                    boardListUserControl.Visibility = Visibility.Hidden;
                    localUserResListUserControl.Visibility = Visibility.Hidden;
                    imgListUserControl.ImgListVisibility = Visibility.Visible;
                    // "image" shows the tag-folder grid and "live" the ordinary image list. Every
                    // other kind, such as "board", shows the board list.
                    if (kind == "image")
                    {
                        imgCollectListControl.Visibility = Visibility.Visible;
                        imgListUserControl.ImgListVisibility = Visibility.Collapsed;
                    }
                    else if (kind == "live")
                    {
                        imgListUserControl.ImgListVisibility = Visibility.Visible;
                    }
                    else
                    {
                        boardListUserControl.Visibility = Visibility.Visible;
                        imgListUserControl.ImgListVisibility = Visibility.Collapsed;
                    }
                    break;
                case "userlocal":
                    imgCollectListControl.Visibility = Visibility.Hidden;
                    boardListUserControl.Visibility = Visibility.Hidden;
                    imgListUserControl.ImgListVisibility = Visibility.Collapsed;
                    localUserResListUserControl.Visibility = Visibility.Visible;
                    break;
                // Any type not listed above falls back to the image list and leaves the
                // local-resource control as it was.
                default:
                    imgCollectListControl.Visibility = Visibility.Hidden;
                    boardListUserControl.Visibility = Visibility.Hidden;
                    imgListUserControl.ImgListVisibility = Visibility.Visible;
                    break;
            }
            if (isLoad)
            {
                isChange = true;
            }
            lastSourceTextKindListViewSelectIndex = imgListUserControl.sourceTextKindListView.SelectedIndex;
            ClearImgResutList();
            await Task.Delay(100);

            GetImgResultList();
        }

        /// <summary>
        /// Checked by the RefreshEvent handler, which skips the reload once this is true.
        /// </summary>
        public bool isClosed = false;
        /// <summary>
        /// Loads the next page for the selected source and kind into the visible list. Only one
        /// load runs at a time (isLoad), and a running load stops early once isChange is set by a
        /// new selection. A load whose list was replaced by ClearImgResutList returns without
        /// touching the flags, which the new load owns; every other exit path goes through
        /// ChangeLoadStatus(false), so both flags are cleared again.
        /// </summary>
        private async void GetImgResultList()
        {
            // Keeps keyboard focus on the page so Escape still works after clicks in the lists.
            Focus();
            if (isLoad)
            {
                return;
            }
            isLoad = true;
            // Captures the list this load writes to. After every await, a mismatch with
            // imgResultList means ClearImgResutList replaced it, and this load quietly returns.
            var loadList = imgResultList;
            // The loading indicator is shown only while the list has not been marked as having
            // nothing more.
            if (!imgListUserControl.IsLoadNoMore)
            {
                imgListUserControl.Load();
            }
            await Task.Delay(1);
            // Detects a short previous page. For example, the first local page asks for 40 and
            // moves next_start to 40. If only 25 items arrived, 25 ≠ 40, so the list is marked "no
            // more" without another query. On a fresh list both values are 0 and the check passes.
            if (next_start != imgResultList.Count())
            {
                ChangeLoadStatus(false);
                imgListUserControl.LoadNoMore();
                return;
            }

            // The first page of an empty list fetches 40 items to fill the view, and later pages
            // fetch 20.
            limit = imgResultList.Count == 0 ? 40 : 20;

            // kind stays empty when the secondary list has no selection. The inner switches then
            // match no case and nothing is queried.
            string type = (kindListViewUserControl.sourceKindListView.SelectedItem as SourceListViewModel).type;
            string kind = "";
            if (imgListUserControl.sourceTextKindListView.SelectedItem != null)
            {
                kind = (imgListUserControl.sourceTextKindListView.SelectedItem as SourceListKindViewModel).type;
            }

            // Every context control is collapsed first, and each branch below shows again only the
            // ones it needs.
            newCollectButton.Visibility = Visibility.Collapsed;
            historyStackPanel.Visibility = Visibility.Collapsed;
            emptyStackPanel.Visibility = Visibility.Collapsed;
            delInvalidLocalResButton.Visibility = Visibility.Collapsed;
            try
            {
                switch (type)//点击左侧边栏的type
                {
                    case "local"://本地
                        // An unmatched kind leaves this list empty, which leads to the "no more"
                        // state below.
                        ObservableCollection<DBNewDownloadModel> downloadImageList = new ObservableCollection<DBNewDownloadModel>();
                        switch (kind)//点击下拉菜单的type
                        {
                            case "all":
                                downloadImageList = await DBNewDownloadDao.QueryAllAsync(next_start, limit);
                                break;
                            case "static":
                                downloadImageList = await DBNewDownloadDao.QueryByItemTypeAsync(CollectKind.STATIC.ToString(), next_start, limit);
                                break;
                            case "live":
                                downloadImageList = await DBNewDownloadDao.QueryByItemTypeAsync(CollectKind.LIVE.ToString(), next_start, limit);
                                break;
                        }
                        if (downloadImageList != null && downloadImageList.Count != 0)
                        {
                            // Items are added one at a time with App.itemDelayTime between them.
                            // Before each add, the load stops if its list was replaced (flags left
                            // to the new load) or if isChange was set (flags cleared).
                            foreach (var item in downloadImageList)
                            {
                                if (loadList != imgResultList)
                                {
                                    return;
                                }
                                if (isChange)
                                {
                                    ChangeLoadStatus(false);
                                    return;
                                }
                                imgResultList.Add(new SearchResultListViewModel(item));
                                await Task.Delay(App.itemDelayTime);
                            }
                        }
                        // An empty page hides the loading indicator and marks the list as having
                        // nothing more.
                        if (downloadImageList.Count == 0)
                        {
                            imgListUserControl.LoadEnd();
                            imgListUserControl.LoadNoMore();
                        }
                        // The offset moves by the requested limit, not by the number returned, and
                        // only while this load still owns the list. That keeps a replaced list's
                        // offset at 0.
                        if (loadList == imgResultList) next_start += limit;
                        break;
                    case "collect"://收藏
                        ObservableCollection<DBImageCollectModel> imageList = new ObservableCollection<DBImageCollectModel>();
                        switch (kind)
                        {
                            // Tag folders are not paged. Every call rebuilds the whole tag list
                            // from the non-deleted tags, and for each tag it queries its images to
                            // get a count and uses the first image's photo path as the cover.
                            case "image":
                                //获取数量数据

                                imgCollectListControl.Visibility = Visibility.Visible;
                                newCollectButton.Visibility = Visibility.Visible;
                                imgListUserControl.ImgListVisibility = Visibility.Collapsed;
                                ObservableCollection<DBCollectTagModel> collectTagModelList = await dBCollectTagDao.QueryCollectTagNotDeleteListAsync();
                                tagViewModelList.Clear();
                                if (collectTagModelList != null && collectTagModelList.Count != 0)
                                {
                                    foreach (var item in collectTagModelList)
                                    {
                                        ObservableCollection<DBImageCollectModel> subImageList = await DBImageCollectDao.QueryImageCollectListDBByCollectTagAsync(item._Id);
                                        tagViewModelList.Add(new CollectTagViewModel(item)
                                        {
                                            Imagecount = subImageList.Count,
                                            Imageurl = subImageList.Count == 0 ? string.Empty : subImageList.FirstOrDefault().photo_path
                                        });
                                    }
                                    emptyStackPanel.Visibility = Visibility.Collapsed;
                                }
                                else
                                {
                                    emptyStackPanel.Visibility = Visibility.Visible;
                                }
                                // The grid is rebound to the same collection on every load.
                                imgCollectListControl.ItemsSource = tagViewModelList;
                                break;
                            case "live":
                                // Live collections are paged, and here the offset advances by the
                                // number of rows actually returned.
                                imageList = await DBImageCollectDao.QueryImageCollectListDBGetLiveAsync(next_start, limit);
                                if (imageList != null && imageList.Count != 0)
                                {
                                    foreach (var item in imageList)
                                    {
                                        if (loadList != imgResultList)
                                        {
                                            return;
                                        }
                                        if (isChange)
                                        {
                                            ChangeLoadStatus(false);
                                            return;
                                        }
                                        imgResultList.Add(new SearchResultListViewModel(item));
                                        await Task.Delay(App.itemDelayTime);
                                    }
                                    if (loadList == imgResultList) next_start += imageList.Count;
                                }
                                break;
                            // Boards are not paged either; the board list is rebuilt completely
                            // from the non-deleted boards.
                            case "board":
                                imgListUserControl.ImgListVisibility = Visibility.Collapsed;

                                ObservableCollection<DBBoardCollectModel> boardCollectModelList = await dBBoardCollectDao.QueryBoardCollectNotDeleteListAsync();
                                boardViewModelList.Clear();
                                if (boardCollectModelList != null && boardCollectModelList.Count != 0)
                                {
                                    foreach (var item in boardCollectModelList)
                                    {
                                        boardViewModelList.Add(new BoardViewModel(item));
                                    }
                                    emptyStackPanel.Visibility = Visibility.Collapsed;
                                }
                                else
                                {
                                    emptyStackPanel.Visibility = Visibility.Visible;
                                }
                                boardListUserControl.BoardListItemsSource = boardViewModelList;
                                break;
                            default:
                                break;
                        }
                        break;
                    case "history":
                        // History is filtered by type and by the date chosen in historyDatePicker,
                        // and it is paged with next_start and limit. Items are tagged as
                        // SearchType.History.
                        historyStackPanel.Visibility = Visibility.Visible;
                        imageHistoryType = kind == "wallpaper" ? ImageHistoryType.Wallpaper : ImageHistoryType.View;
                        ObservableCollection<DBImageHistoryModel> historyImageList = await DBImageHistoryDao.QueryImageHistoryListDBByTypeAndDateAsync(imageHistoryType, historyDatePicker.SelectedDate, next_start, limit);
                        if (historyImageList != null && historyImageList.Count != 0)
                        {
                            foreach (var item in historyImageList)
                            {
                                if (loadList != imgResultList)
                                {
                                    return;
                                }
                                if (isChange)
                                {
                                    ChangeLoadStatus(false);
                                    return;
                                }
                                imgResultList.Add(new SearchResultListViewModel(item)
                                {
                                    type = SearchType.History
                                });
                                await Task.Delay(App.itemDelayTime);
                            }
                        }
                        if (historyImageList.Count == 0)
                        {
                            imgListUserControl.LoadEnd();
                            imgListUserControl.LoadNoMore();
                        }

                        if (loadList == imgResultList) next_start += limit;
                        break;
                    // Local resources go into the shared Constants.localResPageViewModel instead
                    // of imgResultList. It is cleared, then gets an "add" tile of the matching
                    // type first, followed by every stored record of that type, with no paging.
                    case "userlocal":
                        delInvalidLocalResButton.Visibility = Visibility.Visible;
                        Constants.localResPageViewModel.LocalResDisplayList.Clear();
                        ObservableCollection<DBLocalResModel> localResModels = null;
                        switch (kind)
                        {
                            case "localimage":     //本地图片                             
                                Constants.localResPageViewModel.LocalResDisplayList.Add(new LocalAddViewModel() { ResListType = LocalResType.IMAGE });
                                localResModels = await DBHelper._DBLocalResDao.QueryAllImageAsync();
                                break;
                            case "locallive":      //本地视频 壁纸
                                Constants.localResPageViewModel.LocalResDisplayList.Add(new LocalAddViewModel() { ResListType = LocalResType.LIVE });
                                localResModels = await DBHelper._DBLocalResDao.QueryAllLiveAsync();
                                break;
                        }
                        if (localResModels != null && localResModels.Count > 0)
                        {
                            foreach (var item in localResModels)
                            {
                                Constants.localResPageViewModel.LocalResDisplayList.Add(new LocalResViewModel(item));
                            }
                        }
                        localUserResListUserControl.DataContext = Constants.localResPageViewModel;
                        break;
                }

            }
            catch (Exception)
            {
                imgListUserControl.LoadNoMore();
            }
            // Only the load that still owns the current list clears the flags, so a newer load's
            // isLoad is left alone.
            if (loadList == imgResultList)
            {
                ChangeLoadStatus(false);
            }
        }

        /// <summary>
        /// A count of zero posts a "No_More" toast on the bus with no delay and marks the image
        /// list as having nothing more.
        /// </summary>
        private void IsNoMore(int count)
        {
            if (count == 0)
            {
                ToastEvent toastEvent = new ToastEvent()
                {
                    ToastText = Utils.GetResource("No_More")
                };
                eventBus.Post(toastEvent, TimeSpan.Zero);
                imgListUserControl.LoadNoMore();
            }
        }
        /// <summary>
        /// A null item posts the same toast, then hides the loading indicator and marks the list as
        /// having nothing more.
        /// </summary>
        private void IsNoMore(object itemObject)
        {
            if (itemObject == null)
            {
                ToastEvent toastEvent = new ToastEvent()
                {
                    ToastText = Utils.GetResource("No_More")
                };
                eventBus.Post(toastEvent, TimeSpan.Zero);
                imgListUserControl.LoadEnd();
                imgListUserControl.LoadNoMore();
            }
        }
        /// <summary>
        /// Both flags always get the same value. GetImgResultList calls this with false so a new
        /// load can start, and the loading indicator is hidden in every case.
        /// </summary>
        private void ChangeLoadStatus(bool status)
        {
            isLoad = status;
            isChange = status;
            imgListUserControl.LoadEnd();
        }
        /// <summary>
        /// Resets the image list for a new query. It scrolls to the top, swaps in a new collection
        /// so in-flight loads see the reference change, rebinds the control and shows the loading
        /// indicator. It then resets the offset and both flags, so the next GetImgResultList starts
        /// even if the old one has not returned yet.
        /// </summary>
        private void ClearImgResutList()
        {

            var scrollViewer = Utils.FindVisualChild<ScrollViewer>(imgListUserControl.imgListControl);
            if (scrollViewer != null)
            {
                scrollViewer.ScrollToTop();
            }
            imgResultList.Clear();
            imgResultList = new ObservableCollection<SearchResultListViewModel>();
            imgListUserControl.ListItemsSource = imgResultList;
            imgListUserControl.Load();

            next_start = 0;
            isFirst = true;
            isLoad = false;
            isChange = false;
        }

        /// <summary>
        /// Resizes the header and triggers paging from the image list's scroll position. At the
        /// exact bottom it returns before doing either.
        /// </summary>
        private void imgListUserControl_UC_ImgListScrollViewer_ScrollChanged(object sender, RoutedEventArgs e)
        {
            var scrollViewer = Utils.FindVisualChild<ScrollViewer>(imgListUserControl.imgListControl);
            if (scrollViewer.VerticalOffset == scrollViewer.ScrollableHeight)//滚动到最底部
            {
                return;
            }
            // Header height is 200 minus the offset, with a floor of 65. An offset of 50 gives
            // 150; an offset of 160 gives 40, which is raised to 65.
            headGrid.Height = 200 - scrollViewer.VerticalOffset < 65 ? 65 : 200 - scrollViewer.VerticalOffset;
            // The top margin of 10 applies only while the list sits at offset 0.
            sourceKindSimplePanel.Margin = scrollViewer.VerticalOffset > 0 ? new Thickness(0) : new Thickness(0, 10, 0, 0);

            if (isLoad)
            {
                return;
            }
            double VerticalOffset = scrollViewer.VerticalOffset;
            double ScrollableHeight = scrollViewer.ScrollableHeight;
            // The next page loads once the remaining distance is within App.loadingHeight, as long
            // as no load is already running.
            if (ScrollableHeight - VerticalOffset <= App.loadingHeight && ScrollableHeight != VerticalOffset)
            {
                GetImgResultList();
            }
        }

        private void imgListUserControl_UC_ImgListScrollViewer_PreviewMouseWheel(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Relies on the item template layout: child 0 is the Image that the storyboard scales, and
        /// child 2 is an element shown only while hovered.
        /// </summary>
        private void Grid_MouseEnter(object sender, MouseEventArgs e)
        {
            (sender as Grid).Children[2].Visibility = Visibility.Visible;
            Image child = (sender as Grid).Children[0] as Image;
            onMouseEnterImageScaleStoryboard.Begin(child);
        }

        /// <summary>
        /// Reverses Grid_MouseEnter: it hides child 2 and runs the leave storyboard on the Image at
        /// child 0.
        /// </summary>
        private void Grid_MouseLeave(object sender, MouseEventArgs e)
        {
            (sender as Grid).Children[2].Visibility = Visibility.Collapsed;
            Image child = (sender as Grid).Children[0] as Image;
            onMouseLeaveImageScaleStoryboard.Begin(child);
        }

        /// <summary>
        /// Reads the tag id from the image's Tag, looks up the tag's name and navigates to the page
        /// listing that tag's images. Any exception, such as a bad Tag or an unknown id, is
        /// swallowed, so the click does nothing.
        /// </summary>
        private void collectItemImage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                int tag_id = int.Parse(((sender as Grid).Children[0] as Image).Tag.ToString());
                var tagViewModel = tagViewModelList.Where(p => p._Id == tag_id).FirstOrDefault();

                NavigationService.GetNavigationService(this).Navigate(new CollectItemImageListPage(tag_id, tagViewModel.Collect_tag));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reads the tag id from the button's Tag and opens the edit dialog with the current name.
        /// Only a true dialog result reloads the tag grid and scrolls it back to the top.
        /// </summary>
        private async void collectItemEditButton_Click(object sender, RoutedEventArgs e)
        {
            int tag_id = int.Parse((sender as Button).Tag.ToString());
            var tagViewModel = tagViewModelList.Where(p => p._Id == tag_id).FirstOrDefault();
            var dialog = new AddCollectTagWindow(AddCollectTagWindow.CollectTagType.EDIT, tagViewModel.Collect_tag, tag_id)
            {
                Owner = App._MainWindow
            }.ShowDialog();
            if (dialog == true)
            {
                ClearImgResutList();
                await Task.Delay(100);

                GetImgResultList();

                ScrollViewer imgScrollViewer = Utils.FindVisualChild<ScrollViewer>(imgCollectListControl);
                if (imgScrollViewer != null)
                {
                    imgScrollViewer.ScrollToTop();
                }
            }
        }

        private async void newCollectButton_Click(object sender, RoutedEventArgs e)
        {
            // Add mode uses an empty name and id -1, since the tag does not exist yet.
            var dialog = new AddCollectTagWindow(AddCollectTagWindow.CollectTagType.ADD, "", -1)
            {
                Owner = App._MainWindow
            }.ShowDialog();
            if (dialog == true)
            {
                ClearImgResutList();
                await Task.Delay(100);

                GetImgResultList();
                ScrollViewer imgScrollViewer = Utils.FindVisualChild<ScrollViewer>(imgCollectListControl);
                if (imgScrollViewer != null)
                {
                    imgScrollViewer.ScrollToTop();
                }
            }
        }

        /// <summary>
        /// The board list only resizes the header with the same 200/65 rule. It never triggers
        /// paging, because boards load all at once.
        /// </summary>
        private void boardListUserControl_UC_ImgListScrollViewer_ScrollChanged(object sender, RoutedEventArgs e)
        {
            var scrollViewer = Utils.FindVisualChild<ScrollViewer>(boardListUserControl.imgListControl);
            headGrid.Height = 200 - scrollViewer.VerticalOffset < 65 ? 65 : 200 - scrollViewer.VerticalOffset;
            sourceKindSimplePanel.Margin = scrollViewer.VerticalOffset > 0 ? new Thickness(0) : new Thickness(0, 10, 0, 0);
        }

        /// <summary>
        /// The local-resource list uses the same header rule and also skips it at the exact bottom.
        /// </summary>
        private void localUserResListUserControl_UC_ImgListScrollViewer_ScrollChanged(object sender, RoutedEventArgs e)
        {
            var scrollViewer = Utils.FindVisualChild<ScrollViewer>(localUserResListUserControl.resListControl);
            if (scrollViewer.VerticalOffset == scrollViewer.ScrollableHeight)//滚动到最底部
            {
                return;
            }
            headGrid.Height = 200 - scrollViewer.VerticalOffset < 65 ? 65 : 200 - scrollViewer.VerticalOffset;
            sourceKindSimplePanel.Margin = scrollViewer.VerticalOffset > 0 ? new Thickness(0) : new Thickness(0, 10, 0, 0);

        }
        /// <summary>
        /// This variant takes the HandyControl ScrollViewer from the sender instead of searching
        /// the visual tree.
        /// </summary>
        private void scrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var scrollViewer = sender as HandyControl.Controls.ScrollViewer;
            if (scrollViewer.VerticalOffset == scrollViewer.ScrollableHeight)//滚动到最底部
            {
                return;
            }
            headGrid.Height = 200 - scrollViewer.VerticalOffset < 65 ? 65 : 200 - scrollViewer.VerticalOffset;
            sourceKindSimplePanel.Margin = scrollViewer.VerticalOffset > 0 ? new Thickness(0) : new Thickness(0, 10, 0, 0);
        }

        /// <summary>
        /// A date change reloads the history from offset 0 only when no load is running; a change
        /// made during a load does not trigger a reload.
        /// </summary>
        private void historyDatePicker_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!isLoad)
            {
                ClearImgResutList();
                GetImgResultList();
            }
        }

        /// <summary>
        /// Deletes history only of the current imageHistoryType and only when confirmed, but
        /// reloads the list whatever the answer.
        /// </summary>
        private async void clearButton_Click(object sender, RoutedEventArgs e)
        {
            bool? dialog = new CustomerDialog(Utils.GetResource("Public_Info"), Utils.GetResource("History_Clear_Content"), MessageBoxButton.OKCancel)
            {
                Owner = App._MainWindow
            }.ShowDialog();
            if (dialog == true)
            {
                await DBImageHistoryDao.DeleteImageHistoryByTypeAsync(imageHistoryType);
            }
            ClearImgResutList();
            GetImgResultList();
        }

        /// <summary>
        /// Uses OriginalSource, so scroll changes bubbling from nested scroll viewers are measured
        /// too. Scrolling down past offset 96 restricts the image list's touch panning to vertical.
        /// </summary>
        private void MainScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            ScrollViewer scrollViewer = e.OriginalSource as ScrollViewer;
            var verticalOffset = scrollViewer.VerticalOffset;
            var ScrollableHeight = scrollViewer.ScrollableHeight;
            if (verticalOffset > 0 && (verticalOffset >= 96) && e.VerticalChange > 0)
            {
                imgListUserControl.SVPanningMode = PanningMode.VerticalOnly;
                return;
            }
            if (verticalOffset > 0)
            {
                isimgListUserControlTop = false;
            }
        }

        /// <summary>
        /// Marking the request handled stops enclosing scroll viewers from jumping to bring a
        /// focused child into view.
        /// </summary>
        private void _RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Forwards wheel input over the header to the visible list: the board list if shown, else
        /// the tag grid if shown, else the image list. Each notch scrolls three lines whatever the
        /// delta's size, and the event is marked handled so the header does not process it too.
        /// </summary>
        private void headGrid_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            var scrollViewer = Utils.FindVisualChild<ScrollViewer>(imgListUserControl.imgListControl);
            if (boardListUserControl.Visibility == Visibility.Visible)
            {
                scrollViewer = Utils.FindVisualChild<ScrollViewer>(boardListUserControl.imgListControl);
            }
            else if (imgCollectListControl.Visibility == Visibility.Visible)
            {
                scrollViewer = Utils.FindVisualChild<ScrollViewer>(imgCollectListControl);
            }
            if (scrollViewer == null)
            {
                return;
            }
            if (e.Delta > 0)
            {
                scrollViewer.LineUp();
                scrollViewer.LineUp();
                scrollViewer.LineUp();
            }
            else
            {
                scrollViewer.LineDown();
                scrollViewer.LineDown();
                scrollViewer.LineDown();
            }
            e.Handled = true;
        }

        /// <summary>
        /// After confirmation, the shared local-resource view model removes entries it considers
        /// invalid. This list is not reloaded here.
        /// </summary>
        private void delInvalidLocalResButton_Click(object sender, RoutedEventArgs e)
        {
            bool? dialog = new CustomerDialog(Utils.GetResource("Public_Info"), Utils.GetResource("User_Local_Del_Invalid_Res_Content"), MessageBoxButton.OKCancel)
            {
                Owner = App._MainWindow
            }.ShowDialog();
            if (dialog == true)
            {
                Constants.localResPageViewModel.DelInvalidLocalRes();
            }
        }
    }

    #endregion
}
