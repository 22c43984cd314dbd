// Stand-in for the picture program's own API server (003's Url/ServerApi addresses), which can't be had.
// Written from the client's calls in 003 Util/Communicator.cs and the reply models in Model/ApiModel and
// Model/JsbridgeModel: each endpoint ServerApi names takes the form fields / JSON body Communicator sends and
// answers in the shape Communicator parses ({code, data, error_msg}; code 200 is success).
// It works from its data folder (data/*.json, data/files/): lists are filtered, sorted and paged as asked, config
// keys are looked up, hot words, screen saver sentences, live wallpaper heat and the update check are real; feedback and uploaded images
// are written to its store folder, and uploads are served back under files/.
// Pictures are blank placeholders it makes (img/WxH.png); data/files/blank.mp4 is a one-second blank video and
// data/files/desktop-web.zip a blank web page, both stand-ins for the product's files.
// Sign-in (SMS code, login, register, reset, token refresh, profile, phone, password) is a sign-in service: it
// always refuses. VIP check answers not VIP, VIP receive refuses, donation orders are never paid.
// Run: dotnet run --project stubs/ApiServer -- [--urls http://127.0.0.1:5080] [--data DIR] [--store DIR]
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

string dataDir = Path.GetFullPath(app.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "data"));
string storeDir = Path.GetFullPath(app.Configuration["store"] ?? Path.Combine(AppContext.BaseDirectory, "store"));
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
var captchas = new Dictionary<string, string>();
var gate = new object();

// 读数据：数字一律按 long 读，缺省为 0
long N(JsonNode? n, string key) => n?[key] is JsonValue v && v.TryGetValue<long>(out var x) ? x : 0;
string S(JsonNode? n, string key) => n?[key] is JsonValue v && v.TryGetValue<string>(out var x) ? x : "";
bool HasTag(JsonNode n, string tag) => S(n, "tags").Split(',').Contains(tag);
bool Matches(JsonNode n, string word) => S(n, "title").Contains(word) || S(n, "tags").Contains(word);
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

// 首页弹窗是广告位：不出广告
app.Map("/api/pc/dialog", () => Reply(200, null));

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
    try { name = Path.GetFileName(S(JsonNode.Parse(form["extraParams"].ToString()), "huoshanKey")); } catch (JsonException) { }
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
        string full = Path.GetFullPath(Path.Combine(dir, path));
        if (full.StartsWith(dir + Path.DirectorySeparatorChar) && File.Exists(full))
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
    if (wh.Length != 2 || !int.TryParse(wh[0], out var w) || !int.TryParse(wh[1], out var h) || w < 1 || h < 1 || w > 8192 || h > 8192)
    {
        return Results.NotFound();
    }
    return Results.File(Png(w, h, (x, y) => 0xD0), "image/png");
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
    int table = Int(a, "table_type", -1);
    string word = Str(a, "search_word");
    var list = images.Where(n => N(n, "tableType") == table && (word == "" || Matches(n, word)));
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

// 验证码：4 位数字的图片(base64 PNG)，答案按 token 和产品记下，校验一次作废
app.Map("/api/captcha/refresh", async (HttpRequest r) =>
{
    var body = await Body(r);
    string answer = Random.Shared.Next(0, 10000).ToString("0000");
    lock (gate) { captchas[r.Headers["token"] + "|" + S(body, "productType")] = answer; }
    return Json(new JsonObject { ["code"] = 200, ["base64"] = Convert.ToBase64String(Captcha(answer)) });
});

app.Map("/api/captcha/valid", async (HttpRequest r) =>
{
    var body = await Body(r);
    string key = r.Headers["token"] + "|" + S(body, "productType");
    lock (gate)
    {
        if (captchas.TryGetValue(key, out var answer) && answer == S(body, "captcha"))
        {
            captchas.Remove(key);
            return Json(new JsonObject { ["code"] = 200, ["message"] = "验证通过" });
        }
    }
    return Json(new JsonObject { ["code"] = 400, ["message"] = "验证码错误" }, 400);
});
#endregion

#region 会员和赞赏(计费：一律未付)
app.Map("/api/vip/check", () => Reply(200, new JsonObject
{
    ["can_receive"] = false, ["current_vip_expire_time"] = 0, ["last_vip_time"] = 0, ["vip_type"] = 0,
}));

app.Map("/api/vip/receive", () => Reply(403, null, "未开通会员"));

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

app.Map("/api/devote/list", () =>
{
    lock (gate)
    {
        long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        return Reply(200, new JsonArray(orders.Select(o => { var c = o.DeepClone(); c["current_time"] = now; return c; }).ToArray()));
    }
});
#endregion

app.Run();

// 灰度 PNG，pixel(x, y) 给每个点的灰度
static byte[] Png(int w, int h, Func<int, int, byte> pixel)
{
    using var raw = new MemoryStream();
    using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
    {
        var row = new byte[w + 1];
        for (int y = 0; y < h; y++)
        {
            for (int x = 0; x < w; x++)
            {
                row[x + 1] = pixel(x, y);
            }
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

// 验证码图片：5x7 点阵数字放大 4 倍，白底黑字
static byte[] Captcha(string digits)
{
    string[] font =
    [
        "01110100011001110101110011000101110", "00100011000010000100001000010001110", "01110100010000100010001000100011111",
        "11111000100010000010000011000101110", "00010001100101010010111110001000010", "11111100001111000001000011000101110",
        "00110010001000011110100011000101110", "11111000010001000100010000100001000", "01110100011000101110100011000101110",
        "01110100011000101111000010001001100",
    ];
    const int scale = 4, pad = 8, cell = 6 * scale;
    return Png(pad * 2 + cell * digits.Length, pad * 2 + 7 * scale, (x, y) =>
    {
        int cx = (x - pad) / scale, cy = (y - pad) / scale;
        if (x < pad || y < pad || cy >= 7 || (x - pad) / cell >= digits.Length) return 0xFF;
        int col = cx % 6;
        return col < 5 && font[digits[(x - pad) / cell] - '0'][cy * 5 + col] == '1' ? (byte)0x20 : (byte)0xFF;
    });
}
