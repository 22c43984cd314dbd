/*
 * Wraps every remote data call the picture tool makes behind static async methods that return
 * typed models. There are three kinds of call. Third-party image sites are reached by building a
 * query URL, fetching it with NetWork.getHttpWebRequest and deserializing the JSON (or parsing
 * HTML) into a site-specific model. Content tables are read through BmobQuery objects that are
 * filled with filters, paging and ordering and then handed to a matching DAO. The app's own server
 * is called through App.appserverapi endpoint strings, with form parameters, optional header lists
 * and ticket/token flags. Many methods catch deserialization errors and return null, an empty
 * string, -1 or "Error"; others let exceptions reach the caller.
 */
using Newtonsoft.Json;
using SearchPictureTool_WPF.Dao;
using SearchPictureTool_WPF.Model;
using SearchPictureTool_WPF.Model.SearchByImageModel;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using cn.bmob.io;
using SearchPictureTool_WPF.Model.ApiModel;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Model.Bmob;
using SearchPictureTool_WPF.Model.JsbridgeModel;
using Newtonsoft.Json.Linq;
using System.Diagnostics;
using SearchPictureTool_WPF.Model.ApiModel.QueryConfigModel;

namespace SearchPictureTool_WPF.Util
{
    /// <summary>
    /// Holds no state of its own. Every member is static and builds its request from its arguments,
    /// the App.appserverapi endpoints, SettingHelper.DeviceId and Utils helpers, so calls can run
    /// concurrently without ordering requirements.
    /// </summary>
    public class Communicator
    {
        /// <summary>
        /// The keyword search feed. start is a result offset passed straight to the server, and the
        /// caller advances it by the number of items already received to page. A failed fetch or
        /// malformed JSON surfaces as an exception from the deserializer rather than null.
        /// </summary>
        public static async Task<DuitangImgModel> GetDuitangImgList(string keyWord, int start = 0)
        {
            // The keyword is interpolated without URL encoding, so the caller supplies text that
            // is already usable in a query string.
            string url = $"http://www.duitang.com/napi/blog/list/by_search/?include_fields=album&kw={keyWord}&start={start}&locale=zh&app_version=110&platform_name=Android&__domain=www.duitang.com";
            string result = await NetWork.getHttpWebRequest(url);
            DuitangImgModel imgList = JsonConvert.DeserializeObject<DuitangImgModel>(result);
            return imgList;
        }

        /// <summary>
        /// Same paging scheme as GetDuitangImgList, but the feed is selected by filter_id instead
        /// of a keyword, and the same DuitangImgModel shape is reused for the result.
        /// </summary>
        public static async Task<DuitangImgModel> GetDuitangFilterImgList(string filter_id, int start = 0)
        {
            string url = $"https://www.duitang.com/napi/blog/list/by_filter_id/?include_fields=album&filter_id={filter_id}&start={start}&locale=zh&app_version=110&platform_name=Android&__domain=www.duitang.com";
            string result = await NetWork.getHttpWebRequest(url);
            DuitangImgModel imgList = JsonConvert.DeserializeObject<DuitangImgModel>(result);
            return imgList;
        }

        /// <summary>
        /// Category feed selected by cate_key. It shares the offset paging and result model of the
        /// other blog-list calls above.
        /// </summary>
        public static async Task<DuitangImgModel> GetDuitangCategoryImgList(string cate_key, int start = 0)
        {
            string url = $"https://www.duitang.com/napi/blog/list/by_category/?include_fields=album&cate_key={cate_key}&start={start}&locale=zh&app_version=110&platform_name=Android&__domain=www.duitang.com";
            string result = await NetWork.getHttpWebRequest(url);
            DuitangImgModel imgList = JsonConvert.DeserializeObject<DuitangImgModel>(result);
            return imgList;
        }

        /// <summary>
        /// Searches albums (boards) rather than single images, so it deserializes into
        /// DuitangBoardModel. An album id taken from that result can then be passed to
        /// GetDuitangAlbumImgList.
        /// </summary>
        public static async Task<DuitangBoardModel> GetDuitangBoardImgList(string kw, int start = 0)
        {
            string url = $"https://www.duitang.com/napi/album/list/by_search/?kw={kw}&start={start}&locale=zh&app_version=110&platform_name=Android&__domain=www.duitang.com";
            string result = await NetWork.getHttpWebRequest(url);
            DuitangBoardModel imgList = JsonConvert.DeserializeObject<DuitangBoardModel>(result);
            return imgList;
        }

        /// <summary>
        /// Lists the images inside one album. album_id usually comes from a GetDuitangBoardImgList
        /// result, and start pages through the album by offset.
        /// </summary>
        public static async Task<DuitangImgModel> GetDuitangAlbumImgList(string album_id, int start = 0)
        {
            string url = $"https://www.duitang.com/napi/blog/list/by_album/?album_id={album_id}&start={start}&locale=zh&app_version=110&platform_name=Android&__domain=www.duitang.com&include_fields";
            string result = await NetWork.getHttpWebRequest(url);
            DuitangImgModel imgList = JsonConvert.DeserializeObject<DuitangImgModel>(result);
            return imgList;
        }

        /// <summary>
        /// Fetches one page of the picture-comment feed. page is sent as given with no bounds
        /// check, and the default is 0.
        /// </summary>
        public static async Task<JianDanModel> GetJianDanImgList(int page = 0)
        {
            string url = $"http://i.jandan.net/?oxwlxojflwblxbsapi=jandan.get_pic_comments&page={page}";
            string result = await NetWork.getHttpWebRequest(url);
            JianDanModel imgList = JsonConvert.DeserializeObject<JianDanModel>(result);
            return imgList;
        }

        /// <summary>
        /// 获取百度图片列表接口
        /// 返回默认大小数据
        /// tn=wisejsonala 返回大小数据
        /// </summary>
        /// <param name="keyWord">搜索关键字</param>
        /// <param name="start">开始条数</param>
        /// <param name="kindtype">搜索类型</param>
        /// <returns></returns>
        public static async Task<BaiduImgModel> GetBaiduImgList(string keyWord, int start = 0, string kindtype = "0")
        {
            // rn fixes the page size at 48 and pn is the offset, so the second page is requested
            // with start = 48 and the third with start = 96. kindtype fills the z filter.
            string url = $"https://m.baidu.com/sf/vsearch/image/search/wisesearchresult?tn=wisejsonala&ie=utf-8&z={kindtype}&word={keyWord}&rn=48&pn={start}";
            string result = await NetWork.getHttpWebRequest(url);
            BaiduImgModel imgList = JsonConvert.DeserializeObject<BaiduImgModel>(result);

            return imgList;
        }

        /// <summary>
        /// Here start is sent as page, not as an offset, with 36 results per page, so the next call
        /// uses start + 1. kindtype becomes the sort value and defaults to empty.
        /// </summary>
        public static async Task<CaiJiModel> GetCaijiImgList(string keyWord, int start = 0, string kindtype = "")
        {
            string url = $"https://api.huaban.com/search?q={keyWord}&per_page=36&page={start}&sort={kindtype}";
            string result = await NetWork.getHttpWebRequest(url);
            CaiJiModel imgList = JsonConvert.DeserializeObject<CaiJiModel>(result);

            return imgList;
        }

        /// <summary>
        /// 从夸克获取图片数据
        /// </summary>
        /// <param name="keyWord"></param>
        /// <param name="start"></param>
        /// <param name="latest">最新</param>
        /// <returns></returns>
        public static async Task<QuarkImageModel> GetQuarkImgList(string keyWord, int start = 0, int limit = 20, int hd = 0, int latest = 0)
        {
            // This endpoint is the only third-party call here that sends a custom header: a
            // User-Agent built from a fixed prefix plus the running app version from
            // Utils.GetVersion.
            List<KeyValuePair<string, string>> heards = new List<KeyValuePair<string, string>>();
            heards.Add(new KeyValuePair<string, string>("User-Agent", "soutushenqi_pc/" + Util.Utils.GetVersion()));
            // start, limit, hd and latest are sent as plain integers. Their defaults of 0, 20, 0,
            // 0 give the first 20 results with both flags off.
            string url = $"https://vt.sm.cn/api/pic/list?query={keyWord}&start={start}&limit={limit}&hd={hd}&latest={latest}";
            string result = await NetWork.getHttpWebRequest(url, heardDic: heards);
            QuarkImageModel imgList = JsonConvert.DeserializeObject<QuarkImageModel>(result);

            return imgList;
        }

        /// <summary>
        /// Searches boards with 36 results per page, where page is a page number and sort is fixed
        /// to all. The board ids in the result feed GetHuaBanBoardImgList.
        /// </summary>
        public static async Task<HuaBanBoardSearchModel> GetHuaBanBoardSearchList(string keyWord, int page = 0)
        {
            string url = $"https://api.huaban.com/search/boards?q={keyWord}&per_page=36&page={page}&sort=all";
            string result = await NetWork.getHttpWebRequest(url);
            HuaBanBoardSearchModel imgList = JsonConvert.DeserializeObject<HuaBanBoardSearchModel>(result);
            return imgList;
        }

        /// <summary>
        /// boardId appears both in the path and as a query value. max is a cursor: the first page
        /// is requested without it, and later pages pass the value that marks where the previous
        /// page ended.
        /// </summary>
        public static async Task<HuaBanModel> GetHuaBanBoardImgList(string boardId, string max = "")
        {
            string url = $"https://api.huaban.com/boards/{boardId}/pins?boardId={boardId}&max={max}";
            string result = await NetWork.getHttpWebRequest(url);
            HuaBanModel imgList = JsonConvert.DeserializeObject<HuaBanModel>(result);
            return imgList;
        }

        /// <summary>
        /// 花瓣网
        /// </summary>
        /// <param name="huabanModelType"></param>
        /// <param name="limit"></param>
        /// <param name="pin_id"></param>
        /// <returns></returns>
        public static async Task<HuaBanModel> GetHuabanModelImgList(string huabanModelType, int limit = 16, string pin_id = "")
        {
            // huabanModelType is inserted as a raw path segment, so it selects the feed endpoint
            // itself. pin_id is sent as the max cursor and limit as the page size.
            string url = $"http://api.huaban.com/{huabanModelType}?limit={limit}&max={pin_id}";
            string result = await NetWork.getHttpWebRequest(url);
            HuaBanModel imgList = JsonConvert.DeserializeObject<HuaBanModel>(result);

            return imgList;
        }

        /// <summary>
        /// 搜狗图片列表接口
        /// </summary>
        /// <param name="keyWord">搜索关键字</param>
        /// <param name="start">开始条数</param>
        /// <returns></returns>
        public static async Task<SoGouModel> GetSogouImgList(string keyWord, int start = 0, int dm = -1, int mood = -1, int mode = -1, int st = -1, int cwidth = -1, int cheight = -1)
        {
            // Only the keyword is always sent. Each optional filter is appended only when it
            // differs from its sentinel, which is 0 for start and -1 for the rest. For example,
            // start = 48, dm = 2 and everything else at its default gives query plus
            // &start=48&dm=2.
            string url = $"https://pic.sogou.com/napi/pc/searchList?query={keyWord}";
            if (start != 0)
            {
                url += "&start=" + start;
            }
            if (dm != -1)
            {
                url += "&dm=" + dm;
            }
            if (mood != -1)
            {
                url += "&mood=" + mood;
            }
            if (mode != -1)
            {
                url += "&mode=" + mode;
            }
            if (st != -1)
            {
                url += "&st=" + st;
            }
            if (cwidth != -1)
            {
                url += "&cwidth=" + cwidth;
            }
            if (cheight != -1)
            {
                url += "&cheight=" + cheight;
            }
            string result = await NetWork.getHttpWebRequest(url);
            // A response that is not valid JSON for SoGouModel yields null here instead of an
            // exception, so callers must null-check. Network failures raised by the fetch above
            // are not caught.
            try
            {
                SoGouModel imgList = JsonConvert.DeserializeObject<SoGouModel>(result);
                return imgList;
            }
            catch (Exception e)
            {
                return null;
            }
        }

        /// <summary>
        /// 360图片列表接口
        /// </summary>
        /// <param name="keyWord">搜索关键字</param>
        /// <param name="start">开始条数</param>
        /// <returns></returns>
        public static async Task<_360Model> Get360ImgList(string keyWord, int start = 0, string zoom = "0", string kindtype = "0")
        {
            // pn is hard-coded to 60 while the caller's start goes into sn, so paging steps are
            // start = 0, 60, 120. zoom and kindtype are passed through as strings.
            string url = $"http://image.so.com/j?q={keyWord}&pn={60}&sn={start}&zoom={zoom}&t={kindtype}";

            string result = await NetWork.getHttpWebRequest(url);
            // Malformed JSON is swallowed and turned into null, just as in the Sogou list call.
            try
            {
                _360Model imgList = JsonConvert.DeserializeObject<_360Model>(result);
                return imgList;
            }
            catch (Exception e)
            {
                return null;
            }
        }

        /// <summary>
        /// Bing图片列表接口
        /// </summary>
        /// <param name="keyWord">搜索关键字</param>
        /// <param name="offset">开始条数</param>
        /// <returns></returns>
        public static async Task<BingModel> GetBingImgList(string keyWord, int offset = 0, int count = 60)
        {
            // offset and count page directly: offset = 60 with count = 60 fetches items 60 to 119.
            // The market is fixed through setmkt.
            string url = $"https://cn.bing.com/api/custom/opal/image/search?q={keyWord}&offset={offset}&count={count}&setmkt=zh-cn";

            string result = await NetWork.getHttpWebRequest(url);
            BingModel imgList = JsonConvert.DeserializeObject<BingModel>(result);
            return imgList;
        }

        /// <summary>
        /// 微博图片列表接口
        /// </summary>
        /// <param name="keyWord">搜索关键字</param>
        /// <param name="page">页码</param>
        /// <returns></returns>
        public static async Task<WeiBoModel> GetWeiBoImgList(string keyWord, int page = 1)
        {
            // The keyword is placed inside containerid, whose own separators are already
            // percent-encoded, while page is an ordinary query parameter that starts at 1 rather
            // than 0.
            string url = $"https://m.weibo.cn/api/container/getIndex?page_type=searchall&containerid=100103type%3D63%26q%3D{keyWord}%26t%3D0&page={page}";
            string result = await NetWork.getHttpWebRequest(url);
            WeiBoModel imgList = JsonConvert.DeserializeObject<WeiBoModel>(result);

            return imgList;
        }

        /// <summary>
        /// 搜索页热门搜索图片
        /// </summary>
        /// <returns></returns>
        public static async Task<List<RecommendCardModel>> GetHotCarouselImageList(int limit = 7)
        {
            // Pulls the newest records tagged with the fixed tip value, newest first by createdAt
            // and capped at limit. There is no skip, so repeated calls return the same top
            // records.
            BmobQuery bmobQuery = new BmobQuery();
            bmobQuery.OrderByDescending("createdAt");
            bmobQuery.Limit(limit);
            bmobQuery.WhereEqualTo("tip", "热门搜索");
            RecommendCardDao recommendCardDao = new RecommendCardDao();
            List<RecommendCardModel> recommendCardModels = await recommendCardDao.QueryModelListDBByQueryOrderByTimeAsync(bmobQuery, "createdAt");
            return recommendCardModels;
        }

        /// <summary>
        /// Picks a random window of the tagged records. Random.Next(0, randomRange) skips between 0
        /// and randomRange - 1 rows; with the defaults it skips 0 to 99 and takes 2. If fewer
        /// matching rows exist than the skip, the result can be short or empty.
        /// </summary>
        public static async Task<List<RecommendCardModel>> GetRandomHotCarouselImage(int randomRange = 100, int limit = 2)
        {
            BmobQuery bmobQuery = new BmobQuery();
            bmobQuery.OrderByDescending("createdAt");
            // A new Random is created on every call, so the skip is drawn fresh each time the
            // method runs.
            bmobQuery.Skip(new Random().Next(0, randomRange));
            bmobQuery.Limit(limit);
            bmobQuery.WhereEqualTo("tip", "热门搜索");
            RecommendCardDao recommendCardDao = new RecommendCardDao();
            List<RecommendCardModel> recommendCardModels = await recommendCardDao.QueryModelListDBByQueryOrderByTimeAsync(bmobQuery, "createdAt");
            return recommendCardModels;
        }

        public static async Task<List<SearchRankingModel>> GetRandomSearchRankingImage(int limit = 15)
        {
            // Orders ranking rows by searchCount descending, then skips a random 0 to 199 rows and
            // takes limit. The result is a random slice of the ranking rather than its top
            // entries.
            BmobQuery bmobQuery = new BmobQuery();
            bmobQuery.OrderByDescending("searchCount");
            bmobQuery.Skip(new Random().Next(0, 200));
            bmobQuery.Limit(limit);
            SearchRankingDao searchRankingDao = new SearchRankingDao();
            List<SearchRankingModel> searchRankingModels = await searchRankingDao.QueryModelListDBByQueryOrderByTimeAsync(bmobQuery, "createdAt");
            return searchRankingModels;
        }

        /// <summary>
        /// This parameterless overload reads from the app server instead of the Bmob table. It
        /// POSTs with no body to the hotword endpoint and returns null when the reply does not
        /// deserialize.
        /// </summary>
        public static async Task<SearchHotwordModel> GetRandomSearchRankingImage()
        {
            string result = await NetWork.getHttpWebRequest(string.Format(App.appserverapi.SEARCH_HOTWORD_LIST_API), method: "POST");
            try
            {
                SearchHotwordModel computerModel = JsonConvert.DeserializeObject<SearchHotwordModel>(result);
                return computerModel;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Shared query shape for the paged gallery tables: skip and limit for paging, ranking
        /// strictly greater than the given value, and reportCount below 1, which admits only rows
        /// with a report count of 0 or less. time and keyword add optional filters.
        /// </summary>
        public static async Task<List<ComputerImageModel>> GetComputerImageList(int skip = 0, int limit = 5, string keyword = "", string orderby = "createdAt", int ranking = 3, FilterSearchTimeKinds? time = null)
        {
            BmobQuery bmobQuery = new BmobQuery();
            bmobQuery.Skip(skip);
            bmobQuery.Limit(limit);
            bmobQuery.WhereGreaterThan("ranking", ranking);
            bmobQuery.WhereLessThan("reportCount", 1);
            // OldSix keeps only rows created before the moment six months back from the local
            // clock. The cutoff is formatted as "yyyy-MM-dd HH:mm:ss" for the comparison. Any
            // other time value, including null, adds no date filter.
            if (time == FilterSearchTimeKinds.OldSix)
            {
                bmobQuery.WhereLessThan("createdAt", DateTime.Now.AddMonths(-6).ToString("yyyy-MM-dd HH:mm:ss"));
            }
            // A blank or whitespace-only keyword adds no content filter. Otherwise the content
            // field must match the keyword through WhereMatches.
            if (!string.IsNullOrWhiteSpace(keyword))
            {
                bmobQuery.WhereMatches("content", keyword);
            }
            ComputerImageDao computerImageDao = new ComputerImageDao();
            // orderby is passed to the DAO as the sort field, so callers can switch between
            // createdAt and other columns without touching the query.
            List<ComputerImageModel> computerImageModels = (await computerImageDao.QueryModelListDBByQueryOrderByTimeAsync(bmobQuery, orderby));
            return computerImageModels;
        }

        /// <summary>
        /// Same filters as GetComputerImageList minus the time option: ranking strictly above the
        /// threshold (default 3), reportCount below 1, and an optional content match.
        /// </summary>
        public static async Task<List<PhoneWrapperModel>> GetPhoneWrapperList(int skip = 0, int limit = 5, string keyword = "", string orderby = "createdAt", int ranking = 3)
        {
            BmobQuery bmobQuery = new BmobQuery();
            bmobQuery.Skip(skip);
            bmobQuery.Limit(limit);
            bmobQuery.WhereGreaterThan("ranking", ranking);
            bmobQuery.WhereLessThan("reportCount", 1);
            if (!string.IsNullOrWhiteSpace(keyword))
            {
                bmobQuery.WhereMatches("content", keyword);
            }
            PhoneWrapperDao phoneWrapperDao = new PhoneWrapperDao();
            List<PhoneWrapperModel> phoneWrapperModels = (await phoneWrapperDao.QueryModelListDBByQueryOrderByTimeAsync(bmobQuery, orderby));
            return phoneWrapperModels;
        }

        public static async Task<List<CoverModel>> GetCoverImageList(int skip = 0, int limit = 5)
        {
            // Unlike the other gallery queries, this one requires reportCount to be absent
            // entirely instead of less than 1, and the ranking threshold is fixed at 3 rather than
            // taken as a parameter.
            BmobQuery bmobQuery = new BmobQuery();
            bmobQuery.Skip(skip);
            bmobQuery.Limit(limit);
            bmobQuery.WhereGreaterThan("ranking", 3);
            bmobQuery.WhereNotExists("reportCount");
            CoverDao coverDao = new CoverDao();
            List<CoverModel> frameImageModels = (await coverDao.QueryModelListDBByQueryOrderByTimeAsync(bmobQuery, "createdAt"));

            return frameImageModels;
        }

        /// <summary>
        /// The default ranking threshold here is 1, so rows ranked 2 and up qualify. The other
        /// filters match the computer and phone queries.
        /// </summary>
        public static async Task<List<CoverImageModel>> GetCoverImageImageList(int skip = 0, int limit = 5, string keyword = "", string orderby = "createdAt", int ranking = 1)
        {
            BmobQuery bmobQuery = new BmobQuery();
            bmobQuery.Skip(skip);
            bmobQuery.Limit(limit);
            bmobQuery.WhereGreaterThan("ranking", ranking);
            bmobQuery.WhereLessThan("reportCount", 1);
            if (!string.IsNullOrWhiteSpace(keyword))
            {
                bmobQuery.WhereMatches("content", keyword);
            }
            CoverImageDao coverImageDao = new CoverImageDao();
            List<CoverImageModel> coverImageModel = (await coverImageDao.QueryModelListDBByQueryOrderByTimeAsync(bmobQuery, orderby));
            return coverImageModel;
        }

        /// <summary>
        /// The ranking threshold is fixed at greater than 1 and cannot be changed by the caller.
        /// Paging, reportCount and keyword handling follow the shared pattern.
        /// </summary>
        public static async Task<List<TouXiangImageModel>> GetTouXiangImageImageList(int skip = 0, int limit = 5, string keyword = "", string orderby = "createdAt")
        {
            BmobQuery bmobQuery = new BmobQuery();
            bmobQuery.Skip(skip);
            bmobQuery.Limit(limit);
            bmobQuery.WhereGreaterThan("ranking", 1);
            bmobQuery.WhereLessThan("reportCount", 1);
            if (!string.IsNullOrWhiteSpace(keyword))
            {
                bmobQuery.WhereMatches("content", keyword);
            }
            TouXiangImageDao TouXiangImageDao = new TouXiangImageDao();
            List<TouXiangImageModel> TouXiangImageModels = (await TouXiangImageDao.QueryModelListDBByQueryOrderByTimeAsync(bmobQuery, orderby));
            return TouXiangImageModels;
        }

        /// <summary>
        /// Same fixed ranking threshold and filters as the avatar query, applied to the sticker
        /// table.
        /// </summary>
        public static async Task<List<BiaoQingBaoImageModel>> GetBiaoQingBaoImageImageList(int skip = 0, int limit = 5, string keyword = "", string orderby = "createdAt")
        {
            BmobQuery bmobQuery = new BmobQuery();
            bmobQuery.Skip(skip);
            bmobQuery.Limit(limit);
            bmobQuery.WhereGreaterThan("ranking", 1);
            bmobQuery.WhereLessThan("reportCount", 1);
            if (!string.IsNullOrWhiteSpace(keyword))
            {
                bmobQuery.WhereMatches("content", keyword);
            }
            BiaoQingBaoImageDao biaoQingBaoImageDao = new BiaoQingBaoImageDao();
            List<BiaoQingBaoImageModel> biaoQingBaoImageModels = (await biaoQingBaoImageDao.QueryModelListDBByQueryOrderByTimeAsync(bmobQuery, orderby));
            return biaoQingBaoImageModels;
        }

        /// <summary>
        /// 获取首页小功能列表
        /// </summary>
        /// <param name="skip"></param>
        /// <param name="limit"></param>
        /// <returns></returns>
        public static async Task<List<SmallPluginModel>> GetSmallPluginList(int skip = 0, int limit = 8)
        {
            // Returns only plugins whose routeType is h5 and whose close flag is false. hotPlugin
            // and then vipPlugin descending orderings are both set on the query before the DAO
            // sorts by createdAt.
            BmobQuery bmobQuery = new BmobQuery();
            bmobQuery.Skip(skip);
            bmobQuery.Limit(limit);
            bmobQuery.WhereEqualTo("routeType", "h5");
            bmobQuery.WhereEqualTo("close", false);
            bmobQuery.OrderByDescending("hotPlugin");
            bmobQuery.OrderByDescending("vipPlugin");
            SmallPluginDao smallPluginDao = new SmallPluginDao();
            List<SmallPluginModel> smallPluginModels = await smallPluginDao.QueryModelListDBByQueryOrderByTimeAsync(bmobQuery, "createdAt");
            return smallPluginModels;
        }

        /// <summary>
        /// Same filters and orderings as GetSmallPluginList, run against the newer plugin table and
        /// model.
        /// </summary>
        public static async Task<List<NewSmallPluginModel>> GetNewSmallPluginList(int skip = 0, int limit = 8)
        {
            BmobQuery bmobQuery = new BmobQuery();
            bmobQuery.Skip(skip);
            bmobQuery.Limit(limit);
            bmobQuery.WhereEqualTo("routeType", "h5");
            bmobQuery.WhereEqualTo("close", false);
            bmobQuery.OrderByDescending("hotPlugin");
            bmobQuery.OrderByDescending("vipPlugin");
            NewSmallPluginDao smallPluginDao = new NewSmallPluginDao();
            List<NewSmallPluginModel> smallPluginModels = await smallPluginDao.QueryModelListDBByQueryOrderByTimeAsync(bmobQuery, "createdAt");
            return smallPluginModels;
        }

        /// <summary>
        /// 获取扫一扫网站列表
        /// </summary>
        /// <param name="skip"></param>
        /// <param name="limit"></param>
        /// <returns></returns>
        public static async Task<List<SmallPluginModel>> GetSearchByImageList(int skip = 0, int limit = 20)
        {
            // Selects plugins by pluginGroup instead of routeType, so search-by-image entries are
            // returned whatever their route type, as long as close is false.
            BmobQuery bmobQuery = new BmobQuery();
            bmobQuery.Skip(skip);
            bmobQuery.Limit(limit);
            bmobQuery.WhereEqualTo("pluginGroup", "SearchByImage");
            bmobQuery.WhereEqualTo("close", false);
            bmobQuery.OrderByDescending("hotPlugin");
            bmobQuery.OrderByDescending("vipPlugin");
            SmallPluginDao smallPluginDao = new SmallPluginDao();
            List<SmallPluginModel> smallPluginModels = await smallPluginDao.QueryModelListDBByQueryOrderByTimeAsync(bmobQuery, "createdAt");
            return smallPluginModels;
        }
        /// <summary>
        /// Like GetSearchByImageList on the newer table, with one more filter that drops every row
        /// whose vipPlugin is true. The vipPlugin ordering therefore has no true values left to
        /// sort first.
        /// </summary>
        public static async Task<List<NewSmallPluginModel>> GetNewSearchByImageList(int skip = 0, int limit = 20)
        {
            BmobQuery bmobQuery = new BmobQuery();
            bmobQuery.Skip(skip);
            bmobQuery.Limit(limit);
            bmobQuery.WhereEqualTo("pluginGroup", "SearchByImage");
            bmobQuery.WhereEqualTo("close", false);
            bmobQuery.OrderByDescending("hotPlugin");
            bmobQuery.OrderByDescending("vipPlugin");
            bmobQuery.WhereNotEqualTo("vipPlugin", true);
            NewSmallPluginDao smallPluginDao = new NewSmallPluginDao();
            List<NewSmallPluginModel> smallPluginModels = await smallPluginDao.QueryModelListDBByQueryOrderByTimeAsync(bmobQuery, "createdAt");
            return smallPluginModels;
        }

        /// <summary>
        /// 获取轻站列表
        /// </summary>
        /// <param name="skip"></param>
        /// <param name="limit"></param>
        /// <returns></returns>
        public static async Task<List<LightSiteModel>> GetLightSiteList(int skip = 0, int limit = 8)
        {
            // Light sites use the same h5, not-closed and ordering filters as the plugin lists,
            // applied to their own table.
            BmobQuery bmobQuery = new BmobQuery();
            bmobQuery.Skip(skip);
            bmobQuery.Limit(limit);
            bmobQuery.WhereEqualTo("routeType", "h5");
            bmobQuery.WhereEqualTo("close", false);
            bmobQuery.OrderByDescending("hotPlugin");
            bmobQuery.OrderByDescending("vipPlugin");
            LightSiteDao lightSiteDao = new LightSiteDao();
            List<LightSiteModel> lightSiteModels = await lightSiteDao.QueryModelListDBByQueryOrderByTimeAsync(bmobQuery, "createdAt");
            return lightSiteModels;
        }

        /// <summary>
        /// 获取文章列表文章列表
        /// </summary>
        /// <param name="skip"></param>
        /// <param name="limit"></param>
        /// <returns></returns>
        public static async Task<List<ImageArticleModel>> GetImageArticleList(int skip = 0, int limit = 10, ArticleType articleType = ArticleType.热门)
        {
            // Every article query first excludes rows whose routeType is native, before paging and
            // type filters are applied.
            BmobQuery bmobQuery = new BmobQuery();
            bmobQuery.WhereNotEqualTo("routeType", "native");
            bmobQuery.Skip(skip);
            bmobQuery.Limit(limit);
            // The 热门 value is a special case that filters on the hotArticle flag. Any other
            // ArticleType is matched by its enum member name against the articleType field, since
            // ToString yields that name.
            if (articleType == ArticleType.热门)
            {
                bmobQuery.WhereEqualTo("hotArticle", true);
            }
            else
            {
                bmobQuery.WhereMatches("articleType", articleType.ToString());
            }

            ImageArticleDao imageArticleDao = new ImageArticleDao();
            List<ImageArticleModel> imageArticleDaoModels = await imageArticleDao.QueryModelListDBByQueryOrderByTimeAsync(bmobQuery, "createdAt");
            return imageArticleDaoModels;
        }

        public static async Task<List<ImageArticleModel>> GetBannerImageArticleList(int skip = 0, int limit = 7)
        {
            // Banner articles must be hot and not closed, and one fixed record is excluded by its
            // objectId. The query orders by the order field descending before skip and limit take
            // the page.
            BmobQuery bmobQuery = new BmobQuery();
            bmobQuery.WhereNotEqualTo("routeType", "native");
            bmobQuery.WhereEqualTo("hotArticle", true);
            bmobQuery.WhereEqualTo("close", false);
            bmobQuery.OrderByDescending("order");
            bmobQuery.WhereNotEqualTo("objectId", "0rpNi77C");
            bmobQuery.Skip(skip);
            bmobQuery.Limit(limit);
            ImageArticleDao imageArticleDao = new ImageArticleDao();
            List<ImageArticleModel> imageArticleDaoModels = await imageArticleDao.QueryModelListDBByQueryOrderByTimeAsync(bmobQuery, "createdAt");
            return imageArticleDaoModels;
        }

        public static async Task<CommonOrangeModel> GetCommonOrange(string key)
        {
            BmobQuery bmobQuery = new BmobQuery();
            bmobQuery.WhereEqualTo("key", key);
            CommonOrangeDao commonOrangeDao = new CommonOrangeDao();
            List<CommonOrangeModel> commonOrangeModels = (await commonOrangeDao.QueryModelListDBByQueryOrderByTimeAsync(bmobQuery, "createdAt"));
            // First() throws InvalidOperationException when no row has the key, so a missing key
            // surfaces as an exception. When several rows share the key, the first one the DAO
            // returns wins.
            return commonOrangeModels.First();
        }
        public static async Task<List<VipOpenPriceModel>> GetVipOpenPriceList()
        {
            // The query has no filters, so every price row is fetched. The rows are then sorted on
            // the client by SpecialPrice ascending, which puts the cheapest option first.
            BmobQuery bmobQuery = new BmobQuery();
            VipOpenPriceDao vipOpenPriceDao = new VipOpenPriceDao();
            List<VipOpenPriceModel> commonOrangeModels = (await vipOpenPriceDao.QueryModelListDBByQueryOrderByTimeAsync(bmobQuery, "createdAt")).OrderBy(p => p.SpecialPrice).ToList();
            return commonOrangeModels;
        }

        public static async Task<List<UserActionImageModel>> GetUserActionImageList(int skip, int limit, int ranking = 1, string orderby = "createdAt")
        {
            // Keeps user images reported fewer than 2 times (one report is tolerated), ranked at
            // or above the threshold, with non-empty content, and with both fullScreen and wrapper
            // false.
            BmobQuery bmobQuery = new BmobQuery();
            bmobQuery.OrderByDescending("createdAt");
            bmobQuery.Skip(skip);
            bmobQuery.Limit(limit);
            bmobQuery.WhereLessThan("reportCount", 2);
            bmobQuery.WhereGreaterThanOrEqualTo("ranking", ranking);
            bmobQuery.WhereNotEqualTo("content", string.Empty);
            bmobQuery.WhereEqualTo("fullScreen", false);
            bmobQuery.WhereEqualTo("wrapper", false);
            UserActionImageDao userActionImageDao = new UserActionImageDao();
            // createdAt descending is set on the query itself, while orderby is also handed to the
            // DAO as its sort field.
            List<UserActionImageModel> userActionImageModels = await userActionImageDao.QueryModelListDBByQueryOrderByTimeAsync(bmobQuery, orderby);
            return userActionImageModels;
        }

        /// <summary>
        /// 搜索斗图啦
        /// </summary>
        /// <param name="keyword"></param>
        /// <returns></returns>
        public static async Task<List<string>> GetDoutulaSearchList(string keyword)
        {
            // The search page is fetched as HTML and parsed by DoutulaHtmlTransformUtil instead of
            // JSON. The result is a list of image URL strings, not a model.
            DoutulaHtmlTransformUtil doutulaHtmlTransformUtil = new DoutulaHtmlTransformUtil(await NetWork.getHttpWebRequest($"https://www.pkdoutu.com/search?keyword={keyword}"));
            return doutulaHtmlTransformUtil.GetSearchImages();
        }
        public static async Task<List<string>> GetDoutulaHotList(int count)
        {
            // Loads the site's home page HTML and takes count hot images from it through the
            // parser.
            DoutulaHtmlTransformUtil doutulaHtmlTransformUtil = new DoutulaHtmlTransformUtil(await NetWork.getHttpWebRequest("https://www.pkdoutu.com"));
            return doutulaHtmlTransformUtil.GetHotImages(count);
        }

        public static async Task<ShanMengHotModel> GetSHANMENGHotList(int count)
        {
            // offset is always 0, so this always returns the top count hot items and never a later
            // page.
            string url = $"http://www.weshineapp.com/api/v1/index/hot/?offset=0&limit={count}";
            string result = await NetWork.getHttpWebRequest(url);
            try
            {
                ShanMengHotModel doutulaHotModel = JsonConvert.DeserializeObject<ShanMengHotModel>(result);


                return doutulaHotModel;
            }
            catch (Exception e)
            {
                return null;
            }
        }
        public static async Task<ShanMengSearchModel> GetSHANMENGSearchList(string keyword, int count = 50)
        {
            // The keyword is a path segment rather than a query value. offset is fixed at 0 and
            // limit defaults to 50, and block=list selects the list form of the reply.
            string url = $"http://www.weshineapp.com/api/v1/index/search/{keyword}?offset=0&limit={count}&block=list";
            string result = await NetWork.getHttpWebRequest(url);
            try
            {
                ShanMengSearchModel doutulaHotModel = JsonConvert.DeserializeObject<ShanMengSearchModel>(result);
                return doutulaHotModel;
            }
            catch (Exception e)
            {
                return null;
            }
        }

        /// <summary>
        /// 通过搜索图获取SoGou搜索展示图路径
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static async Task<string> GetSearchByImageSogouQuery(string filePath)
        {
            // First step of the two-step image search. The local file is uploaded as the mFile
            // form field, and the server's reply string is returned as the query that
            // GetSearchByImageSogouList expects.
            string queryUrl = await NetWork.UploadFile($"http://pic.sogou.com/pic/upload_pic.jsp", "mFile", filePath);
            return queryUrl;
        }
        /// <summary>
        /// 通过搜索图展示图链接获得相似图列表搜狗
        /// </summary>
        /// <param name="query"></param>
        /// <param name="start"></param>
        /// <returns></returns>
        public static async Task<SearchByImageSoGouModel> GetSearchByImageSogouList(string query, int start = 0)
        {
            // Second step. query is the string returned by GetSearchByImageSogouQuery and start
            // pages through the similar images.
            string result = await NetWork.getHttpWebRequest($"https://pic.sogou.com/risapi/wap/sim?query={query}&start={start}&xmlLen=48s");
            SearchByImageSoGouModel imgList = JsonConvert.DeserializeObject<SearchByImageSoGouModel>(result);

            return imgList;
        }

        /// <summary>
        /// 通过搜索图获取360搜索展示图关键字参数
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static async Task<string> GetSearchByImage360Imgkey(string filePath, int start = 0)
        {
            // The image is sent inline as base64 in a form field, not as a file part, which is why
            // the file field name and path passed to UploadFile are empty.
            NameValueCollection nvc = new NameValueCollection() {
                {"submittype", "app" },
                {"base64image", Utils.GetBase64FromImage(filePath) }
            };
            string result = await NetWork.UploadFile($"http://st.so.com/stu?a=index", "", "", nvc);
            // A reply without data or imagekey, or one that is not valid JSON, returns the literal
            // "Error" instead of null. Callers must compare against that string before passing the
            // key to GetSearchByImage360List.
            try
            {
                SearchByImage360UploadModel imgList = JsonConvert.DeserializeObject<SearchByImage360UploadModel>(result);
                return imgList.data.imagekey;
            }
            catch (Exception)
            {
                return "Error";
            }
        }
        /// <summary>
        /// 通过搜索图展示图关键字参数获得相似图列表360
        /// </summary>
        /// <param name="imagekey"></param>
        /// <param name="start"></param>
        /// <returns></returns>
        public static async Task<SearchByImage360Model> GetSearchByImage360List(string imagekey, int start = 0)
        {

            // Uses the image key from GetSearchByImage360Imgkey. sn is the offset and pn fixes 30
            // results per page, so the pages are start = 0, 30, 60.
            string url = $"http://st.so.com/stu?a=simJson&sn={start}&pn=30&imgkey={imagekey}";
            string result = await NetWork.getHttpWebRequest(url);
            SearchByImage360Model imgList = JsonConvert.DeserializeObject<SearchByImage360Model>(result);

            return imgList;
        }

        /// <summary>
        /// 图片搜索相似图-Bing必应
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static async Task<SearchByImageBingModel> GetSearchByImageBingList(string filePath)
        {
            string url = @"https://cn.bing.com/api/custom/opal/image/search?version=5&modulesRequested=all";
            // One request both uploads the file as mFile and returns the similar-image results, so
            // no separate list call is needed.
            string result = await NetWork.UploadFile(url, "mFile", filePath);
            // A null upload result returns null. A non-null result that is not valid JSON still
            // throws, because this deserialization is not wrapped in try/catch.
            if (result != null)
            {
                SearchByImageBingModel imgList = JsonConvert.DeserializeObject<SearchByImageBingModel>(result);

                return imgList;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// 图片搜索相似图-iqdb
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static async Task<List<SearchByImageIQDBModel>> GetSearchByImageIQDBList(string filePath)
        {
            // The reply is an HTML page, not JSON. A null or empty reply yields null, and
            // otherwise IQDBHtmlTransformUtil extracts the matched images.
            string result = await NetWork.UploadFile(@"https://iqdb.org/", "file", filePath);
            if (!string.IsNullOrEmpty(result))
            {
                IQDBHtmlTransformUtil iQDBHtmlTransformUtil = new IQDBHtmlTransformUtil(result);
                return iQDBHtmlTransformUtil.GetImages();
            }
            return null;
        }

        public static async Task<DevoteModel> GetDevoteQR(double amount, string user_name = "", string message = "")
        {
            List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
            // ToString("0") rounds the amount to a whole number with no decimals, so 9.6 is sent
            // as "10" and 9.4 as "9".
            param.Add(new KeyValuePair<string, string>("amount", amount.ToString("0")));
            param.Add(new KeyValuePair<string, string>("user_name", user_name));
            param.Add(new KeyValuePair<string, string>("message", message));
            // The form is POSTed to the donation endpoint, and the reply is deserialized without a
            // catch, so bad JSON throws.
            string result = await NetWork.getHttpWebRequest(App.appserverapi.DEVOTE_PAY_API, paramList: param, method: "POST");
            DevoteModel devoteModel = JsonConvert.DeserializeObject<DevoteModel>(result);
            return devoteModel;
        }

        public static async Task<DevoteResultModel> GetDevoteResult(string out_trade_no)
        {
            List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
            // out_trade_no is the only field sent. It is the order number the caller holds from
            // the QR request.
            param.Add(new KeyValuePair<string, string>("out_trade_no", out_trade_no));
            string result = await NetWork.getHttpWebRequest(App.appserverapi.DEVOTE_PAY_RESULT_API, paramList: param, method: "POST");
            DevoteResultModel devoteResultModel = JsonConvert.DeserializeObject<DevoteResultModel>(result);
            return devoteResultModel;
        }
        public static async Task<DevoteListModel> GetDevoteList( )
        {
            List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
            // Sends no body parameters. Malformed replies are turned into null.
            string result = await NetWork.getHttpWebRequest(App.appserverapi.DEVOTE_LIST_API, paramList: null, method: "POST");
            try
            {
                DevoteListModel devoteResultModel = JsonConvert.DeserializeObject<DevoteListModel>(result);
                return devoteResultModel;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Synchronous overload that writes the feedback object straight into the Bmob table and
        /// returns the DAO's success flag.
        /// </summary>
        public static bool CreatFeedback(FeedbackModel feedbackModel)
        {
            FeedbackDao feedbackDao = new FeedbackDao();
            return feedbackDao.InsertModel(feedbackModel);
        }

        /// <summary>
        /// Async overload that posts the feedback to the app server as form fields instead. Numeric
        /// ids and types are sent as their decimal strings.
        /// </summary>
        public static async Task<ApiReturnBaseModel> CreatFeedback(string description, string contact_info, string picture_link, int product_id, string device_info, string version_name, int feedback_type)
        {
            List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
            param.Add(new KeyValuePair<string, string>("description", description));
            param.Add(new KeyValuePair<string, string>("contact_info", contact_info));
            param.Add(new KeyValuePair<string, string>("picture_link", picture_link));
            param.Add(new KeyValuePair<string, string>("product_id", product_id.ToString()));
            param.Add(new KeyValuePair<string, string>("device_info", device_info));
            param.Add(new KeyValuePair<string, string>("version_name", version_name));
            param.Add(new KeyValuePair<string, string>("feedback_type", feedback_type.ToString()));
            string result = await NetWork.getHttpWebRequest(App.appserverapi.FEEDBACK_ADD_API, paramList: param, method: "POST");
            ApiReturnBaseModel apiReturnBaseModel = JsonConvert.DeserializeObject<ApiReturnBaseModel>(result);
            return apiReturnBaseModel;
        }

        /// <summary>
        /// 获取动态壁纸列表
        /// </summary>
        /// <param name="skip"></param>
        /// <param name="limit"></param>
        /// <param name="orderby"></param>
        /// <returns></returns>
        public static async Task<List<DynamicVideobModel>> GetDynamicVideobList(int skip = 0, int limit = 15, bool? acgTheme = null, string orderby = "createdAt")
        {
            BmobQuery bmobQuery = new BmobQuery();
            bmobQuery.Skip(skip);
            bmobQuery.Limit(limit);
            // acgTheme has three states. true keeps rows with acgTheme true, false excludes rows
            // with acgTheme true, and null adds no filter.
            if (acgTheme == true)
            {
                bmobQuery.WhereEqualTo("acgTheme", acgTheme);
            }
            else if (acgTheme == false)
            {
                // Here acgTheme is false, so !acgTheme is true and the filter is acgTheme != true.
                // That also keeps rows where the field is missing or unset, which an equality test
                // against false would drop.
                bmobQuery.WhereNotEqualTo("acgTheme", !acgTheme);
            }

            DynamicVideobDao DynamicVideobDao = new DynamicVideobDao();
            List<DynamicVideobModel> DynamicVideobModels = await DynamicVideobDao.QueryModelListDBByQueryOrderByTimeAsync(bmobQuery, orderby);
            return DynamicVideobModels;
        }

        /// <summary>
        /// 上传视频热度
        /// </summary>
        /// <param name="videoUrl"></param>
        /// <returns></returns>
        public static async Task<bool> UploadDynamicVideobHeat(string videoUrl)
        {
            // An empty or null videoUrl returns false before any query is made.
            if (string.IsNullOrEmpty(videoUrl))
            {
                return false;
            }
            BmobQuery bmobQuery = new BmobQuery();
            bmobQuery.WhereEqualTo("videoUrl", videoUrl);
            DynamicVideobDao DynamicVideobDao = new DynamicVideobDao();
            List<DynamicVideobModel> DynamicVideobModels = await DynamicVideobDao.QueryModelListDBByQueryOrderByTimeAsync(bmobQuery, "createdAt");
            // No matching row also returns false, so false covers bad input, no match and a failed
            // update alike.
            if (DynamicVideobModels == null || DynamicVideobModels.Count == 0)
            {
                return false;
            }
            else
            {
                // The heat counter is read, incremented in memory and written back through
                // UpdateModel. Only the first row matching the videoUrl is changed.
                DynamicVideobModels[0].heat++;
                return DynamicVideobDao.UpdateModel(DynamicVideobModels[0]);
            }
        }
        /// <summary>
        /// 获取动态壁纸列表v2
        /// </summary>
        /// <param name="type"></param>
        /// <param name="tag"></param>
        /// <param name="sort_type"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        public static async Task<LiveWpListModel> GetLiveWpList(int type, string tag, int sort_type, int page, string search_word = "")
        {
            List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
            param.Add(new KeyValuePair<string, string>("sort_type", sort_type.ToString()));
            param.Add(new KeyValuePair<string, string>("page", page.ToString()));
            // version_code is sent as the fixed value 107 on every call.
            param.Add(new KeyValuePair<string, string>("version_code", "107"));
            // search_word takes priority. When it is non-empty the tag is not sent at all, and a
            // tag is added only for a plain browse with a non-empty tag.
            if (!string.IsNullOrEmpty(search_word))
            {
                param.Add(new KeyValuePair<string, string>("search_word", search_word));
            }
            else
            {
                if (!string.IsNullOrEmpty(tag))
                {
                    param.Add(new KeyValuePair<string, string>("tag", tag));
                }
            }
            param.Add(new KeyValuePair<string, string>("type", type.ToString()));
            // isNeedTikcet is set for this endpoint. Null is returned for malformed replies.
            string result = await NetWork.getHttpWebRequest(App.appserverapi.LIVEWPLIST_API, paramList: param, method: "POST", isNeedTikcet: true);
            try
            {
                LiveWpListModel liveWpListModel = JsonConvert.DeserializeObject<LiveWpListModel>(result);
                return liveWpListModel;
            }
            catch (Exception)
            {
                return null;
            }
        }
        public static async Task<bool> UploadLiveWpHeat(int id, int action_type = 1)
        {
            // Next(0, 10) returns 0 only once in ten draws on average, so about 90 percent of
            // calls return false immediately without contacting the server. false therefore does
            // not mean the report failed.
            if (new Random().Next(0, 10) != 0)
            {
                return false;
            }
            List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
            param.Add(new KeyValuePair<string, string>("lp_id", id.ToString()));
            param.Add(new KeyValuePair<string, string>("action_type", action_type.ToString()));
            string result = await NetWork.getHttpWebRequest(App.appserverapi.LIVEWPACTION_API, paramList: param, method: "POST", isNeedTikcet: true);
            ApiReturnBaseModel apiReturnBaseModel = JsonConvert.DeserializeObject<ApiReturnBaseModel>(result);
            // Only a reply code of exactly 200 counts as success. A reply that is not valid JSON
            // throws instead of returning false.
            if (apiReturnBaseModel.code == 200)
            {
                return true;
            }
            else
            {
                return false;
            }
        }



        public static async Task<BaseQueryConfigModel> GetQueryConfig(QueryConfigKey config_key)
        {
            List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
            // The enum member name of config_key is sent as the key string, so renaming an enum
            // member changes the key requested from the server.
            param.Add(new KeyValuePair<string, string>("config_key", config_key.ToString()));
            string result = await NetWork.getHttpWebRequest(App.appserverapi.QUERY_CONFIG_API, paramList: param, method: "POST");
            try
            {
                BaseQueryConfigModel liveWpListModel = JsonConvert.DeserializeObject<BaseQueryConfigModel>(result);
                return liveWpListModel;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static async Task<BaseCallbackModel> GetUpdateToken(string token = "")
        {
            List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
            // The token is placed in the list passed as heardDic and the device id in the list
            // passed as paramList, so the token travels as a header and the device id as a form
            // field.
            param.Add(new KeyValuePair<string, string>("token", token));

            List<KeyValuePair<string, string>> heardParam = new List<KeyValuePair<string, string>>();
            heardParam.Add(new KeyValuePair<string, string>("device_id", SettingHelper.DeviceId));

            string result = await NetWork.getHttpWebRequest(App.appserverapi.UPDATE_TOKEN_API, paramList: heardParam, heardDic: param, method: "POST", isNeedTikcet: true, needToken: true);
            try
            {
                BaseCallbackModel loginSuccessfulModel = JsonConvert.DeserializeObject<BaseCallbackModel>(result);
                return loginSuccessfulModel;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static async Task<LoginSuccessfulModel> UpdateUserInfo(List<KeyValuePair<string, string>> paramList = null, string token = "")
        {
            List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
            param.Add(new KeyValuePair<string, string>("token", token));
            // paramList carries whatever profile fields the caller supplies, while the token is
            // sent as a header.
            string result = await NetWork.getHttpWebRequest(App.appserverapi.UPDATE_INFO_API, paramList: paramList, heardDic: param, method: "POST", isNeedTikcet: true, needToken: true);
            try
            {
                // The reply is parsed twice. The envelope's data is turned back into text with
                // ToString and deserialized as LoginSuccessfulModel. Missing data, or data that
                // does not fit that model, returns null.
                BaseCallbackModel baseCallback = JsonConvert.DeserializeObject<BaseCallbackModel>(result);
                LoginSuccessfulModel loginSuccessfulModel2 = JsonConvert.DeserializeObject<LoginSuccessfulModel>(baseCallback.data.ToString());
                return loginSuccessfulModel2;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static async Task<string> GetBingHPImageArchive()
        {
            // Requests one image (n=1) starting at the current day (idx=0).
            string result = await NetWork.getHttpWebRequest("https://cn.bing.com/HPImageArchive.aspx?format=js&idx=0&n=1&mkt=zh-CN");
            try
            {
                BingArchiveModel loginSuccessfulModel = JsonConvert.DeserializeObject<BingArchiveModel>(result);
                // An empty images array throws inside the try, so it returns string.Empty just
                // like a malformed reply. Callers should treat an empty string as no image.
                return loginSuccessfulModel.images[0].imageurl;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 发送验证码
        /// </summary>
        /// <param name="phone_num"></param>
        /// <param name="scene_type">验证码场景 1登录注册 2注销？ 3修改密码</param>
        /// <returns></returns>
        public static async Task<BaseCallbackModel> GetSMSCode(string phone_num, int scene_type)
        {
            List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
            param.Add(new KeyValuePair<string, string>("phone_num", phone_num));
            param.Add(new KeyValuePair<string, string>("scene_type", scene_type.ToString()));
            // Sent with both ticket and token flags. The result envelope is returned as is, and
            // null comes back only when the reply cannot be parsed.
            string result = await NetWork.getHttpWebRequest(App.appserverapi.SMSCODE_API, paramList: param, method: "POST", isNeedTikcet: true, needToken: true);
            try
            {
                BaseCallbackModel loginSuccessfulModel = JsonConvert.DeserializeObject<BaseCallbackModel>(result);
                return loginSuccessfulModel;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 修改手机号
        /// </summary>
        /// <param name="old_phone_num"></param>
        /// <param name="new_phone_num"></param>
        /// <param name="sms_code"></param>
        /// <returns></returns>
        public static async Task<BaseCallbackModel> SendModifyPhone(string old_phone_num, string new_phone_num, string sms_code)
        {
            // The old number, new number and SMS code go together in one form. The code normally
            // comes from a GetSMSCode call made beforehand.
            List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
            param.Add(new KeyValuePair<string, string>("old_phone_num", old_phone_num));
            param.Add(new KeyValuePair<string, string>("new_phone_num", new_phone_num));
            param.Add(new KeyValuePair<string, string>("sms_code", sms_code));
            string result = await NetWork.getHttpWebRequest(App.appserverapi.MODIFY_PHONE_API, paramList: param, method: "POST", isNeedTikcet: true, needToken: true);
            try
            {
                BaseCallbackModel loginSuccessfulModel = JsonConvert.DeserializeObject<BaseCallbackModel>(result);
                return loginSuccessfulModel;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="old_password"></param>
        /// <param name="new_password"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static async Task<BaseCallbackModel> SendModifyPassword(string old_password, string new_password, string token)
        {
            List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
            param.Add(new KeyValuePair<string, string>("old_password", old_password));
            param.Add(new KeyValuePair<string, string>("new_password", new_password));
            // Unlike the phone change, this call also sends the caller's token explicitly as a
            // header, in addition to the needToken flag.
            List<KeyValuePair<string, string>> heardParam = new List<KeyValuePair<string, string>>();
            heardParam.Add(new KeyValuePair<string, string>("token", token));
            string result = await NetWork.getHttpWebRequest(App.appserverapi.MODIFY_PASSWORD_API, paramList: param, heardDic: heardParam, method: "POST", isNeedTikcet: true, needToken: true);
            try
            {
                BaseCallbackModel loginSuccessfulModel = JsonConvert.DeserializeObject<BaseCallbackModel>(result);
                return loginSuccessfulModel;
            }
            catch (Exception)
            {
                return null;
            }
        }



        /// <summary>
        /// api is supplied by the caller, so one method serves several list endpoints that accept
        /// the same four paging and sorting fields.
        /// </summary>
        public static async Task<ImageListModel> GetApiImageList(string api, int size_type, string sort_type, int page = 0, int page_size = 30)
        {
            List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
            param.Add(new KeyValuePair<string, string>("size_type", size_type.ToString()));
            param.Add(new KeyValuePair<string, string>("sort_type", sort_type));
            param.Add(new KeyValuePair<string, string>("page", page.ToString()));
            param.Add(new KeyValuePair<string, string>("page_size", page_size.ToString()));
            string result = await NetWork.getHttpWebRequest(api, paramList: param, method: "POST", isNeedTikcet: true, needToken: true);
            try
            {
                ImageListModel imageListModel = JsonConvert.DeserializeObject<ImageListModel>(result);
                return imageListModel;
            }
            catch (Exception)
            {
                return null;
            }
        }
        public static async Task<ImageListModel> GetSearchCommonListList(int table_type, string sort_type, string search_word = "", int page = 0, int page_size = 30)
        {
            List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
            param.Add(new KeyValuePair<string, string>("table_type", table_type.ToString()));
            param.Add(new KeyValuePair<string, string>("sort_type", sort_type));
            param.Add(new KeyValuePair<string, string>("page", page.ToString()));
            // search_word is sent only when it is non-empty, so a blank search lists the table
            // without a keyword filter.
            if (!string.IsNullOrEmpty(search_word))
            {
                param.Add(new KeyValuePair<string, string>("search_word", search_word));
            }
            param.Add(new KeyValuePair<string, string>("page_size", page_size.ToString()));
            string result = await NetWork.getHttpWebRequest(App.appserverapi.COMMONLIST_API, paramList: param, method: "POST", isNeedTikcet: true, needToken: true);
            try
            {
                ImageListModel imageListModel = JsonConvert.DeserializeObject<ImageListModel>(result);
                return imageListModel;
            }
            catch (Exception)
            {
                return null;
            }
        }
        public static async Task<AssociationListModel> GetApiAssociationList(string association_type, string sort_type, int page = 0, int page_size = 30)
        {
            // The association endpoint is a format string filled positionally: association_type,
            // sort_type, page and page_size go to placeholders 0 to 3 in that order, and the
            // request is a GET with no body.
            string result = await NetWork.getHttpWebRequest(string.Format(App.appserverapi.ASSOCIATIONLIST_API, association_type, sort_type, page, page_size), method: "GET", isNeedTikcet: true, needToken: true);
            try
            {
                AssociationListModel imageListModel = JsonConvert.DeserializeObject<AssociationListModel>(result);
                return imageListModel;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static async Task<PcScreen2Model[]> GetPcScreenv2ImageList(string search_word, int page = 0, int page_size = 30, string token = "")
        {
            List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
            param.Add(new KeyValuePair<string, string>("search_word", search_word));
            param.Add(new KeyValuePair<string, string>("page", page.ToString()));
            param.Add(new KeyValuePair<string, string>("page_size", page_size.ToString()));
            List<KeyValuePair<string, string>> heardParam = new List<KeyValuePair<string, string>>();
            heardParam.Add(new KeyValuePair<string, string>("token", token));
            string result = await NetWork.getHttpWebRequest(App.appserverapi.PCSCREEN2_API, paramList: param, heardDic: heardParam, method: "POST", isNeedTikcet: true, needToken: true);
            try
            {
                // The reply's data field holds JSON text, which is parsed a second time as an
                // array of PcScreen2Model. Missing data, or data that is not an array, returns
                // null.
                PcScreen2Model[] imageListModel = JsonConvert.DeserializeObject<PcScreen2Model[]>(JsonConvert.DeserializeObject<ApiReturnBaseModel>(result).data);
                return imageListModel;
            }
            catch (Exception)
            {
                return null;
            }
        }
        public static async Task<ImageListModel> GetApiQueryByCategoryImageList(string category, int page = 0, int page_size = 30)
        {
            List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
            param.Add(new KeyValuePair<string, string>("category", category));
            param.Add(new KeyValuePair<string, string>("page", page.ToString()));
            param.Add(new KeyValuePair<string, string>("page_size", page_size.ToString()));
            string result = await NetWork.getHttpWebRequest(App.appserverapi.QUERYBYCATEGORY_API, paramList: param, method: "POST", isNeedTikcet: true, needToken: true);
            try
            {
                ImageListModel imageListModel = JsonConvert.DeserializeObject<ImageListModel>(result);
                return imageListModel;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static async Task<PcFeedListModel> GetMainPcFeedList(int page_size = 8)
        {
            List<KeyValuePair<string, string>> heardParam = new List<KeyValuePair<string, string>>();
            // The current token is read from Utils.GetToken on each call rather than passed in, so
            // the feed reflects whoever is logged in at call time.
            heardParam.Add(new KeyValuePair<string, string>("token", Utils.GetToken()));
            List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
            param.Add(new KeyValuePair<string, string>("page_size", page_size.ToString()));
            string result = await NetWork.getHttpWebRequest(App.appserverapi.PCFEEDLIST_API, paramList: param, heardDic: heardParam, method: "POST", isNeedTikcet: true, needToken: true);
            try
            {
                PcFeedListModel imageListModel = JsonConvert.DeserializeObject<PcFeedListModel>(result);
                return imageListModel;
            }
            catch (Exception)
            {
                return null;
            }
        }
        public static async Task<PcExchangeModel> GetMainPcExchange()
        {
            // POSTs with no body or header list, relying only on the ticket and token flags.
            string result = await NetWork.getHttpWebRequest(App.appserverapi.PCEXCHANGE_API, method: "POST", isNeedTikcet: true, needToken: true);
            try
            {
                PcExchangeModel imageListModel = JsonConvert.DeserializeObject<PcExchangeModel>(result);
                return imageListModel;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static async Task<PcScreenModel> GetPcRadomWallpaper(int pageSize = 1, string tagsstring = "")
        {
            List<KeyValuePair<string, string>> heardParam = new List<KeyValuePair<string, string>>();
            heardParam.Add(new KeyValuePair<string, string>("token", Util.Utils.GetToken()));
            // The body is sent as JSON rather than form fields. horizontalScreen is fixed at 1.
            // isOperation is 1 when tagsstring is empty and -1 when tags are given, and tags is
            // parsed from tagsstring as a JSON array of strings.
            string result = await NetWork.getHttpWebRequest(App.appserverapi.RANDOMWALLPAPER_API, paramList: JsonConvert.SerializeObject(new RandomWallpaperBodyModel()
            {
                horizontalScreen = 1,
                pageSize = pageSize,
                isOperation = string.IsNullOrEmpty(tagsstring) ? 1 : -1,
                tags = JsonConvert.DeserializeObject<string[]>(tagsstring)
            }, new JsonSerializerSettings()
            {
                NullValueHandling = NullValueHandling.Ignore,
                DefaultValueHandling = DefaultValueHandling.Ignore,
            }), contentType: "application/json", heardDic: heardParam, method: "POST");
            // The serializer settings drop null and default-valued properties, so a pageSize of 0
            // would be omitted from the body entirely rather than sent as 0.
            try
            {
                PcScreenModel imageListModel = JsonConvert.DeserializeObject<PcScreenModel>(result);
                return imageListModel;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static async Task<VipCheckModel> GetVipCheck(string token)
        {
            // The token comes from the caller here, unlike the feed calls that read Utils.GetToken
            // themselves.
            List<KeyValuePair<string, string>> heardParam = new List<KeyValuePair<string, string>>();
            heardParam.Add(new KeyValuePair<string, string>("token", token));
            string result = await NetWork.getHttpWebRequest(App.appserverapi.VIPCHECK_API, heardDic: heardParam, method: "POST", isNeedTikcet: true, needToken: true);
            try
            {
                VipCheckModel imageListModel = JsonConvert.DeserializeObject<VipCheckModel>(result);
                return imageListModel;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static async Task<VipReceiveModel> GetVipReceive(string token)
        {
            List<KeyValuePair<string, string>> heardParam = new List<KeyValuePair<string, string>>();
            heardParam.Add(new KeyValuePair<string, string>("token", token));
            // Same request shape as GetVipCheck, sent to the receive endpoint, with null returned
            // for unreadable replies.
            string result = await NetWork.getHttpWebRequest(App.appserverapi.VIPRECEIVE_API, heardDic: heardParam, method: "POST", isNeedTikcet: true, needToken: true);
            try
            {
                VipReceiveModel imageListModel = JsonConvert.DeserializeObject<VipReceiveModel>(result);
                return imageListModel;
            }
            catch (Exception)
            {
                return null;
            }
        }
        public static async Task<long> GetTimeStamp()
        {
            // The server time arrives as a string in data and is parsed as a long. -1 means the
            // fetch or parse failed, so callers must not use it as a real time.
            string result = await NetWork.getHttpWebRequest(App.appserverapi.TIMESTAMP_API, method: "POST");
            try
            {
                ApiReturnBaseModel imageListModel = JsonConvert.DeserializeObject<ApiReturnBaseModel>(result);
                return long.Parse(imageListModel.data);
            }
            catch (Exception)
            {
                return -1;
            }
        }

        public static async Task<CheckUpdateModel> CheckUpdate()
        {
            // The numeric app version is substituted into the update endpoint's format string, and
            // the request is an ordinary GET.
            string result = await NetWork.getHttpWebRequest(string.Format(App.appserverapi.CHECKUPDATE_API, Util.Utils.GetNumVersion()));
            try
            {
                CheckUpdateModel imageListModel = JsonConvert.DeserializeObject<CheckUpdateModel>(result);
                return imageListModel;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static async Task<BaseCallbackModel> Login(string phone_num, string password, string sms_code = "")
        {
            List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
            param.Add(new KeyValuePair<string, string>("phone_num", phone_num));
            param.Add(new KeyValuePair<string, string>("password", password));
            // The device id from SettingHelper is sent with every login, and sms_code is added
            // only when non-empty. That lets one method cover both password login and code login.
            param.Add(new KeyValuePair<string, string>("device_id", SettingHelper.DeviceId));
            if (!string.IsNullOrEmpty(sms_code))
            {
                param.Add(new KeyValuePair<string, string>("sms_code", sms_code));
            }
            string result = await NetWork.getHttpWebRequest(App.appserverapi.LOGIN_API, paramList: param, method: "POST", isNeedTikcet: true, needToken: true);
            try
            {
                BaseCallbackModel loginSuccessfulModel = JsonConvert.DeserializeObject<BaseCallbackModel>(result);
                return loginSuccessfulModel;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static async Task<BaseCallbackModel> Register(string phone_num, string password, string sms_code = "")
        {
            List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
            param.Add(new KeyValuePair<string, string>("phone_num", phone_num));
            param.Add(new KeyValuePair<string, string>("password", password));
            // Same field set as Login, posted to the registration endpoint.
            param.Add(new KeyValuePair<string, string>("device_id", SettingHelper.DeviceId));
            if (!string.IsNullOrEmpty(sms_code))
            {
                param.Add(new KeyValuePair<string, string>("sms_code", sms_code));
            }
            string result = await NetWork.getHttpWebRequest(App.appserverapi.REGISTER_API, paramList: param, method: "POST", isNeedTikcet: true, needToken: true);
            try
            {
                BaseCallbackModel loginSuccessfulModel = JsonConvert.DeserializeObject<BaseCallbackModel>(result);
                return loginSuccessfulModel;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static async Task<BaseCallbackModel> ResetPassword(string phone_num, string password, string sms_code = "")
        {
            List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
            param.Add(new KeyValuePair<string, string>("phone_num", phone_num));
            param.Add(new KeyValuePair<string, string>("password", password));
            // Same field set again; here password is the new password, confirmed by the SMS code.
            param.Add(new KeyValuePair<string, string>("device_id", SettingHelper.DeviceId));
            if (!string.IsNullOrEmpty(sms_code))
            {
                param.Add(new KeyValuePair<string, string>("sms_code", sms_code));
            }
            string result = await NetWork.getHttpWebRequest(App.appserverapi.RESETPASSWORD_API, paramList: param, method: "POST", isNeedTikcet: true, needToken: true);
            try
            {
                BaseCallbackModel loginSuccessfulModel = JsonConvert.DeserializeObject<BaseCallbackModel>(result);
                return loginSuccessfulModel;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static async Task<HomeDialogModel> GetDialog(string scenario = "home")
        {
            List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
            param.Add(new KeyValuePair<string, string>("scenario", scenario));
            // platform is sent as the fixed value 3, and version_code as the numeric app version,
            // alongside the scenario, which defaults to home.
            param.Add(new KeyValuePair<string, string>("platform", "3"));
            param.Add(new KeyValuePair<string, string>("device_id", SettingHelper.DeviceId));
            param.Add(new KeyValuePair<string, string>("version_code", Utils.GetNumVersion()));
            List<KeyValuePair<string, string>> heardParam = new List<KeyValuePair<string, string>>();
            heardParam.Add(new KeyValuePair<string, string>("token", Utils.GetToken()));
            string result = await NetWork.getHttpWebRequest(App.appserverapi.DIALOG_API, paramList: param, heardDic: heardParam, method: "POST", isNeedTikcet: true, needToken: true);
            try
            {
                HomeDialogModel imageListModel = JsonConvert.DeserializeObject<HomeDialogModel>(result);
                return imageListModel;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static async Task<string> GetCaptchaRefresh()
        {
            List<KeyValuePair<string, string>> heardParam = new List<KeyValuePair<string, string>>();
            heardParam.Add(new KeyValuePair<string, string>("token", Util.Utils.GetToken()));
            // productType depends on the running process: STSQ when the process name contains
            // SearchPictureTool and YQBZ otherwise, so the same code reports a different product
            // per executable.
            JObject keyValues = new JObject { { "checkCodeType", "REQUEST_LIMIT" }, { "productType", Process.GetCurrentProcess().ProcessName.Contains("SearchPictureTool") ? "STSQ" : "YQBZ" } };
            string result = await NetWork.getHttpWebRequest(App.appserverapi.CAPTCHA_REFRESH_API, paramList: JsonConvert.SerializeObject(keyValues, new JsonSerializerSettings()
            {
                NullValueHandling = NullValueHandling.Ignore,
                DefaultValueHandling = DefaultValueHandling.Ignore,
            }), contentType: "application/json", heardDic: heardParam, method: "POST");
            try
            {
                // Returns the base64 field of the reply as text. A non-JSON reply returns
                // string.Empty, and a missing field also ends in the catch and returns
                // string.Empty.
                JToken base64_result = JObject.Parse(result)["base64"];
                return base64_result.ToString();
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        public static async Task<HttpResponseMessage> SendCaptchaValid(string captcha)
        {
            List<KeyValuePair<string, string>> heardParam = new List<KeyValuePair<string, string>>();
            heardParam.Add(new KeyValuePair<string, string>("token", Util.Utils.GetToken()));
            JObject keyValues = new JObject
            {
                { "captcha", captcha },
                { "captchaType", "REQUEST_LIMIT" },
                { "productType", Process.GetCurrentProcess().ProcessName.Contains("SearchPictureTool") ? "STSQ" : "YQBZ" }
            };
            // Returns the raw HttpResponseMessage without reading or parsing the body, so the
            // caller inspects the status and content itself.
            return await NetWork.getHttpWebRequestRaw(App.appserverapi.CAPTCHA_VALID_API, JsonConvert.SerializeObject(keyValues, new JsonSerializerSettings()
            {
                NullValueHandling = NullValueHandling.Ignore,
                DefaultValueHandling = DefaultValueHandling.Ignore,
            }), "application/json", null, heardParam, null, "POST", false, true, false, false);
        }


        public static async Task<UploadImageFile> UploadImageFile(string filePath, string cookieValue, string suffix = "jpg")
        {
            // extraParams is a JSON string assembled by concatenation. Its key is upload/ plus the
            // MD5 of the file path joined with the current local timestamp, plus _pc. and the
            // suffix, for example upload/<hash>_pc.png for suffix png, so repeated uploads of one
            // file get different keys.
            NameValueCollection dic = new NameValueCollection() {
                { "uploadPlatformType", "huaban" },
                { "extraParams", @"{""cookieValue"":""" + cookieValue + @""",""huoshanBucket"":""image-assets"",""huoshanKey"":""upload/"+Utils.MD5(filePath+Utils.GetLocalNowTimeStamp())+ $"_pc.{suffix}"+ @""",""huoshanUrl"":""https://image-assets.example""}" }
            };
            // The file is sent as the image form field, together with the upload platform type and
            // the extraParams above.
            string result = await NetWork.UploadFile(App.appserverapi.UPLOADIMAGEFILE_API, "image", filePath, dic);
            try
            {
                UploadImageFile imgList = JsonConvert.DeserializeObject<UploadImageFile>(result);
                return imgList;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
