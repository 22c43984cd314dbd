/*
 * Shows the desktop clock widget by placing one of three clock controls in a grid, all driven by
 * the shared desktop-clock view model. The constructor registers with the event bus, loads the
 * DesktopClock settings into the shared model and then builds the control. A style-change event
 * rebuilds the control on the UI thread.
 */
using EventBus;
using ScreenSaver_WPF.Savers.Controls;
using SearchPictureTool_WPF.Event;
using SearchPictureTool_WPF.Model.DataBaseModel;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using System.Windows.Controls;

namespace SearchPictureTool_WPF.View.DesktopWidget
{
    /// <summary>
    /// 桌面时钟小组件：按 DesktopClockClockStyleIndex 显示屏保的时钟控件，共用 Constants.desktopClockClockViewModel，
    /// 所以设置页改颜色、大小会直接反映出来；改样式时收到 UpdateDesktopWidgetClockStyleEvent 重新生成控件。
    /// </summary>
    public partial class ClockWidgetFrame : Page
    {
        private SimpleEventBus eventBus = SimpleEventBus.GetDefaultEventBus();

        /// <summary>
        /// 当前显示这个时钟的小组件记录
        /// </summary>
        public DBDesktopWidgetModel dBDesktopWidgetModel;

        public ClockWidgetFrame()
        {
            InitializeComponent();
            eventBus.Register(this);
            // Settings are loaded before the model is bound and the first control is built, so
            // both start from the saved values.
            Constants.desktopClockClockViewModel.ReadSetting("DesktopClock");
            this.DataContext = Constants.desktopClockClockViewModel;
            AddClockControl();
        }

        public void SetDBDesktopWidgetModel(DBDesktopWidgetModel dBDesktopWidgetModel)
        {
            this.dBDesktopWidgetModel = dBDesktopWidgetModel;
        }

        [EventSubscriber]
        public void HandleEvent(UpdateDesktopWidgetClockStyleEvent updateDesktopWidgetClockStyleEvent)
        {
            // Grid children may only be changed on the dispatcher's thread, so the rebuild is
            // marshalled there.
            Utils.RunOnUIThread(this.Dispatcher, AddClockControl);
        }

        /// <summary>
        /// 0 到 2 选择样式，其他值用 S1
        /// </summary>
        private void AddClockControl()
        {
            // Clearing first keeps exactly one clock control in the grid after each rebuild.
            grid.Children.Clear();
            switch (ScreenSaver_WPF.Util.SaversSettingHelper.DesktopClockClockStyleIndex)
            {
                case 1:
                    grid.Children.Add(new ClockSaverControl_S2 { ViewModel = Constants.desktopClockClockViewModel });
                    break;
                case 2:
                    grid.Children.Add(new ClockSaverControl_S3 { ViewModel = Constants.desktopClockClockViewModel });
                    break;
                default:
                    grid.Children.Add(new ClockSaverControl_S1 { ViewModel = Constants.desktopClockClockViewModel });
                    break;
            }
        }
    }
}
