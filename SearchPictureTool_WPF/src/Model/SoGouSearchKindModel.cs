using System.Web;

namespace SearchPictureTool_WPF.Model
{
    public class SoGouSearchKindModel
    {
        /// <summary>
        /// 关键词使用带“+”的字符串即为搜索多个关键词中的 , 使用带“|”的即搜索的关键字是否为本体大图，即整站最美的图片，清晰度最高的大图也就是本体，而关键字（多个关键字我们使用+进行链接）
        /// </summary>
        public int mode { get; set; }

        /// <summary>
        /// 2：话题/ 6：摄影 /7：街拍/ 9：高清 /10：美女 /11：明星 /12：动漫/13：风景/14：娱乐 /16：游戏 /17：图表/18：车模/19：情感/22：设计/23：其他
        /// </summary>
        public int dm { get; set; }

        /// <summary>
        /// 0为全部，1大小图，2横图， 3有水印，4无文字，5长图，6GIF图，7多图， 8广告图，9摄影图，10头像，11漫画图，12内含文字，13表情图
        /// </summary>

        public int mood { get; set; }
        /// <summary>
        /// cwidth and cheight have no listed codes, unlike the fields around them.
        /// </summary>
        public int cwidth { get; set; }
        public int cheight { get; set; }

        /// <summary>
        /// 0今天，1一周内，2一月内，3半年内，4一年内，5更早
        /// </summary>
        public int st { get; set; }

        /// <summary>
        /// Every filter starts at -1, the same value Reset restores, so a new instance and a reset
        /// one are identical.
        /// </summary>
        public SoGouSearchKindModel()
        {
            mode = dm = mood = cwidth = cheight = st = -1;
        }

        /// <summary>
        /// Keep this in step with the constructor. Both must list every filter field, or a reset
        /// leaves an old value behind.
        /// </summary>
        public void Reset()
        {
            mode = dm = mood = cwidth = cheight = st = -1;
        }



    }
}
