/*
 * Checks that IQDBHtmlTransformUtil reads one result per match table of an IQDB answer page. It
 * skips the uploaded image's table and takes each match's image path made absolute on the site,
 * the service name after its icon, and the number before "% similarity". A blank page or one with
 * no relevant matches gives null.
 */
using System.Linq;
using SearchPictureTool_WPF.Util;
using Xunit;

namespace Tests.SearchPictureTool
{
    public class IQDBHtmlTransformUtilTests
    {
        [Fact]
        public void GetImages_ReadsPathSimilarityAndSourceOfEachMatch()
        {
            // The "Your image" table must be skipped. The best match wraps its image in a link and
            // the additional match does not, so both layouts are read.
            string html =
                "<table><tr><th>Your image</th></tr><tr><td><img src='/thu/upload.jpg'></td></tr></table>\n" +
                "<table><tr><th>Best match</th></tr><tr><td class='image'><a href=\"//booru.example/posts/1\"><img src='/danbooru/a/b/ab12.jpg' alt=\"x\"></a></td></tr>" +
                "<tr><td><img src=\"/icon/danbooru.ico\" class=\"service-icon\">Danbooru</td></tr><tr><td>95% similarity</td></tr></table>\n" +
                "<table><tr><th>Additional match</th></tr><tr><td class='image'><img src='/konachan/c-d/cd.png'></td></tr>" +
                "<tr><td><img src=\"/icon/konachan.ico\" class=\"service-icon\">Konachan</td></tr><tr><td>8% similarity</td></tr></table>\n";

            var images = new IQDBHtmlTransformUtil(html).GetImages();

            Assert.Equal(new[] { "https://iqdb.org/danbooru/a/b/ab12.jpg", "https://iqdb.org/konachan/c-d/cd.png" }, images.Select(p => p.imgsrc));
            // Similarity comes back as the bare text before the percent sign, so single-digit
            // values such as 8 are kept as they appear.
            Assert.Equal(new[] { "95", "8" }, images.Select(p => p.similarity));
            Assert.Equal(new[] { "Danbooru", "Konachan" }, images.Select(p => p.source));
        }

        /// <summary>
        /// Both the empty string and a page saying there are no relevant matches must yield null
        /// rather than an empty list.
        /// </summary>
        [Theory]
        [InlineData("")]
        [InlineData("<table><tr><th>No relevant matches</th></tr></table>")]
        public void BlankOrNoMatch_GivesNull(string html)
        {
            Assert.Null(new IQDBHtmlTransformUtil(html).GetImages());
        }
    }
}
