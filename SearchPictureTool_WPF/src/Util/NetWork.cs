/*
 * Sends HTTP requests, uploads files and starts downloads. getHttpWebRequest wraps
 * getHttpWebRequestRaw and turns its response into text. getHttpWebRequestRaw builds the message:
 * GET parameters go into the query string, and other methods get a string or form body, caller
 * headers, and optional signature and token headers from AddTicketAndTokenHeaders. Each call
 * creates its own HttpClient and handler, so nothing is shared between calls except a
 * CookieContainer the caller passes in. DownloadFile starts a WebClient download and sends its
 * events either to a listener or, by tag, to static page handlers chosen in SetDownloadHandler.
 */
using SearchPictureTool_WPF.View;
using SearchPictureTool_WPF.View.Control;
using SearchPictureTool_WPF.WebViewCallback;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace SearchPictureTool_WPF.Util
{
    /// <summary>
    /// 网络请求：接口请求、上传文件、下载文件
    /// </summary>
    public static class NetWork
    {
        /// <summary>
        /// 下载监听：下载进度与下载完成
        /// </summary>
        public interface DownloadCallback
        {
            /// <summary>
            /// The WebClient is the sender. Only listeners and some tags get progress events; most
            /// tags only hear about completion.
            /// </summary>
            void ProgressChanged(object sender, DownloadProgressChangedEventArgs e);
            /// <summary>
            /// e.UserState holds the save path, and e.Error or e.Cancelled should be checked before
            /// the file is used.
            /// </summary>
            void Completed(object sender, AsyncCompletedEventArgs e);
        }

        /// <summary>
        /// 请求并返回响应文本；网络异常或状态码不是2xx时返回空字符串
        /// </summary>
        /// <param name="url">地址</param>
        /// <param name="paramList">参数：List&lt;KeyValuePair&lt;string, string&gt;&gt;（GET拼到地址后，POST作表单）或字符串（GET拼到地址后，POST作请求体，如JSON）</param>
        /// <param name="contentType">字符串请求体的类型</param>
        /// <param name="encoding">请求体和响应的编码，默认UTF-8</param>
        /// <param name="heardDic">请求头</param>
        /// <param name="cookieContainer">Cookie</param>
        /// <param name="method">GET或POST</param>
        /// <param name="isNeedTikcet">带时间戳和签名请求头</param>
        /// <param name="needToken">带登录token请求头（heardDic已有token时用它的）</param>
        /// <param name="isGzip">接受gzip/deflate压缩的响应</param>
        /// <param name="noCache">不用缓存</param>
        /// <returns></returns>
        public static async Task<string> getHttpWebRequest(string url, object paramList = null, string contentType = "application/x-www-form-urlencoded", Encoding encoding = null, List<KeyValuePair<string, string>> heardDic = null, CookieContainer cookieContainer = null, string method = "GET", bool isNeedTikcet = false, bool needToken = false, bool isGzip = false, bool noCache = false)
        {
            // getHttpWebRequestRaw already turns its own failures into null, so this catch covers
            // failures while reading the body.
            try
            {
                using (HttpResponseMessage response = await getHttpWebRequestRaw(url, paramList, contentType, encoding, heardDic, cookieContainer, method, isNeedTikcet, needToken, isGzip, noCache))
                {
                    // A null response and a non-2xx status such as 404 both give an empty string,
                    // the same as a successful empty body.
                    if (response == null || !response.IsSuccessStatusCode)
                    {
                        return string.Empty;
                    }
                    // Without an explicit encoding, ReadAsStringAsync uses the charset named in
                    // the response's Content-Type.
                    if (encoding == null)
                    {
                        return await response.Content.ReadAsStringAsync();
                    }
                    // A given encoding overrides any charset the server declares.
                    return encoding.GetString(await response.Content.ReadAsByteArrayAsync());
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 请求并返回响应本身（状态码不论）；网络异常时返回null。参数同getHttpWebRequest
        /// </summary>
        /// <returns></returns>
        public static async Task<HttpResponseMessage> getHttpWebRequestRaw(string url, object paramList = null, string contentType = "application/x-www-form-urlencoded", Encoding encoding = null, List<KeyValuePair<string, string>> heardDic = null, CookieContainer cookieContainer = null, string method = "GET", bool isNeedTikcet = false, bool needToken = false, bool isGzip = false, bool noCache = false)
        {
            // Every exception, including a malformed URL, a refused connection or a timeout, ends
            // in the null return below.
            try
            {
                // Only these two parameter types are understood; any other object leaves both null
                // and sends no parameters.
                List<KeyValuePair<string, string>> formList = paramList as List<KeyValuePair<string, string>>;
                string body = paramList as string;
                // An empty method becomes GET, and lowercase input such as "post" is uppercased.
                HttpMethod httpMethod = new HttpMethod(string.IsNullOrEmpty(method) ? "GET" : method.ToUpper());
                if (httpMethod == HttpMethod.Get)
                {
                    // GET的参数拼到地址后面
                    string query = formList != null ? string.Join("&", formList.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? string.Empty))) : body;
                    // For example, url "a?x=1" with the pair ("q","b c") becomes "a?x=1&q=b%20c".
                    // A string parameter is appended as it is, without escaping.
                    if (!string.IsNullOrEmpty(query))
                    {
                        url += (url.Contains("?") ? "&" : "?") + query;
                    }
                }
                HttpRequestMessage request = new HttpRequestMessage(httpMethod, url);
                if (httpMethod != HttpMethod.Get)
                {
                    // A string body takes precedence over the form list. With neither, an empty
                    // url-encoded form is still sent.
                    request.Content = body != null ? new StringContent(body, encoding ?? Encoding.UTF8, contentType) : (HttpContent)new FormUrlEncodedContent(formList ?? new List<KeyValuePair<string, string>>());
                }
                if (heardDic != null)
                {
                    foreach (var heard in heardDic)
                    {
                        // TryAddWithoutValidation returns false instead of throwing, so a header
                        // that belongs on the content, such as Content-Type, is quietly dropped.
                        request.Headers.TryAddWithoutValidation(heard.Key, heard.Value);
                    }
                }
                if (isNeedTikcet || needToken)
                {
                    // This runs after the caller's headers are added, so a caller-supplied token
                    // can be detected and kept.
                    await AddTicketAndTokenHeaders(request, formList, heardDic, isNeedTikcet, needToken);
                }
                if (noCache)
                {
                    // Adds Cache-Control: no-cache to the request.
                    request.Headers.CacheControl = new CacheControlHeaderValue() { NoCache = true };
                }
                // A shared CookieContainer carries cookies between calls, and the handler stores
                // response cookies back into it.
                HttpClientHandler handler = new HttpClientHandler();
                if (cookieContainer != null)
                {
                    handler.CookieContainer = cookieContainer;
                }
                if (isGzip)
                {
                    handler.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                }
                using (HttpClient client = new HttpClient(handler))
                {
                    // 响应内容已读入内存，client释放后仍可读取
                    return await client.SendAsync(request);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 票据和token请求头（取token要用到主窗口，所以单独放在这里）
        /// 票据：timestamp为Utils.GetHeaderCalculateTimestamp()，ticket为表单参数加上timestamp的签名（ApiSignHelper：按键排序、拼上密钥后取MD5）
        /// </summary>
        private static async Task AddTicketAndTokenHeaders(HttpRequestMessage request, List<KeyValuePair<string, string>> formList, List<KeyValuePair<string, string>> heardDic, bool isNeedTikcet, bool needToken)
        {
            // The timestamp is both sent as a header and included in the signed pairs, so the two
            // must come from the same value.
            if (isNeedTikcet)
            {
                string timestamp = Utils.GetHeaderCalculateTimestamp().ToString();
                // The copy keeps the added timestamp out of the caller's list, which has already
                // been used for the query or body.
                List<KeyValuePair<string, string>> signList = new List<KeyValuePair<string, string>>(formList ?? new List<KeyValuePair<string, string>>());
                signList.Add(new KeyValuePair<string, string>("timestamp", timestamp));
                request.Headers.TryAddWithoutValidation("timestamp", timestamp);
                // Only form pairs and the timestamp are signed, so a string body is not covered by
                // the ticket.
                request.Headers.TryAddWithoutValidation("ticket", await new ScreenSaver_WPF.Util.ApiSignHelper(signList).GetSign());
            }
            // The key check is case-sensitive, so a caller header named "Token" does not stop a
            // second token being added.
            if (needToken && (heardDic == null || !heardDic.Any(p => p.Key == "token")))
            {
                request.Headers.TryAddWithoutValidation("token", Utils.GetToken());
            }
        }

        /// <summary>
        /// 上传文件（multipart/form-data），返回响应文本；失败返回null
        /// fileField或filePath为空时只发送表单字段
        /// </summary>
        /// <param name="url">地址</param>
        /// <param name="fileField">文件字段名</param>
        /// <param name="filePath">文件路径</param>
        /// <param name="form">表单字段</param>
        /// <returns></returns>
        public static async Task<string> UploadFile(string url, string fileField, string filePath, NameValueCollection form = null)
        {
            // Every failure returns null, the same as a non-2xx status, including a missing file
            // or an unreachable host.
            try
            {
                using (MultipartFormDataContent content = new MultipartFormDataContent())
                {
                    if (form != null)
                    {
                        foreach (string key in form.AllKeys)
                        {
                            // The NameValueCollection indexer joins repeated values with commas,
                            // so a key added twice is sent as one field holding "a,b"; a null
                            // value is sent as empty text.
                            content.Add(new StringContent(form[key] ?? string.Empty), key);
                        }
                    }
                    if (!string.IsNullOrEmpty(fileField) && !string.IsNullOrEmpty(filePath))
                    {
                        // The whole file is read into memory before sending, so memory use grows
                        // with file size.
                        ByteArrayContent fileContent = new ByteArrayContent(File.ReadAllBytes(filePath));
                        fileContent.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                        // Only the last segment of the path is sent as the file name.
                        content.Add(fileContent, fileField, Path.GetFileName(filePath));
                    }
                    using (HttpClient client = new HttpClient())
                    using (HttpResponseMessage response = await client.PostAsync(url, content))
                    {
                        if (!response.IsSuccessStatusCode)
                        {
                            return null;
                        }
                        return await response.Content.ReadAsStringAsync();
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 下载文件到path。WebClient的请求头"url"带着下载地址，完成处理方法靠它找到是哪个下载；
        /// 完成事件的UserState是保存路径。
        /// 有listener时进度和完成回调listener，否则回调tag对应的处理方法；"ImageList"只下载文件
        /// </summary>
        /// <param name="url">下载地址</param>
        /// <param name="path">保存路径</param>
        /// <param name="tag">发起下载的地方</param>
        /// <param name="listener">下载监听</param>
        public static void DownloadFile(string url, string path, string tag, DownloadCallback listener = null)
        {
            // Each download gets its own WebClient, so handlers attached here fire for this
            // download only.
            WebClient webClient = new WebClient();
            // This header is also sent to the server with the download request.
            webClient.Headers.Add("url", url);
            // A listener takes precedence, and the tag is then ignored.
            if (listener != null)
            {
                webClient.DownloadProgressChanged += listener.ProgressChanged;
                webClient.DownloadFileCompleted += listener.Completed;
            }
            else if (!string.IsNullOrEmpty(tag) && tag != "ImageList")
            {
                SetDownloadHandler(webClient, tag);
            }
            // Returns at once. WebClient raises progress and completion events through the calling
            // thread's synchronization context, such as the UI thread when started from it.
            webClient.DownloadFileAsync(new Uri(url), path, path);
        }

        /// <summary>
        /// 按tag挂上下载进度和完成的处理方法（用到各页面类型，所以单独放在这里）
        /// </summary>
        private static void SetDownloadHandler(WebClient webClient, string tag)
        {
            // Tags must match exactly, including case. An unknown tag attaches nothing, so the
            // file downloads without any notice, as with "ImageList".
            switch (tag)
            {
                case "liveWallpaper":
                    webClient.DownloadFileCompleted += LiveWallpaperPage.Completed;
                    break;
                case "liveWallpaper_Main":
                    webClient.DownloadProgressChanged += MainWindow.ProgressChanged;
                    webClient.DownloadFileCompleted += MainWindow.Completed;
                    break;
                case "PlayList":
                    webClient.DownloadProgressChanged += MainWindow.ProgressChangedForPlayList;
                    webClient.DownloadFileCompleted += MainWindow.CompletedForPlayList;
                    break;
                case "PlayListStatic":
                    webClient.DownloadFileCompleted += MainWindow.CompletedForPlayListStatic;
                    break;
                // nameof yields "DesktopWallpaperUtil", so callers must pass that exact class name
                // as the tag.
                case nameof(DesktopWallpaperUtil):
                    webClient.DownloadFileCompleted += DesktopWallpaperUtil.CompletedForDesktopWallpaperUtil;
                    break;
                case "TimingWallpaper_Copy":
                    webClient.DownloadFileCompleted += TimingWallpaperPage.Completed;
                    break;
                case "ImageViewPage":
                    webClient.DownloadProgressChanged += ImageViewPage.ProgressChanged;
                    webClient.DownloadFileCompleted += ImageViewPage.Completed;
                    break;
                case "Update":
                    webClient.DownloadProgressChanged += CheckUpdateDialog.ProgressChangedForUpdate;
                    webClient.DownloadFileCompleted += CheckUpdateDialog.CompletedForUpdate;
                    break;
                case "Emotion":
                    webClient.DownloadFileCompleted += EmoticonWindow.Completed;
                    break;
                case "JsbridgeCallback_SetWallpaper":
                    webClient.DownloadFileCompleted += JsbridgeCallback.Completed_SetWallpaper;
                    break;
                case "JsbridgeCallback_Copy":
                    webClient.DownloadFileCompleted += JsbridgeCallback.Completed_Copy;
                    break;
                case "ImageListMore_vir":
                    webClient.DownloadFileCompleted += VirtualizingWrapImgListUserControl.Completed;
                    break;
                case "ImageListMore":
                    webClient.DownloadFileCompleted += WaterFallImgListUserControl.Completed;
                    break;
            }
        }
    }
}
