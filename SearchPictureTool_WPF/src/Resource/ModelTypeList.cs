/*
 * Keeps an ordered list of pairs, each a display label with a slash-separated path under
 * favorite/.
 */
using System.Collections.Generic;

namespace SearchPictureTool_WPF.Resource;

public class ModelTypeList
{
    /// <summary>
    /// A list of KeyValuePair keeps insertion order and would accept a repeated key, unlike a
    /// Dictionary, so entries appear in exactly this order.
    /// </summary>
    public static List<KeyValuePair<string, string>> designTypeList = new()
    {
        new KeyValuePair<string, string>("漫画/插画", "favorite/illustration"),
        new KeyValuePair<string, string>("游戏设计", "favorite/games"),
        new KeyValuePair<string, string>("工业设计", "favorite/industrial_design"),
        new KeyValuePair<string, string>("平面设计", "favorite/design"),
        new KeyValuePair<string, string>("女装/搭配", "favorite/apparel"),
        new KeyValuePair<string, string>("造型/美妆", "favorite/modeling_hair"),
        new KeyValuePair<string, string>("男士/风尚", "favorite/men"),
        new KeyValuePair<string, string>("建筑设计", "favorite/architecture"),
        new KeyValuePair<string, string>("婚礼", "favorite/wedding_events"),
        new KeyValuePair<string, string>("家居/家装", "favorite/home"),
        new KeyValuePair<string, string>("UI/UX", "favorite/web_app_icon"),
    };
}
