/*
 * Plain data holder for one theme choice, with colour and text brushes, a visibility string, a
 * name and a transparency flag.
 */
using System.Windows.Media;

namespace SearchPictureTool_WPF.ViewModel
{
    public class ThemeViewModel
    {
        public string colorName { get; set; }

        public SolidColorBrush color { get; set; }

        public SolidColorBrush textColor { get; set; }

        public string colorVisibility { get; set; }

        public string themeName { get; set; }

        public bool isTransparent { get; set; }
    }
}
