// Stand-in for the shop's web API: a small JSON-over-HTTP server on 127.0.0.1.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using LitJson;

namespace TileServer
{
    public class ApiError : Exception
    {
        public int Code;
        public ApiError(int code, string msg) : base(msg) { Code = code; }
    }

    // One API call: the posted body, the signed-in account (if any) and the store whose data it sees.
    public class Call
    {
        public JsonData Body, User, Token;
        public string Store = "";
        public string S(string k) { return Program.S(Body, k); }
        public bool B(string k) { return Program.B(Body, k); }
        public JsonData Me() { if (User == null) throw new ApiError(40303, "access_token无效"); return User; }
    }

    public static partial class Program
    {
        public const string VerificationCode = "123456";
        static string _data, _base;
        static readonly Dictionary<string, JsonData> _tables = new Dictionary<string, JsonData>();
        static readonly Dictionary<string, Func<Call, JsonData>> Api = new Dictionary<string, Func<Call, JsonData>>();
        static byte[] _png;

        public static int Main(string[] args)
        {
            if (args.Length < 2 || !int.TryParse(args[0], out int port))
            {
                Console.Error.WriteLine("usage: TileServer PORT DATA_FOLDER");
                return 2;
            }
            _data = Path.GetFullPath(args[1]);
            Directory.CreateDirectory(Path.Combine(_data, "files"));
            Seed(Path.Combine(AppContext.BaseDirectory, "data", "shop.json"));
            _base = "http://127.0.0.1:" + port;
            _png = BlankPng(8, 8);
            Routes();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(_base + "/");
            listener.Start();
            Console.WriteLine("TileServer listening on " + _base + "/ (data: " + _data + ")");
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                try { Handle(ctx); }
                catch (Exception e) { Console.Error.WriteLine(e); try { ctx.Response.Abort(); } catch { } }
            }
        }

        // Copies each table of the shipped data set into the data folder, unless it is already there.
        static void Seed(string shipped)
        {
            JsonData all = JsonMapper.ToObject(File.ReadAllText(shipped));
            foreach (string name in all.Keys)
            {
                if (!File.Exists(Path.Combine(_data, name + ".json")))
                {
                    _tables[name] = all[name];
                    Save(name);
                }
            }
        }

        static void Handle(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath;
            byte[] body;
            string type = "application/json; charset=utf-8";
            int status = 200;
            if (path.StartsWith("/files/"))
            {
                body = ServeFile(path.Substring(7), out type);
            }
            else if (path.StartsWith("/share/quotation/") || path.StartsWith("/pay/"))
            {
                type = "text/html; charset=utf-8";
                body = Encoding.UTF8.GetBytes(Page(path));
            }
            else if (path.StartsWith("/location/ip") || path.StartsWith("/geocoder/"))
            {
                body = Encoding.UTF8.GetBytes(Locate(path, ctx.Request.QueryString["location"]).ToJson());
            }
            else
            {
                string name = path.TrimEnd('/');
                name = name.Substring(name.LastIndexOf('/') + 1);
                string text = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                JsonData reply;
                if (!Api.TryGetValue(name, out Func<Call, JsonData> fn))
                {
                    status = 404;
                    reply = Err(404, "no such endpoint: " + path);
                }
                else
                {
                    try { reply = fn(Begin(name, text)); }
                    catch (ApiError e) { reply = Err(e.Code, e.Message); }
                    catch (Exception e) { Console.Error.WriteLine(e); status = 500; reply = Err(50000, "server error: " + e.Message); }
                }
                body = Encoding.UTF8.GetBytes(reply.ToJson());
                Console.WriteLine(ctx.Request.HttpMethod + " " + path + " -> " + (reply.IsObject && reply.ContainsKey("errcode") ? reply["errcode"].ToString() : "ok"));
            }
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = type;
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }

        // Parses the body and resolves its access_token. Calls that send one must send a valid one;
        // calls outside Open need one.
        static Call Begin(string name, string text)
        {
            Call c = new Call();
            try { c.Body = string.IsNullOrWhiteSpace(text) ? Obj() : JsonMapper.ToObject(text); }
            catch { throw new ApiError(40001, "请求数据不是有效的JSON"); }
            if (!c.Body.IsObject) throw new ApiError(40001, "请求数据不是有效的JSON");
            string token = c.S("access_token");
            if (token != "")
            {
                c.Token = Find("tokens", "access_token", token);
                if (c.Token == null) throw new ApiError(40303, "access_token无效，该账号可能已在别处登录");
                if (long.Parse(S(c.Token, "expires_in")) < Now()) throw new ApiError(40304, "access_token已过期");
                c.User = Find("accounts", "user_id", S(c.Token, "user_id"));
                if (c.User == null) throw new ApiError(40306, "账号不存在");
                c.Store = S(c.Token, "store_id");
            }
            else if (!Open.Contains(name))
            {
                throw new ApiError(40303, "缺少access_token");
            }
            return c;
        }

        // The pages behind share_url (a quotation) and windows_pay_url (an order, which stays unpaid).
        static string Page(string path)
        {
            string id = WebUtility.HtmlEncode(path.Substring(path.LastIndexOf('/') + 1));
            StringBuilder sb = new StringBuilder("<html><head><meta charset=\"utf-8\"></head><body>");
            if (path.StartsWith("/pay/"))
            {
                JsonData o = Find("orders", "order_number", id);
                sb.Append(o == null ? "<p>订单不存在</p>" : "<h3>订单 " + id + "</h3><p>" + WebUtility.HtmlEncode(S(o, "product_name")) + " ￥" + WebUtility.HtmlEncode(S(o, "total_price")) + "</p><p>未支付：本服务器不收款。</p>");
            }
            else
            {
                JsonData q = Find("quotations", "id", id);
                JsonData store = q == null ? null : Find("stores", "id", S(q, "_store"));
                sb.Append(q == null ? "<p>报价单不存在</p>" : "<h3>" + WebUtility.HtmlEncode(S(store, "name")) + " 报价单</h3><table>");
                double total = 0;
                if (q != null)
                    foreach (JsonData it in q["product_list"])
                    {
                        JsonData g = Find("goods", "id", S(it, "goods_id"));
                        double.TryParse(S(it, "price"), out double price);
                        double.TryParse(S(it, "number"), out double n);
                        total += price * n;
                        sb.Append("<tr><td>" + WebUtility.HtmlEncode(S(g, "name")) + "</td><td>" + price + "</td><td>" + n + "</td></tr>");
                    }
                if (q != null) sb.Append("</table><p>合计 ￥" + total + "</p>");
            }
            return sb.Append("</body></html>").ToString();
        }

        // ---------- JSON helpers ----------

        public static JsonData Obj() { JsonData d = new JsonData(); d.SetJsonType(JsonType.Object); return d; }
        public static JsonData Arr() { JsonData d = new JsonData(); d.SetJsonType(JsonType.Array); return d; }
        static JsonData Err(int code, string msg) { JsonData d = Obj(); d["errcode"] = code; d["errmsg"] = msg; return d; }
        static JsonData Ok(JsonData d = null) { d = d ?? Obj(); d["errcode"] = 0; d["errmsg"] = "ok"; return d; }
        static long Now() { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }

        public static string S(JsonData d, string k)
        {
            if (d == null || !d.IsObject || !d.ContainsKey(k) || d[k] == null) return "";
            JsonData v = d[k];
            if (v.IsString) return (string)v;
            return v.IsObject || v.IsArray ? v.ToJson() : v.ToString();
        }

        public static bool B(JsonData d, string k)
        {
            if (d == null || !d.IsObject || !d.ContainsKey(k) || d[k] == null) return false;
            return d[k].IsBoolean ? (bool)d[k] : S(d, k) == "true" || S(d, k) == "1";
        }

        // Builds a reply object with exactly the fields of a response model: "name" string,
        // "name:b" bool, "name:i" int, "name:a" string array, "name:[shape]" list, "name:{shape}" object.
        static JsonData Pick(JsonData src, string shape)
        {
            JsonData o = Obj();
            foreach (string f in Shapes[shape].Split(' '))
            {
                string[] p = f.Split(':');
                string k = p[0], t = p.Length > 1 ? p[1] : "s";
                JsonData v = src != null && src.IsObject && src.ContainsKey(k) ? src[k] : null;
                if (t == "b") o[k] = B(src, k);
                else if (t == "i") o[k] = int.TryParse(S(src, k), out int n) ? n : 0;
                else if (t == "a" || t[0] == '[')
                {
                    JsonData a = Arr();
                    if (v != null && v.IsArray)
                        foreach (JsonData e in v) a.Add(t == "a" ? (JsonData)(e == null ? "" : e.IsString ? (string)e : e.ToString()) : Pick(e, t.Trim('[', ']')));
                    o[k] = a;
                }
                else if (t[0] == '{') o[k] = Pick(v, t.Trim('{', '}'));
                else
                {
                    string s = S(src, k);
                    o[k] = s.StartsWith("/files/") || s.StartsWith("/share/") ? _base + s : s;
                }
            }
            return o;
        }

        static JsonData List(IEnumerable<JsonData> rows, string shape)
        {
            JsonData a = Arr();
            foreach (JsonData r in rows) a.Add(Pick(r, shape));
            return a;
        }

        // ---------- the store: one JSON array (or object) per table in the data folder ----------

        static JsonData T(string name)
        {
            if (_tables.TryGetValue(name, out JsonData t)) return t;
            string f = Path.Combine(_data, name + ".json");
            t = File.Exists(f) ? JsonMapper.ToObject(File.ReadAllText(f)) : Arr();
            return _tables[name] = t;
        }

        static void Save(string name)
        {
            JsonWriter w = new JsonWriter { PrettyPrint = true };
            T(name).ToJson(w);
            // Written whole, then moved into place: a reader of the folder never finds a table half written.
            string f = Path.Combine(_data, name + ".json");
            File.WriteAllText(f + ".tmp", w.ToString());
            File.Move(f + ".tmp", f, true);
        }

        static List<JsonData> Rows(string name, Func<JsonData, bool> where = null)
        {
            List<JsonData> l = new List<JsonData>();
            foreach (JsonData r in T(name)) if (where == null || where(r)) l.Add(r);
            return l;
        }

        static JsonData Find(string name, string key, string value)
        {
            if (value == "") return null;
            foreach (JsonData r in T(name)) if (S(r, key) == value) return r;
            return null;
        }

        // Rows of the catalogue (no owner) plus the rows owned by the caller's store.
        static List<JsonData> Visible(string name, Call c) { return Rows(name, r => S(r, "_store") == "" || S(r, "_store") == c.Store); }
        static List<JsonData> Mine(string name, Call c) { return Rows(name, r => c.Store != "" && S(r, "_store") == c.Store); }
        static JsonData MineById(string name, Call c, string id, int code)
        {
            JsonData r = Find(name, "id", id);
            if (r == null || S(r, "_store") != c.Store) throw new ApiError(code, "记录不存在");
            return r;
        }

        static void Remove(string name, Func<JsonData, bool> where)
        {
            IList l = T(name);
            for (int i = l.Count - 1; i >= 0; i--) if (where((JsonData)l[i])) l.RemoveAt(i);
            Save(name);
        }

        static JsonData Insert(string name, JsonData row) { T(name).Add(row); Save(name); return row; }

        static string NewId(string name, string key = "id")
        {
            long max = 0;
            foreach (JsonData r in T(name)) if (long.TryParse(S(r, key), out long n) && n > max) max = n;
            return (max + 1).ToString();
        }

        static string Md5(string s)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in MD5.HashData(Encoding.UTF8.GetBytes(s))) sb.Append(b.ToString("x2"));
            return sb.ToString();
        }

        // ---------- files: uploads are kept under files/, anything else is a blank placeholder ----------

        static string Url(string rel) { return _base + "/files/" + rel; }

        static string SaveUpload(string rel, string base64)
        {
            if (string.IsNullOrEmpty(base64)) return "";
            int comma = base64.IndexOf(',');
            if (base64.StartsWith("data:") && comma > 0) base64 = base64.Substring(comma + 1);
            byte[] bytes;
            try { bytes = Convert.FromBase64String(base64); }
            catch { throw new ApiError(40002, "图片数据无效"); }
            string f = Path.Combine(_data, "files", rel);
            Directory.CreateDirectory(Path.GetDirectoryName(f));
            File.WriteAllBytes(f, bytes);
            return Url(rel);
        }

        static byte[] ServeFile(string rel, out string type)
        {
            rel = Uri.UnescapeDataString(rel);
            string f = Path.GetFullPath(Path.Combine(_data, "files", rel));
            string ext = Path.GetExtension(rel).ToLowerInvariant();
            bool image = ext == ".png" || ext == ".jpg" || ext == ".jpeg";
            type = image ? (ext == ".png" ? "image/png" : "image/jpeg") : ext == ".json" ? "application/json; charset=utf-8" : "application/octet-stream";
            if (f.StartsWith(Path.Combine(_data, "files")) && File.Exists(f)) return File.ReadAllBytes(f);
            // Files that ship with the data set (a seeded scheme's content).
            string shipped = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "data", "files", rel));
            if (shipped.StartsWith(Path.Combine(AppContext.BaseDirectory, "data", "files")) && File.Exists(shipped)) return File.ReadAllBytes(shipped);
            if (image) return _png;
            return RoomBundle(rel) ?? HouseBundle(rel) ?? Encoding.ASCII.GetBytes("TILEAPP-PLACEHOLDER " + Path.GetFileName(rel));
        }

        // A room scene's bundle, in the container format of the engine stand-in's AssetBundle: a TextAsset named after the
        // asset, holding (DES-encrypted as the app reads it) a bundle with the room as a plain prefab: its root and mesh
        // root, both named after the scene's code, one floor area under the mesh root, and its camera.
        static byte[] RoomBundle(string rel)
        {
            string dir = Path.GetDirectoryName(rel), file = Path.GetFileName(rel).ToLowerInvariant();
            if (dir != "official/room_asset" && dir != "official/room_asset_2017") return null;
            JsonData row = Rows("room_scenes").Find(r => S(r, "asset_name").ToLowerInvariant() == file);
            if (row == null) return null;
            string name = S(row, "asset_name").Split('.')[0], code = S(row, "code");
            JsonData room = Obj(), mesh = Obj(), camera = Obj(), parts = Arr(), components = Arr();
            mesh["name"] = code;
            mesh["children"] = Arr();
            mesh["children"].Add(Area("Floor", "Floor_1", new[] { 0.0, -1.5, 4.0 }, new[] { 6.0, 0.02, 8.0 }));
            camera["name"] = "Main Camera";
            components.Add("Camera");
            camera["components"] = components;
            parts.Add(mesh);
            parts.Add(camera);
            room["name"] = code;
            room["children"] = parts;
            return Encrypted(name, room);
        }

        // A house's floor plan bundle (as a room's): the plan's first child holds one hot spot per room, named after the
        // room's code, that the map's taps open.
        static byte[] HouseBundle(string rel)
        {
            string dir = Path.GetDirectoryName(rel), file = Path.GetFileName(rel).ToLowerInvariant();
            if (dir != "official/house_asset" && dir != "official/house_asset_2017") return null;
            JsonData row = Rows("house_scenes").Find(r => S(r, "asset_name").ToLowerInvariant() == file);
            if (row == null) return null;
            JsonData plan = Obj(), spots = Obj();
            spots["name"] = "Rooms";
            spots["children"] = Arr();
            foreach (JsonData id in row["room_scene_id"])
            {
                JsonData room = Rows("room_scenes").Find(r => S(r, "id") == id.ToString());
                if (room == null) continue;
                JsonData spot = Obj(), cs = Arr(), fields = Obj();
                cs.Add("UIButtonColor");
                cs.Add("HotSpotInfo");
                fields["_roomSceneCode"] = S(room, "code");
                spot["name"] = S(room, "code");
                spot["components"] = cs;
                spot["fields"] = fields;
                spots["children"].Add(spot);
            }
            plan["name"] = S(row, "asset_name");
            plan["children"] = Arr();
            plan["children"].Add(spots);
            return Encrypted(S(row, "asset_name").Split('.')[0], plan);
        }

        static byte[] Encrypted(string name, JsonData root)
        {
            JsonData prefab = Obj(), text = Obj();
            prefab["type"] = "GameObject";
            prefab["prefab"] = root;
            using DES des = DES.Create();
            byte[] inner = Bundle(name, prefab);
            text["type"] = "TextAsset";
            text["bytes"] = Convert.ToBase64String(des.CreateEncryptor(Encoding.ASCII.GetBytes("SyT3l0r!"), Encoding.ASCII.GetBytes("t1L3@pPk")).TransformFinalBlock(inner, 0, inner.Length));
            return Bundle(name, text);
        }

        // A paving area as the room's mesh root holds it: a group, and in it a plain box the camera looks at.
        static JsonData Area(string group, string name, double[] position, double[] scale)
        {
            JsonData g = Obj(), a = Obj(), cs = Arr(), pos = Arr(), sc = Arr();
            cs.Add("MeshRenderer");
            cs.Add("BoxCollider");
            foreach (double v in position) pos.Add(v);
            foreach (double v in scale) sc.Add(v);
            a["name"] = name;
            a["components"] = cs;
            a["position"] = pos;
            a["scale"] = sc;
            g["name"] = group;
            g["children"] = Arr();
            g["children"].Add(a);
            return g;
        }

        static byte[] Bundle(string name, JsonData asset)
        {
            JsonData bundle = Obj(), assets = Obj();
            assets[name] = asset;
            bundle["assets"] = assets;
            return Encoding.UTF8.GetBytes(bundle.ToJson());
        }

        // A light grey RGB PNG, written by hand: signature, IHDR, one zlib IDAT, IEND.
        static byte[] BlankPng(int w, int h)
        {
            MemoryStream raw = new MemoryStream();
            for (int y = 0; y < h; y++)
            {
                raw.WriteByte(0);
                for (int x = 0; x < w * 3; x++) raw.WriteByte(0xE0);
            }
            MemoryStream z = new MemoryStream();
            using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            byte[] ihdr = new byte[13];
            Be(ihdr, 0, w); Be(ihdr, 4, h); ihdr[8] = 8; ihdr[9] = 2;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Be(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] head = new byte[8];
            Be(head, 0, data.Length);
            Encoding.ASCII.GetBytes(type).CopyTo(head, 4);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= i < 8 ? head[i] : data[i - 8];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            byte[] tail = new byte[4];
            Be(tail, 0, (int)~crc);
            s.Write(head); s.Write(data); s.Write(tail);
        }

        // ---------- the location look-up (IP and reverse geocoding), from the "locations" table ----------

        static JsonData Locate(string path, string point)
        {
            List<JsonData> places = Rows("locations");
            JsonData best = places[0];
            if (path.StartsWith("/geocoder/") && point != null && point.Contains(","))
            {
                string[] p = point.Split(',');
                double.TryParse(p[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double lat);
                double.TryParse(p[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double lng);
                double bestD = double.MaxValue;
                foreach (JsonData r in places)
                {
                    double d = Math.Pow(double.Parse(S(r, "lat"), System.Globalization.CultureInfo.InvariantCulture) - lat, 2)
                             + Math.Pow(double.Parse(S(r, "lng"), System.Globalization.CultureInfo.InvariantCulture) - lng, 2);
                    if (d < bestD) { bestD = d; best = r; }
                }
                JsonData comp = Obj();
                foreach (string k in new[] { "country", "province", "city", "district", "street" }) comp[k] = S(best, k);
                JsonData loc = Obj(); loc["lat"] = S(best, "lat"); loc["lng"] = S(best, "lng");
                JsonData res = Obj();
                res["location"] = loc;
                res["formatted_address"] = S(best, "province") + S(best, "city") + S(best, "district") + S(best, "street");
                res["addressComponent"] = comp;
                JsonData geo = Obj(); geo["status"] = 0; geo["result"] = res;
                return geo;
            }
            JsonData detail = Obj();
            detail["city"] = S(best, "city"); detail["city_Code"] = S(best, "city_code"); detail["district"] = S(best, "district");
            detail["province"] = S(best, "province"); detail["street"] = S(best, "street"); detail["street_Number"] = "";
            JsonData pt = Obj(); pt["x"] = S(best, "lng"); pt["y"] = S(best, "lat");
            JsonData content = Obj();
            content["address"] = S(best, "province") + S(best, "city");
            content["address_Detail"] = detail;
            content["point"] = pt;
            JsonData ip = Obj();
            ip["address"] = "CN|" + S(best, "province") + "|" + S(best, "city");
            ip["content"] = content;
            ip["status"] = 0;
            return ip;
        }
    }
}
