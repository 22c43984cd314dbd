/*
 * Sends a HEAD request and returns the body size the server reports, without downloading the body.
 */
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace ToolLibrary.Util
{
    public class ToolLibraryNetWork
    {
        public static async Task<long> GetContentLength(string url)
        {
            // Stays 0 when the status is not 200 or the Content-Length header is absent, so a
            // result of 0 can mean unknown as well as empty.
            long size = 0;
            using (HttpClient client = new HttpClient())
            {
                using (HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Head, url))
                using (HttpResponseMessage res = await client.SendAsync(req))
                {
                    if (res.StatusCode == HttpStatusCode.OK)
                    {
                        if (res.Content.Headers.ContentLength.HasValue)
                        {
                            size = res.Content.Headers.ContentLength.Value;
                        }
                    }
                }
            }
            return size;
        }
    }
}
