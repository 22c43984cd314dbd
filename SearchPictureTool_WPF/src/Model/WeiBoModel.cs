/*
 * Serializable shape of a card feed, read as data.cards[].card_group[], where each group entry has
 * a left and a right element holding one post.
 */
using Newtonsoft.Json;
using System;
using System.Web;

namespace SearchPictureTool_WPF.Model
{
    [Serializable]
    public class WeiBoModel
    {
        public int ok { get; set; }
        public Data data { get; set; }
    }

    /// <summary>
    /// This top-level Data belongs to the Model namespace and is separate from the Data types
    /// nested elsewhere.
    /// </summary>
    public class Data
    {
        public Card[] cards { get; set; }
    }

    public class Card
    {
        public int card_type { get; set; }
        public int show_type { get; set; }

        public Card_Group[] card_group { get; set; }
    }

    public class Card_Group
    {
        public int card_type { get; set; }


        public Left_Element left_element { get; set; }

        /// <summary>
        /// right_element reuses the Left_Element type, so both sides are read the same way through
        /// mblog.
        /// </summary>
        public Left_Element right_element { get; set; }
    }

    public class Left_Element
    {
        public Mblog mblog { get; set; }
    }

    /// <summary>
    /// 一条微博,pic_ids是其中图片的ID
    /// </summary>
    public class Mblog
    {
        public string text { get; set; }
        public string mid { get; set; }
        public string[] pic_ids { get; set; }
    }


}
