// Stand-in for the picture program's own API server (SearchPictureTool_WPF's Url/ServerApi addresses), which can't be had.
// Written from the client's calls in SearchPictureTool_WPF Util/Communicator.cs and the reply models in Model/ApiModel and
// Model/JsbridgeModel: each endpoint ServerApi names takes the form fields / JSON body Communicator sends and
// answers in the shape Communicator parses ({code, data, error_msg}; code 200 is success).
// It works from its data folder (data/*.json, data/files/ beside the program): lists are filtered, sorted and paged as
// asked, config keys are looked up, hot words, screen saver sentences, live wallpaper heat and the update check are real;
// feedback and uploaded images are written to store/ beside the program, and uploads are served back under files/.
// The web pages Url names (web/*) are small plain pages calling the program's JS bridge (host object JsbridgeCallback,
// ShowData with the types its switch handles); their picture lists come from the same data as the endpoints.
// Pictures are blank placeholders it makes (img/WxH.png); data/files/blank.mp4 is a one-second blank video and
// data/files/desktop-web.zip a blank web page, both stand-ins for the product's files.
// Sign-in (SMS code, login, register, reset, token refresh, profile, phone, password, the login and avatar pages) is a
// sign-in service: it always refuses. The VIP page says not VIP, donation orders are never paid.
// Run: dotnet run --project stubs/ApiServer -- [--urls http://127.0.0.1:5080]
using System.IO.Compression;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.StaticFiles;

var builder = WebApplication.CreateBuilder(args);
if (string.IsNullOrEmpty(builder.Configuration["urls"]))
{
    builder.WebHost.UseUrls("http://127.0.0.1:5080");
}
var app = builder.Build();

string dataDir = Path.Combine(AppContext.BaseDirectory, "data");
string storeDir = Path.Combine(AppContext.BaseDirectory, "store");
Directory.CreateDirectory(Path.Combine(storeDir, "upload"));
Directory.CreateDirectory(Path.Combine(storeDir, "feedback"));

var jsonRead = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip };
var jsonWrite = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
// 读入后先把整棵树展开一遍，之后多个请求同时读它才安全(只有动态壁纸的热度会改，改和读都在 gate 锁里)
JsonNode Load(string name)
{
    var node = JsonNode.Parse(File.ReadAllText(Path.Combine(dataDir, name)), documentOptions: jsonRead)!;
    void Touch(JsonNode? n)
    {
        if (n is JsonObject o) foreach (var p in o) Touch(p.Value);
        else if (n is JsonArray a) foreach (var x in a) Touch(x);
    }
    Touch(node);
    return node;
}

var images = Load("images.json").AsArray().Select(n => n!).ToList();
var lives = Load("livewallpapers.json").AsArray().Select(n => n!).ToList();
var pairs = Load("associations.json").AsArray().Select(n => n!).ToList();
var hotwords = Load("hotwords.json").AsArray().Select(n => n!).ToList();
var sentences = Load("sentences.json").AsArray().Select(n => n!).ToList();
var config = Load("config.json").AsObject();
var update = Load("update.json");
var orders = new List<JsonObject>();
var gate = new object();

// 读数据：数字一律按 long 读，缺省为 0
long N(JsonNode? n, string key) => n?[key] is JsonValue v && v.TryGetValue<long>(out var x) ? x : 0;
string S(JsonNode? n, string key) => n?[key] is JsonValue v && v.TryGetValue<string>(out var x) ? x : "";
bool HasTag(JsonNode n, string tag) => S(n, "tags").Split(',').Contains(tag);
bool Matches(JsonNode n, string word) => S(n, "title").Contains(word) || S(n, "tags").Contains(word);
// 某一类图片(tableType)，给了词就只要标题或标签含这个词的
IEnumerable<JsonNode> Common(int table, string word) => images.Where(n => N(n, "tableType") == table && (word == "" || Matches(n, word)));
string BaseOf(HttpRequest r) => $"{r.Scheme}://{r.Host}{r.PathBase}/";

// 复制一份数据，把 "~/" 换成本服务器地址
JsonNode? Resolve(JsonNode? n, string b) => n switch
{
    JsonObject o => new JsonObject(o.Select(p => KeyValuePair.Create(p.Key, Resolve(p.Value, b)))),
    JsonArray a => new JsonArray(a.Select(x => Resolve(x, b)).ToArray()),
    JsonValue v when v.TryGetValue<string>(out var s) && s.StartsWith("~/") => b + s[2..],
    _ => n?.DeepClone(),
};

IResult Json(JsonNode node, int status = 200) =>
    Results.Text(node.ToJsonString(jsonWrite), "application/json; charset=utf-8", statusCode: status);
IResult Reply(int code, JsonNode? data, string? error = null) =>
    Json(new JsonObject { ["code"] = code, ["data"] = data, ["error_msg"] = error });
IResult Refuse(string error = "此服务器不提供登录服务") =>
    Json(new JsonObject { ["code"] = 403, ["data"] = null, ["type"] = null, ["error_msg"] = error });

// 表单字段(x-www-form-urlencoded 或 multipart)和查询参数
async Task<Dictionary<string, string>> Args(HttpRequest r)
{
    var d = r.Query.ToDictionary(q => q.Key, q => q.Value.ToString());
    if (r.HasFormContentType)
    {
        foreach (var f in await r.ReadFormAsync())
        {
            d[f.Key] = f.Value.ToString();
        }
    }
    return d;
}
async Task<JsonNode?> Body(HttpRequest r)
{
    try { return await JsonNode.ParseAsync(r.Body); } catch (JsonException) { return null; }
}
int Int(Dictionary<string, string> a, string key, int failsafe) => a.TryGetValue(key, out var s) && int.TryParse(s, out var x) ? x : failsafe;
string Str(Dictionary<string, string> a, string key) => a.TryGetValue(key, out var s) ? s : "";

// sort_type：0 热门(热度) 1 最新(创建时间) 2 最热(点赞+收藏) 3 随机/发现(本次运行当天固定的乱序，翻页不重复)
IEnumerable<JsonNode> Sort(IEnumerable<JsonNode> list, string sortType) => sortType switch
{
    "1" => list.OrderByDescending(n => N(n, "createTime")).ThenByDescending(n => N(n, "id")),
    "2" => list.OrderByDescending(n => N(n, "likeCount") + N(n, "collectCount")).ThenByDescending(n => N(n, "heat")),
    "3" => list.OrderBy(n => HashCode.Combine(N(n, "id"), DateTime.Today)),
    _ => list.OrderByDescending(n => N(n, "heat")).ThenByDescending(n => N(n, "id")),
};
JsonArray Page(IEnumerable<JsonNode> list, int page, int pageSize, string b) =>
    new(list.Skip(Math.Max(page, 0) * pageSize).Take(pageSize).Select(n => Resolve(n, b)).ToArray());
List<JsonNode> Snapshot(List<JsonNode> list) { lock (gate) { return list.Select(n => n.DeepClone()).ToList(); } }

// 热门搜索词做成首页条目，封面用带这个标签的最热图片
JsonNode HotFeed(JsonNode word, int index, string b)
{
    string w = S(word, "word");
    var cover = images.Where(i => HasTag(i, w)).OrderByDescending(i => N(i, "heat")).FirstOrDefault();
    return new JsonObject
    {
        ["id"] = index, ["title"] = w, ["name"] = w, ["hotSearchWord"] = w,
        ["coverUrl"] = cover != null ? Resolve(cover["thumbUrl"], b) : b + "img/480x270.png",
    };
}

#region 通用
app.Map("/api/config/query", async (HttpRequest r) =>
{
    string key = Str(await Args(r), "config_key");
    if (!config.TryGetPropertyValue(key, out var value) || value == null)
    {
        return Reply(404, null, "配置不存在: " + key);
    }
    var resolved = Resolve(value, BaseOf(r))!;
    return Reply(200, resolved is JsonValue v && v.TryGetValue<string>(out var s) ? s : resolved.ToJsonString(jsonWrite));
});

app.Map("/api/common/timestamp", () => Reply(200, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString()));

app.Map("/api/common/checkUpdate", (HttpRequest r) =>
{
    long.TryParse(r.Query["version_code"], out var sent);
    return N(update, "versionNumber") > sent ? Reply(200, update.DeepClone()) : Reply(200, null, "已是最新版本");
});

// 屏保名言：JSON 请求体 {types:"a,b"}，从这些类型中随机一句；类型为空或“随机推荐”时不限类型
app.Map("/api/common/sentence", async (HttpRequest r) =>
{
    var types = S(await Body(r), "types").Split(',', StringSplitOptions.RemoveEmptyEntries);
    var list = types.Length == 0 || types.Contains("随机推荐") ? sentences : sentences.Where(n => types.Contains(S(n, "type"))).ToList();
    return list.Count == 0 ? Reply(404, null, "没有这些类型的名言") : Reply(200, S(list[Random.Shared.Next(list.Count)], "text"));
});

app.Map("/api/common/realIp", (HttpContext c) => Results.Text(c.Connection.RemoteIpAddress?.ToString() ?? ""));

app.Map("/api/feedback/add", async (HttpRequest r) =>
{
    var a = await Args(r);
    if (string.IsNullOrWhiteSpace(Str(a, "description")))
    {
        return Reply(400, null, "反馈内容为空");
    }
    string id = DateTime.Now.ToString("yyyyMMddHHmmssfff");
    var record = new JsonObject { ["id"] = id, ["time"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() };
    foreach (var p in a)
    {
        record[p.Key] = p.Value;
    }
    await File.WriteAllTextAsync(Path.Combine(storeDir, "feedback", id + ".json"), record.ToJsonString(jsonWrite));
    return Reply(200, id);
});

app.Map("/api/upload/imageFile", async (HttpRequest r) =>
{
    var form = await r.ReadFormAsync();
    var file = form.Files["image"];
    if (file == null)
    {
        return Reply(400, null, "没有图片");
    }
    // 文件名用客户端在 extraParams.huoshanKey 里给的 key，没有就新起一个
    string name = "";
    try { name = S(JsonNode.Parse(form["extraParams"].ToString()), "huoshanKey"); } catch (JsonException) { }
    if (string.IsNullOrEmpty(name))
    {
        name = Guid.NewGuid().ToString("N") + Path.GetExtension(file.FileName);
    }
    await using (var fs = File.Create(Path.Combine(storeDir, "upload", name)))
    {
        await file.CopyToAsync(fs);
    }
    return Json(new JsonObject { ["imageUrl"] = BaseOf(r) + "files/upload/" + name, ["uploadPlatformType"] = form["uploadPlatformType"].ToString() });
});

// 数据目录 files/ 下随程序带的文件，和存储目录下上传的文件
app.Map("/files/{**path}", (string path) =>
{
    foreach (var dir in new[] { Path.Combine(dataDir, "files"), storeDir })
    {
        string full = Path.Combine(dir, path);
        if (File.Exists(full))
        {
            return Results.File(full, new FileExtensionContentTypeProvider().TryGetContentType(full, out var type) ? type : "application/octet-stream");
        }
    }
    return Results.NotFound();
});

// 占位图：img/宽x高.png，纯灰色
app.Map("/img/{size}.png", (string size) =>
{
    var wh = size.Split('x');
    if (wh.Length != 2 || !int.TryParse(wh[0], out var w) || !int.TryParse(wh[1], out var h) || w < 1 || h < 1)
    {
        return Results.NotFound();
    }
    return Results.File(Png(w, h), "image/png");
});
#endregion

#region 图片和壁纸
app.Map("/api/search/hotwordList", () =>
    Reply(200, new JsonArray(hotwords.Select(n => (JsonNode)new JsonObject { ["word"] = S(n, "word"), ["isHot"] = n["isHot"]?.GetValue<bool>() ?? false }).ToArray())));

// 电脑壁纸按尺寸：size_type 为 0 时不分尺寸
app.Map("/api/image/pcScreen", async (HttpRequest r) =>
{
    var a = await Args(r);
    int sizeType = Int(a, "size_type", 0);
    var list = images.Where(n => N(n, "tableType") == 0 && (sizeType == 0 || N(n, "sizeType") == sizeType));
    return Reply(200, Page(Sort(list, Str(a, "sort_type")), Int(a, "page", 0), Int(a, "page_size", 30), BaseOf(r)));
});

// 电脑壁纸按主题(标签)，data 是 PcScreen2Model[] 的 JSON 文本
app.Map("/api/image/pcScreenV2", async (HttpRequest r) =>
{
    var a = await Args(r);
    string word = Str(a, "search_word");
    var list = images.Where(n => N(n, "tableType") == 0 && (word == "" || HasTag(n, word)));
    var items = Page(Sort(list, "0"), Int(a, "page", 0), Int(a, "page_size", 30), BaseOf(r))
        .Select(n => (JsonNode)new JsonObject { ["item_type"] = 1, ["content"] = n!.DeepClone() });
    return Reply(200, new JsonArray(items.ToArray()).ToJsonString(jsonWrite));
});

app.Map("/api/image/commonList", async (HttpRequest r) =>
{
    var a = await Args(r);
    var list = Common(Int(a, "table_type", -1), Str(a, "search_word"));
    return Reply(200, Page(Sort(list, Str(a, "sort_type")), Int(a, "page", 0), Int(a, "page_size", 30), BaseOf(r)));
});

app.Map("/api/image/queryByCategory", async (HttpRequest r) =>
{
    var a = await Args(r);
    string category = Str(a, "category");
    var list = images.Where(n => S(n, "category") == category);
    return Reply(200, Page(Sort(list, "0"), Int(a, "page", 0), Int(a, "page_size", 30), BaseOf(r)));
});

app.Map("/api/image/associationList", async (HttpRequest r) =>
{
    var a = await Args(r);
    string b = BaseOf(r);
    var byId = images.ToDictionary(n => N(n, "id"));
    var list = pairs.Where(p => S(p, "associationType") == Str(a, "association_type"));
    var page = Page(Sort(list, Str(a, "sort_type")), Int(a, "page", 0), Int(a, "page_size", 30), b).Select(p => (JsonNode)new JsonObject
    {
        ["id"] = N(p, "id"),
        ["type"] = N(p, "type"),
        ["w1"] = byId.TryGetValue(N(p, "w1"), out var w1) ? Resolve(w1, b) : null,
        ["w2"] = byId.TryGetValue(N(p, "w2"), out var w2) ? Resolve(w2, b) : null,
    });
    return Reply(200, new JsonArray(page.ToArray()));
});

// 随机壁纸：JSON 请求体 {horizontalScreen, pageSize, isOperation, tags}
app.Map("/api/image/randomWallpaper", async (HttpRequest r) =>
{
    var body = await Body(r);
    int pageSize = (int)Math.Max(N(body, "pageSize"), 1);
    bool horizontal = N(body, "horizontalScreen") == 1;
    var tags = body?["tags"] is JsonArray t ? t.Select(x => x?.GetValue<string>() ?? "").ToList() : new List<string>();
    var list = images.Where(n => N(n, "tableType") == 0
        && (!horizontal || N(n, "width") >= N(n, "height"))
        && (tags.Count == 0 || tags.Any(tag => HasTag(n, tag))));
    return Reply(200, Page(list.OrderBy(_ => Random.Shared.Next()), 0, pageSize, BaseOf(r)));
});

// 首页：0 轮播(动态壁纸按热度) 1 热门搜索 2 动态壁纸(最新) 3-6 电脑壁纸 2K 4K 5K 8K，每组 page_size 条
app.Map("/api/pc/feedList", async (HttpRequest r) =>
{
    var a = await Args(r);
    int size = Int(a, "page_size", 8);
    string b = BaseOf(r);
    var liveList = Snapshot(lives);
    var imageList = images;
    var groups = new JsonArray
    {
        Page(Sort(liveList, "0"), 0, size, b),
        new JsonArray(hotwords.OrderByDescending(w => w["isHot"]?.GetValue<bool>() ?? false).Take(size).Select((w, i) => HotFeed(w, i + 1, b)).ToArray()),
        Page(Sort(liveList, "1"), 0, size, b),
    };
    foreach (var sizeType in new[] { 2, 4, 5, 8 })
    {
        groups.Add(Page(Sort(imageList.Where(n => N(n, "tableType") == 0 && N(n, "sizeType") == sizeType), "0"), 0, size, b));
    }
    return Reply(200, groups);
});

// 热门搜索换一换：随机 8 个热门搜索词
app.Map("/api/pc/exchange", (HttpRequest r) =>
    Reply(200, new JsonArray(hotwords.OrderBy(_ => Random.Shared.Next()).Take(8).Select((w, i) => HotFeed(w, i + 1, BaseOf(r))).ToArray())));

// 动态壁纸：搜索词优先于分类标签，每页 20 条
app.Map("/api/livewp/list", async (HttpRequest r) =>
{
    var a = await Args(r);
    string word = Str(a, "search_word"), tag = Str(a, "tag");
    int type = Int(a, "type", 0);
    var list = Snapshot(lives).Where(n => (type == 0 || N(n, "type") == type)
        && (word != "" ? Matches(n, word) : tag == "" || HasTag(n, tag)));
    return Reply(200, Page(Sort(list, Str(a, "sort_type")), Int(a, "page", 0), 20, BaseOf(r)));
});

// 动态壁纸被用一次，热度加一
app.Map("/api/livewp/action", async (HttpRequest r) =>
{
    var a = await Args(r);
    lock (gate)
    {
        var live = lives.FirstOrDefault(n => N(n, "id") == Int(a, "lp_id", -1));
        if (live == null)
        {
            return Reply(404, null, "壁纸不存在");
        }
        live["heat"] = N(live, "heat") + 1;
        return Reply(200, N(live, "heat").ToString());
    }
});
#endregion

#region 用户(登录服务：一律拒绝)
foreach (var path in new[] { "login", "register", "resetPassword", "smsCode", "updateInfo", "modifyPhone", "modifyPassword" })
{
    app.Map("/api/user/" + path, () => Refuse());
}
// 103 是客户端认的“登录已失效”：这里没有任何用户，所以任何 token 都无效
app.Map("/api/user/updateToken", () =>
    Json(new JsonObject { ["code"] = 103, ["data"] = null, ["type"] = null, ["error_msg"] = "登录已失效，请重新登录" }));
#endregion

#region 赞赏(计费：一律未付)
// 下单只记下订单，二维码文本不指向任何支付
app.Map("/api/devote/pay", async (HttpRequest r) =>
{
    var a = await Args(r);
    int amount = Int(a, "amount", 0);
    if (amount <= 0)
    {
        return Reply(400, null, "金额不对");
    }
    string no = DateTime.Now.ToString("yyyyMMddHHmmssfff") + Random.Shared.Next(100, 1000);
    lock (gate)
    {
        orders.Add(new JsonObject
        {
            ["id"] = orders.Count + 1, ["username"] = Str(a, "user_name"), ["message"] = Str(a, "message"), ["amount"] = amount,
            ["payType"] = 0, ["outTradeNo"] = no, ["isPayed"] = false, ["platformTradeNo"] = null, ["receiptAmount"] = 0,
            ["tradeStatus"] = "WAIT_BUYER_PAY", ["gmtPayment"] = 0,
        });
    }
    JsonObject Channel() => new() { ["qr_code_url"] = "STAND-IN ORDER " + no + ": NOTHING TO PAY", ["out_trade_no"] = no };
    return Reply(200, new JsonObject { ["wx_pay"] = Channel(), ["ali_pay"] = Channel() });
});

app.Map("/api/devote/payResult", async (HttpRequest r) =>
{
    string no = Str(await Args(r), "out_trade_no");
    lock (gate)
    {
        var order = orders.FirstOrDefault(o => S(o, "outTradeNo") == no);
        return order == null ? Reply(404, null, "订单不存在") : Reply(200, order.DeepClone());
    }
});
#endregion

#region 网页(Url 的 web/* 地址)
// 每页一段正文，套同一个外壳；按钮用宿主对象 JsbridgeCallback 的 ShowData 把 {type, data} 交给程序(JsbridgeCallback.cs 按 type 分派)
string Html(string? s) => System.Net.WebUtility.HtmlEncode(s ?? "");
string Button(string label, string type, string data = "''") => $"<button onclick=\"send('{type}', {data})\">{label}</button>";
string Back(string type) => Button("返回", type);
var features = new Dictionary<string, int> { ["电脑壁纸"] = 0, ["手机壁纸"] = 1, ["头像专题"] = 3, ["表情专题"] = 5 };
var itemActions = new[]
{
    ("收藏", "onCollectionWallpaper"), ("快速收藏", "onFastCollectionWallpaper"), ("下载", "onDownloadWallpaper"), ("快速下载", "onFastDownloadWallpaper"),
    ("设为壁纸", "onSetWallpaper"), ("搜同款", "onSearchSimilarFigure"), ("复制", "onCopyWallpaper"), ("加入播放列表", "onJoinTheList"),
};
// 图片列表(按热度前 30 张)：点图看大图，每张带程序认的各个操作；items 是交给程序的 ImageFeatureItemModel
string Pictures(IEnumerable<JsonNode> list, string b)
{
    var items = Page(Sort(list, "0"), 0, 30, b);
    var rows = items.Select((n, i) => $"<div><img width=\"160\" src=\"{Html(S(n, "thumbUrl"))}\" onclick=\"send('onClickImageListItem', {{ list: items, index: {i} }})\"> {Html(S(n, "title"))} "
        + string.Concat(itemActions.Select(x => Button(x.Item1, x.Item2, $"items[{i}]"))) + "</div>");
    return (items.Count == 0 ? "<p>没有图片</p>" : string.Concat(rows)) + $"<script>var items = {items.ToJsonString()};</script>";
}
var pages = new Dictionary<string, Func<IQueryCollection, string, string>>
{
    // 动态壁纸预览：MainWindow 收藏/取消收藏后调 updateCollectStatus，下载时调 updateProgress
    ["videoPreview"] = (q, b) => $"<video src=\"{Html(q["videoUrl"])}\" autoplay loop controls width=\"100%\"></video><p id=\"progress\"></p>"
        + Button("设为壁纸", "setWallpaper") + "<button id=\"collect\" onclick=\"send('collectWallpaper', collected)\"></button>" + Button("关闭", "closePreview")
        + "<script>var collected; function updateCollectStatus(s) { collected = s == 1; document.getElementById('collect').textContent = collected ? '取消收藏' : '收藏'; }"
        + $" function updateProgress(p) {{ document.getElementById('progress').textContent = '下载中 ' + p + '%'; }} updateCollectStatus({(q["isCollected"] == "1" ? 1 : 0)});</script>",
    // 专题：imageFeatureBox 是专题选择，程序打开指定专题时把它删掉
    ["imageFeature"] = (q, b) => "<div id=\"imageFeatureBox\">" + string.Concat(features.Keys.Select(f => $"<a href=\"imageFeature?feature={Uri.EscapeDataString(f)}\">{f}</a> ")) + "</div>"
        + $"<h3>{Html(q["feature"])} {Html(q["category"])}</h3>" + Pictures(features.TryGetValue(q["feature"].ToString(), out var table) ? Common(table, q["category"].ToString()) : [], b),
    ["imageSearch"] = (q, b) => $"<h3>{Html(q["word"])}</h3>" + Back("SearchResultsPageReturn") + Pictures(images.Where(n => Matches(n, q["word"].ToString())), b),
    ["login"] = (q, b) => "<h3>登录</h3><p>此服务器不提供登录服务</p>",
    ["modifyAvatar"] = (q, b) => "<h3>修改头像</h3><p>此服务器不提供登录服务，不能修改头像</p>" + Button("关闭", "closeModifyAvatar"),
    ["vip"] = (q, b) => "<h3>会员</h3><p>未开通会员</p>" + Back("memberPagesReturn"),
    ["goods"] = (q, b) => "<h3>好物推荐</h3>" + Back("DimensionalMallPageReturn"),
    ["recognizePicture"] = (q, b) => "<h3>识图</h3>" + Back("SearchResultsPageReturn"),
    ["aiDraw"] = (q, b) => "<h3>AI绘画</h3>" + Back("TheSearchResultsPageReturnsToTheHomePage"),
    ["siteNavigation"] = (q, b) => "<h3>网址导航</h3>" + Back("TheSearchResultsPageReturnsToTheHomePage"),
    ["toolLibrary"] = (q, b) => "<h3>工具库</h3>" + Back("TheSearchResultsPageReturnsToTheHomePage"),
};
app.Map("/web/{name}", (string name, HttpRequest r) => pages.TryGetValue(name, out var page)
    ? Results.Content("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><script>function send(type, data) { chrome.webview.hostObjects.JsbridgeCallback.ShowData(JSON.stringify({ type: type, data: data })); }</script></head><body>"
        + page(r.Query, BaseOf(r)) + "</body></html>", "text/html; charset=utf-8")
    : Results.NotFound());
#endregion

app.Run();

// 纯灰色的灰度 PNG
static byte[] Png(int w, int h)
{
    using var raw = new MemoryStream();
    using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
    {
        var row = new byte[w + 1];
        Array.Fill(row, (byte)0xD0, 1, w);
        for (int y = 0; y < h; y++)
        {
            z.Write(row);
        }
    }
    using var png = new MemoryStream();
    png.Write([0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A]);
    void Chunk(string type, byte[] data)
    {
        var buf = new byte[data.Length + 4];
        System.Text.Encoding.ASCII.GetBytes(type).CopyTo(buf, 0);
        data.CopyTo(buf, 4);
        uint crc = 0xFFFFFFFF;
        foreach (var b in buf)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
        }
        png.Write(BigEndian((uint)data.Length));
        png.Write(buf);
        png.Write(BigEndian(~crc));
    }
    Chunk("IHDR", [.. BigEndian((uint)w), .. BigEndian((uint)h), 8, 0, 0, 0, 0]);
    Chunk("IDAT", raw.ToArray());
    Chunk("IEND", []);
    return png.ToArray();
}

static byte[] BigEndian(uint v) => [(byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v];
