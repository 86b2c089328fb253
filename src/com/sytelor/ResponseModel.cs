using System;
using UnityEngine;

namespace com.sytelor
{
    [Serializable]
    public class ResponseModel
    {
        public int errcode;
        public string errmsg;

        public bool isWriteToCache = true;
    }
}
