/*
 * Describes one page of album-list results. A status code wraps a Data block that holds paging
 * values and an object_list array. Each list element holds counts, cover paths, its owning user
 * and sample photos. There is no logic; paging is left to callers, which read next_start and more
 * from Data.
 */
using System;

namespace SearchPictureTool_WPF.Model
{
    [Serializable]
    public class DuitangBoardModel
    {
        public int status { get; set; }
        public Data data { get; set; }

        public class Data
        {
            public int total { get; set; }
            /// <summary>
            /// next_start, more and limit are plain ints; nothing here computes the next request
            /// from them.
            /// </summary>
            public int next_start { get; set; }
            public Object_List[] object_list { get; set; }
            public int more { get; set; }
            public int limit { get; set; }
        }

        public class Object_List
        {
            public int id { get; set; }
            public string name { get; set; }
            public string desc { get; set; }
            public int count { get; set; }
            public int category { get; set; }
            /// <summary>
            /// Cover entries are bare strings, while selection_blogs below carry width, height and
            /// path for each photo.
            /// </summary>
            public string[] covers { get; set; }
            public User user { get; set; }
            public object[] tags { get; set; }
            public int status { get; set; }
            public int like_count { get; set; }
            /// <summary>
            /// created_at is a string while actived_at is an int, so the two cannot be compared
            /// without conversion.
            /// </summary>
            public string created_at { get; set; }
            public int actived_at { get; set; }
            public int favorite_count { get; set; }
            public int favorite_id { get; set; }
            /// <summary>
            /// Each element wraps one Photo. The array is null rather than empty if never set.
            /// </summary>
            public Selection_Blogs[] selection_blogs { get; set; }
            public int visit_count { get; set; }
            public string date_str { get; set; }
        }

        public class User
        {
            public int id { get; set; }
            public string username { get; set; }
            public string avatar { get; set; }
            public string[] identity { get; set; }
            public bool is_certify_user { get; set; }
        }

        public class Selection_Blogs
        {
            public Photo photo { get; set; }
        }

        public class Photo
        {
            public int width { get; set; }
            public int height { get; set; }
            public string path { get; set; }
        }

    }
}
