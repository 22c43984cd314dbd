/*
 * Declares the account form modes: plain login, login that also requires a verification code,
 * sign-up, and forgotten-password recovery.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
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
        Login,
        LoginNeedVerificationCode,
        Sign,
        ForgetPassword
    }
}
