// Stand-in for Microsoft.WindowsAPICodePack.Shell (the Windows shell thumbnail), which no registry
// serves. Written from the program's calls: an image file's thumbnail is the image scaled to fit
// 256 px; the shell's thumbnails of other files (video frames, program icons) come from Windows
// itself, so they get a blank placeholder of that size.
using System;
using System.Drawing;
using System.IO;

namespace Microsoft.WindowsAPICodePack.Shell
{
    public class ShellFile
    {
        private ShellFile(string path)
        {
            Path = path;
        }

        private string Path { get; }

        public ShellThumbnail Thumbnail => new ShellThumbnail(Path);

        public static ShellFile FromFilePath(string path)
        {
            if (!File.Exists(path))
            {
                throw new FileNotFoundException(path);
            }
            return new ShellFile(path);
        }
    }

    public class ShellThumbnail
    {
        private const int LargeSize = 256;
        private readonly string path;

        internal ShellThumbnail(string path)
        {
            this.path = path;
        }

        public Bitmap LargeBitmap
        {
            get
            {
                try
                {
                    using (Image image = Image.FromFile(path))
                    {
                        double scale = Math.Min(1.0, (double)LargeSize / Math.Max(image.Width, image.Height));
                        return new Bitmap(image, Math.Max(1, (int)(image.Width * scale)), Math.Max(1, (int)(image.Height * scale)));
                    }
                }
                catch (Exception ex) when (ex is OutOfMemoryException || ex is ArgumentException)
                {
                    // Not an image: Image.FromFile reports an unknown format this way.
                    return new Bitmap(LargeSize, LargeSize);
                }
            }
        }
    }
}
