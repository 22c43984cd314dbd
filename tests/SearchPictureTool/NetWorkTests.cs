/*
 * Runs NetWork's request helpers against a local echo server. The server answers with the method,
 * raw URL, content type and body it got, so each test can see exactly what was sent. The tests
 * cover query building for GET, form versus typed bodies for POST, and the empty text versus raw
 * response on an error status. They also cover multipart upload, and a download whose completion
 * comes through a DownloadCallback.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using SearchPictureTool_WPF.Util;
using Tests.Support;
using Xunit;

namespace Tests.SearchPictureTool
{
    public class NetWorkTests
    {
        /// <summary>Answers with what the request carried: method, path and query, content type and body.</summary>
        private static LocalHttpServer EchoServer()
        {
            // The echo holds one field per line, so tests can match the first line alone with
            // StartsWith or compare the whole answer.
            return new LocalHttpServer(context =>
            {
                string body;
                // The body is read to its end before answering. For a GET it is empty, so the
                // third line is blank.
                using (var reader = new StreamReader(context.Request.InputStream))
                {
                    body = reader.ReadToEnd();
                }
                byte[] answer = System.Text.Encoding.UTF8.GetBytes(
                    $"{context.Request.HttpMethod} {context.Request.RawUrl}\n{context.Request.ContentType}\n{body}");
                context.Response.OutputStream.Write(answer, 0, answer.Length);
            });
        }

        [Fact]
        public async Task Get_AppendsTheEscapedParameterListToTheQuery()
        {
            using (var server = EchoServer())
            {
                // The value mixes non-ASCII text, spaces and an ampersand to exercise escaping of
                // each parameter value.
                var paramList = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("word", "猫 & 狗"),
                    new KeyValuePair<string, string>("page", "1"),
                };

                string result = await NetWork.getHttpWebRequest(server.BaseUrl + "search?src=pc", paramList);

                // The list is joined to the existing "src=pc" query with "&". Each character of 猫
                // becomes its UTF-8 bytes percent-encoded (%E7%8C%AB), a space becomes %20 and "&"
                // becomes %26. StartsWith is used because the content type and empty body lines
                // follow.
                Assert.StartsWith("GET /search?src=pc&word=%E7%8C%AB%20%26%20%E7%8B%97&page=1\n", result);
            }
        }

        [Fact]
        public async Task Post_SendsAParameterListAsAFormAndAStringAsABodyOfItsType()
        {
            using (var server = EchoServer())
            {
                // In a form body a space is encoded as "+", so "1 3" must arrive as "phone=1+3".
                var form = new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("phone", "1 3") };

                string formResult = await NetWork.getHttpWebRequest(server.BaseUrl + "api/user/login", form, method: "POST");
                // The method is given in lower case here and must still go out as POST. The JSON
                // string is sent with its given type plus a UTF-8 charset.
                string jsonResult = await NetWork.getHttpWebRequest(server.BaseUrl + "api/captcha/valid", "{\"id\":\"猫\"}", "application/json", method: "post");

                Assert.Equal("POST /api/user/login\napplication/x-www-form-urlencoded\nphone=1+3", formResult);
                Assert.Equal("POST /api/captcha/valid\napplication/json; charset=utf-8\n{\"id\":\"猫\"}", jsonResult);
            }
        }

        [Fact]
        public async Task ErrorStatus_GivesEmptyTextButTheRawResponse()
        {
            // Every request gets status 500 with a small JSON body.
            using (var server = new LocalHttpServer(context =>
            {
                context.Response.StatusCode = 500;
                byte[] answer = System.Text.Encoding.UTF8.GetBytes("{\"code\":500}");
                context.Response.OutputStream.Write(answer, 0, answer.Length);
            }))
            {
                // The text helper gives an empty string for an error status and drops the body.
                Assert.Equal(string.Empty, await NetWork.getHttpWebRequest(server.BaseUrl + "api/vip/check"));

                // The raw helper hands back the response itself, with status and body, and the
                // caller disposes it.
                using (var response = await NetWork.getHttpWebRequestRaw(server.BaseUrl + "api/vip/check"))
                {
                    Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
                    Assert.Equal("{\"code\":500}", await response.Content.ReadAsStringAsync());
                }
            }
        }

        [Fact]
        public async Task UploadFile_SendsTheFileAndFormFieldsAsMultipart()
        {
            // A unique temp name keeps runs apart. The ".jpg" name must show up in the multipart
            // filename.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".jpg");
            File.WriteAllText(file, "picture-bytes");
            try
            {
                using (var server = EchoServer())
                {
                    string result = await NetWork.UploadFile(server.BaseUrl + "api/upload/imageFile", "image", file,
                        new NameValueCollection { { "type", "feedback" } });

                    Assert.StartsWith("POST /api/upload/imageFile\nmultipart/form-data", result);
                    // The regex accepts the part name and filename quoted or unquoted, since
                    // multipart writers differ on quoting.
                    Assert.Matches("name=\"?image\"?; filename=\"?" + Path.GetFileName(file), result);
                    Assert.Contains("picture-bytes", result);
                    // The form field's part may carry further header lines between its name and
                    // the blank line before its value "feedback".
                    Assert.Matches("name=\"?type\"?\r\n(.*\r\n)*\r\nfeedback\r\n", result);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public async Task DownloadFile_ReportsCompletionToTheListenerWithTheUrlHeader()
        {
            // The download target is a unique temp path, removed in finally whether or not the
            // test passes.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".zip");
            try
            {
                using (var server = new LocalHttpServer(context =>
                {
                    // Setting ContentLength64 sends an exact length, so the client knows the five
                    // bytes are the whole file.
                    context.Response.ContentLength64 = 5;
                    context.Response.OutputStream.Write(new byte[] { 1, 2, 3, 4, 5 }, 0, 5);
                }))
                {
                    string url = server.BaseUrl + "files/widget.zip";
                    var listener = new Listener();

                    // DownloadFile returns before the transfer ends. The result only arrives
                    // through the listener's Completed call.
                    NetWork.DownloadFile(url, path, "InteractionDesktopViewModel", listener);

                    // Racing the completion against a ten-second delay bounds the wait. If the
                    // delay wins, Assert.Same fails instead of the test hanging.
                    Assert.Same(listener.Done.Task, await Task.WhenAny(listener.Done.Task, Task.Delay(10000)));
                    Assert.Null((await listener.Done.Task).Error);
                    Assert.Equal(url, listener.Url);
                    Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, File.ReadAllBytes(path));
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Records the completion args and the WebClient's "url" header so the test can await and
        /// inspect them.
        /// </summary>
        private class Listener : NetWork.DownloadCallback
        {
            /// <summary>
            /// RunContinuationsAsynchronously keeps the awaiting test from running inline on the
            /// WebClient's callback thread inside SetResult.
            /// </summary>
            public readonly TaskCompletionSource<AsyncCompletedEventArgs> Done = new TaskCompletionSource<AsyncCompletedEventArgs>(TaskCreationOptions.RunContinuationsAsynchronously);

            public string Url;

            /// <summary>
            /// Progress is not checked. The body stays empty because the callback type requires the
            /// method.
            /// </summary>
            public void ProgressChanged(object sender, DownloadProgressChangedEventArgs e)
            {
            }

            public void Completed(object sender, AsyncCompletedEventArgs e)
            {
                // The sender is the WebClient that ran the download. Its "url" header must hold
                // the address it fetched.
                Url = (sender as WebClient).Headers.Get("url");
                Done.SetResult(e);
            }
        }
    }
}
