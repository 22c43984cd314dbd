/*
 * Drives the application's main window: a frame whose page stack is mirrored in App.framePageList
 * as page titles, newest first, a drawer menu whose selection starts navigation, a search bar with
 * a history and hot-word popup, a wallpaper player bar and a live-wallpaper preview overlay. Most
 * actions from other pages arrive as SimpleEventBus events, and each [EventSubscriber] handler
 * moves to the UI thread through Utils.RunOnUIThread before it touches controls. The window also
 * hosts itself as a named-pipe WCF service, so that another process can send it "Show". Several
 * handlers detach drawerListView_SelectionChanged while they change the selection, so that the
 * change does not start a second navigation. Static download callbacks find their item by matching
 * a WebClient's "url" header against static lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using System.Windows.Shapes;
using EventBus;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using NHotkey;
using NHotkey.Wpf;
using SearchPictureTool_WPF.Dao.DataBaseDao;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Model;
using SearchPictureTool_WPF.Model.Bmob;
using SearchPictureTool_WPF.Model.DataBaseModel;
using SearchPictureTool_WPF.Model.JsbridgeModel;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.ViewModel;

namespace SearchPictureTool_WPF.View
{
    [ServiceBehavior(ConcurrencyMode = ConcurrencyMode.Reentrant, InstanceContextMode = InstanceContextMode.Single)]
    public partial class MainWindow : Window, SearchPictureTool_WPF.Util.IPCUtil.IC2SMessages
    {
        /// <summary>
        /// Hover flags for the user popup. A delayed close after a mouse leave only takes effect
        /// when neither the button nor the popup is hovered by then.
        /// </summary>
        private bool isUserPopupMouseEnter;
        private bool isUserButtonMouseEnter;
        /// <summary>
        /// Static and shared with the click handlers that gate login. UpdateLoginStatus replaces it
        /// on every login state change and binds it to three title-bar elements.
        /// </summary>
        public static LoginSuccessfulViewModel loginSuccessfulViewModel;
        /// <summary>
        /// Opened by RegisterServiceHost; it exposes this window instance as the pipe service.
        /// </summary>
        private ServiceHost _serverHost;
        private Guid _clientID;
        /// <summary>
        /// All six storyboards are resolved in the constructor, and FindResource throws when a key
        /// is missing, which would abort construction.
        /// </summary>
        private Storyboard openMenu;
        private Storyboard closeMenu;
        private Storyboard refreshButtonRotateStoryboard;
        private Storyboard banerRefreshButtonRotateStoryboard;
        private Storyboard showWebviewGridStoryboard;
        private Storyboard hideWebviewGridStoryboard;
        /// <summary>
        /// 首页，菜单“首页”和返回首页都回到这一页
        /// </summary>
        private MainPage homePage;
        /// <summary>
        /// Created once by CreateWebViewPage and reused on every later SmallPlugin visit.
        /// </summary>
        private SmallPluginListPage smallPluginSmallPluginListPage;
        /// <summary>
        /// Cached light-site page. The ReturnEvent handler sets it to null when WebView2 is not
        /// installed, so the next LightSite visit builds a new page.
        /// </summary>
        private WebViewPage lightSiteWebViewPage;
        /// <summary>
        /// Rebuilt on every ImageFeature visit; the previous instance's webview is disposed first.
        /// </summary>
        private WebViewPage imageFeatureWebViewPage;
        /// <summary>
        /// Rebuilt by DoBuyVip on every VIP visit after disposing the previous webview.
        /// </summary>
        private WebViewPage vipWebViewPage;
        /// <summary>
        /// Time of the last title-bar press. Two presses within 150 ms count as a double click.
        /// </summary>
        private DateTime headerClickOldTime = DateTime.Now;
        private SimpleEventBus eventBus = SimpleEventBus.GetDefaultEventBus();
        /// <summary>
        /// Bound to the search popup's history list. It is cleared and refilled each time
        /// InitSearchPopup runs.
        /// </summary>
        private ObservableCollection<KeywordListViewModel> historySearchViewModelList = new ObservableCollection<KeywordListViewModel>();
        /// <summary>
        /// Bound to the popup's hot-word list and refilled in the same way as the history list.
        /// </summary>
        private ObservableCollection<SearchRankingViewModel> searchRankingViewModelList = new ObservableCollection<SearchRankingViewModel>();
        /// <summary>
        /// True while the frame shows the home state. mainFrame_Navigating clears it on each new
        /// page and uses it to decide whether the frame slides in.
        /// </summary>
        private bool isMenuOpen = true;
        /// <summary>
        /// Drawer selection saved when a page outside the drawer list hides the selection. It is
        /// restored when navigation comes back to a drawer page.
        /// </summary>
        private int lastDrawerSelectedIndex = -1;
        /// <summary>
        /// The last selection left by drawerListView_SelectionChanged. Action-only items such as
        /// Donate restore it, so the menu does not stay on them.
        /// </summary>
        private int lastDrawerSelectedIndex1 = -1;
        /// <summary>
        /// Selection before an event-driven navigation (settings, collect, VIP, user center),
        /// restored on Back. -1 means there is nothing to restore; any user choice in the drawer
        /// resets it.
        /// </summary>
        private int lastDrawerSelectedIndex2 = -1;
        /// <summary>
        /// Used to delete single history keywords. Deleting all history goes straight through
        /// App._Connection instead.
        /// </summary>
        private DBSearchDao dBSearchDao = new DBSearchDao();
        private DBLiveWallpaperDao dBLiveWallpaperDao = new DBLiveWallpaperDao();
        /// <summary>
        /// Guids of clients that called Register. The Contains check keeps each one only once.
        /// </summary>
        private List<Guid> _registeredClients = new List<Guid>();

        /// <summary>
        /// A single static preview page shared by every preview. It is created when the type is
        /// first used and reloaded by changing its webview Source.
        /// </summary>
        private static WebViewPage videoPreviewWebViewPage = new WebViewPage("VideoPreview", true, "");
        /// <summary>
        /// Download queue with the newest item at index 0. Only the item at index 0 reports
        /// progress to the preview and gets the completion dialog.
        /// </summary>
        private static ObservableCollection<LiveWallpaperListViewModel> downloadLiveWallpaperList = new ObservableCollection<LiveWallpaperListViewModel>();
        /// <summary>
        /// The item shown in the preview overlay. SetWallpaperEvent and CollectWallpaperEvent act
        /// on it.
        /// </summary>
        private static LiveWallpaperListViewModel previewLiveWallpaper = new LiveWallpaperListViewModel();
        /// <summary>
        /// Set to true when the hotkey opens an EmoticonWindow; while it is true, the hotkey opens
        /// no further window.
        /// </summary>
        public static bool isShowEmoticon = false;
        /// <summary>
        /// Static so that the static download callbacks at the end of the class can update the
        /// player and its progress bar.
        /// </summary>
        public static PlayerViewModel playerViewModel = new PlayerViewModel();
        public static ProgressBarViewModel progressBarViewModel = new ProgressBarViewModel();

        /// <summary>
        /// InitializeComponent must run first, because InitMainPage touches named elements. The
        /// storyboards are looked up after InitMainPage starts; none of them is begun before its
        /// first await.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            eventBus.Register(this);
            InitMainPage();
            openMenu = (Storyboard)drawerGrid.FindResource("OpenDrawer");
            closeMenu = (Storyboard)drawerGrid.FindResource("CloseDrawer");
            refreshButtonRotateStoryboard = (Storyboard)FindResource("RefreshButtonRotateStoryboard");
            banerRefreshButtonRotateStoryboard = (Storyboard)FindResource("BanerRefreshButtonRotateStoryboard");
            showWebviewGridStoryboard = (Storyboard)FindResource("ShowWebviewGridStoryboard");
            hideWebviewGridStoryboard = (Storyboard)FindResource("HideWebviewGridStoryboard");
            // Any exception while opening the pipe host is swallowed, so the window still opens
            // without the pipe service.
            try
            {
                RegisterServiceHost();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A ServiceHost built from an object requires InstanceContextMode.Single, which the class
        /// attribute sets. The endpoint serves IC2SMessages over a named pipe on the fixed local
        /// address.
        /// </summary>
        private void RegisterServiceHost()
        {
            _clientID = Guid.NewGuid();
            _serverHost = new ServiceHost(this);
            _serverHost.AddServiceEndpoint(typeof(SearchPictureTool_WPF.Util.IPCUtil.IC2SMessages), new NetNamedPipeBinding(), "net.pipe://localhost/SearchPictureTool");
            _serverHost.Open();
        }

        /// <summary>
        /// Called by pipe clients. With reentrant concurrency, calls are served one at a time on
        /// this single instance.
        /// </summary>
        public void Register(Guid clientID)
        {
            if (!_registeredClients.Contains(clientID))
            {
                _registeredClients.Add(clientID);
            }
        }

        /// <summary>
        /// Close can throw on a faulted channel. Abort in finally ends the channel whether or not
        /// Close succeeded.
        /// </summary>
        private void CloseChannel(ICommunicationObject channel)
        {
            try
            {
                channel.Close();
            }
            catch (Exception)
            {
            }
            finally
            {
                channel.Abort();
            }
        }

        /// <summary>
        /// Only the exact, case-sensitive text "Show" has an effect; any other command is ignored.
        /// </summary>
        public void DisplayCommandOnServer(string text)
        {
            if (text == "Show")
            {
                ShowWindow();
            }
        }

        /// <summary>
        /// Brings the window back from the tray. A minimized window becomes Normal, and a maximized
        /// one stays maximized.
        /// </summary>
        private void ShowWindow()
        {
            InitializeComponent();
            ShowInTaskbar = true;
            Activate();
            Show();
            WindowState = WindowState == WindowState.Minimized ? WindowState.Normal : WindowState;
        }

        /// <summary>
        /// This is async void, so the constructor does not wait for it. The code runs synchronously
        /// up to the first await on GetMainWindowConfig and continues later on the UI thread.
        /// </summary>
        private async void InitMainPage()
        {
            // A left click on the tray icon restores the window through Icon_Click.
            App._NotifyIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(Icon_Click);
            ResignHotKey();
            drawerListView.ItemsSource = DrawerMenu.drawerMenuList;
            drawer2ListView.ItemsSource = DrawerMenu.drawer2MenuList;
            // 首页在框架中打开，选中“首页”菜单即导航到它
            homePage = new MainPage();
            // Setting index 0 raises drawerListView_SelectionChanged. For the Home item that calls
            // ReturnHomePage, which navigates to homePage, so homePage must exist before this
            // line.
            drawerListView.SelectedIndex = 0;
            // Later changes to the setting reach the window through
            // SettingHelper_StaticPropertyChanged.
            Topmost = SettingHelper.MainWindowTopmost;
            SettingHelper.StaticPropertyChanged += SettingHelper_StaticPropertyChanged;
            playerViewModel.GetPlayList("PlayerList");
            PlayerGrid.DataContext = playerViewModel;
            // When the value changes, volumeSlider_ValueChanged runs. It writes the value back to
            // AudioVolume and pushes it to the live wallpaper.
            volumeSlider.Value = SettingHelper.AudioVolume;
            progressBarViewModel.Init();
            downloadProgressSimplePanel.DataContext = progressBarViewModel;
            // Setting the combo index raises intervalComboBox_SelectionChanged, which writes the
            // interval back to playerViewModel and posts UpdateSettingEvent.
            InitIntervalComboBox();
            await GetMainWindowConfig();
            UpdateLoginStatus(null, true, false);
            await Task.Delay(1100);
            userHeadTextStackPanel.Visibility = Visibility.Visible;
            // The preview URL is a format string: {0} takes the video path and {1} the collected
            // flag. Startup loads it with an empty path and 0, using App.appurl's URL when
            // App.videoPreview_URL is empty.
            videoPreviewWebViewPage.webview.Source = new Uri(string.Format(string.IsNullOrEmpty(App.videoPreview_URL) ? App.appurl.videoPreview_URL : App.videoPreview_URL, string.Empty, 0));
            // A failed preview navigation shows a toast and closes the preview overlay.
            videoPreviewWebViewPage.webview.NavigationCompleted += new EventHandler<CoreWebView2NavigationCompletedEventArgs>(Webview_NavigationCompleted);
            webviewFrame.Navigate(videoPreviewWebViewPage);
            // Restores the last play-list item. A stored index outside the list falls back to 0;
            // for example, 7 with 5 items selects index 0. The selection runs
            // playListListView_SelectionChanged, which applies that item.
            if (playListListView.Items.Count > 0)
            {
                if (SettingHelper.LastPlayListIndex < playListListView.Items.Count)
                {
                    playListListView.SelectedIndex = SettingHelper.LastPlayListIndex;
                }
                else
                {
                    playListListView.SelectedIndex = 0;
                }
            }
            else
            {
                // With an empty play list, the saved index is reset and the loading image stands
                // in for the current item.
                SettingHelper.LastPlayListIndex = 0;
                playNowImageBrush.DataContext = new PlayListViewModel() { Photo_pathIS = Utils.GetImgBitmapImage("pack://application:,,,/Assets/Loading/ic_loading.png", true, null, 100) };
            }
        }

        /// <summary>
        /// 主窗口的远程配置：版权声明，以及搜索框的热词提示。首页重新加载时也会调用
        /// </summary>
        public async Task GetMainWindowConfig()
        {
            try
            {
                SearchPictureTool_WPF.Model.ApiModel.QueryConfigModel.BaseQueryConfigModel queryConfig = await Communicator.GetQueryConfig(QueryConfigKey.stsq_image_copy_right_notice_pc);
                if (queryConfig.code == 200)
                {
                    SearchPictureTool_WPF.Model.ApiModel.QueryConfigModel.stsq_image_copy_right_noticeModel notice = JsonConvert.DeserializeObject<SearchPictureTool_WPF.Model.ApiModel.QueryConfigModel.stsq_image_copy_right_noticeModel>(queryConfig.data);
                    // The notice is shown only while it is switched on and its key differs from
                    // the accepted one. Accepting stores the key, so each key is confirmed once.
                    if (notice.open && SettingHelper.CopyRightKey != notice.key)
                    {
                        CustomerDialog noticeDialog = new CustomerDialog(notice.title, notice.content, notice.positiveText, Utils.GetResource("Public_Exit_App"), 400d, 350d);
                        if (noticeDialog.ShowDialog() == true)
                        {
                            SettingHelper.CopyRightKey = notice.key;
                        }
                        else
                        {
                            // Any dialog result other than true, including closing it, ends the
                            // application.
                            Application.Current.Shutdown();
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // This call is outside the try, so an exception from it reaches the awaiting caller. A
            // null or empty result only shows the no-network toast.
            List<SearchRankingModel> rankingList = await Communicator.GetRandomSearchRankingImage(1);
            if (rankingList != null && rankingList.Count != 0)
            {
                // The first hot word becomes the search bar placeholder. searchBar_SearchStarted
                // searches for it when the text box is blank.
                HandyControl.Controls.InfoElement.SetPlaceholder(searchBar, rankingList[0].searchTip);
            }
            else
            {
                Utils.SendToast(Utils.GetResource("No_Network"), null);
            }
        }

        /// <summary>
        /// 托盘“置顶”等处修改 MainWindowTopmost 后同步到窗口
        /// </summary>
        private void SettingHelper_StaticPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The static event can be raised from any thread, so the Topmost update is marshalled
            // to the window's dispatcher.
            if (e.PropertyName == nameof(SettingHelper.MainWindowTopmost))
            {
                Utils.RunOnUIThread(Dispatcher, () => { Topmost = SettingHelper.MainWindowTopmost; });
            }
        }

        /// <summary>
        /// Maps the interval in seconds to a combo index: 600→1, 1800→2, 3600→3, 7200→4 and
        /// 21600→5. A stopped player or any other value selects 0, meaning off.
        /// intervalComboBox_SelectionChanged holds the inverse mapping, and setting the index here
        /// triggers it.
        /// </summary>
        private void InitIntervalComboBox()
        {
            if (!playerViewModel.IsPlay)
            {
                intervalComboBox.SelectedIndex = 0;
                return;
            }
            switch (playerViewModel.AutoChangeIntervalIndex)
            {
                case 600:
                    intervalComboBox.SelectedIndex = 1;
                    break;
                case 1800:
                    intervalComboBox.SelectedIndex = 2;
                    break;
                case 3600:
                    intervalComboBox.SelectedIndex = 3;
                    break;
                case 7200:
                    intervalComboBox.SelectedIndex = 4;
                    break;
                case 21600:
                    intervalComboBox.SelectedIndex = 5;
                    break;
                default:
                    intervalComboBox.SelectedIndex = 0;
                    break;
            }
        }

        /// <summary>
        /// Both hotkeys are registered by name, so AddOrReplace swaps an earlier binding. The
        /// HotKeyEvent handler calls this again after the shortcut settings change. The wallpaper
        /// shortcut defaults to "Ctrl+Alt+Y".
        /// </summary>
        private void ResignHotKey()
        {
            TryRegHotkey("Emoticon", SettingHelper.ShortcutEmoticon, new EventHandler<HotkeyEventArgs>(EmoticonHotKey));
            TryRegHotkey("Wallpaper", SettingHelper.Get<string>("ShortcutWallpaper", "Ctrl+Alt+Y"), new EventHandler<HotkeyEventArgs>(WallpaperHotKey));
        }

        /// <summary>
        /// 换壁纸快捷键，与托盘“换壁纸”相同
        /// </summary>
        private async void WallpaperHotKey(object sender, HotkeyEventArgs e)
        {
            await DesktopWallpaperUtil.CheckAndSetRandomDesktopWallpaper();
        }

        /// <summary>
        /// Works only while a top-level window with the given class name exists; otherwise an info
        /// dialog is shown instead.
        /// </summary>
        private void EmoticonHotKey(object sender, HotkeyEventArgs e)
        {
            if (Utils.FindWindow("WeChatMainWndForPC", null) == IntPtr.Zero)
            {
                new CustomerDialog(Utils.GetResource("Public_Info"), Utils.GetResource("DT_Can't_Find_Wechat"), MessageBoxButton.OK).ShowDialog();
                return;
            }
            if (!isShowEmoticon)
            {
                isShowEmoticon = true;
                EmoticonWindow emoticonWindow = new EmoticonWindow();
                emoticonWindow.Show();
            }
        }

        /// <summary>
        /// Strings that parse to no key or to no modifier are not registered at all. Registration
        /// errors, such as a combination already held by another program, are swallowed, and that
        /// hotkey stays unbound.
        /// </summary>
        private void TryRegHotkey(string name, string hotkeyString, EventHandler<HotkeyEventArgs> handler)
        {
            HotKeyUtils hotKey = new HotKeyUtils(hotkeyString);
            if (hotKey.key != Key.None && hotKey.modifiers != ModifierKeys.None)
            {
                try
                {
                    HotkeyManager.Current.AddOrReplace(name, hotKey.key, hotKey.modifiers, handler);
                }
                catch (Exception)
                {
                }
            }
        }

        private void Icon_Click(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Right clicks are left to the tray menu; only the left button restores the window.
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                ShowWindow();
            }
        }

        [EventSubscriber]
        public void HandleEvent(ReturnEvent searchReturnEvent)
        {
            Utils.RunOnUIThread(Dispatcher, new Action(() =>
            {
                // Back steps through the frame while more than one page is stacked. Otherwise,
                // with Home already selected, it resets to home directly. With another item
                // selected, it selects Home, whose SelectionChanged calls ReturnHomePage.
                if (App.framePageList.Count > 1 && mainFrame.CanGoBack)
                {
                    mainFrame.GoBack();
                }
                else if (drawerListView.SelectedIndex == 0)
                {
                    ReturnHomePage();
                }
                else
                {
                    drawerListView.SelectedIndex = 0;
                }
                if (searchReturnEvent.returnType == ReturnType.Webview2NotInstall)
                {
                    // Dropping the cached page makes the next LightSite visit build a new
                    // WebViewPage.
                    lightSiteWebViewPage = null;
                }
            }));
        }

        [EventSubscriber]
        public void HandleEvent(ReUpdateSettingEvent reUpdateSettingEvent)
        {
            Utils.RunOnUIThread(Dispatcher, new Action(() =>
            {
                // Copies the three player settings from the settings page's view model into the
                // shared player view model.
                playerViewModel.IsPlay = reUpdateSettingEvent.settingViewModel.AutoChangeWallpaper;
                playerViewModel.IsPlayAudio = reUpdateSettingEvent.settingViewModel.IsPlayAudio;
                playerViewModel.AutoChangeIntervalIndex = reUpdateSettingEvent.settingViewModel.AutoChangeIntervalIndex;
            }));
        }

        [EventSubscriber]
        public void HandleEvent(ClosePopupEvent closePopupEvent)
        {
            Utils.RunOnUIThread(Dispatcher, new Action(() =>
            {
                searchPopup.IsOpen = false;
            }));
        }

        [EventSubscriber]
        public void HandleEvent(WebClickVipBtnEvent webClickVipBtnEvent)
        {
            Utils.RunOnUIThread(Dispatcher, new Action(() =>
            {
                DoBuyVip();
            }));
        }

        [EventSubscriber]
        public void HandleEvent(LoginSuccessfulEvent loginSuccessfulEvent)
        {
            Utils.RunOnUIThread(Dispatcher, new Action(() =>
            {
                // An event carrying a model saves that user. The empty event posted after logout
                // makes UpdateLoginStatus read the database instead, where the user has just been
                // removed.
                UpdateLoginStatus(loginSuccessfulEvent, false, false);
            }));
        }

        [EventSubscriber]
        public void HandleEvent(UpdateLoginInfoEvent updateLoginInfoEvent)
        {
            Utils.RunOnUIThread(Dispatcher, new Action(() =>
            {
                // isUpdate true makes UpdateLoginStatus renew the token of the stored user with
                // the server.
                UpdateLoginStatus(null, false, true);
            }));
        }

        [EventSubscriber]
        public void HandleEvent(PlayListNextEnableEvent playListNextEnableEvent)
        {
            Utils.RunOnUIThread(Dispatcher, new Action(() =>
            {
                // Reached through the event that CompletedForPlayList posts with a 3 s delay. It
                // re-enables the buttons that nextButton_Click disabled.
                playerViewModel.IsNextEnable = playListNextEnableEvent.IsNextEnable;
                nextLeftButton.ISIconEnabled = true;
                nextRightButton.ISIconEnabled = true;
            }));
        }

        /// <summary>
        /// Three outcomes, each bound to the same three controls. With online login turned off, it
        /// shows a "no user" model. With no stored user, or a token the server rejects, it shows a
        /// "not logged in" model. Otherwise it shows the user's model. The login event argument is
        /// replaced locally when it is null or has no model.
        /// </summary>
        private async void UpdateLoginStatus(LoginSuccessfulEvent loginSuccessfulEvent = null, bool isStart = false, bool isUpdate = false)
        {
            // In this branch nothing is read from the database, and userHeadButton.IsEnabled is
            // left as it was.
            if (!SettingHelper.isLoginOnLine)
            {
                LoginSuccessfulModel noUserModel = new LoginSuccessfulModel();
                noUserModel.username = Utils.GetResource("Public_No_User");
                loginSuccessfulViewModel = new LoginSuccessfulViewModel(noUserModel) { LoginVipBorderVisibility = "Collapsed", isLogin = false };
                titleVipStackPanel.DataContext = loginSuccessfulViewModel;
                userHeadButton.DataContext = loginSuccessfulViewModel;
                userPopupBorder.DataContext = loginSuccessfulViewModel;
                return;
            }
            DBLoginSuccessfulDao dBLoginSuccessfulDao = new DBLoginSuccessfulDao();
            if (loginSuccessfulEvent != null && loginSuccessfulEvent.loginSuccessfulModel != null)
            {
                // The save is not awaited, so the UI update below does not wait for the database.
                dBLoginSuccessfulDao.InsertOrUpdateLoginUserAsync(loginSuccessfulEvent.loginSuccessfulModel);
            }
            else
            {
                loginSuccessfulEvent = new LoginSuccessfulEvent();
                loginSuccessfulEvent.loginSuccessfulModel = await dBLoginSuccessfulDao.GetLoginUserAsync();
                // The token is renewed only at startup or on an explicit update, not for every
                // plain login event.
                if ((isUpdate || isStart) && loginSuccessfulEvent.loginSuccessfulModel != null)
                {
                    BaseCallbackModel callback = await Communicator.GetUpdateToken(loginSuccessfulEvent.loginSuccessfulModel.token);
                    if (callback != null && callback.code == 200)
                    {
                        try
                        {
                            // Code 200 replaces the stored model with the server's data and saves
                            // it. A parse failure keeps the model read from the database.
                            loginSuccessfulEvent.loginSuccessfulModel = JsonConvert.DeserializeObject<LoginSuccessfulModel>(callback.data.ToString());
                            dBLoginSuccessfulDao.InsertOrUpdateLoginUserAsync(loginSuccessfulEvent.loginSuccessfulModel);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else if (callback != null && callback.code == 103)
                    {
                        // Code 103 shows the server's message and deletes the stored user, which
                        // the code below then treats as logged out. A null result or any other
                        // code keeps the stored user.
                        Utils.SendToast(callback.error_msg, null);
                        await new DBLoginSuccessfulDao().DeleteLoginUserAsync(loginSuccessfulEvent.loginSuccessfulModel.userId);
                        loginSuccessfulEvent.loginSuccessfulModel = null;
                    }
                }
            }
            // A web page on top of the stack receives a RefreshEvent after every login state
            // change, the startup call included.
            if (App.framePageList.Count > 0 && App.framePageList.First() == "WebViewPage")
            {
                eventBus.Post(new RefreshEvent() { page = App.framePageList.First() }, TimeSpan.Zero);
            }
            if (loginSuccessfulEvent == null || loginSuccessfulEvent.loginSuccessfulModel == null)
            {
                LoginSuccessfulModel notLoginModel = new LoginSuccessfulModel();
                notLoginModel.username = Utils.GetResource("User_Not_Login");
                loginSuccessfulViewModel = new LoginSuccessfulViewModel(notLoginModel) { LoginVipBorderVisibility = "Collapsed", isLogin = false };
                titleVipStackPanel.DataContext = loginSuccessfulViewModel;
                userHeadButton.DataContext = loginSuccessfulViewModel;
                userPopupBorder.DataContext = loginSuccessfulViewModel;
                userHeadButton.IsEnabled = true;
                return;
            }
            loginSuccessfulViewModel = new LoginSuccessfulViewModel(loginSuccessfulEvent.loginSuccessfulModel);
            titleVipStackPanel.DataContext = loginSuccessfulViewModel;
            userHeadButton.DataContext = loginSuccessfulViewModel;
            userPopupBorder.DataContext = loginSuccessfulViewModel;
            userHeadButton.IsEnabled = true;
        }

        /// <summary>
        /// Does nothing when the home page is already shown. The home page is navigated to with a
        /// cleared page stack, and 200 ms later the back journal is cleared so Back cannot return
        /// to a removed page.
        /// </summary>
        private async void ReturnHomePage()
        {
            if (mainFrame.Content == homePage)
            {
                return;
            }
            // The stack list is cleared first, so the navigation below starts a new list with only
            // the home page's title.
            App.framePageList.Clear();
            mainFrame.Navigate(homePage);
            mainFrame.Visibility = Visibility.Visible;
            // Restores the home state that mainFrame_Navigating cleared when the first page was
            // pushed.
            if (!isMenuOpen)
            {
                isMenuOpen = true;
            }
            await Task.Delay(200);
            while (mainFrame.CanGoBack)
            {
                mainFrame.NavigationService.RemoveBackEntry();
            }
        }

        [EventSubscriber]
        public void HandleEvent(ModelMoreEvent modelMoreEvent)
        {
            Utils.RunOnUIThread(Dispatcher, new Action(() =>
            {
                // kind must equal the name of a DrawerItemType present in the menu, because First
                // throws on an empty sequence. Selecting the item navigates through
                // drawerListView_SelectionChanged.
                drawerListView.SelectedItem = DrawerMenu.drawerMenuList.Where(p => p.type.ToString() == modelMoreEvent.kind).ToList().First();
            }));
        }

        [EventSubscriber]
        public void HandleEvent(H5SiteMoreEvent h5SiteMoreEvent)
        {
            Utils.RunOnUIThread(Dispatcher, new Action(() =>
            {
                // "SearchByImage" is the one kind that does not select a drawer item; it pushes a
                // plugin list page for that kind instead.
                if (h5SiteMoreEvent.kind != "SearchByImage")
                {
                    drawerListView.SelectedItem = DrawerMenu.drawerMenuList.Where(p => p.type.ToString() == h5SiteMoreEvent.kind).ToList().First();
                    return;
                }
                mainFrame.Navigate(new SmallPluginListPage(h5SiteMoreEvent.kind, h5SiteMoreEvent.title));
                mainFrame.Visibility = Visibility.Visible;
            }));
        }

        [EventSubscriber]
        public void HandleEvent(SearchByImageEvent searchByImageEvent)
        {
            Utils.RunOnUIThread(Dispatcher, new Action(async () =>
            {
                // An event carrying only a URL is first resolved to a local file. A failed
                // download shows the no-network toast and nothing is opened.
                if (searchByImageEvent.filePath == null && !string.IsNullOrEmpty(searchByImageEvent.urlPath))
                {
                    try
                    {
                        searchByImageEvent.filePath = await GetSearchByImageFilePath(searchByImageEvent.urlPath);
                    }
                    catch (Exception)
                    {
                        Utils.SendToast(Utils.GetResource("No_Network"), null);
                        return;
                    }
                }
                // An event without an engine opens the result page on its default engine.
                mainFrame.Navigate(searchByImageEvent.routeUrl == null ? new SearchImageResultPage(searchByImageEvent.filePath) : new SearchImageResultPage(searchByImageEvent.filePath, searchByImageEvent.routeUrl));
                mainFrame.Visibility = Visibility.Visible;
            }));
        }

        /// <summary>
        /// 以图片地址搜图时，网络图片先下载到临时目录，本地文件直接使用，再以该文件搜图
        /// </summary>
        private async Task<string> GetSearchByImageFilePath(string urlPath)
        {
            // Any path not starting with "http", compared case-insensitively so https is included,
            // is taken as a local file path and returned unchanged.
            if (!urlPath.StartsWith("http", StringComparison.OrdinalIgnoreCase))
            {
                return urlPath;
            }
            // The name is the MD5 of the URL with ".jpg", so repeated searches with the same URL
            // reuse the earlier download.
            string tempFilePath = FolderPath.Temp + "\\" + Utils.MD5(urlPath) + ".jpg";
            if (!System.IO.File.Exists(tempFilePath))
            {
                using (WebClient webClient = new WebClient())
                {
                    await webClient.DownloadFileTaskAsync(urlPath, tempFilePath);
                }
            }
            return tempFilePath;
        }

        [EventSubscriber]
        public void HandleEvent(SettingEvent settingEvent)
        {
            Utils.RunOnUIThread(Dispatcher, new Action(() =>
            {
                // Saves the current selection for Back, then selects Setting with the handler
                // detached, so SelectionChanged does not build a second SettingPage next to
                // SettingPage(1).
                lastDrawerSelectedIndex2 = drawerListView.SelectedIndex;
                drawerListView.SelectionChanged -= drawerListView_SelectionChanged;
                drawerListView.SelectedItem = DrawerMenu.drawerMenuList.Where(p => p.type == DrawerItemType.Setting).ToList().First();
                mainFrame.Navigate(new SettingPage(1));
                drawerListView.SelectionChanged += drawerListView_SelectionChanged;
            }));
        }

        [EventSubscriber]
        public void HandleEvent(MyCollectEvent myCollectEvent)
        {
            Utils.RunOnUIThread(Dispatcher, new Action(() =>
            {
                // Same pattern as the settings event: the selection is saved for Back, changed
                // silently, and the page is navigated here.
                lastDrawerSelectedIndex2 = drawerListView.SelectedIndex;
                drawerListView.SelectionChanged -= drawerListView_SelectionChanged;
                drawerListView.SelectedItem = DrawerMenu.drawerMenuList.Where(p => p.type == DrawerItemType.Collect).ToList().First();
                mainFrame.Navigate(new MyCollectPage());
                drawerListView.SelectionChanged += drawerListView_SelectionChanged;
            }));
        }

        [EventSubscriber]
        public void HandleEvent(ToastEvent toast)
        {
            Utils.RunOnUIThread(Dispatcher, new Action(async () =>
            {
                // A toast that repeats the visible text is dropped. A different one waits 3 s and
                // then takes over. For example, if A arrives at 0 s and B at 1 s, A hides at 3 s
                // and collapses at 3.2 s, and B shows at 4 s and collapses at 7.2 s.
                if (toastGrid.Visibility == Visibility.Visible)
                {
                    if (toastTextBlock.Text == toast.ToastText)
                    {
                        return;
                    }
                    await Task.Delay(3000);
                }
                // A toast without an icon uses the info path from the application resources.
                toastIconPath.Data = toast.ToastIconData == null ? (Application.Current.FindResource("ic_svg_path_info") as Path).Data : toast.ToastIconData;
                toastTextBlock.Text = toast.ToastText;
                toastGrid.Visibility = Visibility.Visible;
                ((Storyboard)FindResource("ShowToastStoryboard")).Begin(toastGrid);
                await Task.Delay(3000);
                ((Storyboard)FindResource("HideToastStoryboard")).Begin(toastGrid);
                await Task.Delay(200);
                toastGrid.Visibility = Visibility.Collapsed;
            }));
        }

        [EventSubscriber]
        public void HandleEvent(HotKeyEvent hotKeyEvent)
        {
            Utils.RunOnUIThread(Dispatcher, new Action(() =>
            {
                ResignHotKey();
            }));
        }

        [EventSubscriber]
        public void HandleEvent(SearchEvent searchEvent)
        {
            Utils.RunOnUIThread(Dispatcher, new Action(() =>
            {
                // Any forbidden word found as a substring of the keyword (culture-sensitive
                // IndexOf) rejects the search with a toast.
                if (App.forbidSearchWord != null && App.forbidSearchWord.Count != 0)
                {
                    foreach (string forbidWord in App.forbidSearchWord)
                    {
                        if (searchEvent.keyword.IndexOf(forbidWord) != -1)
                        {
                            Utils.SendToast(Utils.GetResource("Search_Forbid_SearchWord"), null);
                            return;
                        }
                    }
                }
                // When another page is on top, the frame and the stack list are cleared, so the
                // search page starts a new stack.
                if (App.framePageList.Count > 0 && App.framePageList.First() != "SearchPage")
                {
                    mainFrame.Source = null;
                    App.framePageList.Clear();
                }
                // A search page already on top is reused. It receives the keyword through
                // SearchKeywordEvent instead of a new NewSearchPage being pushed.
                if (App.framePageList.Count == 0 || App.framePageList.First() != "SearchPage")
                {
                    mainFrame.Navigate(new NewSearchPage(searchEvent.keyword));
                    mainFrame.Visibility = Visibility.Visible;
                }
                else if (App.framePageList.First() == "SearchPage")
                {
                    eventBus.Post(new SearchKeywordEvent(searchEvent.keyword), TimeSpan.Zero);
                }
                searchPopup.IsOpen = false;
            }));
        }

        [EventSubscriber]
        public void HandleEvent(ImageDetailEvent imageDetailEvent)
        {
            Utils.RunOnUIThread(Dispatcher, new Action(() =>
            {
                mainFrame.Navigate(new ImageViewPage(imageDetailEvent));
                mainFrame.Visibility = Visibility.Visible;
            }));
        }

        /// <summary>
        /// 首页入口：NativePage 的 routeUrl 为菜单项类型名，选中该菜单项；WebViewPage 的 routeUrl 为网页种类
        /// </summary>
        [EventSubscriber]
        public void HandleEvent(EntranceNavigateEvent entranceNavigateEvent)
        {
            Utils.RunOnUIThread(Dispatcher, new Action(() =>
            {
                CarouselImageViewModel entrance = entranceNavigateEvent.carouselImageViewModel;
                if (entrance.routeType == "NativePage")
                {
                    // FirstOrDefault means an unknown page name is ignored rather than throwing.
                    DrawerListViewModel drawerItem = DrawerMenu.drawerMenuList.Where(p => p.type.ToString() == entrance.routeUrl).FirstOrDefault();
                    if (drawerItem != null)
                    {
                        drawerListView.SelectedItem = drawerItem;
                    }
                    return;
                }
                mainFrame.Navigate(CreateWebViewPage(entrance.routeUrl, entrance.title, entrance.routeArg));
                mainFrame.Visibility = Visibility.Visible;
            }));
        }

        [EventSubscriber]
        public void HandleEvent(GuideEvent guideEvent)
        {
            Utils.RunOnUIThread(Dispatcher, new Action(() =>
            {
                // The guide overlay is shown or hidden per the event; the AppQA drawer item posts
                // it with isShow true.
                guideGrid.Visibility = guideEvent.isShow ? Visibility.Visible : Visibility.Collapsed;
            }));
        }

        private void guideUserControl_UC_CloseGuide(object sender, RoutedEventArgs e)
        {
            guideGrid.Visibility = Visibility.Collapsed;
        }

        [EventSubscriber]
        public void HandleEvent(UpdatePlayNowImageBrushEvent updatePlayNowImageBrushEvent)
        {
            Utils.RunOnUIThread(Dispatcher, new Action(() =>
            {
                playNowImageBrush.DataContext = updatePlayNowImageBrushEvent.playListViewModel;
            }));
        }

        /// <summary>
        /// 定时壁纸页的“本地管理”：打开个人中心的本地资源
        /// </summary>
        [EventSubscriber]
        public void HandleEvent(Timing2LocalResEvent timing2LocalResEvent)
        {
            Utils.RunOnUIThread(Dispatcher, new Action(() =>
            {
                // The page is created here instead of through CreateDrawerPage, so that its kind
                // list can be set after navigation.
                UserCenterPage userCenterPage = new UserCenterPage();
                lastDrawerSelectedIndex2 = drawerListView.SelectedIndex;
                drawerListView.SelectionChanged -= drawerListView_SelectionChanged;
                // The selection changes with the handler detached, so only the navigation below
                // creates a user center page.
                drawerListView.SelectedItem = DrawerMenu.drawerMenuList.Where(p => p.type == DrawerItemType.UserCenter).First();
                drawerListView.SelectionChanged += drawerListView_SelectionChanged;
                mainFrame.Navigate(userCenterPage);
                // Picks the "userlocal" kind. FirstOrDefault yields null when no such kind exists,
                // which leaves the list with no selection.
                userCenterPage.kindListViewUserControl.sourceKindListView.SelectedItem = KindSourceList.userCenterTypeList.Where(p => p.type == "userlocal").FirstOrDefault();
            }));
        }

        /// <summary>
        /// The maximize and restore buttons run the same toggle between Maximized and Normal.
        /// </summary>
        private void MaxButton_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
        }

        private void NormalButton_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
        }

        private void MinButton_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// CloseAppMode 0 hides the window to the tray. Any other value ends live wallpaper
        /// processes and shuts the application down. OnClosing uses the same rule.
        /// </summary>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            if (SettingHelper.CloseAppMode == 0)
            {
                HideWindow();
                return;
            }
            LiveWallpaperUtil.CloseLiveWallpaperByKill();
            Application.Current.Shutdown();
        }

        /// <summary>
        /// The window is only hidden, so its event registrations and the pipe host stay alive, and
        /// ShowWindow can bring it back.
        /// </summary>
        private void HideWindow()
        {
            ShowInTaskbar = false;
            Visibility = Visibility.Collapsed;
        }

        private void TitleBarGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A press within 150 ms of the previous one toggles maximize. A slower press with the
            // left button held starts a drag.
            if ((DateTime.Now - headerClickOldTime).TotalMilliseconds <= 150d)
            {
                WindowState = WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
            }
            else if (e.LeftButton == MouseButtonState.Pressed)
            {
                // The user popup is closed before the drag, since it would not follow the window.
                userPopup.IsOpen = false;
                isUserPopupMouseEnter = false;
                isUserButtonMouseEnter = true;
                DragMove();
                e.Handled = false;
            }
            // The time is stored on every press, including the one that toggled, so a quick third
            // press toggles again.
            headerClickOldTime = DateTime.Now;
        }

        private void mainFrame_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            // Navigations of frames inside a page are raised here too; only the main frame's own
            // pages go on the stack.
            if (!e.IsNavigationInitiator)
            {
                // Navigations of frames nested inside pages are ignored here.
                return;
            }
            ThicknessAnimation marginAnimation = new ThicknessAnimation();
            marginAnimation.Duration = TimeSpan.FromSeconds(0.2);
            marginAnimation.DecelerationRatio = 0.7;
            // The frame always settles with its left margin equal to the drawer width; only the
            // From value differs by case.
            marginAnimation.To = new Thickness(drawerGrid.Width, 0d, 0d, 0d);
            if (e.NavigationMode == NavigationMode.New)
            {
                // Only the first page over the home state slides in from the right, starting one
                // window width to the right.
                if (App.framePageList.Count == 0 && isMenuOpen)
                {
                    marginAnimation.From = new Thickness(window.Width, 0d, -window.Width, 0d);
                    mainFrame.BeginAnimation(FrameworkElement.MarginProperty, marginAnimation);
                }
                // The page's Title is the key pushed onto App.framePageList, and it is compared
                // elsewhere against names such as "SearchPage" and "WebViewPage". Each navigated
                // page therefore needs a matching Title.
                App.framePageList.Insert(0, (e.Content as Page).Title);
                if (isMenuOpen)
                {
                    isMenuOpen = false;
                }
            }
            else if (e.NavigationMode == NavigationMode.Back)
            {
                // Going back from the last stacked page slides the frame in from the left and
                // restores the home state.
                if (App.framePageList.Count == 1)
                {
                    marginAnimation.From = new Thickness(-window.Width, 0d, window.Width, 0d);
                    if (!isMenuOpen)
                    {
                        isMenuOpen = true;
                    }
                    mainFrame.BeginAnimation(FrameworkElement.MarginProperty, marginAnimation);
                }
                if (App.framePageList.Count > 0)
                {
                    App.framePageList.RemoveAt(0);
                }
                // Restores the selection saved by an event-driven navigation, with the handler
                // detached so no page is rebuilt.
                if (lastDrawerSelectedIndex2 != -1)
                {
                    drawerListView.SelectionChanged -= drawerListView_SelectionChanged;
                    drawerListView.SelectedIndex = lastDrawerSelectedIndex2;
                    drawerListView.SelectionChanged += drawerListView_SelectionChanged;
                }
            }
            // Pages named in NotInDrawerListViewPageList hide the drawer selection, and the
            // previous selection is kept in lastDrawerSelectedIndex. Setting -1 raises
            // SelectionChanged, which returns at once for -1.
            if (App.framePageList.Count > 0 && NotInDrawerListViewPageList.notInDrawerListViewPageList.IndexOf(App.framePageList.First()) != -1)
            {
                lastDrawerSelectedIndex = drawerListView.SelectedIndex;
                drawerListView.SelectedIndex = -1;
                lastDrawerSelectedIndex2 = -1;
            }
            else if (drawerListView.SelectedIndex == -1 && App.framePageList.Count > 0 && App.framePageList.First() != "ImageViewPage")
            {
                drawerListView.SelectionChanged -= drawerListView_SelectionChanged;
                drawerListView.SelectedIndex = lastDrawerSelectedIndex;
                drawerListView.SelectionChanged += drawerListView_SelectionChanged;
            }
            // Every navigation of the main frame closes the live-wallpaper preview.
            eventBus.Post(new ClosePreviewEvent(), TimeSpan.Zero);
        }

        protected override void OnActivated(EventArgs e)
        {
            // Posts a plain string; bus subscribers that take a string receive "OnActivated" or
            // "OnDeactivated".
            eventBus.Post("OnActivated", TimeSpan.Zero);
            base.OnActivated(e);
        }

        protected override void OnDeactivated(EventArgs e)
        {
            eventBus.Post("OnDeactivated", TimeSpan.Zero);
            // Losing focus closes the user popup and resets its hover flags.
            userPopup.IsOpen = false;
            isUserPopupMouseEnter = false;
            isUserButtonMouseEnter = true;
            base.OnDeactivated(e);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // The close is always cancelled. The window is either hidden or the application is
            // shut down, so it is never destroyed by itself.
            e.Cancel = true;
            if (SettingHelper.CloseAppMode == 0)
            {
                HideWindow();
                return;
            }
            LiveWallpaperUtil.CloseLiveWallpaperByKill();
            Application.Current.Shutdown();
        }

        private void PopupMenuItem_MouseEnter(object sender, MouseEventArgs e)
        {
            (sender as Grid).Background = Utils.FindColorInResource("popup_item_background_hover");
        }

        private void PopupMenuItem_MouseLeave(object sender, MouseEventArgs e)
        {
            (sender as Grid).Background = Utils.FindColorInResource("popup_item_background");
        }

        private void chooseMenuItemGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The grid's Tag picks the action: "0", "1" or "2". Any other tag only closes the
            // menu.
            switch ((sender as Grid).Tag.ToString())
            {
                case "0":
                    GoLogin();
                    break;
                case "1":
                    GoUserCenter();
                    break;
                case "2":
                    GoMyCollect();
                    break;
            }
            userHeadMenuPopup.IsOpen = false;
        }

        private void GoMyCollect()
        {
        }

        private void GoLogin()
        {
            new LoginWindow() { Owner = Window.GetWindow(this) }.ShowDialog();
        }

        private void GoUserCenter()
        {
            new LoginWindow() { Owner = Window.GetWindow(this) }.ShowDialog();
        }

        private void userHeadButton_Click(object sender, RoutedEventArgs e)
        {
            // A user who is not logged in gets the login web window; a logged-in user gets the
            // profile window. Both are modal.
            if (loginSuccessfulViewModel == null || !loginSuccessfulViewModel.IsLogin)
            {
                WebViewWindow loginWindow = new WebViewWindow(DrawerItemType.Login.ToString());
                loginWindow.ShowDialog();
                return;
            }
            MyInfoWindow myInfoWindow = new MyInfoWindow();
            myInfoWindow.ShowDialog();
        }

        private void settingButton_Click(object sender, RoutedEventArgs e)
        {
            // Selecting the item is enough, because drawerListView_SelectionChanged does the
            // navigation.
            drawerListView.SelectedItem = DrawerMenu.drawerMenuList.Where(p => p.type == DrawerItemType.Setting).ToList().First();
        }

        private void drawerListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // -1 comes from code that clears the selection; it must not navigate.
            if ((sender as ListView).SelectedIndex == -1)
            {
                return;
            }
            // A choice made in the drawer replaces any selection that an event-driven navigation
            // saved for Back.
            lastDrawerSelectedIndex2 = -1;
            DrawerListViewModel drawerItem = (sender as ListView).SelectedItem as DrawerListViewModel;
            // 第二个列表(开通VIP、分享等)只做动作，不留选中
            drawer2ListView.SelectedIndex = -1;
            // Every drawer choice is sent to analytics with the item type's name.
            Dictionary<string, string> properties = new Dictionary<string, string>();
            properties.Add("DrawerItemName", drawerItem.type.ToString());
            Utils.SendAnalyticsTrackEventToAppcenter("DrawerItem", properties);
            switch (drawerItem.type)
            {
                case DrawerItemType.Home:
                    ReturnHomePage();
                    break;
                case DrawerItemType.Group:
                case DrawerItemType.Donate:
                case DrawerItemType.Share:
                case DrawerItemType.AppQA:
                case DrawerItemType.FeedBack:
                    // Group titles are no pages, and Donate, Share, AppQA and FeedBack only open
                    // dialogs, so the previous selection is restored with the handler detached and
                    // the current page stays.
                    drawerListView.SelectionChanged -= drawerListView_SelectionChanged;
                    drawerListView.SelectedIndex = lastDrawerSelectedIndex1;
                    drawerListView.SelectionChanged += drawerListView_SelectionChanged;
                    if (drawerItem.type == DrawerItemType.Donate)
                    {
                        new DonateDialog() { Owner = this }.ShowDialog();
                    }
                    else if (drawerItem.type == DrawerItemType.Share)
                    {
                        new ShareWindow() { Owner = this }.ShowDialog();
                    }
                    else if (drawerItem.type == DrawerItemType.AppQA)
                    {
                        // 使用说明即引导页
                        eventBus.Post(new GuideEvent() { isShow = true }, TimeSpan.Zero);
                    }
                    else if (drawerItem.type == DrawerItemType.FeedBack)
                    {
                        new FeedbackDialog() { Owner = this }.ShowDialog();
                    }
                    break;
                case DrawerItemType.ActiveVIP:
                    DoBuyVip();
                    break;
                default:
                    // A null page means the same page is already on top or the name is unknown.
                    // The early return keeps the current page and skips updating
                    // lastDrawerSelectedIndex1.
                    Page page = CreateDrawerPage(drawerItem);
                    if (page == null)
                    {
                        return;
                    }
                    // Clearing Source and the stack list makes the new page the root of a new
                    // stack. mainFrame_Navigating then sees an empty list and runs the slide-in.
                    mainFrame.Source = null;
                    App.framePageList.Clear();
                    mainFrame.Navigate(page);
                    mainFrame.Visibility = Visibility.Visible;
                    break;
            }
            // Remembered so that action-only items can put the selection back.
            lastDrawerSelectedIndex1 = drawerListView.SelectedIndex;
        }

        /// <summary>
        /// 按菜单项的页面名创建页面；已在最上层的设置页和个人中心不重复打开
        /// </summary>
        private Page CreateDrawerPage(DrawerListViewModel drawerItem)
        {
            // WebViewPage items are excluded because several drawer items share that name but show
            // different sites.
            if (App.framePageList.Count != 0 && App.framePageList.First() == drawerItem.subTypeName && drawerItem.subTypeName != nameof(WebViewPage))
            {
                return null;
            }
            switch (drawerItem.subTypeName)
            {
                case nameof(LiveWallpaperPage):
                    return new LiveWallpaperPage();
                case nameof(TimingWallpaperPage):
                    return new TimingWallpaperPage();
                case nameof(DesktopWidgetPage):
                    return new DesktopWidgetPage();
                case nameof(UserCenterPage):
                    return new UserCenterPage();
                case nameof(SettingPage):
                    return new SettingPage();
                case nameof(WebViewPage):
                    return CreateWebViewPage(drawerItem.routeUrl, drawerItem.title, drawerItem.routeArg);
            }
            // A name not handled above gives null, so the drawer selection changes without any
            // navigation.
            return null;
        }

        /// <summary>
        /// routeUrl 为 WebViewPage 的种类。WebViewPage 没有小插件和以图搜图的地址，这两种打开插件列表页和以图搜图页；
        /// 轻站与小插件页面缓存复用，专题页重建前释放上一个网页
        /// </summary>
        private Page CreateWebViewPage(string routeUrl, string title, string routeArg)
        {
            switch (routeUrl)
            {
                case "SmallPlugin":
                    if (smallPluginSmallPluginListPage == null)
                    {
                        smallPluginSmallPluginListPage = new SmallPluginListPage(DrawerItemType.SmallPlugin.ToString(), title);
                    }
                    return smallPluginSmallPluginListPage;
                case "SearchByImage":
                    return new SearchByImagePage();
                case "LightSite":
                    if (lightSiteWebViewPage == null)
                    {
                        lightSiteWebViewPage = new WebViewPage(DrawerItemType.LightSite.ToString(), title, "");
                    }
                    return lightSiteWebViewPage;
                case "ImageFeature":
                    if (imageFeatureWebViewPage != null)
                    {
                        imageFeatureWebViewPage.DisposeWebview();
                    }
                    // A null routeArg is passed on as an empty string.
                    imageFeatureWebViewPage = new WebViewPage(routeUrl, true, "", "", routeArg ?? string.Empty);
                    return imageFeatureWebViewPage;
                default:
                    return new WebViewPage(routeUrl, true, "", "", routeArg ?? string.Empty);
            }
        }

        private void searchBar_SearchStarted(object sender, HandyControl.Data.FunctionEventArgs<string> e)
        {
            // A blank search box searches for the placeholder hot word set by GetMainWindowConfig.
            string keyword = string.IsNullOrWhiteSpace(searchBar.Text) ? HandyControl.Controls.InfoElement.GetPlaceholder(searchBar) : searchBar.Text;
            eventBus.Post(new SearchEvent(keyword), TimeSpan.Zero);
        }

        private void SearchByImageButton_Click(object sender, RoutedEventArgs e)
        {
            drawerListView.SelectedItem = DrawerMenu.drawerMenuList.Where(p => p.type == DrawerItemType.SearchByImage).ToList().First();
        }

        /// <summary>
        /// The button is disabled for 1 s to throttle repeated clicks. The page on top, the home
        /// page included, gets a RefreshEvent.
        /// </summary>
        private async void refreshButton_Click(object sender, RoutedEventArgs e)
        {
            banerRefreshButtonRotateStoryboard.Begin();
            refreshButton.IsEnabled = false;
            if (App.framePageList.Count > 0)
            {
                eventBus.Post(new RefreshEvent() { page = App.framePageList.First() }, TimeSpan.Zero);
            }
            await Task.Delay(1000);
            refreshButton.IsEnabled = true;
        }

        private void returnButton_Click(object sender, RoutedEventArgs e)
        {
            // The event is handled by this class's ReturnEvent handler, so this button behaves
            // like any other return request.
            eventBus.Post(new ReturnEvent(), TimeSpan.Zero);
        }

        /// <summary>
        /// async void. The popup opens once history has loaded, before the hot words arrive, and
        /// those fill in afterwards.
        /// </summary>
        private async void InitSearchPopup()
        {
            historySearchViewModelList.Clear();
            searchRankingViewModelList.Clear();
            // At most 20 history entries are shown. The list is bound only when there is at least
            // one.
            ObservableCollection<DBSearchModel> historyList = await DBSearchDao.QueryHistoryAsync(20);
            if (historyList != null && historyList.Count != 0)
            {
                historyListListView.ItemsSource = historySearchViewModelList;
                foreach (DBSearchModel item in historyList)
                {
                    historySearchViewModelList.Add(new KeywordListViewModel() { keyword = item.keyword });
                }
            }
            searchPopup.IsOpen = true;
            SearchPictureTool_WPF.Model.ApiModel.SearchHotwordModel hotwordModel = await Communicator.GetRandomSearchRankingImage();
            // No hot words, whether from a failed request or an empty answer, shows the no-network
            // toast.
            if (hotwordModel != null && hotwordModel.data.Count() != 0)
            {
                hotListListView.ItemsSource = searchRankingViewModelList;
                foreach (SearchPictureTool_WPF.Model.ApiModel.SearchHotwordModel.Datum item in hotwordModel.data)
                {
                    searchRankingViewModelList.Add(new SearchRankingViewModel(item));
                }
            }
            else
            {
                Utils.SendToast(Utils.GetResource("No_Network"), null);
            }
        }

        private void searchBar_GotMouseCapture(object sender, MouseEventArgs e)
        {
            // Reacts only when the capture comes from the search bar itself and the popup is
            // closed, so repeated clicks do not reload it.
            if (!searchPopup.IsOpen && e.OriginalSource.GetType() == typeof(HandyControl.Controls.SearchBar))
            {
                InitSearchPopup();
            }
        }

        private void window_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!searchPopup.IsOpen)
            {
                return;
            }
            // A click outside the search bar, for which Utils.FindVisualParentPopup also returns
            // false, closes the popup.
            if (e.Source.GetType() != typeof(HandyControl.Controls.SearchBar) && !Utils.FindVisualParentPopup(e.Source as DependencyObject))
            {
                searchPopup.IsOpen = false;
            }
        }

        private void Tag_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The tag's content is the keyword. It is copied into the box, searched and the popup
            // closed.
            string keyword = (sender as HandyControl.Controls.Tag).Content.ToString();
            searchBar.Text = keyword;
            eventBus.Post(new SearchEvent(keyword), TimeSpan.Zero);
            searchPopup.IsOpen = false;
        }

        private void Tag_Closing(object sender, EventArgs e)
        {
            string keyword = (sender as HandyControl.Controls.Tag).Content.ToString();
            // Removes the first entry with this keyword. The database delete on the next line is
            // not awaited.
            historySearchViewModelList.Remove(historySearchViewModelList.Where(p => p.keyword == keyword).ToList()[0]);
            dBSearchDao.DeleteHistoryKeywordAsync(keyword);
        }

        private async void deleteAllhistoryButton_Click(object sender, RoutedEventArgs e)
        {
            CustomerDialog dialog = new CustomerDialog(Utils.GetResource("Public_Info"), Utils.GetResource("Remove_All_History"), MessageBoxButton.OKCancel);
            if (dialog.ShowDialog() == true)
            {
                // Deletes every history row through the shared connection, then empties the bound
                // list.
                await App._Connection.QueryAsync<DBSearchModel>("delete from DBSearchModel");
                historySearchViewModelList.Clear();
            }
        }

        private void messageButton_Click(object sender, RoutedEventArgs e)
        {
        }

        private void openBrowserButton_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("http://www.picturesearch.example/");
        }

        private void openStoreButton_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("ms-windows-store://pdp/?productid=YOUR_STORE_PRODUCT_ID");
        }

        private void appButton_Click(object sender, RoutedEventArgs e)
        {
            downloadAppPopup.IsOpen = true;
        }

        private void likeButton_Click(object sender, RoutedEventArgs e)
        {
            new DonateDialog().ShowDialog();
        }

        private void _RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            // Marking the request handled stops enclosing scroll viewers from scrolling to bring
            // the element into view.
            e.Handled = true;
        }

        private void themeButton_Click(object sender, RoutedEventArgs e)
        {
            // The current theme is selected before the popup opens. The SelectionChanged this
            // raises closes themePopup, and the IsOpen line that follows reopens it.
            themeColorPopupListView.ItemsSource = ThemeConstants.themeList;
            if (!string.IsNullOrEmpty(SettingHelper.Theme))
            {
                themeColorPopupListView.SelectedItem = ThemeConstants.themeList.Where(p => p.themeName == SettingHelper.Theme).FirstOrDefault();
            }
            themePopup.IsOpen = true;
        }

        private void themeColorPopupListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            themePopup.IsOpen = false;
            ThemeViewModel theme = themeColorPopupListView.SelectedItem as ThemeViewModel;
            // A web page on top is refreshed only when the chosen theme differs from the stored
            // one.
            if (SettingHelper.Theme != theme.themeName && App.framePageList.Count > 0 && App.framePageList.First() == "WebViewPage")
            {
                eventBus.Post(new RefreshEvent() { page = App.framePageList.First() }, TimeSpan.Zero);
            }
            SettingHelper.Theme = theme.themeName;
            // Applies the stored theme. The VIP icon in the title bar is then redrawn through its
            // view model.
            Utils.ChooseTheme();
            (titleVipStackPanel.DataContext as LoginSuccessfulViewModel).UpdateVipPathTheme();
        }

        private void volumeSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The slider value is truncated to an int; 37.8 is stored as 37.
            SettingHelper.AudioVolume = (int)e.NewValue;
            UpdateLiveWallpaperVolume();
        }

        private void UpdateLiveWallpaperVolume()
        {
            // Posts the player settings first, then builds and applies the live wallpaper options,
            // in that order.
            eventBus.Post(new UpdateSettingEvent(playerViewModel), TimeSpan.Zero);
            LiveWallpaperOptions options = new LiveWallpaperOptions();
            options.BuildSetOptions();
            options.UpdateSetOptions();
        }

        private void playorPauseButton_Click(object sender, RoutedEventArgs e)
        {
            // InitIntervalComboBox sets an index that raises intervalComboBox_SelectionChanged.
            // That handler can set IsPlay again and post UpdateSettingEvent before the post here.
            playerViewModel.IsPlay = !playerViewModel.IsPlay;
            InitIntervalComboBox();
            eventBus.Post(new UpdateSettingEvent(playerViewModel), TimeSpan.Zero);
        }

        private void volumeButton_Click(object sender, RoutedEventArgs e)
        {
            playerViewModel.IsPlayAudio = !playerViewModel.IsPlayAudio;
            UpdateLiveWallpaperVolume();
        }

        private void nextButton_Click(object sender, RoutedEventArgs e)
        {
            // The buttons wrap around. With 4 items, left from index 0 goes to 3, and right from 3
            // goes to 0. The new selection applies the item through
            // playListListView_SelectionChanged.
            if ((sender as Control.BarIconButton).Tag.ToString() == "left")
            {
                playListListView.SelectedIndex = playListListView.SelectedIndex == 0 ? playListListView.Items.Count - 1 : playListListView.SelectedIndex - 1;
            }
            else
            {
                playListListView.SelectedIndex = playListListView.SelectedIndex >= playListListView.Items.Count - 1 ? 0 : playListListView.SelectedIndex + 1;
            }
            SettingHelper.LastPlayListIndex = playListListView.SelectedIndex;
            eventBus.Post(new UpdateSettingEvent(playerViewModel), TimeSpan.Zero);
            // Both next buttons stay disabled until PlayListNextEnableEvent re-enables them.
            playerViewModel.IsNextEnable = false;
            (sender as Control.BarIconButton).ISIconEnabled = false;
        }

        private async void ChangeNextButtonEnable()
        {
            playerViewModel.IsNextEnable = false;
            await Task.Delay(3000);
            playerViewModel.IsNextEnable = true;
        }

        private void intervalComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 stops auto-change. Indexes 1 to 5 set the interval in seconds, from 600 (10
            // min) to 21600 (6 h), and start it. Any other index leaves the player as it is and
            // still posts the settings.
            switch (intervalComboBox.SelectedIndex)
            {
                case 0:
                    playerViewModel.IsPlay = false;
                    break;
                case 1:
                    playerViewModel.AutoChangeIntervalIndex = 600;
                    playerViewModel.ChangeIsPlay(true);
                    break;
                case 2:
                    playerViewModel.AutoChangeIntervalIndex = 1800;
                    playerViewModel.ChangeIsPlay(true);
                    break;
                case 3:
                    playerViewModel.AutoChangeIntervalIndex = 3600;
                    playerViewModel.ChangeIsPlay(true);
                    break;
                case 4:
                    playerViewModel.AutoChangeIntervalIndex = 7200;
                    playerViewModel.ChangeIsPlay(true);
                    break;
                case 5:
                    playerViewModel.AutoChangeIntervalIndex = 21600;
                    playerViewModel.ChangeIsPlay(true);
                    break;
            }
            eventBus.Post(new UpdateSettingEvent(playerViewModel), TimeSpan.Zero);
        }

        private void circulateButton_Click(object sender, RoutedEventArgs e)
        {
            playerViewModel.ChangeCirculateMode();
        }

        private void userHeadButton_MouseEnter(object sender, MouseEventArgs e)
        {
            userPopup.IsOpen = true;
            isUserButtonMouseEnter = true;
        }

        /// <summary>
        /// The popup stays open for 2 s after leaving. For example, leaving the button at 0 s and
        /// entering the popup at 1 s keeps it open, because a flag is set when the check runs at 2
        /// s.
        /// </summary>
        private async void userHeadButton_MouseLeave(object sender, MouseEventArgs e)
        {
            isUserButtonMouseEnter = false;
            await Task.Delay(2000);
            if (!isUserPopupMouseEnter && !isUserButtonMouseEnter)
            {
                userPopup.IsOpen = false;
            }
        }

        private void userPopup_MouseEnter(object sender, MouseEventArgs e)
        {
            isUserPopupMouseEnter = true;
        }

        private async void userPopup_MouseLeave(object sender, MouseEventArgs e)
        {
            isUserPopupMouseEnter = false;
            await Task.Delay(2000);
            if (!isUserPopupMouseEnter && !isUserButtonMouseEnter)
            {
                userPopup.IsOpen = false;
            }
        }

        private void userPopupFeedbackButton_Click(object sender, RoutedEventArgs e)
        {
            new FeedbackDialog().ShowDialog();
        }

        private void userPopupSupportButton_Click(object sender, RoutedEventArgs e)
        {
            new DonateDialog().ShowDialog();
        }

        /// <summary>
        /// Logging out awaits the delete before posting an empty LoginSuccessfulEvent.
        /// UpdateLoginStatus then finds no stored user and shows the logged-out state.
        /// </summary>
        private async void userPopupLoginButton_Click(object sender, RoutedEventArgs e)
        {
            if (loginSuccessfulViewModel == null || !loginSuccessfulViewModel.IsLogin)
            {
                WebViewWindow loginWindow = new WebViewWindow(DrawerItemType.Login.ToString());
                loginWindow.ShowDialog();
            }
            else
            {
                await new DBLoginSuccessfulDao().DeleteLoginUserAsync(loginSuccessfulViewModel.UserId);
                eventBus.Post(new LoginSuccessfulEvent(), TimeSpan.Zero);
            }
            userPopup.IsOpen = false;
        }

        private void userPopupUserButton_Click(object sender, RoutedEventArgs e)
        {
            if (loginSuccessfulViewModel == null || !loginSuccessfulViewModel.IsLogin)
            {
                WebViewWindow loginWindow = new WebViewWindow(DrawerItemType.Login.ToString());
                loginWindow.ShowDialog();
                return;
            }
            MyInfoWindow myInfoWindow = new MyInfoWindow();
            myInfoWindow.ShowDialog();
        }

        private void vipButton_Click(object sender, RoutedEventArgs e)
        {
            // With the list emptied, mainFrame_Navigating treats the VIP page as the first page of
            // a new stack.
            App.framePageList.Clear();
            DoBuyVip();
        }

        /// <summary>
        /// Requires a logged-in user; otherwise only the login window opens. The selection is saved
        /// for Back and then cleared with the handler detached, since VIP is not a drawer page.
        /// </summary>
        private void DoBuyVip()
        {
            if (loginSuccessfulViewModel == null || !loginSuccessfulViewModel.IsLogin)
            {
                WebViewWindow loginWindow = new WebViewWindow(DrawerItemType.Login.ToString());
                loginWindow.ShowDialog();
                return;
            }
            if (vipWebViewPage != null)
            {
                vipWebViewPage.DisposeWebview();
            }
            vipWebViewPage = new WebViewPage("Vip", true, "");
            lastDrawerSelectedIndex2 = drawerListView.SelectedIndex;
            drawerListView.SelectionChanged -= drawerListView_SelectionChanged;
            drawerListView.SelectedIndex = -1;
            drawerListView.SelectionChanged += drawerListView_SelectionChanged;
            mainFrame.Navigate(vipWebViewPage);
            mainFrame.Visibility = Visibility.Visible;
        }

        private void userCenterButton_Click(object sender, RoutedEventArgs e)
        {
            drawerListView.SelectedItem = DrawerMenu.drawerMenuList.Where(p => p.type == DrawerItemType.UserCenter).ToList().First();
        }

        private void clearPlayListButton_Click(object sender, RoutedEventArgs e)
        {
            // StaysOpen keeps the play-list popup open while the modal dialog takes focus, and it
            // is reset once the dialog closes.
            playListPopup.StaysOpen = true;
            CustomerDialog dialog = new CustomerDialog(Utils.GetResource("Public_Info"), Utils.GetResource("Play_List_Remove_All"), MessageBoxButton.OKCancel);
            if (dialog.ShowDialog() == true)
            {
                // The database delete is not awaited; both lists are emptied at once.
                new DBImageCollectDao().DeleteCollectImageByTagIDAsync(DBImageCollectDao.PlayListTagId);
                playerViewModel.PlayListViewModelList.Clear();
                playerViewModel.CollectList.Clear();
            }
            playListPopup.StaysOpen = false;
        }

        private void playListRoundButton_Click(object sender, RoutedEventArgs e)
        {
            playListPopup.IsOpen = true;
        }

        private void playListListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            PlayListViewModel playItem = playListListView.SelectedItem as PlayListViewModel;
            // A null item, from an emptied or cleared list, shows the loading image instead.
            if (playItem == null)
            {
                playNowImageBrush.DataContext = new PlayListViewModel() { Photo_pathIS = Utils.GetImgBitmapImage("pack://application:,,,/Assets/Loading/ic_loading.png", true, null, 100) };
                return;
            }
            SettingHelper.LastPlayListIndex = playListListView.SelectedIndex;
            playNowImageBrush.DataContext = playItem;
            // Applies the chosen item, posts the player settings and disables the next buttons
            // until the completion event re-enables them.
            playItem.Set();
            eventBus.Post(new UpdateSettingEvent(playerViewModel), TimeSpan.Zero);
            playerViewModel.IsNextEnable = false;
        }

        private void playListCollectButton_Click(object sender, RoutedEventArgs e)
        {
            // The button's Tag holds the image id. First requires that id in both the play list
            // and the collect list.
            PlayListViewModel playItem = playerViewModel.PlayListViewModelList.Where(p => p.Img_id == (sender as Button).Tag.ToString()).First();
            DBImageCollectModel collectModel = playerViewModel.CollectList.Where(p => p.img_id == (sender as Button).Tag.ToString()).First();
            // Internet resources toggle their collected state in place and are saved with tag id
            // -2 and the LIVE kind. Local items go through AddCollectWindow, whose dialog result
            // becomes IsCollected.
            if (playItem.lv_isInternetRes)
            {
                playItem.IsCollected = !playItem.IsCollected;
                collectModel.iscollect = !collectModel.iscollect;
                collectModel.collect_tag_id = -2;
                collectModel.item_type = CollectKind.LIVE.ToString();
                new DBImageCollectDao().UpdateOrInsertLiveModelListDBAsync(collectModel);
            }
            else
            {
                playListPopup.StaysOpen = true;
                AddCollectWindow addCollectWindow = new AddCollectWindow(new SearchResultListViewModel(collectModel), true);
                playItem.IsCollected = addCollectWindow.ShowDialog().Value;
                playListPopup.StaysOpen = false;
            }
        }

        private async void playListDeleteButton_Click(object sender, RoutedEventArgs e)
        {
            PlayListViewModel playItem = playerViewModel.PlayListViewModelList.Where(p => p.Img_id == (sender as Button).Tag.ToString()).First();
            // The item leaves the list only when Delete reports more than zero affected rows.
            if (await playItem.Delete() > 0)
            {
                playerViewModel.PlayListViewModelList.Remove(playItem);
            }
        }

        [EventSubscriber]
        public void HandleEvent(PreviewLiveWallpaperEvent previewLiveWallpaperEvent)
        {
            Utils.RunOnUIThread(Dispatcher, new Action(async () =>
            {
                // Kept for the SetWallpaper and CollectWallpaper events sent from the preview
                // page.
                previewLiveWallpaper = previewLiveWallpaperEvent.liveWallpaperListViewModel;
                // Without a preview URL, the download starts straight away. The formatting below
                // then throws for a null or empty format, or an empty URI, and the outer catch
                // leaves the overlay hidden.
                if (string.IsNullOrEmpty(App.videoPreview_URL))
                {
                    DownloadLiveWallpaper(previewLiveWallpaperEvent.liveWallpaperListViewModel);
                }
                try
                {
                    ObservableCollection<DBImageCollectModel> collectList = await DBImageCollectDao.QueryImageCollectListDBByInternetfilePathAsync(previewLiveWallpaperEvent.liveWallpaperListViewModel.internetfilePath);
                    try
                    {
                        // The collected flag is 1 when the video's internet path is already in the
                        // collection database, and 0 otherwise.
                        if (collectList != null && collectList.Count != 0)
                        {
                            videoPreviewWebViewPage.webview.Source = new Uri(string.Format(App.videoPreview_URL, previewLiveWallpaperEvent.liveWallpaperListViewModel.internetfilePath, 1));
                        }
                        else
                        {
                            videoPreviewWebViewPage.webview.Source = new Uri(string.Format(App.videoPreview_URL, previewLiveWallpaperEvent.liveWallpaperListViewModel.internetfilePath, 0));
                        }
                    }
                    catch (Exception)
                    {
                        // The fallback passes only the path. A format that uses {1} throws again,
                        // and the outer catch leaves the overlay hidden.
                        videoPreviewWebViewPage.webview.Source = new Uri(string.Format(App.videoPreview_URL, previewLiveWallpaperEvent.liveWallpaperListViewModel.internetfilePath));
                    }
                    await Task.Delay(100);
                    webviewFrame.Visibility = Visibility.Visible;
                }
                catch (Exception)
                {
                }
            }));
        }

        [EventSubscriber]
        public void HandleEvent(ClosePreviewEvent closePreviewEvent)
        {
            Utils.RunOnUIThread(Dispatcher, new Action(() =>
            {
                HidePreview();
            }));
        }

        [EventSubscriber]
        public void HandleEvent(SetWallpaperEvent setWallpaperEvent)
        {
            Utils.RunOnUIThread(Dispatcher, new Action(() =>
            {
                if (previewLiveWallpaper != null)
                {
                    DownloadLiveWallpaper(previewLiveWallpaper);
                }
            }));
        }

        [EventSubscriber]
        public void HandleEvent(CollectWallpaperEvent collectWallpaperEvent)
        {
            Utils.RunOnUIThread(Dispatcher, new Action(() =>
            {
                if (previewLiveWallpaper != null)
                {
                    // isCollect describes the current state, so true un-collects and false
                    // collects.
                    if (!collectWallpaperEvent.isCollect)
                    {
                        CollectLiveWallpaper(previewLiveWallpaper);
                    }
                    else
                    {
                        UnCollectLiveWallpaper(previewLiveWallpaper);
                    }
                }
            }));
        }

        private async void Webview_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            // A failed preview load shows a toast, then closes the preview one second later
            // through the bus.
            if (!e.IsSuccess)
            {
                eventBus.Post(new ToastEvent() { ToastText = Utils.GetResource("Live_Wallpaper_Preview_Failed") }, TimeSpan.Zero);
                await Task.Delay(1000);
                eventBus.Post(new ClosePreviewEvent(), TimeSpan.Zero);
            }
        }

        /// <summary>
        /// Besides hiding the overlay, it reloads the preview page with an empty path, so the
        /// previous video is no longer loaded.
        /// </summary>
        private void HidePreview()
        {
            webviewFrame.Visibility = Visibility.Collapsed;
            videoPreviewWebViewPage.webview.Source = new Uri(string.Format(string.IsNullOrEmpty(App.videoPreview_URL) ? App.appurl.videoPreview_URL : App.videoPreview_URL, string.Empty, 0));
        }

        private async void CollectLiveWallpaper(LiveWallpaperListViewModel liveWallpaperItem)
        {
            // On success a toast is posted with a 1 s delay, and the page script is told the new
            // collected state; the script call is not awaited.
            bool collected = await liveWallpaperItem.Collect();
            if (collected)
            {
                eventBus.Post(new ToastEvent() { ToastText = Utils.GetResource("Public_Already_Collect") }, new TimeSpan(0, 0, 1));
                videoPreviewWebViewPage.webview.ExecuteScriptAsync(string.Format("updateCollectStatus({0})", collected ? "1" : "0"));
            }
        }

        private async void UnCollectLiveWallpaper(LiveWallpaperListViewModel liveWallpaperItem)
        {
            if (await liveWallpaperItem.UnCollect())
            {
                eventBus.Post(new ToastEvent() { ToastText = Utils.GetResource("Remove_Collect") }, new TimeSpan(0, 0, 1));
                videoPreviewWebViewPage.webview.ExecuteScriptAsync(string.Format("updateCollectStatus({0})", "0"));
            }
        }

        private void DownloadLiveWallpaper(LiveWallpaperListViewModel liveWallpaperItem)
        {
            // Inserting at index 0 makes this the newest download, the one that reports progress
            // and gets the completion dialog.
            liveWallpaperItem.Download();
            downloadLiveWallpaperList.Insert(0, liveWallpaperItem);
        }

        [EventSubscriber]
        public void HandleEvent(LiveWallpaperDownloadCompletedEvent liveWallpaperDownloadCompletedEvent)
        {
            Utils.RunOnUIThread(Dispatcher, new Action(() =>
            {
                LiveWallpaperListViewModel liveWallpaperItem = liveWallpaperDownloadCompletedEvent.liveWallpaperItem;
                CustomerDialog dialog = new CustomerDialog((Application.Current.FindResource("ic_svg_path_success") as Path).Data, Utils.FindColorInResource("customerdialog_path_foreground_ok"), Utils.GetResource("Public_Info"), Utils.GetResource("Live_Wallpaper_Import_Success"), MessageBoxButton.OKCancel);
                // The dialog result goes into the database insert, so OK also sets the wallpaper.
                // Only OK counts a heat point on the server and closes the preview.
                bool? dialogResult = dialog.ShowDialog();
                LiveWallpaperUtil.InsertLiveWallpaper2DBAsync(liveWallpaperItem.filePath, liveWallpaperItem.liveWallpaperName, dialogResult, liveWallpaperItem.isInternetRes, liveWallpaperItem.internetfilePath, liveWallpaperItem.thumbnailPath);
                if (dialogResult == true)
                {
                    Communicator.UploadLiveWpHeat(liveWallpaperItem.liveWallpaperId, 1);
                    SimpleEventBus.GetDefaultEventBus().Post(new ClosePreviewEvent(), TimeSpan.Zero);
                }
            }));
        }

        [EventSubscriber]
        public void HandleEvent(LiveWallpaperDownloadProgressEvent liveWallpaperDownloadProgressEvent)
        {
            Utils.RunOnUIThread(Dispatcher, new Action(() =>
            {
                videoPreviewWebViewPage.webview.ExecuteScriptAsync(string.Format("updateProgress({0})", liveWallpaperDownloadProgressEvent.updateProgress));
            }));
        }

        public static async void Completed(object sender, AsyncCompletedEventArgs e)
        {
            // The WebClient's "url" header identifies the item. The index is read before any
            // removal below.
            LiveWallpaperListViewModel liveWallpaperItem = downloadLiveWallpaperList.Where(p => p.internetfilePath == (sender as WebClient).Headers.Get("url")).ToList().FirstOrDefault();
            int index = downloadLiveWallpaperList.IndexOf(liveWallpaperItem);
            if (liveWallpaperItem == null)
            {
                return;
            }
            liveWallpaperItem.IsDownloading = false;
            // Cancelled or failed downloads are dropped from the queue without a message.
            if (e.Cancelled || e.Error != null)
            {
                downloadLiveWallpaperList.Remove(liveWallpaperItem);
                return;
            }
            // Only the newest download, at index 0, gets the completion dialog. Older ones are
            // stored without setting them as wallpaper and removed. For example, after A then B
            // start, the list is [B, A]; A finishing is silent, and B finishing shows the dialog.
            if (index == 0)
            {
                SimpleEventBus.GetDefaultEventBus().Post(new LiveWallpaperDownloadCompletedEvent() { liveWallpaperItem = liveWallpaperItem }, TimeSpan.Zero);
            }
            else
            {
                bool? setAsWallpaper = false;
                await LiveWallpaperUtil.InsertLiveWallpaper2DBAsync(liveWallpaperItem.filePath, liveWallpaperItem.liveWallpaperName, setAsWallpaper, liveWallpaperItem.isInternetRes, liveWallpaperItem.internetfilePath, liveWallpaperItem.thumbnailPath);
                downloadLiveWallpaperList.Remove(liveWallpaperItem);
            }
        }

        public static void ProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // Only multiples of 10 percent reach the preview, and only for the front item; 37 is
            // ignored and 40 is posted.
            if (e.ProgressPercentage % 10 == 0)
            {
                LiveWallpaperListViewModel liveWallpaperItem = downloadLiveWallpaperList.Where(p => p.internetfilePath == (sender as WebClient).Headers.Get("url")).ToList().FirstOrDefault();
                if (liveWallpaperItem != null && downloadLiveWallpaperList.IndexOf(liveWallpaperItem) == 0)
                {
                    SimpleEventBus.GetDefaultEventBus().Post(new LiveWallpaperDownloadProgressEvent() { updateProgress = e.ProgressPercentage }, TimeSpan.Zero);
                }
            }
        }

        public static async void CompletedForPlayListStatic(object sender, AsyncCompletedEventArgs e)
        {
            await Task.Delay(100);
            // The temp path is the MD5 of the "url" header, with ".jpg" added when the name has no
            // dot. It is set as desktop wallpaper after 300 ms of delays in total.
            string fileName = Utils.MD5((sender as WebClient).Headers.Get("url"));
            if (fileName.IndexOf('.') == -1)
            {
                fileName += ".jpg";
            }
            string tempFilePath = FolderPath.Temp + "\\" + fileName;
            await Task.Delay(200);
            await DesktopWallpaperUtil.SetDesktopWallpaper(tempFilePath);
        }

        /// <summary>
        /// The "url" header is matched against lv_internetfilePath in the play list, then in the
        /// timing list. FirstOrDefault yields null when nothing matches, and the next line
        /// dereferences it. The next buttons are re-enabled through an event posted with a 3 s
        /// delay.
        /// </summary>
        public static void CompletedForPlayList(object sender, AsyncCompletedEventArgs e)
        {
            // Hides the download progress ring shown while the play-list item was downloading.
            progressBarViewModel.ProgressBarVisibility = "Collapsed";
            PlayListViewModel playItem = playerViewModel.PlayListViewModelList.Concat(playerViewModel.TimingListViewModelList).Where(p => p.lv_internetfilePath == (sender as WebClient).Headers.Get("url")).ToList().FirstOrDefault();
            LiveWallpaperUtil.SetLiveWallpaperAsync(playItem.filePath, playItem.lv_fileID, false);
            SimpleEventBus.GetDefaultEventBus().Post(new PlayListNextEnableEvent() { IsNextEnable = true }, new TimeSpan(0, 0, 3));
        }

        public static void ProgressChangedForPlayList(object sender, DownloadProgressChangedEventArgs e)
        {
            // Feeds the ring bound to downloadProgressSimplePanel with the raw percentage.
            progressBarViewModel.DownloadProgressPercentage = e.ProgressPercentage;
        }
    }
}
