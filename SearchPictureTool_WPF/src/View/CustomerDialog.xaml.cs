/*
 * Backs a message dialog with a title, a content text and one or two buttons. The buttons are
 * chosen either from a MessageBoxButton value or from caller-supplied captions, with an optional
 * window size. Save closes with DialogResult true and Close with false, so the caller reads the
 * answer from ShowDialog. Every instance joins the default event bus. It answers activation events
 * by briefly becoming topmost and deactivation events by dropping topmost.
 */
using EventBus;
using HandyControl.Tools;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Util;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// CustomerDialog.xaml 的交互逻辑
    /// </summary>
    public partial class CustomerDialog : Window
    {
        private SimpleEventBus eventBus = SimpleEventBus.GetDefaultEventBus();

        public CustomerDialog()
        {
            InitializeComponent();
            eventBus.Register(this);
        }

        public CustomerDialog(string title, string content, MessageBoxButton messageBoxButton)
        {
            InitializeComponent();
            eventBus.Register(this);
            titleTextBlock.Text = title;
            contentTextBlock.Text = content;
            // Each choice that offers a second answer (OKCancel, YesNo, YesNoCancel) shows both
            // buttons, so YesNoCancel still gets only two; OK and any other value show just the
            // save button.
            switch (messageBoxButton)
            {
                case MessageBoxButton.OKCancel:
                case MessageBoxButton.YesNoCancel:
                case MessageBoxButton.YesNo:
                    saveButton.Visibility = Visibility.Visible;
                    cancelButton.Visibility = Visibility.Visible;
                    break;
                case MessageBoxButton.OK:
                default:
                    saveButton.Visibility = Visibility.Visible;
                    cancelButton.Visibility = Visibility.Collapsed;
                    break;
            }
        }

        //可修改按钮图标
        public CustomerDialog(Geometry iconData, SolidColorBrush iconFill, string title, string content, MessageBoxButton messageBoxButton)
        {
            InitializeComponent();
            eventBus.Register(this);
            titleTextBlock.Text = title;
            contentTextBlock.Text = content;
            // A null icon falls back to the Data of the application-wide ic_svg_path_info path
            // resource; the fill is used as given, even if it is null.
            toastIconPath.Data = iconData !=null ? iconData: ((System.Windows.Shapes.Path)Application.Current.FindResource("ic_svg_path_info")).Data;
            toastIconPath.Fill = iconFill;
            switch (messageBoxButton)
            {
                case MessageBoxButton.OKCancel:
                case MessageBoxButton.YesNoCancel:
                case MessageBoxButton.YesNo:
                    saveButton.Visibility = Visibility.Visible;
                    cancelButton.Visibility = Visibility.Visible;
                    break;
                case MessageBoxButton.OK:
                default:
                    saveButton.Visibility = Visibility.Visible;
                    cancelButton.Visibility = Visibility.Collapsed;
                    break;
            }
        }

        /// <summary>
        /// Height and width default to 180 and 330 when not passed; button visibility is left as
        /// the XAML sets it.
        /// </summary>
        public CustomerDialog(string title, string content, string okButtonText, string cancelButtonText, double height = 180, double width = 330)
        {
            InitializeComponent();
            eventBus.Register(this);
            titleTextBlock.Text = title;
            contentTextBlock.Text = content;
            saveButton.Content = okButtonText;
            cancelButton.Content = cancelButtonText;
            this.Height = height;
            this.Width = width;

            // Long captions widen the save button: "Confirm" has 7 characters and gets width 90,
            // while "OK" keeps the XAML width.
            if (okButtonText.Length>5)
            {
                saveButton.Width = 90;
            }
        }
        //获取打开窗体请求
        [EventSubscriber]
        public void HandleEvent(OnActivatedEvent onActivatedEvent)
        {
            Utils.RunOnUIThread(this.Dispatcher, async () =>
            {
                // Toggling Topmost on and off a millisecond apart raises the dialog above other
                // windows without pinning it there.
                this.Topmost = true;
                await Task.Delay(1);
                this.Topmost = false;
            });
        }

        //获取隐藏窗体请求
        [EventSubscriber]
        public void HandleEvent(OnDeactivatedEvent onDeactivatedEvent)
        {
            Utils.RunOnUIThread(this.Dispatcher, async () =>
            {
                this.Topmost = false;
            });
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult gives ShowDialog its return value for the caller; it needs the
            // window to have been opened with ShowDialog.
            DialogResult = false;
            this.Close();
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            this.Close();
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // DragMove requires the left button to be pressed; leaving Handled false lets the
                // event keep routing.
                this.DragMove();
                e.Handled = false;
            }
        }
    }
}
