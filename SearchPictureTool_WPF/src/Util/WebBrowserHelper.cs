using Microsoft.Web.WebView2.Core;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;

namespace SearchPictureTool_WPF.Util
{
    /// <summary>
    /// Edge WebView2 运行时的检查与安装
    /// </summary>
    public class WebBrowserHelper
    {
        /// <summary>
        /// WebView2 运行时在线安装程序(Evergreen Bootstrapper)的下载地址
        /// </summary>
        private const string EdgeWebViewSetupUrl = "https://go.microsoft.com/fwlink/p/?LinkId=2124703";

        /// <summary>
        /// 获取已安装的WebView2运行时版本,未安装(或无法检查)时返回null
        /// </summary>
        public static string CheckEdgeWebViewVersion()
        {
            try
            {
                // Passing null asks for the installed Evergreen runtime. When none is found the
                // call throws, and the catch turns that into null.
                return CoreWebView2Environment.GetAvailableBrowserVersionString(null);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 获取已安装的WebView2运行时版本,未安装时返回空字符串
        /// </summary>
        public static string CheckEdgeWebViewVersionWithEmpty()
        {
            return CheckEdgeWebViewVersion() ?? string.Empty;
        }

        /// <summary>
        /// WebView2运行时是否已安装
        /// </summary>
        public static bool CheckEdgeWebView()
        {
            return !string.IsNullOrEmpty(CheckEdgeWebViewVersion());
        }

        /// <summary>
        /// 下载并启动WebView2运行时的安装程序(静默安装),安装在后台进行;
        /// 下载失败或用户拒绝授权时返回false
        /// </summary>
        public static bool InstallEdgeWebView()
        {
            try
            {
                // The file name in the temp folder is fixed, so each run overwrites the previous
                // download.
                string setupPath = Path.Combine(Path.GetTempPath(), "MicrosoftEdgeWebview2Setup.exe");
                using (WebClient webClient = new WebClient())
                {
                    webClient.DownloadFile(EdgeWebViewSetupUrl, setupPath);
                }
                // UseShellExecute lets the shell raise the elevation prompt; declining it throws,
                // which lands in the catch. Start does not wait, so true means the installer was
                // launched, not that it finished.
                Process.Start(new ProcessStartInfo(setupPath, "/silent /install") { UseShellExecute = true });
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
