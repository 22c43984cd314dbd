/*
 * Maps one avatar image row to an object and back. readFields reads each column by key after the
 * base class, turning integer wrappers into ints through their text form and copying strings as
 * returned. write puts the same eleven keys into the output, and the all flag is only handed to
 * the base class.
 */
using cn.bmob.io;


namespace SearchPictureTool_WPF.Model.Bmob
{
    public class TouXiangImageModel : BmobTable
    {
        /// <summary>
        /// 图片跳转类别
        /// </summary>
        public string uriType
        {
            get; set;
        }

        /// <summary>
        /// 分类
        /// </summary>
        public string category
        {
            get; set;
        }

        /// <summary>
        /// 隶属于的插画版面ID
        /// </summary>
        public string boardName
        {
            get; set;
        }

        /// <summary>
        /// 动态图片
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
        /// 原图像高
        /// </summary>
        public int height
        {
            get; set;
        }

        /// <summary>
        /// 原图像宽
        /// </summary>
        public int width
        {
            get; set;
        }

        /// <summary>
        /// 原图地址
        /// </summary>
        public string largeImageUrl
        {
            get; set;
        }

        /// <summary>
        /// 微缩略图Url
        /// </summary>
        public string smallImageUrl
        {
            get; set;
        }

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
        /// base.readFields runs first so the inherited part of the record is filled before these
        /// columns.
        /// </summary>
        public override void readFields(BmobInput input)
        {
            base.readFields(input);
            // String columns get no default, so an absent one keeps whatever getString returns.
            this.uriType = input.getString("uriType");
            this.category = input.getString("category");

            this.boardName = input.getString("boardName");
            this.content = input.getString("content");

            this.title = input.getString("title");
            // A missing height, width, ranking or reportCount is left at 0.
            this.height = input.getInt("height") == null ? 0 : int.Parse(input.getInt("height").ToString());

            this.width = input.getInt("width") == null ? 0 : int.Parse(input.getInt("width").ToString());
            this.largeImageUrl = input.getString("largeImageUrl");

            this.smallImageUrl = input.getString("smallImageUrl");
            this.ranking = input.getInt("ranking") == null ? 0 : int.Parse(input.getInt("ranking").ToString());

            this.reportCount = input.getInt("reportCount") == null ? 0 : int.Parse(input.getInt("reportCount").ToString());

        }
        /// <summary>
        /// Writes the eleven keys that readFields reads, so a property added to one method needs
        /// the same key in the other to round-trip.
        /// </summary>
        public override void write(BmobOutput output, bool all)
        {
            base.write(output, all);

            output.Put("uriType", uriType);
            output.Put("category", category);
            output.Put("boardName", boardName);
            output.Put("content", content);
            output.Put("title", title);
            output.Put("height", height);
            output.Put("width", width);
            output.Put("largeImageUrl", largeImageUrl);
            output.Put("smallImageUrl", smallImageUrl);
            output.Put("ranking", ranking);
            output.Put("reportCount", reportCount);
        }
    }
}
