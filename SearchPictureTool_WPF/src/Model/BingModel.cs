/*
 * Mirrors an image-search response as nested plain properties. The top level holds tracing fields
 * and an answers array. Each Answer holds an images array, and each Image holds its URLs, size,
 * format and publish date. There is no behaviour, so consumers walk answers, then images, and must
 * handle null arrays themselves.
 */
using System;

namespace SearchPictureTool_WPF.Model
{
    public class BingModel
    {
        public string _type { get; set; }
        public string version { get; set; }
        public string traceId { get; set; }
        public string impressionGuid { get; set; }
        public string pingUrlBase { get; set; }
        public string pageLoadPingUrl { get; set; }
        /// <summary>
        /// Images are reached through this array, not from the top level, so reading any image
        /// takes two array lookups.
        /// </summary>
        public Answer[] answers { get; set; }
        public class Answer
        {
            public string _type { get; set; }
            public string readLink { get; set; }
            public string webSearchUrl { get; set; }
            public int totalEstimatedMatches { get; set; }
            public Image[] images { get; set; }
            public int nextOffsetAddCount { get; set; }
            public bool displayShoppingSourcesBadges { get; set; }
            public bool displayRecipeSourcesBadges { get; set; }
        }

        public class Image
        {
            public string name { get; set; }
            public string webSearchUrl { get; set; }
            public string webSearchUrlPingSuffix { get; set; }
            public string thumbnailUrl { get; set; }
            /// <summary>
            /// A DateTime value, not a string, so whatever fills this object has to produce a
            /// parsable date.
            /// </summary>
            public DateTime datePublished { get; set; }
            public string contentUrl { get; set; }
            public string hostPageUrl { get; set; }
            public string hostPageUrlPingSuffix { get; set; }
            /// <summary>
            /// A plain int byte count, so sizes above 2,147,483,647 cannot be held.
            /// </summary>
            public int contentSize { get; set; }
            public string encodingFormat { get; set; }
            public string hostPageDisplayUrl { get; set; }
            public int width { get; set; }
            public int height { get; set; }
            /// <summary>
            /// Holds only the thumbnail's width and height. The thumbnail's address lives in
            /// thumbnailUrl on the same Image.
            /// </summary>
            public Thumbnail thumbnail { get; set; }
            public string imageInsightsToken { get; set; }
            public string imageId { get; set; }
            public Insightssourcessummary insightsSourcesSummary { get; set; }
        }

        public class Thumbnail
        {
            public int width { get; set; }
            public int height { get; set; }
        }

        public class Insightssourcessummary
        {
            public int shoppingSourcesCount { get; set; }
            public int recipeSourcesCount { get; set; }
        }
    }
}
