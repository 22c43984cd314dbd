/*
 * Describes one page of image-search results as a tree of plain auto-properties. The top-level
 * object holds paging and logging fields and a linkData array. Each Linkdata entry holds its URLs,
 * sizes, titles and integer flags, plus nested replaceUrl and detailRSResult arrays. No member has
 * logic, validation or defaults, so every value stays exactly as the code that fills it sets it.
 */
using System;

namespace SearchPictureTool_WPF.Model
{
    /// <summary>
    /// [Serializable] applies only to BaiduImgModel itself. The nested types Addata,
    /// Emojidisplaydata, Linkdata, Replaceurl and Detailrsresult carry no such attribute of their
    /// own.
    /// </summary>
    [Serializable]
    public class BaiduImgModel
    {
        public string gsm { get; set; }
        /// <summary>
        /// Members typed object keep whatever runtime value was assigned, so callers must test or
        /// cast them before use. A member that is never set stays null.
        /// </summary>
        public object imgPreviewFlag { get; set; }
        public Addata adData { get; set; }
        public object cmsData { get; set; }
        public Emojidisplaydata emojiDisplayData { get; set; }
        public object isPathologyQuery { get; set; }
        /// <summary>
        /// The array of result entries. It is null rather than empty when never assigned, so
        /// callers must check it before iterating.
        /// </summary>
        public Linkdata[] linkData { get; set; }
        /// <summary>
        /// Stored as int, not bool; nothing here limits it to 0 or 1. The same holds for the is*,
        /// isGif and similar flag fields in Linkdata.
        /// </summary>
        public int hasMore { get; set; }
        public object[] relateSearch { get; set; }
        public int querycate { get; set; }
        public int querycate83 { get; set; }
        public string bfe_log_id { get; set; }
        /// <summary>
        /// Each of these two wrapper types holds a single object-typed member and nothing else.
        /// </summary>
        public class Addata
        {
            public object wisealaad { get; set; }
        }

        public class Emojidisplaydata
        {
            public object EmojiResult { get; set; }
        }

        /// <summary>
        /// One result entry. It keeps three size pairs side by side: oriWidth/oriHeight,
        /// width/height and tnWidth/tnHeight. No relation between them is computed or enforced
        /// here.
        /// </summary>
        public class Linkdata
        {
            public int aiInfoType { get; set; }
            public string hoverUrl { get; set; }
            public int dataId { get; set; }
            public int id { get; set; }
            public string di { get; set; }
            public string thumbnailUrl { get; set; }
            public string aiPrice { get; set; }
            public string contSign { get; set; }
            public object faceNum { get; set; }
            public string freeDesign { get; set; }
            public string fromUrl { get; set; }
            public string fromUrlHost { get; set; }
            public string fromUrlRealHost { get; set; }
            public int oriHeight { get; set; }
            public int tnHeight { get; set; }
            public int height { get; set; }
            public int width { get; set; }
            public string simid { get; set; }
            public int imgSetCount { get; set; }
            public string imageNewsDate { get; set; }
            public int isGif { get; set; }
            public int isCopyright { get; set; }
            public int isStored { get; set; }
            public string objurlSign { get; set; }
            /// <summary>
            /// objurl here and objUrl in Replaceurl differ only in letter case, but they are
            /// separate properties on separate types.
            /// </summary>
            public string objurl { get; set; }
            public int partnerId { get; set; }
            public string pictureId { get; set; }
            public int personalized { get; set; }
            /// <summary>
            /// Each element pairs one objUrl with one fromUrl. An entry may hold several pairs or a
            /// null array.
            /// </summary>
            public Replaceurl[] replaceUrl { get; set; }
            public string setSign { get; set; }
            public string imageSetTag { get; set; }
            public int imgSpn { get; set; }
            public int srcType { get; set; }
            public object fromSrcName { get; set; }
            public string oriTitle { get; set; }
            public string titleShow { get; set; }
            public string setTitle { get; set; }
            public string desc { get; set; }
            public string imageFormat { get; set; }
            public int oriWidth { get; set; }
            public int tnWidth { get; set; }
            public int isImageSet { get; set; }
            public string title { get; set; }
            public string LikeNum { get; set; }
            public int isEcoRes { get; set; }
            /// <summary>
            /// Each element pairs a thumbnail URL and a query string with an integer score. No
            /// ordering by score is applied here.
            /// </summary>
            public Detailrsresult[] detailRSResult { get; set; }
            public object fromSrcShow { get; set; }
            public string strategyAssessment { get; set; }
            public string imgPositionParam { get; set; }
            public object publishTime { get; set; }
            public object sourceName { get; set; }
            public object picShowStyle { get; set; }
            public int isTitleExport { get; set; }
            public int isHostExport { get; set; }
        }

        public class Replaceurl
        {
            public string objUrl { get; set; }
            public string fromUrl { get; set; }
        }

        public class Detailrsresult
        {
            public string rsThumburl { get; set; }
            public string relateSearchQuery { get; set; }
            public int score { get; set; }
        }
    }
}
