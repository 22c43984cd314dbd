/*
 * Builds a search-by-image request. Its kind is always "SearchByImage", and its title is the
 * "Search_By_Image" resource, looked up through Utils.GetResource when the object is constructed.
 * The three constructors differ only in which of pluginGroup, routeUrl, filePath and urlPath they
 * fill; the rest stay null.
 */
using SearchPictureTool_WPF.Util;
using System.Security.AccessControl;
using System.Windows.Controls;

namespace SearchPictureTool_WPF.Event
{
    public class SearchByImageEvent
    {
        public string kind {  get; set; }
        public string title { get; set; }
        public string pluginGroup {  get; set; }
        public string routeUrl { get; set; }
        public string filePath { get; set; }
        public string urlPath { get; set; }

        public SearchByImageEvent(string pluginGroup,string routeUrl,string filePath)
        {
            kind = "SearchByImage";
            title = Utils.GetResource("Search_By_Image");
            this.pluginGroup = pluginGroup;
            this.routeUrl = routeUrl;
            this.filePath = filePath;
        }
        public SearchByImageEvent(string routeUrl, string filePath)
        {
            kind = "SearchByImage";
            title = Utils.GetResource("Search_By_Image");
            this.routeUrl = routeUrl;
            this.filePath = filePath;
        }
        /// <summary>
        /// Fills only urlPath, so routeUrl, filePath and pluginGroup stay null.
        /// </summary>
        public SearchByImageEvent(string urlPath)
        {
            kind = "SearchByImage";
            title = Utils.GetResource("Search_By_Image");
            this.urlPath = urlPath;
        }
    }
}
