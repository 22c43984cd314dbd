/*
 * Maps a response listing payment records. Each entry has a username, a pay type, trade numbers, a
 * paid flag, an integer receipt amount, a trade status and two long time values.
 */
namespace SearchPictureTool_WPF.Model.ApiModel
{
    public class DevoteListModel
    {
        public int code { get; set; }
        public Datum[] data { get; set; }
        public class Datum
        {
            public int id { get; set; }
            public string username { get; set; }
            public int payType { get; set; }
            public string outTradeNo { get; set; }
            public bool isPayed { get; set; }
            public string platformTradeNo { get; set; }
            public int receiptAmount { get; set; }
            public string tradeStatus { get; set; }
            public long gmtPayment { get; set; }
            public long current_time { get; set; }
        }
    }
}
