/*
 * Holds the state for the emoticon widget view: a keyword, a search flag and a list of image
 * address strings. KeyWord and IsSearch raise a change notification on every set, even when the
 * value is unchanged. ImageList is an ObservableCollection, so adding or removing items updates
 * bound views without replacing the property.
 */
using System.Collections.ObjectModel;

namespace DesktopWidget_WPF.ViewModel
{
    /// <summary>
    /// 表情小组件：关键字、是否在显示搜索结果、图片地址列表
    /// </summary>
    public class EmoticonViewModel : BaseViewModel
    {
        public ObservableCollection<string> ImageList { get; set; } = new ObservableCollection<string>();

        private string keyWord = string.Empty;
        public string KeyWord
        {
            get { return keyWord; }
            set
            {
                keyWord = value;
                OnPropertyChanged("KeyWord");
            }
        }

        private bool isSearch;
        public bool IsSearch
        {
            get { return isSearch; }
            set
            {
                isSearch = value;
                OnPropertyChanged("IsSearch");
            }
        }
    }
}
