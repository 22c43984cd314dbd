/*
 * Code-behind for a settings page whose DataContext is a SettingViewModel. A category list and a
 * scroll viewer of sections are kept in sync both ways: picking a category animates the scroll to
 * its section, and scrolling reselects the matching category. Each direction unhooks the other's
 * handler while it runs, so the two never feed back into each other. The page also records hotkey
 * combinations typed into text boxes and lets the user choose cache and download folders, rolling
 * the cache paths back on failure. Setting changes and hotkey changes are broadcast through the
 * shared event bus.
 */
using EventBus;
using SearchPictureTool_WPF.Dao;
using DataBaseDao = SearchPictureTool_WPF.Dao.DataBaseDao;
using SearchPictureTool_WPF.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Shapes;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// SettingPage_Old.xaml 的交互逻辑
    /// </summary>
    public partial class SettingPage_Old : Page
    {
        /// <summary>
        /// Bound as the page's DataContext; handlers write to it directly and pass the whole
        /// instance as the payload of ReUpdateSettingEvent.
        /// </summary>
        private ViewModel.SettingViewModel settingViewModel = new ViewModel.SettingViewModel();
        private SimpleEventBus eventBus = SimpleEventBus.GetDefaultEventBus();

        public SettingPage_Old()
        {
            InitializeComponent();
            page.DataContext = settingViewModel;
            init();
        }

        /// <summary>
        /// A call with no arguments binds to the parameterless constructor, because C# prefers the
        /// overload that fills no optional parameters; this one runs only when an index is passed.
        /// </summary>
        public SettingPage_Old(int sourceKindListViewSelectIndex = 0)
        {
            InitializeComponent();
            page.DataContext = settingViewModel;
            init(sourceKindListViewSelectIndex);
        }

        /// <summary>
        /// The 500 ms wait lets the page load and lay out before the index is applied, since the
        /// selection handler does nothing while the list control still has zero height.
        /// </summary>
        private async void init(int sourceKindListViewSelectIndex = 0)
        {
            await Task.Delay(500);
            settingKindListViewUserControl.sourceKindListView.SelectedIndex = sourceKindListViewSelectIndex;
         }

        private void settingKindListViewUserControl_UC_SourceKindListViewSelectionChanged(object sender, RoutedEventArgs e)
        {
            // Zero height means the control is not laid out yet, so section positions would be
            // meaningless.
            if ((sender as Control.SourceKindListViewUserControl).ActualHeight == 0)
            {
                return;
            }

            Point relativePoint = new Point(0, 0);

            // The selected index doubles as the index into settingStackPanel, whose children are
            // each cast to Border; the Border child's top relative to generalStackPanel is the
            // section position. Adding 15 leaves a margin, e.g. a section at Y=420 scrolls to 435.
            relativePoint = (settingStackPanel.Children[settingKindListViewUserControl.sourceKindListView.SelectedIndex] as Border).Child
                .TransformToVisual(generalStackPanel)
                .Transform(new Point(0, 0));
            ScrollVerticalOffsetAnimation(relativePoint.Y + 15);
        }

        private async void ScrollVerticalOffsetAnimation(double to)
        {
            // ScrollChanged is detached so the animated scroll does not reselect categories
            // mid-flight; it is reattached after 250 ms, just past the 0.2 s animation.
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
            // because ScrollViewer.VerticalOffset itself is read-only and cannot be animated.
            Storyboard.SetTargetProperty(doubleAnimation, new PropertyPath(ScrollAnimationBehavior.VerticalOffsetProperty));
            storyboard.Begin();
            await Task.Delay(250);
            settingScrollViewer.ScrollChanged += settingScrollViewer_ScrollChanged;
        }

        private void settingScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // The selection handler is detached so setting SelectedIndex here does not start a
            // scroll animation back toward the section top.
            settingKindListViewUserControl.UC_SourceKindListViewSelectionChanged -= settingKindListViewUserControl_UC_SourceKindListViewSelectionChanged;
            // Subtracting 15 undoes the margin added when scrolling to a section, so an offset of
            // 435 maps back to 420.
            double verticalOffset = settingScrollViewer.VerticalOffset - 15;
            // Each pass tests whether the offset is still above the next section's top and, if so,
            // selects the current one. For tops 0, 300 and 700 with an offset of 500, i=0 fails
            // (500 ≥ 300) and i=1 matches (500 < 700), so index 1 is selected. With one child or
            // fewer the loop never runs and the selection is left unchanged.
            for (int i = 0; i < settingStackPanel.Children.Count - 1; i++)
            {
                if(verticalOffset <= 0)
                {
                    settingKindListViewUserControl.sourceKindListView.SelectedIndex = 0;
                    break;
                }
                if (verticalOffset < (settingStackPanel.Children[i + 1] as Border).Child
                    .TransformToVisual(generalStackPanel)
                    .Transform(new Point(0, 0)).Y)
                {
                    settingKindListViewUserControl.sourceKindListView.SelectedIndex = i;
                    
                    break;
                }

                // Reaching the last pair without a match means the offset is past the final
                // section's top, so the last category is selected.
                if(i == settingStackPanel.Children.Count - 2)
                {
                    settingKindListViewUserControl.sourceKindListView.SelectedIndex = settingStackPanel.Children.Count - 1;
                    break;
                }
            }
            settingKindListViewUserControl.UC_SourceKindListViewSelectionChanged += settingKindListViewUserControl_UC_SourceKindListViewSelectionChanged;
        }

        private void clearCacheButton_Click(object sender, RoutedEventArgs e)
        {
            // ClearCacheAsync is not awaited, so the cache size label reads "0B" before the
            // clearing has finished.
            DataBaseDao.DBHelper.ClearCacheAsync();
            settingViewModel.Cache = "0B";
        }

        private void checkUpdateButton_Click(object sender, RoutedEventArgs e)
        {
            Utils.CheckAppUpdate(true);
        }

        private void updateLogButton_Click(object sender, RoutedEventArgs e)
        {
        }

        private void sendMeessageButton_Click(object sender, RoutedEventArgs e)
        {
        }

        private void downloadAndroidButton_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("https://android.myapp.com/myapp/detail.htm?apkName=YOUR_APK_NAME");
        }

        private void downloadWindowsButton_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("ms-windows-store://pdp/?productid=YOUR_STORE_PRODUCT_ID");
        }

        private void fromCollectComboBoxItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            SelectCollectDialog selectCollectDialog = new SelectCollectDialog();
            if (selectCollectDialog.ShowDialog() == true)
            {
                // Only on a confirmed dialog is the source re-read from SettingHelper into the
                // view model, so the bound combo box reflects the new choice.
                settingViewModel.AutoChangeWallpaperSource = SettingHelper.AutoChangeWallpaperSource;
            }
        }

        private void webButton_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.product-site.example/");
        }

        private void policyButton_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.product-site.example/introduce/?content=exemptionNotice");
        }

        private void openCacheButton_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start(Resource.FolderPath.CacheMain);
        }

        /// <summary>
        /// Each hotkey TextBox's Name is used as its SettingHelper key, with "Ctrl+Alt+E" as the
        /// default.
        /// </summary>
        private void HotkeyDown(object sender, KeyEventArgs e)
        {
            string temp = (sender as TextBox).Text.TrimEnd();
            // When the box still shows the saved combination, a new key press starts over: the
            // text is cleared and the "Emoticon" hotkey is unregistered.
            if (SettingHelper.Get<string>((sender as TextBox).Name, "Ctrl+Alt+E") == temp)
            {
                temp = string.Empty;
                (sender as TextBox).Text = string.Empty;
                RemoveHotkey();
            }

            if (e.Key != Key.None)
            {
                if (e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl)
                {
                    if (!temp.Contains("Ctrl"))
                    {
                        temp += "Ctrl+";
                    }
                }
                // Alt presses arrive as Key.System with the real key in SystemKey, so both forms
                // are checked; the same substitution picks the letter key below.
                if (e.Key == Key.LeftAlt || e.Key == Key.RightAlt || (e.Key == Key.System && (e.SystemKey == Key.LeftAlt || e.SystemKey == Key.RightAlt)))
                {
                    if (!temp.Contains("Alt"))
                    {
                        temp += "Alt+";
                    }
                }
                if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
                {
                    if (!temp.Contains("Shift"))
                    {
                        temp += "Shift+";
                    }
                }
                Key key = e.Key == Key.System ? e.SystemKey : e.Key;
                // Ctrl, Alt and Shift are each appended at most once. A letter completes the
                // combination only when the text is longer than 3 characters and ends with '+',
                // which requires at least one modifier ("Alt+" is the shortest at 4). Pressing
                // Ctrl, Alt, then E builds "Ctrl+", "Ctrl+Alt+", then "Ctrl+Alt+E", which is saved
                // and posted before focus moves to XuNiBox.
                if (key >= Key.A && key <= Key.Z)
                {
                    if (temp.Length > 3)
                    {
                        if (temp[temp.Length - 1] == '+')
                        {
                            temp += key.ToString();
                            SettingHelper.Set((sender as TextBox).Name, temp);
                            eventBus.Post(new Event.HotKeyEvent());
                            XuNiBox.Focus();
                        }
                    }
                }
            }

            (sender as TextBox).Text = temp;
        }

        /// <summary>
        /// On key release an unfinished text, one ending in '+' or containing no '+' at all
        /// (including empty), is replaced by the saved or default combination, and HotKeyEvent is
        /// posted again.
        /// </summary>
        private void HotkeyUp(object sender, KeyEventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            string temp = textBox.Text.TrimEnd();
            if ((temp.Length >= 1 && temp[temp.Length - 1] == '+') || !temp.Contains("+"))
            {
                textBox.Text = SettingHelper.Get<string>((sender as TextBox).Name, "Ctrl+Alt+E");
                eventBus.Post(new Event.HotKeyEvent());
            }
        }

        /// <summary>
        /// Unregistering on focus keeps the current combination from firing while the user types a
        /// new one.
        /// </summary>
        private void HotkeyGotFocus(object sender, RoutedEventArgs e)
        {
            RemoveHotkey();
        }
        private void RemoveHotkey()
        {
            NHotkey.Wpf.HotkeyManager.Current.Remove("Emoticon");
        }

        private async void TempFolderPathTextBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            folderBrowserDialog.Description = Utils.GetResource("Setting_Cache_Dir");
            // The old view-model path and both resource paths are captured first so every failure
            // branch can restore all three.
            string oldTempFolderPath = settingViewModel.TempFolderPath;
            string oldTemp = Resource.FolderPath.Temp;
            string oldTempEmotion = Resource.FolderPath.TempEmotion;
            if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if (settingViewModel.TempFolderPath == folderBrowserDialog.SelectedPath)
                {
                    return;
                }
                settingViewModel.TempFolderPath = folderBrowserDialog.SelectedPath;
                //让设置更新完毕
                await Task.Delay(1);
                // Both temp paths are rebuilt from the saved setting, falling back to the
                // CommonApplicationData folder when it is blank. For example, D:\Pics gives
                // D:\Pics\SearchPictureTool\temp and D:\Pics\SearchPictureTool\temp\Emotion.
                Resource.FolderPath.Temp = (string.IsNullOrWhiteSpace(SettingHelper.TempFolderPath) ? Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) : SettingHelper.TempFolderPath) + "\\SearchPictureTool\\temp";
                Resource.FolderPath.TempEmotion = (string.IsNullOrWhiteSpace(SettingHelper.TempFolderPath) ? Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) : SettingHelper.TempFolderPath) + "\\SearchPictureTool\\temp\\Emotion";

                try
                {
                    if (!System.IO.Directory.Exists(Resource.FolderPath.Temp))
                    {
                        System.IO.Directory.CreateDirectory(Resource.FolderPath.Temp);
                    }
                    if (!System.IO.Directory.Exists(Resource.FolderPath.TempEmotion))
                    {
                        System.IO.Directory.CreateDirectory(Resource.FolderPath.TempEmotion);
                    }
                    // The existence check after creation catches folders that still could not be
                    // made; the user is told and all three paths revert.
                    if (!System.IO.Directory.Exists(Resource.FolderPath.Temp) || !System.IO.Directory.Exists(Resource.FolderPath.TempEmotion))
                    {
                        new CustomerDialog(Utils.GetResource("Public_Info"), Utils.GetResource("Setting_Cache_Dir_Not_Limit"), MessageBoxButton.OK).ShowDialog();
                        settingViewModel.TempFolderPath = oldTempFolderPath;
                        Resource.FolderPath.Temp = oldTemp;
                        Resource.FolderPath.TempEmotion = oldTempEmotion;
                        return;
                    }
                    else
                    {
                        try
                        {
                            // Once the new folders exist, the old temp tree is deleted recursively
                            // and any deletion error is ignored, so the cache display resets to
                            // "0B" either way.
                            if (System.IO.Directory.Exists(oldTempFolderPath + "\\SearchPictureTool\\temp"))
                            {
                                System.IO.Directory.Delete(oldTempFolderPath + "\\SearchPictureTool\\temp", true);
                            }
                        }
                        catch { }
                        settingViewModel.Cache = "0B";
                        return;
                    }
                }
                catch (UnauthorizedAccessException)
                {
                    new CustomerDialog(Utils.GetResource("Public_Info"), Utils.GetResource("Setting_Cache_Dir_Not_Limit"), MessageBoxButton.OK).ShowDialog();
                    settingViewModel.TempFolderPath = oldTempFolderPath;
                    Resource.FolderPath.Temp = oldTemp;
                    Resource.FolderPath.TempEmotion = oldTempEmotion;
                }
            }
        }

        private async void openStartupappsButton_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("ms-settings:startupapps");
        }

        private void feedbackButton_Click(object sender, RoutedEventArgs e)
        {
            new FeedbackDialog().ShowDialog();
        }

        private void isPlayAudioCheckBox_Click(object sender, RoutedEventArgs e)
        {
            // The audio checkbox, the auto-change checkbox and the interval combo box all post the
            // same event, carrying the entire view model rather than the single changed value.
            eventBus.Post(new Event.ReUpdateSettingEvent(settingViewModel));
        }

        private void autoChangeWallpaperCheckBox_Click(object sender, RoutedEventArgs e)
        {
            eventBus.Post(new Event.ReUpdateSettingEvent(settingViewModel));
        }

        private void intervalComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            eventBus.Post(new Event.ReUpdateSettingEvent(settingViewModel));
        }

        private void downloadAppButton_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.product-site.example/appDownload");
        }

        private void environmentWebView2TextBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The download page opens only when the view model reports the exact not-installed
            // text; any version string does nothing.
            if(settingViewModel.WebView2Version == "未安装")
                System.Diagnostics.Process.Start("https://go.microsoft.com/fwlink/p/?LinkId=2124703");
        }

        private void defaultDownloadLocationTextBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            folderBrowserDialog.Description = Utils.GetResource("Setting_Download_Default_Location");
            if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Choosing the current folder again returns early without writing the setting.
                if (settingViewModel.DefaultDownloadLocation == folderBrowserDialog.SelectedPath)
                {
                    return;
                }

                settingViewModel.DefaultDownloadLocation = folderBrowserDialog.SelectedPath;
            }
        }

        private void checkEnvironmentButton_Click(object sender, RoutedEventArgs e)
        {
            string basedir = AppDomain.CurrentDomain.BaseDirectory;
            string runtimeCheckerPath = System.IO.Path.Combine(basedir, "RuntimeChecker\\RuntimeChecker.exe");
            if (!System.IO.File.Exists(runtimeCheckerPath))//不存在 说明是在debug中测试，此时目录下没有RuntimeChecker，所以在上层级找
            {
                // The fallback path is not checked for existence, so a missing checker surfaces as
                // the exception Process.Start throws, which is rethrown.
                runtimeCheckerPath = System.IO.Path.Combine(basedir + "../" + "RuntimeChecker", "RuntimeChecker.exe");
            }

            try
            {
                System.Diagnostics.Process.Start(runtimeCheckerPath);
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
