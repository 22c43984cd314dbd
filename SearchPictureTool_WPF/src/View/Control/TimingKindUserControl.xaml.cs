using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace SearchPictureTool_WPF.View.Control
{
    /// <summary>
    /// TimingKindUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class TimingKindUserControl : UserControl
    {
        /// <summary>
        /// The metadata has no default value, so ItemsSource starts as null.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            "ItemsSource", typeof(IEnumerable), typeof(TimingKindUserControl), new PropertyMetadata());

        /// <summary>
        /// 选项列表（TimingKindListViewModel）
        /// </summary>
        public IEnumerable ItemsSource
        {
            set { SetValue(ItemsSourceProperty, value); }
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
        }

        public static readonly DependencyProperty ListSelectIndexProperty = DependencyProperty.Register(
            "ListSelectIndex", typeof(int), typeof(TimingKindUserControl), new PropertyMetadata(-1));

        /// <summary>
        /// 选中项，-1 表示没有选中
        /// </summary>
        public int ListSelectIndex
        {
            set { SetValue(ListSelectIndexProperty, value); }
            get { return (int)GetValue(ListSelectIndexProperty); }
        }

        /// <summary>
        /// Defaults to single selection.
        /// </summary>
        public static readonly DependencyProperty ListSelectionModeProperty = DependencyProperty.Register(
            "ListSelectionMode", typeof(SelectionMode), typeof(TimingKindUserControl), new PropertyMetadata(SelectionMode.Single));

        /// <summary>
        /// 单选或多选
        /// </summary>
        public SelectionMode ListSelectionMode
        {
            set { SetValue(ListSelectionModeProperty, value); }
            get { return (SelectionMode)GetValue(ListSelectionModeProperty); }
        }

        /// <summary>
        /// A plain RoutedEvent, separate from the ListView's own SelectionChanged. It carries no
        /// added or removed items, only the ListView as Source.
        /// </summary>
        public static readonly RoutedEvent selectionChangedEvent = EventManager.RegisterRoutedEvent("UC_SelectionChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TimingKindUserControl));

        // 声明CLR响应事件
        public event RoutedEventHandler UC_SelectionChanged
        {
            add { this.AddHandler(selectionChangedEvent, value); }
            remove { this.RemoveHandler(selectionChangedEvent, value); }
        }

        public TimingKindUserControl()
        {
            InitializeComponent();
        }

        private void listView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The bound ListSelectIndex is already updated here, so handlers read the new choice.
            RaiseEvent(new RoutedEventArgs(selectionChangedEvent, sender));
        }
    }
}
