namespace SearchPictureTool_WPF.Resource
{
    /// <summary>
    /// Keys come in three forms: "favorite/..." paths, Chinese category names joined by an
    /// underscore, and hex identifiers. Callers have to send each one as written.
    /// </summary>
    public class HuabanModelType
    {
        /// <summary>
        /// 可以使用下面三个参数来获取不同的推荐壁纸 favorite/photography     photography 摄影       favorite/travel_places      travel_places 风景     favorite/anime       anime 动漫
        /// </summary>
        public const string Anime = "favorite/anime"; //动漫二次元

        /// <summary>
        /// Beauty and People carry the same trailing comment, but their values differ.
        /// </summary>
        public const string Photography = "favorite/photography"; //风景人文

        public const string TravelPlaces = "favorite/travel_places"; //风景自然
        public const string Beauty = "favorite/beauty"; //明星美女

        public const string People = "favorite/people"; //明星美女

        public const string Illustration = "移动端壁纸_插画"; //插画

        public const string Antiquities = "插画绘画_古风"; //古风

        public const string Art = "5567cfeb3b0d313bc965f18f"; //创意艺术

        public const string Animal = "5459b62e586df50df83e0c3a";

        public const string AnimalGIF = "搞笑萌宠_GIF"; //动图

        public const string CuteBiaoQing = "表情_萌表情"; //萌宠可妮

        public const string TouXiangKT = "头像_卡通"; //卡通

        public const string TouXiangQL = "头像_情侣"; //情侣

        public const string JinXuanTouXiang = "55670380586df543f2fb7642"; //头像
    }
}
