// Stand-in for the shop's web API: the endpoints the app calls and the JSON shapes of their replies.
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace TileServer
{
    public static partial class Program
    {
        // Every URL field of the app's InterfacesResponseModel.
        const string Interfaces = "check_update token visitor_tryout log_out room_type house_type mobile_phone_check verification_code " +
            "username_check email_check register_save verification_code_check news_fine_category news_fine_list " +
            "news_help_category news_help_list store_info store_poster goods_category goods_list guest_list guest_add " +
            "guest_edit guest_delete guest_tryout guest_set_status resources_official resources_user quotation_list " +
            "quotation_add panorama_count panorama_list panorama_title panorama_add panorama_delete pave_scheme_number " +
            "pave_scheme_list pave_scheme_add analysis_product analysis_scene analysis_login goods_favorite " +
            "goods_favorite_add goods_favorite_delete room_scene_list house_scene_list house_city house_real_estate " +
            "product_type paving_type password_reset library_style_list library_style_case_list library_space_list " +
            "library_space_case_list style_type official_contact_info order_list goods_category_add goods_category_edit " +
            "goods_count goods_name_check goods_add store_info_edit store_seller_list store_seller_check store_seller_add " +
            "store_seller_edit store_area_list goods_effect_list store_experience_list agreement room_accessory " +
            "experience_login experience_log_out hotspot_list hotspot_add hotspot_delete store_seller_delete check_series " +
            "igetui_record gap_color_list location_record order_add order_edit_success paving_category server_time " +
            "set_meal sub_account order_status_edit goods_file_count store_experience pave_scheme_is_failure " +
            "scene_card_category scene_card_list";

        // Calls that may come without an access_token (their request models carry identifying_code or get_type).
        static readonly HashSet<string> Open = new HashSet<string>(("interfaces check_update token room_type house_type mobile_phone_check " +
            "verification_code username_check email_check register_save verification_code_check news_fine_category news_fine_list " +
            "news_help_category news_help_list store_info store_poster goods_category goods_list resources_official resources_user " +
            "panorama_title analysis_scene room_scene_list house_scene_list house_city house_real_estate product_type paving_type " +
            "password_reset library_style_list library_style_case_list library_space_list library_space_case_list style_type " +
            "official_contact_info store_area_list goods_effect_list agreement room_accessory hotspot_list check_series " +
            "gap_color_list location_record paving_category server_time goods_file_count pave_scheme_list " +
            "scene_card_category scene_card_list").Split(' '));

        // Field lists of the response models and their items (see Pick).
        static readonly Dictionary<string, string> Shapes = new Dictionary<string, string>
        {
            ["token"] = "user_id user_type user_tryout_status:b store_id user_name access_token refresh_token phone_number expires_in grade_id store_end_time tryout_end_time",
            ["exp_token"] = "user_id user_type store_id user_name access_token refresh_token phone_number expires_in",
            ["update"] = "status:i url desc force_update:b",
            ["goods"] = "id name category_id price size horizontal vertical goods_use min_image_name big_image_name image_name web_url description isLocal:b",
            ["goods_categories"] = "id name parent_id sort",
            ["goods_effects"] = "goods_id image_list:a",
            ["favorites"] = "id",
            ["guests"] = "id quotation_id name mobile_phone sex is_favorited:b address remark status creation_time",
            ["quotations"] = "id guest_id update_time product_list:[quotation_item] share_url",
            ["quotation_item"] = "category_id goods_id price number",
            ["hotspot_group"] = "room_scene_id list:[hotspots]",
            ["hotspots"] = "id type name world_position_x world_position_y world_position_z room_scene_id hotspot_room_scene_id hotspot_soft_outfit_id",
            ["cities"] = "id name initial order",
            ["estates"] = "id city_id name order",
            ["house_scenes"] = "id name small_image_name large_image_name asset_name style_type_id house_type_id real_estate_id square version update_time room_scene_id:a",
            ["room_scenes"] = "id room_type_id style_type_id name code square small_image_name asset_name use_num version product_number describe tag update_time",
            ["room_types"] = "id name code order",
            ["id_name_order"] = "id name order",
            ["scene_styles"] = "id name order background_music",
            ["orders"] = "id order_number product_name product_number product_content service_type total_price creation_time state pay_code windows_pay_url",
            ["news"] = "id category_id title picture click praise creation_time url",
            ["panoramas"] = "id product_ids:a seam_ids:a room_type_id style_type_id name clicks dir creation_time url shopping_status room_scene_id room_scene_name room_scene_square",
            ["panorama_titles"] = "id name",
            ["schemes"] = "id room_scene_id name thumbnail is_default:b file_path",
            ["scheme_reply"] = "item:{schemes}",
            ["paving_category_group"] = "product_type_id category_list:[paving_categories]",
            ["paving_categories"] = "product_type_id id name order",
            ["paving_types"] = "id product_type_id category_id name thumbnail_name mask_texture_name gap_texture_name shader_name method_name mask_repeat mask_mipmap display_channel_number main_offset red_offset red_rotation green_offset green_rotation blue_offset blue_rotation mask_scale_times mask_offset mask_rotation gap_scale_times gap_offset gap_rotation paving_area version",
            ["product_types"] = "id name code paving_area",
            ["scene_card_categories"] = "category_id parent_id category_name order",
            ["scene_cards"] = "card_id category_id card_name small_image_name asset_name version update_time",
            ["seam_colors"] = "id name color",
            ["meal"] = "id name price title number",
            ["set_meal"] = "store_grade:[meal] tryout_time:[meal] upgrade_grade:[meal] buy_seller:[meal] buy_pano:[meal] buy_maintain:[meal]",
            ["image_item"] = "id cover_picture name",
            ["style_cases"] = "id style_id name description title case_list:[style_case_item]",
            ["style_case_item"] = "style_id name room_scene_id picture",
            ["space_cases"] = "id space_id name description title case_list:[space_case_item]",
            ["space_case_item"] = "space_id name room_scene_id picture",
            ["store_areas"] = "id name parent_id area_deep",
            ["experience_stores"] = "id invite_store_id store_name status create_time username logo phone_number product_sum",
            ["seller"] = "id username password name phone_number email province_name province_id city_id area_id address last_login_time",
            ["store_info"] = "name logo_url contact_info description website_url qrcode_image title_type title_text title_image address",
            ["official"] = "contact_number wechat_number website_url app_download qrcode_printer_driver admin_login",
            ["agreement"] = "title content",
        };

        static JsonData One(string k, string v) { JsonData d = Obj(); d[k] = v; return Ok(d); }
        static JsonData Catalogue(string table, string shape = null) { return List(Rows(table), shape ?? table); }
        static JsonData Store(Call c) { return Find("stores", "id", c.Store == "" ? "0" : c.Store) ?? Find("stores", "id", "0"); }
        static int Quota(Call c, string k) { return int.TryParse(S(Store(c), k), out int n) ? n : 0; }
        static JsonData Copy(JsonData d) { JsonWriter w = new JsonWriter(); d.ToJson(w); return JsonMapper.ToObject(w.ToString()); }

        static void Set(JsonData row, Call c, params string[] keys)
        {
            foreach (string k in keys) if (c.Body.ContainsKey(k)) row[k] = c.Body[k] ?? new JsonData("");
        }

        // "1.2" -> "00001.00002.00000.00000", so that versions compare as strings.
        static string Ver(string v)
        {
            string[] p = (v + ".0.0.0").Split('.');
            string r = "";
            for (int i = 0; i < 4; i++) r += (int.TryParse(p[i], out int n) ? n : 0).ToString("D5") + ".";
            return r;
        }

        static JsonData Issue(JsonData user, string store, string kind)
        {
            JsonData t = Obj();
            t["access_token"] = Guid.NewGuid().ToString("N");
            t["refresh_token"] = Guid.NewGuid().ToString("N");
            t["user_id"] = S(user, "user_id");
            t["store_id"] = store;
            t["kind"] = kind;
            t["expires_in"] = (Now() + 24 * 3600).ToString();
            return Insert("tokens", t);
        }

        static JsonData TokenReply(JsonData user, JsonData t, string shape)
        {
            JsonData r = Copy(user);
            r["user_name"] = S(user, "username");
            foreach (string k in new[] { "access_token", "refresh_token", "expires_in", "store_id" }) r[k] = S(t, k);
            return Ok(Pick(r, shape));
        }

        static JsonData Account(string login)
        {
            return Find("accounts", "username", login) ?? Find("accounts", "phone_number", login);
        }

        // A phone number counts as verified once verification_code_check accepted its code.
        static void UseVerified(string phone)
        {
            JsonData code = Find("codes", "phone_number", phone);
            if (code == null || !B(code, "verified")) throw new ApiError(40121, "请先验证手机验证码");
            Remove("codes", r => S(r, "phone_number") == phone);
        }

        static JsonData Seller(JsonData a)
        {
            JsonData r = Copy(a);
            r["id"] = S(a, "user_id");
            r["password"] = "";
            JsonData p = Find("store_areas", "id", S(a, "province_id"));
            r["province_name"] = p == null ? "" : S(p, "name");
            return Pick(r, "seller");
        }

        static JsonData Scheme(JsonData r)
        {
            JsonData o = Copy(r);
            o["thumbnail"] = Url("schemes/" + S(r, "id") + ".jpg");
            o["file_path"] = Url("schemes/" + S(r, "id") + ".json");
            return Pick(o, "schemes");
        }

        static void Routes()
        {
            Api["interfaces"] = c =>
            {
                JsonData d = Obj();
                foreach (string f in Interfaces.Split(' ')) d[f] = _base + "/tileapp/v1/" + f;
                return Ok(d);
            };
            Api["server_time"] = c => One("server_time", Now().ToString());
            Api["check_update"] = c =>
            {
                JsonData u = Copy(T("update"));
                u["status"] = string.Compare(Ver(S(u, "version")), Ver(c.S("app_version")), StringComparison.Ordinal) > 0 ? 1 : 0;
                return Ok(Pick(u, "update"));
            };

            // ----- accounts, sign-in and tokens -----
            Api["token"] = c =>
            {
                if (c.S("grant_type") == "refresh_token")
                {
                    JsonData old = Find("tokens", "refresh_token", c.S("refresh_token"));
                    JsonData who = old == null ? null : Find("accounts", "user_id", S(old, "user_id"));
                    if (who == null) throw new ApiError(40318, "登录已失效，请重新登录");
                    Remove("tokens", r => r == old);
                    return TokenReply(who, Issue(who, S(old, "store_id"), S(old, "kind")), "token");
                }
                JsonData user = Account(c.S("username"));
                if (user == null || S(user, "password") != c.S("password")) throw new ApiError(40114, "账号或密码不正确");
                // A new sign-in ends the account's sessions elsewhere (their calls then get 40303).
                Remove("tokens", r => S(r, "user_id") == S(user, "user_id") && S(r, "kind") == "user");
                user["series"] = c.S("series");
                user["last_login_time"] = Now().ToString();
                Save("accounts");
                return TokenReply(user, Issue(user, S(user, "store_id"), "user"), "token");
            };
            Api["check_series"] = c =>
            {
                JsonData user = Account(c.S("username"));
                if (user == null) throw new ApiError(40114, "账号不存在");
                if (S(user, "series") != "" && S(user, "series") != c.S("series")) throw new ApiError(40115, "该账号已在别处登录");
                return Ok();
            };
            Api["log_out"] = c =>
            {
                Remove("tokens", r => S(r, "user_id") == S(c.Me(), "user_id") && S(r, "kind") == "user");
                c.User["series"] = "";
                Save("accounts");
                return Ok();
            };
            Api["mobile_phone_check"] = c =>
            {
                bool used = Find("accounts", "phone_number", c.S("phone_number")) != null;
                if (c.S("phone_number").Length != 11) throw new ApiError(40110, "手机号码格式不正确");
                if (c.S("check_type") == "register" && used) throw new ApiError(40111, "该手机号码已注册");
                if (c.S("check_type") != "register" && !used) throw new ApiError(40112, "该手机号码未注册");
                return Ok();
            };
            Api["username_check"] = c =>
            {
                if (c.S("username") == "" || Account(c.S("username")) != null) throw new ApiError(40113, "该账号名已被使用");
                return Ok();
            };
            Api["email_check"] = c =>
            {
                if (c.S("email") == "" || Find("accounts", "email", c.S("email")) != null) throw new ApiError(40117, "该邮箱已被使用");
                return Ok();
            };
            // The SMS is not sent anywhere: the code is the fixed VerificationCode, stored for the
            // phone and printed on the console.
            Api["verification_code"] = c =>
            {
                string phone = c.S("phone_number");
                if (phone == "") throw new ApiError(40110, "手机号码格式不正确");
                Remove("codes", r => S(r, "phone_number") == phone);
                JsonData code = Obj();
                code["phone_number"] = phone; code["code"] = VerificationCode; code["verified"] = false; code["time"] = Now().ToString();
                Insert("codes", code);
                Console.WriteLine("SMS to " + phone + ": verification code " + VerificationCode);
                return Ok();
            };
            Api["verification_code_check"] = c =>
            {
                JsonData code = Find("codes", "phone_number", c.S("phone_number"));
                if (code == null || S(code, "code") != c.S("verification_code")) throw new ApiError(40120, "验证码不正确");
                code["verified"] = true;
                Save("codes");
                return Ok();
            };
            Api["register_save"] = c =>
            {
                string phone = c.S("mobile_phone");
                if (c.S("username") == "" || c.S("password") == "") throw new ApiError(40113, "账号和密码不能为空");
                if (Account(c.S("username")) != null) throw new ApiError(40113, "该账号名已被使用");
                if (Find("accounts", "phone_number", phone) != null) throw new ApiError(40111, "该手机号码已注册");
                UseVerified(phone);
                JsonData store = Obj();
                store["id"] = NewId("stores");
                store["name"] = c.S("username");
                foreach (string k in new[] { "logo_url", "contact_info", "description", "website_url", "qrcode_image", "title_text", "title_image", "address" }) store[k] = "";
                store["contact_info"] = phone;
                store["title_type"] = "0";
                store["goods_quota"] = "20"; store["pano_quota"] = "5"; store["scheme_quota"] = "3"; store["seller_quota"] = "1";
                Insert("stores", store);
                JsonData a = Obj();
                a["user_id"] = NewId("accounts", "user_id");
                a["username"] = c.S("username"); a["password"] = c.S("password"); a["phone_number"] = phone; a["email"] = c.S("email");
                a["user_type"] = "0"; a["store_id"] = S(store, "id"); a["grade_id"] = "1"; a["user_tryout_status"] = false;
                a["store_end_time"] = (Now() + 30 * 86400).ToString(); a["tryout_end_time"] = ""; a["series"] = "";
                Insert("accounts", a);
                return Ok();
            };
            // The app sends the new password in plain text here; accounts keep the MD5 the token call sends. The account's
            // tokens stay: after a change the app goes on with the token it holds.
            Api["password_reset"] = c =>
            {
                JsonData user = Find("accounts", "phone_number", c.S("phone_number"));
                if (user == null) throw new ApiError(40433, "该手机号码未注册");
                if (c.S("password") == "") throw new ApiError(40433, "密码不能为空");
                UseVerified(c.S("phone_number"));
                user["password"] = Md5(c.S("password"));
                Save("accounts");
                return Ok();
            };

            // ----- the experience stores a tryout account can join -----
            // A store invites a customer by phone (guest_add / guest_edit with invite): its guest row with the account's
            // phone, status "1" or "2" while invited, another status once the invitation is closed. Listed: the stores
            // that invited the account, each "2" if it is the account's experience store, else "1", or "3" when closed.
            Api["store_experience_list"] = c =>
            {
                JsonData me = c.Me(), a = Arr();
                foreach (JsonData ex in Rows("experience_stores"))
                {
                    List<JsonData> g = Rows("guests", r => S(r, "_store") == S(ex, "invite_store_id") && S(r, "mobile_phone") == S(me, "phone_number") && S(r, "status") != "0");
                    bool inIt = S(me, "experience_store_id") == S(ex, "id");
                    if (!inIt && g.Count == 0) continue;
                    JsonData row = Copy(ex);
                    row["status"] = inIt ? "2" : S(g[0], "status") == "1" || S(g[0], "status") == "2" ? "1" : "3";
                    a.Add(Pick(row, "experience_stores"));
                }
                return a;
            };
            Api["experience_login"] = c =>
            {
                JsonData ex = Find("experience_stores", "id", c.S("id"));
                if (ex == null) throw new ApiError(40116, "体验店铺不存在");
                c.Me()["experience_store_id"] = c.S("id");
                Save("accounts");
                return TokenReply(c.User, Issue(c.User, S(ex, "invite_store_id"), "experience"), "exp_token");
            };
            Api["experience_log_out"] = c =>
            {
                c.Me()["experience_store_id"] = "0";
                Save("accounts");
                Remove("tokens", r => S(r, "user_id") == S(c.User, "user_id") && S(r, "kind") == "experience");
                return Ok();
            };
            Api["store_experience"] = c => One("store_experience_id", S(c.Me(), "experience_store_id") == "" ? "0" : S(c.User, "experience_store_id"));

            // ----- catalogue -----
            Api["room_type"] = c => Catalogue("room_types");
            Api["house_type"] = c => Catalogue("house_types", "id_name_order");
            Api["style_type"] = c => Catalogue("scene_styles");
            Api["room_accessory"] = c => Catalogue("room_accessories", "id_name_order");
            Api["news_fine_category"] = c => { JsonData d = Obj(); d["news_find_category"] = Catalogue("news_categories", "id_name_order"); return Ok(d); };
            Api["news_fine_list"] = c => Catalogue("news", "news");
            Api["news_help_category"] = c => { JsonData d = Obj(); d["news_help_category"] = Catalogue("help_categories", "id_name_order"); return Ok(d); };
            Api["news_help_list"] = c => Catalogue("help", "news");
            Api["product_type"] = c => Catalogue("product_types");
            Api["paving_type"] = c => Catalogue("paving_types");
            Api["gap_color_list"] = c => Catalogue("seam_colors");
            Api["paving_category"] = c =>
            {
                JsonData a = Arr();
                foreach (JsonData t in Rows("product_types"))
                {
                    JsonData g = Obj();
                    g["product_type_id"] = S(t, "id");
                    g["category_list"] = List(Rows("paving_categories", r => S(r, "product_type_id") == S(t, "id")), "paving_categories");
                    a.Add(g);
                }
                return a;
            };
            Api["store_area_list"] = c => Catalogue("store_areas");
            Api["house_city"] = c => Catalogue("cities");
            Api["house_real_estate"] = c => Catalogue("estates");
            Api["house_scene_list"] = c => Catalogue("house_scenes");
            Api["room_scene_list"] = c => Catalogue("room_scenes");
            Api["library_style_list"] = c => Catalogue("styles", "image_item");
            Api["library_style_case_list"] = c => Catalogue("style_cases");
            Api["library_space_list"] = c => Catalogue("spaces", "image_item");
            Api["library_space_case_list"] = c => Catalogue("space_cases");
            Api["scene_card_category"] = c => Catalogue("scene_card_categories");
            Api["scene_card_list"] = c => Catalogue("scene_cards");
            Api["panorama_title"] = c => Catalogue("panorama_titles");
            Api["set_meal"] = c => Pick(T("set_meal"), "set_meal");
            Api["official_contact_info"] = c => Ok(Pick(T("official"), "official"));
            Api["agreement"] = c => Ok(Pick(T("agreement"), "agreement"));
            Api["resources_official"] = c =>
            {
                JsonData d = Obj();
                foreach (string f in ("house_large_image house_medium_image house_small_image room_large_image room_medium_image room_square_image " +
                    "room_small_image paving_thumbnail paving_mask paving_gap house_asset room_asset house_large_image_2017 house_medium_image_2017 " +
                    "house_small_image_2017 room_square_image_2017 house_asset_2017 room_asset_2017 scene_card_image scene_card_asset").Split(' '))
                    d[f] = Url("official/" + f + "/");
                return Ok(d);
            };
            Api["resources_user"] = c =>
            {
                JsonData d = Obj();
                d["product_image_dir"] = Url("products/");
                d["product_effect_image_dir"] = Url("effects/");
                return Ok(d);
            };

            // ----- store info, posters, goods and categories (catalogue plus the store's own) -----
            Api["store_info"] = c => Ok(Pick(Store(c), "store_info"));
            Api["store_poster"] = c =>
            {
                JsonData d = Obj(), a = Arr();
                string type = c.S("poster_type") == "" ? "1" : c.S("poster_type");
                JsonData names = Store(c).ContainsKey("posters") ? Store(c)["posters"] : Arr();
                foreach (JsonData n in names) a.Add(Url("posters/" + type + "/" + (string)n));
                d["posters"] = a;
                return Ok(d);
            };
            Api["store_info_edit"] = c =>
            {
                c.Me();
                JsonData s = Find("stores", "id", c.Store) ?? throw new ApiError(40401, "门店不存在");
                foreach (string k in new[] { "name", "contact_info", "address", "description", "province_id", "city_id", "area_id" })
                    if (c.S(k) != "") s[k] = c.S(k);
                if (c.S("logo") != "") s["logo_url"] = SaveUpload("stores/" + c.Store + "/logo_" + Now() + ".jpg", c.S("logo"));
                if (c.S("qrcode_image") != "") s["qrcode_image"] = SaveUpload("stores/" + c.Store + "/qrcode_" + Now() + ".jpg", c.S("qrcode_image"));
                Save("stores");
                return Ok();
            };
            Api["goods_category"] = c => List(Visible("goods_categories", c), "goods_categories");
            Api["goods_list"] = c => List(Visible("goods", c), "goods");
            Api["goods_effect_list"] = c => List(Visible("goods_effects", c), "goods_effects");
            // The app also posts its category edits (id, name) to goods_category_add.
            Api["goods_category_add"] = c =>
            {
                c.Me();
                if (c.S("name") == "") throw new ApiError(40402, "目录名称不能为空");
                if (c.S("id") != "" && !c.Body.ContainsKey("parent_id"))
                {
                    JsonData cat = MineById("goods_categories", c, c.S("id"), 40403);
                    cat["name"] = c.S("name");
                    cat["sort"] = c.S("sort");
                    Save("goods_categories");
                    return Ok();
                }
                string parent = c.S("parent_id") == "" ? "0" : c.S("parent_id");
                if (parent != "0" && Visible("goods_categories", c).Find(r => S(r, "id") == parent) == null) throw new ApiError(40403, "上级目录不存在");
                JsonData row = Obj();
                row["id"] = NewId("goods_categories"); row["name"] = c.S("name"); row["parent_id"] = parent; row["sort"] = c.S("sort"); row["_store"] = c.Store;
                Insert("goods_categories", row);
                return Ok();
            };
            Api["goods_count"] = c =>
            {
                int used = Mine("goods", c).Count, total = Quota(c, "goods_quota");
                JsonData d = Obj();
                d["total"] = total.ToString(); d["already_existed"] = used.ToString(); d["remainder"] = Math.Max(0, total - used).ToString();
                return Ok(d);
            };
            Api["goods_name_check"] = c =>
            {
                c.Me();
                if (c.S("name") == "" || Visible("goods", c).Find(r => S(r, "name") == c.S("name")) != null) throw new ApiError(40410, "货品名称已存在");
                return Ok();
            };
            Api["goods_add"] = c =>
            {
                c.Me();
                if (Mine("goods", c).Count >= Quota(c, "goods_quota")) throw new ApiError(40411, "货品数量已达上限");
                if (c.S("name") == "" || Visible("goods", c).Find(r => S(r, "name") == c.S("name")) != null) throw new ApiError(40410, "货品名称已存在");
                if (Visible("goods_categories", c).Find(r => S(r, "id") == c.S("category_id")) == null) throw new ApiError(40403, "目录不存在");
                string id = NewId("goods"), image = "u" + id + ".jpg";
                SaveUpload("products/" + image, c.S("product_picture"));
                JsonData g = Obj();
                g["id"] = id; g["name"] = c.S("name"); g["category_id"] = c.S("category_id"); g["price"] = c.S("price");
                g["size"] = c.S("width") + "x" + c.S("height"); g["horizontal"] = c.S("width"); g["vertical"] = c.S("height");
                g["goods_use"] = c.S("product_type"); g["min_image_name"] = image; g["big_image_name"] = image; g["image_name"] = image;
                g["web_url"] = ""; g["description"] = ""; g["isLocal"] = false; g["_store"] = c.Store;
                Insert("goods", g);
                JsonData fx = Obj(), names = Arr();
                int n = 0;
                if (c.Body.ContainsKey("effect_picture") && c.Body["effect_picture"] != null)
                    foreach (JsonData e in c.Body["effect_picture"])
                    {
                        string name = "u" + id + "_" + (++n) + ".jpg";
                        SaveUpload("effects/" + name, (string)e);
                        names.Add(name);
                    }
                fx["goods_id"] = id; fx["image_list"] = names; fx["_store"] = c.Store;
                Insert("goods_effects", fx);
                return Ok();
            };
            Api["goods_file_count"] = c =>
            {
                int files = 0;
                long size = 0;
                foreach (JsonData g in Visible("goods", c)) { files++; size += FileSize("products/" + S(g, "image_name")); }
                foreach (JsonData e in Visible("goods_effects", c))
                    foreach (JsonData n in e["image_list"]) { files++; size += FileSize("effects/" + (string)n); }
                JsonData d = Obj();
                d["file_total_number"] = files.ToString(); d["file_total_size"] = size.ToString();
                return Ok(d);
            };

            // ----- favourites (per account) -----
            Api["goods_favorite"] = c => List(Rows("favorites", r => S(r, "_user") == S(c.Me(), "user_id")), "favorites");
            Api["goods_favorite_add"] = c =>
            {
                string user = S(c.Me(), "user_id");
                if (Visible("goods", c).Find(r => S(r, "id") == c.S("id")) == null) throw new ApiError(40404, "货品不存在");
                if (Rows("favorites", r => S(r, "_user") == user && S(r, "id") == c.S("id")).Count > 0) throw new ApiError(40405, "已收藏");
                JsonData f = Obj(); f["id"] = c.S("id"); f["_user"] = user;
                Insert("favorites", f);
                return Ok();
            };
            Api["goods_favorite_delete"] = c =>
            {
                string user = S(c.Me(), "user_id");
                Remove("favorites", r => S(r, "_user") == user && S(r, "id") == c.S("id"));
                return Ok();
            };

            // ----- customers and quotations -----
            Api["guest_list"] = c => { c.Me(); return List(Mine("guests", c), "guests"); };
            Api["guest_add"] = c =>
            {
                c.Me();
                if (c.S("name") == "") throw new ApiError(40406, "客户姓名不能为空");
                JsonData g = Obj();
                g["id"] = NewId("guests"); g["quotation_id"] = "0"; g["is_favorited"] = false;
                Set(g, c, "name", "mobile_phone", "sex", "address", "remark", "client_type");
                g["status"] = c.B("invite") ? "1" : "0";
                g["creation_time"] = Now().ToString(); g["_store"] = c.Store;
                Insert("guests", g);
                return Pick(g, "guests");
            };
            Api["guest_edit"] = c =>
            {
                c.Me();
                JsonData g = MineById("guests", c, c.S("id"), 40407);
                Set(g, c, "name", "mobile_phone", "sex", "address", "remark", "is_favorited");
                if (c.Body.ContainsKey("invite")) g["status"] = c.B("invite") ? "1" : "0";
                Save("guests");
                return Ok();
            };
            Api["guest_delete"] = c =>
            {
                c.Me();
                MineById("guests", c, c.S("id"), 40407);
                Remove("guests", r => S(r, "id") == c.S("id"));
                Remove("quotations", r => S(r, "_store") == c.Store && S(r, "guest_id") == c.S("id"));
                return Ok();
            };
            Api["quotation_list"] = c => { c.Me(); return List(Mine("quotations", c), "quotations"); };
            // product_list arrives as "category,goods,price,number;" per product; a guest has one quotation.
            Api["quotation_add"] = c =>
            {
                c.Me();
                string guest = c.S("guest_id") == "" ? "0" : c.S("guest_id");
                JsonData g = guest == "0" ? null : MineById("guests", c, guest, 40407);
                JsonData items = Arr();
                foreach (string p in c.S("product_list").Split(';', StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] v = p.Split(',');
                    if (v.Length < 4) throw new ApiError(40408, "报价单数据不正确");
                    JsonData it = Obj();
                    it["category_id"] = v[0]; it["goods_id"] = v[1]; it["price"] = v[2]; it["number"] = v[3];
                    items.Add(it);
                }
                JsonData q = Mine("quotations", c).Find(r => S(r, "guest_id") == guest && guest != "0");
                if (q == null)
                {
                    q = Obj();
                    q["id"] = NewId("quotations"); q["guest_id"] = guest; q["_store"] = c.Store;
                    q["_user"] = S(c.User, "user_id"); q["invite_store_id"] = c.S("invite_store_id");
                    q["share_url"] = _base + "/share/quotation/" + S(q, "id");
                    T("quotations").Add(q);
                }
                q["product_list"] = items;
                q["update_time"] = Now().ToString();
                Save("quotations");
                if (g != null) { g["quotation_id"] = S(q, "id"); Save("guests"); }
                return One("share_url", S(q, "share_url"));
            };

            // ----- panoramas (uploaded images are kept and served back) -----
            Api["panorama_count"] = c =>
            {
                c.Me();
                int total = Quota(c, "pano_quota");
                JsonData d = Obj();
                d["total"] = total.ToString(); d["remainder"] = Math.Max(0, total - Mine("panoramas", c).Count).ToString();
                return Ok(d);
            };
            Api["panorama_list"] = c => { c.Me(); return List(Mine("panoramas", c), "panoramas"); };
            Api["panorama_add"] = c =>
            {
                c.Me();
                if (Mine("panoramas", c).Count >= Quota(c, "pano_quota")) throw new ApiError(40412, "全景仓位已满");
                string id = NewId("panoramas");
                foreach (string side in new[] { "Thumbnail", "Front", "Back", "Left", "Right", "Up", "Down" })
                    SaveUpload("panorama/" + id + "/" + side + ".jpg", c.S(side.ToLowerInvariant()));
                JsonData room = Find("room_scenes", "id", c.S("room_scene_id"));
                JsonData p = Obj();
                p["id"] = id;
                Set(p, c, "product_ids", "seam_ids", "room_type_id", "style_type_id", "name", "room_scene_id");
                p["clicks"] = "0"; p["dir"] = Url("panorama/" + id + "/"); p["creation_time"] = Now().ToString();
                p["url"] = Url("panorama/" + id + "/Thumbnail.jpg"); p["shopping_status"] = "0";
                p["room_scene_name"] = S(room, "name"); p["room_scene_square"] = S(room, "square"); p["_store"] = c.Store;
                Insert("panoramas", p);
                return Pick(p, "panoramas");
            };
            Api["panorama_delete"] = c =>
            {
                c.Me();
                MineById("panoramas", c, c.S("id"), 40413);
                Remove("panoramas", r => S(r, "id") == c.S("id"));
                string dir = Path.Combine(_data, "files", "panorama", c.S("id"));
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
                return Ok();
            };

            // ----- pave schemes: content and thumbnail are kept as files and served back -----
            Api["pave_scheme_number"] = c => { c.Me(); return One("number", Quota(c, "scheme_quota").ToString()); };
            Api["pave_scheme_list"] = c => List(Visible("schemes", c).ConvertAll(Scheme), "schemes");
            Api["pave_scheme_add"] = c =>
            {
                c.Me();
                JsonData s;
                if (c.S("operation_type") == "edit")
                {
                    s = MineById("schemes", c, c.S("id"), 40414);
                }
                else
                {
                    if (Mine("schemes", c).FindAll(r => S(r, "room_scene_id") == c.S("room_scene_id")).Count >= Quota(c, "scheme_quota"))
                        throw new ApiError(40415, "方案仓位已满");
                    s = Obj();
                    s["id"] = NewId("schemes"); s["_store"] = c.Store;
                    T("schemes").Add(s);
                }
                s["room_scene_id"] = c.S("room_scene_id"); s["name"] = c.S("name"); s["is_default"] = c.B("is_default");
                if (c.S("thumbnail") != "") SaveUpload("schemes/" + S(s, "id") + ".jpg", c.S("thumbnail"));
                string file = Path.Combine(_data, "files", "schemes", S(s, "id") + ".json");
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, c.S("content"));
                Save("schemes");
                JsonData d = Obj(); d["item"] = Scheme(s);
                return Pick(d, "scheme_reply");
            };
            Api["pave_scheme_is_failure"] = c =>
            {
                c.Me();
                JsonData s = Find("schemes", "id", c.S("id"));
                JsonData d = Obj();
                d["is_failure"] = s == null || Find("room_scenes", "id", S(s, "room_scene_id")) == null;
                return Ok(d);
            };

            // ----- hot spots (shared by all room scenes' viewers) -----
            Api["hotspot_list"] = c =>
            {
                Dictionary<string, JsonData> groups = new Dictionary<string, JsonData>();
                JsonData a = Arr();
                foreach (JsonData h in Rows("hotspots"))
                {
                    string room = S(h, "room_scene_id");
                    if (!groups.TryGetValue(room, out JsonData g))
                    {
                        g = Obj(); g["room_scene_id"] = room; g["list"] = Arr();
                        groups[room] = g; a.Add(g);
                    }
                    g["list"].Add(Pick(h, "hotspots"));
                }
                return a;
            };
            Api["hotspot_add"] = c =>
            {
                c.Me();
                JsonData h = Find("hotspots", "id", c.S("id"));
                if (h == null)
                {
                    h = Obj(); h["id"] = NewId("hotspots");
                    T("hotspots").Add(h);
                }
                Set(h, c, "type", "name", "world_position_x", "world_position_y", "world_position_z", "room_scene_id", "hotspot_room_scene_id", "hotspot_soft_outfit_id");
                Save("hotspots");
                return Pick(h, "hotspots");
            };
            Api["hotspot_delete"] = c =>
            {
                c.Me();
                if (Find("hotspots", "id", c.S("id")) == null) throw new ApiError(40416, "热点不存在");
                Remove("hotspots", r => S(r, "id") == c.S("id"));
                return Ok();
            };

            // ----- sub-accounts (accounts of user_type 1 in the same store) -----
            Api["sub_account"] = c => { c.Me(); return One("number", Quota(c, "seller_quota").ToString()); };
            Api["store_seller_list"] = c => { c.Me(); return List(Rows("accounts", r => S(r, "store_id") == c.Store && S(r, "user_type") == "1").ConvertAll(Seller), "seller"); };
            Api["store_seller_check"] = c =>
            {
                c.Me();
                int sum = Quota(c, "seller_quota"), used = Rows("accounts", r => S(r, "store_id") == c.Store && S(r, "user_type") == "1").Count;
                JsonData d = Obj();
                d["number_sum"] = sum.ToString(); d["number_online"] = used.ToString(); d["number_offline"] = Math.Max(0, sum - used).ToString();
                return Ok(d);
            };
            // The app sends the new sub-account's password in plain text and edits as MD5.
            Api["store_seller_add"] = c =>
            {
                // The store's own account adds them: a main account, or a tryout account with a store of its own.
                if (S(c.Me(), "user_type") == "1") throw new ApiError(40417, "子账号不能添加子账号");
                if (Rows("accounts", r => S(r, "store_id") == c.Store && S(r, "user_type") == "1").Count >= Quota(c, "seller_quota")) throw new ApiError(40409, "子账号数量已达上限");
                if (c.S("username") == "" || c.S("password") == "") throw new ApiError(40113, "账号和密码不能为空");
                if (Account(c.S("username")) != null) throw new ApiError(40113, "该账号名已被使用");
                if (c.S("phone_number") != "" && Find("accounts", "phone_number", c.S("phone_number")) != null) throw new ApiError(40111, "该手机号码已注册");
                JsonData a = Obj();
                a["user_id"] = NewId("accounts", "user_id");
                Set(a, c, "username", "phone_number", "name", "email", "province_id", "city_id", "area_id", "address");
                a["password"] = Md5(c.S("password"));
                a["user_type"] = "1"; a["store_id"] = c.Store; a["grade_id"] = S(c.User, "grade_id"); a["user_tryout_status"] = false;
                a["store_end_time"] = S(c.User, "store_end_time"); a["tryout_end_time"] = ""; a["series"] = ""; a["last_login_time"] = "";
                Insert("accounts", a);
                return Ok();
            };
            Api["store_seller_edit"] = c =>
            {
                c.Me();
                JsonData a = Find("accounts", "user_id", c.S("id"));
                if (a == null || S(a, "store_id") != c.Store || S(a, "user_type") != "1") throw new ApiError(40418, "子账号不存在");
                foreach (string k in new[] { "name", "email", "province_id", "city_id", "area_id", "address" }) if (c.S(k) != "") a[k] = c.S(k);
                if (c.S("password") != "")
                {
                    a["password"] = c.S("password");
                    Remove("tokens", r => S(r, "user_id") == S(a, "user_id"));
                }
                Save("accounts");
                return Ok();
            };
            Api["store_seller_delete"] = c =>
            {
                c.Me();
                JsonData a = Find("accounts", "user_id", c.S("id"));
                if (a == null || S(a, "store_id") != c.Store || S(a, "user_type") != "1") throw new ApiError(40418, "子账号不存在");
                Remove("accounts", r => r == a);
                Remove("tokens", r => S(r, "user_id") == c.S("id"));
                return Ok();
            };

            // ----- purchases: orders are created and stay unpaid -----
            Api["order_list"] = c => { c.Me(); return List(Mine("orders", c), "orders"); };
            Api["order_add"] = c =>
            {
                c.Me();
                string type = c.S("service_type");
                JsonData meal = T("set_meal");
                if (!meal.ContainsKey(type)) throw new ApiError(40601, "购买类型不存在");
                JsonData item = null;
                foreach (JsonData m in meal[type]) if (item == null || S(m, "id") == c.S("grade_id")) item = m;
                if (Mine("orders", c).Find(r => S(r, "service_type") == type && S(r, "state") == "1") != null)
                    throw new ApiError(88038688, "您有一个相同服务的订单尚未处理，不能重复下单哦！");
                JsonData o = Obj();
                o["id"] = NewId("orders");
                o["order_number"] = DateTime.UtcNow.ToString("yyyyMMddHHmmss") + S(o, "id").PadLeft(4, '0');
                o["product_name"] = S(item, "name"); o["product_number"] = c.S("product_number"); o["product_content"] = S(item, "title");
                o["service_type"] = type; o["total_price"] = c.S("total_price"); o["creation_time"] = Now().ToString();
                o["state"] = "1"; o["pay_code"] = c.S("pay_code"); o["windows_pay_url"] = _base + "/pay/" + S(o, "order_number");
                o["grade_id"] = c.S("grade_id"); o["_store"] = c.Store;
                Insert("orders", o);
                return Pick(o, "orders");
            };
            Api["order_edit_success"] = c =>
            {
                c.Me();
                JsonData o = MineById("orders", c, c.S("id"), 40602);
                throw new ApiError(40603, "订单" + S(o, "order_number") + "尚未支付");
            };
            Api["order_status_edit"] = c =>
            {
                c.Me();
                JsonData o = MineById("orders", c, c.S("id"), 40602);
                if (S(o, "state") == "1") o["state"] = "0";
                Save("orders");
                return Ok();
            };

            // ----- reports the app sends: kept as records -----
            foreach (string kind in new[] { "analysis_product", "analysis_scene", "analysis_login", "location_record", "igetui_record" })
            {
                Api[kind] = c =>
                {
                    JsonData r = Copy(c.Body);
                    foreach (string secret in new[] { "access_token", "identifying_code" }) if (r.ContainsKey(secret)) r.Remove(secret);
                    r["kind"] = kind; r["user_id"] = S(c.User, "user_id"); r["time"] = Now().ToString();
                    Insert("reports", r);
                    if (kind == "analysis_scene")
                    {
                        JsonData room = Find("room_scenes", "id", c.S("room_scene_id"));
                        if (room != null) { room["use_num"] = ((int.TryParse(S(room, "use_num"), out int n) ? n : 0) + 1).ToString(); Save("room_scenes"); }
                    }
                    return Ok();
                };
            }
        }

        static long FileSize(string rel)
        {
            string f = Path.Combine(_data, "files", rel);
            return File.Exists(f) ? new FileInfo(f).Length : _png.Length;
        }
    }
}
