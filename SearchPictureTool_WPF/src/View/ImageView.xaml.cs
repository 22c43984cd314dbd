/*
 * Shows one search result's picture in its own window, sizing the window from the result's photo
 * dimensions when they are known. Wheel events feed DowheelZoom, which changes a single shared
 * ScaleTransform in steps and shows a percentage toast that hides itself about three seconds after
 * the last zoom. Left-button down records a start point that MouseMove then uses to pan by
 * shifting the same transform's centre. Esc, the close button and dragging the border handle
 * closing and moving the window.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using SearchPictureTool_WPF.ViewModel;
using SearchPictureTool_WPF.Converter;
using Window = System.Windows.Window;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// ImageView.xaml 的交互逻辑
    /// </summary>
    public partial class ImageViewDialog : Window
    {
        public ImageViewDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs the parameterless constructor first so the XAML elements exist before Init binds to
        /// them.
        /// </summary>
        public ImageViewDialog(SearchResultListViewModel searchItem)
            : this()
        {
            this.searchItem = searchItem;
            this.Init();
        }


        /// <summary>
        /// One transform instance is shared by zooming and panning, so panning keeps the current
        /// zoom and zooming keeps the pan centre until it is reset.
        /// </summary>
        private ScaleTransform st = new ScaleTransform();
        /// <summary>
        /// Window-relative mouse position from the previous pan step; it is set on left-button down
        /// and then after each MouseMove.
        /// </summary>
        private System.Windows.Point mouseXY;
        private SearchResultListViewModel searchItem;

        //提示消息的关闭时间
        private DateTime closeToastTime = System.DateTime.Now;

        /// <summary>
        /// 初始化图片预览的资源
        /// </summary>
        private void Init()
        {


            // With the parameterless constructor searchItem stays null, so no data context or size
            // binding is set up.
            if (this.searchItem != null)
            {
                // Makes the relative paths "photo_width" and "photo_height" below resolve against
                // the search result.
                this.window.DataContext = this.searchItem;

                //如果插图图片属性有带值，就绑定
                if (this.searchItem.photo_width != 0)
                {
                    // Both bindings depend on photo_width only; a zero width leaves the window at
                    // its XAML size even if a height is present.
                    this.window.SetBinding(Window.WidthProperty, new Binding("photo_width")
                    {
                        Converter = new ImgWindowWidthConverter()
                    });

                    this.window.SetBinding(Window.HeightProperty, new Binding("photo_height")
                    {
                        Converter = new ImgWindowHeightConverter()
                    });
                }
            }
        }

        /// <summary>
        /// 处理滚轮放大缩小
        /// </summary>
        /// <param name="point">滑轮的xy轴坐标</param>
        /// <param name="delta">放大缩小的比例</param>
        private async void DowheelZoom(System.Windows.Point point, double delta)
        {
            //放大和缩小的范围 只允许12.5%~10倍的范围

            //缩小的条件：当前放大倍率必须大于0.125
            //缩小的等级条件：当前放大倍率如果小于等于0.125，放大倍率大于1倍 放大的条件
            if (st.ScaleX > 0.125 || (st.ScaleX <= 0.125 && delta > 1))
            {
                //放大的条件：当前倍率必须小于10倍
                //放大的条件：当前放大倍率如果大于等于10倍，放大操作 缩小的条件
                if (st.ScaleX < 10 || (st.ScaleX >= 10 && delta < 1))
                {
                    //放大/缩小 倍率 减/缩小依次：0.1,0.25,0.5,1
                    double addScaleX;
                    // The checks above keep the scale between the limits. Zooming out is refused
                    // once ScaleX is 0.125 or less, and zooming in is refused once it is 10 or
                    // more. Because the check comes before the step, a step can still cross a
                    // limit once: from 0.2, zooming out reaches 0.1.
                    if (delta < 1)
                    {
                        //缩小
                        if (st.ScaleX <= 1)
                        {
                            // Zoom-out steps get smaller as the scale gets smaller. For example,
                            // at 1.5 one notch gives 1.25, and at 1 it gives 0.9.
                            addScaleX = -0.1;
                        }
                        else if (st.ScaleX <= 2)
                        {
                            addScaleX = -0.25;
                        }
                        else if (st.ScaleX <= 4)
                        {
                            addScaleX = -0.5;
                        }
                        else
                        {
                            addScaleX = -1;
                        }
                    }
                    else
                    {
                        //放大
                        if (st.ScaleX < 1)
                        {
                            // Zoom-in steps use strict comparisons, so a scale of exactly 1 moves
                            // up by 0.25 to 1.25 rather than by 0.1.
                            addScaleX = 0.1;
                        }
                        else if (st.ScaleX < 2)
                        {
                            addScaleX = 0.25;
                        }
                        else if (st.ScaleX < 4)
                        {
                            addScaleX = 0.5;
                        }
                        else
                        {
                            addScaleX = 1;
                        }
                    }

                    // Both axes change together, so the aspect ratio is kept.
                    st.ScaleX += addScaleX;
                    st.ScaleY += addScaleX;
                }
                else
                {
                    return;
                }
            }
            else
            {
                return;
            }

            // At or above 100% the zoom is anchored at the pointer. Below 100% the image shrinks
            // toward its own centre.
            if (st.ScaleX >= 1)
            {
                st.CenterX = point.X;
                st.CenterY = point.Y;
            }
            else
            {
                //如果小于1倍的时候进行重置中心点
                st.CenterX = this.imgImage.ActualWidth / 2;
                st.CenterY = this.imgImage.ActualHeight / 2;
            }


            // Assigns the same instance again so the image renders with the current scale and
            // centre.
            this.imgImage.RenderTransform = st;

            //显示提示

            this.toastTextBlock.Text = (100 * st.ScaleX).ToString() + "%";
            
            //记录当前结束时间 方便定时器取 如果关闭时间在当前时间之后，就视为放大缩小的操作，放弃执行关闭提示消息的操作
            closeToastTime = System.DateTime.Now + new TimeSpan(0, 0, 3);

            this.toastGrid.Visibility = Visibility.Visible;
            // Starts the fade-in only when the toast is fully hidden, so repeated wheel notches do
            // not restart it.
            if (this.toastGrid.Opacity == 0)
            {
                ((Storyboard)this.FindResource("ShowToastStoryboard")).Begin(this.toastGrid);
            }

            // Each zoom call waits independently. Only the call that finds the newest deadline
            // (now plus 3 seconds) already passed runs the hide, so a zoom made during the wait
            // keeps the toast visible.
            await Task.Delay(3000);
            if (closeToastTime < System.DateTime.Now)
            {
                ((Storyboard)this.FindResource("HideToastStoryboard")).Begin(this.toastGrid);
                // Waits 500 ms before collapsing, so the hide storyboard can play before the toast
                // is taken out of layout.
                await Task.Delay(500);
                this.toastGrid.Visibility = Visibility.Collapsed;
            }
            
        }

        /// <summary>
        /// 图片移动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgImage_MouseMove(object sender, MouseEventArgs e)
        {

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                System.Windows.Point currentPoint = e.GetPosition(this.window); //获取鼠标在窗口中的位置


                // Panning is ignored below 100% zoom.
                if (this.st.ScaleX >= 1)
                {
                    //当缩小的时候不允许移动

                    //乘2是为了让移动的更快
                    //除以当前放大倍数是为了倍数越大移动的更快
                    double movePosition = 2 / st.ScaleX;

                    // The centre moves against the mouse direction by twice the distance divided
                    // by the scale. For example, a 10-pixel drag at 2× shifts the centre by 10
                    // pixels.
                    st.CenterX = (st.CenterX + ((this.mouseXY.X - currentPoint.X) * movePosition));
                    st.CenterY = (st.CenterY + ((this.mouseXY.Y - currentPoint.Y) * movePosition));
                    //将当前鼠标位置修改为下一次计算的出发位置
                    this.mouseXY = currentPoint;
                    this.imgImage.RenderTransform = st;
                }
            }
        }

        /// <summary>
        /// Without this starting point, the first MouseMove would measure the drag from a stale
        /// position and the image would jump.
        /// </summary>
        private void imgImage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //记录初始化鼠标位置
            mouseXY = e.GetPosition(this.window);
        }

        /// <summary>
        /// 鼠标滚轮事件 处理放大缩小
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgImage_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            //放大缩小的倍数和方式，目前定义0.5和2倍放大或缩小


            //获取鼠标当前在图片上的位置
            System.Windows.Point currentMousePoint = e.GetPosition(this.imgImage);


            // Only the wheel direction is used. Any positive delta maps to a zoom-in flag of 2,
            // and anything else maps to 0.5.
            double delta = e.Delta > 0 ? 2 : 0.5;


            this.DowheelZoom(currentMousePoint, delta);
        }

        /// <summary>
        /// 显示用户控件error提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgImage_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
            // Reveals the error control in place of the picture when it cannot be loaded.
            this.imageFailedUserControl.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// 拖动border
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // DragMove is called only while the left button is still down. It moves the window
                // until the button is released.
                DragMove();
                e.Handled = false;
            }
        }

        /// <summary>
        /// 点击关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult is valid only for a window opened with ShowDialog. It also
            // closes that dialog on its own.
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// 窗体快捷键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            // Only Esc is handled. Other keys do nothing.
            if (e.Key == Key.Escape)
            {
                DialogResult = false;
                Close();
            }
        }
    }
}
