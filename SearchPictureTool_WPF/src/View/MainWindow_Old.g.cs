#pragma warning disable 1591

namespace SearchPictureTool_WPF.View {
    
    
    /// <summary>
    /// MainWindow_Old
    /// </summary>
    public partial class MainWindow_Old : System.Windows.Window, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector {
        
        
        #line 1755 "..\..\..\View\MainWindow_Old.xaml"
        internal SearchPictureTool_WPF.View.MainWindow_Old window;
        
        #line default
        #line hidden
        
        
        #line 1794 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Grid TitleBarGrid;
        
        #line default
        #line hidden
        
        
        #line 1843 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.StackPanel controlStackPanel;
        
        #line default
        #line hidden
        
        
        #line 1844 "..\..\..\View\MainWindow_Old.xaml"
        internal SearchPictureTool_WPF.View.Control.RoundButton refreshButton;
        
        #line default
        #line hidden
        
        
        #line 1864 "..\..\..\View\MainWindow_Old.xaml"
        internal HandyControl.Controls.SearchBar searchBar;
        
        #line default
        #line hidden
        
        
        #line 1933 "..\..\..\View\MainWindow_Old.xaml"
        internal SearchPictureTool_WPF.View.Control.RoundButton SearchByImageButton;
        
        #line default
        #line hidden
        
        
        #line 1940 "..\..\..\View\MainWindow_Old.xaml"
        internal SearchPictureTool_WPF.View.Control.RoundButton themeButton;
        
        #line default
        #line hidden
        
        
        #line 1947 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Primitives.Popup themePopup;
        
        #line default
        #line hidden
        
        
        #line 1951 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.ListView themeColorPopupListView;
        
        #line default
        #line hidden
        
        
        #line 1994 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Primitives.Popup searchPopup;
        
        #line default
        #line hidden
        
        
        #line 1996 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Button deleteAllhistoryButton;
        
        #line default
        #line hidden
        
        
        #line 2000 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.ListView historyListListView;
        
        #line default
        #line hidden
        
        
        #line 2024 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.ListView hotListListView;
        
        #line default
        #line hidden
        
        
        #line 2051 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Grid controlbarGrid;
        
        #line default
        #line hidden
        
        
        #line 2053 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.StackPanel narmalButtonStackPanel;
        
        #line default
        #line hidden
        
        
        #line 2055 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Button titleVipButton;
        
        #line default
        #line hidden
        
        
        #line 2056 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.StackPanel titleVipStackPanel;
        
        #line default
        #line hidden
        
        
        #line 2066 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Button userHeadButton;
        
        #line default
        #line hidden
        
        
        #line 2078 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Image userAvatarImage;
        
        #line default
        #line hidden
        
        
        #line 2082 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.StackPanel userHeadTextStackPanel;
        
        #line default
        #line hidden
        
        
        #line 2091 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Primitives.Popup userPopup;
        
        #line default
        #line hidden
        
        
        #line 2093 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Border userPopupBorder;
        
        #line default
        #line hidden
        
        
        #line 2095 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Button userPopupUserButton;
        
        #line default
        #line hidden
        
        
        #line 2105 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Button userPopupUserPhoneButton;
        
        #line default
        #line hidden
        
        
        #line 2115 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Button vipButton;
        
        #line default
        #line hidden
        
        
        #line 2125 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Button userCenterButton;
        
        #line default
        #line hidden
        
        
        #line 2135 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Button userPopupFeedbackButton;
        
        #line default
        #line hidden
        
        
        #line 2145 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Button userPopupSupportButton;
        
        #line default
        #line hidden
        
        
        #line 2155 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Button userPopupLoginButton;
        
        #line default
        #line hidden
        
        
        #line 2165 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Button settingButton;
        
        #line default
        #line hidden
        
        
        #line 2166 "..\..\..\View\MainWindow_Old.xaml"
        internal HandyControl.Controls.Divider rightDetailLine;
        
        #line default
        #line hidden
        
        
        #line 2168 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Button MinButton;
        
        #line default
        #line hidden
        
        
        #line 2169 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Button MaxButton;
        
        #line default
        #line hidden
        
        
        #line 2170 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Button NormalButton;
        
        #line default
        #line hidden
        
        
        #line 2171 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Button CloseButton;
        
        #line default
        #line hidden
        
        
        #line 2177 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Grid drawerGrid;
        
        #line default
        #line hidden
        
        
        #line 2179 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Grid userGrid;
        
        #line default
        #line hidden
        
        
        #line 2194 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Primitives.Popup userHeadMenuPopup;
        
        #line default
        #line hidden
        
        
        #line 2195 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Grid userHeadMenuGrid;
        
        #line default
        #line hidden
        
        
        #line 2211 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Grid chooseImportancePopupGrid;
        
        #line default
        #line hidden
        
        
        #line 2256 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.ListView drawerListView;
        
        #line default
        #line hidden
        
        
        #line 2259 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Grid mainGrid;
        
        #line default
        #line hidden
        
        
        #line 2261 "..\..\..\View\MainWindow_Old.xaml"
        internal SearchPictureTool_WPF.View.Control.SourceKindListViewUserControl sourceKindListViewUserControl;
        
        #line default
        #line hidden
        
        
        #line 2262 "..\..\..\View\MainWindow_Old.xaml"
        internal HandyControl.Controls.ScrollViewer mainScrollViewer;
        
        #line default
        #line hidden
        
        
        #line 2267 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Grid hotCarouselGrid;
        
        #line default
        #line hidden
        
        
        #line 2269 "..\..\..\View\MainWindow_Old.xaml"
        internal SearchPictureTool_WPF.View.Control.CarouselHorizontalUserControl hotCarouselUserControl;
        
        #line default
        #line hidden
        
        
        #line 2286 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.ItemsControl hotImgListView;
        
        #line default
        #line hidden
        
        
        #line 2293 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Button refreshBanerButton;
        
        #line default
        #line hidden
        
        
        #line 2302 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Shapes.Path refreshBanerButtonPath;
        
        #line default
        #line hidden
        
        
        #line 2350 "..\..\..\View\MainWindow_Old.xaml"
        internal HandyControl.Controls.Divider UserActionListDivider;
        
        #line default
        #line hidden
        
        
        #line 2358 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.StackPanel UserActionListStackPanel;
        
        #line default
        #line hidden
        
        
        #line 2360 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.RadioButton recentRadioButton;
        
        #line default
        #line hidden
        
        
        #line 2370 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.RadioButton hotRadioButton;
        
        #line default
        #line hidden
        
        
        #line 2400 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.RadioButton discoverRadioButton;
        
        #line default
        #line hidden
        
        
        #line 2418 "..\..\..\View\MainWindow_Old.xaml"
        internal SearchPictureTool_WPF.View.Control.VirtualizingWrapImgListUserControl imgListUserControl;
        
        #line default
        #line hidden
        
        
        #line 2430 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Grid mainLoadingGrid;
        
        #line default
        #line hidden
        
        
        #line 2432 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.StackPanel centerStackPanel;
        
        #line default
        #line hidden
        
        
        #line 2433 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Image mainLoadingImage;
        
        #line default
        #line hidden
        
        
        #line 2434 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.TextBlock mainLoadingTextBlock;
        
        #line default
        #line hidden
        
        
        #line 2454 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Frame mainFrame;
        
        #line default
        #line hidden
        
        
        #line 2455 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Frame webviewFrame;
        
        #line default
        #line hidden
        
        
        #line 2457 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.StackPanel mainMoreStackPanel;
        
        #line default
        #line hidden
        
        
        #line 2458 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Button likeButton;
        
        #line default
        #line hidden
        
        
        #line 2462 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Button appButton;
        
        #line default
        #line hidden
        
        
        #line 2468 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Primitives.Popup downloadAppPopup;
        
        #line default
        #line hidden
        
        
        #line 2469 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.TabControl listTabControl;
        
        #line default
        #line hidden
        
        
        #line 2470 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Button openStoreButton;
        
        #line default
        #line hidden
        
        
        #line 2474 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Button openBrowserButton;
        
        #line default
        #line hidden
        
        
        #line 2487 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Grid PlayerGrid;
        
        #line default
        #line hidden
        
        
        #line 2489 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.StackPanel playControlStackPanel;
        
        #line default
        #line hidden
        
        
        #line 2492 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Border playNowImageBrush;
        
        #line default
        #line hidden
        
        
        #line 2493 "..\..\..\View\MainWindow_Old.xaml"
        internal HandyControl.Controls.SimplePanel downloadProgressSimplePanel;
        
        #line default
        #line hidden
        
        
        #line 2494 "..\..\..\View\MainWindow_Old.xaml"
        internal HandyControl.Controls.CircleProgressBar downloadCircleProgressBar;
        
        #line default
        #line hidden
        
        
        #line 2503 "..\..\..\View\MainWindow_Old.xaml"
        internal SearchPictureTool_WPF.View.Control.BarIconButton circulateButton;
        
        #line default
        #line hidden
        
        
        #line 2522 "..\..\..\View\MainWindow_Old.xaml"
        internal SearchPictureTool_WPF.View.Control.BarIconButton nextLeftButton;
        
        #line default
        #line hidden
        
        
        #line 2536 "..\..\..\View\MainWindow_Old.xaml"
        internal SearchPictureTool_WPF.View.Control.BarIconButton playorPauseButton;
        
        #line default
        #line hidden
        
        
        #line 2550 "..\..\..\View\MainWindow_Old.xaml"
        internal SearchPictureTool_WPF.View.Control.BarIconButton nextRightButton;
        
        #line default
        #line hidden
        
        
        #line 2565 "..\..\..\View\MainWindow_Old.xaml"
        internal SearchPictureTool_WPF.View.Control.BarIconButton volumeButton;
        
        #line default
        #line hidden
        
        
        #line 2580 "..\..\..\View\MainWindow_Old.xaml"
        internal SearchPictureTool_WPF.View.Control.SliderIgnoreDelta volumeSlider;
        
        #line default
        #line hidden
        
        
        #line 2585 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.StackPanel playListStackPanel;
        
        #line default
        #line hidden
        
        
        #line 2593 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.ComboBox intervalComboBox;
        
        #line default
        #line hidden
        
        
        #line 2612 "..\..\..\View\MainWindow_Old.xaml"
        internal SearchPictureTool_WPF.View.Control.BarIconButton playListRoundButton;
        
        #line default
        #line hidden
        
        
        #line 2629 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Primitives.Popup playListPopup;
        
        #line default
        #line hidden
        
        
        #line 2633 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Button clearPlayListButton;
        
        #line default
        #line hidden
        
        
        #line 2643 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.ListView playListListView;
        
        #line default
        #line hidden
        
        
        #line 2710 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.Grid toastGrid;
        
        #line default
        #line hidden
        
        
        #line 2713 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Shapes.Path toastIconPath;
        
        #line default
        #line hidden
        
        
        #line 2714 "..\..\..\View\MainWindow_Old.xaml"
        internal System.Windows.Controls.TextBlock toastTextBlock;
        
        #line default
        #line hidden
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/SearchPictureTool;component/view/mainwindow_old.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\View\MainWindow_Old.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler) {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Generated code.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification="Generated code.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification="Generated code.")]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.window = ((SearchPictureTool_WPF.View.MainWindow_Old)(target));
            
            #line 1755 "..\..\..\View\MainWindow_Old.xaml"
            this.window.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.window_PreviewMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 8:
            this.TitleBarGrid = ((System.Windows.Controls.Grid)(target));
            
            #line 1796 "..\..\..\View\MainWindow_Old.xaml"
            this.TitleBarGrid.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.TitleBarGrid_MouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 9:
            this.controlStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 10:
            this.refreshButton = ((SearchPictureTool_WPF.View.Control.RoundButton)(target));
            return;
            case 11:
            this.searchBar = ((HandyControl.Controls.SearchBar)(target));
            
            #line 1866 "..\..\..\View\MainWindow_Old.xaml"
            this.searchBar.SearchStarted += new System.EventHandler<HandyControl.Data.FunctionEventArgs<string>>(this.searchBar_SearchStarted);
            
            #line default
            #line hidden
            
            #line 1868 "..\..\..\View\MainWindow_Old.xaml"
            ((System.Windows.UIElement)(this.searchBar)).GotMouseCapture += new System.Windows.Input.MouseEventHandler(this.searchBar_GotMouseCapture);
            
            #line default
            #line hidden
            return;
            case 12:
            this.SearchByImageButton = ((SearchPictureTool_WPF.View.Control.RoundButton)(target));
            return;
            case 13:
            this.themeButton = ((SearchPictureTool_WPF.View.Control.RoundButton)(target));
            return;
            case 14:
            this.themePopup = ((System.Windows.Controls.Primitives.Popup)(target));
            return;
            case 15:
            this.themeColorPopupListView = ((System.Windows.Controls.ListView)(target));
            
            #line 1952 "..\..\..\View\MainWindow_Old.xaml"
            this.themeColorPopupListView.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.themeColorPopupListView_SelectionChanged);
            
            #line default
            #line hidden
            return;
            case 16:
            this.searchPopup = ((System.Windows.Controls.Primitives.Popup)(target));
            return;
            case 17:
            this.deleteAllhistoryButton = ((System.Windows.Controls.Button)(target));
            
            #line 1997 "..\..\..\View\MainWindow_Old.xaml"
            this.deleteAllhistoryButton.Click += new System.Windows.RoutedEventHandler(this.deleteAllhistoryButton_Click);
            
            #line default
            #line hidden
            return;
            case 18:
            this.historyListListView = ((System.Windows.Controls.ListView)(target));
            return;
            case 19:
            this.hotListListView = ((System.Windows.Controls.ListView)(target));
            return;
            case 20:
            this.controlbarGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 21:
            this.narmalButtonStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 22:
            this.titleVipButton = ((System.Windows.Controls.Button)(target));
            
            #line 2055 "..\..\..\View\MainWindow_Old.xaml"
            this.titleVipButton.Click += new System.Windows.RoutedEventHandler(this.vipButton_Click);
            
            #line default
            #line hidden
            return;
            case 23:
            this.titleVipStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 24:
            this.userHeadButton = ((System.Windows.Controls.Button)(target));
            
            #line 2068 "..\..\..\View\MainWindow_Old.xaml"
            this.userHeadButton.Click += new System.Windows.RoutedEventHandler(this.userHeadButton_Click);
            
            #line default
            #line hidden
            
            #line 2069 "..\..\..\View\MainWindow_Old.xaml"
            this.userHeadButton.MouseEnter += new System.Windows.Input.MouseEventHandler(this.userHeadButton_MouseEnter);
            
            #line default
            #line hidden
            
            #line 2070 "..\..\..\View\MainWindow_Old.xaml"
            this.userHeadButton.MouseLeave += new System.Windows.Input.MouseEventHandler(this.userHeadButton_MouseLeave);
            
            #line default
            #line hidden
            return;
            case 25:
            this.userAvatarImage = ((System.Windows.Controls.Image)(target));
            return;
            case 26:
            this.userHeadTextStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 27:
            this.userPopup = ((System.Windows.Controls.Primitives.Popup)(target));
            
            #line 2092 "..\..\..\View\MainWindow_Old.xaml"
            this.userPopup.MouseEnter += new System.Windows.Input.MouseEventHandler(this.userPopup_MouseEnter);
            
            #line default
            #line hidden
            
            #line 2092 "..\..\..\View\MainWindow_Old.xaml"
            this.userPopup.MouseLeave += new System.Windows.Input.MouseEventHandler(this.userPopup_MouseLeave);
            
            #line default
            #line hidden
            return;
            case 28:
            this.userPopupBorder = ((System.Windows.Controls.Border)(target));
            return;
            case 29:
            this.userPopupUserButton = ((System.Windows.Controls.Button)(target));
            
            #line 2095 "..\..\..\View\MainWindow_Old.xaml"
            this.userPopupUserButton.Click += new System.Windows.RoutedEventHandler(this.userPopupUserButton_Click);
            
            #line default
            #line hidden
            return;
            case 30:
            this.userPopupUserPhoneButton = ((System.Windows.Controls.Button)(target));
            
            #line 2105 "..\..\..\View\MainWindow_Old.xaml"
            this.userPopupUserPhoneButton.Click += new System.Windows.RoutedEventHandler(this.userPopupUserButton_Click);
            
            #line default
            #line hidden
            return;
            case 31:
            this.vipButton = ((System.Windows.Controls.Button)(target));
            
            #line 2116 "..\..\..\View\MainWindow_Old.xaml"
            this.vipButton.Click += new System.Windows.RoutedEventHandler(this.vipButton_Click);
            
            #line default
            #line hidden
            return;
            case 32:
            this.userCenterButton = ((System.Windows.Controls.Button)(target));
            
            #line 2127 "..\..\..\View\MainWindow_Old.xaml"
            this.userCenterButton.Click += new System.Windows.RoutedEventHandler(this.userCenterButton_Click);
            
            #line default
            #line hidden
            return;
            case 33:
            this.userPopupFeedbackButton = ((System.Windows.Controls.Button)(target));
            
            #line 2135 "..\..\..\View\MainWindow_Old.xaml"
            this.userPopupFeedbackButton.Click += new System.Windows.RoutedEventHandler(this.userPopupFeedbackButton_Click);
            
            #line default
            #line hidden
            return;
            case 34:
            this.userPopupSupportButton = ((System.Windows.Controls.Button)(target));
            
            #line 2145 "..\..\..\View\MainWindow_Old.xaml"
            this.userPopupSupportButton.Click += new System.Windows.RoutedEventHandler(this.userPopupSupportButton_Click);
            
            #line default
            #line hidden
            return;
            case 35:
            this.userPopupLoginButton = ((System.Windows.Controls.Button)(target));
            
            #line 2156 "..\..\..\View\MainWindow_Old.xaml"
            this.userPopupLoginButton.Click += new System.Windows.RoutedEventHandler(this.userPopupLoginButton_Click);
            
            #line default
            #line hidden
            return;
            case 36:
            this.settingButton = ((System.Windows.Controls.Button)(target));
            
            #line 2165 "..\..\..\View\MainWindow_Old.xaml"
            this.settingButton.Click += new System.Windows.RoutedEventHandler(this.settingButton_Click);
            
            #line default
            #line hidden
            return;
            case 37:
            this.rightDetailLine = ((HandyControl.Controls.Divider)(target));
            return;
            case 38:
            this.MinButton = ((System.Windows.Controls.Button)(target));
            
            #line 2168 "..\..\..\View\MainWindow_Old.xaml"
            this.MinButton.Click += new System.Windows.RoutedEventHandler(this.MinButton_Click);
            
            #line default
            #line hidden
            return;
            case 39:
            this.MaxButton = ((System.Windows.Controls.Button)(target));
            
            #line 2169 "..\..\..\View\MainWindow_Old.xaml"
            this.MaxButton.Click += new System.Windows.RoutedEventHandler(this.MaxButton_Click);
            
            #line default
            #line hidden
            return;
            case 40:
            this.NormalButton = ((System.Windows.Controls.Button)(target));
            
            #line 2170 "..\..\..\View\MainWindow_Old.xaml"
            this.NormalButton.Click += new System.Windows.RoutedEventHandler(this.NormalButton_Click);
            
            #line default
            #line hidden
            return;
            case 41:
            this.CloseButton = ((System.Windows.Controls.Button)(target));
            
            #line 2171 "..\..\..\View\MainWindow_Old.xaml"
            this.CloseButton.Click += new System.Windows.RoutedEventHandler(this.CloseButton_Click);
            
            #line default
            #line hidden
            return;
            case 42:
            this.drawerGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 43:
            this.userGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 44:
            this.userHeadMenuPopup = ((System.Windows.Controls.Primitives.Popup)(target));
            return;
            case 45:
            this.userHeadMenuGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 46:
            this.chooseImportancePopupGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 47:
            
            #line 2213 "..\..\..\View\MainWindow_Old.xaml"
            ((System.Windows.Controls.Grid)(target)).MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.chooseMenuItemGrid_MouseLeftButtonUp);
            
            #line default
            #line hidden
            
            #line 2214 "..\..\..\View\MainWindow_Old.xaml"
            ((System.Windows.Controls.Grid)(target)).MouseEnter += new System.Windows.Input.MouseEventHandler(this.PopupMenuItem_MouseEnter);
            
            #line default
            #line hidden
            
            #line 2215 "..\..\..\View\MainWindow_Old.xaml"
            ((System.Windows.Controls.Grid)(target)).MouseLeave += new System.Windows.Input.MouseEventHandler(this.PopupMenuItem_MouseLeave);
            
            #line default
            #line hidden
            return;
            case 48:
            
            #line 2221 "..\..\..\View\MainWindow_Old.xaml"
            ((System.Windows.Controls.Grid)(target)).MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.chooseMenuItemGrid_MouseLeftButtonUp);
            
            #line default
            #line hidden
            
            #line 2222 "..\..\..\View\MainWindow_Old.xaml"
            ((System.Windows.Controls.Grid)(target)).MouseEnter += new System.Windows.Input.MouseEventHandler(this.PopupMenuItem_MouseEnter);
            
            #line default
            #line hidden
            
            #line 2223 "..\..\..\View\MainWindow_Old.xaml"
            ((System.Windows.Controls.Grid)(target)).MouseLeave += new System.Windows.Input.MouseEventHandler(this.PopupMenuItem_MouseLeave);
            
            #line default
            #line hidden
            return;
            case 49:
            
            #line 2229 "..\..\..\View\MainWindow_Old.xaml"
            ((System.Windows.Controls.Grid)(target)).MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.chooseMenuItemGrid_MouseLeftButtonUp);
            
            #line default
            #line hidden
            
            #line 2230 "..\..\..\View\MainWindow_Old.xaml"
            ((System.Windows.Controls.Grid)(target)).MouseEnter += new System.Windows.Input.MouseEventHandler(this.PopupMenuItem_MouseEnter);
            
            #line default
            #line hidden
            
            #line 2231 "..\..\..\View\MainWindow_Old.xaml"
            ((System.Windows.Controls.Grid)(target)).MouseLeave += new System.Windows.Input.MouseEventHandler(this.PopupMenuItem_MouseLeave);
            
            #line default
            #line hidden
            return;
            case 50:
            this.drawerListView = ((System.Windows.Controls.ListView)(target));
            
            #line 2258 "..\..\..\View\MainWindow_Old.xaml"
            this.drawerListView.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.drawerListView_SelectionChanged);
            
            #line default
            #line hidden
            return;
            case 51:
            this.mainGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 52:
            this.sourceKindListViewUserControl = ((SearchPictureTool_WPF.View.Control.SourceKindListViewUserControl)(target));
            return;
            case 53:
            this.mainScrollViewer = ((HandyControl.Controls.ScrollViewer)(target));
            
            #line 2263 "..\..\..\View\MainWindow_Old.xaml"
            this.mainScrollViewer.ScrollChanged += new System.Windows.Controls.ScrollChangedEventHandler(this.ScrollViewer_ScrollChanged);
            
            #line default
            #line hidden
            return;
            case 54:
            
            #line 2264 "..\..\..\View\MainWindow_Old.xaml"
            ((System.Windows.Controls.Grid)(target)).RequestBringIntoView += new System.Windows.RequestBringIntoViewEventHandler(this._RequestBringIntoView);
            
            #line default
            #line hidden
            return;
            case 55:
            this.hotCarouselGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 56:
            this.hotCarouselUserControl = ((SearchPictureTool_WPF.View.Control.CarouselHorizontalUserControl)(target));
            return;
            case 57:
            this.hotImgListView = ((System.Windows.Controls.ItemsControl)(target));
            return;
            case 58:
            this.refreshBanerButton = ((System.Windows.Controls.Button)(target));
            
            #line 2293 "..\..\..\View\MainWindow_Old.xaml"
            this.refreshBanerButton.Click += new System.Windows.RoutedEventHandler(this.refreshBanerButton_Click);
            
            #line default
            #line hidden
            return;
            case 59:
            this.refreshBanerButtonPath = ((System.Windows.Shapes.Path)(target));
            return;
            case 60:
            this.UserActionListDivider = ((HandyControl.Controls.Divider)(target));
            return;
            case 61:
            this.UserActionListStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 62:
            this.recentRadioButton = ((System.Windows.Controls.RadioButton)(target));
            
            #line 2365 "..\..\..\View\MainWindow_Old.xaml"
            this.recentRadioButton.Checked += new System.Windows.RoutedEventHandler(this.MainWindowRadioButton_Checked);
            
            #line default
            #line hidden
            return;
            case 63:
            this.hotRadioButton = ((System.Windows.Controls.RadioButton)(target));
            
            #line 2375 "..\..\..\View\MainWindow_Old.xaml"
            this.hotRadioButton.Checked += new System.Windows.RoutedEventHandler(this.MainWindowRadioButton_Checked);
            
            #line default
            #line hidden
            return;
            case 64:
            this.discoverRadioButton = ((System.Windows.Controls.RadioButton)(target));
            
            #line 2405 "..\..\..\View\MainWindow_Old.xaml"
            this.discoverRadioButton.Checked += new System.Windows.RoutedEventHandler(this.MainWindowRadioButton_Checked);
            
            #line default
            #line hidden
            return;
            case 65:
            this.imgListUserControl = ((SearchPictureTool_WPF.View.Control.VirtualizingWrapImgListUserControl)(target));
            return;
            case 66:
            this.mainLoadingGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 67:
            this.centerStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 68:
            this.mainLoadingImage = ((System.Windows.Controls.Image)(target));
            return;
            case 69:
            this.mainLoadingTextBlock = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 70:
            this.mainFrame = ((System.Windows.Controls.Frame)(target));
            
            #line 2455 "..\..\..\View\MainWindow_Old.xaml"
            this.mainFrame.Navigating += new System.Windows.Navigation.NavigatingCancelEventHandler(this.mainFrame_Navigating);
            
            #line default
            #line hidden
            return;
            case 71:
            this.webviewFrame = ((System.Windows.Controls.Frame)(target));
            return;
            case 72:
            this.mainMoreStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 73:
            this.likeButton = ((System.Windows.Controls.Button)(target));
            
            #line 2458 "..\..\..\View\MainWindow_Old.xaml"
            this.likeButton.Click += new System.Windows.RoutedEventHandler(this.likeButton_Click);
            
            #line default
            #line hidden
            return;
            case 74:
            this.appButton = ((System.Windows.Controls.Button)(target));
            
            #line 2463 "..\..\..\View\MainWindow_Old.xaml"
            this.appButton.Click += new System.Windows.RoutedEventHandler(this.appButton_Click);
            
            #line default
            #line hidden
            return;
            case 75:
            this.downloadAppPopup = ((System.Windows.Controls.Primitives.Popup)(target));
            return;
            case 76:
            this.listTabControl = ((System.Windows.Controls.TabControl)(target));
            return;
            case 77:
            this.openStoreButton = ((System.Windows.Controls.Button)(target));
            
            #line 2470 "..\..\..\View\MainWindow_Old.xaml"
            this.openStoreButton.Click += new System.Windows.RoutedEventHandler(this.openStoreButton_Click);
            
            #line default
            #line hidden
            return;
            case 78:
            this.openBrowserButton = ((System.Windows.Controls.Button)(target));
            
            #line 2474 "..\..\..\View\MainWindow_Old.xaml"
            this.openBrowserButton.Click += new System.Windows.RoutedEventHandler(this.openBrowserButton_Click);
            
            #line default
            #line hidden
            return;
            case 79:
            this.PlayerGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 80:
            this.playControlStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 81:
            this.playNowImageBrush = ((System.Windows.Controls.Border)(target));
            return;
            case 82:
            this.downloadProgressSimplePanel = ((HandyControl.Controls.SimplePanel)(target));
            return;
            case 83:
            this.downloadCircleProgressBar = ((HandyControl.Controls.CircleProgressBar)(target));
            return;
            case 84:
            this.circulateButton = ((SearchPictureTool_WPF.View.Control.BarIconButton)(target));
            return;
            case 85:
            this.nextLeftButton = ((SearchPictureTool_WPF.View.Control.BarIconButton)(target));
            return;
            case 86:
            this.playorPauseButton = ((SearchPictureTool_WPF.View.Control.BarIconButton)(target));
            return;
            case 87:
            this.nextRightButton = ((SearchPictureTool_WPF.View.Control.BarIconButton)(target));
            return;
            case 88:
            this.volumeButton = ((SearchPictureTool_WPF.View.Control.BarIconButton)(target));
            return;
            case 89:
            this.volumeSlider = ((SearchPictureTool_WPF.View.Control.SliderIgnoreDelta)(target));
            return;
            case 90:
            this.playListStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 91:
            this.intervalComboBox = ((System.Windows.Controls.ComboBox)(target));
            
            #line 2595 "..\..\..\View\MainWindow_Old.xaml"
            this.intervalComboBox.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.intervalComboBox_SelectionChanged);
            
            #line default
            #line hidden
            return;
            case 92:
            this.playListRoundButton = ((SearchPictureTool_WPF.View.Control.BarIconButton)(target));
            return;
            case 93:
            this.playListPopup = ((System.Windows.Controls.Primitives.Popup)(target));
            return;
            case 94:
            this.clearPlayListButton = ((System.Windows.Controls.Button)(target));
            
            #line 2633 "..\..\..\View\MainWindow_Old.xaml"
            this.clearPlayListButton.Click += new System.Windows.RoutedEventHandler(this.clearPlayListButton_Click);
            
            #line default
            #line hidden
            return;
            case 95:
            this.playListListView = ((System.Windows.Controls.ListView)(target));
            
            #line 2644 "..\..\..\View\MainWindow_Old.xaml"
            this.playListListView.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.playListListView_SelectionChanged);
            
            #line default
            #line hidden
            return;
            case 96:
            this.toastGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 97:
            this.toastIconPath = ((System.Windows.Shapes.Path)(target));
            return;
            case 98:
            this.toastTextBlock = ((System.Windows.Controls.TextBlock)(target));
            return;
            }
            this._contentLoaded = true;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Generated code.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification="Generated code.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification="Generated code.")]
        void System.Windows.Markup.IStyleConnector.Connect(int connectionId, object target) {
            System.Windows.EventSetter eventSetter;
            switch (connectionId)
            {
            case 2:
            eventSetter = new System.Windows.EventSetter();
            eventSetter.Event = System.Windows.FrameworkElement.RequestBringIntoViewEvent;
            
            #line 1829 "..\..\..\View\MainWindow_Old.xaml"
            eventSetter.Handler = new System.Windows.RequestBringIntoViewEventHandler(this._RequestBringIntoView);
            
            #line default
            #line hidden
            ((System.Windows.Style)(target)).Setters.Add(eventSetter);
            break;
            case 3:
            
            #line 2309 "..\..\..\View\MainWindow_Old.xaml"
            ((HandyControl.Controls.Tag)(target)).MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.Tag_MouseLeftButtonUp);
            
            #line default
            #line hidden
            
            #line 2310 "..\..\..\View\MainWindow_Old.xaml"
            ((HandyControl.Controls.Tag)(target)).Closing += new System.EventHandler(this.Tag_Closing);
            
            #line default
            #line hidden
            break;
            case 4:
            
            #line 2022 "..\..\..\View\MainWindow_Old.xaml"
            ((HandyControl.Controls.Tag)(target)).MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.Tag_MouseLeftButtonUp);
            
            #line default
            #line hidden
            break;
            case 5:
            
            #line 2347 "..\..\..\View\MainWindow_Old.xaml"
            ((System.Windows.Controls.Border)(target)).MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.hotImgListViewItem_MouseLeftButtonUp);
            
            #line default
            #line hidden
            break;
            case 6:
            
            #line 2691 "..\..\..\View\MainWindow_Old.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.playListCollectButton_Click);
            
            #line default
            #line hidden
            break;
            case 7:
            
            #line 2703 "..\..\..\View\MainWindow_Old.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.playListDeleteButton_Click);
            
            #line default
            #line hidden
            break;
            }
        }
    }
}

#pragma warning restore 1591
