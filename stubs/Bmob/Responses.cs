// Stand-in for the Bmob SDK's callback and answer types (cn.bmob.http.BmobCallback,
// cn.bmob.response.*, cn.bmob.exception.BmobException), which no registry serves.
using System;
using System.Collections.Generic;

namespace cn.bmob.http
{
    /// <summary>
    /// Called once a request ends: with the answer, or with null and the failure.
    /// </summary>
    public delegate void BmobCallback<T>(T resp, cn.bmob.exception.BmobException exception);
}

namespace cn.bmob.response
{
    public class QueryCallbackData<T>
    {
        public List<T> results { get; set; }
    }

    public class CreateCallbackData
    {
        public string objectId { get; set; }

        public string createdAt { get; set; }
    }

    public class UpdateCallbackData
    {
        public string updatedAt { get; set; }
    }
}

namespace cn.bmob.exception
{
    public class BmobException : Exception
    {
        public BmobException(int code, string message)
            : base(message)
        {
            status = new Status { code = code };
        }

        public Status status { get; }

        public class Status
        {
            public int code { get; set; }
        }
    }
}

namespace cn.bmob.tools
{
    /// <summary>
    /// The program only imports this namespace; this marker keeps it present.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
