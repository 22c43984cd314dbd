/*
 * Holds the server's update-check answer for the update dialog, copying each field of
 * CheckUpdateModel.Data and deriving display text from it. Defaults of -1 and empty strings stand
 * for values never filled. It is not a BaseViewModel, so its fields raise no change notifications
 * once set.
 */
using HandyControl.Controls;
using Newtonsoft.Json;
using SearchPictureTool_WPF.Model;
using SearchPictureTool_WPF.Model.ApiModel;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.View;
using System;
using System.Windows;
using System.Windows.Controls;
using MessageBox = System.Windows.MessageBox;

namespace SearchPictureTool_WPF.ViewModel
{
    public class CheckUpdateViewModel
    {
        public int id { get; set; } = -1;
        public int productCode { get; set; } = -1;
        public int versionNumber { get; set; } = -1;
        public String versionName { get; set; } = string.Empty;
        public int fileSize { get; set; } = -1;
        public String updateContent { get; set; } = string.Empty;
        public String fileDownloadUrl { get; set; } = string.Empty;
        public String pageDownloadUrl { get; set; } = string.Empty;
        public String cloudDownloadUrl { get; set; } = string.Empty;
        public String extractionCode { get; set; } = string.Empty;
        public int updateStrategy { get; set; } = 1;
        public bool forced { get; set; } = false;
        public bool closed { get; set; } = false;
        public long createTime { get; set; } = 0;
        public long updateTime { get; set; } = 0;


        /// <summary>
        /// 构造 更新界面的解释 处理
        /// </summary>
        public CheckUpdateViewModel(CheckUpdateModel.Data checkUpdateModel)
        {
            id = checkUpdateModel.id;
            productCode = checkUpdateModel.productCode;
            versionNumber = checkUpdateModel.versionNumber;
            versionName = checkUpdateModel.versionName;
            fileSize = checkUpdateModel.fileSize;
            updateContent = checkUpdateModel.updateContent;
            fileDownloadUrl = checkUpdateModel.fileDownloadUrl;
            pageDownloadUrl = checkUpdateModel.pageDownloadUrl;
            cloudDownloadUrl = checkUpdateModel.cloudDownloadUrl;
            extractionCode = checkUpdateModel.extractionCode;
            updateStrategy = checkUpdateModel.updateStrategy;
            // Any non-zero flag counts as true, e.g. forced = 2 gives true. Only 0 gives false.
            forced = checkUpdateModel.forced == 0 ? false : true;
            closed = checkUpdateModel.closed == 0 ? false : true;
            createTime = checkUpdateModel.createTime;
            updateTime = checkUpdateModel.updateTime;
        }

        public string DisplayUpdateContent
        {
            get
            {
                // On UWP the extraction code is never shown. Elsewhere it is appended on its own
                // line, and only when it has non-blank text.
                if (Appl.IsUWP)
                    return updateContent;
                if (string.IsNullOrWhiteSpace(extractionCode))
                    return updateContent;
                return updateContent + "\n提取码:" + this.extractionCode;
            }
        }

        public String CancelButtonContent
        {
            get
            {
                // A forced update puts the exit label on the cancel button instead of the plain
                // cancel label.
                if (this.forced)
                {
                    return Utils.GetResource("Version_Exit");
                }
                else
                {
                    return Utils.GetResource("Public_Cancel");
                }
            }
        }



    }
}
