/*
 * A placeholder user control, defined entirely in its XAML, with no behaviour added in code.
 */
using System.Windows;
using System.Windows.Controls;

namespace SearchPictureTool_WPF.View.Control
{
	/// <summary>
	/// ImageFailedUserControl.xaml 的交互逻辑
	/// </summary>
	public partial class ImageFailedUserControl : System.Windows.Controls.UserControl
    {
		public ImageFailedUserControl()
		{
			InitializeComponent();
		}
	}
}
