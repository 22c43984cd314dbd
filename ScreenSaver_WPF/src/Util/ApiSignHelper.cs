/*
 * Builds a request signature: the parameters are sorted by name, a fixed key pair is appended, and
 * the pairs are joined as name=value with ampersands and passed to Utils.MD5.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;



namespace ScreenSaver_WPF.Util
{
    public class ApiSignHelper
    {
        private const string key = "YOUR_API_KEY";
        private List<KeyValuePair<string, string>> paramList;

        public ApiSignHelper()
        {
            this.paramList = new List<KeyValuePair<string, string>>();
        }

        public ApiSignHelper(List<KeyValuePair<string, string>> paramList)
        {
            if (paramList != null)
            {
                // The list is sorted only here, so pairs added later are not reordered.
                this.paramList = paramList.OrderBy(objDic => objDic.Key).ToList();
            }
            else
            {
                this.paramList = new List<KeyValuePair<string, string>>();
            }
        }

        public async Task<string> GetSign()
        {
            // Added after the constructor's sort, so it always comes last; each call adds another
            // copy, so a second call on the same instance signs a different string.
            paramList.Add(new KeyValuePair<string, string>("key", key));
            string paramStr = string.Empty;
            // For [(b,2),(a,1)] this yields a=1&b=2&key=..., with no encoding of names or values.
            foreach (var objk in paramList)
            {
                if (!string.IsNullOrWhiteSpace(paramStr))
                {
                    paramStr += "&";
                }
                paramStr += string.Format("{0}={1}", objk.Key, objk.Value);
            }
            return Utils.MD5(paramStr);
        }
    }
}
