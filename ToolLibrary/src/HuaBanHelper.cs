/*
 * Detects image URLs on the hosts listed in the pattern and rewrites their host to one of four
 * alternatives, chosen by how many attempts have failed. A caller can use this to retry a download
 * against another host.
 */
using System.Text.RegularExpressions;

namespace ToolLibrary.Util
{
    public class HuaBanHelper
    {
        public int _MaxFailedCount = 3;

        private string huabanDomainPatten = "img.hb.aicdn.com|hbimg.huaban(img)?.com|gd-hbimg(-edge)?.huaban(img)?.com";

        public bool IsHuaBan(string url)
        {
            return Regex.IsMatch(url, huabanDomainPatten);
        }

        public string ReplaceBadDomain(string url, int failedCount)
        {
            // Counts outside 0 to 3 fall through unchanged, so failedCount 4 returns the URL
            // exactly as given.
            switch (failedCount)
            {
                case 0:
                    url = Regex.Replace(url, huabanDomainPatten, "gd-hbimg.huaban.com");
                    break;
                case 1:
                    url = Regex.Replace(url, huabanDomainPatten, "gd-hbimg.huabanimg.com");
                    break;
                case 2:
                    url = Regex.Replace(url, huabanDomainPatten, "gd-hbimg-edge.huaban.com");
                    break;
                case 3:
                    url = Regex.Replace(url, huabanDomainPatten, "gd-hbimg-edge.huabanimg.com");
                    break;
            }
            return url;
        }
    }
}
