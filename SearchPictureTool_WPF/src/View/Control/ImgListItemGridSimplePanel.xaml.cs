/*
 * Extends HandyControl's SimplePanel with one thing, an ImageScale dependency property that
 * defaults to 1.0; nothing here reads it, so only XAML styles or bindings can use it.
 */
using HandyControl.Controls;
using System.Windows;
using System.Windows.Controls;

namespace SearchPictureTool_WPF.View.Control
{
	public class ImgListItemGridSimplePanel : SimplePanel
    {
		public static readonly DependencyProperty ImageScaleProperty = DependencyProperty.Register(
			nameof(ImageScale), typeof(double), typeof(ImgListItemGridSimplePanel), new PropertyMetadata(1d));

		public double ImageScale
		{
			get => (double) GetValue(ImageScaleProperty);
			set => SetValue(ImageScaleProperty, value);
		}
	}
}
