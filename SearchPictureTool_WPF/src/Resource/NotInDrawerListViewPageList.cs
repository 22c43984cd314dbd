/*
 * Holds page names as plain strings: SearchPage and BoardDetailPage.
 */
using System.Collections.Generic;

namespace SearchPictureTool_WPF.Resource;

public class NotInDrawerListViewPageList
{
    public static List<string> notInDrawerListViewPageList = new()
    {
        "SearchPage",
        "BoardDetailPage",
    };
}
