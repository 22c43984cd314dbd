/*
 * Serializable shape of a paged comment response, with a status and paging counts at the top and
 * then an array of comments.
 */
using System;
using System.Web;

namespace SearchPictureTool_WPF.Model
{
    [Serializable]
    public class JianDanModel
    {
        /// <summary>
        /// Every comment field is a string, including the ids, vote counts and dates, so numeric
        /// use needs parsing; pics holds the comment's picture strings.
        /// </summary>
        public class Comment
        {
            public string comment_ID { get; set; }
            public string comment_post_ID { get; set; }
            public string comment_author { get; set; }
            public string comment_date { get; set; }
            public string comment_date_gmt { get; set; }
            public string comment_content { get; set; }
            public string user_id { get; set; }
            public string vote_positive { get; set; }
            public string vote_negative { get; set; }
            public string sub_comment_count { get; set; }
            public string text_content { get; set; }
            public string[] pics { get; set; }
        }

        public string status { get; set; }
        public int current_page { get; set; }
        public int total_comments { get; set; }
        public int page_count { get; set; }
        public int count { get; set; }
        public Comment[] comments { get; set; }
    }
}
