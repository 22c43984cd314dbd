/*
 * Collects a feedback report in a window: description text, contact text, a type taken from a
 * combo-box index, and image files picked by the user. The image list ends with a "Select"
 * placeholder created in Init, and picked files are inserted before it so the picker tile stays
 * last. On commit, each item with a path is uploaded using one cookie drawn at random from a
 * remotely configured list. The returned URLs become a JSON array, and all fields go out in one
 * feedback call. The window also registers on the shared event bus to react to app activation.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.ViewModel;

using HandyControl.Controls;

using Microsoft.Win32;
using EventBus;
using SearchPictureTool_WPF.Model.ApiModel.QueryConfigModel;
using Newtonsoft.Json;
using SearchPictureTool_WPF.Model.ApiModel;
using System.Windows.Media.Imaging;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// FeedbackDialog.xaml 的交互逻辑
    /// </summary>
    public partial class FeedbackDialog : System.Windows.Window
    {
        /// <summary>
        /// Registering this instance on the shared bus routes OnActivatedEvent and
        /// OnDeactivatedEvent to the HandleEvent overloads below.
        /// </summary>
        private SimpleEventBus eventBus = SimpleEventBus.GetDefaultEventBus();
        /// <summary>
        /// Counter handed to each image item as its id; the hover and delete handlers read an id
        /// from the sender Border's Tag and match it against these ids.
        /// </summary>
        private int id = 0;
        private ObservableCollection<FeedbackImageViewModel> imageList = new ObservableCollection<FeedbackImageViewModel>();

        public FeedbackDialog()
        {
            this.InitializeComponent();
            eventBus.Register(this);
            Init();
        }

        private void Init()
        {
            GetWeChatNumber();
            // The placeholder takes the first id and has no path, so the commit loop's path check
            // skips it.
            imageList.Add(new FeedbackImageViewModel() { id = id++, itemType = "Select" });
            imageItemsControl.ItemsSource = imageList;
        }

        /// <summary>
        /// Async void, so Init continues without waiting. The description text keeps its XAML value
        /// unless the config call returns code 200.
        /// </summary>
        private async void GetWeChatNumber()
        {
            BaseQueryConfigModel result = await Communicator.GetQueryConfig(QueryConfigKey.zalterix_help_wechat_number);
            if (result != null && result.code == 200)
            {
                feedbackDescTextBlock.Text = string.Format(Utils.GetResource("Feedback_Commit_Desc"), result.data);
            }
        }

        private void CloseButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.DialogResult = false;
            Close();
        }

        [EventSubscriber]
        public void HandleEvent(OnActivatedEvent onActivatedEvent)
        {
            // Setting Topmost true and then false after a short delay brings the window to the
            // front without leaving it pinned above others.
            Utils.RunOnUIThread(Dispatcher, async () =>
            {
                Topmost = true;
                await Task.Delay(1);
                Topmost = false;
            });
        }

        [EventSubscriber]
        public void HandleEvent(OnDeactivatedEvent onDeactivatedEvent)
        {
            Utils.RunOnUIThread(Dispatcher, async () =>
            {
                Topmost = false;
            });
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
                // Leaves the event unhandled so other handlers on its route still receive it.
                e.Handled = false;
            }
        }

        private async void commitButton_Click(object sender, RoutedEventArgs e)
        {
            List<string> pictures = new List<string>();

            // The placeholder alone makes Count 1, so the cookie config is fetched even when no
            // file was picked.
            if (imageList.Count > 0)
            {
                BaseQueryConfigModel result = await Communicator.GetQueryConfig(QueryConfigKey.web_huaban_upload_cookie_list);
                if (result != null && result.code == 200)
                {
                    // The config data is parsed as a JSON string array, and one entry is chosen at
                    // random for every upload in this submission.
                    string[] cookieArray = JsonConvert.DeserializeObject<string[]>(result.data);
                    if (cookieArray != null && cookieArray.Count() > 0)
                    {
                        Random random = new Random();
                        var cookieValue = cookieArray[random.Next(cookieArray.Count())];

                        foreach (FeedbackImageViewModel imageItem in imageList)
                        {
                            if (!string.IsNullOrWhiteSpace(imageItem.path))
                            {
                                // Uploads run one after another. A null result or an empty
                                // imageUrl just drops that picture, and the feedback is still
                                // sent.
                                UploadImageFile uploadResult = await Communicator.UploadImageFile(imageItem.path, cookieValue, "jpg");
                                if (uploadResult != null && !string.IsNullOrEmpty(uploadResult.imageUrl))
                                {
                                    pictures.Add(uploadResult.imageUrl);
                                }
                            }
                        }
                    }
                }
            }

            string description = feedbackTextBox.Text;
            string contact_info = contactTextBox.Text;
            // With no uploaded pictures this is "[]".
            string picture_link = JsonConvert.SerializeObject(pictures); ;
            int product_id = 101;
            string system_version_name = await Utils.GetSystemVersionName();
            string custom_field = $"APP:{Utils.GetVersionWidthChannel()} LE:{Utils.GetLiveEngineVersion()} WE:{Utils.GetWidgetEngineVersion()}";
            // Sent as the zero-based selected index; WPF gives -1 when nothing is selected.
            int feedback_type = feedbackTypeComboBox.SelectedIndex;

            try
            {
                ApiReturnBaseModel apiReturnModel = await Communicator.CreatFeedback(description, contact_info, picture_link, product_id, system_version_name, custom_field, feedback_type);
                if (apiReturnModel != null && apiReturnModel.code == 200)
                {
                    // Setting DialogResult to true makes the caller's ShowDialog return true.
                    this.DialogResult = true;
                    Close();
                    Utils.SendToast(Utils.GetResource("Feedback_Commit_Success"));
                }
                else
                {
                    // A null reply or any code other than 200 shows the network message; only an
                    // exception shows its own text.
                    Utils.SendToast(Utils.GetResource("No_Network"));
                }
            }
            catch (Exception ex)
            {
                Utils.SendToast(ex.Message);
            }
        }

        private void SelectImg_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            dialog.Filter = Utils.GetResource("Attachment_Filter_IMG");
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string filePath = dialog.FileName.ToString();
                // The filename is the text after the last backslash, e.g. "C:\pics\a.jpg" gives
                // "a.jpg".
                string filename = dialog.FileName.ToString().Split('\\').Last();
                // A path already in the list is not added again, so picking the same file twice
                // does nothing.
                if (((from p in imageList where p.path == filePath select p).Count() == 0))
                {
                    BitmapImage bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    // OnLoad reads the file fully at EndInit so the file is not held open.
                    // DecodePixelWidth 50 decodes a thumbnail 50 pixels wide.
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.UriSource = new Uri(filePath);
                    bitmap.DecodePixelWidth = 50;
                    bitmap.EndInit();
                    // Inserting at Count - 1 puts the new file just before the trailing "Select"
                    // item.
                    imageList.Insert(imageList.Count() - 1, new FeedbackImageViewModel() { id = id++, image = bitmap, path = filePath, filename = filename, itemType = "File" });
                }
            }
        }

        private void Border_MouseEnter(object sender, MouseEventArgs e)
        {
            (from p in imageList where p.id == (int)((Border)sender).Tag select p).ToList()[0].SelectImgHoverVisibility = "Visible";
        }

        private void Border_MouseLeave(object sender, MouseEventArgs e)
        {
            // Updates only if an item with the Tag's id is still in the list, since a leave can
            // follow the deletion of that item.
            if ((from p in imageList where p.id == (int)((Border)sender).Tag select p).ToList().Count > 0)
            {
                (from p in imageList where p.id == (int)((Border)sender).Tag select p).ToList()[0].SelectImgHoverVisibility = "Collapsed";
            }
        }

        private void delete_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Removes the item whose id matches the clicked Border's Tag. Ids come from a counter
            // that only increases, so each id matches at most one item.
            imageList.Remove((from p in imageList where p.id == (int)((Border)sender).Tag select p).ToList()[0]);
        }
    }
}
