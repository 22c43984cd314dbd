/*
 * Login result shapes: LoginSuccessModel pairs a user profile with a device id, and
 * LoginSuccessfulModel holds that profile. The profile includes VIP levels, the session token, and
 * expiry and timestamp values stored as 64-bit integers.
 */
using System;


namespace SearchPictureTool_WPF.Model.JsbridgeModel
{
    public class LoginSuccessModel
    {
        public LoginSuccessfulModel userInfo { get; set; }

        public string deviceId { get; set; }
    }

    public class LoginSuccessfulModel:BaseModel
    {
        public string userId { get; set; }

        public string phoneNum { get; set; }

        public string username { get; set; }

        public string avatarUrl { get; set; }

        public string coverUrl { get; set; }

        public int gender { get; set; }

        /// <summary>
        /// vipType and pcVipType are separate, and each has its own past-due time and vitality
        /// past-due time below.
        /// </summary>
        public int vipType { get; set; }

        public int pcVipType { get; set; }

        public Int64 vipPastDueTime { get; set; }

        public Int64 pcVipPastDueTime { get; set; }

        public int vipLabelLevel { get; set; }

        public string vipLabel { get; set; }

        public Int64 createTime { get; set; }

        public Int64 updateTime { get; set; }

        public Int64 vitalityVipPastDueTime { get; set; }

        public Int64 vitalityPcVipPastDueTime { get; set; }

        public string token { get; set; }

        public string accountSign { get; set; }

        public string webBackground { get; set; }
    }
}
