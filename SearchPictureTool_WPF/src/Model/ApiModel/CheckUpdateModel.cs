/*
 * Maps an update-check response: a code, an error_msg of any type and one nested Data record. That
 * record describes a build with its version number and name, file size, update text, three
 * download links, an extraction code and several integer settings.
 */
namespace SearchPictureTool_WPF.Model.ApiModel
{
    public class CheckUpdateModel
    {
        public int code { get; set; }
        public Data data { get; set; }
        public object error_msg { get; set; }
        public class Data
        {
            public int id { get; set; }
            public int productCode { get; set; }
            public int versionNumber { get; set; }
            public string versionName { get; set; }
            public int fileSize { get; set; }
            public string updateContent { get; set; }
            public string fileDownloadUrl { get; set; }
            public string pageDownloadUrl { get; set; }
            public string cloudDownloadUrl { get; set; }
            public string extractionCode { get; set; }
            public int updateStrategy { get; set; }
            public int forced { get; set; }
            public int closed { get; set; }
            public long createTime { get; set; }
            public long updateTime { get; set; }
        }
    }
}
