/*
 * Extends BmobUser with membership, profile, device and app-install data, and converts a user row
 * to and from Bmob. readFields reads the base part first, then each column: times stay as BmobLong
 * wrappers, most integers are parsed without null checks, and the devices array is turned element
 * by element into Device objects through SimpleJson. write emits the same keys, passing the
 * BmobLong values through Put<long> and the device list under "devices". Device is a plain holder
 * that SimpleJson fills from JSON keys named like its properties.
 */
using cn.bmob.io;
using SimpleJson;
using System.Collections.Generic;

namespace SearchPictureTool_WPF.Model.Bmob
{
    public class UserModel : BmobUser
    {
        /// <summary>
        /// 会员过期时间
        /// </summary>

        public BmobLong vipExpireTime
        {
            get; set;
        }

        /// <summary>
        /// 头像地址
        /// </summary>
        public string avatar
        {
            get; set;
        }

        /// <summary>
        /// 最大双开数量
        /// </summary>

        public int maxDeviceNum
        {
            get; set;
        }

        /// <summary>
        /// 升级的时间
        /// </summary>

        public BmobLong vipActivationTime
        {
            get; set;
        }

        /// <summary>
        /// 会员等级 0是普通用戶 1是年会 2是终身会员
        /// </summary>
        public int vipLevel
        {
            get; set;
        }

        /// <summary>
        /// 会员标签
        /// </summary>
        public string vipLabel
        {
            get; set;
        }

        /// <summary>
        /// 搜索框封面
        /// </summary>
        public string cover
        {
            get; set;
        }

        /// <summary>
        /// 性别 1是男 0是女
        /// </summary>
        public int gender
        {
            get; set;
        }

        /// <summary>
        /// 用户昵称
        /// </summary>
        public string nickname
        {
            get; set;
        }

        /// <summary>
        /// 管理级别
        /// </summary>
        public int accessControl
        {
            get; set;
        }

        /// <summary>
        /// 安装ID
        /// </summary>
        public string installId
        {
            get; set;
        }

        /// <summary>
        /// 版本号
        /// </summary>
        public string versionName
        {
            get; set;
        }

        /// <summary>
        /// APK签名
        /// </summary>
        public string apkSign
        {
            get; set;
        }

        /// <summary>
        /// 版本
        /// </summary>
        public int versionCode
        {
            get; set;
        }

        /// <summary>
        /// 被举报次数
        /// </summary>
        public string reportCount
        {
            get; set;
        }

        /// <summary>
        /// 包名
        /// </summary>
        public string packageName
        {
            get; set;
        }

        /// <summary>
        /// 上次修改的时间差
        /// </summary>
        public BmobLong lastModifyPhoneTime
        {
            get; set;
        }

        /// <summary>
        /// 激活码
        /// </summary>
        public string activationCode
        {
            get; set;
        }

        /// <summary>
        /// 设备
        /// </summary>
        public List<Device> devices
        {
            get; set;
        }

        /// <summary>
        /// 电话号码验证
        /// </summary>
        public bool mobilePhoneNumberVerified
        {
            get; set;
        }

        /// <summary>
        /// 电话号码
        /// </summary>
        public string mobilePhoneNumber
        {
            get; set;
        }

        /// <summary>
        /// Reads the inherited user part first, then the extra columns below.
        /// </summary>
        public override void readFields(BmobInput input)
        {
            base.readFields(input);
            // The three time columns are kept as the BmobLong returned by getLong, with no
            // conversion or default.
            this.vipExpireTime = input.getLong("vipExpireTime");
            this.avatar = input.getString("avatar");
            // maxDeviceNum, vipLevel, gender and accessControl are parsed without null checks, so
            // the row must hold each of them for the read to finish; versionCode is the only
            // integer here that falls back to 0.
            this.maxDeviceNum = int.Parse(input.getInt("maxDeviceNum").ToString());
            this.vipActivationTime = input.getLong("vipActivationTime");
            this.vipLevel = int.Parse(input.getInt("vipLevel").ToString());
            this.vipLabel = input.getString("vipLabel");
            this.cover = input.getString("cover");
            this.gender = int.Parse(input.getInt("gender").ToString());
            this.nickname = input.getString("nickname");
            this.accessControl = int.Parse(input.getInt("accessControl").ToString());
            this.installId = input.getString("installId");
            this.versionName = input.getString("versionName");
            this.apkSign = input.getString("apkSign");
            this.versionCode = input.getInt("versionCode") == null ? 0 : int.Parse(input.getInt("versionCode").ToString());
            // reportCount is a string column in this model and is read with getString.
            this.reportCount = input.getString("reportCount");
            this.packageName = input.getString("packageName");
            this.lastModifyPhoneTime = input.getLong("lastModifyPhoneTime");
            this.activationCode = input.getString("activationCode");
            input.Get<SimpleJson.JsonArray>("devices");
            // The list is rebuilt on every read, so reading again replaces the devices instead of
            // adding to them; an empty array gives an empty list, while the array itself must be
            // present for the loop to run.
            this.devices = new List<Device>();
            foreach (object item in input.Get<SimpleJson.JsonArray>("devices"))
            {
                // Each element's string form is handed to SimpleJson, which builds a Device from
                // it.
                this.devices.Add(
                    SimpleJson.SimpleJson.DeserializeObject<Device>(item.ToString())
                    );
            }
            // mobilePhoneNumberVerified is parsed without a null check, so the row must hold it.
            this.mobilePhoneNumberVerified = bool.Parse(input.getBoolean("mobilePhoneNumberVerified").ToString());
            this.mobilePhoneNumber = input.getString("mobilePhoneNumber");
        }
        /// <summary>
        /// Writes the same keys readFields reads, after the base user part.
        /// </summary>
        public override void write(BmobOutput output, bool all)
        {
            base.write(output, all);
            // The BmobLong time values go through Put<long>, matching how readFields takes them
            // from getLong.
            output.Put<long>("vipExpireTime", this.vipExpireTime);
            output.Put("avatar", this.avatar);
            output.Put("maxDeviceNum", this.maxDeviceNum);
            output.Put<long>("vipActivationTime", this.vipActivationTime);
            output.Put("vipLevel", this.vipLevel);
            output.Put("vipLabel", this.vipLabel);
            output.Put("cover", this.cover);
            output.Put("gender", this.gender);
            output.Put("nickname", this.nickname);
            output.Put("accessControl", this.accessControl);
            output.Put("installId", this.installId);
            output.Put("versionName", this.versionName);
            output.Put("apkSign", this.apkSign);
            output.Put("versionCode", this.versionCode);
            output.Put("reportCount", this.reportCount);
            output.Put("packageName", this.packageName);
            output.Put<long>("lastModifyPhoneTime", this.lastModifyPhoneTime);
            output.Put("activationCode", this.activationCode);
            // The whole device list is put under the single "devices" key that readFields reads
            // back as an array.
            output.Put<Device>("devices", this.devices);
            output.Put("mobilePhoneNumberVerified", this.mobilePhoneNumberVerified);
            output.Put("mobilePhoneNumber", this.mobilePhoneNumber);
        }

        /// <summary>
        /// Plain property holder for one entry of the devices array; maxSleepInterval and
        /// lastActiveTime are longs, and the rest are strings.
        /// </summary>
        public class Device
        {
            public long maxSleepInterval
            {
                get;set;
            }

            public string deviceId
            {
                get;set;
            }

            public string model
            {
                get;set;
            }

            public long lastActiveTime
            {
                get;set;
            }

            public string brand
            {
                get;set;
            }
        }
    }
}
