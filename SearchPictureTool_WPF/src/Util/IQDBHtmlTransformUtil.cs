/*
 * Parses an IQDB result page into models. Each "Best match" or "Additional match" run up to
 * "similarity" yields one model with an absolute thumbnail URL, the similarity percentage and the
 * source service name; blank HTML or no match returns null.
 */
using SearchPictureTool_WPF.Model.SearchByImageModel;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace SearchPictureTool_WPF.Util
{
    public class IQDBHtmlTransformUtil
    {
        string html;

        /// <summary>
        /// '.' does not cross line breaks and is greedy, so a match runs to the last "similarity"
        /// on its line; several results on one line merge into one match, and the patterns below
        /// then read only the first of each.
        /// </summary>
        string pattern_url = "(Best |Additional )match.*similarity";//匹配链接
        string pattern_url_src = "[\\w/-]*\\.(jpg|png|gif)";//匹配图片地址
        /// <summary>
        /// Takes the digits followed by "% similarity": "92% similarity" gives "92".
        /// </summary>
        string pattern_url_similarity = "(?=\\d{1,3}% similarity)\\d{1,3}";//匹配相似度
        /// <summary>
        /// Takes the text right after `service-icon"&gt;`, so `service-icon"&gt;site-1` gives
        /// "site-1".
        /// </summary>
        string pattern_url_source = "(?<=service-icon\">)[a-zA-Z0-9-]{1,}";//匹配图片来源

        public IQDBHtmlTransformUtil(string html)
        {
            this.html = html;
        }

        public List<SearchByImageIQDBModel> GetImages()
        {
            List<SearchByImageIQDBModel> searchByImageBingModels = new List<SearchByImageIQDBModel>();
            if (string.IsNullOrWhiteSpace(html))
            {
                return null;
            }
            MatchCollection matchesUrl = Regex.Matches(html, pattern_url);
            List<string> imageLinkList = new List<string>();
            if (matchesUrl.Count != 0)
            {
                for (int i = 0; i < matchesUrl.Count; i++)
                {
                    if (!string.IsNullOrWhiteSpace(matchesUrl[i].Value) && imageLinkList.IndexOf(matchesUrl[i].Value) == -1)
                    {
                        Match match = Regex.Match(matchesUrl[i].Value, pattern_url_src);
                        Match match1 = Regex.Match(matchesUrl[i].Value, pattern_url_similarity);
                        Match match2 = Regex.Match(matchesUrl[i].Value, pattern_url_source);

                        SearchByImageIQDBModel searchByImageIQDBModel = new SearchByImageIQDBModel();
                        searchByImageIQDBModel.imgsrc = "https://iqdb.org" + match.Value;
                        searchByImageIQDBModel.similarity = match1.Value;
                        searchByImageIQDBModel.source = match2.Value;
                        searchByImageBingModels.Add(searchByImageIQDBModel);
                    }
                }
            }
            else
            {
                return null;
            }
            return searchByImageBingModels;
        }
    }
}
