using System.IO.Pipes;
using System.Text;
using System.Threading.Tasks;

namespace SearchPictureTool_WPF.Util
{
    /// <summary>
    /// 进程间通信
    /// </summary>
    public class PipeUtil
    {
        /// <summary>
        /// 发送队列：动态壁纸进程每次连接只读一条消息，所以消息排队逐条发送
        /// </summary>
        private static Task sendQueue = Task.CompletedTask;
        private static readonly object sendQueueLock = new object();

        /// <summary>
        /// Queues the message and returns at once. Each message waits for the one before it to be
        /// read, then for the player to connect; the task ends once the player has read it and
        /// closed the connection. Failures are swallowed.
        /// </summary>
        public static Task PipeSend(string str)
        {
            lock (sendQueueLock)
            {
                sendQueue = sendQueue.ContinueWith(_ => Send(str), TaskScheduler.Default).Unwrap();
                return sendQueue;
            }
        }

        private static async Task Send(string str)
        {
            try
            {
                // The pipe name must match the one the player connects to; one server at a time
                // waits for one client and carries one message.
                using var pipe = new NamedPipeServerStream("LiveWallpaper_Core", PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
                await pipe.WaitForConnectionAsync();
                var _writeData = Encoding.UTF8.GetBytes(str);
                pipe.Write(_writeData, 0, _writeData.Length);
                // 等对方读完并关闭连接，再放下一条
                await pipe.ReadAsync(new byte[1], 0, 1);
                pipe.Close();
            }
            catch (System.Exception)
            {
            }
        }
    }
}
