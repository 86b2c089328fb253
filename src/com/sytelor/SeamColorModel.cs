/*
 * Defines the seam colour list call, which sends only an MD5 identifying code, and entries whose
 * color string converts to a Color32.
 */
using System;
using System.Collections.Generic;

using LitJson;

using UnityEngine;

namespace com.sytelor
{
    public class SeamColorItem : ItemModel
    {
        public string id;
        public string name;
        public string color;

        /// <summary>
        /// color must hold at least four comma-separated bytes in r, g, b, a order; 255,128,0,255
        /// gives Color32(255,128,0,255). byte.Parse throws for parts that are not numeric or fall
        /// outside 0 to 255, and fewer than four parts throws IndexOutOfRangeException.
        /// </summary>
        public Color32 GetColor()
        {
            string[] arr = color.Split(new char[] { ',' });
            Color32 c = new Color32(byte.Parse(arr[0]), byte.Parse(arr[1]), byte.Parse(arr[2]), byte.Parse(arr[3]));

            return c;
        }
    }

    public class SeamColorRequestModel : RequestModel
    {
        public string identifying_code;

        public SeamColorRequestModel()
        {
            identifying_code = CryptographyUtility.EncryptMD5("<IDENTIFYING_CODE_SECRET>");
        }
    }

    public class SeamColorResponseModel : ResponseModel
    {
        public List<SeamColorItem> list;

        public SeamColorResponseModel() { }

        public void JsonToObject(string json)
        {
            list = JsonMapper.ToObject<List<SeamColorItem>>(json);
        }
    }
}
