/*
 * Route strings for image search; all but Other share the prefix "searchByImage/", so Other can be
 * told apart by lacking it.
 */
namespace SearchPictureTool_WPF.Resource
{
    public class SearchByImageUrl
    {
        public const string Google = "searchByImage/google";
        public const string _360 = "searchByImage/360";
        public const string Iqdb = "searchByImage/iqdb";
        public const string Sogou = "searchByImage/sogou";
        public const string Bing = "searchByImage/bing";
        public const string Saucenao = "searchByImage/saucenao";
        public const string Other = "Other";
    }
}
