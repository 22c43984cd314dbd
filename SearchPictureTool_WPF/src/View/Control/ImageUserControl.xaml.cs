using System.Windows.Controls;

namespace SearchPictureTool_WPF.View.Control
{
    /// <summary>
    /// ImageUserControl.xaml 的交互逻辑
    /// 首页列表项的图片，显示所绑定的CarouselImageViewModel的ImageUrl；
    /// Tag存放该项所在列表的序号，缩放动画作用在它的RenderTransform上
    /// </summary>
    public partial class ImageUserControl : UserControl
    {
        public ImageUserControl()
        {
            InitializeComponent();
        }
    }
}
