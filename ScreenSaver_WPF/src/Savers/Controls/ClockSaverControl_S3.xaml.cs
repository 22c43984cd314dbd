/*
 * Code-behind for the third clock layout. ViewModel wraps DataContext like the other layouts and
 * returns null for a context that is not a ClockViewModel. ViewboxMaxHeight reads and writes the
 * MaxHeight of the named viewbox element, which caps how tall the scaled time and date can grow.
 */
using ScreenSaver_WPF.ViewModel;
using System.Windows.Controls;

namespace ScreenSaver_WPF.Savers.Controls
{
    /// <summary>
    /// 时钟样式三：时间、星期日期随宽度放大（高度不超过 ViewboxMaxHeight），名言在下
    /// </summary>
    public partial class ClockSaverControl_S3 : UserControl
    {
        public ClockSaverControl_S3()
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

        /// <summary>
        /// 时间、日期部分的最大高度
        /// </summary>
        public double ViewboxMaxHeight
        {
            get => viewbox.MaxHeight;
            set => viewbox.MaxHeight = value;
        }
    }
}
