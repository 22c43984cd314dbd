/*
 * Maps a VIP check response: a code, an error_msg of any type and a Data record with a can_receive
 * flag, two long times and an integer VIP type.
 */
namespace SearchPictureTool_WPF.Model.ApiModel
{
    public class VipCheckModel
    {
        public int code { get; set; }
        public Data data { get; set; }
        public object error_msg { get; set; }

        public class Data
        {
            public bool can_receive { get; set; }
            public long current_vip_expire_time { get; set; }
            public long last_vip_time { get; set; }
            public int vip_type { get; set; }
        }
    }
}
