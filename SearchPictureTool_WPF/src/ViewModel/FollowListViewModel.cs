/*
 * Plain data for one follow entry: a name, a QR image address, a link and a drawn icon. It does
 * not derive from BaseViewModel, so changes made after binding are not announced to the view.
 */
using HandyControl.Data;
using HandyControl.Tools;
using HandyControl.Tools.Command;
using SearchPictureTool_WPF.Dao.DataBaseDao;
using SearchPictureTool_WPF.Model;
using SearchPictureTool_WPF.Model.ApiModel;
using SearchPictureTool_WPF.Model.DataBaseModel;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Windows;
using System.Windows.Media;
using Path = System.Windows.Shapes.Path;

namespace SearchPictureTool_WPF.ViewModel
{
    public class FollowListViewModel
    {
        public String name { get; set; }
        public String qrsource { get; set; }
        public String url { get; set; }
        public DrawingImage iconsource { get; set; }

        public FollowListViewModel()
        {

        }

    }
}
