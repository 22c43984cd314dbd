/*
 * Code-behind for a countdown dialog whose DataContext is a CountdownItemViewModel. The
 * constructor registers the window with the default event bus, so the two HandleEvent overloads
 * react to activation and deactivation events by toggling Topmost on the UI thread. The two colour
 * lists turn the picked ThemeViewModel into a colour string on the view model. A horizontal scroll
 * viewer turns mouse-wheel motion into left or right steps.
 */
using EventBus;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.ViewModel;
using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using SearchPictureTool_WPF.Util;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// CountdownAddDialog.xaml 的交互逻辑
    /// </summary>
    public partial class CountdownAddDialog : BaseWindow
    {
        private SimpleEventBus eventBus = SimpleEventBus.GetDefaultEventBus();
        public CountdownAddDialog()
        {
            InitializeComponent();
            // Registration happens after InitializeComponent, so the named controls already exist
            // when an event handler runs.
            eventBus.Register(this);
            Init();
        }

        private void Init()
        {
        }

        [EventSubscriber]
        public void HandleEvent(OnActivatedEvent onActivatedEvent)
        {
            Utils.RunOnUIThread(this.Dispatcher, async () =>
            {
                this.Topmost = true;

                // Topmost is set and then cleared one millisecond later, which raises the window
                // above others without leaving it pinned on top.
                await Task.Delay(1);

                this.Topmost = false;
            });
        }

        [EventSubscriber]
        public void HandleEvent(OnDeactivatedEvent onDeactivatedEvent)
        {
            Utils.RunOnUIThread(this.Dispatcher, async () =>
            {
                this.Topmost = false;
            });
        }

        private void HorizontalScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scrollViewer = sender as ScrollViewer;
            // A positive Delta (wheel pushed away) steps left; a negative or zero Delta steps
            // right.
            if (e.Delta > 0)
            {
                scrollViewer.LineLeft();
            }
            else
            {
                scrollViewer.LineRight();
            }
        }

        /// <summary>
        /// The colour lists hold brushes while the countdown keeps colour strings, so the picked
        /// brush is written as its string ("#AARRGGBB").
        /// </summary>
        private void fontColorListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((sender as ListView).SelectedItem is ThemeViewModel theme && theme.color != null)
            {
                (DataContext as CountdownItemViewModel).FontColor = theme.color.ToString();
            }
        }

        /// <summary>
        /// The first background entry is the transparent one and has no brush.
        /// </summary>
        private void backgroundColorListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // When the transparent entry or an entry without a brush is picked, the colour is
            // stored as "#00000000", which is fully transparent black.
            if ((sender as ListView).SelectedItem is ThemeViewModel theme)
            {
                (DataContext as CountdownItemViewModel).BackgroundColor = theme.isTransparent || theme.color == null ? "#00000000" : theme.color.ToString();
            }
        }
    }
}
