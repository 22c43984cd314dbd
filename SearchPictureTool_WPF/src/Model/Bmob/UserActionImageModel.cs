/*
 * Holds an image record with layout flags (fullScreen, computerWrapper, wrapper, bigSize), an
 * integer id and the usual image columns, and converts it to and from a Bmob row. readFields reads
 * fifteen keys after the base class, and write emits the same fifteen. Flags default to false and
 * most integers to 0 when absent, but id has no such fallback. Strings are copied as returned.
 */
using cn.bmob.io;


namespace SearchPictureTool_WPF.Model.Bmob
{
    public class UserActionImageModel : BmobTable
    {
        /// <summary>
        /// 图片跳转类别
        /// </summary>
        public string uriType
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
        /// 全屏
        /// </summary>
        public bool fullScreen
        {
            get; set;
        }

        /// <summary>
        /// 电脑壁纸版面
        /// </summary>
        public bool computerWrapper
        {
            get; set;
        }

        /// <summary>
        /// 包装
        /// </summary>
        public bool wrapper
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
        /// 模块大图
        /// </summary>
        public bool bigSize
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
        /// The base class reads its part first, then each column is read by a key equal to the
        /// property name.
        /// </summary>
        public override void readFields(BmobInput input)
        {
            base.readFields(input);
            this.uriType = input.getString("uriType");
            this.boardName = input.getString("boardName");

            // Each layout flag is a separate column; a missing one reads as false, so a row with
            // none of them set leaves all four false.
            this.fullScreen = input.getBoolean("fullScreen") == null ? false : bool.Parse(input.getBoolean("fullScreen").ToString());

            this.computerWrapper = input.getBoolean("computerWrapper") == null ? false : bool.Parse(input.getBoolean("computerWrapper").ToString());
            this.wrapper = input.getBoolean("wrapper") == null ? false : bool.Parse(input.getBoolean("wrapper").ToString());
            // id is parsed without a null check, so the row must carry an id for the read to
            // finish.
            this.id = int.Parse(input.getInt("id").ToString());

            this.bigSize = input.getBoolean("bigSize") == null ? false : bool.Parse(input.getBoolean("bigSize").ToString());
            this.content = input.getString("content");

            this.title = input.getString("title");
            // height, width, ranking and reportCount are null-checked and become 0 when absent; a
            // stored 800 is read as text and parsed to 800.
            this.height = input.getInt("height") == null ? 0 : int.Parse(input.getInt("height").ToString());

            this.width = input.getInt("width") == null ? 0 : int.Parse(input.getInt("width").ToString());
            this.largeImageUrl = input.getString("largeImageUrl");

            this.smallImageUrl = input.getString("smallImageUrl");
            this.ranking = input.getInt("ranking") == null ? 0 : int.Parse(input.getInt("ranking").ToString());

            this.reportCount = input.getInt("reportCount") == null ? 0 : int.Parse(input.getInt("reportCount").ToString());

        }
        /// <summary>
        /// Puts all fifteen properties back in readFields order, flags included even when false.
        /// </summary>
        public override void write(BmobOutput output, bool all)
        {
            base.write(output, all);
            output.Put("uriType", uriType);
            output.Put("boardName", boardName);
            output.Put("fullScreen", fullScreen);
            output.Put("computerWrapper", computerWrapper);
            output.Put("wrapper", wrapper);
            output.Put("id", id);
            output.Put("bigSize", bigSize);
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
