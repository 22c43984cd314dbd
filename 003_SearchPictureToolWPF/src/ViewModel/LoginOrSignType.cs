using DesktopWidget;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SearchPictureTool_WPF.Addtional;
using SearchPictureTool_WPF.Entity;
using SearchPictureTool_WPF.Entity.BaiduTranslate;
using SearchPictureTool_WPF.Entity.WallpaperInfo;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.View.DetailPage;
using SearchPictureTool_WPF.View.detailpage;
using SearchPictureTool_WPF.W;
using System.Net.Http;
using System.Reflection.Emit;
using System.Web;
using System.Windows;

namespace SearchPictureTool_WPF.ViewModel
{
    /// <summary>
    /// 登录或注册
    /// </summary>
    public enum LoginOrSignType
    {
        /// <summary>
        /// Login is zero and therefore the default mode. LoginNeedVerificationCode is kept as its
        /// own mode rather than a flag on Login. Declaration order fixes the numeric values.
        /// </summary>
        Login,
        LoginNeedVerificationCode,
        Sign,
        ForgetPassword
    }
}
