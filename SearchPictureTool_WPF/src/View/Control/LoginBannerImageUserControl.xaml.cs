/*
 * Code-behind for a login banner image control whose only own state is IsInput, a bool dependency
 * property that defaults to false and can be set or bound from outside.
 */
using System.Windows;
using System.Windows.Controls;

namespace SearchPictureTool_WPF.View.Control
{
    /// <summary>
    /// LoginBannerImageUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class LoginBannerImageUserControl : UserControl
    {
        public bool IsInput
        {
            get { return (bool)GetValue(IsInputProperty); }
            set { SetValue(IsInputProperty, value); }
        }

        public static readonly DependencyProperty IsInputProperty =
             DependencyProperty.Register("IsInput", typeof(bool), typeof(LoginBannerImageUserControl), new PropertyMetadata(false));

        public LoginBannerImageUserControl()
        {
            InitializeComponent();
        }
    }
}
