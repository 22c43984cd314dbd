/*
 * Shows the images of one board in a list that loads more as the user scrolls. The type string
 * picks the data source. "jinxuanteji" pages the album request by a next_start offset. "tuji"
 * pages the board request by the img_id of the last item shown. Both constructors set boardid and
 * type before Init, which reads the collect state and then resets the list and loads the first
 * page. The scroll and wheel handlers then call GetSearchResultList, and the isLoad flag stops
 * those calls from overlapping.
 */
using EventBus;
using SearchPictureTool_WPF.Dao.DataBaseDao;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Model;
using SearchPictureTool_WPF.Model.DataBaseModel;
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
using System.Windows.Media.Animation;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// BoardDetailPage.xaml 的交互逻辑
    /// </summary>
    public partial class BoardDetailPage : Page
    {
        private SimpleEventBus eventBus = SimpleEventBus.GetDefaultEventBus();

        private ObservableCollection<SearchResultListViewModel> searchResultList = new ObservableCollection<SearchResultListViewModel>();

        private DBBoardCollectDao dBBoardCollectDao = new DBBoardCollectDao();

        private BoardViewModel boardViewModel;

        //  下次开始的地方
        private int next_start = 0;

        /// <summary>
        /// Set to true while a page request runs and cleared through ChangeLoadStatus, so scroll
        /// events fired during a load are ignored.
        /// </summary>
        private bool isLoad;
        private bool isChange;
        /// <summary>
        /// This must be "jinxuanteji" or "tuji" for any images to load; any other value falls to
        /// the default case.
        /// </summary>
        private string type = string.Empty;
        private int boardid = -1;

        public BoardDetailPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds boardViewModel from the given values, because Init and the collect button use it.
        /// </summary>
        public BoardDetailPage(int boardid, string name, string coverurl, string type, int count = 0)
        {
            InitializeComponent();
            this.boardViewModel = new BoardViewModel { _Id = boardid, Name = name, Coverurl = coverurl, type = type, Count = count };
            page.DataContext = this.boardViewModel;
            this.boardid = boardid;
            this.type = type;
            titleTextBlock.Text = name;
            countTextBlock.Text = count.ToString();
            // An invalid coverurl makes the Uri constructor throw, and the cover is then just left
            // empty.
            try
            {
                coverImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(coverurl));
            }
            catch (Exception)
            {
            }
            Init();
        }

        public BoardDetailPage(BoardViewModel boardViewModel)
        {
            InitializeComponent();
            this.boardViewModel = boardViewModel;
            boardid = boardViewModel._Id;
            type = boardViewModel.type;
            page.DataContext = this.boardViewModel;
            Init();
        }

        private async void Init()
        {
            backButtonUserControl.backButton.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
            // With no matching record, the board is shown as not collected.
            DBBoardCollectModel boardcollect = await dBBoardCollectDao.QueryBoardCollectNotDeleteByBoardIdAsync(boardid);
            if (boardcollect != null)
            {
                boardViewModel.Iscollect = !boardcollect.isdelete;
            }
            else
            {
                boardViewModel.Iscollect = false;
            }
            await Task.Delay(500);

            // The list is cleared and rebound before the first request, so every load appends to a
            // fresh collection.
            ClearImgSearchResuList();
            GetSearchResultList();
        }

        /// <summary>
        /// 获取搜索结果
        /// </summary>
        private async void GetSearchResultList()
        {
            this.Focus();
            if (isLoad)
            {
                return;
            }
            isLoad = true;
            if (!imgListUserControl.IsLoadNoMore)
            {
                imgListUserControl.Load();
            }
            await Task.Delay(1);
            switch (type)
            {
                case "jinxuanteji":
                    var model = await Communicator.GetDuitangAlbumImgList(boardid.ToString(), next_start);
                    if (model != null && model.data != null && model.data.object_list != null && model.data.object_list.Count() != 0)
                    {
                        // When the response repeats the current offset, nothing is appended. For
                        // example, with next_start at 24 and a response that again returns 24,
                        // that page has already been shown.
                        if (next_start == model.data.next_start)
                        {
                            await Task.Delay(100);
                            isLoad = false;
                            break;
                        }
                        next_start = model.data.next_start;
                        foreach (var item in model.data.object_list)
                        {
                            searchResultList.Add(new SearchResultListViewModel(item));
                        }
                    }
                    else
                    {
                        IsNoMore(null);
                    }
                    break;

                case "tuji":
                    var id = boardid.ToString();
                    // The first request sends an empty max_id; later ones send the last item's
                    // img_id, asking for the items after it.
                    var max_id = (searchResultList.Count == 0) ? "" : searchResultList.Last().img_id;
                    var huabamodel = await Communicator.GetHuaBanBoardImgList(id, max_id);
                    if (huabamodel != null && huabamodel.pins != null && huabamodel.pins.Count() != 0)
                    {
                        foreach (var item in huabamodel.pins)
                        {
                            searchResultList.Add(new SearchResultListViewModel(item));
                        }
                    }
                    else
                    {
                        IsNoMore(null);
                    }
                    break;

                // An unknown type loads nothing, but the load flag is still reset below.
                default:
                    break;
            }
            await Task.Delay(100);
            ChangeLoadStatus(false);
        }

        /// <summary>
        /// 更换搜索词时
        /// </summary>
        private void ClearImgSearchResuList()
        {
            var scrollView = Utils.FindVisualChild<ScrollViewer>(imgListUserControl.imgListControl);
            if (scrollView != null)
            {
                scrollView.ScrollToTop();
            }
            searchResultList.Clear();
            // A new collection is assigned and rebound, so the control drops its reference to the
            // old list.
            searchResultList = new ObservableCollection<SearchResultListViewModel>();
            imgListUserControl.ListItemsSource = searchResultList;
            imgListUserControl.Load();
            // The album offset restarts at 0 so that the first request starts from the beginning
            // again.
            next_start = 0;
        }

        private void ChangeLoadStatus(bool status)
        {
            isLoad = status;
            isChange = status;
            imgListUserControl.LoadEnd();
        }

        /// <summary>
        /// 到底啦
        /// </summary>
        private void IsNoMore(object itemObject)
        {
            // Every caller passes null, so each call shows the toast and marks the list as having
            // no more items.
            if (itemObject == null)
            {
                eventBus.Post(new ToastEvent()
                {
                    ToastText = Utils.GetResource("No_More"),
                });
                imgListUserControl.LoadEnd();
                imgListUserControl.LoadNoMore();
            }
        }

        private void page_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                backButtonUserControl.Back();
            }
        }

        private void imgListUserControl_UC_ImgListScrollViewer_PreviewMouseWheel(object sender, RoutedEventArgs e)
        {
            if (isLoad)
            {
                return;
            }
            var scrollViewer = e.OriginalSource as ScrollViewer;
            if (scrollViewer == null)
            {
                scrollViewer = Utils.FindVisualChild<ScrollViewer>(e.OriginalSource as ItemsControl);
            }

            // This also fires when the list is too short to scroll, because ScrollableHeight and
            // VerticalOffset are then both 0. That lets the wheel load more where ScrollChanged
            // would not.
            if (scrollViewer.ScrollableHeight == scrollViewer.VerticalOffset)
            {
                GetSearchResultList();
            }
        }

        private void imgListUserControl_UC_ImgListScrollViewer_ScrollChanged(object sender, RoutedEventArgs e)
        {
            var scrollViewer = e.OriginalSource as ScrollViewer;
            if (scrollViewer == null)
            {
                scrollViewer = Utils.FindVisualChild<ScrollViewer>(e.OriginalSource as ItemsControl);
            }
            // The header shrinks from 120 toward a floor of 50 as the list scrolls: an offset of
            // 30 gives 90, and an offset of 100 or more gives 50.
            headGrid.Height = (120 - scrollViewer.VerticalOffset) < 50 ? 50 : (120 - scrollViewer.VerticalOffset);

            if (isLoad)
            {
                return;
            }
            var currentVerticalPos = scrollViewer.VerticalOffset;
            var maxVerticalPos = scrollViewer.ScrollableHeight;
            // A load starts once the view is within App.loadingHeight of the bottom. The
            // exact-bottom case is excluded here and handled by the wheel handler instead.
            if ((maxVerticalPos - currentVerticalPos) <= App.loadingHeight && maxVerticalPos != currentVerticalPos)
            {
                GetSearchResultList();
            }
        }

        private void collectButton_Click(object sender, RoutedEventArgs e)
        {
            // The collect state change is left entirely to the view model built in the
            // constructor.
            boardViewModel.UpdateOrInsertImageCollectByPhotoPath();
        }
    }
}
