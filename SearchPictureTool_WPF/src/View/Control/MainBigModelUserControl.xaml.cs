/*
 * A clickable tile that shows a DrawingImage title over a background image given as a string. A
 * click on its Button or a left-button release on its Border raises the bubbling UC_Model_Click
 * routed event, with the clicked element as source. When the pointer enters or leaves a Grid, a
 * scale storyboard from the control's resources is played on that Grid's first child Border. Both
 * storyboards are fetched once in the constructor and reused on every hover.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace SearchPictureTool_WPF.View.Control 
{
    public partial class MainBigModelUserControl : UserControl
    {
        /// <summary>
        /// Cached after InitializeComponent so each hover reuses the same Storyboard objects
        /// instead of looking them up again.
        /// </summary>
        Storyboard onMouseEnterImageScaleStoryboard;
        Storyboard onMouseLeaveImageScaleStoryboard;

        public static readonly DependencyProperty TitleDataProperty =
         DependencyProperty.Register("TitleData", typeof(System.Windows.Media.DrawingImage), typeof(MainBigModelUserControl));

        public static readonly DependencyProperty BackgroundImageProperty =
            DependencyProperty.Register("BackgroundImage",
                typeof(string), typeof(MainBigModelUserControl));

        public System.Windows.Media.DrawingImage TitleData
        {
            get { return (System.Windows.Media.DrawingImage)this.GetValue(TitleDataProperty); }
            set
            {
                this.SetValue(TitleDataProperty, value);
            }
        }

        public static readonly RoutedEvent modelClickEvent =
            EventManager.RegisterRoutedEvent("UC_Model_Click", RoutingStrategy.Bubble, typeof(RoutedEventHandler),
                typeof(MainPageItemHeaderUserControl));
        public event RoutedEventHandler UC_Model_Click
        {
            add
            {
                this.AddHandler(modelClickEvent, value);
            }
            remove
            {
                this.RemoveHandler(modelClickEvent, value);
            }
        }
        public string BackgroundImage
        {
            get { return (string)this.GetValue(BackgroundImageProperty); }
            set
            {
                this.SetValue(BackgroundImageProperty, value);
            }
        }
        public MainBigModelUserControl()
        {
            InitializeComponent();
            // Must run after InitializeComponent, because the resources are declared in the XAML.
            // FindResource throws if either key is missing.
            onMouseEnterImageScaleStoryboard = (Storyboard)userControl.FindResource("OnMouseEnterImageScaleStoryboard");
            onMouseLeaveImageScaleStoryboard = (Storyboard)userControl.FindResource("OnMouseLeaveImageScaleStoryboard");

        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs args = new RoutedEventArgs(MainBigModelUserControl.modelClickEvent, sender);
            this.RaiseEvent(args);
        }
        /// <summary>
        /// Gives the Border the same result as the Button, so clicking anywhere on the tile raises
        /// UC_Model_Click.
        /// </summary>
        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            RoutedEventArgs args = new RoutedEventArgs(MainBigModelUserControl.modelClickEvent, sender);
            this.RaiseEvent(args);
        }

        private void Grid_MouseEnter(object sender, MouseEventArgs e)
        {
            // The hovered Grid's first child must be a Border. Begin uses it as the storyboard's
            // containing object, so the animation acts on that Border and the names inside it.
            var border = (sender as Grid).Children[0] as Border;
            onMouseEnterImageScaleStoryboard.Begin(border);
        }

        private void Grid_MouseLeave(object sender, MouseEventArgs e)
        {
            // The leave storyboard is started on the same Border, which takes it back from the
            // enter animation.
            var border = (sender as Grid).Children[0] as Border;
            onMouseLeaveImageScaleStoryboard.Begin(border);
        }
    }
}
