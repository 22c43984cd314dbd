/*
 * A dialog that adds a new collection tag, or renames or deletes an existing one, depending on the
 * CollectTagType passed to the constructor. It registers with the default event bus so that
 * activation events can bring it briefly to the front. Saving rejects an empty name or one already
 * held by any tag, then inserts or edits through DBCollectTagDao. Deleting asks for confirmation
 * first, then removes the image records for the tag id and the tag row. Both paths set
 * DialogResult to true, so the caller's ShowDialog reports a change, while the close button
 * reports false.
 */
using EventBus;
using SearchPictureTool_WPF.Dao.DataBaseDao;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Model.DataBaseModel;
using SearchPictureTool_WPF.Util;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// 收藏标签窗口
    /// </summary>
    public partial class AddCollectTagWindow : Window
    {
        /// <summary>
        /// ADD inserts a new tag; EDIT renames or deletes the tag whose id and name came through
        /// the constructor.
        /// </summary>
        public enum CollectTagType
        {
            ADD,
            EDIT
        }

        /// <summary>
        /// Left at ADD, the enum's zero value, when the parameterless constructor is used.
        /// </summary>
        private CollectTagType type;

        private DBCollectTagDao dBCollectTagDao = new DBCollectTagDao();

        private DBImageCollectDao dBImageCollectDao = new DBImageCollectDao();

        /// <summary>
        /// Holds the id and original name of the tag being edited; deletion uses this stored name
        /// rather than the text box contents.
        /// </summary>
        private DBCollectTagModel collectTag = new DBCollectTagModel();

        private SimpleEventBus eventBus = SimpleEventBus.GetDefaultEventBus();

        public AddCollectTagWindow()
        {
            InitializeComponent();
            eventBus.Register(this);
        }

        public AddCollectTagWindow(CollectTagType type, string tagname = "", int tagid = -1)
        {
            InitializeComponent();
            eventBus.Register(this);
            // The delete link only shows in EDIT mode, because ADD has no stored tag to remove.
            deleteCollectTextBlock.Visibility = (type == CollectTagType.ADD) ? Visibility.Collapsed : Visibility.Visible;
            tagNameTextBox.Text = tagname;
            collectTag.collect_tag = tagname;
            collectTag._Id = tagid;
            collectTag.isdelete = false;
            this.type = type;
        }

        [EventSubscriber]
        public void HandleEvent(OnActivatedEvent onActivatedEvent)
        {
            // Turning Topmost on and straight back off raises the window above the others without
            // leaving it pinned there.
            Utils.RunOnUIThread(Dispatcher, async delegate
           {
               await Task.Delay(10);
               Topmost = true;
               await Task.Delay(1);
               Topmost = false;
           });
        }

        [EventSubscriber]
        public void HandleEvent(OnDeactivatedEvent onDeactivatedEvent)
        {
            Utils.RunOnUIThread(Dispatcher, async delegate
           {
               Topmost = false;
           });
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private async void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            // This repeats the empty-text guard from tagNameTextBox_TextChanged, which covers the
            // button state before any text has changed.
            if (string.IsNullOrEmpty(tagNameTextBox.Text))
            {
                Utils.SendToast(Utils.GetResource("Collect_Name_Empty"));
                return;
            }
            var tagModel = await dBCollectTagDao.QueryCollectTagByTagNameAsync(tagNameTextBox.Text);
            // A match against any existing tag stops the save, including a tag that already has
            // the current name in EDIT mode.
            if (tagModel != null)
            {
                Utils.SendToast(Utils.GetResource("Collect_Name_Duplicate"));
                return;
            }
            if (type == CollectTagType.ADD)
            {
                // The new model carries no id, so the DAO call receives just a name and a
                // not-deleted flag.
                await dBCollectTagDao.UpdateOrInsertModelListDBAsync(new DBCollectTagModel() { collect_tag = tagNameTextBox.Text, isdelete = false });
            }
            else
            {
                await dBCollectTagDao.EditCollectTagAsync(collectTag._Id, tagNameTextBox.Text);
            }

            DialogResult = true;
            Close();
        }

        private void tagNameTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(tagNameTextBox.Text))
            {
                saveButton.IsEnabled = false;
            }
            else
            {
                saveButton.IsEnabled = true;
            }
        }

        private async void deleteCollectTextBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            collectTag.isdelete = true;
            bool? dialogResult = new CustomerDialog(Utils.GetResource("Public_Info"), Utils.GetResource("Remove_Tag_Content"), MessageBoxButton.OKCancel)
            {
                Owner = App._MainWindow,
            }.ShowDialog();
            // Only OK goes on; Cancel or closing the confirmation leaves the tag in place.
            if (dialogResult == true)
            {
                //  更改收藏状态
                dBImageCollectDao.DeleteCollectImageByTagIDAsync(collectTag._Id);
                await dBCollectTagDao.DeleteCollectTagAsync(collectTag.collect_tag);
                DialogResult = true;
                Close();
            }
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // The window has no standard caption, so dragging this border is what moves it.
                this.DragMove();
                e.Handled = false;
            }
        }
    }
}
