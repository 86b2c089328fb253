/*
 * Logout response with no fields of its own; the constructor turns off the inherited
 * isWriteToCache flag.
 */
using UnityEngine;

using LitJson;

namespace com.sytelor
{
    /// <summary>登出接口</summary>
    public class LogoutResponsetModel : ResponseModel
    {
        public LogoutResponsetModel() { isWriteToCache = false; }
    }
}
