/*
 * Maps a response whose data holds two payment entries, wx_pay and ali_pay, each with its own QR
 * code URL and trade number. Both entry classes have the same two fields.
 */
namespace SearchPictureTool_WPF.Model.ApiModel
{
    public class DevoteModel
    {
        public int code { get; set; }
        public Data data { get; set; }

        public class Data
        {
            public Wx_Pay wx_pay { get; set; }
            public Ali_Pay ali_pay { get; set; }
        }

        public class Wx_Pay
        {
            public string qr_code_url { get; set; }
            public string out_trade_no { get; set; }
        }

        public class Ali_Pay
        {
            public string qr_code_url { get; set; }
            public string out_trade_no { get; set; }
        }
    }
}
