/*
 * Makes a Button subclass that carries icon settings for a style or template to bind to: the icon
 * geometry, its normal and hover sizes, its margin, an enabled flag, and background and foreground
 * colours stored as strings. The static constructor changes the default style key, so WPF looks
 * for a style keyed to this type rather than Button's. Every property is a plain wrapper over
 * GetValue/SetValue, and the class never reads them itself. Everything they change on screen comes
 * from the style that consumes them.
 */
namespace SearchPictureTool_WPF.View.Control
{
    using SearchPictureTool_WPF.Util;

    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using ICommand = System.Windows.Input.ICommand;

    /// <summary>
    /// 带Path的按钮
    /// </summary>
    public class BarIconButton : Button
    {
        static BarIconButton()
        {
            // Without this override the control would keep Button's default look, and a template
            // that draws the icon from these properties would never be applied.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BarIconButton), new FrameworkPropertyMetadata(typeof(BarIconButton)));
        }
        #region IconData图标数据，带图标的控件所需

        /// <summary>
        /// IconData:图标,
        /// IconSize:图标尺寸大小(长宽),
        /// IconMargin:图标边距
        /// ISIconEnabled:图标是否可用
        /// </summary>
        public static readonly DependencyProperty IconDataProperty =
            DependencyProperty.Register("IconData", typeof(Geometry), typeof(BarIconButton));

        /// <summary>
        /// Defaults to 12. Like every property registered here, it has no validation callback, so
        /// any double, including negative or NaN, is stored as given.
        /// </summary>
        public static readonly DependencyProperty IconSizeProperty =
            DependencyProperty.Register("IconSize", typeof(double), typeof(BarIconButton), new PropertyMetadata(12d));

        /// <summary>
        /// Also defaults to 12, the same as IconSize, so hovering changes nothing unless a caller
        /// sets a different value.
        /// </summary>
        public static readonly DependencyProperty IconSizeMouseOverProperty =
            DependencyProperty.Register("IconSizeMouseOver", typeof(double), typeof(BarIconButton), new PropertyMetadata(12d));

        /// <summary>
        /// Registered without metadata, so the default is a Thickness of zero on every side.
        /// </summary>
        public static readonly DependencyProperty IconMarginProperty =
            DependencyProperty.Register("IconMargin", typeof(Thickness), typeof(BarIconButton));

        /// <summary>
        /// Defaults to true, so the icon counts as enabled until a caller turns it off.
        /// </summary>
        public static readonly DependencyProperty ISIconEnabledProperty =
            DependencyProperty.Register("ISIconEnabled", typeof(bool), typeof(BarIconButton), new PropertyMetadata(true));

        /// <summary>
        /// Colours are kept as strings, not brushes, so whatever consumes them must convert them.
        /// The default "#00000000" has alpha zero, which means fully transparent.
        /// </summary>
        public static readonly DependencyProperty IconBackgroundProperty =
            DependencyProperty.Register("IconBackground", typeof(string), typeof(BarIconButton), new PropertyMetadata("#00000000"));

        /// <summary>
        /// The default is read from the "bar_round_path_fill" resource once, when the type's static
        /// fields are initialized. Later changes to that resource do not change the default for new
        /// buttons.
        /// </summary>
        public static readonly DependencyProperty IconForegroundProperty =
            DependencyProperty.Register("IconForeground", typeof(string), typeof(BarIconButton), new PropertyMetadata(Utils.FindColorInResource("bar_round_path_fill").ToString()));


        /// <summary>
        /// 获取或设置图标路径数据
        /// </summary>
        [Description("获取或设置图标路径数据"), Category("Common Properties")]
        public Geometry IconData
        {
            get { return (Geometry)GetValue(IconDataProperty); }
            // XAML bindings and styles write the value through SetValue directly and skip these
            // CLR setters, so logic added to a setter would not run in those cases. The same holds
            // for every wrapper below.
            set
            {
                SetValue(IconDataProperty, value);
            }
        }


        /// <summary>
        /// 获取或设置icon图标的高和宽
        /// </summary>
        [Description("获取或设置icon图标的高和宽"), Category("Common Properties")]
        public double IconSize
        {
            get { return (double)GetValue(IconSizeProperty); }
            set
            {
                SetValue(IconSizeProperty, value);
            }
        }

        /// <summary>
        /// 获取或设置icon图标MouseOver的高和宽
        /// </summary>
        [Description("获取或设置icon图标MouseOver的高和宽"), Category("Common Properties")]
        public double IconSizeMouseOver
        {
            get { return (double)GetValue(IconSizeMouseOverProperty); }
            set
            {
                SetValue(IconSizeMouseOverProperty, value);
            }
        }
        /// <summary>
        /// 获取或设置icon图标的Margin
        /// </summary>
        [Description("获取或设置icon图标的Margin"), Category("Common Properties")]
        public Thickness IconMargin
        {
            get { return (Thickness)GetValue(IconMarginProperty); }
            set
            {
                SetValue(IconMarginProperty, value);
            }
        }

        /// <summary>
        /// 获取或设置icon图标的ISIconEnabled
        /// </summary>
        [Description("获取或设置icon图标的ISIconEnabled"), Category("Common Properties")]
        public Boolean ISIconEnabled
        {
            get { return (Boolean)GetValue(ISIconEnabledProperty); }
            set
            {
                SetValue(ISIconEnabledProperty, value);
            }
        }

        /// <summary>
        /// 获取或设置icon图标的IconBackground
        /// </summary>
        [Description("获取或设置icon图标的IconBackground"), Category("Common Properties")]
        public string IconBackground
        {
            get { return (string)GetValue(IconBackgroundProperty); }
            set
            {
                SetValue(IconBackgroundProperty, value);
            }
        }

        /// <summary>
        /// 获取或设置icon图标的IconForeground
        /// </summary>
        [Description("获取或设置icon图标的IconForeground"), Category("Common Properties")]
        public string IconForeground
        {
            get { return (string)GetValue(IconForegroundProperty); }
            set
            {
                SetValue(IconForegroundProperty, value);
            }
        }

        #endregion

    }
}
