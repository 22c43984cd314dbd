/*
 * Checks that ToolLibraryNetWork.GetContentLength reports the length a server declares for a found
 * file, and 0 when the server answers 404.
 */
using System.Threading.Tasks;
using Tests.Support;
using ToolLibrary.Util;
using Xunit;

namespace Tests.ToolLibraryUtil
{
    public class ToolLibraryNetWorkTests
    {
        [Fact]
        public async Task GetContentLength_GivesLengthOfOkAndZeroOfNotFound()
        {
            using (var server = new LocalHttpServer(context =>
            {
                if (context.Request.Url.AbsolutePath == "/image.jpg")
                {
                    context.Response.ContentLength64 = 1234;
                }
                else
                {
                    // No length is set on the 404, and the result must be 0 rather than an error.
                    context.Response.StatusCode = 404;
                }
            }))
            {
                Assert.Equal(1234, await ToolLibraryNetWork.GetContentLength(server.BaseUrl + "image.jpg"));
                Assert.Equal(0, await ToolLibraryNetWork.GetContentLength(server.BaseUrl + "missing.jpg"));
            }
        }
    }
}
