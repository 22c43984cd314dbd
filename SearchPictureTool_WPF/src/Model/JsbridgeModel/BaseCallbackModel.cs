/*
 * Generic callback reply with a numeric code, an untyped data payload, a type string and an error
 * message.
 */
using System;
using System.Web;

namespace SearchPictureTool_WPF.Model.JsbridgeModel
{
    public class BaseCallbackModel
    {
        public int code { get; set; }

        public Object data { get; set; }

        public string type { get; set; }

        public string error_msg { get; set; }
    }
}
