namespace SearchPictureTool_WPF.View.Control
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// 圆角按钮，样式见 Themes/Generic.xaml
    /// </summary>
    public class RoundButton : Button
    {
        static RoundButton()
        {
            // Without this override the control would use Button's default style. With it, WPF
            // looks up a style keyed by the RoundButton type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RoundButton), new FrameworkPropertyMetadata(typeof(RoundButton)));
        }
    }
}
