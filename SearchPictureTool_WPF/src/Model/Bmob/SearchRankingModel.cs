/*
 * Holds one entry of a search ranking, a search term with its rank, report count and search count,
 * read from and written to a Bmob row with identical keys.
 */
using cn.bmob.io;


namespace SearchPictureTool_WPF.Model.Bmob
{
    public class SearchRankingModel : BmobTable
    {
        /// <summary>
        /// 搜索词
        /// </summary>
        public string searchTip
        {
            get; set;
        }

        /// <summary>
        /// 排名
        /// </summary>
        public int ranking
        {
            get; set;
        }

        /// <summary>
        /// 被举报次数
        /// </summary>
        public int reportCount
        {
            get; set;
        }

        /// <summary>
        /// 搜索热度
        /// </summary>
        public int searchCount
        {
            get; set;
        }

        public override void readFields(BmobInput input)
        {
            base.readFields(input);
            this.searchTip = input.getString("searchTip");

            // All three integer columns fall back to 0 when missing; a search count stored as 340
            // is read as text and parsed back to 340.
            this.ranking = input.getInt("ranking") == null ? 0 : int.Parse(input.getInt("ranking").ToString());
            this.reportCount = input.getInt("reportCount") == null ? 0 : int.Parse(input.getInt("reportCount").ToString());

            this.searchCount = input.getInt("searchCount") == null ? 0 : int.Parse(input.getInt("searchCount").ToString());
        }
        /// <summary>
        /// Writes the term and the three counts under the keys readFields uses.
        /// </summary>
        public override void write(BmobOutput output, bool all)
        {
            base.write(output, all);

            output.Put("searchTip", searchTip);
            output.Put("ranking", ranking);
            output.Put("reportCount", reportCount);
            output.Put("searchCount", searchCount);
        }
    }
}
