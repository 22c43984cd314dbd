/*
 * Holds an IP-geolocation lookup result as flat properties: a status, location names, coordinates,
 * timezone and network owner. The only mapping detail is the "as" field.
 */
using Newtonsoft.Json;

namespace SearchPictureTool_WPF.Model
{
    public class IPApiModel
    {
        public string status { get; set; }
        public string country { get; set; }
        public string countryCode { get; set; }
        public string region { get; set; }
        public string regionName { get; set; }
        public string city { get; set; }
        public string zip { get; set; }
        public float lat { get; set; }
        public float lon { get; set; }
        public string timezone { get; set; }
        public string isp { get; set; }
        public string org { get; set; }
        /// <summary>
        /// as is a C# keyword, so the property is named _as and JsonProperty binds it to the JSON
        /// key "as".
        /// </summary>
        [JsonProperty(PropertyName = "as")]
        public string _as { get; set; }
        public string query { get; set; }
    }
}
