/*
 * Holds a list of pins. Each pin has its text, board and stored file. File builds image addresses
 * by joining a fixed host root with the file's key, either plain for the full image or with a
 * width suffix for a smaller one. Board carries only counters and metadata.
 */
using System;

namespace SearchPictureTool_WPF.Model
{
    [Serializable]
    public class HuaBanModel
    {
        public Pin[] pins { get; set; }
        public class Pin
        {
            public long pin_id { get; set; }
            public int board_id { get; set; }
            public string raw_text { get; set; }
            public File file { get; set; }
            public Board board { get; set; }
        }

        public class File
        {
            public string bucket { get; set; }
            public string key { get; set; }
            public string type { get; set; }
            public int width { get; set; }
            public int height { get; set; }
            public int frames { get; set; }
            public string theme { get; set; }
            /// <summary>
            /// Appends "_fw320" to the key on a fixed host. For example, key "abc" ends the URL
            /// with "/abc_fw320". A null key becomes an empty string in the interpolation, so the
            /// URL would end in "/_fw320".
            /// </summary>
            public string GetSmallImgUrl()
            {
                return $"http://img.hb.aicdn.com/{key}_fw320";
            }
            /// <summary>
            /// Same host and key with no suffix. A null key leaves the URL ending at "/".
            /// </summary>
            public string GetBigImgUrl()
            {
                return $"http://img.hb.aicdn.com/{key}";
            }
        }

        /// <summary>
        /// Has no pins array of its own; pins link to a board through board_id and this object.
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
        }
    }
}
