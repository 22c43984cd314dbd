/*
 * A base window that applies the shared font, foreground and text-rendering resources to every
 * window derived from it. It replaces the system title bar with a transparent, caption-less
 * WindowChrome and centres the window on its owner.
 */
using SearchPictureTool_WPF.Util;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shell;

namespace SearchPictureTool_WPF.View
{
    public class BaseWindow : Window
    {

        public BaseWindow()
        {
            FontFamily = (FontFamily)Utils.GetResourceObj("mFontFamily");
            Foreground = (Brush)Utils.GetResourceObj("normal_text_foreground");
            TextOptions.SetTextFormattingMode(this, (TextFormattingMode)Utils.GetResourceObj("mTextFormattingMode"));
            TextOptions.SetTextRenderingMode(this, (TextRenderingMode)Utils.GetResourceObj("mTextRenderingMode"));
            UseLayoutRounding = true;
            Background = Brushes.Transparent;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // With a caption height of zero, no area drags the window by default, and the 5-pixel
            // resize border keeps the edges resizable.
            WindowChrome.SetWindowChrome(this, new WindowChrome()
            {
                CaptionHeight = 0,
                UseAeroCaptionButtons = false,
                ResizeBorderThickness = new Thickness(5),
            });
        }
    }
}
