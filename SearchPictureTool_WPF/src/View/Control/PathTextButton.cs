/*
 * Adds only an IconData geometry dependency property to Button for a style to draw. It does not
 * override the default style key, so it looks like a plain Button unless a style targeting
 * PathTextButton is applied.
 */
namespace SearchPictureTool_WPF.View.Control
{
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using SearchPictureTool_WPF.Util;

    /// <summary>
    /// 带Path的按钮
    /// </summary>
    public class PathTextButton : Button
    {
        #region IconData图标数据，带图标的控件所需
        //定义一个依赖属性
        public static readonly DependencyProperty IconDataProperty =
            DependencyProperty.Register("IconData", typeof(Geometry), typeof(PathTextButton));

        /// <summary>
        /// 获取或设置图标路径数据
        /// </summary>
        [Description("获取或设置图标路径数据"), Category("Common Properties")]
        public Geometry IconData
        {
            // IconData has no default value, so it is null until set.
            get { return (Geometry)GetValue(IconDataProperty); }
            set
            {
                SetValue(IconDataProperty, value);
            }
        }
        #endregion
    }
}
