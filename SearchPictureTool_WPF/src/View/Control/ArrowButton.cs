namespace SearchPictureTool_WPF.View.Control
{
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Media;
    using System.Windows.Shapes;

    /// <summary>
    /// 带箭头Path的按钮（播放/暂停等），箭头颜色随按钮的Foreground
    /// </summary>
    public class ArrowButton : Button
    {
        public ArrowButton()
        {
            // A right-pointing triangle 10 wide and 12 tall, with a margin of 4 on each side.
            Path arrow = new Path { Data = Geometry.Parse("M0,0 L10,6 L0,12 Z"), Margin = new System.Windows.Thickness(4) };
            arrow.SetBinding(Shape.FillProperty, new Binding("Foreground") { Source = this });
            Content = arrow;
        }
    }
}
