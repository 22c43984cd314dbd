/*
 * Maps a response about one payment: its id, pay type, trade number, whether it is paid, and an
 * integer receipt amount.
 */
namespace SearchPictureTool_WPF.Model.ApiModel
{
    public class DevoteResultModel
    {
        public int code { get; set; }
        public Data data { get; set; }
        public class Data
        {
            public int id { get; set; }
            public int payType { get; set; }
            public string outTradeNo { get; set; }
            public bool isPayed { get; set; }
            public int receiptAmount { get; set; }
        }
    }
}
