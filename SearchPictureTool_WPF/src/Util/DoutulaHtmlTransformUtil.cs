/*
 * Pulls image URLs out of one HTML page given to the constructor, with one pattern for search
 * results and one for the hot list; both methods return null for blank HTML or no match and drop
 * repeated URLs, keeping first-seen order.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace SearchPictureTool_WPF.Util
{
	public class DoutulaHtmlTransformUtil
	{
		private string html;

		private string pattern_url_search = "(?=[:/._a-zA-Z0-9]*\" style=\"w)http[:/._a-zA-Z0-9]*";

		/// <summary>
		/// Same character set, but the run must be followed by `" alt="`, any text on that line,
		/// and `" class`.
		/// </summary>
		private string pattern_url_hot = "(?=[:/._a-zA-Z0-9]*\" alt=\".*\" class)http[:/._a-zA-Z0-9]*";

		public DoutulaHtmlTransformUtil(string html)
		{
			this.html = html;
		}

		public List<string> GetSearchImages()
		{
			if (string.IsNullOrWhiteSpace(html))
			{
				return null;
			}
			MatchCollection matchCollection = Regex.Matches(html, pattern_url_search);
			List<string> list = new List<string>();
			if (matchCollection.Count != 0)
			{
				for (int i = 0; i < matchCollection.Count; i++)
				{
					if (!string.IsNullOrWhiteSpace(matchCollection[i].Value) && list.IndexOf(matchCollection[i].Value) == -1)
					{
						list.Add(matchCollection[i].Value);
					}
				}
			}
			else
			{
				return null;
			}
			return list;
		}

		public List<string> GetHotImages(int count)
		{
			if (string.IsNullOrWhiteSpace(html))
			{
				return null;
			}
			MatchCollection matchCollection = Regex.Matches(html, pattern_url_hot);
			List<string> list = new List<string>();
			if (matchCollection.Count != 0)
			{
				int num = 0;
				// Only the first 8 matches are examined; example: 12 matches with one repeat among
				// the first 8 give 7 URLs.
				int num2 = ((matchCollection.Count >= 8) ? 8 : matchCollection.Count);
				while (num < num2)
				{
					if (!string.IsNullOrWhiteSpace(matchCollection[num].Value) && list.IndexOf(matchCollection[num].Value) == -1)
					{
						list.Add(matchCollection[num].Value);
					}
					num++;
				}
			}
			else
			{
				return null;
			}
			return list;
		}
	}
}
