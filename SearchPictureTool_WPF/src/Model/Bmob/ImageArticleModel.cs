/*
 * Describes an image article entry with routing data, membership visibility flags, a close flag,
 * ordering and a hot marker, and converts it between a Bmob row and properties. readFields takes
 * strings as returned, treats a missing boolean column as false and parses integers from the
 * wrapper's text. write emits the same thirteen keys, in the order readFields reads them. Each key
 * is the property name as written, so renaming a property without its key breaks the mapping.
 */
using cn.bmob.io;


namespace SearchPictureTool_WPF.Model.Bmob
{
    public class ImageArticleModel : BmobTable
    {
        /// <summary>
        /// 图片地址
        /// </summary>
        public string iamgeUrl
        {
            get; set;
        }

        /// <summary>
        /// 路由地址，路径
        /// </summary>
        public string routeUrl
        {
            get; set;
        }

        /// <summary>
        /// 仅仅限制非年费老会员
        /// </summary>
        public bool justNotOldVip
        {
            get; set;
        }

        /// <summary>
        /// 仅仅限制年费会员
        /// </summary>
        public bool justVip
        {
            get; set;
        }

        /// <summary>
        /// 非会员
        /// </summary>
        public bool notVip
        {
            get; set;
        }

        /// <summary>
        /// Read from and written under the "close" key, and false when the row lacks it.
        /// </summary>
        public bool close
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
        /// 最低支持版本
        /// </summary>
        public string minimumVersion
        {
            get; set;
        }

        /// <summary>
        /// 内容
        /// </summary>
        public string content
        {
            get; set;
        }

        /// <summary>
        /// 标题
        /// </summary>
        public string title
        {
            get; set;
        }

        /// <summary>
        /// 文章类型
        /// </summary>
        public string articleType
        {
            get; set;
        }

        /// <summary>
        /// 排序
        /// </summary>
        public int order
        {
            get; set;
        }

        /// <summary>
        /// 是否是热门
        /// </summary>
        public bool hotArticle
        {
            get; set;
        }

        public override void readFields(BmobInput input)
        {
            base.readFields(input);
            this.iamgeUrl = input.getString("iamgeUrl");
            this.routeUrl = input.getString("routeUrl");

            // The four flags are separate columns; each one that is absent reads as false, so a
            // row that sets none of them leaves all four false.
            this.justNotOldVip = input.getBoolean("justNotOldVip") == null ? false : bool.Parse(input.getBoolean("justNotOldVip").ToString());
            this.justVip = input.getBoolean("justVip") == null ? false : bool.Parse(input.getBoolean("justVip").ToString());
            this.notVip = input.getBoolean("notVip") == null ? false : bool.Parse(input.getBoolean("notVip").ToString());
            this.close = input.getBoolean("close") == null ? false : bool.Parse(input.getBoolean("close").ToString());

            this.routeType = input.getString("routeType");
            this.minimumVersion = input.getString("minimumVersion");
            this.content = input.getString("content");

            this.title = input.getString("title");
            this.articleType = input.getString("articleType");

            // order is parsed directly, without the null check used for the boolean columns, so
            // the row has to carry an order value for this method to finish.
            this.order = int.Parse(input.getInt("order").ToString());
            this.hotArticle = input.getBoolean("hotArticle") == null ? false : bool.Parse(input.getBoolean("hotArticle").ToString());

        }

        /// <summary>
        /// Put is called for every flag even when it is false, and for the strings even when
        /// getString gave nothing back.
        /// </summary>
        public override void write(BmobOutput output, bool all)
        {
            base.write(output, all);

            output.Put("iamgeUrl", iamgeUrl);
            output.Put("routeUrl", routeUrl);

            output.Put("justNotOldVip", justNotOldVip);
            output.Put("justVip", justVip);
            output.Put("notVip", notVip);
            output.Put("close", close);

            output.Put("routeType", routeType);
            output.Put("minimumVersion", minimumVersion);
            output.Put("content", content);

            output.Put("title", title);
            output.Put("articleType", articleType);

            output.Put("order", order);
            output.Put("hotArticle", hotArticle);
        }
    }
}
