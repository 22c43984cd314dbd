using cn.bmob.api;
using DesktopWidget_WPF.Model.DataBaseModel;
using DesktopWidget_WPF.Util;
using EventBus;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NHotkey.Wpf;
using ScreenSaver_WPF.Util;
using Utils = SearchPictureTool_WPF.Util.Utils;
using SearchPictureTool_WPF.Dao.DataBaseDao;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Model.ApiModel.QueryConfigModel;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using static SearchPictureTool_WPF.Util.IPCUtil;
using SearchPictureTool_WPF.View;
using SearchPictureTool_WPF.ViewModel;
using SQLite;
using System.ServiceModel;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Diagnostics;
using System.Windows.Resources;
using Microsoft.Win32;
using SearchPictureTool_WPF;
using cn.bmob.io;
using MessageBox = System.Windows.MessageBox;
using Timer = System.Timers.Timer;

namespace SearchPictureTool_WPF
{
    [ServiceBehavior(ConcurrencyMode = ConcurrencyMode.Reentrant, InstanceContextMode = InstanceContextMode.Single)]
    public class App : Application, IS2CMessages
    {
        public static List<SearchPictureTool_WPF.View.DesktopWidgetDialog> desktopWidgetDialogList = new List<SearchPictureTool_WPF.View.DesktopWidgetDialog>();

        public static string lastPage = string.Empty;

        public static string lastKeyword = string.Empty;

        public static string lastEngine = string.Empty;

        public static string bingHPImageArchiveImage = string.Empty;

        public static string videoPreview_URL = string.Empty;

        public static bool isServerDebug = false;

        public static bool startUI = false;

        public static bool isCaptchaing = false;

        private static bool _isUnhandledException = false;

        private static bool isHideStart = false;

        public static List<string> forbidSearchWord;

        public static CultureInfo _Ci = CultureInfo.CurrentCulture;

        public static SQLiteAsyncConnection _Connection { get; set; }

        public static int itemDelayTime = 1;

        public static int loadingHeight = 800;

        public static List<string> framePageList = new List<string>();

        public static Url appurl;

        public static ServerApi appserverapi;

        public static long appTimeStamp = 0;

        public static System.Windows.Forms.NotifyIcon _NotifyIcon = new System.Windows.Forms.NotifyIcon();

        private EventBus.SimpleEventBus eventBus = EventBus.SimpleEventBus.GetDefaultEventBus();

        public BmobWindows Bmob => App.bmob;

        public static BmobWindows bmob;

        public static MainWindow _MainWindow;

        private static Mutex mutex;

        private ServiceHost _clientHost;

        private Guid _clientID;

        private bool isChangeWallpaper = false;

        private bool _contentLoaded;

        private static bool isShowWallpaperBall = false;
        public static DesktopWidget_WPF.Util.UsageMonitorHelper usageMonitorHelper = new DesktopWidget_WPF.Util.UsageMonitorHelper();
        public App()
        {
            Current.DispatcherUnhandledException += Current_DispatcherUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            eventBus.Register(this);
            bmob = new BmobWindows();
            bmob.initialize("YOUR_BMOB_APPLICATION_ID", "YOUR_BMOB_REST_API_KEY");
        }

        protected async override void OnStartup(StartupEventArgs e)
        {
            isServerDebug = Utils.GetDebugEnvironment();

            appurl = new Url();
            appserverapi = new ServerApi();
            SaversSettingHelper.Set("ServerAddress", SettingHelper.Get<string>("ServerBaseUrl", "http://www.picturesearch.example/")); //屏保与桌面时钟也用这个服务器地址

            if (e.Args.Length > 0)
            {
                foreach (string s in e.Args)
                {
                    if (s == "-hide")
                    {
                        //隐藏启动
                        isHideStart = true;
                    }

                    if (s == "-StartupTask" || s == "StartupTask")
                    {
                        //开机自启启动
                        isHideStart = SettingHelper.IsHideStartForUWP;
                    }

                    if (s == "-DesktopChangeWallpaper")
                    {
#if !DEBUG
                        try
                        {
#endif
                        await DBHelper.CreateDbAsync();
                        await DesktopWallpaperUtil.SetRandomDesktopWallpaperFromApiAsync();
                        if (Process.GetProcessesByName("SearchPictureTool").Count() > 1)
                        {
                            await Task.Delay(10000);//如果另一个进程正在运行则等10秒关闭
                            Shutdown();
                            return;
                        }
#if !DEBUG
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        } 
#endif
                    }
                }
            }
            
            SetAlignment();
            SearchPictureTool_WPF.Properties.Settings.Default.Upgrade();
            Utils.ChooseLanguage();
            Utils.ChooseTheme();
            Utils.SendUserLocation();
            Utils.InitPropertiesSettings();
            Utils.AnalyticsEdgeWebView();
            Utils.AnalyticsRuntimeEnvironment();
            SettingHelper.AnalyticsSetting();
            SettingHelper.isLoginOnLine = true;

            //禁止多重打开程序
            mutex = new Mutex(false, "SearchPictureTool", out bool ret);
            if (ret)
            {
                try
                {
                    //先创建数据库
                    await DBHelper.CreateDbAsync();
                    await DesktopWidget_WPF.Dao.DataBaseDao.DBHelper.CreateDbAsync();
                }
                catch (Exception)
                {
                    MessageBox.Show(Current.FindResource("Creat_DB_Failed").ToString(), Current.FindResource("Public_Error").ToString());
                }
                try
                {
                    GetAppConfig();
                }
                catch (Exception)
                {
                }
                await Utils.GetNowTimeStamp();
                _MainWindow = new MainWindow();

                if (!isHideStart)
                {
                    //显示界面
                    _MainWindow.Show();
                }
                startUI = true;//已启动UI

                //启动服务
#if !DEBUG
                try
                {
#endif
                if (await ScreenSaveUtils.Init())
                {
                    RegistryKey regKey = Registry.CurrentUser.OpenSubKey(@"Control Panel", true);
                    regKey = regKey.OpenSubKey("desktop", true);
                    if (SaversSettingHelper.IsSaverOn && !(string.IsNullOrEmpty(ScreenSaveUtils.ScrProgramShortPath)))
                    {
                        if (regKey.GetValue("ScreenSaveTimeOut").ToString() != (ScreenSaver_WPF.Resource.Constants.SaverStartTimeList[SaversSettingHelper.SaverStartTimeListSelectedIndex] * 60).ToString() || regKey.GetValue("ScreenSaveActive").ToString() != "1")
                        {
                            ScreenSaveUtils.SetScreenSaveOn(ScreenSaver_WPF.Resource.Constants.SaverStartTimeList[SaversSettingHelper.SaverStartTimeListSelectedIndex]);
                        }
                    }
                    else if (!SaversSettingHelper.IsSaverOn && regKey.GetValue("ScreenSaveActive").ToString() != "0")
                    {
                        ScreenSaveUtils.SetScreenSaveOff(false);
                    }
                }

                if (SaversSettingHelper.IsDesktopClockOn)
                {
                    DesktopWidgetUtils.SetDesktopWidgetOn("Clock");
                }
                else if (!SaversSettingHelper.IsDesktopClockOn)
                {
                    DesktopWidgetUtils.SetDesktopWidgetOff("Clock");
                }


                if (DesktopWidgetSettingHelper.IsTodoOn)
                {
                    DesktopWidgetUtils.SetDesktopWidgetOn("Todo");
                }
                else if (!DesktopWidgetSettingHelper.IsTodoOn)
                {
                    DesktopWidgetUtils.SetDesktopWidgetOff("Todo");
                }

                if (DesktopWidgetSettingHelper.IsDesktopPeoOn)
                {
                    DesktopWidgetUtils.SetDesktopWidgetOn("Peo");
                }
                else if (!DesktopWidgetSettingHelper.IsDesktopPeoOn)
                {
                    DesktopWidgetUtils.SetDesktopWidgetOff("Peo");
                }


                ObservableCollection<DBCountDownModel> all = await Constants.countdownSettingViewModel.dBCountDownDao.QueryOnCountDownListAsync();
                if (all != null && all.Count() > 0)
                {
                    // 打开选中的倒数日小组件
                    foreach (var selectItem in all)
                    {
                        DesktopWidgetUtils.SetDesktopWidgetOn("Countdown", true, "", new CountdownItemViewModel(selectItem));
                    }
                }

                if (DesktopWidgetSettingHelper.IsRestOn)
                {
                    usageMonitorHelper.StartMonitor();
                }

                WidgetConstants.widgetList.Add(new WidgetListViewModel()
                {
                    Type = WidgetListViewModel.WidgetType.Interaction_Desktop,
                    Title = Utils.GetResource("Public_Interaction_Desktop"),
                    IconPath = (Application.Current.FindResource("ic_svg_path_interaction_desktop") as System.Windows.Shapes.Path).Data,
                    IsOn = DesktopWidgetSettingHelper.IsInteractionDesktopOn,
                    HasEntry = true,
                    HasSwitch = false,
                });

                if (DesktopWidgetSettingHelper.IsInteractionDesktopOn)
                {
                    //桌面动态资源
                    if (DesktopWidgetSettingHelper.InteractionDesktopLocalEntryPointFilePath.ToLower().StartsWith("http") || File.Exists(DesktopWidgetSettingHelper.InteractionDesktopLocalEntryPointFilePath))
                    {
                        LiveWallpaperUtil.SetLiveWallpaperAsync(DesktopWidgetSettingHelper.InteractionDesktopLocalEntryPointFilePath, "", true);
                    }
                }
                else if (!DesktopWidgetSettingHelper.IsInteractionDesktopOn)
                {
                    LiveWallpaperUtil.CloseLiveWallpaperByKill();
                }

#if !DEBUG
                }
                catch (Exception)
                {
                }
#endif

                base.OnStartup(e);
                ShowNotifyIcon();

                //初始化定时切换壁纸
                eventBus.Post(new AutoChangeWallpaperEvent()
                {
                    isOn = SettingHelper.AutoChangeWallpaper,
                    elapsed = SettingHelper.AutoChangeInterval
                });
                //初始化壁纸球
                eventBus.Post(new WallpaperBallEvent()
                {
                    isOn = SettingHelper.WallpaperBall
                });
            }
            else
            {
                //程序在运行
                try
                {
                    //注册当前进程的命名PC主机
                    RegisterServiceHost();
                    this.Dispatcher.BeginInvoke(new Action(() => { Register(_clientID); }));
                }
                catch (Exception)
                {
                }
                Shutdown();
                return;
            }

#if !DEBUG
            try
            {
#endif
            if (SettingHelper.IsLiveWallpaperOpen)
            {
                if (!string.IsNullOrEmpty(SettingHelper.LastLiveWallpaperGuid))
                {
                    LiveWallpaperListViewModel lastLiveWallpaperListViewModel = new LiveWallpaperListViewModel(await DBLiveWallpaperDao.QueryLiveWallpaperListDBByFileIDAsync(SettingHelper.LastLiveWallpaperGuid));
                    if (lastLiveWallpaperListViewModel.Check())
                    {
                        LiveWallpaperUtil.SetLiveWallpaperAsync(lastLiveWallpaperListViewModel.filePath, lastLiveWallpaperListViewModel.fileID, false);
                        return;
                    }
                    lastLiveWallpaperListViewModel = new LiveWallpaperListViewModel(await DBHelper._DBLocalResDao.QueryResByFileID(SettingHelper.LastLiveWallpaperGuid));
                    if (lastLiveWallpaperListViewModel.Check())
                    {
                        LiveWallpaperUtil.SetLiveWallpaperAsync(lastLiveWallpaperListViewModel.filePath, lastLiveWallpaperListViewModel.fileID, false);
                        return;
                    }
                }
            }
#if !DEBUG
            }
            catch (Exception)
            {
            }
#endif
        }

        public static async void GetAppConfig()
        {
            #region 在线预览
            BaseQueryConfigModel queryConfig = await Util.Communicator.GetQueryConfig(Resource.QueryConfigKey.stsq_pc_video_play_with_collect_url);
            if (queryConfig != null && queryConfig.code == 200)
            {
                stsq_pc_video_play_urlModel data = JsonConvert.DeserializeObject<stsq_pc_video_play_urlModel>(queryConfig.data);
                videoPreview_URL = data.url;
            }
            else
            {
                videoPreview_URL = "http://video.picturesearch.example/pcPreview/videoPreview/?videoUrl={0}&isCollected={1}";
            }

            BaseQueryConfigModel stsq_wallpaper_sensitive_words_list = await Util.Communicator.GetQueryConfig(Resource.QueryConfigKey.stsq_wallpaper_sensitive_words_list);
            if (stsq_wallpaper_sensitive_words_list != null && stsq_wallpaper_sensitive_words_list.code == 200)
            {
                stsq_wallpaper_sensitive_words_listModel data = JsonConvert.DeserializeObject<stsq_wallpaper_sensitive_words_listModel>(stsq_wallpaper_sensitive_words_list.data);
                forbidSearchWord = data.forbidSearchWord.ToList();
            }
            #endregion

            #region 图片中转CDN
            BaseQueryConfigModel queryConfig_duitang_cdn_url = await Util.Communicator.GetQueryConfig(Resource.QueryConfigKey.duitang_cdn_Prefix);
            if (queryConfig_duitang_cdn_url != null && queryConfig_duitang_cdn_url.code == 200)
            {
                duitang_cdn_Prefix_Model data = JsonConvert.DeserializeObject<duitang_cdn_Prefix_Model>(queryConfig_duitang_cdn_url.data);
                Appl.duitang_cdn_Prefix = data.replace;
            }
            #endregion
        }

        protected override void OnExit(ExitEventArgs e)
        {
            try
            {
                HotkeyManager.Current.Remove("Emoticon");
                Process[] runtimechecker = Process.GetProcessesByName("RuntimeChecker");
                foreach (Process p in runtimechecker)
                {
                    p.Kill();
                }
            }
            catch (Exception)
            {
            }
            RemoveTrayIcon();
            base.OnExit(e);
        }

        private void RegisterServiceHost()
        {
            this._clientHost = new ServiceHost(this);
            this._clientID = Guid.NewGuid();
            this._clientHost.AddServiceEndpoint(typeof(IS2CMessages),
                new NetNamedPipeBinding(),
                "net.pipe://localhost/Client_" + this._clientID);
            this._clientHost.Open();
        }

        public static void SetAlignment()
        {
            if (SystemParameters.MenuDropAlignment)
            {
                var t = typeof(SystemParameters);
                var field = t.GetField("_menuDropAlignment", BindingFlags.NonPublic | BindingFlags.Static);
                field.SetValue(null, false);
                var dropAlign = SystemParameters.MenuDropAlignment;
            }
        }

        #region 未处理异常处理
        private void Current_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            if (Resource.IgnoredExceptionList.ignoredExceptionList.IndexOf(e.Exception.GetType().ToString()) == -1 && !_isUnhandledException)
            {
                _isUnhandledException = true;
                string key = "CrashInfo";
                Dictionary<string, string> value = new Dictionary<string, string>();
                value.Add("CrashInfo", lastPage + " " + lastKeyword + " " + lastEngine + " " + e.Exception.Message);
                Utils.SendAnalyticsTrackEventToAppcenter(key, value);
                Utils.RunOnUIThread(Dispatcher, new Action(delegate { ShowExceptionWindow(e.Exception); }));
            }
            e.Handled = true;
        }

        /// <summary>  
        /// 未处理异常  
        /// </summary>  
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if (Resource.IgnoredExceptionList.ignoredExceptionList.IndexOf((e.ExceptionObject as Exception).GetType().ToString()) == -1 && !_isUnhandledException)
            {
                _isUnhandledException = true;
                string key = "CrashInfo";
                Dictionary<string, string> value = new Dictionary<string, string>();
                value.Add("CrashInfo", lastPage + " " + lastKeyword + " " + lastEngine + " " + (e.ExceptionObject as Exception).Message);
                Utils.SendAnalyticsTrackEventToAppcenter(key, value);
                Utils.RunOnUIThread(Dispatcher, new Action(delegate { ShowExceptionWindow(e.ExceptionObject as Exception); }));
            }
        }

        private async void ShowExceptionWindow(Exception e)
        {
            await Task.Delay(100);
            UnhandledExceptionWindow exceptionWindow = new UnhandledExceptionWindow();
            UnhandledExceptionViewModel unhandledExceptionViewModel = new UnhandledExceptionViewModel(e);
            exceptionWindow.DataContext = unhandledExceptionViewModel;
            // 隐藏启动时主窗口从未显示，不能作为 Owner
            if (_MainWindow != null && _MainWindow.IsLoaded)
            {
                exceptionWindow.Owner = _MainWindow;
            }
            exceptionWindow.ShowDialog();
        }
        #endregion

        private void ShowNotifyIcon()
        {

            _NotifyIcon.Text = Current.FindResource("Public_AppName").ToString();
            _NotifyIcon.Icon = System.Drawing.Icon.ExtractAssociatedIcon(System.Windows.Forms.Application.ExecutablePath);
            _NotifyIcon.Visible = true;

            System.Windows.Forms.MenuItem menu_Setting = new System.Windows.Forms.MenuItem(Current.FindResource("Setting_Dialog_Title").ToString());

            System.Windows.Forms.MenuItem miSetting = new System.Windows.Forms.MenuItem(Current.FindResource("Setting_Dialog_Title").ToString());
            miSetting.Click += appSetting_Click;
            menu_Setting.MenuItems.Add(miSetting);

            System.Windows.Forms.MenuItem miDesktopWidget = new System.Windows.Forms.MenuItem(Current.FindResource("Public_Desktop_Widget").ToString());
            miDesktopWidget.Click += desktopWidget_Click;
            menu_Setting.MenuItems.Add(miDesktopWidget);

            System.Windows.Forms.MenuItem miWallpaper = new System.Windows.Forms.MenuItem(Current.FindResource("Menu_Change_Wallpaper").ToString());
            miWallpaper.Click += wallpaper_Click;

            System.Windows.Forms.MenuItem miExit = new System.Windows.Forms.MenuItem(Current.FindResource("Public_Exit").ToString());
            miExit.Click += exit_Click;

            System.Windows.Forms.MenuItem miTopMost = new System.Windows.Forms.MenuItem(Current.FindResource("Top_Most").ToString());
            miTopMost.Click += top_Click;
            miTopMost.Checked = SettingHelper.MainWindowTopmost;

            System.Windows.Forms.MenuItem[] childen = new System.Windows.Forms.MenuItem[] { menu_Setting, miWallpaper, miTopMost, miExit };
            _NotifyIcon.ContextMenu = new System.Windows.Forms.ContextMenu(childen);
        }

        private void exit_Click(object sender, EventArgs e)
        {
            RemoveTrayIcon();
            LiveWallpaperUtil.CloseLiveWallpaperByKill();
            Current.Shutdown();
        }

        private void desktopWidget_Click(object sender, EventArgs e)
        {
            //激活窗口
            _MainWindow.Show();
            if (_MainWindow.WindowState == WindowState.Minimized)
            {
                _MainWindow.WindowState = WindowState.Normal;
            }
            _MainWindow.Topmost = true;
            _MainWindow.Topmost = SettingHelper.MainWindowTopmost;

            _MainWindow.drawerListView.SelectedItem = DrawerMenu.drawerMenuList.Where(p => p.type == DrawerItemType.DesktopWidget).ToList().First();
        }

        private void appSetting_Click(object sender, EventArgs e)
        {
            //激活窗口
            _MainWindow.Show();
            if (_MainWindow.WindowState == WindowState.Minimized)
            {
                _MainWindow.WindowState = WindowState.Normal;
            }
            _MainWindow.Topmost = true;
            _MainWindow.Topmost = SettingHelper.MainWindowTopmost;

            _MainWindow.drawerListView.SelectedItem = DrawerMenu.drawerMenuList.Where(p => p.type == DrawerItemType.Setting).ToList().First();
        }

        private async void wallpaper_Click(object sender, EventArgs e)
        {
            if (isChangeWallpaper == false)
            {
                isChangeWallpaper = true;
                await DesktopWallpaperUtil.CheckAndSetRandomDesktopWallpaper();
                await Task.Delay(1000);
                isChangeWallpaper = false;
            }
        }

        private void top_Click(object sender, EventArgs e)
        {
            (sender as System.Windows.Forms.MenuItem).Checked = !(sender as System.Windows.Forms.MenuItem).Checked;
            SettingHelper.MainWindowTopmost = (sender as System.Windows.Forms.MenuItem).Checked;
        }

        private void RemoveTrayIcon()
        {
            if (_NotifyIcon != null)
            {
                _NotifyIcon.Visible = false;
                _NotifyIcon.Dispose();
                _NotifyIcon = null;
            }
        }

        protected override void OnActivated(EventArgs e)
        {
            eventBus.Post(new OnActivatedEvent());
            base.OnActivated(e);
        }

        protected override void OnDeactivated(EventArgs e)
        {
            eventBus.Post(new OnDeactivatedEvent());
            eventBus.Post(new ClosePopupEvent());
            base.OnDeactivated(e);
        }

        // 向唯一个客户端发送消息
        private void SendText(Guid client, string text)
        {
            using (ChannelFactory<IS2CMessages> factory = new ChannelFactory<IS2CMessages>(
                new NetNamedPipeBinding(),
                new EndpointAddress("net.pipe://localhost/Client_" + client)))
            {
                IS2CMessages proxy = factory.CreateChannel();
                try
                {
                    proxy.CommandInClient(text);
                }
                catch (Exception)
                {
                }
                finally
                {
                    CloseChannel((ICommunicationObject)proxy);
                }
            }
        }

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

        public void Register(Guid clientID)
        {
            using (ChannelFactory<IC2SMessages> factory = new ChannelFactory<IC2SMessages>(
                new NetNamedPipeBinding(),
                new EndpointAddress("net.pipe://localhost/SearchPictureTool")))
            {
                IC2SMessages proxy = factory.CreateChannel();
                try
                {
                    proxy.Register(clientID);
                    proxy.DisplayCommandOnServer("Show");
                }
                catch (Exception)
                {
                }
                finally
                {
                    CloseChannel((ICommunicationObject)proxy);
                }
            }
        }

        Timer autoChangeWallpaperEventTimer = new Timer();

        /// <summary>
        /// 自动更替壁纸监听
        /// </summary>
        [EventSubscriber]
        public void HandleEvent(AutoChangeWallpaperEvent autoChangeWallpaperEvent)
        {
            if (!autoChangeWallpaperEvent.isOn)
            {
                autoChangeWallpaperEventTimer.Stop();
                return;
            }
            if (Constants.interactionDesktopSettingViewModel.IsInteractionDesktopOn)
            {
                LiveWallpaperUtil.CloseLiveWallpaperByKill();//关闭动态壁纸
                Constants.interactionDesktopSettingViewModel.IsInteractionDesktopOn = false;//关闭互动桌面
            }
            if (autoChangeWallpaperEvent.elapsed <= 0)
            {
                return;
            }
            autoChangeWallpaperEventTimer.Elapsed -= autoChangeWallpaperExpiredTasks;
            autoChangeWallpaperEventTimer.Stop();

            autoChangeWallpaperEventTimer.Elapsed += autoChangeWallpaperExpiredTasks;
            autoChangeWallpaperEventTimer.Interval = autoChangeWallpaperEvent.elapsed * 1000;//秒扩展到毫秒
            autoChangeWallpaperEventTimer.Start();
        }

        private void autoChangeWallpaperExpiredTasks(object sender, System.Timers.ElapsedEventArgs e)
        {
            Utils.RunOnUIThread(Dispatcher, new Action(async () =>
            {
                if (SettingHelper.PlayerListSource == "PlayerList")
                {
                    if (View.MainWindow.playerViewModel.CirculateMode == PlayerViewModel.circulateModeEnum.circulate.ToString())
                    {
                        //循环模式
                        _MainWindow.playListListView.SelectedIndex = _MainWindow.playListListView.SelectedIndex >= _MainWindow.playListListView.Items.Count - 1 ? 0 : _MainWindow.playListListView.SelectedIndex + 1;
                    }
                    else if (_MainWindow.playListListView.Items.Count > 1)
                    {
                        //随机模式
                        int newRandomIndex = new Random().Next(0, _MainWindow.playListListView.Items.Count);
                        while (newRandomIndex == _MainWindow.playListListView.SelectedIndex)
                        {
                            newRandomIndex = new Random().Next(0, _MainWindow.playListListView.Items.Count);
                        }
                        _MainWindow.playListListView.SelectedIndex = newRandomIndex;
                    }
                    SettingHelper.LastPlayListIndex = _MainWindow.playListListView.SelectedIndex;
                }
                else
                {
                    // 本次运行还没打开过定时壁纸页时，定时列表先按设置获取
                    if (View.MainWindow.playerViewModel.TimingListViewModelList.Count == 0)
                    {
                        await View.MainWindow.playerViewModel.GetPlayList("TimingList");
                    }
                    if (View.MainWindow.playerViewModel.TimingListViewModelList.Count > 0)
                    {
                        if (SettingHelper.LastPlayListIndex + 1 >= View.MainWindow.playerViewModel.TimingListViewModelList.Count)
                        {
                            await View.MainWindow.playerViewModel.GetPlayList("TimingList");
                        }
                        if (SettingHelper.LastPlayListIndex + 1 < View.MainWindow.playerViewModel.TimingListViewModelList.Count)
                            SettingHelper.LastPlayListIndex++;
                        else
                            SettingHelper.LastPlayListIndex = 0;
                        View.MainWindow.playerViewModel.TimingListViewModelList[SettingHelper.LastPlayListIndex].Set();

                        eventBus.Post(new UpdateTimingImageEvent()
                        {
                            source = View.MainWindow.playerViewModel.TimingListViewModelList[SettingHelper.LastPlayListIndex].ThumbPhoto_path
                        });

                        eventBus.Post(new UpdatePlayNowImageBrushEvent()
                        {
                            playListViewModel = View.MainWindow.playerViewModel.TimingListViewModelList[SettingHelper.LastPlayListIndex]
                        });
                    }
                }
                Utils.SendToast(Utils.GetResource("Timing_Wallpaper_Changing"));
            }));

        }

        /// <summary>
        /// 壁纸球状态监听
        /// </summary>
        [EventSubscriber]
        public void HandleEvent(WallpaperBallEvent wallpaperBallEvent)
        {
            if (wallpaperBallEvent.isOn)
            {
                if (!isShowWallpaperBall)
                {
                    isShowWallpaperBall = true;
                    Utils.RunOnUIThread(Dispatcher, new Action(() =>
                    {
                        WallpaperBallWidget_V2 wallpaperBallWidget_V2 = new WallpaperBallWidget_V2();
                        wallpaperBallWidget_V2.Show();
                    }));
                }
            }
            else
            {
                isShowWallpaperBall = false;
            }
        }

        public void DisplayCommandOnServer(string text) { }

        public void CommandInClient(string text) { }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [DebuggerNonUserCode()]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/SearchPictureTool;component/app.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }


        /// <summary>
        /// Application Entry Point.
        /// </summary>
        [System.STAThreadAttribute()]
        [DebuggerNonUserCode()]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public static void Main()
        {
            App app = new App();
            app.InitializeComponent();
            app.Run();
        }
    }
}
