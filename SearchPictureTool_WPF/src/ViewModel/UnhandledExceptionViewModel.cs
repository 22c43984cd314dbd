/*
 * Holds the text shown by the unhandled-exception window. It starts empty and is filled in
 * asynchronously after construction.
 */
using SearchPictureTool_WPF.Util;
using System;

namespace SearchPictureTool_WPF.ViewModel
{
    /// <summary>
    /// 未处理异常窗口的视图模型
    /// </summary>
    public class UnhandledExceptionViewModel : BaseViewModel
    {
        private string exceptionMessage = string.Empty;
        /// <summary>
        /// 异常信息（含设备与版本信息）
        /// </summary>
        public string ExceptionMessage
        {
            get { return exceptionMessage; }
            set
            {
                exceptionMessage = value;
                OnPropertyChanged("ExceptionMessage");
            }
        }

        public UnhandledExceptionViewModel(Exception e)
        {
            Init(e);
        }

        /// <summary>
        /// This is async void, so the constructor returns before the message is ready. The
        /// property's change notification updates the window when the message arrives.
        /// </summary>
        private async void Init(Exception e)
        {
            // 异常信息由 ExceptionUtils 异步生成（读取系统版本），生成后再显示
            ExceptionMessage = await ExceptionUtils.BuildExceptionMessage(e);
        }
    }
}
