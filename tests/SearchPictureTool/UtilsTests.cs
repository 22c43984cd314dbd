/*
 * Checks helpers of Utils. They convert an image to a JPEG beside it, take a file name from a URL,
 * and format byte counts in binary units. They read timestamps of three lengths and build a header
 * timestamp whose last three digits derive from its seconds. They strip highlight tags and rewrite
 * Duitang links to thumbnails, with a static CDN flag.
 */
using System;
using System.Drawing;
using System.IO;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using Xunit;

namespace Tests.SearchPictureTool
{
    public class UtilsTests
    {
        /// <summary>SetDesktopWallpaper turns a non-jpg into "name without dots".jpg beside it; the folder's dots stay.</summary>
        [Fact]
        public void Image2JPG_WritesTheJpgBesideTheSourceStrippingDotsOfTheFileNameOnly()
        {
            // The folder itself has a dot ("pics.2"), so the test shows that only the file name
            // loses its dots. It sits under a unique parent that is deleted at the end.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "pics.2");
            Directory.CreateDirectory(folder);
            try
            {
                string source = Path.Combine(folder, "wall.paper.png");
                using (var bitmap = new Bitmap(4, 3))
                {
                    bitmap.Save(source, System.Drawing.Imaging.ImageFormat.Png);
                }

                // "wall.paper.png" loses every dot, giving "wallpaperpng", and gains ".jpg" in the
                // same folder.
                string result = Utils.Image2JPG(source);

                Assert.Equal(Path.Combine(folder, "wallpaperpng.jpg"), result);
                using (var jpg = Image.FromFile(result))
                {
                    Assert.Equal(System.Drawing.Imaging.ImageFormat.Jpeg, jpg.RawFormat);
                    Assert.Equal(new Size(4, 3), jpg.Size);
                }
                // A source that does not exist gives an empty string instead of a path.
                Assert.Equal(string.Empty, Utils.Image2JPG(Path.Combine(folder, "missing.png")));
            }
            finally
            {
                Directory.Delete(Path.GetDirectoryName(folder), true);
            }
        }

        /// <summary>
        /// The first row drops the query and keeps "photo.png". The second decodes to
        /// "a/pic?size=big", whose last segment "pic" has no extension and so gets ".gif".
        /// </summary>
        [Theory]
        [InlineData("http://img.example/a/b/photo.png?w=300&h=200", false, "photo.png")]
        [InlineData("http://img.example/a%2Fpic%3Fsize=big", true, "pic.gif")]
        public void GetFileName_TakesTheLastPathSegmentAndAddsAnExtensionWhenMissing(string url, bool isGif, string expected)
        {
            Assert.Equal(expected, Utils.GetFileName(url, isGif));
        }

        /// <summary>
        /// Divisors are 1024, 1048576 and 1073741824. Below 1024 the count stays in whole bytes,
        /// and above it shows two decimals, so 1536 / 1024 = 1.50KB.
        /// </summary>
        [Theory]
        [InlineData(1023, "1023B")]
        [InlineData(1536, "1.50KB")]
        [InlineData(5 * 1048576L, "5.00MB")]
        [InlineData(3L * 1073741824, "3.00GB")]
        public void CacheSizeConverter_UsesBinaryUnits(long size, string expected)
        {
            Assert.Equal(expected, Utils.CacheSizeConverter(size));
        }

        /// <summary>
        /// All three mean the same instant. Ten digits are seconds, thirteen are milliseconds, and
        /// seventeen are 100-nanosecond ticks (1600000000 × 10,000,000).
        /// </summary>
        [Theory]
        [InlineData("1600000000")]
        [InlineData("1600000000000")]
        [InlineData("16000000000000000")]
        public void TimeStampToDateTime_ReadsSecondsMillisecondsAndTicksByLength(string timeStamp)
        {
            Assert.Equal(new DateTime(2020, 9, 13, 12, 26, 40, DateTimeKind.Utc), Utils.TimeStampToDateTime(timeStamp).ToUniversalTime());
        }

        [Fact]
        public void GetHeaderCalculateTimestamp_IsNowInSecondsWithTheCheckDigitsAsMilliseconds()
        {
            long timestamp = Utils.GetHeaderCalculateTimestamp();
            // The value is seconds × 1000 plus a three-digit check, so dividing by 1000 recovers
            // the seconds.
            long seconds = timestamp / 1000;

            // The last three digits must equal the seconds XORed with 334, taken mod 1000.
            Assert.Equal((seconds ^ 334) % 1000, timestamp % 1000);
            // A five-second window either side of now allows for the time between the call and the
            // check.
            Assert.InRange(seconds, DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 5, DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 5);
        }

        [Fact]
        public void FormatTitle_StripsHighlightTags()
        {
            // Only the tags go. The text inside the em element stays in place.
            Assert.Equal("可爱的猫咪壁纸", Utils.FormatTitle("可爱的<em>猫咪</em>壁纸"));
        }

        /// <summary>
        /// Duitang images gain ".thumb.300_0" before the extension, and the CDN flag swaps the
        /// host. A link already holding a thumbnail, another host and text that is not a URL all
        /// come back unchanged.
        /// </summary>
        [Theory]
        [InlineData("https://c-ssl.duitang.com/uploads/item/2020/a.jpeg", false, "https://c-ssl.duitang.com/uploads/item/2020/a.thumb.300_0.jpeg")]
        [InlineData("https://c-ssl.duitang.com/uploads/item/2020/a.png", true, "https://c-ssl.dtstatic.com/uploads/item/2020/a.thumb.300_0.png")]
        [InlineData("https://c-ssl.duitang.com/uploads/item/2020/a.thumb.300_0.jpg", true, "https://c-ssl.duitang.com/uploads/item/2020/a.thumb.300_0.jpg")]
        [InlineData("https://img.example/uploads/a.jpg", true, "https://img.example/uploads/a.jpg")]
        [InlineData("not a url", false, "not a url")]
        public void ReplaceDuitangThumbUrl_AsksDuitangForItsThumbnail(string url, bool cdn, string expected)
        {
            // The flag is static and shared, so it is restored in finally for the other tests.
            bool before = Appl.duitang_cdn_Prefix;
            Appl.duitang_cdn_Prefix = cdn;
            try
            {
                Assert.Equal(expected, Utils.ReplaceDuitangThumbUrl(url));
            }
            finally
            {
                Appl.duitang_cdn_Prefix = before;
            }
        }
    }
}
