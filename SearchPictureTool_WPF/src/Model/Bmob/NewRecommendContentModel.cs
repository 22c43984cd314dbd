/*
 * Maps a recommended-content record to and from Bmob columns, reading and writing the same six
 * names after the base class handles its own fields.
 */
using cn.bmob.io;

namespace SearchPictureTool_WPF.Model.Bmob
{
    public class NewRecommendContentModel : BmobTable
    {
        public string content { get; set; }
        public string imageUrl { get; set; }
        public string tip { get; set; }
        public string title { get; set; }
        public int type {  get; set; }
        /// <summary>
        /// 只是单纯的 类型 区分而已 如欢迎页几个类型的 否则就是 随机添加类型 和 随机不添加 类型
        /// </summary>
        public bool justType { get; set; }

        public override void readFields(BmobInput input)
        {
            base.readFields(input);
            this.content = input.getString("content");
            this.imageUrl = input.getString("imageUrl");
            this.tip = input.getString("tip");
            this.title = input.getString("title");
            // Uses int.Parse on the value's text, so text that is not a whole number in int range
            // raises an exception rather than defaulting to zero as ComputerImageModel does.
            this.type = int.Parse(input.getInt("type").ToString());
            // bool.Parse accepts only "True" or "False", in any letter case and with surrounding
            // spaces, and throws on anything else.
            this.justType = bool.Parse(input.getBoolean("justType").ToString());
        }
        public override void write(BmobOutput output, bool all)
        {
            base.write(output, all);
            output.Put("content", this.content);
            output.Put("imageUrl", this.imageUrl);
            output.Put("tip", this.tip);
            output.Put("title", this.title);
            output.Put("type", this.type);
            output.Put("justType", this.justType);
        }
    }
}
