/*
 * Describes one page of search results as plain nested properties. The top level holds a query
 * echo, total counts, per-category facet counts, audit data, ads and the main pins array. Each Pin
 * holds its stored file, text, counters, tags and its user, board and via_user objects. Several
 * nested shapes repeat with small differences: User and Via_User, Avatar and Avatar1, and Extra
 * and Extra2. Each is a distinct type, so they cannot be assigned to one another. Nothing here
 * validates, defaults or links the values.
 */
using Newtonsoft.Json;
using System;

namespace SearchPictureTool_WPF.Model
{
    [Serializable]
    public class CaiJiModel
    {
        /// <summary>
        /// Echoes the query text, type, sort and page. Its page is a separate property from the
        /// top-level page, and nothing keeps the two equal.
        /// </summary>
        public Query query { get; set; }
        public int pin_count { get; set; }
        public int board_count { get; set; }
        public int people_count { get; set; }
        public Facets facets { get; set; }
        public Audit_Result audit_result { get; set; }
        /// <summary>
        /// The main result list. It is null, not empty, until assigned.
        /// </summary>
        public Pin[] pins { get; set; }
        public int page { get; set; }
        public Ads ads { get; set; }
        /// <summary>
        /// Typed object[], so elements keep whatever runtime type they were given, and callers must
        /// cast them.
        /// </summary>
        public object[] search_ads { get; set; }
        public string target { get; set; }
        public class Query
        {
            public string text { get; set; }
            public string type { get; set; }
            public string sort { get; set; }
            public int page { get; set; }
        }

        public class Facets
        {
            public Results results { get; set; }
            public int total { get; set; }
        }

        /// <summary>
        /// One integer count per fixed category. Facets.total is stored separately and is not
        /// computed from these counts.
        /// </summary>
        public class Results
        {
            public int design { get; set; }
            public int industrial_design { get; set; }
            public int illustration { get; set; }
            public int games { get; set; }
            public int home { get; set; }
            public int photography { get; set; }
            public int web_app_icon { get; set; }
            public int architecture { get; set; }
            public int other { get; set; }
            public int quotes { get; set; }
            public int art { get; set; }
            public int apparel { get; set; }
            public int geek { get; set; }
            public int anime { get; set; }
            public int diy_crafts { get; set; }
            public int food_drink { get; set; }
            public int modeling_hair { get; set; }
            public int cars_motorcycles { get; set; }
            public int tips { get; set; }
            public int desire { get; set; }
            public int sports { get; set; }
            public int funny { get; set; }
            public int pets { get; set; }
            public int kids { get; set; }
            public int travel_places { get; set; }
            public int beauty { get; set; }
            public int men { get; set; }
            public int wedding_events { get; set; }
            public int film_music_books { get; set; }
            public int data_presentation { get; set; }
            public int education { get; set; }
            public int fitness { get; set; }
            public int people { get; set; }
        }

        public class Audit_Result
        {
            public int count { get; set; }
            public bool voted { get; set; }
        }

        public class Ads
        {
            public Fixedad[] fixedAds { get; set; }
            public object[] normalAds { get; set; }
        }

        public class Fixedad
        {
            public int id { get; set; }
            public string name { get; set; }
            public string link { get; set; }
            /// <summary>
            /// Qualified as CaiJiModel.Image, so it is the nested bucket/key/width/height type
            /// declared below.
            /// </summary>
            public CaiJiModel.Image image { get; set; }
            public int type { get; set; }
            public string placement { get; set; }
            public string category { get; set; }
            public int status { get; set; }
            /// <summary>
            /// Nullable, so an absent value stays null instead of becoming 0.
            /// </summary>
            public int? monopolize { get; set; }
            /// <summary>
            /// startAt and endAt are plain ints with no conversion to DateTime here.
            /// </summary>
            public int startAt { get; set; }
            public int endAt { get; set; }
            public int position { get; set; }
        }

        public class Image
        {
            public string bucket { get; set; }
            public string key { get; set; }
            public int width { get; set; }
            public int height { get; set; }
        }

        public class Pin
        {
            /// <summary>
            /// pin_id, via and original are long, while user_id, board_id, file_id and via_user_id
            /// are int. Only the long fields can hold values above 2,147,483,647.
            /// </summary>
            public long pin_id { get; set; }
            public int user_id { get; set; }
            public int board_id { get; set; }
            public int file_id { get; set; }
            public File file { get; set; }
            public int media_type { get; set; }
            public string source { get; set; }
            public string link { get; set; }
            public string raw_text { get; set; }
            public long via { get; set; }
            public int via_user_id { get; set; }
            /// <summary>
            /// Nullable long, so a pin with no value keeps null, not 0.
            /// </summary>
            public long? original { get; set; }
            /// <summary>
            /// A raw integer timestamp field; no date conversion is done here. The same applies to
            /// created_at and updated_at in the types below.
            /// </summary>
            public int created_at { get; set; }
            public int like_count { get; set; }
            public int comment_count { get; set; }
            public int repin_count { get; set; }
            public int is_private { get; set; }
            /// <summary>
            /// Typed object, so its contents are not given a structure here.
            /// </summary>
            public object extra { get; set; }
            public string orig_source { get; set; }
            public string[] tags { get; set; }
            public User user { get; set; }
            public Board board { get; set; }
            public Via_User via_user { get; set; }
        }

        /// <summary>
        /// Describes the stored image: bucket and key locate it, and height, width and frames are
        /// ints. In the Avatar types below, the same three size members are typed object instead.
        /// </summary>
        public class File
        {
            public string bucket { get; set; }
            public string key { get; set; }
            public string type { get; set; }
            public int height { get; set; }
            public int width { get; set; }
            public int frames { get; set; }
            public string farm { get; set; }
            public string theme { get; set; }
        }
        public class Text_Meta
        {
        }

        /// <summary>
        /// The pin's owner. Via_User has the same first four members but its own Avatar1 and Extra2
        /// types, so the two cannot be used in place of each other.
        /// </summary>
        public class User
        {
            public int user_id { get; set; }
            public string username { get; set; }
            public string urlname { get; set; }
            public int created_at { get; set; }
            public Avatar avatar { get; set; }
            public Extra extra { get; set; }
        }

        /// <summary>
        /// Unlike Avatar1, this type also carries theme. width, height and frames are object, so
        /// callers must cast them before doing arithmetic.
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
            public string theme { get; set; }
        }
        public class Extra
        {
            public int pro { get; set; }
            public int expire_at { get; set; }
            public bool is_museuser { get; set; }
        }

        public class Board
        {
            public int board_id { get; set; }
            public int user_id { get; set; }
            public string title { get; set; }
            public string description { get; set; }
            /// <summary>
            /// A string, while the other ids on Board are int.
            /// </summary>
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
            /// Points to Extra1, which holds a cover and a collection_id, not the user-level Extra
            /// type.
            /// </summary>
            public Extra1 extra { get; set; }
        }

        public class Extra1
        {
            public Cover cover { get; set; }
            public int collection_id { get; set; }
        }

        public class Cover
        {
            /// <summary>
            /// A string here, while Pin.pin_id is long, so matching a cover to a pin needs a
            /// conversion, e.g. long.Parse on this value.
            /// </summary>
            public string pin_id { get; set; }
        }

        public class Via_User
        {
            public int user_id { get; set; }
            public string username { get; set; }
            public string urlname { get; set; }
            public int created_at { get; set; }
            public Avatar1 avatar { get; set; }
            public Extra2 extra { get; set; }
        }

        public class Avatar1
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

        public class Extra2
        {
            public bool is_museuser { get; set; }
            public int pro { get; set; }
            public int expire_at { get; set; }
        }
    }
}
