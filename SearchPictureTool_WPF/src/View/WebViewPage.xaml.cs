/*
 * Hosts a WebView2 browser inside a WPF page and loads one of several remote pages, chosen by the
 * kind string given to the constructor. After the page initializes, it checks that the WebView2
 * runtime is present and offers to install it if missing. It then creates a browser environment
 * backed by a cache folder and sets the Source URI, often building it by formatting the current
 * theme colors into the address. The initialization-completed and navigation-completed handlers
 * lock down browser settings, expose a script bridge object, strip an element from some pages and
 * swap the loading overlay for the browser. The page listens on the shared event bus for refresh
 * and login events, and posts toast and return events when the runtime cannot be installed.
 */
using EventBus;
using Microsoft.Web.WebView2.Core;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.WebViewCallback;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// WebViewPage.xaml 的交互逻辑
    /// </summary>
    public partial class WebViewPage : Page
    {
        /// <summary>
        /// Shared default bus. Constructors that take arguments register the page on it so the
        /// [EventSubscriber] handlers below receive events, and the page also posts toast and
        /// return events through it.
        /// </summary>
        SimpleEventBus eventBus = SimpleEventBus.GetDefaultEventBus();

        /// <summary>
        /// Registers nothing on the event bus and sets no kind, so a page built this way gets no
        /// refresh or login events and InitAsync matches none of its URL branches.
        /// </summary>
        public WebViewPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Used for kinds that show a title bar. A non-empty imgUrl sets Title to
        /// SearchByImagePage, which RefreshEvent is compared against, and the imgUrl is later
        /// appended to the RecognizePicture address.
        /// </summary>
        public WebViewPage(string kind, string title, string imgUrl = "")
        {
            InitializeComponent();
            eventBus.Register(this);
            this.kind = kind;
            this.imgUrl = imgUrl;

            titleTextBlock.Text = title;
            if (!string.IsNullOrEmpty(imgUrl))
            {
                Title = "SearchByImagePage";
            }
        }

        /// <summary>
        /// Variant carrying a search word for the ImageSearch address. For that kind the Title
        /// becomes SearchPage, so a RefreshEvent naming SearchPage reloads this page.
        /// </summary>
        public WebViewPage(string kind, bool isHideTitle, string searchWord = "")
        {
            InitializeComponent();
            eventBus.Register(this);
            this.kind = kind;
            this.searchWord = searchWord;

            if (isHideTitle)
            {
                titleGrid.Visibility = Visibility.Collapsed;
            }

            if (kind == (DrawerItemType.ImageSearch.ToString()))
            {
                Title = "SearchPage";
            }
        }

        /// <summary>
        /// Variant for the ImageFeature kind: the feature and category fill the formatted address
        /// and routeArg is appended after it. A non-empty feature or routeArg also makes the page
        /// remove the imageFeatureBox element after loading.
        /// </summary>
        public WebViewPage(string kind, bool isHideTitle, string imageFeature_feature, string imageFeature_category="", string routeArg = "")
        {
            InitializeComponent();
            eventBus.Register(this);
            this.kind = kind;
            this.imageFeature_feature = imageFeature_feature;
            this.imageFeature_category = imageFeature_category;
            this.routeArg = routeArg;

            if (isHideTitle)
            {
                titleGrid.Visibility = Visibility.Collapsed;
            }
        }
        
        private async void Page_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private async void Page_Initialized(object sender, EventArgs e)
        {
            // Combined with the 300 ms wait in InitWebView, the runtime check starts roughly 800
            // ms after initialization.
            await Task.Delay(500);
            InitWebView();
        }

        /// <summary>
        /// Makes sure the WebView2 runtime exists before InitAsync creates the browser. If the user
        /// declines or the install fails, it shows a toast and posts a ReturnEvent with
        /// Webview2NotInstall so listeners can leave the page.
        /// </summary>
        private async void InitWebView()
        {
            try
            {
                await Task.Delay(300);

                if (!WebBrowserHelper.CheckEdgeWebView())
                {
                    CustomerDialog customerDialog = new CustomerDialog(Utils.GetResource("Public_Info"), Utils.GetResource("WebView2_Need_Installed"), MessageBoxButton.OKCancel)
                    {
                        Owner = App._MainWindow
                    };
                    // ShowDialog returns true only when the user confirms the OKCancel prompt, and
                    // only then is an install attempted.
                    if (customerDialog.ShowDialog() == true)
                    {
                        if (WebBrowserHelper.InstallEdgeWebView())
                        {
                            loadingGrid.Visibility = Visibility.Visible;
                            loadingImage.Visibility = Visibility.Visible;
                            loadTextBlock.Text = Utils.GetResource("WebView2_Installing");
                            // Polls every 3 seconds with no upper limit until the runtime reports
                            // as installed, keeping the loading overlay and installing text
                            // visible meanwhile.
                            while (!WebBrowserHelper.CheckEdgeWebView())
                            {
                                await Task.Delay(3000);
                            }
                            InitAsync(false);
                        }
                        else
                        {
                            ToastEvent toastEvent = new ToastEvent
                            {
                                ToastText = Utils.GetResource("WebView2_Install_Cancel")
                            };
                            eventBus.Post(toastEvent);

                            ReturnEvent returnEvent = new ReturnEvent
                            {
                                returnType = ReturnType.Webview2NotInstall
                            };
                            eventBus.Post(returnEvent);
                        }
                    }
                    else
                    {
                        ToastEvent toastEvent = new ToastEvent
                        {
                            ToastText = Utils.GetResource("WebView2_Install_Cancel")
                        };
                        eventBus.Post(toastEvent);

                        ReturnEvent returnEvent = new ReturnEvent
                        {
                            returnType = ReturnType.Webview2NotInstall
                        };
                        eventBus.Post(returnEvent);
                    }
                }
                else
                {
                    versionTextBlock.Text = WebBrowserHelper.CheckEdgeWebViewVersionWithEmpty();
                    InitAsync(false);
                }
            }
            catch (Exception ex)
            {
                // Exceptions whose full type name appears in the ignore list are dropped silently;
                // any other is written in full, with a stage label, into the loading text. The
                // same filter is used throughout the page.
                if (IgnoredExceptionList.webIgnoredExceptionList.IndexOf(ex.GetType().ToString()) == -1)
                {
                    loadTextBlock.Text = Utils.GetResource("WebView2_Error") + " InitWebView " + ex.GetType().ToString() + " " + ex.Message + " " + ex.StackTrace;
                }
            }
        }

        /// <summary>
        /// Reloads only when the event's page string equals this page's Title; for example, a
        /// RefreshEvent with page SearchPage reloads only an ImageSearch page built by the
        /// constructor taking a search word.
        /// </summary>
        [EventSubscriber]
        public void HandleEvent(RefreshEvent refreshEvent)
        {
            Utils.RunOnUIThread(Dispatcher, async () =>
            {
                if (refreshEvent.page == Title)
                {
                    InitAsync(true);
                }
            });
        }

        /// <summary>
        /// Acts only when the event or its model is null. In that case, if this is the Vip page and
        /// it is the first entry in App.framePageList, it posts an empty ReturnEvent.
        /// </summary>
        [EventSubscriber]
        public void HandleEvent(LoginSuccessfulEvent loginSuccessfulEvent)
        {
            Utils.RunOnUIThread(Dispatcher, async () =>
            {
                if (loginSuccessfulEvent == null || loginSuccessfulEvent.loginSuccessfulModel == null)
                {
                    if (kind == DrawerItemType.Vip.ToString() && App.framePageList.Count > 0 && App.framePageList[0] == Title)
                    {
                        eventBus.Post(new ReturnEvent());
                    }
                }
            });
        }

        /// <summary>
        /// Constructor arguments. Each constructor fills only some of these and leaves the others
        /// null, and kind selects which address InitAsync loads.
        /// </summary>
        string kind;
        string searchWord;
        string imgUrl;
        string imageFeature_feature;
        string imageFeature_category;
        string routeArg;
        /// <summary>
        /// On first load, creates an environment whose user data lives in FolderPath.WebViewCache
        /// and hands it to the control. On refresh it reloads the current page and returns early,
        /// so the Source selection below runs only on first load or after Reload throws.
        /// </summary>
        private async void InitAsync(bool isRefresh = false)
        {
            if(!isRefresh)
            try
            {
                var env = await CoreWebView2Environment.CreateAsync(null, FolderPath.WebViewCache);
                webview.EnsureCoreWebView2Async(env);
            }
            catch (Exception ex)
            {
                if (IgnoredExceptionList.webIgnoredExceptionList.IndexOf(ex.GetType().ToString()) == -1)
                {
                    loadTextBlock.Text = Utils.GetResource("WebView2_Error") + " EnsureCoreWebView2Async " + ex.GetType().ToString() + " " + ex.Message + " " + ex.StackTrace;
                }
            }

            if (isRefresh)
            {
                // Hides the browser behind the loading overlay; the navigation-completed handler
                // shows it again once the reload finishes.
                loadingGrid.Visibility = Visibility.Visible;
                webview.Visibility = Visibility.Hidden;
                try
                {
                    webview.Reload();
                    return;
                }
                catch (Exception ex)
                {
                    if (IgnoredExceptionList.webIgnoredExceptionList.IndexOf(ex.GetType().ToString()) == -1)
                    {
                        loadTextBlock.Text = Utils.GetResource("WebView2_Error") + " " + ex.GetType().ToString() + " " + ex.Message + " " + ex.StackTrace;

                        // A failed reload is also shown in a dialog owned by the main window,
                        // after which execution falls through to set Source again.
                        CustomerDialog customerDialog = new CustomerDialog(Utils.GetResource("Public_Info"), Utils.GetResource("WebView2_Error") + ex.Message, MessageBoxButton.OKCancel)
                        {
                            Owner = App._MainWindow
                        };
                        customerDialog.ShowDialog();
                    }
                }
            }

            emptyImage.Visibility = Visibility.Hidden;
            loadingImage.Visibility = Visibility.Visible;
            loadTextBlock.Text = Utils.GetResource("List_Loading");
            try
            {
                // Theme colors are passed without their opaque alpha prefix: a WPF color string
                // such as #FF1A2B3C becomes 1A2B3C before being formatted into the address.
                if (kind == (DrawerItemType.LightSite.ToString()))
                {
                    webview.Source = new Uri(String.Format(App.appurl.siteNavigation_URL, Utils.FindColorInResource("color_primary1").ToString().Replace("#FF", "")));
                }
                else if (kind == (DrawerItemType.Login.ToString()))
                {
                    webview.Source = new Uri(App.appurl.login_URL);
                }
                else if (kind == (WebViewType.VideoPreview.ToString()))
                {
                    // A non-empty App.videoPreview_URL overrides the configured address, and
                    // whichever is used is formatted with an empty string and 0.
                    webview.Source = new Uri(String.Format(string.IsNullOrEmpty(App.videoPreview_URL) ? App.appurl.videoPreview_URL : App.videoPreview_URL, string.Empty, 0));
                }
                else if (kind == (WebViewType.ModifyAvatar.ToString()))
                {
                    webview.Source = new Uri(App.appurl.pcModifyAvatar_URL);
                }
                else if (kind == (DrawerItemType.Vip.ToString()))
                {
                    webview.Source = new Uri(String.Format(App.appurl.pcVip_URL, Utils.FindColorInResource("color_primary1").ToString().Replace("#FF", "")));
                }
                else if (kind == (DrawerItemType.Goods.ToString()))
                {
                    webview.Source = new Uri(App.appurl.goods_URL);
                }
                else if (kind == (DrawerItemType.ImageFeature.ToString()))
                {
                    // Without a feature, the address takes three colors; with one, it also takes
                    // the feature and category. In both cases routeArg is appended after
                    // formatting.
                    if (string.IsNullOrEmpty(imageFeature_feature))
                        webview.Source = new Uri(string.Format(App.appurl.ImageFeature_URL, Utils.FindColorInResource("main_background").ToString().Replace("#FF", ""), Utils.FindColorInResource("color_primary1").ToString().Replace("#FF", ""), Utils.FindColorInResource("auxiliary_line_fill").ToString().Replace("#FF", "")) + routeArg);
                    else
                        webview.Source = new Uri(string.Format(App.appurl.ImageFeatureWithFeature_URL,
                            Utils.FindColorInResource("main_background").ToString().Replace("#FF", ""),
                            Utils.FindColorInResource("color_primary1").ToString().Replace("#FF", ""),
                            Utils.FindColorInResource("auxiliary_line_fill").ToString().Replace("#FF", ""),
                            imageFeature_feature, imageFeature_category) + routeArg);
                }
                else if (kind == (DrawerItemType.RecognizePicture.ToString()))
                {
                    // The image address is percent-escaped so it stays one query value; for
                    // example, a space becomes %20.
                    if (string.IsNullOrEmpty(imgUrl))
                        webview.Source = new Uri(App.appurl.RecognizePicture_URL);
                    else
                        webview.Source = new Uri(App.appurl.RecognizePicture_URL + "&url=" + Uri.EscapeDataString(imgUrl));
                }
                else if (kind == (DrawerItemType.ToolLibrary.ToString()))
                {
                    webview.Source = new Uri(App.appurl.ToolLibrary_URL);
                }
                else if (kind == (DrawerItemType.AIDraw.ToString()))
                {
                    webview.Source = new Uri(App.appurl.AIDraw_URL);
                }
                else if (kind == (DrawerItemType.ImageSearch.ToString()))
                {
                    // Placeholder order matters: {0} is the search word, followed by the
                    // background, pressed-text, pressed-background and line colors.
                    webview.Source = new Uri(String.Format(App.appurl.imageSearch_URL,
                        searchWord,
                        Utils.FindColorInResource("main_background").ToString().Replace("#FF", ""),
                        Utils.FindColorInResource("source_kind_text_foreground_pressed").ToString().Replace("#FF", ""),
                        Utils.FindColorInResource("source_kind_bdclick_background_pressed").ToString().Replace("#FF", ""),
                        Utils.FindColorInResource("auxiliary_line_fill").ToString().Replace("#FF", "")));
                }
            }
            catch (Exception ex)
            {
                if (IgnoredExceptionList.webIgnoredExceptionList.IndexOf(ex.GetType().ToString()) == -1)
                {
                    loadTextBlock.Text = Utils.GetResource("WebView2_Error") + " InitAsync " + ex.GetType().ToString() + " " + ex.Message + " " + ex.StackTrace;
                }
            }
        }

        /// <summary>
        /// Runs once the core browser exists. It disables context menus, zoom, swipe, the status
        /// bar, autofill and the built-in error page, enables dev tools and browser shortcut keys
        /// only when Appl.IsServerDebug is true, and then reveals the browser.
        /// </summary>
        private async void WebView2_CoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            try
            {
                if (webview == null)
                    return;
                webview.CoreWebView2.NewWindowRequested += CoreWebView2_NewWindowRequested;
                webview.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
                webview.CoreWebView2.Settings.IsBuiltInErrorPageEnabled = false;
                webview.CoreWebView2.Settings.IsZoomControlEnabled = false;
                webview.CoreWebView2.Settings.IsSwipeNavigationEnabled = false;
                webview.CoreWebView2.Settings.IsStatusBarEnabled = false;
                webview.CoreWebView2.Settings.IsPasswordAutosaveEnabled = false;
                webview.CoreWebView2.Settings.IsGeneralAutofillEnabled = false;
                if (Appl.IsServerDebug)
                {
                    webview.CoreWebView2.Settings.AreDevToolsEnabled = true;
                    webview.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = true;
                }
                else
                {
                    webview.CoreWebView2.Settings.AreDevToolsEnabled = false;
                    webview.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
                }
                // Adds the version marker only if the user agent lacks it, so a second
                // initialization does not append it twice.
                if (webview.CoreWebView2.Settings.UserAgent.IndexOf("soutushenqi") == -1)
                {
                    webview.CoreWebView2.Settings.UserAgent = webview.CoreWebView2.Settings.UserAgent +
                        " soutushenqi_pc/" + Utils.GetVersion();
                }
                // Page scripts can reach this JsbridgeCallback instance through WebView2 host
                // objects under the name JsbridgeCallback.
                webview.CoreWebView2.AddHostObjectToScript("JsbridgeCallback", new JsbridgeCallback());
                // Keeps the loading overlay up for 3 seconds, plus 1 more second when the feature
                // element must be removed, before showing the browser.
                await Task.Delay(3000);
                if (!string.IsNullOrEmpty(imageFeature_feature) || !string.IsNullOrEmpty(routeArg))
                {
                    await Task.Delay(1000);
                    await webview.CoreWebView2.ExecuteScriptAsync("document.getElementById(\"imageFeatureBox\").parentNode.removeChild(document.getElementById(\"imageFeatureBox\"))");
                }
                webview.Visibility = Visibility.Visible;
                loadingGrid.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                if (IgnoredExceptionList.webIgnoredExceptionList.IndexOf(ex.GetType().ToString()) == -1)
                {
                    loadTextBlock.Text = Utils.GetResource("WebView2_Error") + " InitializationCompleted " + ex.GetType().ToString() + " " + ex.Message + " " + ex.StackTrace;
                }
            }
        }

        /// <summary>
        /// Never lets the browser open its own window. Absolute http or https targets go to the
        /// system's default handler through Process.Start, any other target is dropped, and Handled
        /// is set in both cases.
        /// </summary>
        private void CoreWebView2_NewWindowRequested(object sender, CoreWebView2NewWindowRequestedEventArgs e)
        {
            Uri uri;
            if (Uri.TryCreate(e.Uri, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                System.Diagnostics.Process.Start(uri.AbsoluteUri);
            }
            e.Handled = true;
        }

        private async void webview_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            if (webview == null)
                return;

            // On failure, shows the empty image with a message ending in the status; for example,
            // an HTTP 404 yields (404: followed by the web error status name.
            if (!e.IsSuccess)
            {
                emptyImage.Visibility = Visibility.Visible;
                webview.Visibility = Visibility.Hidden;
                loadingImage.Visibility = Visibility.Hidden;
                loadingGrid.Visibility = Visibility.Visible;
                loadTextBlock.Text = Utils.GetResource("Data_Empty") + "\n(" + e.HttpStatusCode.ToString() + ":" + e.WebErrorStatus.ToString() + ")";
            }
            else
            {
                await Task.Delay(1);
                try
                {
                    // LightSite pages skip the element removal, but every successful page gets
                    // text selection disabled through onselectstart. Script errors in this block
                    // are ignored.
                    if (!(kind == DrawerItemType.LightSite.ToString()))
                    {
                        if (kind == (DrawerItemType.ImageFeature.ToString()))
                        {
                            if (!string.IsNullOrEmpty(imageFeature_feature) || !string.IsNullOrEmpty(routeArg))
                            {
                                await Task.Delay(1000);
                                await webview.CoreWebView2.ExecuteScriptAsync("document.getElementById(\"imageFeatureBox\").parentNode.removeChild(document.getElementById(\"imageFeatureBox\"))");
                            }
                        }
                    }
                    await webview.CoreWebView2.ExecuteScriptAsync("document.body.onselectstart=function(){return false;}");
                }
                catch(Exception)
                { }
                // Yields once more, then shows the browser and hides the overlay regardless of
                // whether the scripts above succeeded.
                await Task.Delay(1);
                webview.Visibility = Visibility.Visible;
                loadingGrid.Visibility = Visibility.Collapsed;

                try
                {
                    // After the browser is visible, ImageFeature pages with a feature or routeArg
                    // wait another second and run the element removal again. Errors here go
                    // through the ignore-list check instead of being swallowed.
                    if (kind == (DrawerItemType.ImageFeature.ToString()))
                    {
                        if (!string.IsNullOrEmpty(imageFeature_feature) || !string.IsNullOrEmpty(routeArg))
                        {
                            await Task.Delay(1000);
                            await webview.CoreWebView2.ExecuteScriptAsync("document.getElementById(\"imageFeatureBox\").parentNode.removeChild(document.getElementById(\"imageFeatureBox\"))");
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (IgnoredExceptionList.webIgnoredExceptionList.IndexOf(ex.GetType().ToString()) == -1)
                    {
                        loadTextBlock.Text = Utils.GetResource("WebView2_Error") + " NavigationCompleted " + ex.GetType().ToString() + " " + ex.Message + " " + ex.StackTrace;
                    }
                }
            }
        }

        /// <summary>
        /// Public so the owner can release the browser control; failures pass through the same
        /// ignore-list filter and are shown in the loading text.
        /// </summary>
        public void DisposeWebview()
        {
            try
            {
                if(webview != null)
                    webview.Dispose();
            }
            catch (Exception ex)
            {
                if (IgnoredExceptionList.webIgnoredExceptionList.IndexOf(ex.GetType().ToString()) == -1)
                {
                    loadTextBlock.Text = Utils.GetResource("WebView2_Error") + " Dispose " + ex.GetType().ToString() + " " + ex.Message + " " + ex.StackTrace;
                }
            }
        }
    }
}
