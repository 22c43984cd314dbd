/*
 * A movable dialog that registers on the default event bus. It briefly goes topmost when activated
 * and drops topmost when deactivated, the same way the update dialog does.
 */
using EventBus;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ToolLibrary.Util;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// DownloadLocationDialog.xaml 的交互逻辑
    /// </summary>
    public partial class DownloadLocationDialog : Window
    {
        /// <summary>
        /// Not set by the constructor, so it stays null unless assigned elsewhere; the close
        /// handler allows for that.
        /// </summary>
        private CheckUpdateViewModel checkUpdateViewModel;
        private SimpleEventBus eventBus = SimpleEventBus.GetDefaultEventBus();

        public DownloadLocationDialog()
        {
            InitializeComponent();
            eventBus.Register(this);
        }

        [EventSubscriber]
        public void HandleEvent(OnActivatedEvent onActivatedEvent)
        {
            // Toggling Topmost brings the window forward once without keeping it above other
            // windows.
            Utils.RunOnUIThread(Dispatcher, async () =>
            {
                Topmost = true;
                //避免Topmost生效时间过短使界面还是弹不出来
                await System.Threading.Tasks.Task.Delay(1);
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

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // With a forced update model the app shuts down. Otherwise DialogResult false closes
            // the dialog, which requires it to have been opened with ShowDialog.
            if (checkUpdateViewModel != null && checkUpdateViewModel.forced)
            {
                Application.Current.Shutdown();
                return;
            }
            DialogResult = false;
            Close();
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                //调用其DragMove()方法，实现拖拽（前题是必须捕获鼠标左键按下）
                this.DragMove();
                // Leaving Handled false lets the mouse-down keep routing after the drag.
                e.Handled = false;
            }
        }

    }
}
