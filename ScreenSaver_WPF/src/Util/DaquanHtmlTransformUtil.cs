/*
 * Extracts two hour:minute times from an HTML string by regex, one that follows a 'mr green'
 * marker and one that follows a plain 'mr' marker.
 */
using System.Text.RegularExpressions;

namespace ScreenSaver_WPF.Util
{
    public class DaquanHtmlTransformUtil
    {
        private string html;

        /// <summary>
        /// The lookbehind keeps the marker out of the match; one or two digits on each side, so
        /// both 6:05 and 18:5 match.
        /// </summary>
        private string pattern_up = @"(?<=mr green"">)[0-9]{1,2}:[0-9]{1,2}";
        private string pattern_down = @"(?<=mr"">)[0-9]{1,2}:[0-9]{1,2}";

        public DaquanHtmlTransformUtil(string html)
        {
            this.html = html;
        }

        public string GetUpTime()
        {
            if (string.IsNullOrWhiteSpace(html))
            {
                return null;
            }
            var match = Regex.Match(html, pattern_up);
            // Returns an empty string, not null, when nothing matches; only the first match is
            // used.
            return match.Value;
        }

        public string GetDownTime()
        {
            if (string.IsNullOrWhiteSpace(html))
            {
                return null;
            }
            var match = Regex.Match(html, pattern_down);
            return match.Value;
        }
    }
}
