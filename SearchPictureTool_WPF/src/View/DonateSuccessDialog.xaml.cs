/*
 * Thanks a donor by name and describes the gift with a pair of strings chosen by amount band,
 * filled into the Thanks_Content resource format. Activation events from the default event bus
 * briefly raise the window to the top. The window can be dragged by its border and closed with its
 * button.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using EventBus;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Util;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// DonateSuccessDialog.xaml 的交互逻辑
    /// </summary>
    public partial class DonateSuccessDialog
    {
        private SimpleEventBus eventBus = SimpleEventBus.GetDefaultEventBus();

        /// <summary>
        /// Leaves both text blocks with their XAML content.
        /// </summary>
        public DonateSuccessDialog()
        {
            InitializeComponent();

            eventBus.Register(this);
        }

        public DonateSuccessDialog(string username,double amount)
        {
            InitializeComponent();

            eventBus.Register(this);

            // A null or empty name is replaced by the Anonymous resource text.
            username = string.IsNullOrEmpty(username) ? Utils.GetResource("Anonymous") : username;

            thanksToTextBlock.Text = string.Format(Utils.GetResource("Thanks_To"),username);

            // Bands are below 5, 5 to under 15, 15 to under 30, 30 to under 90, and 90 up, so 20
            // lands in the third band. A NaN amount fails every comparison and leaves the XAML
            // text in place.
            if(amount < 5)
            {
                thanksContentTextBlock.Text = string.Format(Utils.GetResource("Thanks_Content"), "个", "棒棒糖");
            }
            else if(amount >= 5 && amount < 15)
            {
                thanksContentTextBlock.Text = string.Format(Utils.GetResource("Thanks_Content"), "个", "冰淇淋");
            }
            else if (amount >= 15 && amount < 30)
            {
                thanksContentTextBlock.Text = string.Format(Utils.GetResource("Thanks_Content"), "杯", "咖啡");
            }
            else if (amount >= 30 && amount < 90)
            {
                thanksContentTextBlock.Text = string.Format(Utils.GetResource("Thanks_Content"), "桶", "炸鸡");

            }
            else if(amount >= 90)
            {
                thanksContentTextBlock.Text = string.Format(Utils.GetResource("Thanks_Content"), "顿", "火锅");
            }
        }

        // 订阅事件
        [EventSubscriberAttribute]
        public void HandleEvent(OnActivatedEvent onActivatedEvent)
        {
            // Turning Topmost on, then off after 1 ms, raises the window without pinning it.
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
            Close();
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
                e.Handled = false;
            }
        }
    }
}
