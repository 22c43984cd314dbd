/*
 * Shows the user's collections on a page with two views, chosen from a list built from the
 * CollectType enum names. Index 0 lists collect tags with their image counts and cover images, and
 * index 1 lists collected boards. Both lists are loaded asynchronously from the database DAOs by
 * GetSearchResultList. The add and edit dialogs reload the list after they close, and so does
 * navigating back to this page, by calling Init. Init also hooks the page's Navigating handler
 * once NavigationService becomes available.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using System.Windows.Threading;
using SearchPictureTool_WPF.Dao.DataBaseDao;
using SearchPictureTool_WPF.Model;
using SearchPictureTool_WPF.Model.DataBaseModel;
using SearchPictureTool_WPF.Properties;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.View.Control;
using SearchPictureTool_WPF.ViewModel;
using SearchResultListViewModel = SearchPictureTool_WPF.ViewModel.SearchResultListViewModel;
using SourceListKindViewModel = SearchPictureTool_WPF.ViewModel.SourceListKindViewModel;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// MyCollectPage.xaml 的交互逻辑
    /// </summary>
    public partial class MyCollectPage : Page
    {
        /// <summary>
        /// Each DAO is created once per page instance and reused for every reload.
        /// </summary>
        private DBCollectTagDao dBCollectTagDao = new DBCollectTagDao();
        private DBImageCollectDao dBImageCollectDao = new DBImageCollectDao();
        private DBBoardCollectDao dBBoardCollectDao = new DBBoardCollectDao();
        private ObservableCollection<DBCollectTagModel> tagList = new ObservableCollection<DBCollectTagModel>();
        /// <summary>
        /// Rebuilt in place on each reload, so imgListControl keeps binding to the same collection
        /// instance.
        /// </summary>
        private ObservableCollection<CollectTagViewModel> tagViewModelList = new ObservableCollection<CollectTagViewModel>();
        private ObservableCollection<BoardViewModel> boardViewModelList = new ObservableCollection<BoardViewModel>();
        private ObservableCollection<SearchResultListViewModel> collectResultList = new ObservableCollection<SearchResultListViewModel>();

        //消息事件
        private EventBus.SimpleEventBus eventBus = EventBus.SimpleEventBus.GetDefaultEventBus();

        /// <summary>
        /// Set only from the selection handler, and only once isLoad is already true.
        /// </summary>
        private bool isChange = false;
        private bool isLoad = false;
        /// <summary>
        /// Both storyboards are looked up once from the page resources and then started on each
        /// hovered image.
        /// </summary>
        private Storyboard onMouseEnterImageScaleStoryboard;
        private Storyboard onMouseLeaveImageScaleStoryboard;

        public MyCollectPage()
        {
            InitializeComponent();
            eventBus.Register(this);
            onMouseEnterImageScaleStoryboard = page.FindResource("OnMouseEnterImageScaleStoryboard") as Storyboard;
            onMouseLeaveImageScaleStoryboard = page.FindResource("OnMouseLeaveImageScaleStoryboard") as Storyboard;

            // One entry per CollectType value, in enum order. The position of each entry is the
            // index that GetSearchResultList switches on.
            ObservableCollection<SourceListKindViewModel> sourceTextKindList = new ObservableCollection<SourceListKindViewModel>();
            foreach (var item in Enum.GetValues(typeof(CollectType)))
            {
                sourceTextKindList.Add(new SourceListKindViewModel { kindName = Enum.GetName(typeof(CollectType), item) });
            }
            sourceTextKindListView.ItemsSource = sourceTextKindList;
            // Index 0 selects the first enum kind, which GetSearchResultList shows as the tag
            // list.
            sourceTextKindListView.SelectedIndex = 0;

            InitNavigationService();

        }

        /// <summary>
        /// Runs on every navigation from this service. It reloads only when the target is a
        /// MyCollectPage reached by going Back, for example on returning from
        /// CollectItemImageListPage.
        /// </summary>
        private void MyCollectPage_Navigating(object sender, System.Windows.Navigation.NavigatingCancelEventArgs e)
        {
            if (e.Content.GetType() == typeof(MyCollectPage) && e.NavigationMode == System.Windows.Navigation.NavigationMode.Back)
            {
                Init();
            }
        }

        /// <summary>
        /// The reload starts without being awaited. The 500 ms wait gives the page time to be
        /// hosted, since NavigationService is null until then.
        /// </summary>
        private async void Init()
        {
            GetSearchResultList();
            await Task.Delay(500);

            if (NavigationService != null)
            {
                // Removing the handler before adding it keeps exactly one subscription, even when
                // Init runs many times.
                NavigationService.GetNavigationService(this).Navigating -= MyCollectPage_Navigating;
                NavigationService.GetNavigationService(this).Navigating += MyCollectPage_Navigating;
            }
        }

        /// <summary>
        /// Same delayed hook-up as Init but without a reload. Running it from the constructor
        /// covers the first display of the page.
        /// </summary>
        private async void InitNavigationService()
        {
            await Task.Delay(500);
            if (NavigationService != null)
            {
                NavigationService.GetNavigationService(this).Navigating -= MyCollectPage_Navigating;
                NavigationService.GetNavigationService(this).Navigating += MyCollectPage_Navigating;
            }
        }

        private void newCollectButton_Click(object sender, RoutedEventArgs e)
        {
            // ADD mode takes an empty tag name and -1 as the id because no tag exists yet.
            AddCollectTagWindow uc = new AddCollectTagWindow(AddCollectTagWindow.CollectTagType.ADD, "", -1)
            {
                Owner = App._MainWindow
            };
            bool? state = uc.ShowDialog();
            // ShowDialog returns true only when the dialog reports success. Cancel or close leaves
            // the list as it is.
            if (state == true)
            {
                Init();
                ScrollViewer scrollViewer = Utils.FindVisualChild<ScrollViewer>(imgListControl);
                if (scrollViewer != null)
                {
                    scrollViewer.ScrollToTop();
                }
            }
        }

        //鼠标进入，图片放大
        private void Grid_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            (sender as Grid).Children[2].Visibility = Visibility.Visible;
            // The item template is expected to hold the cover Image at child 0 and the hover
            // overlay at child 2.
            Image image = (sender as Grid).Children[0] as Image;
            onMouseEnterImageScaleStoryboard.Begin(image);
        }
        //鼠标离开恢复
        private void Grid_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            (sender as Grid).Children[2].Visibility = Visibility.Hidden;
            Image image = (sender as Grid).Children[0] as Image;
            onMouseLeaveImageScaleStoryboard.Begin(image);
        }

        private void collectItemImage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The cover Image's Tag carries the collect tag id. If parsing or the lookup
                // fails, the exception is caught, ignored and the click does nothing.
                int collectTagId = int.Parse(((sender as Grid).Children[0] as Image).Tag.ToString());
                CollectTagViewModel collectTagViewModel = tagViewModelList.Where(p => p._Id == collectTagId).FirstOrDefault();
                NavigationService.GetNavigationService(this).Navigate(new CollectItemImageListPage(collectTagId, collectTagViewModel.Collect_tag));
            }
            catch (Exception)
            {
            }
        }

        private void collectItemEditButton_Click(object sender, RoutedEventArgs e)
        {
            // The edit button's Tag holds the tag id. The current tag name is passed so the dialog
            // starts prefilled.
            int collectTagId = int.Parse((sender as Button).Tag.ToString());
            CollectTagViewModel collectTagViewModel = tagViewModelList.Where(p => p._Id == collectTagId).FirstOrDefault();
            AddCollectTagWindow uc = new AddCollectTagWindow(AddCollectTagWindow.CollectTagType.EDIT, collectTagViewModel.Collect_tag, collectTagId)
            {
                Owner = App._MainWindow
            };
            bool? state = uc.ShowDialog();
            if (state == true)
            {
                Init();
                ScrollViewer scrollViewer = Utils.FindVisualChild<ScrollViewer>(imgListControl);
                if (scrollViewer != null)
                {
                    scrollViewer.ScrollToTop();
                }
            }
        }

        /// <summary>
        /// Every selection change triggers a full reload of the chosen view.
        /// </summary>
        private void sourceKindListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isLoad)
            {
                isChange = true;
            }
            GetSearchResultList();
        }

        /// <summary>
        /// Returns no result to the caller, so callers continue while the database queries are
        /// still running. A selected index other than 0 or 1 changes nothing.
        /// </summary>
        private async void GetSearchResultList()
        {
            switch (sourceTextKindListView.SelectedIndex)
            {
                case 0:
                    imgListControl.Visibility = Visibility.Visible;
                    boardListUserControl.Visibility = Visibility.Hidden;
                    newCollectButton.Visibility = Visibility.Visible;
                    // Only tags not marked as deleted are returned.
                    tagList = await dBCollectTagDao.QueryCollectTagNotDeleteListAsync();
                    tagViewModelList.Clear();
                    if (tagList != null && tagList.Count != 0)
                    {
                        foreach (DBCollectTagModel item in tagList)
                        {
                            // Each tag needs a separate query for its images. For example, a tag
                            // with 3 images gets Imagecount 3 and the first image's photo_path as
                            // its cover, while a tag with 0 images gets an empty cover path.
                            ObservableCollection<DBImageCollectModel> collectImageItemList = await DBImageCollectDao.QueryImageCollectListDBByCollectTagAsync(item._Id);
                            tagViewModelList.Add(new CollectTagViewModel(item)
                            {
                                Imagecount = collectImageItemList.Count,
                                Imageurl = collectImageItemList.Count != 0 ? collectImageItemList.FirstOrDefault().photo_path : string.Empty
                            });
                        }
                        // The empty-state panel is shown only when the query returns null or no
                        // rows.
                        emptyStackPanel.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        emptyStackPanel.Visibility = Visibility.Visible;
                    }

                    imgListControl.ItemsSource = tagViewModelList;

                    break;
                case 1:
                    imgListControl.Visibility = Visibility.Hidden;
                    boardListUserControl.Visibility = Visibility.Visible;
                    newCollectButton.Visibility = Visibility.Hidden;
                    // Only boards not marked as deleted are returned. Each one is wrapped in a
                    // BoardViewModel for the board list control.
                    ObservableCollection<DBBoardCollectModel> boardCollectModels = await dBBoardCollectDao.QueryBoardCollectNotDeleteListAsync();
                    boardViewModelList.Clear();
                    if (boardCollectModels != null && boardCollectModels.Count != 0)
                    {
                        foreach (DBBoardCollectModel item in boardCollectModels)
                        {
                            boardViewModelList.Add(new BoardViewModel(item));
                        }
                        emptyStackPanel.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        emptyStackPanel.Visibility = Visibility.Visible;
                    }
                    boardListUserControl.BoardListItemsSource = boardViewModelList;
                    break;
            }

        }
    }
}
