/*
 * Checks that AttachmentProvider.GetFileType sorts a file name into an AttachmentKind by its last
 * extension, whatever its case. So "photo.2020.JPG" is an image despite the earlier dot, and a
 * null name falls through to OTHER.
 */
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using Xunit;

namespace Tests.SearchPictureTool
{
    public class AttachmentProviderTests
    {
        /// <summary>The local resources, live wallpaper and search-by-image pages sort files by this kind.</summary>
        [Theory]
        [InlineData("photo.2020.JPG", AttachmentKind.IMAGE)]
        [InlineData("song.flac", AttachmentKind.AUDIO)]
        [InlineData("sea.Mp4", AttachmentKind.VIDEO)]
        [InlineData("index.htm", AttachmentKind.WEB)]
        [InlineData("setup.exe", AttachmentKind.EXE)]
        [InlineData(null, AttachmentKind.OTHER)]
        public void GetFileType_GoesByTheLastExtensionIgnoringCase(string fileName, AttachmentKind expected)
        {
            Assert.Equal(expected, AttachmentProvider.GetFileType(fileName));
        }
    }
}
