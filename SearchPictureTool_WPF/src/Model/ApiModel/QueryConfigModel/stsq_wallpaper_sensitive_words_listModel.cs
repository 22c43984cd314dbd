/*
 * Holds two word lists, sensitiveword and forbidSearchWord, as string arrays.
 */
namespace SearchPictureTool_WPF.Model.ApiModel.QueryConfigModel
{
    internal class stsq_wallpaper_sensitive_words_listModel
    {
        public string[] sensitiveword { get; set; }
        public string[] forbidSearchWord { get; set; }
    }
}
