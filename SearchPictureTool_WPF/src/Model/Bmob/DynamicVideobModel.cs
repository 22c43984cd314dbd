/*
 * Carries one video entry, with a video address, a cover image, a title, a heat count and a theme
 * flag, between a Bmob row and the application. readFields and write use the same five keys.
 */
using cn.bmob.io;

namespace SearchPictureTool_WPF.Model.Bmob
{
    public class DynamicVideobModel : BmobTable
    {
        /// <summary>
        /// 视频地址
        /// </summary>
        public string videoUrl
        {
            get; set;
        }

        /// <summary>
        /// 封面地址
        /// </summary>
        public string imageUrl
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
        /// 热度
        /// </summary>
        public int heat
        {
            get; set;
        }

        /// <summary>
        /// 动漫主题
        /// </summary>
        public bool acgTheme
        {
            get; set;
        }

        public override void readFields(BmobInput input)
        {
            base.readFields(input);
            this.videoUrl = input.getString("videoUrl");
            this.imageUrl = input.getString("imageUrl");

            this.title = input.getString("title");
            // A missing heat value becomes 0; a stored 250 comes back as text and is parsed to
            // 250.
            this.heat = input.getInt("heat") == null ? 0 : int.Parse(input.getInt("heat").ToString());

            // The boolean column follows the integer pattern: a missing acgTheme reads as false,
            // otherwise the wrapper's text, such as "True", is parsed by bool.Parse, which ignores
            // letter case.
            this.acgTheme = input.getBoolean("acgTheme") == null ? false : bool.Parse(input.getBoolean("acgTheme").ToString());
        }
        public override void write(BmobOutput output, bool all)
        {
            base.write(output, all);

            output.Put("videoUrl", videoUrl);
            output.Put("imageUrl", imageUrl);
            output.Put("title", title);
            output.Put("heat", heat);
            output.Put("acgTheme", acgTheme);
        }
    }
}
