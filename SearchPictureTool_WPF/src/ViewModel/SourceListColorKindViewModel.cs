/*
 * Plain data holder for one colour choice in a source list, with name, brush, visibility string
 * and a mood number.
 */
using System.Windows.Media;

namespace SearchPictureTool_WPF.ViewModel
{
    /**设置图源颜色Kind**/
    public class SourceListColorKindViewModel
    {
        public string colorName { get; set; }

        public SolidColorBrush color { get; set; }

        public string colorVisibility { get; set; }

        public int mood { get; set; }
    }
}
