/*
 * Describes one page of single-image results. It has the same status and Data paging wrapper as
 * the album-list model, but as its own type, so instances of the two cannot be swapped. Each
 * object_list element joins the image's photo, its album, message text, timestamps and counters,
 * and an optional item holding a price and an icon.
 */
using System;

namespace SearchPictureTool_WPF.Model
{
    [Serializable]
    public class DuitangImgModel
    {
        public int status { get; set; }
        public Data data { get; set; }

        public class Data
        {
            public int total { get; set; }
            public int next_start { get; set; }
            /// <summary>
            /// The result entries; paging uses next_start and more in this same Data block.
            /// </summary>
            public Object_List[] object_list { get; set; }
            public int more { get; set; }
            public int limit { get; set; }
        }

        public class Object_List
        {
            public Album album { get; set; }
            public Photo photo { get; set; }
            public string msg { get; set; }
            public int id { get; set; }
            public int buyable { get; set; }
            /// <summary>
            /// The add time appears in three forms: a raw string, a display string and an integer
            /// timestamp. Nothing keeps them in agreement.
            /// </summary>
            public string add_datetime { get; set; }
            public string add_datetime_pretty { get; set; }
            public int add_datetime_ts { get; set; }
            public int sender_id { get; set; }
            public int like_id { get; set; }
            public int favorite_count { get; set; }
            public string extra_type { get; set; }
            public bool is_certify_user { get; set; }
            /// <summary>
            /// Optional nested object; null when the entry has none.
            /// </summary>
            public Item item { get; set; }
        }

        public class Album
        {
            public int id { get; set; }
            public string name { get; set; }
            public int count { get; set; }
            public int category { get; set; }
            public string[] covers { get; set; }
            public int status { get; set; }
            public int like_count { get; set; }
            public int actived_at { get; set; }
            public int favorite_count { get; set; }
            public int favorite_id { get; set; }
            public int visit_count { get; set; }
        }

        public class Photo
        {
            public int width { get; set; }
            public int height { get; set; }
            public string path { get; set; }
            /// <summary>
            /// size and frame_number are plain ints, unlike the object-typed sizes used in some
            /// other models.
            /// </summary>
            public int size { get; set; }
            public int frame_number { get; set; }
        }

        public class Item
        {
            /// <summary>
            /// A float, so decimal prices are held only approximately; for example, 0.1 is not
            /// stored exactly.
            /// </summary>
            public float price { get; set; }
            public string icon_url { get; set; }
        }

    }
}
