/*
 * Checks the two image lists DoutulaHtmlTransformUtil pulls from a page. Search images are the src
 * values that a width style follows, each kept once in page order. Hot images are src values that
 * an alt and then a class follow, cut to the asked count. Both give null, not an empty list, when
 * the page is blank or holds no match.
 */
using System.Collections.Generic;
using System.Linq;
using SearchPictureTool_WPF.Util;
using Xunit;

namespace Tests.SearchPictureTool
{
    public class DoutulaHtmlTransformUtilTests
    {
        [Fact]
        public void GetSearchImages_TakesEachUrlBeforeAWidthStyleOnce()
        {
            // Of the five tags, a and b carry a width style, and the third repeats a. The tag c
            // has no style and d has only a height, so just a and b come back.
            string html =
                "<img src=\"http://img.example/a.jpg\" style=\"width:100px\">" +
                "<img src=\"https://img.example/2020/b.gif\" style=\"width:80px\">" +
                "<img src=\"http://img.example/a.jpg\" style=\"width:100px\">" +
                "<img src=\"http://img.example/c.jpg\" alt=\"c\">" +
                "<img src=\"http://img.example/d.jpg\" style=\"height:10px\">";

            Assert.Equal(new[] { "http://img.example/a.jpg", "https://img.example/2020/b.gif" },
                new DoutulaHtmlTransformUtil(html).GetSearchImages());
        }

        [Fact]
        public void GetHotImages_TakesUrlsBeforeAltAndClassUpToEight()
        {
            // Ten tags with alt and class, plus one with class but no alt, so both the cap of
            // eight and the need for alt are tested.
            string html = string.Join("\n", Enumerable.Range(1, 10)
                .Select(i => $"<img src=\"http://img.example/{i}.jpg\" alt=\"hot {i}\" class=\"img\">")
                .Concat(new[] { "<img src=\"http://img.example/x.jpg\" class=\"img\">" }));

            List<string> hot = new DoutulaHtmlTransformUtil(html).GetHotImages(8);

            Assert.Equal(Enumerable.Range(1, 8).Select(i => $"http://img.example/{i}.jpg"), hot);
        }

        [Theory]
        [InlineData("")]
        [InlineData("<html><body><p>no pictures</p></body></html>")]
        public void BlankOrNoMatch_GivesNull(string html)
        {
            var util = new DoutulaHtmlTransformUtil(html);
            Assert.Null(util.GetSearchImages());
            Assert.Null(util.GetHotImages(8));
        }
    }
}
