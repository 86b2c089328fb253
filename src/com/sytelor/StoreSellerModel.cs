/*
 * Models for managing store sales accounts: add, count, delete, edit and list, plus a request that
 * returns an experience account id. Every request here takes a TokenResponseModel, which must be
 * non-null, and sends its access_token. The write responses and the experience response turn
 * isWriteToCache off. StoreSellerListItem is both the parsed list entry and the editable form. Its
 * setters fill the fields, StoreSellerAddRequestModel copies them when adding, and GetFullAreaName
 * resolves the three area ids into one readable string through chained lookups.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace com.sytelor
{
    public class StoreSellerAddRequestModel : RequestModel
    {
        public string access_token; // 认证key
        public string username; // 子账号
        public string password; // 子账号密码
        public string phone_number; // 销售的手机
        public string name; // 昵称
        public string email; // 邮箱
        public string province_id; // 省
        public string city_id; // 市
        public string area_id; // 区
        public string address; // 地址


        /// <summary>
        /// 销售信息
        /// </summary>
        /// <param name="token">门店用户</param>
        /// <param name="item">销售</param>
        public StoreSellerAddRequestModel(TokenResponseModel token, StoreSellerListItem item)
        {
            // Copies the item field by field. item.password is sent as stored in the item, while
            // StoreSellerEditRequestModel runs a new password through EncryptMD5.
            access_token = token.access_token;
            username = item.username;
            password = item.password;
            phone_number = item.phone_number;
            name = item.name;
            email = item.email;
            province_id = item.province_id;
            city_id = item.city_id;
            area_id = item.area_id;
            address = item.address;
        }

    } // class end

    /// <summary>
    /// Built with isWriteToCache off, as are the delete, edit and experience responses.
    /// </summary>
    public class StoreSellerAddResponseModel : ResponseModel
    {
        public StoreSellerAddResponseModel()
        {
            isWriteToCache = false;
        }
    } // class end

    public class StoreSellerCheckRequestModel : RequestModel
    {
        public string access_token; // 认证key  //string	必填	403	

        /// <summary>
        /// 销售统计信息
        /// </summary>
        /// <param name="token"> 门店用户</param>
        public StoreSellerCheckRequestModel(TokenResponseModel token)
        {
            // Needs a non-null token; the request carries nothing else.
            access_token = token.access_token;
        }
    } // class end

    public class StoreSellerCheckResponseModel : ResponseModel
    {
        public string number_sum; //总数量//string	
        public string number_online; //登录中//string	
        public string number_offline; //已登出//string	

        /// <summary>
        /// 账号使用情况
        /// </summary>
        /// <returns></returns>
        public string GetCount()
        {
            // Formats as online over total; for example, number_online "3" and number_sum "10"
            // give "3 / 10".
            return string.Format("{0} / {1}", number_online, number_sum);
        }
    } // class end

    public class StoreSellerDeleteRequestModel : RequestModel
    {
        public string access_token; // 认证key
        public string id; // 编号

        /// <summary>
        /// 销售删除
        /// </summary>
        /// <param name="token">门店用户</param>
        /// <param name="id">指定销售编号</param>
        public StoreSellerDeleteRequestModel(TokenResponseModel token, string id)
        {
            // id selects which seller to delete.
            access_token = token.access_token;
            this.id = id;
        }
    } // class end

    public class StoreSellerDeleteResponseModel : ResponseModel
    {
        public StoreSellerDeleteResponseModel()
        {
            isWriteToCache = false;
        }
    } // class end

    public class StoreSellerEditRequestModel : RequestModel
    {
        public string access_token; // 认证key
        public string id;//销售编号**
        public string password; // 密码不为空的时候则修改
        public string name; // 昵称不为空的时候则修改
        public string email; // 邮箱不为空的时候则修改
        public string province_id; // 省编号如果没修改，传空，修改则传所选id
        public string city_id; // 市编号如果没修改，传空，修改则传所选id
        public string area_id; // 区编号如果没修改，传空，修改则传所选id
        public string address; // 地址不为空的修改地址信息


        /// <summary>
        /// 销售编辑
        /// </summary>
        /// <param name="token">门店用户</param>
        public StoreSellerEditRequestModel(TokenResponseModel token, string id, string password, string name, string email, string province_id, string city_id, string area_id, string address)
        {
            access_token = token.access_token;
            this.id = id;
            // A new password goes through CryptographyUtility.EncryptMD5. A null or empty one
            // becomes an empty string, which the field note says leaves the password unchanged.
            this.password = !string.IsNullOrEmpty(password) ? CryptographyUtility.EncryptMD5(password) : string.Empty;
            this.name = name;
            // email and the three area ids turn null into empty strings, meaning unchanged. name
            // and address are passed as given, null included.
            this.email = email ?? string.Empty;
            this.province_id = province_id ?? string.Empty;
            this.city_id = city_id ?? string.Empty;
            this.area_id = area_id ?? string.Empty;
            this.address = address;
        }
    } // class end

    public class StoreSellerEditResponseModel : ResponseModel
    {
        public StoreSellerEditResponseModel()
        {
            isWriteToCache = false;
        }
    }

    /// <summary>
    /// Filled from each element of the seller-list JSON by matching field names. It also holds a
    /// new seller's input until StoreSellerAddRequestModel copies it.
    /// </summary>
    public class StoreSellerListItem : ItemModel
    {
        public string id;//编号
        public string username;//账号
        public string password;//密码
        public string name;//昵称
        public string phone_number;//电话
        public string email;//邮件
        public string province_name;//省
        public string province_id;//省
        public string city_id;//市
        public string area_id;//区
        public string address;//详细地址
        public string last_login_time;//最近登录时间

        /// <summary>
        /// 新建销售
        /// </summary>
        public StoreSellerListItem()
        {
        }

        /// <summary>
        /// Used for a new seller. email and the area ids start as empty strings, so the add request
        /// sends empty values rather than null until the setters fill them.
        /// </summary>
        public StoreSellerListItem(string username, string password, string phone_number, string name, string address)
        {
            this.username = username;
            this.password = password;
            this.phone_number = phone_number;
            this.name = name;
            this.email = string.Empty;
            this.province_id = string.Empty;
            this.city_id = string.Empty;
            this.area_id = string.Empty;
            this.address = address;
        }

        /// <summary>
        /// Returns the literal "无" when no login time is recorded (null or empty); otherwise
        /// returns the formatted time.
        /// </summary>
        public string GetTime()
        {
            if (string.IsNullOrEmpty(last_login_time))
            {
                return "无";
            }
            else
            {
                return DateTimeUtility.ConvertToUniversalTime(last_login_time, true);
            }

        }

        public void CallPhone()
        {
            NativeManager.CallPhone(phone_number);
        }

        /// <summary>
        /// Resolves province, then city, then area, starting each lookup inside the previous
        /// callback so the order is fixed. The names are joined with no separator, so province "A",
        /// city "B" and area "C" give "ABC". callback runs only after all three lookups have called
        /// back.
        /// </summary>
        public void GetFullAreaName(System.Action<string> callback)
        {
            if (callback == null)
            {
                return;
            }
            ModelManager.OnGetAreaNameById(province_id, (province) => 
            {
                ModelManager.OnGetAreaNameById(city_id, (city) =>
                {
                    ModelManager.OnGetAreaNameById(area_id, (area) =>
                    {
                        callback(province + city + area);
                    }, false);
                }, false);
            }, false);
        }

        /// <summary>
        /// Assigns only when the value differs, which ends in the same state as a plain assignment.
        /// Every setter below follows this pattern.
        /// </summary>
        public void SetName(string value)
        {
            if (name == value)
            {
                return;
            }
            else
            {
                name = value;
            }
        }

        public void SetPassword(string value)
        {
            if (password == value)
            {
                return;
            }
            else
            {
                password = value;
            }
        }

        public void SetPhone_number(string value)
        {
            if (phone_number == value)
            {
                return;
            }
            else
            {
                phone_number = value;
            }
        }

        public void SetEmail(string value)
        {
            if (email == value)
            {
                return;
            }
            else
            {
                email = value;
            }
        }

        public void SetProvince_id(string value)
        {
            if (province_id == value)
            {
                return;
            }
            else
            {
                province_id = value;
            }
        }

        public void SetCity_id(string value)
        {
            if (city_id == value)
            {
                return;
            }
            else
            {
                city_id = value;
            }
        }

        public void SetArea_id(string value)
        {
            if (area_id == value)
            {
                return;
            }
            else
            {
                area_id = value;
            }
        }

        public void SetAddress(string value)
        {
            if (address == value)
            {
                return;
            }
            else
            {
                address = value;
            }
        }
    }

    public class StoreSellerListRequestModel : RequestModel
    {
        public string access_token; // 认证key

        /// <summary>
        /// 销售列表
        /// </summary>
        /// <param name="token">门店用户</param>
		public StoreSellerListRequestModel(TokenResponseModel token)
        {
            // Needs a non-null token.
            this.access_token = token.access_token;
        }


    } // class end

    public class StoreSellerListResponseModel : ResponseModel
    {
        /// <summary>
        /// 销售列表
        /// </summary>
        public List<StoreSellerListItem> list;

        public void JsonToObject(string json)
        {
            // Replaces list with the parsed array.
            list = JsonMapper.ToObject<List<StoreSellerListItem>>(json);
        }
    } // class end

    public class StoreExperienceRequestModel : RequestModel
    {
        public string access_token; // 认证key

        /// <summary>
        /// Needs a non-null token; the matching response carries the experience account id.
        /// </summary>
        public StoreExperienceRequestModel(TokenResponseModel token)
        {
            access_token = token.access_token;
        }
    }

    public class StoreExperienceResponseModel : ResponseModel
    {
        public string store_experience_id; // 体验账号编号
        public StoreExperienceResponseModel()
        {
            isWriteToCache = false;
        }
    }
}
