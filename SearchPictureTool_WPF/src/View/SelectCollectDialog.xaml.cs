/*
 * Loads the collect tags that are not deleted, wraps each in a CollectTagViewModel and shows them
 * in a list, then lets the user pick a wallpaper source. Checking a row's radio button stores that
 * button's Tag in SettingHelper.AutoChangeWallpaperSource and closes the dialog with a true
 * result. Clicking anywhere on a row's grid checks its radio button, which leads to the same path.
 * The close button returns false, and the border lets the user drag the window.
 */
using SearchPictureTool_WPF.Dao.DataBaseDao;
using SearchPictureTool_WPF.Model.DataBaseModel;
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using EventBus;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// SelectCollectDialog.xaml 的交互逻辑
    /// </summary>
    public partial class SelectCollectDialog : Window
    {
        DBCollectTagDao dBCollectTagDao = new DBCollectTagDao();
        /// <summary>
        /// Replaced by the query result in Init, so this empty collection is only used until the
        /// query finishes.
        /// </summary>
        ObservableCollection<DBCollectTagModel> tagList = new ObservableCollection<DBCollectTagModel>();
        ObservableCollection<CollectTagViewModel> tagViewModelList = new ObservableCollection<CollectTagViewModel>();
        SimpleEventBus eventBus = SimpleEventBus.GetDefaultEventBus();
        private string tag;
        public SelectCollectDialog()
        {
            InitializeComponent();
            // Init is async void, so the constructor returns before the list is filled and
            // ItemsSource is only set once the query completes.
            Init();
        }

        private async void Init()
        {
            tagList = await dBCollectTagDao.QueryCollectTagNotDeleteListAsync();
            // Cleared before refilling so that running Init again does not duplicate rows.
            tagViewModelList.Clear();
            foreach (var item in tagList)
            {
                tagViewModelList.Add(new CollectTagViewModel(item));
            }
            collectListView.ItemsSource = tagViewModelList;
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            // The Tag must parse as an integer (Tag "2" stores 2), otherwise int.Parse throws;
            // DialogResult can only be set when the dialog was opened with ShowDialog.
            SettingHelper.AutoChangeWallpaperSource = int.Parse((sender as RadioButton).Tag.ToString());
            DialogResult = true;
            Close();
        }

        private void Border_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                DragMove();
                // Leaves the event unhandled so other handlers still receive it.
                e.Handled = false;
            }
        }

        private void Grid_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var grid = sender as Grid;
            // Expects the first child of the row grid to be its RadioButton; if that button is
            // already checked, setting IsChecked again raises no Checked event.
            var radiobutton = grid.Children[0] as RadioButton;
            radiobutton.IsChecked = true;
        }
    }
}
