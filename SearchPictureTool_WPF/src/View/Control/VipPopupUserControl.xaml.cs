using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using SearchPictureTool_WPF.Util;

namespace SearchPictureTool_WPF.View.Control
{
    /// <summary>
    /// 充值弹出窗内容
    /// </summary>
    public partial class VipPopupUserControl : System.Windows.Controls.UserControl
    {
        #region 充值弹出用户控件的 背景是否可见

        public Visibility BackgroudVisibility
        {
            get { return (Visibility)GetValue(BackgroudVisibilityProperty); }
            set { SetValue(BackgroudVisibilityProperty, value); }
        }

        public static readonly DependencyProperty BackgroudVisibilityProperty =
            DependencyProperty.Register("BackgroudVisibility", typeof(Visibility), typeof(VipPopupUserControl), new PropertyMetadata(Visibility.Visible));

        #endregion

        #region 路由事件-点击“我知道了”按钮
        public static readonly RoutedEvent uc_iKnowButton_Click =
             EventManager.RegisterRoutedEvent(
                                 "UC_IKnowButton_Click",
                                 RoutingStrategy.Bubble,
                                 typeof(RoutedEventHandler), typeof(VipPopupUserControl));

        //点击“我知道了”按钮时，触发下面的事件
        public event RoutedEventHandler UC_IKnowButton_Click
        {
            add { AddHandler(uc_iKnowButton_Click, value); }
            remove { RemoveHandler(uc_iKnowButton_Click, value); }
        }
        #endregion



        #region 手机下载按钮动画
        /// <summary>
        /// 按钮动画
        /// </summary>
        Storyboard onMouseEnterImageScaleStoryboard;
        Storyboard onMouseLeaveImageScaleStoryboard;

        #endregion



        public VipPopupUserControl()
        {
            InitializeComponent();
            // Both storyboards are looked up once, after InitializeComponent has loaded the XAML
            // resources; FindResource throws if a key is missing, so these keys must match the
            // XAML.
            onMouseEnterImageScaleStoryboard = (Storyboard)userControl.FindResource("OnMouseEnterImageScaleStoryboard");
            onMouseLeaveImageScaleStoryboard = (Storyboard)userControl.FindResource("OnMouseLeaveImageScaleStoryboard");
        }



        #region 鼠标事件

        /// <summary>
        /// 鼠标悬停事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MobileButton_MouseEnter(object sender, MouseEventArgs e)
        {
            // The chained assignment opens the popup and records the hover in one step, so a
            // pending MouseLeave delay sees true and leaves the popup open.
            isMouseEnter = mobileDownloadPopup.IsOpen = true;

            onMouseEnterImageScaleStoryboard.Begin();

        }
        private bool isMouseEnter;
        /// <summary>
        /// 鼠标离开事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void MobileButton_MouseLeave(object sender, MouseEventArgs e)
        {

            onMouseLeaveImageScaleStoryboard.Begin();

            // Example: the pointer leaves at 0 s and re-enters at 0.5 s, which sets the flag true,
            // so the check at 1 s skips closing; if it leaves again at 0.8 s, the flag is false
            // and the check from the first leave closes the popup at 1 s.
            isMouseEnter = false;//先设为false

            //延迟1秒后尝试隐藏提示框
            await Task.Delay(1000);
            // The continuation after await resumes on the UI thread, so setting IsOpen here runs
            // on the dispatcher.
            if (!isMouseEnter)//判断是不是重新进入了
            {
                mobileDownloadPopup.IsOpen = false;
            }
        }

        /// <summary>
        /// 是我知道的按钮点击触发的路由事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void iKnowButton_Click(object sender, RoutedEventArgs e)
        {

            //是我知道的按钮点击触发的路由事件
            RoutedEventArgs args = new RoutedEventArgs(uc_iKnowButton_Click, sender);
            //调用RaiseEvent激活这个事件
            RaiseEvent(args);
        }
        #endregion
    }
}
