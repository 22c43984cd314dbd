/*
 * Holds one cover-image record and converts it to and from a Bmob row. readFields reads each
 * column by key after the base class has read its part, and write emits the same keys. Integer
 * columns are null-checked and become 0 when absent, while string columns are taken as returned.
 * category is still read and written alongside boardName, so a row loaded and saved again keeps
 * its category value.
 */
using cn.bmob.io;

namespace SearchPictureTool_WPF.Model.Bmob
{
    /// <summary>
    /// 首页封面
    ///     1. 首页的封面
    ///     2. 每日推荐的封面
    ///     3. 插画版面的封面
    ///     4. 每个功能的封面
    ///     5. 版本更新封面
    ///     ......
    /// </summary>
    public class CoverImageModel : BmobTable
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
        /// 微缩略图Url
        /// </summary>
        public string smallImageUrl
        {
            get; set;
        }

        /// <summary>
        /// 原图URL
        /// </summary>
        public string largeImageUrl
        {
            get; set;
        }

        /// <summary>
        /// 原图宽度
        /// </summary>
        public int width
        {
            get; set;
        }

        /// <summary>
        /// 原图高度
        /// </summary>
        public int height
        {
            get; set;
        }

        /// <summary>
        /// 简介
        /// </summary>
        public string content
        {
            get; set;
        }

        /// <summary>
        /// 图片跳转类别
        /// </summary>
        public string uriType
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
        /// 板块的名字
        /// </summary>
        public string boardName
        {
            get; set;
        }

        /// <summary>
        /// 套系（已经弃用，换成boardName）
        /// </summary>
        public string category
        {
            get; set;
        }

        public override void readFields(BmobInput input)
        {
            base.readFields(input);
            // Each integer column uses the same pattern: a null result means the row lacks the
            // column and the property becomes 0; otherwise the wrapper's text, for example "12",
            // is parsed back to 12.
            this.ranking = input.getInt("ranking") == null ? 0 : int.Parse(input.getInt("ranking").ToString());
            this.reportCount = input.getInt("reportCount") == null ? 0 : int.Parse(input.getInt("reportCount").ToString());

            this.smallImageUrl = input.getString("smallImageUrl");
            this.largeImageUrl = input.getString("largeImageUrl");

            this.width = input.getInt("width") == null ? 0 : int.Parse(input.getInt("width").ToString());
            this.height = input.getInt("height") == null ? 0 : int.Parse(input.getInt("height").ToString());

            this.content = input.getString("content");
            this.uriType = input.getString("uriType");

            this.title = input.getString("title");
            this.boardName = input.getString("boardName");

            // category travels in both directions, so a row saved from this object carries the
            // value it was loaded with.
            this.category = input.getString("category");
        }
        /// <summary>
        /// Put is called for every property, including ones still at default values such as a
        /// ranking of 0, and the base class writes its part first.
        /// </summary>
        public override void write(BmobOutput output, bool all)
        {
            base.write(output, all);
            output.Put("ranking", ranking);
            output.Put("reportCount", reportCount);
            output.Put("smallImageUrl", smallImageUrl);
            output.Put("largeImageUrl", largeImageUrl);
            output.Put("width", width);
            output.Put("height", height);
            output.Put("content", content);

            output.Put("uriType", uriType);
            output.Put("title", title);
            output.Put("boardName", boardName);
            output.Put("category", category);
        }
    }
}
