/*
 * Describes entrance items in two arrays, fiveColumn and twoColumn. Their element classes have
 * identical fields: title, description, background URL and three route values. Because they are
 * separate classes, one cannot be assigned to the other even though their shapes match.
 */
namespace SearchPictureTool_WPF.Model.ApiModel.QueryConfigModel
{
    public class stsq_pc_home_entrance_configModel
    {
        public Fivecolumn[] fiveColumn { get; set; }
        public Twocolumn[] twoColumn { get; set; }
        public class Fivecolumn
        {
            public string title { get; set; }
            public string desc { get; set; }
            public string bgUrl { get; set; }
            public string routeUrl { get; set; }
            public string routeType { get; set; }
            public string routeArg { get; set; }
        }
        public class Twocolumn
        {
            public string title { get; set; }
            public string desc { get; set; }
            public string bgUrl { get; set; }
            public string routeUrl { get; set; }
            public string routeType { get; set; }
            public string routeArg { get; set; }
        }

    }
}
