using System.IO.Pipes;
using System.Text;

namespace SearchPictureTool_WPF.Util
{
    /// <summary>
    /// 进程间通信
    /// </summary>
    public class PipeUtil
    {
        /// <summary>
        /// Async void: the caller returns before a client connects, and failures are swallowed.
        /// </summary>
        public static async void PipeSend(string str)
        {
            try
            {
                // The pipe name must match the one the player connects to; each call makes one
                // server that waits for one client.
                var pipe = new NamedPipeServerStream("LiveWallpaper_Core", PipeDirection.InOut);
                await pipe.WaitForConnectionAsync();
                var _writeData = Encoding.UTF8.GetBytes(str);
                pipe.Write(_writeData, 0, _writeData.Length);
                pipe.Close();
            }
            catch (System.Exception)
            {
            }
        }
    }
}
