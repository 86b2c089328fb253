using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using LitJson;
using UnityEngine;

namespace com.sytelor
{
    public class RequestModel
    {
        public void Send<T, R>(string url, T requestModel, bool UserData, Action<KeyValuePair<bool, R>> callback) where T : RequestModel where R : ResponseModel, new()
        {
            if (NetworkUtility.HasNetworkConnection)
            {
                CoroutineManager.Excute(_Request<T, R>(url, requestModel, UserData, callback));
            }
            else
            {
                if (callback != null)
                {
                    callback(new KeyValuePair<bool, R>(false, new R()));
                }
                Debug.LogWarning("Request Fail: " + typeof(T).Name);
            }
        }
        private IEnumerator _Request<T, R>(string url, T requestModel, bool UserData, Action<KeyValuePair<bool, R>> callback) where T : RequestModel where R : ResponseModel, new()
        {
            if (String.IsNullOrEmpty(url))
            {
                Debug.LogError("请求地址不存在，请先提供访问地址再尝试！");
                if (callback != null)
                {
                    callback(new KeyValuePair<bool, R>(false, new R()));
                }
                yield break;
            }

            string json = JsonMapper.ToJson(requestModel);
            byte[] postData = Encoding.UTF8.GetBytes(json);

            using (WWW www = new WWW(url, postData))
            {
                yield return www;

                if (String.IsNullOrEmpty(www.error))
                {
                    string result = www.text;
                    R response = new R();

                    MethodInfo info = typeof(R).GetMethod("JsonToObject");
                    if (info != null)
                    {
                        info.Invoke(response, new object[] { result });
                    }
                    else
                    {
                        response = JsonMapper.ToObject<R>(result);
                    }

                    bool isCorrect = !_IsExitError(result, typeof(R));

                    if (callback != null)
                    {
                        callback(new KeyValuePair<bool, R>(isCorrect, response));
                    }

                    if (isCorrect && response.isWriteToCache)
                    {
                        if (UserData)
                        {
                            FileUtility.SaveObjectToJsonFile<R>(AppConfig.User_DataDirectory + typeof(R).Name + ".json", response);
                        }
                        else
                        {
                            FileUtility.SaveObjectToJsonFile<R>(AppConfig.Official_DataDirectory + typeof(R).Name + ".json", response);
                        }
                    }
                }
                else
                {
                    Debug.LogWarning(url + "【数据获取失败，请重试!】--- " + typeof(R).Name + " --- Error: " + www.error);

                    if (AppConfig.IsSyncing)
                    {
                        if (AppConfig.OnSyncFinished != null)
                        {
                            AppConfig.OnSyncFinished();
                        }
                        PopupManager.Prompt("同步失败,请检查网络连接是否正常再重试！", 2.0F, 1.0f);
                        AppConfig.IsSyncing = false;
                    }
                    else if (typeof(R).Name == typeof(InterfacesResponseModel).Name)
                    {
                        PopupManager.Prompt("同步失败,请检查网络连接是否正常再重试！", 2.0F, 1.0f);
                    }

                    if (callback != null)
                    {
                        callback(new KeyValuePair<bool, R>(false, new R()));
                    }
                }
            }
        }

        private bool _IsExitError(string json, Type response)
        {
            try
            {
                JsonMapper.ToObject(json);
            }
            catch
            {
                Debug.LogError(String.Format("##{0}## 无效的Json数据：{1} ", response.Name, json));
                return true;
            }

            if (json.Contains("errcode"))
            {
                ResponseModel responseModel = JsonMapper.ToObject<ResponseModel>(json);

                if (responseModel.errcode != 0)
                {
                    Debug.LogError(String.Format("##{0}## {1}:{2}", response.Name, responseModel.errcode, responseModel.errmsg));

                    if (responseModel.errcode == 40303 || responseModel.errcode == 40304 || responseModel.errcode == 40306)
                    {
                        if (AppConfig.IsSyncing)
                        {
                            if (AppConfig.OnSyncFinished != null)
                            {
                                AppConfig.OnSyncFinished();
                            }
                            AppConfig.IsSyncing = false;
                        }

                        PopupManager.Prompt("该账号已在别处登录，请重新登录账号！",2.0F,1.0f);
                        ModelManager.OnLoginOut(true);
                    }

                    return true;

                }
            }

            return false;
        }
    }
}
