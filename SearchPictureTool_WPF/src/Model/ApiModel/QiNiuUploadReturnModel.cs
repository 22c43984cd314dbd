/*
 * Holds two strings, hash and key.
 */
using Newtonsoft.Json;

namespace SearchPictureTool_WPF.Model.ApiModel
{
    public class QiNiuUploadReturnModel
    {
        public string hash { get; set; }
        public string key { get; set; }
    }
}
