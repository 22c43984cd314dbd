/*
 * Describes one page of board-search results. A query echo and page number sit beside a boards
 * array. Each Board holds its counters, an Extra, its owner User and a sample of Pin entries, and
 * each Pin holds its File1 data, text metadata and its own Extra2. Two pairs of near-duplicate
 * types exist side by side: File and File1, and Text_Meta and Text_Meta1. Board and Pin refer only
 * to the second type of each pair. Nothing here validates or links the data.
 */
using System;

namespace SearchPictureTool_WPF.Model
{
    [Serializable]
    public class HuaBanBoardSearchModel
    {
        public Query query { get; set; }
        public Board[] boards { get; set; }
        /// <summary>
        /// The top-level page is separate from query.page, and nothing keeps the two in step.
        /// </summary>
        public int page { get; set; }
        public string target { get; set; }

        public class Query
        {
            public string text { get; set; }
            public string type { get; set; }
            public string sort { get; set; }
            public int page { get; set; }
        }

        /// <summary>
        /// ids and counters are int except category_id, which is a string.
        /// </summary>
        public class Board
        {
            public int board_id { get; set; }
            public int user_id { get; set; }
            public string title { get; set; }
            public string description { get; set; }
            public string category_id { get; set; }
            public int seq { get; set; }
            public int pin_count { get; set; }
            public int follow_count { get; set; }
            public int like_count { get; set; }
            public int created_at { get; set; }
            public int updated_at { get; set; }
            public int deleting { get; set; }
            public int is_private { get; set; }
            /// <summary>
            /// Board-level extra data. It differs from the user-level Extra1, which adds job_id,
            /// pro and expire_at.
            /// </summary>
            public Extra extra { get; set; }
            /// <summary>
            /// A sample of pins for this board. Its length need not equal pin_count, since nothing
            /// ties the two together.
            /// </summary>
            public Pin[] pins { get; set; }
            public User user { get; set; }
        }

        public class Extra
        {
            public int collection_id { get; set; }
            public bool is_creation { get; set; }
        }

        public class User
        {
            public int user_id { get; set; }
            public string username { get; set; }
            public string urlname { get; set; }
            public int created_at { get; set; }
            public Avatar avatar { get; set; }
            public Extra1 extra { get; set; }
        }

        /// <summary>
        /// width, height and frames are typed object, so callers must cast them before doing
        /// arithmetic.
        /// </summary>
        public class Avatar
        {
            public int id { get; set; }
            public string farm { get; set; }
            public string bucket { get; set; }
            public string key { get; set; }
            public string type { get; set; }
            public object width { get; set; }
            public object height { get; set; }
            public object frames { get; set; }
        }

        public class Extra1
        {
            public bool is_museuser { get; set; }
            public int job_id { get; set; }
            public int pro { get; set; }
            public int expire_at { get; set; }
        }

        /// <summary>
        /// File has no width or height. Pin uses File1 instead, which adds object-typed sizes.
        /// </summary>
        public class File
        {
            public string bucket { get; set; }
            public string key { get; set; }
            public string type { get; set; }
            public int frames { get; set; }
            public string farm { get; set; }
            public string theme { get; set; }
        }

        /// <summary>
        /// Text_Meta1 below adds mentions. Pin refers to Text_Meta1, not this type.
        /// </summary>
        public class Text_Meta
        {
            public object[] tags { get; set; }
            public bool creation { get; set; }
        }

        public class Pin
        {
            public long pin_id { get; set; }
            public int user_id { get; set; }
            public int board_id { get; set; }
            public int file_id { get; set; }
            public File1 file { get; set; }
            public int media_type { get; set; }
            public string source { get; set; }
            public string link { get; set; }
            public string raw_text { get; set; }
            /// <summary>
            /// Holds tags, mentions and a creation flag for the pin's text; null if absent.
            /// </summary>
            public Text_Meta1 text_meta { get; set; }
            public long via { get; set; }
            public int via_user_id { get; set; }
            /// <summary>
            /// Nullable long, so a missing value stays null, not 0.
            /// </summary>
            public long? original { get; set; }
            public int created_at { get; set; }
            public int like_count { get; set; }
            public int comment_count { get; set; }
            public int repin_count { get; set; }
            public int is_private { get; set; }
            /// <summary>
            /// Holds a single string source_id. It is a separate type from both board and user
            /// extras.
            /// </summary>
            public Extra2 extra { get; set; }
            public string orig_source { get; set; }
            public string[] tags { get; set; }
        }

        public class File1
        {
            public string farm { get; set; }
            public string bucket { get; set; }
            public string key { get; set; }
            public string type { get; set; }
            public object width { get; set; }
            public object height { get; set; }
            public object frames { get; set; }
            public string theme { get; set; }
        }

        public class Text_Meta1
        {
            public object[] tags { get; set; }
            public string[] mentions { get; set; }
            public bool creation { get; set; }
        }

        public class Extra2
        {
            public string source_id { get; set; }
        }

    }
}
