/*
 * Shows a click-through guide: each click on the image moves to the next picture in
 * GuideImage.guideImageList. A click on the last picture raises the bubbling UC_CloseGuide event
 * and stores GuideVersion in SettingHelper.ShowedGuideVersion, recording that this guide version
 * has been shown.
 */
namespace SearchPictureTool_WPF.View.Control
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// GuideUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class GuideUserControl : UserControl
    {
        //定义了该控件的身份标识，即一个路由事件，注意RoutedEvent的IDE智能代码提示并不会自动生成这个
        public static readonly RoutedEvent closeGuideEvent =
            EventManager.RegisterRoutedEvent("UC_CloseGuide", RoutingStrategy.Bubble,
                                             typeof(RoutedEventHandler), typeof(GuideUserControl));

        public event RoutedEventHandler UC_CloseGuide
        {
            add { this.AddHandler(closeGuideEvent, value); }
            remove { this.RemoveHandler(closeGuideEvent, value); }
        }

        int index = 0;
        public GuideUserControl()
        {
            InitializeComponent();
            // Assumes the guide list has at least one image, since the first one is shown
            // immediately.
            image.Source = SearchPictureTool_WPF.Resource.GuideImage.guideImageList[index];
        }

        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // With 3 images, the first two clicks move from index 0 to 1 to 2, and the third click
            // raises the close event. Because index then stays at the last image, each further
            // click raises the event and writes the setting again.
            if (index < SearchPictureTool_WPF.Resource.GuideImage.guideImageList.Count - 1)
            {
                index++;
                image.Source = SearchPictureTool_WPF.Resource.GuideImage.guideImageList[index];
            }
            else
            {
                RoutedEventArgs args = new RoutedEventArgs(closeGuideEvent, sender);//传入路由事件的ID，控件发起人
                RaiseEvent(args);//激发路由事件
                //修改设置文件设置需要显示的版本
                SearchPictureTool_WPF.Util.SettingHelper.ShowedGuideVersion = SearchPictureTool_WPF.Resource.GuideImage.GuideVersion;
            }
        }
    }
}
