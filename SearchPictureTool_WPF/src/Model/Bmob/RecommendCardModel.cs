/*
 * Represents a recommendation card with content, image, tip and title strings, an integer type and
 * a justType flag, copied to and from a Bmob row under the same six keys.
 */
using cn.bmob.io;

namespace SearchPictureTool_WPF.Model.Bmob
{
    public class RecommendCardModel : BmobTable
    {
        /// <summary>
        /// 内容
        /// </summary>
        public string content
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
        /// 智能超链接
        /// </summary>
        public string tip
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

        public int type
        {
            get; set;
        }

        public bool justType
        {
            get; set;
        }

        public override void readFields(BmobInput input)
        {
            base.readFields(input);
            this.content = input.getString("content");
            this.imageUrl = input.getString("imageUrl");

            this.tip = input.getString("tip");
            this.title = input.getString("title");

            // type and justType are parsed without null checks, so the row must hold both for
            // readFields to finish.
            this.type = int.Parse(input.getInt("type").ToString());
            this.justType = bool.Parse(input.getBoolean("justType").ToString());
        }
        /// <summary>
        /// Writes the six keys readFields reads, after the base class has written its part.
        /// </summary>
        public override void write(BmobOutput output, bool all)
        {
            base.write(output, all);

            output.Put("content", content);
            output.Put("imageUrl", imageUrl);
            output.Put("tip", tip);
            output.Put("title", title);
            output.Put("type", type);
            output.Put("justType", justType);

        }
    }
}
