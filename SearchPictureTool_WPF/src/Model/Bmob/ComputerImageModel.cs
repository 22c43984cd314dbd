/*
 * Maps an image record to and from Bmob table columns. readFields copies each column into a
 * property, and write puts every property back under the same column name; both call the base
 * class first so its own fields are handled. The eleven column names must match in the two
 * methods, or a written value will not be read back. Integer columns pass through ReadInt, which
 * turns an absent or unreadable value into zero.
 */
using cn.bmob.io;

namespace SearchPictureTool_WPF.Model.Bmob
{
    public class ComputerImageModel : BmobTable
    {
        public string uriType { get; set; }
        public string category { get; set; }
        public string boardName { get; set; }
        public string content { get; set; }
        public string title { get; set; }
        public int height { get; set; }
        public int width { get; set; }
        public string largeImageUrl { get; set; }
        public string smallImageUrl { get; set; }
        /// <summary>
        /// 服务器 - 排序
        /// </summary>
        public int ranking { get; set; }
        /// <summary>
        /// 服务器 - 举报次数
        /// </summary>
        public int reportCount {get;set;}

        public override void readFields(BmobInput input)
        {
            base.readFields(input);
            this.uriType = input.getString("uriType");
            this.category = input.getString("category");
            this.boardName = input.getString("boardName");
            this.content = input.getString("content");
            this.title = input.getString("title");
            // getInt returns a Bmob wrapper, so the value goes through ToString and int.TryParse; a
            // missing or non-numeric column gives zero.
            this.height = ReadInt(input, "height");
            this.width = ReadInt(input, "width");
            this.largeImageUrl = input.getString("largeImageUrl");
            this.smallImageUrl = input.getString("smallImageUrl");
            this.ranking = ReadInt(input, "ranking");
            this.reportCount = ReadInt(input, "reportCount");
        }

        /// <summary>
        /// A stored zero and a missing column both give 0, so callers cannot tell them apart. Text
        /// outside the int range, such as "3000000000", also fails TryParse and gives 0.
        /// </summary>
        private static int ReadInt(BmobInput input, string name)
        {
            var value = input.getInt(name);
            int result;
            return value != null && int.TryParse(value.ToString(), out result) ? result : 0;
        }
        public override void write(BmobOutput output, bool all)
        {
            base.write(output, all);
            output.Put("uriType", this.uriType);
            output.Put("category", this.category);
            output.Put("boardName", this.boardName);
            output.Put("content", this.content);
            output.Put("title", this.title);
            // Writes the int properties as they are, so a zero produced by ReadInt on read is
            // stored back as an actual 0.
            output.Put("height", this.height);
            output.Put("width", this.width);
            output.Put("largeImageUrl", this.largeImageUrl);
            output.Put("smallImageUrl", this.smallImageUrl);
            output.Put("ranking", this.ranking);
            output.Put("reportCount", this.reportCount);
        }
    }
}
