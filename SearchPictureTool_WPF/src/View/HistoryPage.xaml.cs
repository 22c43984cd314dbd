/*
 * Shows a paged list of image history records read from a local database, filtered by a history
 * type (view or wallpaper) and a picked date. Pages of 40 load through GetImgResultList, and the
 * isLoad flag lets only one load run at a time. Scrolling near or to the bottom requests the next
 * page. A type change, date change, clear, or matching RefreshEvent resets through
 * ClearImgSearchResuList, which swaps in a new collection. A running load compares its captured
 * collection with the current one after each await and exits when they differ. Rows are added one
 * at a time with a short delay between them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

using Microsoft.WindowsAPICodePack.Dialogs;

using Windows.System;
using Windows.Storage;
using Windows.ApplicationModel.DataTransfer;

using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.Dao.DataBaseDao;
using SearchPictureTool_WPF.ViewModel;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.View.Control;

using EventBus;
using SearchPictureTool_WPF.Model.DataBaseModel;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// HistoryPage.xaml 的交互逻辑
    /// </summary>
    public partial class HistoryPage : Page
    {
        private SimpleEventBus eventBus = SimpleEventBus.GetDefaultEventBus();

        /// <summary>
        /// True while a load runs; scroll handlers and the date handler do nothing while it is set.
        /// </summary>
        private bool isLoad = false;
        /// <summary>
        /// Set when the type changes during a load, so the adding loop stops early.
        /// </summary>
        private bool isChange = false;
        /// <summary>
        /// Offset of the next page query, advanced by take after each page. With take 40, the third
        /// query uses skip 80.
        /// </summary>
        private int skip = 0;
        private int take = 40;
        private ObservableCollection<SearchResultListViewModel> imgResultList = new ObservableCollection<SearchResultListViewModel>();
        private ImageHistoryType imageHistoryType;

        /// <summary>
        /// While true, RefreshEvent is ignored by this page.
        /// </summary>
        public bool isClosed = false;

        public HistoryPage()
        {
            this.InitializeComponent();
            Init();
            eventBus.Register(this);
        }

        [EventSubscriber]
        public void HandleEvent(RefreshEvent refreshEvent)
        {
            Utils.RunOnUIThread(Dispatcher, async () =>
            {
                // Only a refresh whose page equals this page's Title reloads it.
                if (refreshEvent.page == Title && !isClosed)
                {
                    ClearImgSearchResuList();
                    GetImgResultList();
                }
            });
        }

        private async void Init()
        {
            imageHistoryType = ImageHistoryType.View;
            historyKindListViewUserControl.SourceList = KindSourceList.historyTypeList;
            // Binding the list and the first load wait half a second after construction.
            await Task.Delay(500);
            imgListUserControl.ListItemsSource = imgResultList;
            GetImgResultList();
        }

        private async void GetImgResultList()
        {
            if (isLoad)
            {
                return;
            }

            isLoad = true;
            isChange = false;
            // A reset assigns a new collection, so comparing this captured reference after each
            // await tells whether this load is stale. A stale load exits without touching the new
            // list.
            ObservableCollection<SearchResultListViewModel> loadList = imgResultList;
            await Task.Delay(100);
            if (loadList != imgResultList)
            {
                return;
            }

            // A mismatch means the previous page came back short, so there is nothing more to
            // fetch. For example, the last page returned 25 rows, so Count is 25 while skip is 40.
            // The load marks the end and releases the lock.
            if (skip != imgResultList.Count)
            {
                imgListUserControl.LoadNoMore();
                ChangeLoadStatus(false);
                return;
            }

            ObservableCollection<DBImageHistoryModel> imageList = await DBImageHistoryDao.QueryImageHistoryListDBByTypeAndDateAsync(imageHistoryType, historyDatePicker.SelectedDate, skip, take);
            if (loadList != imgResultList)
            {
                return;
            }
            if (imageList != null && imageList.Count != 0)
            {
                foreach (DBImageHistoryModel dbModel in imageList)
                {
                    // A type change mid-load swaps the list, so this loop stops adding rows from
                    // the old query.
                    if (loadList != imgResultList)
                    {
                        return;
                    }
                    // ChangeLoadStatus(false) clears both flags, so the next GetImgResultList call
                    // can start.
                    if (isChange)
                    {
                        ChangeLoadStatus(false);
                        return;
                    }
                    imgResultList.Add(new SearchResultListViewModel(dbModel) { type = SearchType.History });
                    await Task.Delay(App.itemDelayTime);
                }
            }

            if (loadList != imgResultList)
            {
                return;
            }
            // An empty page marks the end. skip still advances, so the next attempt fails the
            // count check above: with Count 40, skip becomes 80.
            if (imageList == null || imageList.Count == 0)
            {
                imgListUserControl.LoadEnd();
                imgListUserControl.LoadNoMore();
            }
            skip += take;
            await Task.Delay(100);
            if (loadList != imgResultList)
            {
                return;
            }
            ChangeLoadStatus(false);
            imgListUserControl.LoadEnd();
        }

        /// <summary>
        /// Sets both flags together; passing false ends a load.
        /// </summary>
        private void ChangeLoadStatus(bool status)
        {
            isLoad = status;
            isChange = status;
        }

        private void ClearImgSearchResuList()
        {
            ScrollViewer scrollViewer = Utils.FindVisualChild<ScrollViewer>(imgListUserControl.imgListControl);
            if (scrollViewer != null)
            {
                scrollViewer.ScrollToTop();
            }
            imgResultList.Clear();
            // Binding a fresh instance, rather than only clearing, is what in-flight loads detect
            // through their captured reference.
            imgResultList = new ObservableCollection<SearchResultListViewModel>();
            imgListUserControl.ListItemsSource = imgResultList;
            imgListUserControl.Load();
            skip = 0;
            // Unblocks the next load at once, even if the previous one is still awaiting; the
            // collection swap is what stops it.
            isLoad = false;
        }

        private async void clearButton_Click(object sender, RoutedEventArgs e)
        {
            // Cancelling still clears and reloads the list; only OK deletes the records of the
            // current type.
            CustomerDialog dialog = new CustomerDialog(Utils.GetResource("Public_Info"), Utils.GetResource("History_Clear_Content"), MessageBoxButton.OKCancel) { Owner = App._MainWindow };
            if (dialog.ShowDialog() == true)
            {
                await DBImageHistoryDao.DeleteImageHistoryByTypeAsync(imageHistoryType);
            }
            ClearImgSearchResuList();
            GetImgResultList();
        }

        private void historyKindListViewUserControl_UC_SourceKindListViewSelectionChanged(object sender, RoutedEventArgs e)
        {
            // Selection changes are ignored while the control has zero height.
            if ((sender as SourceKindListViewUserControl).ActualHeight == 0)
            {
                return;
            }

            // Index 0 maps to View and 1 to Wallpaper; any other index keeps the current type.
            switch ((e.OriginalSource as ListView).SelectedIndex)
            {
                case 0:
                    imageHistoryType = ImageHistoryType.View;
                    break;
                case 1:
                    imageHistoryType = ImageHistoryType.Wallpaper;
                    break;
            }

            if (isLoad)
            {
                isChange = true;
            }
            ClearImgSearchResuList();
            GetImgResultList();
        }

        private void imgListUserControl_UC_ImgListScrollViewer_PreviewMouseWheel(object sender, RoutedEventArgs e)
        {
            if (isLoad)
            {
                return;
            }

            ScrollViewer scrollViewer = e.OriginalSource as ScrollViewer;
            if (scrollViewer == null)
            {
                scrollViewer = Utils.FindVisualChild<ScrollViewer>(e.OriginalSource as ItemsControl);
            }
            // Scrolling the wheel while already at the very bottom loads the next page. The
            // ScrollChanged handler below excludes that exact position.
            if (scrollViewer.ScrollableHeight == scrollViewer.VerticalOffset)
            {
                GetImgResultList();
            }
        }

        private void imgListUserControl_UC_ImgListScrollViewer_ScrollChanged(object sender, RoutedEventArgs e)
        {
            if (isLoad)
            {
                return;
            }

            ScrollViewer scrollViewer = e.OriginalSource as ScrollViewer;
            if (scrollViewer == null)
            {
                scrollViewer = Utils.FindVisualChild<ScrollViewer>(e.OriginalSource as ItemsControl);
            }
            double nowVOffset = scrollViewer.VerticalOffset;
            double scrollableHeight = scrollViewer.ScrollableHeight;
            // Loads when within App.loadingHeight of the bottom but not at it. For example, with
            // scrollable height 1000, offset 950 and a loadingHeight of 100, the gap of 50
            // triggers a load.
            if ((scrollableHeight - nowVOffset) <= App.loadingHeight && scrollableHeight != nowVOffset)
            {
                GetImgResultList();
            }
        }

        private void historyDatePicker_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // A date change made during a load is dropped, not queued.
            if (!isLoad)
            {
                ClearImgSearchResuList();
                GetImgResultList();
            }
        }
    }
}
