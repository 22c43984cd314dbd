/*
 * A back button control that routes each press one of two ways, depending on IsFrameBack. When
 * IsFrameBack is true, which is the default, a button click or an Escape key-up calls Back. Back
 * posts a ReturnEvent on the shared default event bus, so a listener elsewhere performs the
 * navigation. When IsFrameBack is false, the click is re-raised as the bubbling
 * UC_BackButton_Click routed event for the parent to handle, and Escape does nothing. The control
 * registers itself with the event bus when it is constructed.
 */
using EventBus;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Util;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SearchPictureTool_WPF.View.Control
{
    /// <summary>
    /// BackButtonUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class BackButtonUserControl : UserControl
    {
        /// <summary>
        /// Defaults to true, so unless a page sets this to false, clicks go to the event bus and
        /// UC_BackButton_Click is never raised.
        /// </summary>
        public static readonly DependencyProperty IsFrameBackProperty =
            DependencyProperty.Register("IsFrameBack", typeof(bool),
                typeof(BackButtonUserControl), new PropertyMetadata(true));

        public static readonly RoutedEvent uc_BackButton_Click =
            EventManager.RegisterRoutedEvent("UC_BackButton_Click", RoutingStrategy.Bubble, typeof(RoutedEventHandler),
                typeof(BackButtonUserControl));

        /// <summary>
        /// The default is computed once, when the type is initialised, by looking up the resource
        /// color and turning it into its string form; every instance shares that string until it
        /// sets its own.
        /// </summary>
        public static readonly DependencyProperty BackForegroundProperty =
            DependencyProperty.Register("BackForeground", typeof(string),
                typeof(BackButtonUserControl), new PropertyMetadata(Utils.FindColorInResource("normal_text_foreground_7").ToString()));

        public bool IsFrameBack
        {
            get { return (bool)this.GetValue(IsFrameBackProperty); }
            set
            {
                this.SetValue(IsFrameBackProperty, value);
            }
        }
        public string BackForeground
        {
            get { return (string)this.GetValue(BackForegroundProperty); }
            set
            {
                this.SetValue(BackForegroundProperty, value);
            }
        }
        /// <summary>
        /// Handlers attached here run only when IsFrameBack is false, because backButton_Click
        /// returns early otherwise.
        /// </summary>
        public event RoutedEventHandler UC_BackButton_Click
        {
            add
            {
                this.AddHandler(uc_BackButton_Click, value);
            }
            remove
            {
                this.RemoveHandler(uc_BackButton_Click, value);
            }
        }

        private readonly SimpleEventBus eventBus = SimpleEventBus.GetDefaultEventBus();
        public BackButtonUserControl()
        {
            eventBus.Register(this);
            InitializeComponent();
        }

        private void backButton_Click(object sender, RoutedEventArgs e)
        {
            if (IsFrameBack)
            {
                Back();
                return;
            }
            // The inner button that was clicked is passed as the event source, not this control.
            RoutedEventArgs args = new RoutedEventArgs(BackButtonUserControl.uc_BackButton_Click, sender);
            this.RaiseEvent(args);
        }

        /// <summary>
        /// Back checks IsFrameBack again, so an outside caller gets no effect when the flag is
        /// false.
        /// </summary>
        public void Back()
        {
            if (IsFrameBack)
            {
                eventBus.Post(new ReturnEvent());
            }
        }

        /// <summary>
        /// KeyUp reaches this handler only while keyboard focus is inside the control.
        /// </summary>
        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (IsFrameBack)
                {
                    Back();
                }
            }
        }
    }
}
