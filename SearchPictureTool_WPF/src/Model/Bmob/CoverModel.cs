/*
 * Represents a search-box cover entry with a tag, an image address and three integer fields, read
 * from and written to Bmob under keys that match the property names.
 */
using cn.bmob.io;

namespace SearchPictureTool_WPF.Model.Bmob
{
    /// <summary>
    /// 搜索框的封面
    /// </summary>
    public class CoverModel : BmobTable
    {
        /// <summary>
        /// 标签
        /// </summary>
        public string tag
        {
            get; set;
        }

        /// <summary>
        /// 图片地址
        /// </summary>
        public string imageUrl
        {
            get; set;
        }

        /// <summary>
        /// id
        /// </summary>
        public int id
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

        public override void readFields(BmobInput input)
        {
            base.readFields(input);
            this.tag = input.getString("tag");
            this.imageUrl = input.getString("imageUrl");

            // id is parsed without the null check used for ranking and reportCount, so the row
            // must carry an id for the read to finish, while the other two fall back to 0.
            this.id = int.Parse(input.getInt("id").ToString());
            this.ranking = input.getInt("ranking") == null ? 0 : int.Parse(input.getInt("ranking").ToString());

            this.reportCount = input.getInt("reportCount") == null ? 0 : int.Parse(input.getInt("reportCount").ToString());

        }
        /// <summary>
        /// Writes the five keys readFields reads, in the same order.
        /// </summary>
        public override void write(BmobOutput output, bool all)
        {
            base.write(output, all);
            output.Put("tag", tag);
            output.Put("imageUrl", imageUrl);
            output.Put("id", id);
            output.Put("ranking", ranking);
            output.Put("reportCount", reportCount);
        }
    }
}
