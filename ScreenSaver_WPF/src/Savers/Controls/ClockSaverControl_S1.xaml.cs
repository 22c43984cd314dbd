/*
 * Code-behind for the first clock layout. ViewModel is a typed view of DataContext: setting it
 * replaces the data context, and reading it gives null when the context is not a ClockViewModel.
 */
using ScreenSaver_WPF.ViewModel;
using System.Windows.Controls;

namespace ScreenSaver_WPF.Savers.Controls
{
    /// <summary>
    /// 时钟样式一：时间、日期星期、名言上下居中
    /// </summary>
    public partial class ClockSaverControl_S1 : UserControl
    {
        public ClockSaverControl_S1()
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
