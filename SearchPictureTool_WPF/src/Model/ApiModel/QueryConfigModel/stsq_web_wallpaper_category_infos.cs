/*
 * Describes one wallpaper category: its name, cover and description, the request parameters used
 * to fetch it, a data type number, and flags for VIP atlas and heat sorting.
 */
namespace SearchPictureTool_WPF.Model.ApiModel.QueryConfigModel
{
    public class stsq_web_wallpaper_category_infos
    {
        public int id { get; set; }
        public string categoryName { get; set; }
        public string coverUrl { get; set; }
        public string desc { get; set; }
        public Requestparams requestParams { get; set; }
        public int dataType { get; set; }
        public bool isVipAtlas { get; set; }
        public bool isHeatSort { get; set; }

        public class Requestparams
        {
            public int sizeType { get; set; }
            public int tableType { get; set; }
            public string category { get; set; }
            public string associationType { get; set; }
        }
    }
}
