using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SearchPictureTool_WPF.View.Control
{
    /// <summary>
    /// SearchBarUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class SearchBarUserControl : UserControl
    {
        public static readonly RoutedEvent startSearchEvent = EventManager.RegisterRoutedEvent("StartSearch", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SearchBarUserControl));

        /// <summary>
        /// 回车或点搜索按钮时触发，关键词在 searchTextBox.Text
        /// </summary>
        public event RoutedEventHandler StartSearch
        {
            add { this.AddHandler(startSearchEvent, value); }
            remove { this.RemoveHandler(startSearchEvent, value); }
        }

        public SearchBarUserControl()
        {
            InitializeComponent();
        }

        private void searchButton_Click(object sender, RoutedEventArgs e)
        {
            // Source is the search bar itself, not the button or the text box.
            RaiseEvent(new RoutedEventArgs(startSearchEvent, this));
        }

        private void searchTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter starts a search. Other keys go to the text box as usual.
            if (e.Key == Key.Enter)
            {
                RaiseEvent(new RoutedEventArgs(startSearchEvent, this));
            }
        }
    }
}
