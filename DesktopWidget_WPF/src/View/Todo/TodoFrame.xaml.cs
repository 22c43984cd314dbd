using DesktopWidget_WPF.ViewModel;
using System.Windows.Controls;

namespace DesktopWidget_WPF.View.Todo
{
    /// <summary>
    /// 待办小组件
    /// </summary>
    public partial class TodoFrame : Page
    {
        public TodoViewModel todoViewModel = new TodoViewModel();

        public TodoFrame()
        {
            InitializeComponent();
            // Set after InitializeComponent, so the XAML elements exist when the bindings attach.
            DataContext = todoViewModel;
        }
    }
}
