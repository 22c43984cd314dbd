/*
 * Drives the settings page, whose body is a vertical stack of section borders inside a scroll
 * viewer, paired with a section list that selects them. Picking a list item animates the scroll to
 * that section, and scrolling works out which section is on top and selects it. Each of the two
 * handlers detaches the other while it runs, so the two never trigger each other in a loop. The
 * rest records hotkeys, changes the temp and download folders, and opens links or dialogs. Setting
 * changes are announced to other parts of the app through the event bus.
 */
using EventBus;
using HandyControl.Controls;
using HandyControl.Tools.Extension;
using NHotkey.Wpf;
using SearchPictureTool_WPF.Dao.DataBaseDao;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.ViewModel;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using TextBox = HandyControl.Controls.TextBox;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;
using DialogResult = System.Windows.Forms.DialogResult;

namespace SearchPictureTool_WPF.View {
    /// <summary>
    /// SettingPage.xaml 的交互逻辑
    /// </summary>
    public partial class SettingPage : Page {
        /// <summary>
        /// Bound as the page's DataContext in both constructors, and passed inside every
        /// ReUpdateSettingEvent this page posts.
        /// </summary>
        private SettingViewModel settingViewModel = new SettingViewModel();
        private SimpleEventBus eventBus = SimpleEventBus.GetDefaultEventBus();

        public SettingPage() {
            InitializeComponent();
            page.DataContext = settingViewModel;
            init();
        }
        /// <summary>
        /// With no argument given, this does the same work as the parameterless constructor.
        /// </summary>
        public SettingPage(int sourceKindListViewSelectIndex = 0) {
            InitializeComponent();
            page.DataContext = settingViewModel;
            init(sourceKindListViewSelectIndex);
        }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="sourceKindListViewSelectIndex">列表的序号，0到3分别对应：通用、自动壁纸、快捷键、关于，默认0</param>
        async void init(int sourceKindListViewSelectIndex = 0) {
            // 快捷键输入框先显示已保存的快捷键，键名即输入框名
            ShortcutEmoticon.Text = Util.SettingHelper.ShortcutEmoticon;
            // The wallpaper box's name is used as the settings key, with Ctrl+Alt+Y as the
            // fallback when nothing is saved.
            ShortcutWallpaper.Text = Util.SettingHelper.Get<string>("ShortcutWallpaper", "Ctrl+Alt+Y");
            // The list selection is set only after the delay. The selection handler exits while
            // the list control's ActualHeight is 0, so setting it before layout would probably not
            // scroll.
            await Task.Delay(500);
            // Setting this raises the list's selection event, which scrolls to the chosen section:
            // 0 is general, 1 auto wallpaper, 2 shortcuts, 3 about.
            settingKindListViewUserControl.sourceKindListView.SelectedIndex = sourceKindListViewSelectIndex;
        }
        //列表选择变更时
        private void settingKindListViewUserControl_UC_SourceKindListViewSelectionChanged(object sender, RoutedEventArgs e) {
            // A list with no height has not been laid out yet, and the position transforms below
            // would give no useful result.
            if ((sender as Control.SourceKindListViewUserControl).ActualHeight == 0) { return; }

            //获取标题栏区域距离选中标题的纵坐标
            //滚动区域距离选中区域的距离

            Point textBlockPoint = new Point(0, 0);
            // The child of the section border at the selected index is measured against
            // generalStackPanel, which gives the section's top in content coordinates.
            textBlockPoint = (((settingStackPanel.Children[settingKindListViewUserControl.sourceKindListView.SelectedIndex] as Border).Child as StackPanel))
                .TransformToVisual(generalStackPanel).Transform(new Point(0, 0));

            // The 15 offset matches the 15 subtracted in the scroll handler. A section reached
            // this way therefore reads as selected when the scroll handler runs again.
            ScrollVerticalOffsetAnimation(textBlockPoint.Y + 15);
        }
        /// <summary>
        /// 滚动区域纵向滚动动画
        /// </summary>
        /// <param name="to"></param>
        async void ScrollVerticalOffsetAnimation(double to) {
            // Detached so the scroll steps made by the animation do not reselect list items part
            // way through and cause jumps.
            settingScrollViewer.ScrollChanged -= settingScrollViewer_ScrollChanged;

            DoubleAnimation doubleAnimation = new DoubleAnimation();
            doubleAnimation.Duration = TimeSpan.FromSeconds(0.2);
            doubleAnimation.DecelerationRatio = 0.7;
            doubleAnimation.From = settingScrollViewer.VerticalOffset;
            doubleAnimation.To = to;
            Storyboard storyboard = new Storyboard();
            storyboard.Children.Add(doubleAnimation);
            Storyboard.SetTarget(doubleAnimation, settingScrollViewer);
            // The animation targets the attached ScrollAnimationBehavior.VerticalOffsetProperty,
            // not ScrollViewer.VerticalOffset.
            Storyboard.SetTargetProperty(doubleAnimation, new PropertyPath(ScrollAnimationBehavior.VerticalOffsetProperty));

            storyboard.Begin();

            // The wait is 250 ms, a little longer than the 0.2 s animation, so the last animated
            // scroll events arrive while the handler is still detached.
            await Task.Delay(250);

            settingScrollViewer.ScrollChanged += settingScrollViewer_ScrollChanged;
        }
        //滚动区域滚动中
        private void settingScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e) {
            // Detached because setting SelectedIndex below would otherwise start a scroll
            // animation back to the top of that section.
            settingKindListViewUserControl.UC_SourceKindListViewSelectionChanged -= settingKindListViewUserControl_UC_SourceKindListViewSelectionChanged;

            var scrollviewerDistance = settingScrollViewer.VerticalOffset - 15;

            // Finds the last section whose top is at or above the offset. For example, with
            // section tops 0, 400, 900 and 1300 and an offset of 500, the distance is 485: 485 <
            // 400 fails, then 485 < 900 selects index 1. When the distance passes every top, the
            // last index is chosen. With only one section the loop never runs and the selection
            // stays as it was.
            for (int i = 0; i < settingStackPanel.Children.Count - 1; i++) {
                // Any offset of 15 or less always selects the first section.
                if (scrollviewerDistance <= 0) {
                    settingKindListViewUserControl.sourceKindListView.SelectedIndex = 0;
                    break;
                }
                var p2 = ((settingStackPanel.Children[i + 1] as Border).Child as StackPanel)
                    .TransformToVisual(generalStackPanel).Transform(new Point(0, 0));

                if (scrollviewerDistance < p2.Y) {
                    settingKindListViewUserControl.sourceKindListView.SelectedIndex = i;
                    break;
                } else if (i == settingStackPanel.Children.Count - 2) {
                    settingKindListViewUserControl.sourceKindListView.SelectedIndex = settingStackPanel.Children.Count - 1;
                    break;
                }
            }

            settingKindListViewUserControl.UC_SourceKindListViewSelectionChanged += settingKindListViewUserControl_UC_SourceKindListViewSelectionChanged;
        }
        //清除缓存按钮
        private void clearCacheButton_Click(object sender, RoutedEventArgs e) {
            // The clear is not awaited, so the cache display reads 0B at once, even while files
            // are still being removed.
            DBHelper.ClearCacheAsync();
            settingViewModel.Cache = "0B";
        }
        //检查更新按钮
        private void checkUpdateButton_Click(object sender, RoutedEventArgs e) {
            Utils.CheckAppUpdate(true);
        }
        //更新日志按钮
        private void updateLogButton_Click(object sender, RoutedEventArgs e) {

        }
        //发送消息按钮
        private void sendMeessageButton_Click(object sender, RoutedEventArgs e) {

        }
        //打开应用下载按钮
        private void downloadAndroidButton_Click(object sender, RoutedEventArgs e) {
            Process.Start("https://android.myapp.com/myapp/detail.htm?apkName=com.example.administrator.searchpicturetool");
        }
        private void downloadWindowsButton_Click(object sender, RoutedEventArgs e) {
            Process.Start("ms-windows-store://pdp/?productid=9N8F8WWS1VBX");
        }

        private void fromCollectComboBoxItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            var dialog = new SelectCollectDialog();
            if (dialog.ShowDialog() == true) {
                // Reloaded only when the dialog returns true. Cancelling leaves the bound source
                // as it was.
                settingViewModel.AutoChangeWallpaperSource = Util.SettingHelper.AutoChangeWallpaperSource;
            }
        }
        //官网按钮
        private void webButton_Click(object sender, RoutedEventArgs e) {
            Process.Start("http://www.imagefinder.example/");
        }
        //版权声明
        private void policyButton_Click(object sender, RoutedEventArgs e) {
            Process.Start("http://www.imagefinder.example/introduce/?content=exemptionNotice");
        }

        //打开缓存按钮
        private void openCacheButton_Click(object sender, RoutedEventArgs e) {
            Process.Start(FolderPath.CacheMain);
        }
        //快捷键更改
        private void HotkeyDown(object sender, KeyEventArgs e) {
            // Each key press rebuilds the shortcut text from what the box already holds, so the
            // text is the state of the recording.
            var keyResult = (sender as TextBox).Text.TrimEnd();
            string tempName = (sender as TextBox).Name;

            // When the box still shows the saved shortcut, the next press starts a new recording.
            // The box is cleared and the global hotkeys are removed so that they do not fire while
            // typing.
            if (tempName == "ShortcutEmoticon" && Util.SettingHelper.Get<string>(tempName, "Ctrl+Alt+E") == keyResult ||
                tempName == "ShortcutWallpaper" && Util.SettingHelper.Get<string>(tempName, "Ctrl+Alt+Y") == keyResult) {
                keyResult = string.Empty;
                (sender as TextBox).Text = string.Empty;
                RemoveHotkey();
            }
            //快捷键值不为"Key.None"            
            if (e.Key != Key.None) {
                if (e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl) {
                    if (!keyResult.Contains("Ctrl")) {
                        keyResult = keyResult + "Ctrl+";
                    }
                }
                // Alt arrives as Key.System with the real key in SystemKey, so both forms are
                // checked.
                if (e.Key == Key.LeftAlt || e.Key == Key.RightAlt || (e.Key == Key.System && (e.SystemKey == Key.LeftAlt || e.SystemKey == Key.RightAlt))) {
                    if (!keyResult.Contains("Alt")) {
                        keyResult = keyResult + "Alt+";
                    }
                }
                if (e.Key == Key.LeftShift || e.Key == Key.RightShift) {
                    if (!keyResult.Contains("Shift")) {
                        keyResult = keyResult + "Shift+";
                    }
                }
                Key key = e.Key == Key.System ? e.SystemKey : e.Key;
                // A letter completes the shortcut only after at least one modifier, since the
                // shortest prefix, Alt+, has 4 characters and ends with '+'. For example, Ctrl,
                // then Alt, then E builds Ctrl+, then Ctrl+Alt+, then Ctrl+Alt+E.
                if (key >= Key.A && key <= Key.Z && keyResult.Length > 3 && keyResult[keyResult.Length - 1] == '+') {
                    keyResult = keyResult + key.ToString();
                    // Saved under the box's name, which is the same key that init and HotkeyUp
                    // read back.
                    Util.SettingHelper.Set((sender as TextBox).Name, keyResult);
                    eventBus.Post(new HotKeyEvent());
                    //跳转焦点
                    switch (tempName) {
                        case "ShortcutEmoticon":
                            // Focus moves to another box, so further key presses no longer edit
                            // the finished shortcut.
                            XuNiBox.Focus();
                            break;
                        case "ShortcutWallpaper":
                            XuNiShortcutWallBox.Focus();
                            break;
                    };
                }
            }
            (sender as TextBox).Text = keyResult;
        }

        private void HotkeyUp(object sender, KeyEventArgs e) {
            var textbox = sender as TextBox;
            var keyResult = textbox.Text.TrimEnd();
            // On key release, an unfinished recording, meaning empty text, a trailing '+' or no
            // '+' at all, is thrown away. The saved value is shown again; for example, releasing
            // after only Ctrl+ brings the stored shortcut back. The current text is used as the
            // fallback when nothing is saved.
            if (keyResult.Length < 1 || keyResult[keyResult.Length - 1] == '+' || !keyResult.Contains("+")) {
                textbox.Text = Util.SettingHelper.Get<string>((sender as TextBox).Name, keyResult);
                eventBus.Post(new HotKeyEvent());
            }
        }
        /// <summary>
        /// Unregistered on focus so that pressing the current combination records it instead of
        /// running it.
        /// </summary>
        private void HotkeyGotFocus(object sender, RoutedEventArgs e) {
            RemoveHotkey();
        }
        void RemoveHotkey() {
            // These names are the ones the global hotkeys were registered under with NHotkey.
            HotkeyManager.Current.Remove("Emoticon");
            HotkeyManager.Current.Remove("Wallpaper");
        }
        /// <summary>
        /// 临时文件夹修改
        /// </summary>
        private async void TempFolderPathTextBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            ChangeTempFolder();
        }
        /// <summary>
        /// 修改存储文件夹
        /// </summary>
        private async void ChangeTempFolder() {
            System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            folderBrowserDialog.Description = Utils.GetResource("Setting_Cache_Dir");
            // The old view model path and both FolderPath values are kept so that all three can be
            // restored if the new folder fails.
            var oldTempFolderPath = settingViewModel.TempFolderPath;
            var oldTemp = FolderPath.Temp;
            var oldTempEmotion = FolderPath.TempEmotion;
            if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                // Choosing the same folder again does nothing, so the current cache is not
                // deleted.
                if (settingViewModel.TempFolderPath == folderBrowserDialog.SelectedPath) {
                    return;
                } else {
                    settingViewModel.TempFolderPath = folderBrowserDialog.SelectedPath;
                }
                // Yields once before SettingHelper.TempFolderPath is read to build the new paths.
                await Task.Delay(1);
                // When the setting is blank, this falls back to the common application data
                // folder. The temp folder and its Emotion subfolder both sit under
                // SearchPictureTool.
                FolderPath.Temp = (string.IsNullOrWhiteSpace(SettingHelper.TempFolderPath) ?
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData).ToString() : SettingHelper.TempFolderPath) + "\\SearchPictureTool\\temp";
                FolderPath.TempEmotion = (string.IsNullOrWhiteSpace(SettingHelper.TempFolderPath) ?
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData).ToString() : SettingHelper.TempFolderPath) + "\\SearchPictureTool\\temp\\Emotion";
                try {
                    if (!Directory.Exists(FolderPath.Temp)) {
                        Directory.CreateDirectory(FolderPath.Temp);
                    }
                    if (!Directory.Exists(FolderPath.TempEmotion)) {
                        Directory.CreateDirectory(FolderPath.TempEmotion);
                    }
                    // Checked again after creation. A folder that still does not exist leads to
                    // the same rollback as a refused write.
                    if (!Directory.Exists(FolderPath.Temp) || !Directory.Exists(FolderPath.TempEmotion)) {
                        new CustomerDialog(Utils.GetResource("Public_Info"), Utils.GetResource("Setting_Cache_Dir_Not_Limit"), MessageBoxButton.OK).ShowDialog();
                        settingViewModel.TempFolderPath = oldTempFolderPath;
                        FolderPath.Temp = oldTemp;
                        FolderPath.TempEmotion = oldTempEmotion;
                    } else {
                        try {
                            if (Directory.Exists(oldTempFolderPath + "\\SearchPictureTool\\temp")) {
                                // The old temp tree is deleted with everything in it, and any
                                // failure is ignored so the switch still succeeds.
                                Directory.Delete(oldTempFolderPath + "\\SearchPictureTool\\temp", true);
                            }
                        } catch (Exception) {
                        }
                        // Reset because the new temp folder starts empty.
                        settingViewModel.Cache = "0B";
                    }
                } catch (UnauthorizedAccessException) {
                    new CustomerDialog(Utils.GetResource("Public_Info"), Utils.GetResource("Setting_Cache_Dir_Not_Limit"), MessageBoxButton.OK).ShowDialog();
                    settingViewModel.TempFolderPath = oldTempFolderPath;
                    FolderPath.Temp = oldTemp;
                    FolderPath.TempEmotion = oldTempEmotion;
                }
            }
        }

        //打开启动项
        private async void openStartupappsButton_Click(object sender, RoutedEventArgs e) {
            Process.Start("ms-settings:startupapps");
        }
        //反馈按钮
        private void feedbackButton_Click(object sender, RoutedEventArgs e) {
            var feedbackDialog = new FeedbackDialog();
            feedbackDialog.ShowDialog();
        }
        //是否允许播放通知音效
        private void isPlayAudioCheckBox_Click(object sender, RoutedEventArgs e) {
            // Each of these three handlers sends the whole view model, so listeners can read every
            // setting at once.
            eventBus.Post(new ReUpdateSettingEvent(settingViewModel));
        }
        private void autoChangeWallpaperCheckBox_Click(object sender, RoutedEventArgs e) {
            eventBus.Post(new ReUpdateSettingEvent(settingViewModel));
        }
        private void intervalComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            eventBus.Post(new ReUpdateSettingEvent(settingViewModel));
        }
        private void downloadAppButton_Click(object sender, RoutedEventArgs e) {
            Process.Start("http://www.imagefinder.example/appDownload");
        }

        private void environmentWebView2TextBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            // The installer link opens only when the view model reports the not-installed version
            // text.
            if (settingViewModel.WebView2Version == "未安装") {
                Process.Start("https://go.microsoft.com/fwlink/p/?LinkId=2124703");
            }
        }

        private void defaultDownloadLocationTextBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            ChoseDefaultLocation();
        }
        /// <summary>
        /// Choosing the same folder again leaves the view model untouched, so no change
        /// notification is raised.
        /// </summary>
        private void ChoseDefaultLocation() {
            System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            folderBrowserDialog.Description = Utils.GetResource("Setting_Download_Default_Location");
            if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                if (settingViewModel.DefaultDownloadLocation == folderBrowserDialog.SelectedPath) {
                    return;
                } else {
                    settingViewModel.DefaultDownloadLocation = folderBrowserDialog.SelectedPath;
                }
            }
        }

        private void checkEnvironmentButton_Click(object sender, RoutedEventArgs e) {
            string exeName = "RuntimeChecker";
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            // 尝试从 AppX / MSIX 根目录定位
            string checkerPath = Path.Combine(baseDir, exeName, exeName + ".exe");

            // When the checker is not in its own folder under the app directory, a RuntimeChecker
            // folder one level above it is tried instead.
            if (!File.Exists(checkerPath)) {
                // 开发态兜底（以防你以后换目录结构）
                checkerPath = Path.Combine(baseDir + "../RuntimeChecker", exeName + ".exe");
            }

            try {
                // If the start fails, for example because neither path holds the executable, the
                // exception is swallowed and nothing is shown.
                Process.Start(checkerPath);
            } catch (Exception) { }
        }

        private void defaultDownloadLocationButton_Click(object sender, RoutedEventArgs e) {
            ChoseDefaultLocation();
        }

        private void TempFolderPathButton_Click(object sender, RoutedEventArgs e) {
            ChangeTempFolder();
        }

        private void backupLoginButton_Click(object sender, RoutedEventArgs e) {
            NativeLoginWindow nativeLoginWindow = new NativeLoginWindow();
            nativeLoginWindow.ShowDialog();
        }
    }
}
