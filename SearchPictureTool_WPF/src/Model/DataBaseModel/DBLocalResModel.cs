/*
 * Database record for a local file resource. The path constructor derives the file name, the kind,
 * a new id and a shell thumbnail saved as a BMP. The view-model constructor copies those values
 * from an existing LocalResViewModel.
 */
using Microsoft.WindowsAPICodePack.Shell;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.ViewModel;
using System;
using System.Drawing.Imaging;
using System.Linq;

namespace SearchPictureTool_WPF.Model.DataBaseModel
{
    public class DBLocalResModel : BaseModel
    {
        public LocalResType localResType { get; set; }

        public string fileID { get; set; }

        public string filePath { get; set; }

        public string fileName { get; set; }

        public string thumbnailPath { get; set; }

        public DBLocalResModel()
        {

        }

        public DBLocalResModel(LocalResViewModel localResViewModel)
        {
            localResType = localResViewModel.LocalResType;
            fileID = localResViewModel.FileID;
            filePath = localResViewModel.FilePath;
            fileName = localResViewModel.FileName;
            thumbnailPath = localResViewModel.ThumbnailPath;
        }

        public DBLocalResModel(string filePath)
        {
            this.filePath = filePath;
            // The name is the text after the last backslash, so C:\pics\sea.mp4 gives sea.mp4; a
            // path with no backslash is its own name.
            fileName=filePath.Split('\\').Last();

            AttachmentKind fileType = AttachmentProvider.GetFileType(fileName);
            // Files that are neither video nor image leave localResType at its default value.
            if (fileType == AttachmentKind.VIDEO)
            {
                localResType = LocalResType.LIVE;
            }
            else if (fileType == AttachmentKind.IMAGE)
            {
                localResType = LocalResType.IMAGE;
            }

            // Adding the current timestamp means the same path added at another time gets a
            // different id.
            fileID = Utils.MD5(filePath + Utils.GetLocalNowTimeStamp());

            // The thumbnail name hashes only the path, so the same file always maps to the same
            // .bmp, and a later save overwrites it.
            thumbnailPath = FolderPath.Thumbnail + "\\" + Utils.MD5(filePath) + ".bmp";

            System.Drawing.Bitmap btm = ShellFile.FromFilePath(filePath).Thumbnail.LargeBitmap;
            // A failed save is swallowed and thumbnailPath stays set even if no file was written;
            // errors from reading the shell thumbnail above are not caught.
            try
            {
                btm.Save(thumbnailPath, ImageFormat.Bmp);
            }
            catch (Exception)
            {

            }
        }
    }
}
