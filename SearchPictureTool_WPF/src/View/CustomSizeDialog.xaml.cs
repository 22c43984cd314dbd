/*
 * Backs a small dialog that collects a width and a height. The constructor fills in the title, the
 * starting values and the label texts. Save or Enter closes it with DialogResult true and Close
 * closes it with false. The caller then reads the numbers through GetSoGouSize, the callback that
 * both image list controls declare. Each instance registers on the default event bus so that
 * application activation and deactivation events can raise or release it.
 */
using EventBus;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Model;
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.View.Control;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using MessageBox = HandyControl.Controls.MessageBox;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// CustomSizeDialog.xaml 的交互逻辑
    /// </summary>
    public partial class CustomSizeDialog : Window, WaterFallImgListUserControl.SoGouSizeCallback, VirtualizingWrapImgListUserControl.SoGouSizeCallback
    {
        /// <summary>
        /// This is the shared default bus; registering in each constructor is what routes the two
        /// HandleEvent subscribers to this instance.
        /// </summary>
        private SimpleEventBus eventBus = SimpleEventBus.GetDefaultEventBus();

        public CustomSizeDialog()
        {
            InitializeComponent();
            eventBus.Register(this);
        }

        public CustomSizeDialog(string title, string type, int cwidth = 0, int cheight = 0)
        {
            InitializeComponent();
            eventBus.Register(this);
            titleTextBlock.Text = title;
            widthNumericUpDown.Value = cwidth;
            heightNumericUpDown.Value = cheight;
            //标记用
            if (type == "mini")
            {
                widthTextBlock.Text = Utils.GetResource("Custom_Mini_Width");
                heightTextBlock.Text = Utils.GetResource("Custom_Mini_Height");
            }
            else
            {
                widthTextBlock.Text = Utils.GetResource("Custom_Width");
                heightTextBlock.Text = Utils.GetResource("Custom_Height");
            }
        }

        //获取打开窗体请求
        [EventSubscriber]
        public void HandleEvent(OnActivatedEvent onActivatedEvent)
        {
            Utils.RunOnUIThread(this.Dispatcher, async () =>
            {
                // Setting Topmost true and clearing it a millisecond later brings the dialog in
                // front of other windows without leaving it pinned above them.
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
                // DragMove only works while the left button is down, hence the check; Handled
                // stays false so the press keeps routing.
                this.DragMove();
                e.Handled = false;
            }
        }

        public SoGouSearchKindModel GetSoGouSize()
        {
            // Each Value is cast to int, which drops any fraction: 640.9 becomes 640.
            return new SoGouSearchKindModel { cwidth = (int)widthNumericUpDown.Value, cheight = (int)heightNumericUpDown.Value };
        }

        private void NumericUpDown_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter accepts the dialog the same way Save does, but only while the save button is
            // enabled.
            if (e.Key == Key.Return && saveButton.IsEnabled)
            {
                DialogResult = true;
                this.Close();
            }
        }
    }
}
