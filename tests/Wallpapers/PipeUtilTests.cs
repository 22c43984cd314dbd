using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading.Tasks;
using SearchPictureTool_WPF.Util;
using Xunit;

namespace Tests.Wallpapers
{
    /// <summary>
    /// The pipe between SearchPictureTool_WPF (PipeUtil, the server) and LiveWallpaper_Core_2
    /// (App.PipeRead, the client) on the pipe "LiveWallpaper_Core". The reader here reads as PipeRead
    /// does: connect, one Read of at most 65535 bytes, close, and connect again for the next message.
    /// </summary>
    public class PipeUtilTests
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(20);

        /// <summary>
        /// One PipeRead pass. Off Windows a reconnect can reach the server that is just closing and
        /// read nothing; LiveWallpaper_Core_2 then reads again, as it does after any message, so empty
        /// reads are skipped here.
        /// </summary>
        private static string ReadMessage()
        {
            DateTime deadline = DateTime.Now + Timeout;
            while (DateTime.Now < deadline)
            {
                try
                {
                    using (var pipeRead = new NamedPipeClientStream(".", "LiveWallpaper_Core", PipeDirection.InOut, PipeOptions.None))
                    {
                        pipeRead.Connect((int)Timeout.TotalMilliseconds);
                        var buffer = new byte[65535];
                        var bytes = pipeRead.Read(buffer, 0, buffer.Length);
                        if (bytes > 0)
                        {
                            return Encoding.UTF8.GetString(buffer, 0, bytes);
                        }
                    }
                }
                catch (IOException)
                {
                }
            }
            throw new TimeoutException("no message on the pipe");
        }

        [Fact]
        public async Task PipeSend_MessageReachesTheReader()
        {
            Task sent = PipeUtil.PipeSend("close");

            Assert.Equal("close", ReadMessage());
            Assert.Same(sent, await Task.WhenAny(sent, Task.Delay(Timeout)));
        }

        [Fact]
        public async Task PipeSend_MessagesSentBeforeTheReaderConnects_AllArriveInOrder()
        {
            PipeUtil.PipeSend("{\"AudioScreen\":\"-1\"}");
            Task last = PipeUtil.PipeSend("close");

            var read = new List<string> { ReadMessage(), ReadMessage() };

            Assert.Equal(new[] { "{\"AudioScreen\":\"-1\"}", "close" }, read);
            Assert.Same(last, await Task.WhenAny(last, Task.Delay(Timeout)));
        }
    }
}
