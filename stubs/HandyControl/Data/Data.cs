// Stand-in for HandyControl.Data (the HandyControl library, which no registry serves). Written from
// the program's calls: the result a TextBox.VerifyFunc returns, and the event data of
// SearchBar.SearchStarted.
using System.Windows;

namespace HandyControl.Data
{
    public enum ResultType
    {
        Success,
        Failed
    }

    /// <summary>
    /// The result of a check: Data tells whether it passed, Message is the text to show.
    /// </summary>
    public class OperationResult<T>
    {
        public T Data { get; set; }

        public string Message { get; set; }

        public ResultType ResultType { get; set; }
    }

    /// <summary>
    /// Event data that carries one value (Info).
    /// </summary>
    public class FunctionEventArgs<T> : RoutedEventArgs
    {
        public FunctionEventArgs(T info)
        {
            Info = info;
        }

        public T Info { get; set; }
    }
}
