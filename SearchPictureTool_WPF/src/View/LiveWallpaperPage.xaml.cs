/*
 * Runs a page that lists live wallpapers and lets the user import, preview, download, apply,
 * delete and queue them. The list comes either from Communicator, paged by category, kind index
 * and search text, or from the local live wallpaper database in pages of 16. Every list change
 * calls ClearLiveWallpaperList and then GetLiveWallpaperList. The clear step resets the paging
 * cursor and increments loadVersion, and each asynchronous load compares its captured version
 * after every await, so a superseded load stops adding items. isLoad keeps the scroll and wheel
 * handlers from starting overlapping loads, and CheckVip decides whether reaching the bottom loads
 * more or shows the purchase panel. The item list and the pending-download list are static, so the
 * static Completed handler can find a finished download by its URL header and record it in the
 * database.
 */
using EventBus;
using HandyControl.Controls;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using SearchPictureTool_WPF.Dao.DataBaseDao;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Model.ApiModel;
using SearchPictureTool_WPF.Model.ApiModel.QueryConfigModel;
using SearchPictureTool_WPF.Model.DataBaseModel;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.View.Control;
using SearchPictureTool_WPF.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Shapes;
using MessageBox = HandyControl.Controls.MessageBox;
using Path = System.Windows.Shapes.Path;
using ScrollViewer = System.Windows.Controls.ScrollViewer;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// LiveWallpaperPage.xaml 的交互逻辑
    /// </summary>
    public partial class LiveWallpaperPage : Page
    {
        /// <summary>
        /// Default bus instance; the constructor registers this page on it so HandleEvent receives
        /// RefreshEvent posts.
        /// </summary>
        SimpleEventBus eventBus = SimpleEventBus.GetDefaultEventBus();

        DBLiveWallpaperDao dBLiveWallpaperDao = new DBLiveWallpaperDao();
        /// <summary>
        /// Static so the static Completed handler can search it. It is cleared and refilled on
        /// every reload, and its first entry may be the "Select" tile that the drag handlers
        /// highlight.
        /// </summary>
        private static ObservableCollection<LiveWallpaperListViewModel> liveWallpaperList = new ObservableCollection<LiveWallpaperListViewModel>();

        /// <summary>
        /// Items whose download has started. Completed falls back to this list when an item is no
        /// longer in liveWallpaperList, for example after a reload has replaced the visible items.
        /// </summary>
        private static ObservableCollection<LiveWallpaperListViewModel> downloadLiveWallpaperList = new ObservableCollection<LiveWallpaperListViewModel>();

        /// <summary>
        /// Kind entries built from LiveWallpaperTypeWithLocal in Init; shown only while the "全部"
        /// category is selected, otherwise kindList is used.
        /// </summary>
        ObservableCollection<SourceListKindViewModel> kindWithLocalList = new ObservableCollection<SourceListKindViewModel>();
        ObservableCollection<SourceListKindViewModel> kindList = new ObservableCollection<SourceListKindViewModel>();
        ObservableCollection<SourceListViewModel> liveTypeList = new ObservableCollection<SourceListViewModel>();
        private static LiveWallpaperListViewModel previewLiveWallpaper = new LiveWallpaperListViewModel();
        /// <summary>
        /// Page size for database reads. The database branch advances next_start by this amount,
        /// while the Communicator branch advances it by one per successful page.
        /// </summary>
        int limit = 16;
        /// <summary>
        /// True while a load is running. It blocks GetLiveWallpaperList and the scroll handlers
        /// from starting a second load, and it is reset by ClearLiveWallpaperList and
        /// ChangeLoadStatus.
        /// </summary>
        bool isLoad = false;
        bool isChange = false;
        /// <summary>
        /// Generation counter: each clear increments it, and each load captures it and compares
        /// after every await. A load started before a clear therefore abandons its work instead of
        /// mixing old items into the new list.
        /// </summary>
        int loadVersion = 0;
        /// <summary>
        /// Paging cursor passed to the data source; 0 requests the first page.
        /// </summary>
        int next_start = 0;
        /// <summary>
        /// HandleEvent ignores refreshes once this is true.
        /// </summary>
        public bool isClosed = false;

        public LiveWallpaperPage()
        {
            InitializeComponent();
            // Registers this page's [EventSubscriber] methods, such as HandleEvent, with the bus.
            eventBus.Register(this);
            // Init is async void, so the constructor returns before the category config has
            // arrived.
            Init();
        }

        private async void Init()
        {
            // Category names arrive as a JSON string array in the config's data field. If the call
            // returns null or a code other than 200, liveTypeList stays empty.
            BaseQueryConfigModel queryConfigModel = await Communicator.GetQueryConfig(QueryConfigKey.stsq_pc_video_category_list_config);
            if (queryConfigModel != null && queryConfigModel.code == 200)
            {
                var categoryList = JsonConvert.DeserializeObject<string[]>(queryConfigModel.data);
                // "全部" is always placed first, ahead of the configured names, and several handlers
                // compare against this exact text.
                liveTypeList = new ObservableCollection<SourceListViewModel>()
                {
                    new SourceListViewModel(){sourceName="全部" }
                };
                foreach (var category in categoryList)
                {
                    liveTypeList.Add(new SourceListViewModel() { sourceName = category });
                }
                kindListViewUserControl.SourceList = liveTypeList;
            }

            // Each enum member's name becomes one kind entry, in the order Enum.GetValues returns
            // them, so the list indices follow that order.
            foreach (var item in Enum.GetValues(typeof(LiveWallpaperType)))
            {
                kindList.Add(new SourceListKindViewModel() { kindName = Enum.GetName(typeof(LiveWallpaperType), item) });
            }
            foreach (var item in Enum.GetValues(typeof(LiveWallpaperTypeWithLocal)))
            {
                kindWithLocalList.Add(new SourceListKindViewModel() { kindName = Enum.GetName(typeof(LiveWallpaperTypeWithLocal), item) });
            }
            // Starts with the kind list that includes local entries, which matches the "全部"
            // category being first.
            sourceTextKindListView.ItemsSource = kindWithLocalList;
            sourceTextKindListView.SelectedIndex = 0;
            liveWallpaperListControl.ItemsSource = liveWallpaperList;
        }

        [EventSubscriber]
        public void HandleEvent(RefreshEvent refreshEvent)
        {
            // The body touches controls, so it is handed to Utils.RunOnUIThread together with this
            // page's Dispatcher.
            Utils.RunOnUIThread(Dispatcher, async () =>
            {

                // Refreshes are addressed by page title; a page marked closed ignores them.
                if (refreshEvent.page == Title && !isClosed)
                {
                    // Any open preview is closed before the list it came from is rebuilt.
                    eventBus.Post(new ClosePreviewEvent(), TimeSpan.Zero);

                    ClearLiveWallpaperList();
                    GetLiveWallpaperList();
                }
            });
        }

        private void ClearLiveWallpaperList()
        {
            // Returns the scroll position to the top so the next first page starts there.
            var scrollViewer = Utils.FindVisualChild<ScrollViewer>(liveWallpaperListControl);
            if (scrollViewer != null)
            {
                scrollViewer.ScrollToTop();
            }
            liveWallpaperList.Clear();
            loadingStackPanel.Visibility = Visibility.Visible;
            emptyStackPanel.Visibility = Visibility.Collapsed;
            // next_start, isLoad and loadVersion are reset together. This lets a new load start at
            // once, while any load still running sees the changed version and stops.
            next_start = 0;
            isLoad = false;
            loadVersion++;
            buyVipUserControl.Visibility = Visibility.Collapsed;
            //用于“添加壁纸”列表项
            string kindName = string.Empty;
            if (kindListViewUserControl.sourceKindListView.SelectedItem != null)
            {
                kindName = (kindListViewUserControl.sourceKindListView.SelectedItem as SourceListViewModel).sourceName;
            }
            // The placeholder tile is added only for the "全部" category at kind index 3, the same
            // combination for which GetLiveWallpaperList reads the local database. It sits at
            // index 0, where the drag handlers look for it.
            if (liveWallpaperList.Count() == 0 && kindName == "全部" && sourceTextKindListView.SelectedIndex == 3)
            {
                liveWallpaperList.Add(new LiveWallpaperListViewModel() { itemType = "Select" });
            }
        }

        /// <summary>
        /// 获取动态壁纸列表
        /// </summary>
        private async void GetLiveWallpaperList()
        {
            Focus();
            // A call made while a load is running is dropped; the scroll handlers call this method
            // repeatedly.
            if (isLoad)
            {
                return;
            }
            isLoad = true;
            // Captured so each await below can detect a clear that happened in the meantime.
            int version = loadVersion;

            await Task.Delay(1);
            // In database mode each full page adds exactly limit rows after the tile, so count
            // minus one equals next_start only while pages come back full. With limit 16: cursor 0
            // and count 1 pass; after 16 rows the count is 17 and the cursor is 16, so the check
            // passes again; after a short page of 10 rows the count is 11 against 16, and no
            // further read is made.
            if (sourceTextKindListView.SelectedIndex == 3 && next_start != liveWallpaperList.Count() - 1)
            {
                ChangeLoadStatus(false);
                return;
            }

            int kind = sourceTextKindListView.SelectedIndex;
            string kindName = string.Empty;
            if (kindListViewUserControl.sourceKindListView.SelectedItem != null)
            {
                kindName = (kindListViewUserControl.sourceKindListView.SelectedItem as SourceListViewModel).sourceName;
            }
            // Only this combination reads the local database. Every other selection queries
            // Communicator with the category, kind index, cursor and search text.
            if (kindName == "全部" && sourceTextKindListView.SelectedIndex == 3)
            {
                ObservableCollection<DBLiveWallpaperModel> dbLiveWallpaperModels = await DBLiveWallpaperDao.QueryLiveWallpaperListDBWithLimitAsync(next_start, limit);
                // A clear during the query means these rows belong to an abandoned load.
                if (version != loadVersion)
                {
                    return;
                }
                if (dbLiveWallpaperModels != null && dbLiveWallpaperModels.Count != 0)
                {
                    loadingStackPanel.Visibility = Visibility.Collapsed;
                    foreach (var item in dbLiveWallpaperModels)
                    {
                        liveWallpaperList.Add(new LiveWallpaperListViewModel(item));
                        // Items are added one at a time with App.itemDelayTime between them. The
                        // version is rechecked after each pause, so a reload part-way through
                        // stops the additions.
                        await Task.Delay(App.itemDelayTime);
                        if (version != loadVersion)
                        {
                            return;
                        }
                    }
                }
                else
                {
                    // An empty or null result only clears the load flags; next_start is still
                    // advanced on the next line.
                    ChangeLoadStatus(false);
                }
                next_start += limit;
            }
            else
            {
                // The "全部" category is sent as an empty string. The search box text is sent with
                // every request.
                LiveWpListModel liveWpListModel = await Communicator.GetLiveWpList(1, (kindName == "全部" ? string.Empty : kindName), kind, next_start, searchBarUserControl.searchTextBox.Text);
                if (version != loadVersion)
                {
                    return;
                }
                // A page counts only when the code is 200 and data is non-empty. Only then does
                // the cursor move on, so a failed request is repeated from the same cursor on the
                // next scroll.
                if (liveWpListModel != null && liveWpListModel.code == 200 && liveWpListModel.data != null && liveWpListModel.data.Count() != 0)
                {
                    loadingStackPanel.Visibility = Visibility.Collapsed;
                    foreach (var item in liveWpListModel.data)
                    {
                        liveWallpaperList.Add(new LiveWallpaperListViewModel(item));
                        await Task.Delay(App.itemDelayTime);
                        if (version != loadVersion)
                        {
                            return;
                        }
                    }
                    next_start += 1;
                }
                else
                {
                    ChangeLoadStatus(false);
                }
            }
            // Reached when either branch finished without being superseded. The empty-state panel
            // is bound to the list control's item count through the converter rather than set
            // once, so it follows later additions and removals.
            loadingStackPanel.Visibility = Visibility.Collapsed;
            emptyStackPanel.SetBinding(UIElement.VisibilityProperty, new Binding()
            {
                Path = new PropertyPath("Items.Count"),
                Converter = new Converter.LoadImageVisibilityFromItemCountConverter(),
                ElementName = "liveWallpaperListControl"
            });
            // After a short pause isLoad is released, but only if no clear happened. A superseded
            // load leaves isLoad to the reset performed by the clear.
            await Task.Delay(100);
            if (version == loadVersion)
            {
                ChangeLoadStatus(false);
            }
        }

        /// <summary>
        /// Sets both flags together; every call in this file passes false.
        /// </summary>
        private void ChangeLoadStatus(bool status)
        {
            isLoad = status;
            isChange = status;
        }

        /// <summary>
        /// Each selected file that exists is classified from its file name by
        /// AttachmentProvider.GetFileType. The VIDEO, WEB and EXE kinds are imported into the live
        /// wallpaper database and trigger a reload; any other kind posts a toast.
        /// </summary>
        private async void selectButton_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.Filter = Utils.GetResource("Attachment_Filter_LiveWallpaper");
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                foreach (string file in openFileDialog.FileNames)
                {
                    if (File.Exists(file.ToString()))
                    {
                        var attachment = file.ToString();
                        // The file name is the text after the last backslash of the full path.
                        var attachmentName = file.ToString().Split('\\').Last();
                        var attachmentKind = AttachmentProvider.GetFileType(attachmentName);
                        switch (attachmentKind)
                        {
                            case AttachmentKind.VIDEO:
                            case AttachmentKind.WEB:
                            case AttachmentKind.EXE:
                                {
                                    // When the list holds exactly one item, the user is asked, and
                                    // the dialog result is passed as the same flag that Completed
                                    // takes from its own dialog. Otherwise false is passed without
                                    // asking.
                                    if (liveWallpaperList.Count() == 1)
                                    {
                                        CustomerDialog customerDialog = new CustomerDialog((Application.Current.FindResource("ic_svg_path_success") as Path).Data,
                                            Utils.FindColorInResource("customerdialog_path_foreground_ok"),
                                             Utils.GetResource("Public_Info"),
                                            Utils.GetResource("Live_Wallpaper_Import_Success"),
                                            MessageBoxButton.OKCancel);
                                        customerDialog.Owner = App._MainWindow;
                                        await LiveWallpaperUtil.InsertLiveWallpaper2DBAsync(attachment, attachmentName, customerDialog.ShowDialog(), false, string.Empty, string.Empty);
                                    }
                                    else
                                    {
                                        await LiveWallpaperUtil.InsertLiveWallpaper2DBAsync(attachment, attachmentName, false, false, string.Empty, string.Empty);
                                    }
                                    // Every imported file triggers a full clear and reload.
                                    ClearLiveWallpaperList();
                                    GetLiveWallpaperList();
                                }
                                break;
                            default:
                                eventBus.Post(new ToastEvent() { ToastText = Utils.GetResource("Attachment_type_Limit_LiveWallpaper") }, new TimeSpan(0, 0, 1));
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Imports only the first dropped path, with the same classification and import rules as
        /// selectButton_Click, after removing the hover highlight from the first list item.
        /// </summary>
        private async void Attachment_Drag(object sender, DragEventArgs e)
        {
            e.Handled = true;
            liveWallpaperList[0].SelectImgHoverVisibility = "Collapsed";
            // The drop data is read as a FileDrop path array; the null and length checks skip
            // drops that carry no paths.
            Array arry_path = (Array)e.Data.GetData(DataFormats.FileDrop);
            if (arry_path != null && arry_path.Length != 0)
            {
                if (File.Exists(arry_path.GetValue(0).ToString()))
                {
                    var attachment = arry_path.GetValue(0).ToString();
                    var attachmentName = arry_path.GetValue(0).ToString().Split('\\').Last();
                    var attachmentKind = AttachmentProvider.GetFileType(attachmentName);
                    switch (attachmentKind)
                    {
                        case AttachmentKind.VIDEO:
                        case AttachmentKind.WEB:
                        case AttachmentKind.EXE:
                            {
                                if (liveWallpaperList.Count() == 1)
                                {
                                    CustomerDialog customerDialog = new CustomerDialog((Application.Current.FindResource("ic_svg_path_success") as Path).Data,
                                    Utils.FindColorInResource("customerdialog_path_foreground_ok"),
                                    Utils.GetResource("Public_Info"),
                                    Utils.GetResource("Live_Wallpaper_Import_Success"),
                                    MessageBoxButton.OKCancel);
                                    customerDialog.Owner = App._MainWindow;
                                    await LiveWallpaperUtil.InsertLiveWallpaper2DBAsync(attachment, attachmentName, customerDialog.ShowDialog(), false, string.Empty, string.Empty);
                                }
                                else
                                {
                                    await LiveWallpaperUtil.InsertLiveWallpaper2DBAsync(attachment, attachmentName, false, false, string.Empty, string.Empty);
                                }
                                ClearLiveWallpaperList();
                                GetLiveWallpaperList();
                            }
                            break;
                        default:
                            eventBus.Post(new ToastEvent() { ToastText = Utils.GetResource("Attachment_type_Limit_LiveWallpaper") }, new TimeSpan(0, 0, 1));
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// 显示菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Grid_MouseEnter(object sender, MouseEventArgs e)
        {
            (sender as Grid).Children[2].Visibility = Visibility.Visible;
        }

        /// <summary>
        /// 隐藏菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Grid_MouseLeave(object sender, MouseEventArgs e)
        {
            (sender as Grid).Children[2].Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The clicked item is found by matching the Grid's Tag against liveWallpaperId; a Tag
        /// without a matching item does nothing.
        /// </summary>
        private void liveWallpaperListItemGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var previewWallpaperItem = liveWallpaperList.ToList().Where(p => p.liveWallpaperId == (int)(sender as Grid).Tag).ToList().FirstOrDefault();
            if (previewWallpaperItem == null)
            {
                return;
            }
            // Online items are previewed by posting PreviewLiveWallpaperEvent, and if posting
            // throws, the wallpaper is downloaded instead. Local items are applied when Check
            // passes; otherwise the user is told, and the entry is deleted and removed from the
            // list.
            if (previewWallpaperItem.isInternetRes)
            {
                try
                {
                    eventBus.Post(new PreviewLiveWallpaperEvent()
                    {
                        liveWallpaperListViewModel = previewWallpaperItem
                    }, TimeSpan.Zero);
                }
                catch (Exception)
                {
                    DownloadLiveWallpaper(previewWallpaperItem);
                }
            }
            else
            {
                if (previewWallpaperItem.Check())
                {
                    LiveWallpaperUtil.SetLiveWallpaperAsync(previewWallpaperItem.filePath, previewWallpaperItem.fileID, false);
                }
                else
                {
                    new CustomerDialog(Utils.GetResource("Public_Info"), Utils.GetResource("Live_Wallpaper_File_Not_Exist"), MessageBoxButton.OK).ShowDialog();
                    previewWallpaperItem.Delete();
                    liveWallpaperList.Remove(previewWallpaperItem);
                }
            }
        }

        /// <summary>
        /// Hides the failure placeholder, which is expected to be the first child of the image's
        /// parent Grid.
        /// </summary>
        private void imgImage_Loaded(object sender, RoutedEventArgs e)
        {
            ((((sender as Image).Parent as Grid).Children[0]) as ImageFailedUserControl).Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Shows the same first-child placeholder when the image fails to load.
        /// </summary>
        private void imgImage_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
            ((((sender as Image).Parent as Grid).Children[0]) as ImageFailedUserControl).Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Opens the item's menu popup, taken as the second child of the Grid two levels above the
        /// button.
        /// </summary>
        private void moreButton_Click(object sender, RoutedEventArgs e)
        {
            ((((sender as Button).Parent as SimplePanel).Parent as Grid).Children[1] as Popup).IsOpen = true;
        }

        /// <summary>
        /// Drag enter, leave and drop only toggle the hover highlight on the first list item, which
        /// is the "Select" tile when one is present; an empty list is skipped.
        /// </summary>
        private void Page_DragEnter(object sender, DragEventArgs e)
        {
            if (liveWallpaperList.Count == 0)
            {
                return;
            }
            liveWallpaperList[0].SelectImgHoverVisibility = "Visible";
        }

        private void Page_DragLeave(object sender, DragEventArgs e)
        {
            if (liveWallpaperList.Count == 0)
            {
                return;
            }
            liveWallpaperList[0].SelectImgHoverVisibility = "Collapsed";
        }

        private void Page_Drop(object sender, DragEventArgs e)
        {
            if (liveWallpaperList.Count == 0)
            {
                return;
            }
            liveWallpaperList[0].SelectImgHoverVisibility = "Collapsed";
        }

        /// <summary>
        /// Closes the menu popup five parents above the button. The id comes from the Tag of the
        /// button's parent StackPanel, and First throws if no item matches. Only local items whose
        /// file passes Check are applied.
        /// </summary>
        private void setWallpaperButton_Click(object sender, RoutedEventArgs e)
        {
            ((((((sender as Button).Parent as StackPanel).Parent as Border).Parent as StackPanel).Parent as Border).Parent as Popup).IsOpen = false;
            var liveWallpaperItem = liveWallpaperList.ToList().Where(p => p.liveWallpaperId == (int)((sender as Button).Parent as StackPanel).Tag).ToList().First();
            if (!liveWallpaperItem.isInternetRes)
            {
                if (liveWallpaperItem.Check())
                {
                    LiveWallpaperUtil.SetLiveWallpaperAsync(liveWallpaperItem.filePath, liveWallpaperItem.fileID, false);
                }
            }
        }

        /// <summary>
        /// Uses the same popup and Tag lookup as setWallpaperButton_Click. After the user confirms,
        /// the entry is deleted and removed from the list.
        /// </summary>
        private void deleteButton_Click(object sender, RoutedEventArgs e)
        {
            ((((((sender as Button).Parent as StackPanel).Parent as Border).Parent as StackPanel).Parent as Border).Parent as Popup).IsOpen = false;
            var liveWallpaperItem = liveWallpaperList.ToList().Where(p => p.liveWallpaperId == (int)((sender as Button).Parent as StackPanel).Tag).ToList().First();
            CustomerDialog customerDialog = new CustomerDialog(Utils.GetResource("Public_Info"),
                Utils.GetResource("Live_Wallpaper_Delete_Item"),
                MessageBoxButton.OKCancel) { Owner = App._MainWindow };
            if (customerDialog.ShowDialog() == true)
            {
                liveWallpaperItem.Delete();
                liveWallpaperList.Remove(liveWallpaperItem);
                // Deleting the wallpaper that was applied last also switches the live wallpaper
                // setting off and clears the stored id, so liveWallpaperCheckBox_Click will not
                // try to restore it.
                if (SettingHelper.LastLiveWallpaperGuid == liveWallpaperItem.fileID)
                {
                    SettingHelper.IsLiveWallpaperOpen = false;
                    SettingHelper.LastLiveWallpaperGuid = string.Empty;
                }
            }
        }

        /// <summary>
        /// Closes any preview, then asks for confirmation before deleting every entry.
        /// </summary>
        private void clearButton_Click(object sender, RoutedEventArgs e)
        {
            eventBus.Post(new ClosePreviewEvent(), TimeSpan.Zero);

            CustomerDialog customerDialog = new CustomerDialog(Utils.GetResource("Public_Info"),
                Utils.GetResource("Live_Wallpaper_Delete_All"),
                MessageBoxButton.OKCancel) { Owner = App._MainWindow };
            if (customerDialog.ShowDialog() == true)
            {
                LiveWallpaperListViewModel.DeleteAll();
                // The list is cleared but not reloaded, so at most the "Select" tile remains.
                ClearLiveWallpaperList();
            }
        }

        private async void liveWallpaperCheckBox_Click(object sender, RoutedEventArgs e)
        {
            // The setting is saved first; the branches below may set it back to false.
            SettingHelper.IsLiveWallpaperOpen = (bool)liveWallpaperCheckBox.IsChecked;
            // The checkbox stays disabled for three seconds after any click, whichever branch
            // runs.
            liveWallpaperCheckBox.IsEnabled = false;
            eventBus.Post(new ClosePreviewEvent(), TimeSpan.Zero);
            if ((bool)liveWallpaperCheckBox.IsChecked)
            {
                if (!string.IsNullOrEmpty(SettingHelper.LastLiveWallpaperGuid))
                {
                    try
                    {
                        // The last applied wallpaper is looked up by its stored id in the live
                        // wallpaper table first, then in the local resource table. If neither
                        // gives a file that passes Check, the user is told and the setting is
                        // turned off. An exception ends the attempt without a message.
                        LiveWallpaperListViewModel lastLiveWallpaperItem = new LiveWallpaperListViewModel(await DBLiveWallpaperDao.QueryLiveWallpaperListDBByFileIDAsync(SettingHelper.LastLiveWallpaperGuid));
                        if (lastLiveWallpaperItem.Check())
                        {
                            LiveWallpaperUtil.SetLiveWallpaperAsync(lastLiveWallpaperItem.filePath, lastLiveWallpaperItem.fileID, false);
                        }
                        else
                        {
                            lastLiveWallpaperItem = new LiveWallpaperListViewModel(await DBHelper._DBLocalResDao.QueryResByFileID(SettingHelper.LastLiveWallpaperGuid));
                            if (lastLiveWallpaperItem.Check())
                            {
                                LiveWallpaperUtil.SetLiveWallpaperAsync(lastLiveWallpaperItem.filePath, lastLiveWallpaperItem.fileID, false);
                            }
                            else
                            {
                                new CustomerDialog(Utils.GetResource("Public_Info"), Utils.GetResource("Live_Wallpaper_None"), MessageBoxButton.OK).ShowDialog();
                                SettingHelper.IsLiveWallpaperOpen = false;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    new CustomerDialog(Utils.GetResource("Public_Info"), Utils.GetResource("Live_Wallpaper_None"), MessageBoxButton.OK).ShowDialog();
                    SettingHelper.IsLiveWallpaperOpen = false;
                }

            }
            else
            {
                // Unchecking stops the running live wallpaper through CloseLiveWallpaperByKill.
                LiveWallpaperUtil.CloseLiveWallpaperByKill();
            }
            await Task.Delay(3000);
            liveWallpaperCheckBox.IsEnabled = true;
        }

        /// <summary>
        /// Opens an external web page with the shell's default handler and closes any open preview.
        /// </summary>
        private void downloadButton_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.wallpaper-tool.example/introduce/?content=computerWallpaperSource");
            eventBus.Post(new ClosePreviewEvent(), TimeSpan.Zero);
        }

        /// <summary>
        /// Local items open in the default program for their file path. A missing file is reported,
        /// deleted and removed from the list. Online items do nothing here.
        /// </summary>
        private void previewWallpaperButton_Click(object sender, RoutedEventArgs e)
        {
            ((((((sender as Button).Parent as StackPanel).Parent as Border).Parent as StackPanel).Parent as Border).Parent as Popup).IsOpen = false;
            var liveWallpaperItem = liveWallpaperList.ToList().Where(p => p.liveWallpaperId == (int)((sender as Button).Parent as StackPanel).Tag).ToList().First();
            if (!liveWallpaperItem.isInternetRes)
            {
                if (liveWallpaperItem.Check())
                {
                    System.Diagnostics.Process.Start(liveWallpaperItem.filePath);
                }
                else
                {
                    new CustomerDialog(Utils.GetResource("Public_Info"), Utils.GetResource("Live_Wallpaper_File_Not_Exist"), MessageBoxButton.OK).ShowDialog();
                    liveWallpaperItem.Delete();
                    liveWallpaperList.Remove(liveWallpaperItem);
                }
            }
        }

        /// <summary>
        /// Changing the kind reloads the list. The kind list is disabled for 500 ms so rapid clicks
        /// do not start reloads back to back.
        /// </summary>
        private async void sourceKindListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isLoad)
            {
                isChange = true;
            }
            sourceTextKindListView.IsEnabled = false;
            ClearLiveWallpaperList();
            GetLiveWallpaperList();
            eventBus.Post(new ClosePreviewEvent(), TimeSpan.Zero);
            await Task.Delay(500);
            sourceTextKindListView.IsEnabled = true;
        }

        /// <summary>
        /// 下载动态壁纸
        /// </summary>
        private async void DownloadLiveWallpaper(LiveWallpaperListViewModel liveWallpaperItem)
        {
            // A second request for an item that is already downloading is ignored. Each early
            // return below resets the flag, and Completed resets it after a download that was
            // started.
            if (liveWallpaperItem.IsDownloading)
            {
                return;
            }
            liveWallpaperItem.IsDownloading = true;
            // A previous download is reused if the database still has a record for this URL and
            // its file exists: it is applied at once, heat is reported and the preview is closed.
            // A record whose file is gone is deleted, so the download below replaces it.
            DBLiveWallpaperModel dBLiveWallpaperModel = await DBLiveWallpaperDao.QueryLiveWallpaperListDBByInternetfilePathAsync(liveWallpaperItem.internetfilePath);
            if (dBLiveWallpaperModel != null)
            {
                if (File.Exists(dBLiveWallpaperModel.filePath))
                {
                    LiveWallpaperUtil.SetLiveWallpaperAsync(dBLiveWallpaperModel.filePath, dBLiveWallpaperModel.fileID, false);
                    Communicator.UploadLiveWpHeat(liveWallpaperItem.liveWallpaperId, 1);
                    eventBus.Post(new ClosePreviewEvent(), TimeSpan.Zero);
                    liveWallpaperItem.IsDownloading = false;
                    return;
                }
                else
                {
                    dBLiveWallpaperDao.DeleteModelListDBAsync(dBLiveWallpaperModel._Id);
                }
            }
            // A name that GetDownloadFileName rejects ends the request without downloading
            // anything.
            string fileName = GetDownloadFileName(liveWallpaperItem.liveWallpaperName);
            if (fileName == null)
            {
                liveWallpaperItem.IsDownloading = false;
                return;
            }
            if (!Directory.Exists(liveWallpaperItem.DirectoryPath))
            {
                Directory.CreateDirectory(liveWallpaperItem.DirectoryPath);
            }
            // The target path joins the item's DirectoryPath and the checked name with a
            // backslash.
            liveWallpaperItem.filePath = liveWallpaperItem.DirectoryPath + "\\" + fileName;
            NetWork.DownloadFile(liveWallpaperItem.internetfilePath, liveWallpaperItem.filePath, "liveWallpaper", null);
            // Tracked here so Completed can still find the item after a reload has removed it from
            // liveWallpaperList.
            downloadLiveWallpaperList.Add(liveWallpaperItem);
        }

        /// <summary>
        /// Keeps only the last segment after any slash or backslash, and returns null when that
        /// segment is empty, is "." or "..", or contains a colon. For example, "clips/sea.mp4"
        /// gives "sea.mp4", "clips/" gives an empty segment and so null, and "C:sea.mp4" gives
        /// null.
        /// </summary>
        private static string GetDownloadFileName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            string fileName = name.Split('\\', '/').Last();
            if (fileName.Length == 0 || fileName == "." || fileName == ".." || fileName.Contains(':'))
            {
                return null;
            }
            return fileName;
        }

        /// <summary>
        /// Static download-completion handler. The finished item is identified by the WebClient's
        /// "url" header and is looked up first in the visible list, then in the pending list. A
        /// cancelled or failed download only clears IsDownloading. On success the user chooses
        /// whether to apply it, the file is recorded with its online URL and thumbnail, heat is
        /// reported only when it was applied, and any preview is closed.
        /// </summary>
        public async static void Completed(object sender, AsyncCompletedEventArgs e)
        {
            var liveWallpaperItem = liveWallpaperList.ToList().Where(p => p.internetfilePath == (sender as WebClient).Headers.Get("url")).ToList().FirstOrDefault();
            if (liveWallpaperItem == null)
            {
                liveWallpaperItem = downloadLiveWallpaperList.ToList().Where(p => p.internetfilePath == (sender as WebClient).Headers.Get("url")).ToList().FirstOrDefault();
                downloadLiveWallpaperList.Remove(liveWallpaperItem);
            }

            // No match in either list means there is nothing to update.
            if (liveWallpaperItem == null)
            {
                return;
            }
            liveWallpaperItem.IsDownloading = false;
            if (e.Cancelled || e.Error != null)
            {
                return;
            }
            CustomerDialog customerDialog = new CustomerDialog((Application.Current.FindResource("ic_svg_path_success") as Path).Data,
                        Utils.FindColorInResource("customerdialog_path_foreground_ok"),
                        Utils.GetResource("Public_Info"),
                        Utils.GetResource("Live_Wallpaper_Import_Success"),
                        MessageBoxButton.OKCancel);
            customerDialog.Owner = App._MainWindow;
            bool? isSet = customerDialog.ShowDialog();
            await LiveWallpaperUtil.InsertLiveWallpaper2DBAsync(liveWallpaperItem.filePath, liveWallpaperItem.liveWallpaperName, isSet, liveWallpaperItem.isInternetRes, liveWallpaperItem.internetfilePath, liveWallpaperItem.thumbnailPath);
            if (isSet == true)
            {
                Communicator.UploadLiveWpHeat(liveWallpaperItem.liveWallpaperId, 1);
            }
            SimpleEventBus.GetDefaultEventBus().Post(new ClosePreviewEvent(), TimeSpan.Zero);
        }

        /// <summary>
        /// A wheel turn at the exact bottom loads the next page when CheckVip allows it and shows
        /// the purchase panel otherwise. Anywhere else it hides the panel. Nothing happens while a
        /// load is running.
        /// </summary>
        private void imgListScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (isLoad)
            {
                return;
            }
            var scrollViewer = Utils.FindVisualChild<ScrollViewer>(sender as ItemsControl);
            if (scrollViewer.ScrollableHeight == scrollViewer.VerticalOffset)
            {
                if (CheckVip())
                {
                    GetLiveWallpaperList();
                }
                else
                {
                    buyVipUserControl.Visibility = Visibility.Visible;
                }
            }
            else
            {
                buyVipUserControl.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Loads ahead once the distance left to the bottom is at most App.loadingHeight but not
        /// yet zero. At the exact bottom of a list that has been scrolled, a refusal from CheckVip
        /// shows the purchase panel.
        /// </summary>
        private void imgListScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (isLoad)
            {
                return;
            }
            var scrollViewer = Utils.FindVisualChild<ScrollViewer>(sender as ItemsControl);
            // dViewport holds ScrollableHeight, the largest possible offset, so dViewport - dVer
            // is the distance left to the bottom. For example, a ScrollableHeight of 2000 and an
            // offset of 1800 leave 200.
            double dVer = scrollViewer.VerticalOffset;
            double dViewport = scrollViewer.ScrollableHeight;
            if (dViewport - dVer <= App.loadingHeight && dViewport != dVer)
            {
                if (CheckVip())
                {
                    GetLiveWallpaperList();
                }
                else
                {
                    if (dViewport == dVer)
                    {
                        buyVipUserControl.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        buyVipUserControl.Visibility = Visibility.Collapsed;
                    }
                }
            }
            else
            {
                if (dViewport == dVer && dVer != 0 && !CheckVip())
                {
                    buyVipUserControl.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Returns false only when the user is logged in online, a kind other than index 3 is
        /// selected, and the login view model is missing, not logged in or has no running VIP. An
        /// exception also yields true.
        /// </summary>
        private bool CheckVip()
        {
            if (!SettingHelper.isLoginOnLine)
            {
                return true;
            }
            try
            {
                if (sourceTextKindListView.SelectedIndex != 3)
                {
                    if (MainWindow.loginSuccessfulViewModel != null && MainWindow.loginSuccessfulViewModel.IsLogin && MainWindow.loginSuccessfulViewModel.IsVipRunning)
                    {
                        return true;
                    }
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
            }
            return true;
        }

        /// <summary>
        /// On a failed preview navigation, a toast is posted and the preview is closed one second
        /// later.
        /// </summary>
        private async void Webview_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            if (!e.IsSuccess)
            {
                eventBus.Post(new ToastEvent()
                {
                    ToastText = Utils.GetResource("Live_Wallpaper_Preview_Failed")
                }, TimeSpan.Zero);
                await Task.Delay(1000);
                eventBus.Post(new ClosePreviewEvent(), TimeSpan.Zero);
            }
        }

        /// <summary>
        /// Uses the same popup and Tag lookup as setWallpaperButton_Click, then awaits adding the
        /// item to the play list.
        /// </summary>
        private async void addToPlayListButton_Click(object sender, RoutedEventArgs e)
        {
            ((((((sender as Button).Parent as StackPanel).Parent as Border).Parent as StackPanel).Parent as Border).Parent as Popup).IsOpen = false;
            var liveWallpaperItem = liveWallpaperList.ToList().Where(p => p.liveWallpaperId == (int)((sender as Button).Parent as StackPanel).Tag).ToList().First();
            await liveWallpaperItem.AddToPlayList();
        }

        private async void kindListViewUserControl_UC_SourceKindListViewSelectionChanged(object sender, RoutedEventArgs e)
        {
            if (isLoad)
            {
                isChange = true;
            }
            // Detached while ItemsSource and SelectedIndex change below, so those changes do not
            // run sourceKindListView_SelectionChanged and start a second reload. It is reattached
            // after 500 ms.
            sourceTextKindListView.SelectionChanged -= sourceKindListView_SelectionChanged;
            sourceTextKindListView.IsEnabled = false;
            string kindName = string.Empty;
            if (kindListViewUserControl.sourceKindListView.SelectedItem != null)
            {
                kindName = (kindListViewUserControl.sourceKindListView.SelectedItem as SourceListViewModel).sourceName;
            }

            // Choosing any entry other than the first while "搜索结果" sits at index 0 removes that
            // entry and clears the search text, so later requests are no longer filtered by it.
            if (liveTypeList[0].sourceName == "搜索结果" && kindListViewUserControl.ListSelectedIndex != 0)
            {
                liveTypeList.RemoveAt(0);
                searchBarUserControl.searchTextBox.Clear();
            }

            // Only "全部" offers the kind list with local entries; other categories use kindList.
            // Either way the first kind is selected.
            if (kindName == "全部")
            {
                sourceTextKindListView.ItemsSource = kindWithLocalList;
            }
            else
            {
                sourceTextKindListView.ItemsSource = kindList;
            }
            sourceTextKindListView.SelectedIndex = 0;
            ClearLiveWallpaperList();
            GetLiveWallpaperList();
            eventBus.Post(new ClosePreviewEvent(), TimeSpan.Zero);
            await Task.Delay(500);
            sourceTextKindListView.SelectionChanged += sourceKindListView_SelectionChanged;
            sourceTextKindListView.IsEnabled = true;
        }

        /// <summary>
        /// Marks isChange when a load is already running.
        /// </summary>
        private void searchBarUserControl_StartSearch(object sender, RoutedEventArgs e)
        {
            if (isLoad)
            {
                isChange = true;
            }
            // The first search inserts a "搜索结果" entry at index 0 and selects it, without reloading
            // in this method. A later search while that entry exists reloads directly with the new
            // text and closes any preview.
            if (liveTypeList.Count == 0 || liveTypeList[0].sourceName != "搜索结果")
            {
                liveTypeList.Insert(0, new SourceListViewModel() { sourceName = "搜索结果" });
                kindListViewUserControl.ListSelectedIndex = 0;
            }
            else
            {
                ClearLiveWallpaperList();
                GetLiveWallpaperList();
                eventBus.Post(new ClosePreviewEvent(), TimeSpan.Zero);
            }
        }

        /// <summary>
        /// Navigates the main window's frame to a new settings page instance on every click.
        /// </summary>
        private void interactionDesktopButton_Click(object sender, RoutedEventArgs e)
        {
            App._MainWindow.mainFrame.Navigate(new InteractionDesktopSettingPage());
        }
    }
}
