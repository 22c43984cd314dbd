// Stand-in for HandyControl's input controls (the HandyControl library, which no registry serves).
// Written from the program's XAML and calls: InfoElement.Placeholder is the hint shown while a box is
// empty; TextBox and PasswordBox show ErrorStr under the box while IsError is set, and TextBox runs
// VerifyFunc on every change of its text; SearchBar raises SearchStarted on Enter; NumericUpDown
// edits a number kept between Minimum and Maximum and rounded to DecimalPlaces.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using HandyControl.Data;

namespace HandyControl.Controls
{
    public static class InfoElement
    {
        public static readonly DependencyProperty PlaceholderProperty = DependencyProperty.RegisterAttached(
            "Placeholder", typeof(string), typeof(InfoElement), new FrameworkPropertyMetadata(null));

        public static void SetPlaceholder(DependencyObject element, string value) => element.SetValue(PlaceholderProperty, value);

        public static string GetPlaceholder(DependencyObject element) => (string)element.GetValue(PlaceholderProperty);
    }

    public class TextBox : System.Windows.Controls.TextBox
    {
        public static readonly DependencyProperty IsErrorProperty = DependencyProperty.Register(
            "IsError", typeof(bool), typeof(TextBox), new PropertyMetadata(false));

        public static readonly DependencyProperty ErrorStrProperty = DependencyProperty.Register(
            "ErrorStr", typeof(string), typeof(TextBox), new PropertyMetadata(null));

        static TextBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TextBox), new FrameworkPropertyMetadata(typeof(TextBox)));
        }

        public bool IsError
        {
            get => (bool)GetValue(IsErrorProperty);
            set => SetValue(IsErrorProperty, value);
        }

        public string ErrorStr
        {
            get => (string)GetValue(ErrorStrProperty);
            set => SetValue(ErrorStrProperty, value);
        }

        /// <summary>
        /// Checks the text; IsError is set when the result's Data is false, ErrorStr takes its Message.
        /// </summary>
        public Func<string, OperationResult<bool>> VerifyFunc { get; set; }

        private void VerifyData()
        {
            if (VerifyFunc == null) return;
            OperationResult<bool> result = VerifyFunc(Text);
            IsError = !result.Data;
            ErrorStr = result.Message;
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            VerifyData();
        }
    }

    public class SearchBar : TextBox
    {
        public event EventHandler<FunctionEventArgs<string>> SearchStarted;

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Key == Key.Enter)
            {
                SearchStarted?.Invoke(this, new FunctionEventArgs<string>(Text));
            }
        }
    }

    [TemplatePart(Name = "PART_PasswordBox", Type = typeof(System.Windows.Controls.PasswordBox))]
    [TemplatePart(Name = "PART_Placeholder", Type = typeof(UIElement))]
    public class PasswordBox : Control
    {
        public static readonly DependencyProperty IsErrorProperty = DependencyProperty.Register(
            "IsError", typeof(bool), typeof(PasswordBox), new PropertyMetadata(false));

        public static readonly DependencyProperty ErrorStrProperty = DependencyProperty.Register(
            "ErrorStr", typeof(string), typeof(PasswordBox), new PropertyMetadata(null));

        private System.Windows.Controls.PasswordBox passwordBox;
        private UIElement placeholder;
        private string password = string.Empty;

        static PasswordBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PasswordBox), new FrameworkPropertyMetadata(typeof(PasswordBox)));
        }

        public bool IsError
        {
            get => (bool)GetValue(IsErrorProperty);
            set => SetValue(IsErrorProperty, value);
        }

        public string ErrorStr
        {
            get => (string)GetValue(ErrorStrProperty);
            set => SetValue(ErrorStrProperty, value);
        }

        public string Password
        {
            get => passwordBox != null ? passwordBox.Password : password;
            set
            {
                password = value ?? string.Empty;
                if (passwordBox != null) passwordBox.Password = password;
            }
        }

        public void Clear() => Password = string.Empty;

        public override void OnApplyTemplate()
        {
            if (passwordBox != null) passwordBox.PasswordChanged -= PasswordBox_PasswordChanged;
            base.OnApplyTemplate();
            passwordBox = GetTemplateChild("PART_PasswordBox") as System.Windows.Controls.PasswordBox;
            placeholder = GetTemplateChild("PART_Placeholder") as UIElement;
            if (passwordBox != null)
            {
                passwordBox.Password = password;
                passwordBox.PasswordChanged += PasswordBox_PasswordChanged;
            }
            UpdatePlaceholder();
        }

        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            password = passwordBox.Password;
            UpdatePlaceholder();
        }

        private void UpdatePlaceholder()
        {
            if (placeholder != null) placeholder.Visibility = Password.Length == 0 ? Visibility.Visible : Visibility.Collapsed;
        }
    }

    [TemplatePart(Name = "PART_TextBox", Type = typeof(System.Windows.Controls.TextBox))]
    [TemplatePart(Name = "PART_IncreaseButton", Type = typeof(ButtonBase))]
    [TemplatePart(Name = "PART_DecreaseButton", Type = typeof(ButtonBase))]
    public class NumericUpDown : Control
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(double), typeof(NumericUpDown),
            new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((NumericUpDown)d).ShowValue(), CoerceValue));

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            "Minimum", typeof(double), typeof(NumericUpDown), new PropertyMetadata(double.MinValue, OnRangeChanged));

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
            "Maximum", typeof(double), typeof(NumericUpDown), new PropertyMetadata(double.MaxValue, OnRangeChanged));

        public static readonly DependencyProperty DecimalPlacesProperty = DependencyProperty.Register(
            "DecimalPlaces", typeof(int?), typeof(NumericUpDown), new PropertyMetadata(null, OnRangeChanged));

        private System.Windows.Controls.TextBox textBox;
        private bool typing;

        static NumericUpDown()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NumericUpDown), new FrameworkPropertyMetadata(typeof(NumericUpDown)));
        }

        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public double Minimum
        {
            get => (double)GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }

        public double Maximum
        {
            get => (double)GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }

        public int? DecimalPlaces
        {
            get => (int?)GetValue(DecimalPlacesProperty);
            set => SetValue(DecimalPlacesProperty, value);
        }

        private static object CoerceValue(DependencyObject d, object baseValue)
        {
            var control = (NumericUpDown)d;
            double value = Math.Max(control.Minimum, Math.Min(control.Maximum, (double)baseValue));
            return control.DecimalPlaces is int places ? Math.Round(value, places) : value;
        }

        private static void OnRangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(ValueProperty);
            ((NumericUpDown)d).ShowValue();
        }

        public override void OnApplyTemplate()
        {
            if (textBox != null)
            {
                textBox.TextChanged -= TextBox_TextChanged;
                textBox.PreviewKeyDown -= TextBox_PreviewKeyDown;
                textBox.LostKeyboardFocus -= TextBox_LostKeyboardFocus;
            }
            base.OnApplyTemplate();
            textBox = GetTemplateChild("PART_TextBox") as System.Windows.Controls.TextBox;
            if (textBox != null)
            {
                textBox.TextChanged += TextBox_TextChanged;
                textBox.PreviewKeyDown += TextBox_PreviewKeyDown;
                textBox.LostKeyboardFocus += TextBox_LostKeyboardFocus;
            }
            // Steps by a fixed 1 in this stub; HandyControl's NumericUpDown steps by its Increment
            // property.
            if (GetTemplateChild("PART_IncreaseButton") is ButtonBase increase) increase.Click += (s, e) => Value += 1;
            if (GetTemplateChild("PART_DecreaseButton") is ButtonBase decrease) decrease.Click += (s, e) => Value -= 1;
            ShowValue();
        }

        private void ShowValue()
        {
            if (textBox == null || typing) return;
            textBox.Text = DecimalPlaces is int places ? Value.ToString("F" + places) : Value.ToString(CultureInfo.CurrentCulture);
        }

        // A number typed into the box becomes the value at once; the box shows it tidied up when
        // it loses focus or on Enter.
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (double.TryParse(textBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out double value))
            {
                typing = true;
                Value = value;
                typing = false;
            }
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Up:
                    Value += 1;
                    e.Handled = true;
                    break;
                case Key.Down:
                    Value -= 1;
                    e.Handled = true;
                    break;
                case Key.Enter:
                    ShowValue();
                    break;
            }
        }

        private void TextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e) => ShowValue();
    }
}
