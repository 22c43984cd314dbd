/*
 * Code-behind for the second clock layout. ViewModel wraps DataContext, so the layout's bindings
 * see whatever ClockViewModel is assigned, and reading it returns null for any other context.
 */
using ScreenSaver_WPF.ViewModel;
using System.Windows.Controls;

namespace ScreenSaver_WPF.Savers.Controls
{
    /// <summary>
    /// 时钟样式二：时间在左，星期、日期在右，名言在下
    /// </summary>
    public partial class ClockSaverControl_S2 : UserControl
    {
        public ClockSaverControl_S2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 时钟的ViewModel
        /// </summary>
        public ClockViewModel ViewModel
        {
            get => DataContext as ClockViewModel;
            set => DataContext = value;
        }
    }
}
