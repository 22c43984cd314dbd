/*
 * Lets the user choose which collect tags a search result's photo is filed under, and saves each
 * tick as soon as it is made. On construction it loads the non-deleted tags and the photo's
 * existing collect records, marks the matching tags as selected and binds them to the list. Each
 * checkbox click then updates the shared search item, posts it on the default event bus unless
 * turned off, and writes it to the database. Closing by button or Escape sets the dialog result to
 * whether any tag remains selected.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EventBus;
using SearchPictureTool_WPF.Dao.DataBaseDao;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Model.DataBaseModel;
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.ViewModel;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    ///     AddCollectWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AddCollectWindow : Window
    {
        private readonly DBCollectTagDao dBCollectTagDao = new DBCollectTagDao();
        private readonly SimpleEventBus eventBus = SimpleEventBus.GetDefaultEventBus();

        /// <summary>
        /// Replaced on every Init; CheckBox_Click looks up the ticked tag's name here by id.
        /// </summary>
        private ObservableCollection<DBCollectTagModel> tagList = new ObservableCollection<DBCollectTagModel>();
        /// <summary>
        /// One instance for the window's lifetime, cleared and refilled by Init so the list view
        /// stays bound to the same collection.
        /// </summary>
        private readonly ObservableCollection<CollectTagViewModel> tagViewModelList =
            new ObservableCollection<CollectTagViewModel>();

        private SearchResultListViewModel searchItem;
        /// <summary>
        /// When false, checkbox clicks still save to the database but the search item is not posted
        /// on the event bus.
        /// </summary>
        private bool sendEvent = true;
        private string tag;

        public AddCollectWindow()
        {
            InitializeComponent();

            eventBus.Register(this);

            Init();
        }

        public AddCollectWindow(SearchResultListViewModel searchItem, bool sendEvent = true)
        {
            InitializeComponent();

            eventBus.Register(this);

            this.searchItem = searchItem;

            this.sendEvent = sendEvent;

            Init();
        }

        /// <summary>
        /// A tag starts ticked when at least one collect record for the photo carries its id; e.g.
        /// records with tag ids 2 and 5 tick exactly those two tags. With no records every tag
        /// starts unticked and the item is flagged as not collected.
        /// </summary>
        private async void Init()
        {
            tagList = await dBCollectTagDao.QueryCollectTagNotDeleteListAsync();

            var listDB = await DBImageCollectDao.QueryImageCollectListDBByPhotoPathAsync(searchItem.real_photo_path);

            tagViewModelList.Clear();

            if (listDB != null && listDB.Count != 0)
            {
                foreach (var item in tagList)
                    tagViewModelList.Add(new CollectTagViewModel(item)
                    {
                        isselect = listDB.Where(p => p.collect_tag_id == item._Id).ToList().Count != 0
                    });

                searchItem.iscollect = true;
            }
            else
            {
                foreach (var item in tagList) tagViewModelList.Add(new CollectTagViewModel(item));

                searchItem.iscollect = false;
            }

            collectListView.ItemsSource = tagViewModelList;
        }

        #region UI 事件

        // 订阅事件
        [EventSubscriberAttribute]
        public void HandleEvent(OnActivatedEvent onActivatedEvent)
        {
            // Turning Topmost on, then off after 1 ms, brings the window to the front without
            // leaving it pinned above other windows.
            Utils.RunOnUIThread(Dispatcher, async () =>
            {
                Topmost = true;
                await Task.Delay(1);
                Topmost = false;
            });
        }

        // 订阅事件
        [EventSubscriberAttribute]
        public void HandleEvent(OnDeactivatedEvent onDeactivatedEvent)
        {
            Utils.RunOnUIThread(Dispatcher, async () =>
            {
                Topmost = false;
            });
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // The dialog result reports whether the photo is still collected under any tag, so
            // the caller can refresh its icon.
            searchItem.iscollect = tagViewModelList.Any(p => p.isselect);
            DialogResult = searchItem.iscollect;
            Close();
        }

        private async void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // The checkbox Tag holds the tag id as text, and it is stored on the search item
            // before the save so the write uses that tag.
            var collect_tag_id = int.Parse((sender as CheckBox).Tag.ToString());
            searchItem.collect_tag_id = collect_tag_id;

            if ((sender as CheckBox).IsChecked == true)
            {
                searchItem.iscollect = true;
                // A newly ticked tag becomes the quick-collect target, with its name taken from
                // the first tag in tagList that has the same id.
                SettingHelper.QuickCollectId = collect_tag_id;
                SettingHelper.QuickCollectTag =
                    tagList.Where(p => p._Id == collect_tag_id).ToList()[0].collect_tag;
            }
            else
            {
                // Unticking clears iscollect even if other rows stay ticked; the close handlers
                // recompute it from all rows.
                searchItem.iscollect = false;
            }

            // The item is posted before the database write is awaited.
            if (sendEvent) eventBus.Post(searchItem);

            await searchItem.UpdateOrInsertImageCollectByPhotoPath();
        }

        private void newCollectButton_Click(object sender, RoutedEventArgs e)
        {
            if (new AddCollectTagWindow(AddCollectTagWindow.CollectTagType.ADD, "", -1)
                    {
                        Owner = this
                    }
                    .ShowDialog() == true)
            {
                Init();

                var scrollViewer = Utils.FindVisualChild<ScrollViewer>(collectListView);

                scrollViewer?.ScrollToTop();
            }
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // WPF's DragMove throws unless the left button is down, hence the check.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
                e.Handled = false;
            }
        }

        private void Grid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Relies on the row's third child being the CheckBox; reordering the row's children
            // breaks this cast.
            var checkBox = (sender as Grid).Children[2] as CheckBox;
            // Changing IsChecked from code does not raise Click, so the click handler is called
            // directly to save the toggled row.
            checkBox.IsChecked = !checkBox.IsChecked;
            CheckBox_Click(checkBox, e);
        }

        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                searchItem.iscollect = tagViewModelList.Any(p => p.isselect);
                DialogResult = searchItem.iscollect;
                Close();
            }
        }

        #endregion
    }
}
