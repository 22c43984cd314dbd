/*
 * Checks HuaBanHelper's recognition of the image hosts it knows. A failed count picks one mirror
 * for a known link, keeping its path, and links on other hosts are left untouched.
 */
using ToolLibrary.Util;
using Xunit;

namespace Tests.ToolLibraryUtil
{
    public class HuaBanHelperTests
    {
        /// <summary>
        /// xUnit builds a new instance of the test class per test, so each test gets a fresh
        /// helper.
        /// </summary>
        private readonly HuaBanHelper helper = new HuaBanHelper();

        [Theory]
        [InlineData("https://img.hb.aicdn.com/abc_fw658")]
        [InlineData("https://hbimg.huaban.com/abc")]
        [InlineData("https://gd-hbimg-edge.huabanimg.com/abc")]
        public void IsHuaBan_RecognisesEachHostForm(string url)
        {
            Assert.True(helper.IsHuaBan(url));
        }

        [Fact]
        public void IsHuaBan_OtherHostIsNot()
        {
            Assert.False(helper.IsHuaBan("https://c-ssl.duitang.com/uploads/a.jpg"));
        }

        /// <summary>
        /// Counts 0 to 3 step through four gd-hbimg host variants, and 4 returns to the original
        /// host. The "/abc_fw658" path is kept in every case.
        /// </summary>
        [Theory]
        [InlineData(0, "https://gd-hbimg.huaban.com/abc_fw658")]
        [InlineData(1, "https://gd-hbimg.huabanimg.com/abc_fw658")]
        [InlineData(2, "https://gd-hbimg-edge.huaban.com/abc_fw658")]
        [InlineData(3, "https://gd-hbimg-edge.huabanimg.com/abc_fw658")]
        [InlineData(4, "https://img.hb.aicdn.com/abc_fw658")]
        public void ReplaceBadDomain_PicksMirrorByFailedCount(int failedCount, string expected)
        {
            Assert.Equal(expected, helper.ReplaceBadDomain("https://img.hb.aicdn.com/abc_fw658", failedCount));
        }

        [Fact]
        public void ReplaceBadDomain_LeavesOtherLinks()
        {
            const string url = "https://c-ssl.duitang.com/uploads/a.jpg";
            // A host the helper does not know comes back exactly as given, whatever the failed
            // count.
            Assert.Equal(url, helper.ReplaceBadDomain(url, 0));
        }
    }
}
