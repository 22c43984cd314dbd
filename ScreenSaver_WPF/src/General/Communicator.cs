/*
 * Wraps the screen saver's calls to the server. Each public method posts a JSON body through Post
 * to ServerAddress plus a fixed path, then reads the "data" field of the reply. Any exception,
 * whether from the network, the parse or a missing field, is caught and turned into a sentinel
 * value: -1 for the timestamp, null for the wallpaper and the sentence. Callers check for those
 * values instead of catching exceptions.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ScreenSaver_WPF.Util;
using System;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace ScreenSaver_WPF.General
{
    /// <summary>
    /// 屏保程序访问服务器：服务器时间、按主题的随机图片、名言。
    /// 服务器地址取共用设置文件（SCRconfig.config）里的 ServerAddress（主程序写入它的 ServerBaseUrl），没有时用默认地址；
    /// 接口路径与主程序的 ServerApi 相同。
    /// </summary>
    public class Communicator
    {
        private const string TIMESTAMP_API = "api/common/timestamp";
        private const string RANDOMWALLPAPER_API = "api/image/randomWallpaper";
        private const string SENTENCE_API = "api/common/sentence";

        /// <summary>
        /// The property runs the setting lookup again on every request.
        /// </summary>
        private static string ServerAddress => SaversSettingHelper.Get("ServerAddress", "http://www.picturesearch.example/");

        /// <summary>
        /// 服务器时间戳（毫秒），失败为 -1
        /// </summary>
        public static async Task<long> GetTimeStamp()
        {
            try
            {
                // The empty anonymous object is sent as "{}"; data is read as a string and parsed,
                // so a non-numeric value also ends up in the catch.
                return long.Parse((string)(await Post(TIMESTAMP_API, new { }))["data"]);
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// 按主题（JSON 数组，如 ["a","b"]；空则不限主题）取一张随机横屏图片的地址，失败为 null
        /// </summary>
        public static async Task<string> GetRandomWallpaper(string tagsstring)
        {
            try
            {
                // With no tags, isOperation is 1 and tags is null; with tags, isOperation is -1
                // and the JSON text is parsed into a string array, so ["a","b"] becomes two tags.
                // Malformed tag JSON throws, and the method returns null.
                JObject result = await Post(RANDOMWALLPAPER_API, new
                {
                    horizontalScreen = 1,
                    pageSize = 1,
                    isOperation = string.IsNullOrEmpty(tagsstring) ? 1 : -1,
                    tags = string.IsNullOrEmpty(tagsstring) ? null : JsonConvert.DeserializeObject<string[]>(tagsstring)
                });
                // Only the first item's largeUrl is used; an empty data array throws, and the
                // method returns null.
                return (string)result["data"][0]["largeUrl"];
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 按名言类型（以 , 分隔；空则不限类型）取一句名言，失败为 null
        /// </summary>
        public static async Task<string> GetSentence(string types)
        {
            try
            {
                return (string)(await Post(SENTENCE_API, new { types }))["data"];
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static async Task<JObject> Post(string api, object body)
        {
            using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                // Null members are left out, so an untagged wallpaper request sends no tags key
                // and a null types value is left out of the sentence request.
                string json = JsonConvert.SerializeObject(body, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                // UploadStringTaskAsync sends the body as a POST; the reply must be a JSON object,
                // or JObject.Parse throws into the caller's catch.
                return JObject.Parse(await client.UploadStringTaskAsync(ServerAddress + api, json));
            }
        }
    }
}
