/*
 * Provides one shared report view model and a list of report reasons whose labels are read through
 * Utils.GetResource when the class is first used.
 */
using System.Collections.ObjectModel;
using SearchPictureTool_WPF.Util;

namespace SearchPictureTool_WPF.Resource
{
    public class ReportKindList
    {
        /// <summary>
        /// A single static instance whose ReportCheckBoxClickCount starts at 0; it is separate from
        /// the reason items, and every user of it shares that one count.
        /// </summary>
        public static ViewModel.ReportKindViewModel reportKindViewModel= new() { ReportCheckBoxClickCount = 0 };
        /// <summary>
        /// 举报类型列表
        /// </summary>
        public static ObservableCollection<ViewModel.ReportKindViewModel> reportKindSourceList = new()
        {
            new() { reportKind =Utils.GetResource("Report_Kind_Loading_failed")},
            new() { reportKind =Utils.GetResource("Report_Kind_Image_Infringement")},
            new() { reportKind = Utils.GetResource("Report_Kind_Vulgar_Pornography") },
            new() { reportKind = Utils.GetResource("Report_Kind_Disgusting") },
            new() { reportKind = Utils.GetResource("Report_Kind_Violence_Blood") },
            new() { reportKind = Utils.GetResource("Report_Kind_Other") },
        };
    }
}
