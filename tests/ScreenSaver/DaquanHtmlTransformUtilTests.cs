/*
 * Checks that DaquanHtmlTransformUtil reads sunrise and sunset from the first and second span of a
 * page's sun list. A page without that list gives empty strings, and input of only whitespace
 * gives null for both.
 */
using ScreenSaver_WPF.Util;
using Xunit;

namespace Tests.ScreenSaver
{
    public class DaquanHtmlTransformUtilTests
    {
        private const string SunPage =
            "<ul class=\"sun\"><li>日出 <span class=\"mr green\">6:05</span></li>" +
            "<li>日落 <span class=\"mr\">18:47</span></li></ul>";

        [Theory]
        [InlineData(SunPage, "6:05", "18:47")]
        [InlineData("<html><body>暂无数据</body></html>", "", "")]
        [InlineData("  ", null, null)]
        public void ReadsSunriseAndSunsetTimes(string html, string up, string down)
        {
            DaquanHtmlTransformUtil util = new DaquanHtmlTransformUtil(html);

            Assert.Equal(up, util.GetUpTime());
            Assert.Equal(down, util.GetDownTime());
        }
    }
}
