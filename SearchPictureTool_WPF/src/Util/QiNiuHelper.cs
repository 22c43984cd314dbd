/*
 * Uploads feedback images to a cloud storage bucket and turns each stored key into an image URL
 * through App.appserverapi.IMAGE_API. The constructor fills static signing credentials, an upload
 * policy scoped to one bucket and a form uploader, so both upload methods need an instance to have
 * been built first. UploadFiles sends local files from a view-model list, while UploadData sends a
 * byte array; both name objects "feedback_" plus a GUID plus an extension.
 */
using Newtonsoft.Json;
using Qiniu.Http;
using Qiniu.Storage;
using Qiniu.Util;
using SearchPictureTool_WPF.Model.ApiModel;
using SearchPictureTool_WPF.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

namespace SearchPictureTool_WPF.Util
{
    public class QiNiuHelper
    {
        /// <summary>
        /// Static, so shared by every instance; each constructor call replaces all three.
        /// </summary>
        static Mac mac = null;
        static PutPolicy putPolicy = null;
        static FormUploader target = null;

        public QiNiuHelper()
        {
            mac = new Mac("YOUR_ACCESS_KEY", "YOUR_SECRET_KEY");

            putPolicy = new PutPolicy();
            putPolicy.Scope = "wander-image";
            target = new FormUploader(new Config()
            {
                Zone = Zone.ZONE_CN_South,
                UseHttps = true,
                UseCdnDomains = true,
                ChunkSize = ChunkUnit.U2048K
            });
        }

        public List<string> UploadFiles(ObservableCollection<FeedbackImageViewModel> imageList)
        {
            List<string> pathList = new List<string>();

            if (imageList.Count == 0)
            {
                return pathList;
            }

            // One token, signed from the policy, serves the whole batch.
            string uploadToken1 = Auth.CreateUploadToken(mac, putPolicy.ToJsonString());
            foreach (var file in imageList)
            {
                // Items whose itemType is "Select" are skipped and add nothing to the result.
                if (file.itemType == "Select")
                {
                    continue;
                }

                // Path.GetExtension keeps the dot, so "a.png" yields "feedback_<guid>.png".
                string newFileName = "feedback_" + Utils.GetGuid() + Path.GetExtension(file.path);
                HttpResult s1 = target.UploadFile(file.path, newFileName, uploadToken1, null);
                // A non-200 code or a reply that fails to deserialize drops that file silently, so
                // the list can be shorter than the input.
                if (s1.Code == 200)
                {
                    try
                    {
                        pathList.Add(string.Format(App.appserverapi.IMAGE_API, JsonConvert.DeserializeObject<QiNiuUploadReturnModel>(s1.Text).key));
                    }
                    catch (Exception)
                    {

                    }
                }

                System.Console.WriteLine("form upload result: " + s1.ToString());
            }

            return pathList;
        }

        public string UploadData(byte[] data, string extension)
        {
            string uploadToken1 = Auth.CreateUploadToken(mac, putPolicy.ToJsonString());
            // The dot is added here, so the extension is passed without one: "png" gives
            // "feedback_<guid>.png".
            string newFileName = "feedback_" + Utils.GetGuid() + "." + extension;
            HttpResult s1 = target.UploadData(data, newFileName, uploadToken1, null);

            if (s1.Code == 200)
            {
                try
                {
                    System.Console.WriteLine("form upload result: " + s1.ToString());
                    return string.Format(App.appserverapi.IMAGE_API, JsonConvert.DeserializeObject<QiNiuUploadReturnModel>(s1.Text).key);
                }
                catch (Exception)
                {
                }
            }

            // An empty string marks a failed upload or an unreadable reply.
            return string.Empty;
        }
    }
}
