/*
 * Runs a small floating desktop widget that shows one of four preloaded images for each state:
 * idle PNG, hover GIF, dragging GIF and released GIF. Dragging the grid moves the window sideways
 * and stretches the image downward along a divider. A pull of at least 60 px sets a flag, and on
 * release that flag triggers DesktopWallpaperUtil to set a random wallpaper. The window closes
 * when a WallpaperBallEvent with isOn false arrives on the event bus. It is also kept in the
 * Normal state, hidden from Alt+Tab and attached to the desktop once loaded.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using EventBus;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Util;
using WpfAnimatedGif;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// WallpaperBallWidget_V2.xaml 的交互逻辑
    /// </summary>
    public partial class WallpaperBallWidget_V2 : Window
    {
        private SimpleEventBus eventBus = SimpleEventBus.GetDefaultEventBus();
        private BitmapImage Widget = new BitmapImage();
        private BitmapImage Widget_xt = new BitmapImage();
        private BitmapImage Widget_az = new BitmapImage();
        private BitmapImage Widget_sk = new BitmapImage();
        public WallpaperBallWidget_V2()
        {
            //订阅事件
            eventBus.Register(this);
            InitializeComponent();
            // Places the window at four fifths of the work-area width, so a 1920 px work area
            // gives Left = 1536.
            Left = SystemParameters.WorkArea.Width / 5 * 4;

            // Each image is decoded once here and then reused every time the animated source is
            // swapped.
            Widget.BeginInit();
            Widget.UriSource = new Uri("pack://application:,,,/Assets/WallpaperWidget/Widget.png");
            Widget.EndInit();

            Widget_xt.BeginInit();
            Widget_xt.UriSource = new Uri("pack://application:,,,/Assets/WallpaperWidget/Widget_xt.gif");
            Widget_xt.EndInit();

            Widget_az.BeginInit();
            Widget_az.UriSource = new Uri("pack://application:,,,/Assets/WallpaperWidget/Widget_az.gif");
            Widget_az.EndInit();

            Widget_sk.BeginInit();
            Widget_sk.UriSource = new Uri("pack://application:,,,/Assets/WallpaperWidget/Widget_sk.gif");
            Widget_sk.EndInit();
        }

        [EventSubscriber]
        public void HandleEvent(WallpaperBallEvent wallpaperBallEvent)
        {
            if (!wallpaperBallEvent.isOn)
                Utils.RunOnUIThread(Dispatcher, () =>
                {
                    Close();
                });
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
        }

        protected override void OnDeactivated(EventArgs e)
        {
            //激活状态切换
            if (WindowState != WindowState.Normal)
                WindowState = WindowState.Normal;
            base.OnDeactivated(e);
        }

        #region MouseDown、MouseMove、MouseUp拖动壁纸挂件

        private bool _isMouseDown;
        /// <summary>
        /// Pointer position at press, in window coordinates; each move event measures its offset
        /// from this point.
        /// </summary>
        private Point _mouseDownPosition;
        /// <summary>
        /// Grid translation at press; the release handler moves the grid and image back to it.
        /// </summary>
        private Point _mouseDownControlPosition;

        private void grid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var grid = sender as Grid;
            _isMouseDown = true;
            _mouseDownPosition = e.GetPosition(this);
            var transform = grid.RenderTransform as TranslateTransform;
            if (transform == null)
            {
                transform = new TranslateTransform();
                grid.RenderTransform = transform;
            }

            var transform_Image = image.RenderTransform as TranslateTransform;
            if (transform_Image == null)
            {
                transform_Image = new TranslateTransform();
                image.RenderTransform = transform_Image;
            }

            _mouseDownControlPosition = new Point(transform.X, transform.Y);
            // Capturing the mouse keeps move and up events coming to the grid even after the
            // pointer leaves it.
            grid.CaptureMouse();
        }
        /// <summary>
        /// Set during a drag once the pull reaches 60 px, then read and reset on release.
        /// </summary>
        private bool isChangeWallpaper = false;
        private void grid_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (_isMouseDown)
            {
                ImageBehavior.SetAnimatedSource(image, Widget_az);
                //设置不透明度
                this.Opacity = 1;

                var grid = sender as Grid;
                var pos = e.GetPosition(this);
                var diff = pos - _mouseDownPosition;
                var transform = grid.RenderTransform as TranslateTransform;
                if (transform == null)
                {
                    transform = new TranslateTransform();
                    grid.RenderTransform = transform;
                }
                var transform_Image = image.RenderTransform as TranslateTransform;
                if (transform_Image == null)
                {
                    transform_Image = new TranslateTransform();
                    image.RenderTransform = transform_Image;
                }

                transform.X = _mouseDownControlPosition.X + diff.X;
                transform.Y = _mouseDownControlPosition.Y + diff.Y;

                //窗口左右移动
                Left += diff.X;

                // Vertical pull is damped in bands (with a press translation of 0): below 40 px
                // the image follows 1:1, clamped at 0; from 40 to 60 px it moves at half rate
                // (diff 50 gives 45); from 60 to 80 px it moves at quarter rate (diff 70 gives
                // 52.5); beyond that it is fixed at 55. Each band joins the next, giving 40 at 40,
                // 50 at 60 and 55 at 80.
                if (diff.Y < 40)
                {
                    transform_Image.Y = (_mouseDownControlPosition.Y + diff.Y) >= 0 ? (_mouseDownControlPosition.Y + diff.Y) : 0;
                }
                else if (diff.Y < 60)
                {
                    transform_Image.Y = 40 + _mouseDownControlPosition.Y + (diff.Y - 40) / 2;
                }
                else if(diff.Y < 80)
                {
                    transform_Image.Y = 50 + _mouseDownControlPosition.Y + (diff.Y - 60) / 4;
                    isChangeWallpaper = true;
                }
                else
                {
                    transform_Image.Y = 55;
                    isChangeWallpaper = true;
                }
                // The divider grows with the image offset plus 30, never less than 30; for
                // example, an offset of 45 gives a height of 75.
                divider.Height = (transform_Image.Y + 30) >= 0 ? (transform_Image.Y + 30) : 30;
            }
        }

        private async void grid_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var grid = sender as Grid;
                _isMouseDown = false;
                grid.ReleaseMouseCapture();

                ImageBehavior.SetAnimatedSource(image, Widget_sk);

                var transform = grid.RenderTransform as TranslateTransform;
                // Assumes the press handler already created both TranslateTransforms, and snaps
                // both back to their press positions.
                transform.X = _mouseDownControlPosition.X;
                transform.Y = _mouseDownControlPosition.Y;

                var transform_Image = image.RenderTransform as TranslateTransform;
                transform_Image.Y = _mouseDownControlPosition.Y;
                // 30 is the resting height, and Grid_MouseLeave relies on it to tell that no drag
                // is in progress.
                divider.Height = 30;

                if (isChangeWallpaper)
                {
                    // The flag is cleared before the await, so a later release does not trigger
                    // the change again.
                    isChangeWallpaper = false;
                    await DesktopWallpaperUtil.CheckAndSetRandomDesktopWallpaper();
                }

                // Keeps the released animation showing for about one second before returning to
                // the idle image at 0.8 opacity.
                await Task.Delay(1000);
                this.Opacity = 0.8;
                ImageBehavior.SetAnimatedSource(image, Widget);
            }
            catch (Exception ex)
            {

            }
        }
        #endregion

        private void window_StateChanged(object sender, EventArgs e)
        {
            // Forces any minimize or maximize straight back to Normal.
            if (WindowState != WindowState.Normal)
                WindowState = WindowState.Normal;
        }

        private void grid_MouseEnter(object sender, MouseEventArgs e)
        {
            this.Opacity = 1;
            ImageBehavior.SetAnimatedSource(image, Widget_xt);
        }

        private void Grid_MouseLeave(object sender, MouseEventArgs e)
        {
            // Reverts to the idle look only when the divider is at rest, so leaving the grid
            // mid-drag keeps the drag image.
            if (divider.Height == 30)
            {
                this.Opacity = 0.8;
                ImageBehavior.SetAnimatedSource(image, Widget);
            }
        }

        private void window_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on Loaded because the native window handle, which these helpers take through
            // WindowInteropHelper, exists by then.
            Win32WindowHelper.HideAltTab(new WindowInteropHelper(this));
            Win32WindowHelper.SetAsDesktopChild(new WindowInteropHelper(this));
        }
    }
}
