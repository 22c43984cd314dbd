/*
 * Draws a section header with a title, an icon geometry and optional refresh and "more" buttons,
 * both collapsed by default. Clicks on either button are turned into bubbling routed events so an
 * enclosing page can react without naming the buttons. A refresh click also plays a rotation
 * storyboard.
 */
namespace SearchPictureTool_WPF.View.Control
{
    using HandyControl.Data;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using Control = SearchPictureTool_WPF.View.Control;
    using TextBox = HandyControl.Controls.TextBox;
    /// <summary>
    /// MainPageItemHeaderUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class MainPageItemHeaderUserControl : UserControl
    {

        /// <summary>
        /// 定义了该控件的身份标识，即一个路由事件，注意RoutedEvent的IDE智能代码提示并不会自动生成这个
        /// </summary>
        public static readonly RoutedEvent refreshButtonClickEvent =
            EventManager.RegisterRoutedEvent("UC_RefreshButton_Click", RoutingStrategy.Bubble,
                                             typeof(RoutedEventHandler), typeof(MainPageItemHeaderUserControl));

        /// <summary>
        /// Bubbles like the refresh event, so one ancestor can handle both.
        /// </summary>
        public static readonly RoutedEvent moreButtonClickEvent =
            EventManager.RegisterRoutedEvent("UC_MoreButton_Click", RoutingStrategy.Bubble,
                                             typeof(RoutedEventHandler), typeof(MainPageItemHeaderUserControl));


        /// <summary>
        /// 绑定属性
        /// </summary>
        public static readonly DependencyProperty RefreshButtonVisibilityProperty
            = DependencyProperty.Register("RefreshButtonVisibility", typeof(Visibility), typeof(MainPageItemHeaderUserControl), new PropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// Defaults to Collapsed, so the refresh button takes no space until a caller sets Visible.
        /// </summary>
        public Visibility RefreshButtonVisibility
        {
            get { return (Visibility)GetValue(RefreshButtonVisibilityProperty); }
            set { SetValue(RefreshButtonVisibilityProperty, value); }
        }
        public static readonly DependencyProperty MoreButtonVisibilityProperty
            = DependencyProperty.Register("MoreButtonVisibility", typeof(Visibility), typeof(MainPageItemHeaderUserControl), new PropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// Also collapsed by default, independent of the refresh button.
        /// </summary>
        public Visibility MoreButtonVisibility
        {
            get { return (Visibility)GetValue(MoreButtonVisibilityProperty); }
            set { SetValue(MoreButtonVisibilityProperty, value); }
        }

        public static readonly DependencyProperty HeaderTextProperty
            = DependencyProperty.Register("HeaderText", typeof(string), typeof(MainPageItemHeaderUserControl), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Defaults to an empty string, so the header shows no text until set.
        /// </summary>
        public string HeaderText
        {
            get { return (string)GetValue(HeaderTextProperty); }
            set { SetValue(HeaderTextProperty, value); }
        }

        public static readonly DependencyProperty IconDataProperty
            = DependencyProperty.Register("IconData", typeof(Geometry), typeof(MainPageItemHeaderUserControl));

        /// <summary>
        /// Registered without a default, so it is null and no icon shape is drawn until a caller
        /// sets it.
        /// </summary>
        public Geometry IconData
        {
            get { return (Geometry)GetValue(IconDataProperty); }
            set { SetValue(IconDataProperty, value); }
        }
        /// <summary>
        /// These wrappers let XAML attach handlers by event name.
        /// </summary>
        public event RoutedEventHandler UC_RefreshButton_Click
        {
            add { this.AddHandler(refreshButtonClickEvent, value); }
            remove { this.RemoveHandler(refreshButtonClickEvent, value); }
        }

        public event RoutedEventHandler UC_MoreButton_Click
        {
            add { this.AddHandler(moreButtonClickEvent, value); }
            remove { this.RemoveHandler(moreButtonClickEvent, value); }
        }

        public MainPageItemHeaderUserControl()
        {
            InitializeComponent();
            // FindResource searches this control's resources and then its ancestors' resources,
            // and throws if the key is not found. The field is assigned here, before any click can
            // use it.
            refreshButtonRotateStoryboard = (Storyboard)this.FindResource("RefreshButtonRotateStoryboard");
        }
        Storyboard refreshButtonRotateStoryboard;
        private void refreshButton_Click(object sender, RoutedEventArgs e)
        {
            // The animation starts before the event is raised. Starting the same storyboard again
            // restarts it, so repeated clicks restart the rotation.
            refreshButtonRotateStoryboard.Begin();
            RoutedEventArgs args = new RoutedEventArgs(refreshButtonClickEvent, sender);//传入路由事件的ID，控件发起人
            RaiseEvent(args);//激发路由事件
        }
        private void moreButton_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs args = new RoutedEventArgs(moreButtonClickEvent, sender);//传入路由事件的ID，控件发起人
            RaiseEvent(args);//激发路由事件
        }
    }
}
