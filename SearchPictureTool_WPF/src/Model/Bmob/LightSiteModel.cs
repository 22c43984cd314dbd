/*
 * Stores one entry of a plugin-style list: display data (name, icon, introduction), routing data,
 * a group, a minimum version, integer ordering fields and three flags. readFields reads each key
 * into its property after the base class, and write puts back the same thirteen keys. Integer
 * columns and two of the flags default to 0 or false when the row lacks them. The string columns
 * are copied as returned, with no checks on their content.
 */
using cn.bmob.io;

namespace SearchPictureTool_WPF.Model.Bmob
{
    public class LightSiteModel : BmobTable
    {
        /// <summary>
        /// 排名
        /// </summary>
        public int ranking
        {
            get; set;
        }

        /// <summary>
        /// 被举报次数
        /// </summary>
        public int reportCount
        {
            get; set;
        }

        /// <summary>
        /// 是否热门
        /// </summary>
        public bool hotPlugin
        {
            get; set;
        }

        /// <summary>
        /// 是否是会员专属小插件
        /// </summary>
        public bool vipPlugin
        {
            get; set;
        }

        /// <summary>
        /// 名字
        /// </summary>
        public string name
        {
            get; set;
        }

        /// <summary>
        /// 顺序
        /// </summary>
        public int order
        {
            get; set;
        }

        /// <summary>
        /// 路由地址
        /// </summary>
        public string routeUrl
        {
            get; set;
        }

        /// <summary>
        /// 路由类型
        /// </summary>
        public string routeType
        {
            get; set;
        }

        /// <summary>
        /// 路由图标
        /// </summary>
        public string iconUrl
        {
            get; set;
        }

        /// <summary>
        /// 简介
        /// </summary>
        public string introduce
        {
            get; set;
        }

        /// <summary>
        /// 功能类别
        /// </summary>
        public string pluginGroup
        {
            get; set;
        }

        /// <summary>
        /// 最低支持版本
        /// </summary>
        public string minimumVersion
        {
            get; set;
        }

        /// <summary>
        /// 是否关闭该插件
        /// </summary>
        public bool close
        {
            get; set;
        }
        public override void readFields(BmobInput input)
        {
            base.readFields(input);

            // Integer columns: null means absent and gives 0; a present value such as 5 is turned
            // into text and parsed back to 5.
            this.ranking = input.getInt("ranking") == null ? 0 : int.Parse(input.getInt("ranking").ToString());
            this.reportCount = input.getInt("reportCount") == null ? 0 : int.Parse(input.getInt("reportCount").ToString());

            // hotPlugin and vipPlugin become false when the row does not hold them.
            this.hotPlugin = input.getBoolean("hotPlugin") == null ? false : bool.Parse(input.getBoolean("hotPlugin").ToString());
            this.vipPlugin = input.getBoolean("vipPlugin") == null ? false : bool.Parse(input.getBoolean("vipPlugin").ToString());

            this.name = input.getString("name");
            // order gets the same null check as ranking, so a row without it reads as 0.
            this.order = input.getInt("order") == null ? 0 : int.Parse(input.getInt("order").ToString());

            this.routeUrl = input.getString("routeUrl");
            this.routeType = input.getString("routeType");

            this.iconUrl = input.getString("iconUrl");
            this.introduce = input.getString("introduce");

            this.pluginGroup = input.getString("pluginGroup");
            this.minimumVersion = input.getString("minimumVersion");

            // close is the only flag here parsed without a null check, so the row must contain
            // close for the read to finish.
            this.close = bool.Parse(input.getBoolean("close").ToString());
        }
        /// <summary>
        /// Writes the same keys in the same pairs as readFields; a change to one method's key list
        /// needs the same change in the other.
        /// </summary>
        public override void write(BmobOutput output, bool all)
        {
            base.write(output, all);
            output.Put("ranking", ranking);
            output.Put("reportCount", reportCount);

            output.Put("hotPlugin", hotPlugin);
            output.Put("vipPlugin", vipPlugin);

            output.Put("name", name);
            output.Put("order", order);

            output.Put("routeUrl", routeUrl);
            output.Put("routeType", routeType);

            output.Put("iconUrl", iconUrl);
            output.Put("introduce", introduce);

            output.Put("pluginGroup", pluginGroup);
            output.Put("minimumVersion", minimumVersion);

            output.Put("close", close);
        }
    }
}
